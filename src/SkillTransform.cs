/*
 * Turns the unit into the m_Chicken model for m_fTime seconds. Apply lowers speed by 50 and attack
 * power by 100 under one handle, then Init shakes the camera, hides the unit's skinned meshes and
 * spawns the model as a child. OnDestroy undoes all of this.
 */
using UnityEngine;

public class SkillTransform : SkillBase {

    void OnDestroy() {
        gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
        gameObject.GetComponent<IMover>().RemoveAttackPowerRate(m_nMyHandle);
        // If Init returned early, m_Chicken and Array are both null, so nothing is destroyed and
        // the loop below runs over an empty array.
        if (m_Chicken) Destroy(m_Chicken.gameObject);
        
        // 顯示英雄
        foreach (SkinnedMeshRenderer skin in Array ?? new SkinnedMeshRenderer[0])
        {
            // Renderers destroyed while hidden test false under Unity's null check and are
            // skipped.
            if (skin && skin.gameObject)
            {
                skin.gameObject.SetActive(true);
            }
        }
    }

	public override void Apply(float fRate, float fTime,ISkillButton skillbutton, bool isUserSkill,REFERSKILL.VALUE_TYPE type) {
        base.Apply(fRate, fTime, skillbutton, isUserSkill, type);
        gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, -50);
        gameObject.GetComponent<IMover>().AddAttackPowerRate(m_nMyHandle, -100);
        Destroy(this, m_fTime);
        Init();
	}
	private GameObject m_Chicken;
	private SkinnedMeshRenderer[] Array;


	void Init()
    {
		// Without a scroll camera, nothing is hidden or spawned; only the stat modifiers apply.
		if(!SceneMng.ScrollCamera)
			return;

		// 讓鏡頭震一下
		Util.GetInstance().ShakePosition(SceneMng.ScrollCamera.gameObject, 0.0f, 0.01f, 0.5f);

		// 隱藏英雄
		Array = GetComponentsInChildren<SkinnedMeshRenderer>();
		// The renderers are collected before the model is spawned and parented, so its meshes are
		// never hidden or reactivated. Meshes that were already inactive are not returned, so they
		// stay inactive afterwards.
		foreach (SkinnedMeshRenderer skin in Array)
		{
			skin.gameObject.SetActive(false);
		}

        // 生成雞
		m_Chicken = Instantiate(ObjectMng.GetInstance().m_Chicken) as GameObject;
		m_Chicken.transform.rotation = this.gameObject.transform.rotation;
		m_Chicken.transform.position = this.gameObject.transform.position;
		Vector3 scale = m_Chicken.transform.localScale;
		// Mirrors a flipped unit: a negative parent x-scale turns the model's x-scale of 1 into
		// -1. Reparenting then keeps this world scale.
		if(this.gameObject.transform.localScale.x<0) scale.x = -scale.x;
		m_Chicken.transform.localScale = scale;
		m_Chicken.transform.parent = this.gameObject.transform;
		InitAnimations();
		PlayAnimation("Move");
	}

	public void PlayAnimation(string str)
	{
		m_Chicken.animation.Play(str);
	}

	private void InitAnimations()
	{
		// Death plays once, while Attack, Idle and Move loop; any clip that is missing is skipped.
		if (m_Chicken.animation)
		{
			if (m_Chicken.animation.GetClip("Attack"))
			{
				m_Chicken.animation.GetClip("Attack").wrapMode = WrapMode.Loop;
			}

			if (m_Chicken.animation.GetClip("Idle"))
			{
				m_Chicken.animation.GetClip("Idle").wrapMode = WrapMode.Loop;
			}

			if (m_Chicken.animation.GetClip("Death"))
			{
				m_Chicken.animation.GetClip("Death").wrapMode = WrapMode.Once;
			}
			
			if (m_Chicken.animation.GetClip("Move"))
			{
				m_Chicken.animation.GetClip("Move").wrapMode = WrapMode.Loop;
			}
		}
	}

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {

    }
}
