/*
 * Drives the tutorial dialog box: it shows a title and message text, and a triangle indicator bobs
 * up and down on a looping tween. On Awake the dialog button is pointed at NewTutorialMng's
 * NextStep. SetTutorialMessage later retargets the button to any object and method. An empty
 * method name turns the box into a message that cannot be clicked.
 */
using UnityEngine;
using System.Collections;

using DataTable;

public class Tutorial : MonoBehaviour
{
    UILabel m_freyaMessageLabel = null;
    UILabel m_titleMessageLabel = null;

    TweenPosition m_Tween = null;
    Vector3 m_StartPos = Vector3.zero;
    Vector3 m_EndPos = Vector3.zero;

    void Awake()
    {
        m_freyaMessageLabel = transform.FindChild("Panel2").FindChild("FreyaMessage").GetComponent<UILabel>();
        m_titleMessageLabel = transform.FindChild("Panel2").FindChild("TitleMessage").GetComponent<UILabel>();
        transform.FindChild("Button").GetComponent<UIButtonMessage>().target = NewTutorialMng.GetInstance().gameObject;
        transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "NextStep";
        // The triangle moves between (315, -22, -50) and (315, -12, -50), a 10-unit vertical bob.
        m_StartPos.x = m_EndPos.x = 315.0f;
        m_StartPos.y = -22.0f;
        m_EndPos.y = -12.0f;
        m_StartPos.z = m_EndPos.z = -50.0f;
        m_Tween = transform.FindChild("Triangle").gameObject.AddComponent<TweenPosition>();
    }

	void Start()
    {
        // While NewTutorialMng is running, the tween waits until SetTutorialMessage starts it.
        if(!NewTutorialMng.bRunning)
            StartTween();
    }

    void StartTween()
    {
        m_Tween.transform.localPosition = m_StartPos;
        m_Tween.Reset();

        // Stops any earlier DelayTween loop so that repeated calls do not stack several bobbing
        // loops.
        StopAllCoroutines();
        StartCoroutine(DelayTween(0.3f));
    }

    /// <summary>
    /// Moves up for delay seconds, then back down, then restarts itself with a fixed 0.3 s, so it
    /// loops until stopped.
    /// </summary>
    IEnumerator DelayTween(float delay)
    {
        TweenPosition.Begin(transform.FindChild("Triangle").gameObject, delay, m_EndPos);
        yield return new WaitForSeconds(delay);

        TweenPosition.Begin(transform.FindChild("Triangle").gameObject, delay, m_StartPos);
        yield return new WaitForSeconds(delay);

        StartCoroutine(DelayTween(0.3f));
    }

    /// <summary>
    /// Only the message text is used; nFace is ignored and the result is always true.
    /// </summary>
    public bool Show(int nFace, string strMessage)
    {
        m_freyaMessageLabel.text = strMessage;

        return true;
    }

    public void SetTutorialMessage(GameObject target, string funcName, int strIndex)
    {
        // An empty funcName hides the triangle and background and disables both colliders. A null
        // funcName takes the enabled branch.
        if (funcName != string.Empty)
        {
            transform.FindChild("Triangle").gameObject.SetActive(true);
            transform.FindChild("Background").gameObject.SetActive(true);
            transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
            transform.FindChild("Panel").FindChild("Background").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            transform.FindChild("Triangle").gameObject.SetActive(false);
            transform.FindChild("Background").gameObject.SetActive(false);
            transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
            transform.FindChild("Panel").FindChild("Background").GetComponent<BoxCollider>().enabled = false;
        }

        m_titleMessageLabel.text = StringMng.GetInstance().Get(2108);
        m_freyaMessageLabel.text = StringMng.GetInstance().Get(strIndex);
        transform.FindChild("Button").GetComponent<UIButtonMessage>().target = target;
        transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = funcName;

        StartTween();
    }
}
