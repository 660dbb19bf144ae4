/*
 * Shows queued notices one at a time as a scrolling banner. RollingStart slides the panel down,
 * and the ShowDownDone callback then hands control to ShowRolling. ShowRolling dequeues a text and
 * scrolls the label across. RollingEnd either moves on to the next text or replays the current
 * one, depending on queue length and elapsed time. When the queue is empty the panel slides back
 * up, and ShowUpDone clears bShow so that RollingStart can run again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelRollingNotice : MonoBehaviour {
    private static PanelRollingNotice instance;


    private System.DateTime m_StartTime;
    /// <summary>
    /// Guards RollingStart so a second call while the banner is out does nothing; only ShowUpDone
    /// and OnDisable reset it.
    /// </summary>
    private bool bShow = false;

    struct RollingText {
        public string strText;
    }
    Queue<RollingText> RollingStack = new Queue<RollingText>();
   
    /// <summary>
    /// The instance is looked up in the scene only while the cached one is missing; if none exists,
    /// an error is logged and null is returned.
    /// </summary>
    public static PanelRollingNotice GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(PanelRollingNotice)) as PanelRollingNotice;
            if (!instance)
                Debug.LogError("There needs to be one active PanelRollingNotice script on a GameObject in your scene.");
        }

        return instance;
    }

    /// <summary>
    /// The current text keeps replaying until it has been shown longer than a limit that shrinks as
    /// the queue grows: 10s for up to 5 queued, 7s for 6 to 10, and 5s for 11 or more.
    /// </summary>
    void RollingEnd()
    {
        float fDeltaTime = 10f;
        if (RollingStack.Count > 5+5)
        {
            fDeltaTime = 5f;
        }
        else if (RollingStack.Count >5 )
        {
            fDeltaTime = 7f;
        }                


        //显示第一个滚动条
        if ( (System.DateTime.Now - m_StartTime).TotalSeconds > fDeltaTime)
        {
            ShowRolling();
        }
        else 
        {
            transform.FindChild("Label").GetComponent<TweenPosition>().Reset();
            transform.FindChild("Label").GetComponent<TweenPosition>().Play(true);                                
        }
               
    }


    //传入一个开始的显示   回调为  ShowDownDone
    public void RollingStart()
    { 
        if(bShow) return;

        bShow = true;
        transform.GetComponent<TweenPosition>().callWhenFinished = "ShowDownDone";
        transform.GetComponent<TweenPosition>().Play(true);                
    }


    //TWEEN动画下降完毕回调
    void ShowDownDone()
    {
        ShowRolling();
 
    }

    //TWEEN动画上升完毕回调
    void ShowUpDone() //回调
    {              
        bShow = false;
    }

    void OnDisable()
    {
        bShow = false;
        //伸缩条收起
        GetComponent<TweenPosition>().Reset();
        
        transform.FindChild("Label").GetComponent<TweenPosition>().Reset();
        transform.FindChild("Label").GetComponent<TweenPosition>().enabled = false;
        transform.localPosition = transform.GetComponent<TweenPosition>().from;


    }




  
    void ShowRolling()
    {        
        // With nothing left, the panel tween runs backwards, and its ShowUpDone callback ends the
        // showing cycle.
        if (RollingStack.Count == 0)
        {
            //伸缩条收起
            GetComponent<TweenPosition>().callWhenFinished = "ShowUpDone";

            GetComponent<TweenPosition>().Play(false);  

            return;
        }

        RollingText txt = RollingStack.Dequeue();

        float scale = transform.FindChild("Label").localScale.x;
        UILabel tmpLabel = transform.FindChild("Label").GetComponent<UILabel>();
        tmpLabel.text = txt.strText;
        // The label's end point is pushed left past the printed width of the text; for example,
        // width 100 at scale 1 gives x = 500 and a duration of 5 + 20 = 25s.
        float  x = 400 + scale * tmpLabel.font.CalculatePrintedSize(txt.strText, true, UIFont.SymbolStyle.None).x;


        transform.FindChild("Label").GetComponent<TweenPosition>().Reset();
        Vector3 v = transform.FindChild("Label").GetComponent<TweenPosition>().to;
        v.x =   -x;
        transform.FindChild("Label").GetComponent<TweenPosition>().to = v;

        transform.FindChild("Label").GetComponent<TweenPosition>().delay = 0.5f;
        transform.FindChild("Label").GetComponent<TweenPosition>().duration = 5 + tmpLabel.font.CalculatePrintedSize(txt.strText, true, UIFont.SymbolStyle.None).x * 0.2f;
        transform.FindChild("Label").GetComponent<TweenPosition>().Play(true);  


        // RollingEnd measures against this time to decide when to advance.
        m_StartTime = System.DateTime.Now;
               

    }



    //往队列中  增加显示文本
    public void AddRollingText(string str)
    {
        if (!gameObject.activeSelf)
            return;
        // Texts arriving while the object is inactive are dropped, and the queue refuses new ones
        // once it holds more than 20, so it never exceeds 21.
        if (RollingStack.Count > 20) //加入朝堂广播内存保护机制
        {
            return;
        }
        RollingText txt;
        txt.strText = str;
        RollingStack.Enqueue(txt);
    } 


	// Use this for initialization
	void Start () {
       
        transform.FindChild("Label").GetComponent<TweenPosition>().enabled = false;

        GetComponent<TweenPosition>().enabled = false;


  
        GetComponent<TweenPosition>().Reset();
      
        
	}
	
	// Update is called once per frame
	void Update () {
           
    }
}
