/*
 * Runs the screenshot-then-share sequence as a lazily created MonoBehaviour singleton on its own
 * GameObject. StartShare stores the text and starts a coroutine that deletes any old screenshot,
 * captures a new one, polls until the file exists, then opens the share panel through UIMng with
 * the stored text. The panel's buttons call Share, which forwards type, text, platform and scene
 * as integers to a static method of an Android Java class. OnReceiveResponse logs and shows the
 * returned code, then deletes the screenshot.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;
/*
 * 1.截图
 * 2.调用分享
 * 3.分享完成后删除图片
 */
class ShareMng : MonoBehaviour {

    /// <summary>
    /// Values match the integer codes given to OnReceiveResponse.
    /// </summary>
    public enum NtShareResponseCode : int
    {
	    NtShareSuccess = 0,				///<成功
	    NtShareErrCommon = -1,		    ///<普通错误类型
	    NtShareErrUserCancel = -2,	    ///<用户点击取消并返回  
	    NtShareErrSentFail = -3,		///<发送失败
	    NtShareErrAuthDeny = -4,		///<授权失败
	    NtShareErrUnsupport = -5,	    ///<微信不支持

    }

    /// <summary>
    /// These integers are what Share sends to the Java side, so renumbering changes what the plugin
    /// receives; the same holds for the scene and type enums below.
    /// </summary>
    public enum NtSharePlatform : int
    {
        NT_SHARE_PLATFORM_YIXIN = 0,
        NT_SHARE_PLATFORM_WEIXIN = 1,
        NT_SHARE_PLATFORM_WEIBO = 2,
    }

    public enum NtShareScene : int{
	    NtShareSceneSession = 0,	    ///<聊天界面    
        NtShareSceneTimeline = 1,	    ///<朋友圈
        NtShareSceneFavorite = 2,	    ///<收藏
    }

    public enum NtShareType : int{
	    NtShareText = 0,				///<分享文本
	    NtShareImage = 1,			    ///<分享图片
    }

    private static ShareMng instance = null;
    public static ShareMng SELF
    {
        get
        {
            if (instance == null)
            {
                // The object is built on first access with this component added, which gives
                // StartCoroutine a live MonoBehaviour to run on.
                GameObject obj = new GameObject();
                obj.name = "ShareMng";
                instance = obj.AddComponent<ShareMng>();
            }
            return instance;
        }
    }

    /// <summary>
    /// A key lookup that throws yields null instead of an exception.
    /// </summary>
    static private JsonData getData(JsonData json, string key)
    {
        try
        {
            return json[key];
        }
        catch (System.Exception)
        {
            return null;
        }
    }
    private string m_ShareText = string.Empty;
    public void StartShare(string strShare)
    {
        m_ShareText = strShare;
        StartCoroutine(StartCapture());
    }

    private int m_TotalTimeCount = 0;

    private IEnumerator StartCapture()
    {
        m_TotalTimeCount = 0;
        // Completion is detected only by the file existing, so a leftover image at the same path
        // would end the wait at once.
        CaptureScreenshot.DeleteImg();      //截图前先删除已有截图
        yield return new WaitForSeconds(0.01f);
        bool bFinish = true;
        string imgPath = CaptureScreenshot.GetImgPath();
        CaptureScreenshot.CaptureScreen();
        // Polls every 0.05 s; after 61 failed checks, about 3 s, bFinish turns false and the panel
        // is never shown. If the file appears on the 5th check, the count stops at 4 and the panel
        // opens.
        while (!File.Exists(imgPath))
        {
            m_TotalTimeCount ++;
            Util.CustomLog(string.Format("StartCapture{0} ", m_TotalTimeCount));
            if (m_TotalTimeCount > 60)
            {
                bFinish = false;
                break;
            }
            yield return new WaitForSeconds(0.05f);//截图需要花费时间 所以延时//主要看手机性能，手机性能越差，截图图片的时间就需要越长
        }
        if (bFinish)
        {
            Util.CustomLog("ShareMng finishCapture in " + imgPath);
            UIMng.SELF.ShowPanelShare(true, m_ShareText);
        }
    }


    public void OnReceiveResponse(int code)
    {
        Util.CustomLog(string.Format("---> ShareMng OnReceiveResponse {0} ", code));
        MsgBoxMng.GetInstance().ShowMessageBox_None(string.Format("---> ShareMng OnReceiveResponse {0} ", code));
        // Enum.ToObject accepts any int, so a code outside the listed values still converts and
        // falls to default.
        NtShareResponseCode cCode = (NtShareResponseCode)(int)System.Enum.ToObject(typeof(NtShareResponseCode), code);
        switch (cCode)
        { 
            case NtShareResponseCode.NtShareSuccess:
            case NtShareResponseCode.NtShareErrCommon:
            case NtShareResponseCode.NtShareErrUserCancel:
            case NtShareResponseCode.NtShareErrSentFail:
            case NtShareResponseCode.NtShareErrAuthDeny:
            case NtShareResponseCode.NtShareErrUnsupport:
            default:
                break;
        }
        // The screenshot is deleted whatever the code, so the next share starts with a fresh
        // capture.
        CaptureScreenshot.DeleteImg(); 
    }

    public void Share(NtShareType type, string text, NtSharePlatform platform, NtShareScene way)
    {
        Util.CustomLog(string.Format("---> ShareMng Share: type={0}, text={1}, platform={2}, way={3} ", (int)type, text, (int)platform, (int)way));
        Util.CustomLog("---> Share init into Android ");
        string className = "com.zenvalor.too.SharePlugin";
        // Arguments become plain integers plus the text, in the order type, text, platform, scene,
        // which the Java method has to accept.
        object[] myArgs = { (int)type, text, (int)platform, (int)way };
        PluginCallRawSdkApi(className, "__NtShare", myArgs);
    }

    static void PluginCallRawSdkApi(string className, string apiName, params object[] args)
    {
        Util.CustomLog("Unity3D callRawSdkApi" + className + apiName + " calling...");
        // The using block disposes the Java class handle right after the one static call.
        using (AndroidJavaClass myCls = new AndroidJavaClass(className))
        {
            myCls.CallStatic(apiName, args);
        }
    }

	
	
	
}
