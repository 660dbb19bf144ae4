/*
 * Keeps an HP slider and up to four buff icons floating above a unit. SetParentObject attaches the
 * bar to a unit and caches its IGear and IMover. The bar follows the unit in LateUpdate and
 * refreshes the HP fraction only after ForceUpdate_HPBar is called. AddBuff records a buff and
 * starts a timer coroutine that later removes it. RefreshBuff maps the sorted buff list onto the
 * icon sprites. When the unit dies or disappears, the slider is set to zero and this component
 * removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using REFERSKILL;

public class HPBar : MonoBehaviour
{
    UISlider m_sliderHP;
    GameObject m_controlObject;
    bool m_bForceUpdate;
    /// <summary>
    /// Matches the number of buff sprites looked up by name in Awake.
    /// </summary>
    private int MAX_BUFF = 4;
    private List<UISprite> mSprites = new List<UISprite>();
    private List<Buff> mBuffs = new List<Buff>();
    /// <summary>
    /// num is the buff's age rank: 0 is the oldest entry and the newest has the highest value.
    /// </summary>
    class Buff
    {
        public BUFF_TYPE type;
        public int num = -1;
        public string name = string.Empty;

        public Buff() { }
        public Buff(int num, string name, BUFF_TYPE type)
        {
            this.num = num;
            this.name = name;
            this.type = type;
        }
    }

    protected Transform myTransform;
    UIGrid mGrid;

    IGear gear;
    IMover mover;
    
    public void ForceUpdate_HPBar()
    {
        m_bForceUpdate = true;
    }

    public void SetParentObject(GameObject go)
    {
        m_controlObject = go;
        gear = m_controlObject.GetComponent<IGear>();
        mover = m_controlObject.GetComponent<IMover>();
        SyncTargetPos();
        ForceUpdate_HPBar();
    }

    void Awake()
    {
        myTransform = transform;

        m_sliderHP = myTransform.FindChild("Slider").GetComponent<UISlider>();
        mGrid = myTransform.FindChild("Buff").GetComponent<UIGrid>();

        for (int i = 0; i < MAX_BUFF; i++)
        {
            // Sprites are found by name, so the Buff child needs children named 0, 1, 2 and 3.
            mSprites.Add(mGrid.transform.FindChild(i.ToString()).GetComponent<UISprite>());
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if ((mover && mover.IsDeath()) || m_controlObject == null)
        {
            m_sliderHP.sliderValue = 0;
            // Only this component is destroyed; the bar's game object stays.
            Destroy(this);
            return;
        }

        // HP is read only on request, so an HP change shows only after ForceUpdate_HPBar is
        // called.
        if (m_bForceUpdate)
        {
            float MaxHP = 0.0f;
            float HP = 0.0f;

            if (gear)
            {
            }
            else if (mover)
            {
                MaxHP = mover.GetMaxHP();
                HP = mover.GetHP();
            }

            // A unit with 50 of 200 HP gives a slider value of 0.25.
            m_sliderHP.sliderValue = HP / MaxHP;

            m_bForceUpdate = false;
        }
    }

    void LateUpdate()
    {
        SyncTargetPos();
    }

    void SyncTargetPos()
    {
        if (m_controlObject == null)
        {
            return;
        }

        Vector3 vPos = m_controlObject.transform.position;
        float fBoundsSizeY = 0.0f;
        if (gear)
        {
            fBoundsSizeY = gear.GetBoxCollider().y * 1.2f;
        }
        else if (mover)
        {
            fBoundsSizeY = mover.GetBoxCollider().bounds.size.y * 1.2f;
        }
        // The offset is 1.2 times the collider height scaled by 0.9, so a collider 2 units tall
        // puts the bar 2.16 units above the unit.
        vPos.y += fBoundsSizeY * 0.9f;

        myTransform.position = vPos;
    }

    public void AddBuff(int referId, string name, BUFF_TYPE type, float ft)
    {
        // Buffs added while the bar is inactive are dropped, because a coroutine cannot be started
        // on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if(referId == 201)
        {
            myTransform.FindChild("Slider").FindChild("Background").GetComponent<UISprite>().spriteName = "hp_bar_blood";
        }

        int spriteOrder = 0;
        Buff buff = new Buff();

        // While there is room, the buff takes the next rank. When all four are filled, the rank-0
        // entry is replaced by the new buff at rank 3 and every other entry moves down one rank.
        if (mBuffs.Count < MAX_BUFF)
        {
            Buff b = new Buff(mBuffs.Count, name, type);
            mBuffs.Add(b);
            buff = b;

            spriteOrder = mBuffs.Count - 1;
        }
        else
        {
            for (int i = 0; i < mBuffs.Count; i++) 
            {
                if (mBuffs[i].num == 0)
                {
                    mBuffs[i] = new Buff(MAX_BUFF - 1, name, type);

                    spriteOrder = MAX_BUFF - 1;
                    buff = mBuffs[i];
                }
                else
                {
                    mBuffs[i].num--;
                }
            }
        }

        RefreshBuff();

        // Each buff gets its own timer; an overwritten entry is a new object, so its earlier timer
        // no longer affects it.
        StartCoroutine(Hide(ft, buff, referId));
    }

    void RefreshBuff()
    {
        // Icons are ordered by buff type first and by rank within a type, so sprite slots follow
        // this order rather than the order buffs were added.
        mBuffs.Sort((Buff b1, Buff b2) => { int result = b1.type.CompareTo(b2.type); if (result == 0) result = b1.num.CompareTo(b2.num); return result; });

        for (int i = 0; i < mBuffs.Count; i++)
        {
            mSprites[i].spriteName = mBuffs[i].name;
            mSprites[i].MakePixelPerfect();
            mSprites[i].gameObject.SetActive(true);
        }
        // Sprites beyond the buff count are hidden, so a removed buff leaves no old icon behind.
        for (int i = mBuffs.Count; i < mSprites.Count; i++)
        {
            mSprites[i].gameObject.SetActive(false);
        }
        
        mGrid.repositionNow = true;
    }

    IEnumerator Hide(float dt, Buff buff, int referId)
    {
        yield return new WaitForSeconds(dt);
        StopCoroutine("Hide");
        // The Contains check skips renumbering when this buff was already overwritten, since
        // AddBuff renumbered the list at that time.
        for (int i = 0; i < mBuffs.Count; i++)
        {
            // Entries newer than the removed one shift down so num stays dense.
            if (mBuffs.Contains(buff) && mBuffs[i].num > buff.num)
            {
                mBuffs[i].num--;
            }
        }
        mBuffs.Remove(buff);
        RefreshBuff();

		// Restores the default background that AddBuff switched when this referId was 201.
		if(referId == 201)
		{
			myTransform.FindChild("Slider").FindChild("Background").GetComponent<UISprite>().spriteName = "hp_bar_0";		
		}
    }

    void OnDisable()
    {
        // Disabling stops every pending buff timer and clears the list, so a re-enabled bar starts
        // with no buffs.
        StopAllCoroutines();
        mBuffs.Clear();
    }
}
