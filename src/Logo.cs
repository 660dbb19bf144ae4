/*
 * Plays the startup logo sequence and then loads the "Update" scene. Start makes sure the platform
 * is initialised, and OnPlatformInited shows a channel logo if IsShowChannel finds a matching row
 * in the table that LoadXml decrypts and parses; otherwise it goes straight to the first studio
 * logo. Update moves LogoStep from -1 to 0, then to 1, then to 2. It times each step from
 * m_startTime against an AnimationCurve and plays sounds through SoundMng at each change. The
 * click handlers jump ahead in the same way, but a studio logo can only be skipped after Update
 * has armed its skip flag; reaching step 2 sets bCallEnd and calls NextStage.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using AESENC;
public class Logo : MonoBehaviour
{
	/// <summary>
	/// One row of the channel logo table. A Platofrm of 0 matches any platform, and an AppChannel
	/// of "0" matches any app channel, as checked in IsShowChannel.
	/// </summary>
	private struct LogoData
	{
		public int ID;

		public int Platofrm;

		public string Channel;

		public string AppChannel;

		public string LogoBG;

		public string LogoAtlas;

		public string LogoName;
	}

	private enum LogoType
	{
		CHANNEL = 0,
		ZENVALOR = 1,
		EVBEVO = 2
	}
	public const int GAME_FRAME_RATE = 60;
	/// <summary>
	/// Static, so it stays set across scene loads; it is set on the first OnPlatformInited call and
	/// not read here.
	/// </summary>
	private static bool m_bLaunchFlag;
	public AnimationCurve m_FadeChannelLogo;
	public AnimationCurve m_FadeCurvePLogo;
	public AnimationCurve m_FadeCurve;
	public AnimationCurve m_FadeCurveWarning;
	private float m_startTime;
	/// <summary>
	/// Cleared on every step change so that the next Update restarts m_startTime for the new step.
	/// </summary>
	private bool bFirstInit;
	/// <summary>
	/// Current stage: -1 is the channel logo, 0 the first studio logo, 1 the second studio logo and
	/// 2 finished.
	/// </summary>
	private int LogoStep;
	public GameObject ChannelLogo;
	public GameObject zenvalorLogo;
	public GameObject evbeVoLogo;
	public UISprite spritePLogo;
	public UISprite spritePLogoBG;
	public UISprite spriteLogo1;
	public UISprite spriteLogo2;
	public UISprite spriteLogo3;
	public UISprite spriteLogo4;
	public UISprite spriteLogoBG;
	public UISprite spriteFBackGround;
	public static bool bLoginProcess;
	public static string m_pushCustomURL = string.Empty;
	/// <summary>
	/// Update arms these once the current fade curve reaches 0.8, and the click handlers clear them
	/// when they use them, so a click early in a fade does nothing.
	/// </summary>
	private bool m_bLogo1Skip;
	private bool m_bLogo2Skip;
	private AudioSource audioSource1 = new AudioSource();
	private AudioSource audioSource2 = new AudioSource();
	private AudioSource audioMusic = new AudioSource();
	private ArrayList m_ChannelLogoList = new ArrayList();
	/// <summary>
	/// Once true, Update returns at once, so NextStage runs only one time.
	/// </summary>
	private bool bCallEnd;
	private static Logo instance;
	/// <summary>
	/// Finds the scene's Logo on first use and loads the channel table only then; unless this has
	/// run, m_ChannelLogoList is empty and IsShowChannel returns false.
	/// </summary>
	public static Logo GetInstance()
	{
		if (!instance)
		{
			instance = (UnityEngine.Object.FindObjectOfType(typeof(Logo)) as Logo);
			if (!instance)
			{
				UnityEngine.Debug.LogError("Logo: There needs to be one active Logo script on a GameObject in your scene.");
			}
			if (instance)
			{
				instance.LoadXml();
			}
		}
		return instance;
	}
	public void OnCustomURL(string arg)
	{
		Logo.m_pushCustomURL = arg;
	}
	private void OnComplete()
	{
	}
	private void OnDestroy()
	{
		this.audioSource1 = null;
		this.audioSource2 = null;
	}
	private void Awake()
	{
		Util.CustomLog("Unity Logo Awake:" + DateTime.Now.ToString());
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		Application.targetFrameRate = Logo.GAME_FRAME_RATE;
		Logo.bLoginProcess = true;
		this.ChannelLogo.SetActive(false);
		this.zenvalorLogo.SetActive(false);
		this.evbeVoLogo.SetActive(false);
	}
	private void Start()
	{
		LogHelper.OnGameLaunch();
		LogHelper.OnStartUILoadBegin();
		Util.CustomLog("unity: logo :start");
		// When the platform is not ready, OnPlatformInited is not called here, and Update waits
		// until hasPlatformInited is true.
		if (!PlatformMng.SELF.hasPlatformInited())
		{
			Util.CustomLog("unity: logo :start - 1");
			PlatformMng.SELF.Init();
		}
		else
		{
			Util.CustomLog("unity: logo :start - 2");
			this.OnPlatformInited();
		}
	}
	/// <summary>
	/// Hides all three logo objects first, so that only the chosen one is visible afterwards.
	/// </summary>
	private void ChangeLogo(Logo.LogoType logoType)
	{
		this.ChannelLogo.SetActive(false);
		this.zenvalorLogo.SetActive(false);
		this.evbeVoLogo.SetActive(false);
		if (logoType == Logo.LogoType.CHANNEL)
		{
			this.ChannelLogo.SetActive(true);
			return;
		}
		if (logoType == Logo.LogoType.ZENVALOR)
		{
			this.zenvalorLogo.SetActive(true);
			return;
		}
		if (logoType == Logo.LogoType.EVBEVO)
		{
			this.evbeVoLogo.SetActive(true);
		}
	}
	public void OnPlatformInited()
	{
		Util.CustomLog("unity: logo :OnPlatformInited");
		if (!Logo.m_bLaunchFlag)
		{
			Logo.m_bLaunchFlag = true;
		}
		this.bCallEnd = false;
		Time.timeScale = 1f;
		if (this.IsShowChannel())
		{
			this.ChangeLogo(Logo.LogoType.CHANNEL);
			// -1 makes Update time the channel logo before step 0; without a match, LogoStep keeps
			// its value, which is 0 on the first run.
			this.LogoStep = -1;
			return;
		}
		this.ChangeLogo(Logo.LogoType.ZENVALOR);
	}
	public bool IsShowChannel()
	{
		string channel = PlatformMng.GetChannel();
		string appChannel = PlatformMng.GetAppChannel();
		// 1 for iOS and 2 for any other platform name; for example, "android" gives 2, so rows
		// with Platofrm 0 or 2 qualify.
		int platform = 1;
		if (PlatformMng.GetPlatformName() != "ios")
		{
			platform = 2;
		}
		// The first matching row wins, and its background, its atlas loaded from Resources under
		// Logo/ and its sprite are applied to the ChannelLogo children.
		foreach (Logo.LogoData logoData in this.m_ChannelLogoList)
		{
			if (logoData.Platofrm == 0 || logoData.Platofrm == platform)
			{
				if (logoData.Channel.Equals(channel))
				{
					if (logoData.AppChannel.Equals("0") || logoData.AppChannel.Equals(appChannel))
					{
						this.ChannelLogo.transform.FindChild("SpritePLogoBG").GetComponent<UISprite>().spriteName = logoData.LogoBG;
						UISprite logoSprite = this.ChannelLogo.transform.FindChild("SpriteLogo").GetComponent<UISprite>();
						logoSprite.atlas = (Resources.Load("Logo/" + logoData.LogoAtlas, typeof(UIAtlas)) as UIAtlas);
						logoSprite.spriteName = logoData.LogoName;
						logoSprite.MakePixelPerfect();
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// The channel logo can be skipped at any time, unlike the studio logos.
	/// </summary>
	private void OnClickChannel()
	{
		this.bFirstInit = false;
		this.LogoStep = 0;
		this.ChangeLogo(Logo.LogoType.ZENVALOR);
	}
	private void OnClickHigh1()
	{
		if (this.m_bLogo1Skip)
		{
			this.bFirstInit = false;
			this.LogoStep = 1;
			this.ChangeLogo(Logo.LogoType.EVBEVO);
			SoundMng.GetInstance().StopSound("bell_high1ent_01");
			SoundMng.GetInstance().PlaySound("logo", 0.6f);
			this.m_bLogo1Skip = false;
		}
	}
	private void OnClickEvbevo()
	{
		if (this.m_bLogo2Skip)
		{
			this.bFirstInit = false;
			this.LogoStep = 2;
			this.m_bLogo2Skip = false;
			// Set before NextStage so that Update stops driving the steps while the scene loads.
			this.bCallEnd = true;
			this.evbeVoLogo.SetActive(false);
			SoundMng.GetInstance().StopSound("logo");
			this.NextStage();
			Util.g_date2 = System.DateTime.Now;
		}
	}
	private void Update()
	{
		if (this.bCallEnd || !PlatformMng.SELF.hasPlatformInited())
		{
			return;
		}
		if (this.LogoStep == -1)
		{
			if (!this.bFirstInit)
			{
				this.m_startTime = Time.time;
				this.bFirstInit = true;
			}
			// The limit is the curve's key count times 0.4 seconds; for example, a 5-key curve
			// gives 2 seconds.
			if (this.m_FadeChannelLogo.length * 0.4f < Time.time - this.m_startTime)
			{
				this.bFirstInit = false;
				this.LogoStep = 0;
				this.ChangeLogo(Logo.LogoType.ZENVALOR);
				return;
			}
		}
		else if (this.LogoStep == 0)
		{
			if (!this.bFirstInit)
			{
				SoundMng.GetInstance().PlaySound("bell_high1ent_01", 1f);
				this.m_startTime = Time.time;
				this.bFirstInit = true;
			}
			float elapsed = Time.time - this.m_startTime;
			// For example, 5 keys times 0.8 gives 4 seconds before step 1 begins and the "logo"
			// sound starts.
			if (this.m_FadeCurvePLogo.length * 0.8f < elapsed)
			{
				this.bFirstInit = false;
				this.LogoStep = 1;
				this.ChangeLogo(Logo.LogoType.EVBEVO);
				SoundMng.GetInstance().PlaySound("logo", 0.6f);
				return;
			}
			float fade = this.m_FadeCurvePLogo.Evaluate(elapsed);
			// The curve is evaluated at the elapsed seconds, and once its value reaches 0.8 a
			// click may skip this logo.
			if (fade >= 0.8f)
			{
				this.m_bLogo1Skip = true;
			}
		}
		else if (this.LogoStep == 1)
		{
			if (!this.bFirstInit)
			{
				this.m_startTime = Time.time;
				this.bFirstInit = true;
			}
			float elapsed = Time.time - this.m_startTime;
			// For example, a 5-key curve ends this step after 6 seconds and then loads the next
			// scene.
			if (this.m_FadeCurve.length * 1.2f < elapsed)
			{
				this.bFirstInit = false;
				this.LogoStep = 2;
				this.bCallEnd = true;
				this.NextStage();
				Util.g_date2 = System.DateTime.Now;
				return;
			}
			float fade = this.m_FadeCurve.Evaluate(elapsed);
			if (fade >= 0.8f)
			{
				this.m_bLogo2Skip = true;
			}
		}
	}
	private void NextStage()
	{
		Application.LoadLevelAsync("Update");
	}
	/// <summary>
	/// Reads the table from streaming assets, decrypts it and rebuilds m_ChannelLogoList from each
	/// child element of the root.
	/// </summary>
	private void LoadXml()
	{
		Util.LogTimeStart("XML Start: ChannelLogo.xml");
		XmlDocument xmlDocument = new XmlDocument();
		string xMLFIleName = XmlMng.GetXMLFIleName("ChannelLogo.xml", true);
		string filePath = "xml/" + xMLFIleName;
		string xml = PlatformUtils.GetFileDataFromStreamingAssetPath(filePath);
		AES aES = new AES();
		// The file is stored encrypted and is decrypted with AESDecrypt256 and a fixed key before
		// parsing.
		xml = aES.AESDecrypt256(xml, "AES_KEY_PLACEHOLDER");
		xmlDocument.LoadXml(xml);
		XmlElement documentElement = xmlDocument.DocumentElement;
		XmlNodeList xmlNodeList = documentElement.ChildNodes;
		this.m_ChannelLogoList.Clear();
		foreach (XmlElement row in xmlNodeList)
		{
			Logo.LogoData item = default(Logo.LogoData);
			// ID, LogoBG, LogoAtlas and LogoName are required; if one is missing, the indexer
			// returns null and reading InnerText throws.
			item.ID = int.Parse(row["ID"].InnerText);
			item.LogoBG = row["LogoBG"].InnerText;
			item.LogoAtlas = row["LogoAtlas"].InnerText;
			item.LogoName = row["LogoName"].InnerText;
			// Platform and AppChannel default to the values that match anything, while Channel
			// defaults to "0", which matches only a channel named "0".
			if (row["Platform"] != null)
			{
				item.Platofrm = int.Parse(row["Platform"].InnerText);
			}
			else
			{
				item.Platofrm = 0;
			}
			if (row["Channel"] != null)
			{
				item.Channel = row["Channel"].InnerText;
			}
			else
			{
				item.Channel = "0";
			}
			if (row["AppChannel"] != null)
			{
				item.AppChannel = row["AppChannel"].InnerText;
			}
			else
			{
				item.AppChannel = "0";
			}
			this.m_ChannelLogoList.Add(item);
		}
		xmlDocument.RemoveAll();
		xmlDocument = null;
		Util.LogTimeEnd("XML End: ChannelLogo.xml");
	}
}
