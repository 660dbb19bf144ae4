/*
 * A monster mover that walks floor to floor in each floor's direction and fights heroes it
 * collides with. SetFloor places it at the floor's start point and attaches an HP bar and a name
 * label. LateUpdate moves it and hands it to the next floor, destroying it past the last floor.
 * The trigger handlers pair it with an opponent so both sides attack and target each other. The
 * number of monsters holding one hero is capped. Leaving contact during a pack releases the pair
 * and resumes walking. Die returns the label to the pool.
 */
using UnityEngine;

public class CMonster : IMover {

    public override bool IsHero() {
        return false;
    }

    public override IAttacker.AttackerKind GetAttackerKind() {
        return IAttacker.AttackerKind.Monster;
    }
    protected override void Awake() {
        base.Awake();

        m_type = OType.MoverType.MONSTER;
        m_MaxHP = m_HP;

        m_fX = 0.0f;
    }

    protected override void Start() {
        base.Start();
    }
    /// <summary>
    /// The reference is non-null once a label exists, so CreateNameLabel builds at most one label
    /// until Die clears it.
    /// </summary>
    private System.WeakReference m_nameLabel;
    public void CreateNameLabel() {
        if( m_nameLabel != null ) {
            return;
        }

        string name = HeroMng.GetInstance().GetHeroTypeName( GetMoverType() );
        // An empty type name suppresses the label, except for Boss, which always gets the fixed
        // boss text.
        if( name.Equals( string.Empty ) &&
            GetMoverType() != HeroMng.HERO_TYPE.Boss ) {
            return;
        }

        Color outlineColor = Color.gray;
        if( GetMoverType() == HeroMng.HERO_TYPE.Boss ) {
            // Bosses use grade index 5 for both the text colour tag and the outline, while other
            // monsters get their bracketed type name with a white outline.
            name = HeroData.Grade_ColorTag[5] + "【BOSS】";
            outlineColor = HeroMng.GetInstance().GetOutLineColor( 5 );
        }
        else {
            name = "[ffffff]【" + name + "】";
            outlineColor = Color.white;
        }

        GameObject labelObject = ObjectMng.GetInstance().CreateNameLabel();
        labelObject.GetComponent<NameLabel>().Init( gameObject , name , outlineColor );

        m_nameLabel = new System.WeakReference( labelObject );
    }


    void Update() {
    }

    void onAlertEnd() {
        float time = 0.08f;
        iTween.ColorTo( gameObject , iTween.Hash( 
                          "color" , DefaultMaterialColor ,
                          "time" , time * 2.0f ,
                          "delay" , time ) );
    }

    void LateUpdate() {
        if( m_currentFloor == null ) {
            return;
        }

        // Shake is processed before the move each frame, and CheckInError runs every frame,
        // whether or not the monster changed floors.
        ProcessShake();

        if( ProcessMove() ) {
            if( !m_currentFloor.GetComponent<Floor>().IsInFloor( myTransform.position.x , boxCollider.bounds.size.x , true ) ) {
                    // Passing true selects the monster variant of the next-floor lookup, where
                    // militiamen pass false.
                    m_currentFloor = Floor.GetNextFloor( m_currentFloor , true );
                    if( m_currentFloor == null ) {
                        GameObject.Destroy( gameObject );
                        return;
                    }
                    SyncFloorDirection( m_currentFloor );

            }
        }

        CheckInError();

    }

    void ProcessAttack() {
    }

    public override void SetFloor( Floor floor ) {
        base.SetFloor( floor );

        m_currentFloor = floor;

        Vector3 sp = m_currentFloor.GetStartPos();
        float ex = boxCollider.bounds.size.x * 0.5f;

        float sx = sp.x;
        float sy = sp.y;

        // The offset runs opposite to CMilitiaMan's, matching the monster's walking direction.
        // Example: start x 10, width 2, left floor gives centre x 11, so the left edge, which
        // leads, sits at 10.
        if( m_currentFloor.IsDirectionLeft() ) {
            sx += ex;
        }
        else {
            sx -= ex;
        }

        myTransform.position = new Vector3( sx , sy , m_fZ );

        m_fX = sx;

        SyncFloorDirection( m_currentFloor );//0620

        GameObject go = ObjectMng.GetInstance().CreateHPbar( IMover.MonsterHPColor );
        m_HpBar = go;
        go.GetComponent<HPBar>().SetParentObject( gameObject );

        CreateNameLabel();
    }


    /// <summary>
    /// Resumes walking after a fight by reapplying the current floor's direction.
    /// </summary>
    public override void ContinueMove() {
        SyncFloorDirection( m_currentFloor );//0622
    }

    protected override void SyncFloorDirection( Floor floor ) {//0622
        if( IsDeath() ) return;
        if( floor.IsDirectionLeft() ) {
            TurnLeft();
            SetAction( Action.ActionType.ACTION_MOVE_LEFT );
        }
        else {
            TurnRight();
            SetAction( Action.ActionType.ACTION_MOVE_RIGHT );
        }
    }

    /// <summary>
    /// Engagement only happens in the ATTACK game type or while a guard pack runs. When
    /// CBaseTree.bLive is false, the monster stops instead.
    /// </summary>
    void OnTriggerStay( Collider collider ) {
        if( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !GuardMng.RunningPack() ) return;

        if( collider.tag.CompareTo( "Untagged" ) == 0 ) return;
        if( CBaseTree.bLive == false ) {
            SetAction( Action.ActionType.ACTION_MOVE_STOP );
            return;
        }

        // Stay only engages while the monster has no target, so a monster freed by OnTriggerExit
        // can pick up another overlapping opponent.
        if( IsDeath() || IsAttack() || m_TargetObj ) return;
        if( IsAttackType( collider.tag , OType.MoverType.MONSTER ) ) {
            if( IsAttackable( collider.gameObject ) == false ) return;
            if( IsAttackHoldCount( collider ) == false ) {
                return;
            }
            SetAction( Action.ActionType.ACTION_ATTACK );
            IMover moverTarget = collider.gameObject.GetComponent<IMover>();
            SetTargetObj( moverTarget );
            TargetDirection( collider.gameObject );//0620

            moverTarget.SetAction( Action.ActionType.ACTION_ATTACK );
            moverTarget.SetTargetObj( this );//0620
            moverTarget.TargetDirection( gameObject );//0620
        }
    }


    void OnTriggerEnter( Collider collider ) {
        if( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !GuardMng.RunningPack() ) return;

        if( collider.tag.CompareTo( "Untagged" ) == 0 ) return;
        if( CBaseTree.bLive == false ) {
            SetAction( Action.ActionType.ACTION_MOVE_STOP );
            return;
        }

        if( IsAttack() || IsDeath() ) return;

        // Unlike Stay, Enter engages even when the monster already has a target, as long as the
        // collider is not that target.
        if( IsAttackType( collider.tag , OType.MoverType.MONSTER ) && m_TargetObj != collider.gameObject ) {

            if( IsAttackable( collider.gameObject ) == false ) return;
            if( IsAttackHoldCount( collider ) == false ) {
                return;
            }

            SetAction( Action.ActionType.ACTION_ATTACK );
            IMover moverTarget = collider.gameObject.GetComponent<IMover>();
            SetTargetObj( moverTarget );
            TargetDirection( collider.gameObject );//0620

            moverTarget.SetAction( Action.ActionType.ACTION_ATTACK );
            moverTarget.SetTargetObj( this );//0620
            moverTarget.TargetDirection( gameObject );//0620
        }
    }

    void OnTriggerExit( Collider collider ) {

        if( !GuardMng.IsRunningPack ) return;

        // Releasing clears the hold and the target on this monster and, if the opponent is a hero,
        // that hero's target too, before walking resumes.
        if( IsAttackType( collider.tag , OType.MoverType.MONSTER ) && m_TargetObj == collider.gameObject ) {
            RemoveHoldTarget( collider.gameObject );
            RemoveTargetObj();
            if( collider.gameObject.GetComponent<CHero>() ) {
                collider.gameObject.GetComponent<CHero>().RemoveTargetObj();
            }
            ContinueMove();
        }

    }

    /// <summary>
    /// Only heroes are limited: a hero may be held by up to 6 monsters in ATTACK mode and by 1
    /// otherwise. A monster already registered returns false, so repeated Stay calls do not count
    /// it twice. On success, this monster is registered as a holder.
    /// </summary>
    bool IsAttackHoldCount( Collider collider ) {
        CHero hero = collider.gameObject.GetComponent<CHero>();
        if( hero != null ) {
            int MAX_COUNT = 6;
            if( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK ){
                MAX_COUNT = 1;
            }

            IMover mover = collider.gameObject.GetComponent<IMover>();
            if( mover.GetHoldCount() >= MAX_COUNT ){
                return false;
            }
            if( mover.FindHoldTarget( gameObject ) ){
                return false;
            }
            mover.AddHoldTarget( gameObject );
        }
        return true;
    }
    protected override void Die() {
        if( m_nameLabel != null ) {
            // The label goes back to the pool and is destroyed after 0.3 seconds, and the
            // reference is cleared before base death handling.
            GameObject nameLabel = m_nameLabel.Target as GameObject;
            ObjectMng.PoolDespawn( nameLabel.transform );
            GameObject.Destroy( nameLabel , 0.3f );
            m_nameLabel = null;
        }
        base.Die();
    }
}
