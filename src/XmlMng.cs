/*
 * Loads the game's XML data, then drives startup toward login through a state machine polled each
 * frame. LoadXmlByThreadStart runs ModelMng.LoadXmlData on a worker thread, which bumps
 * SceneMng.m_nCurrentLoading and sets XML_LOAD_END. Update, on the main thread, then starts the
 * model coroutine and moves to SEND_REQUEST; once enough loads are counted it sets DONE and logs
 * in. Separately, GetXMLResource maps a table name to a file name, AES-encrypted and shortened
 * when asked. It reads that file from the update folder if it is listed there, else from
 * StreamingAssets, then decrypts and parses it.
 */
using UnityEngine;
using AESENC;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Threading;

/// <summary>   
/// 문서 명 : XMLManager
/// 설    명 : XML 리소스 관리 
/// </summary> 
public class XmlMng : MonoBehaviour {
    public enum XML_LOADING_STATE_TYPE
    {
        NONE = 0,
        READY,                //  READY
        XML_LOAD_START,       //  XML로딩START
        XML_LOAD_END,         //  XML로딩END
        SEND_REQUEST,         //  TOOLSTRING SEND REQUEST
        DONE

    };
    /// <summary>
    /// Static and shared between the worker thread, which sets XML_LOAD_END, and Update, which
    /// reads it every frame.
    /// </summary>
    public static XML_LOADING_STATE_TYPE XML_LOADING_STATE = XML_LOADING_STATE_TYPE.NONE;

    public const int XML_LOADING_COUNT = 1; //  xml가지수
	/// <summary>
	/// xml 파일명을 암호화시키기 위한 키 값
	/// </summary>
    public const string XML_FILENAME_KEY = "<XML_FILENAME_KEY>";

	/// <summary>
	/// xml 내용을 암호화시키기 위한 키 값
	/// </summary>
	public const string XML_CONTENT_KEY = "<XML_CONTENT_KEY>";

    /// <summary>
    /// Names of files in the update xml folder; null until UpdateUpdateFileRecord first runs, and
    /// empty when updates are disabled, which sends every read to StreamingAssets.
    /// </summary>
    ArrayList m_updatePathFiles;
    
    private static XmlMng instance;
    public static XmlMng GetInstance()
    {
        // Created on first use, on a new GameObject named XmlMng.
        if (instance == null) {
            GameObject obj = new GameObject("XmlMng");
            instance = obj.AddComponent<XmlMng>();
            
        }
        return instance;
    }

    Thread preLoadXmlThread;
    public void PreLoadXmlByThreadStart()
    {
        preLoadXmlThread = new Thread(PreLoadXmlByThread);
        preLoadXmlThread.Start();
    } 


    public void PreLoadXmlByThread()
    {
    }

    Thread loadXmlThread;
    private bool m_LoadXmlByThreadFlag = false;
    public void LoadXmlByThreadStart()
    {
        // The flag makes repeat calls return early; nothing here clears it, so the load starts
        // only once per instance.
        if (m_LoadXmlByThreadFlag == true)
            return;
        m_LoadXmlByThreadFlag = true;
        // Set before the thread starts, so Update sees XML_LOAD_START at once and idles until the
        // worker sets XML_LOAD_END.
        XML_LOADING_STATE = XML_LOADING_STATE_TYPE.XML_LOAD_START;

        loadXmlThread = new Thread(LoadXmlByThread);
        loadXmlThread.Start();
    } 

    /// <summary>
    /// Main-thread form of the same load: the same steps as LoadXmlByThread, with one frame yielded
    /// before XML_LOAD_END.
    /// </summary>
    IEnumerator LoadingXmlCoroutine()
    {
        
        XML_LOADING_STATE = XML_LOADING_STATE_TYPE.XML_LOAD_START;
         
        
        Util.CustomLog("读取配置----1");
        ModelMng.GetInstance().LoadXmlData();
        SceneMng.m_nCurrentLoading++;
        yield return null;
        Util.CustomLog("读取配置----完");
        

        
        XML_LOADING_STATE = XML_LOADING_STATE_TYPE.XML_LOAD_END;
    }

    private void LoadXmlByThread()
    {
        // Runs off the main thread; the increment counts this XML load as the leading 1 checked in
        // SEND_REQUEST.
        ModelMng.GetInstance().LoadXmlData();
        SceneMng.m_nCurrentLoading++;
        XML_LOADING_STATE = XML_LOADING_STATE_TYPE.XML_LOAD_END;
    }


    void Update()
    {
        // 끝난다.
        if (XML_LOADING_STATE == XML_LOADING_STATE_TYPE.NONE || XML_LOADING_STATE == XML_LOADING_STATE_TYPE.DONE)
            return;

        switch (XML_LOADING_STATE)
        {
            case XML_LOADING_STATE_TYPE.READY:
                break;

            case XML_LOADING_STATE_TYPE.XML_LOAD_START:
                break;

            case XML_LOADING_STATE_TYPE.XML_LOAD_END:
                // AfterLoadingXml leaves XML_LOAD_END right away, so this branch runs once.
                AfterLoadingXml();
                break;

            case XML_LOADING_STATE_TYPE.SEND_REQUEST:
                int modelCount = ModelMng.GetInstance().GetEffectGameObjectCount();
                // The 1 is the XML load's own increment; e.g. with 4 effect objects, login waits
                // until m_nCurrentLoading reaches 5.
                if (1 + modelCount <= SceneMng.m_nCurrentLoading)// 배틀리액션 오브젝트가 다 로드가 되어야만....서버에 LOGIN_REQ 하면....배틀 시작하자..ㅠㅠ
                {
                    // DONE is set before LoginGameServer, so later frames return early and login
                    // is requested once.
                    XML_LOADING_STATE = XML_LOADING_STATE_TYPE.DONE;
                    Util.CustomLog("调用登录---------------------------");

                    LoginMng.SELF.LoginGameServer();
                }
                break;
        }
    }


    void AfterLoadingXml()
    {
        // Unity calls must run on the main thread, so the coroutine is started here from Update
        // rather than in the worker.
        StartCoroutine(ModelMng.GetInstance().LoadInitedModels(null, null));

        XML_LOADING_STATE = XML_LOADING_STATE_TYPE.SEND_REQUEST;
    }

    /// <summary>
    /// 암호화된 파일인가를 판단한다.
    /// </summary>
    /// <returns></returns>
    public bool isEncryptON()
    {
        // Always reports encrypted.
        return true;
    }

    
    /// <summary>
    /// xml이 있는 경로를 가져온다.
    /// </summary>
    /// <returns>xml 경로</returns>
    public static string GetXMLPath()
    {
        // The xml subfolder of the platform update path, ending in a slash so file names can be
        // appended.
        return PlatformUtils.GetUpdatePath() + "xml/";
    }

    /// <summary>
    /// Xml파일명을 가져온다.
    /// </summary>
    /// <param name="xmlName">요청할 XML파일명</param>
    /// <param name="isCrypted">파일명 암호화 여부</param>
    /// <returns></returns>
    public static string GetXMLFIleName( XML_TABLE xmlName, bool isCrypted )
    {
        // Builds the enum member's name plus .xml, e.g. a member named Gear gives Gear.xml, before
        // the optional encryption.
        return GetXMLFIleName(System.Enum.GetName(typeof(XML_TABLE),xmlName) + ".xml", isCrypted);
    }

	/// <summary>
	/// Xml파일명을 가져온다.
	/// </summary>
	/// <param name="xmlName">요청할 xml 파일명</param>
	/// <param name="isCrypted">파일명 암호화 여부</param>
	/// <returns></returns>
	public static string GetXMLFIleName( string xmlName, bool isCrypted )
    {
        string fileName = string.Empty;
        if (isCrypted)
        {
			AES aes = new AES();
			// Encrypts the name, keeps only ASCII letters and digits, takes the first 8 and
			// upper-cases them. E.g. cipher text starting ab+c/12de3 strips to abc12de3 and
			// becomes ABC12DE3. The same name and key must give the same text for lookups to find
			// the file.
			fileName = aes.AESEncrypt256(xmlName, XML_FILENAME_KEY);				
            fileName = Regex.Replace(fileName, "[^a-zA-Z0-9]", string.Empty, RegexOptions.Singleline);

            fileName = fileName.Substring(0, 8);
            fileName = fileName.ToUpper ();
        }
        else
        {
            fileName = xmlName;
        }

        return fileName;
    }

    /// <summary>
    /// xml 파일로 XMLDocument 객체 생성
    /// </summary>
    /// <param name="xmlname"></param>
    /// <returns></returns>
    public XmlDocument GetXMLResource(XML_TABLE xmlName, bool isEncrypted)
    {
        return GetXMLResource(System.Enum.GetName(typeof(XML_TABLE), xmlName) + ".xml", isEncrypted);
    }

	public void UpdateUpdateFileRecord()
	{
        // With updates disabled, the list is set empty and the folder is never scanned.
        if (GameMng.GetInstance().m_enableUpdate == false)
        {
            m_updatePathFiles = new ArrayList();
            return;
        }
        
		// Update 폴더의 파일 목록을 기록해둔다.
		if(m_updatePathFiles == null){
			m_updatePathFiles = new ArrayList();		
		}else{
			m_updatePathFiles.Clear();
		}
		
		string imageFilePath = GetXMLPath();
        Util.CustomLog("XMLMng:遍历更新目录>>" + imageFilePath);
		if(System.IO.Directory.Exists(imageFilePath)==true){
			System.IO.DirectoryInfo di =  new System.IO.DirectoryInfo(imageFilePath);
			System.IO.FileSystemInfo[] fsi = di.GetFileSystemInfos();
			for(int i=0; i < fsi.Length; i++){
				// Stores bare names, files and subfolders alike; GetFile matches them exactly
				// against the mapped file name.
				m_updatePathFiles.Add(fsi[i].Name);
			}
		}
		
		// StringMng is flagged to reload after the list is rebuilt.
		StringMng.GetInstance().SetNeedReload();
	}
    
	
	private string GetFile(string xmlName)
	{
		// Builds the list lazily on the first read.
		if(m_updatePathFiles == null){
			UpdateUpdateFileRecord();
		}
		
		// Update폴더에 존재하는지 확인해서 존재하면 Update폴더에서 읽고 아니면 Asset에서 읽어온다.
		if(m_updatePathFiles.Contains(xmlName) == true){
			return PlatformUtils.GetFileDataFromUpdatePath("xml/" + xmlName);
		}else{
			return PlatformUtils.GetFileDataFromStreamingAssetPath("xml/" + xmlName);
		}
	}

	/// <summary>
	/// xml파일로 XmlDocument 객체 생성
	/// </summary>
	/// <param name="xmlName"></param>
	/// <returns></returns>
	public XmlDocument GetXMLResource(string xmlName, bool isEncrypted)
    {
		Util.CustomLog("xmlName=" + xmlName);
		
		// The one isEncrypted flag picks both the encrypted file name and the content decryption.
		string xmlData = GetFile(GetXMLFIleName( xmlName , isEncrypted ));
		
        // A missing file is logged and yields null, as does a failed decryption below, so callers
        // must check for null.
        if (xmlData == null)
        {
            Util.CustomLogError("配置文件不存在：" + xmlName);
            return null;
        }

        if (isEncrypted == true)
        {
			AES aes = new AES();
			xmlData = aes.AESDecrypt256(xmlData, XML_CONTENT_KEY);				
        }

        if (xmlData == null)
        {
            Util.CustomLogError("配置文件解密失败：" + xmlName);
            return null;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // LoadXml throws XmlException on malformed text instead of returning null.
        xmlDoc.LoadXml(xmlData);
        return xmlDoc;
    }

    
}
