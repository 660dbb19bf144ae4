/*
 * A militiaman that walks along a chain of floors and trades damage with heroes it touches. Each
 * LateUpdate, ProcessMove advances the stored x and snaps y to the current floor. When the
 * militiaman leaves the floor's bounds, it moves to the next floor from Floor.GetNextFloor, or
 * destroys itself if there is none. SetFloor places it at the floor's militiaman start point and
 * sets its facing. SyncFloorDirection then keeps it facing against the floor's direction.
 */
using UnityEngine;

public class CMilitiaMan : IMover {
    public void onANIAttack() {
		base.onAttack();
    }

    protected override void Awake() {
        base.Awake();

        m_type = OType.MoverType.MILITIAMAN;
        // Max HP is copied from whatever HP the base Awake left set, so the militiaman starts at
        // full health.
        m_MaxHP = m_HP;

        // m_fX holds the unshaken horizontal position, and z stays fixed at the spawn depth.
        m_fX = 0.0f;
        m_fZ = transform.position.z;
        m_nLevel = 1;

    }

    protected override void Start() {
        base.Start();
    }

    void LateUpdate() {
        if( m_currentFloor == null ) {
            return;
        }
        // The floor check runs only when ProcessMove returns true, so a dying militiaman stays on
        // its current floor.
        if( ProcessMove() ) {
            if( !m_currentFloor.GetComponent<Floor>().IsInFloorMilitiaMan( transform.position.x , boxCollider.bounds.size.x ) ) {
                    m_currentFloor = Floor.GetNextFloor( m_currentFloor , false );
                    if( m_currentFloor == null ) {
                        // With no next floor the object is destroyed, and the return keeps the
                        // null m_currentFloor from being used.
                        GameObject.Destroy( gameObject );
                        return;
                    }
                    SyncFloorDirection( m_currentFloor );
            
            }
        }
    }

    /// <summary>
    /// The facing is mirrored: a left-direction floor makes the militiaman turn and walk right, the
    /// opposite of CMonster. Dead movers keep their current action.
    /// </summary>
    protected override void SyncFloorDirection( Floor floor ) {//0622
        if( IsDeath() ) return;

        if( floor.IsDirectionLeft() ) {
            TurnRight();
            SetAction( Action.ActionType.ACTION_MOVE_RIGHT );
        }
        else {
            TurnLeft();
            SetAction( Action.ActionType.ACTION_MOVE_LEFT );
        }
    }

    /// <summary>
    /// Action types not listed in the switch leave m_vDelta unchanged, so the previous frame's
    /// delta is reused. Example: CalcSpeed() of 2 and deltaTime of 0.02 move it 0.04 per frame.
    /// </summary>
    public override bool ProcessMove() {
        bool pMove = true;
        switch( m_ActionType ) {
            case Action.ActionType.ACTION_DIE:
                m_vDelta = Vector3.zero;
                pMove = false;
                break;
            case Action.ActionType.ACTION_MOVE_STOP:
            case Action.ActionType.ACTION_ATTACK:
                m_vDelta = Vector3.zero;
                break;
            case Action.ActionType.ACTION_MOVE_RIGHT:
                m_vDelta.x = CalcSpeed() * Time.deltaTime;
                break;
            case Action.ActionType.ACTION_MOVE_LEFT:
                m_vDelta.x = -CalcSpeed() * Time.deltaTime;
                break;
        }

        // Shake is added only to the rendered position and never to m_fX, so shaking does not make
        // the position drift.
        m_fX += m_vDelta.x;

        float posY = m_currentFloor.GetComponent<Floor>().GetFloorY();

        Vector3 rPos = new Vector3( m_fX , posY , m_fZ );
        rPos.x += m_shakePos.x;
        rPos.y += m_shakePos.y;
        transform.position = rPos;
        return pMove;
    }

    public override void SetFloor( Floor floor ) {
        base.SetFloor( floor );

        m_currentFloor = floor;

        Vector3 sp = m_currentFloor.GetMilitiaManStartPos();
        float ex = boxCollider.bounds.size.x * 0.5f;

        float sx = sp.x;
        float sy = sp.y;

        // The body is offset half its width against its walking direction, so its front edge sits
        // on the start point. Example: start x 10, width 2, left floor gives centre x 9, and the
        // militiaman walks right with its right edge at 10.
        if( m_currentFloor.IsDirectionLeft() ) {
            sx -= ex;
        }
        else {
            sx += ex; 
        }

        transform.position = new Vector3( sx , sy , m_fZ );

        // m_fX must match the new position, or the next ProcessMove would snap back to the old x.
        m_fX = sx;

        SyncFloorDirection( m_currentFloor );//0622
    }


    void OnTriggerEnter( Collider collider ) {
        if( IsDeath() || CBaseTree.bLive == false ) return;
        if( IsAttackType( collider.tag , OType.MoverType.HERO ) ) {
            if( IsAttackable( collider.gameObject ) == false ) return;

            collider.gameObject.GetComponent<IMover>().AddDamage( GetAttackPower() , null , false , false , false , false );
            // Each hero contact deals this militiaman's attack power to the hero and a fixed 800
            // damage to itself.
            AddDamage( 800 , null , false , false , false , false );
        }
    }

}
