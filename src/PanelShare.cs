/*
 * Drives a share dialog: InitControl stores the text to share and fills the title and button
 * labels of both groups and the close button from StringMng by numeric id. Each button handler
 * then hands that stored text to ShareMng.Share as an image share for one platform and scene, and
 * closes the panel through UIMng. InitControl has to run before any handler, or the handlers pass
 * the empty default text. The panel needs children PanelPre, PanelOther and Button_Close with the
 * named buttons, since each FindChild result is used without a null check.
 */
using UnityEngine;

public class PanelShare : MonoBehaviour {

    private string m_ShareText = string.Empty;

    void Awake()
    {
    }

    public void InitControl(string shareText)
    {
        // Kept until a button is pressed; every share handler reads this field rather than taking
        // a parameter.
        m_ShareText = shareText;
        Transform panelPre = transform.FindChild("PanelPre");
        panelPre.FindChild("Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6200);
        panelPre.FindChild("Button_YXSession").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6202);
        panelPre.FindChild("Button_YXTimeline").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6203);

        Transform panelOther = transform.FindChild("PanelOther");
        panelOther.FindChild("Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6201);
        panelOther.FindChild("Button_WXSession").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6204);
        panelOther.FindChild("Button_WXTimeline").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6205);
        panelOther.FindChild("Button_Weibo").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(6206);

        transform.FindChild("Button_Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
    }

    public void OnClose()
    {
        // Closing goes through UIMng with false and an empty text; the same call with true and a
        // text is how ShareMng opens this panel after capturing.
        UIMng.SELF.ShowPanelShare(false, string.Empty);
    }

    public void OnYXSession()
    {
        // Each handler shares as NtShareImage with the stored text, then closes at once without
        // waiting for any share result.
        ShareMng.SELF.Share(ShareMng.NtShareType.NtShareImage, m_ShareText, ShareMng.NtSharePlatform.NT_SHARE_PLATFORM_YIXIN, ShareMng.NtShareScene.NtShareSceneSession);
        OnClose();
    }

    public void OnYXTimeline()
    {
        ShareMng.SELF.Share(ShareMng.NtShareType.NtShareImage, m_ShareText, ShareMng.NtSharePlatform.NT_SHARE_PLATFORM_YIXIN, ShareMng.NtShareScene.NtShareSceneTimeline);
        OnClose();
    }

    public void OnWXSession()
    {
        ShareMng.SELF.Share(ShareMng.NtShareType.NtShareImage, m_ShareText, ShareMng.NtSharePlatform.NT_SHARE_PLATFORM_WEIXIN, ShareMng.NtShareScene.NtShareSceneSession);
        OnClose();
    }

    public void OnWXTimeline()
    {
        ShareMng.SELF.Share(ShareMng.NtShareType.NtShareImage, m_ShareText, ShareMng.NtSharePlatform.NT_SHARE_PLATFORM_WEIXIN, ShareMng.NtShareScene.NtShareSceneTimeline);
        OnClose();
    }

    public void OnWeibo()
    {
        // Weibo is sent with NtShareSceneTimeline; none of these handlers offers a Session scene
        // for it.
        ShareMng.SELF.Share(ShareMng.NtShareType.NtShareImage, m_ShareText, ShareMng.NtSharePlatform.NT_SHARE_PLATFORM_WEIBO, ShareMng.NtShareScene.NtShareSceneTimeline);
        OnClose();
    }
}
