/*
 * Shows one line of dialogue with a title, a message and a speaker portrait placed on the left or
 * the right. It then hands control back to DialogueMng.NextShow, either when the button is pressed
 * or after six seconds.
 */
using UnityEngine;
using System.Collections;

public class PanelDialogue : MonoBehaviour
{
    UILabel m_Title;
    UILabel m_Message;
    UISprite m_SpeakerImage;
    UISprite m_SpeakerBoard;

    public void ShowMessage(string title, string msg, string sprite, bool left)
    {
        m_Title.text = title;
        m_Message.text = msg;
        m_SpeakerImage.spriteName = sprite;
        m_SpeakerImage.MakePixelPerfect();

        Vector3 scale = m_SpeakerImage.transform.localScale;
        // After MakePixelPerfect, the portrait is rescaled to width 250 while keeping its aspect
        // ratio; for example, a 200 x 300 sprite becomes 250 x 375.
        m_SpeakerImage.transform.localScale = new Vector3(250, Mathf.Abs(scale.y / scale.x) * 250, 1);

        // Left puts the portrait and title at negative x and keeps the portrait unmirrored. Right
        // puts them at positive x, rotates the board and flips the portrait's x scale. Abs is
        // taken first, so repeated calls land on the same side whatever the previous one was.
        if (left)
        {
            Vector3 localPosition = m_SpeakerImage.transform.localPosition;
            localPosition.x = Mathf.Abs(localPosition.x);
            localPosition.x = -localPosition.x;
            m_SpeakerImage.transform.localPosition = localPosition;

            localPosition = m_Title.transform.localPosition;
            localPosition.x = Mathf.Abs(localPosition.x);
            localPosition.x = -localPosition.x;
            m_Title.transform.localPosition = localPosition;

            Vector3 dv3 = m_SpeakerBoard.transform.localScale;
            dv3.x = Mathf.Abs(dv3.x);
            m_SpeakerBoard.transform.localScale = dv3;
			m_SpeakerBoard.transform.localRotation = Quaternion.identity;

            dv3 = m_SpeakerImage.transform.localScale;
            dv3.x = Mathf.Abs(dv3.x);
            m_SpeakerImage.transform.localScale = dv3;
        }
        else
        {
            Vector3 localPosition = m_SpeakerImage.transform.localPosition;
            localPosition.x = Mathf.Abs(localPosition.x);
            m_SpeakerImage.transform.localPosition = localPosition;

            localPosition = m_Title.transform.localPosition;
            localPosition.x = Mathf.Abs(localPosition.x);
            m_Title.transform.localPosition = localPosition;

            Vector3 dv3 = m_SpeakerBoard.transform.localScale;
            dv3.x = Mathf.Abs(dv3.x);
            m_SpeakerBoard.transform.localScale = dv3;
			m_SpeakerBoard.transform.localRotation = new Quaternion(0, 180, 0,0);
          
            dv3 = m_SpeakerImage.transform.localScale;
            dv3.x = Mathf.Abs(dv3.x);
            dv3.x = -dv3.x;
            m_SpeakerImage.transform.localScale = dv3;
        }

        // Starts the six-second auto-advance for this line by name, so that NextShow can stop it.
        StartCoroutine("AutoNext");
    }

    private void Awake()
    {
        m_Title = transform.FindChild("PanelMsg").FindChild("TitleMessage").GetComponent<UILabel>();
        m_Message = transform.FindChild("PanelMsg").FindChild("MainMessage").GetComponent<UILabel>();
        m_SpeakerImage = transform.FindChild("SpeakerImage").GetComponent<UISprite>();
        m_SpeakerBoard = transform.FindChild("SpeakerBoard").GetComponent<UISprite>();

        transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
        // The button calls NextShow on this object, the same path the timer takes.
        transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "NextShow";
    }

    private IEnumerator AutoNext()
    {
        yield return new WaitForSeconds(6.0f);
        NextShow();
    }

    private void NextShow()
    {
        // Stopping first keeps a pending timer from advancing again after the button already has.
        StopCoroutine("AutoNext");
        DialogueMng.GetInstance().NextShow();
    }
}
