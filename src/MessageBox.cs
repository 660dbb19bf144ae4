/*
 * Shows a quit confirmation that fades in its background and scales in its panel with two tweens.
 * OK quits the game. Cancel plays both tweens in reverse, and once both have finished it asks
 * MsgBoxMng to destroy the box. A counter shared by ShowMessageBox, OnCancel and OnHide tracks how
 * many reverse tweens are done.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
	int		m_nDestroyCount;
	
	private TweenAlpha tweenAlpha;
	private TweenScale tweenScale;

	/// <summary>
	/// Detaches both tweens from OnHide and stops them, so a forward play from ShowMessageBox does
	/// not count toward closing.
	/// </summary>
	void InitMessageBox()
	{
		tweenAlpha.eventReceiver = null;
		tweenScale.eventReceiver = null;
	
		tweenAlpha.enabled		= false;
		tweenScale.enabled		= false;
	}

    void Awake()
    {
        Vector3 pos = transform.position;
        // Centres the box on x and y and keeps its z.
        pos.x = pos.y = 0.0f;
        transform.position = pos;

        tweenAlpha = transform.FindChild("Background").gameObject.GetComponent<TweenAlpha>();
        tweenScale = transform.FindChild("Panel").gameObject.GetComponent<TweenScale>();
        InitMessageBox();
		InitLabel();
    }

	void InitLabel()
	{
		// Button and message texts are looked up in StringMng by id, once, when the box wakes.
		transform.FindChild("Panel").FindChild("Button-OK").GetComponentInChildren<UILabel>().text       = StringMng.GetInstance().Get(1000);
		transform.FindChild("Panel").FindChild("Button-CANCEL").GetComponentInChildren<UILabel>().text   = StringMng.GetInstance().Get(1001);

		transform.FindChild("Panel").FindChild("Label_Message").GetComponentInChildren<UILabel>().text   = StringMng.GetInstance().Get(1031);
		
	}

	public void ShowMessageBox()
	{
		// Resets the finished-tween count before playing, so a box reopened after a cancel needs
		// two fresh OnHide calls.
		m_nDestroyCount = 0;
		
		tweenAlpha.Play(true);
		tweenScale.Play(true);
	}
    public bool IsShow()
    {
		return false;
    }

    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    public void OnOK()
    {
         GameMng.CloseQuit();
    }

    public void OnCancel()
    {
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "OnHide";
        tweenAlpha.Play(false);

        tweenScale.eventReceiver = gameObject;
        tweenScale.callWhenFinished = "OnHide";
        tweenScale.Play(false);
    }

    /// <summary>
    /// Each reversed tween calls this once, and closing waits for the second call. For example,
    /// alpha finishing gives 1 and scale finishing gives 2, which resets the tweens and destroys
    /// the box.
    /// </summary>
    void OnHide()
    {
        m_nDestroyCount++;

        if (m_nDestroyCount >= 2)
        {
            InitMessageBox();
            MsgBoxMng.GetInstance().DestroyQuitMessageBox();
        }
    }

}
