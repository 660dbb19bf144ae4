using UnityEngine;

/// <summary>
/// The intro story, on the intro panel (UIMng.ShowPanelIntro): its lines one by one in
/// PanelDialogue, which asks for the next one when tapped or after a while. After the last line
/// the dialogue and the intro close, the main page comes back and the tutorial goes on.
/// </summary>
public class DialogueMng : MonoBehaviour
{
	class Line
	{
		public int iSpeaker;    // string id of the speaker's name
		public int iText;       // string id of the line
		public string strSprite;
		public bool bLeft;

		public Line(int speaker, int text, string sprite, bool left)
		{
			iSpeaker = speaker;
			iText = text;
			strSprite = sprite;
			bLeft = left;
		}
	}

	// Freya (2108, the tutorial guide) and the invaders' leader take turns.
	static readonly Line[] m_Lines =
	{
		new Line(2108, 100010, "Portrait_Freya", true),
		new Line(100020, 100011, "Portrait_Invader", false),
		new Line(2108, 100012, "Portrait_Freya", true),
		new Line(100020, 100013, "Portrait_Invader", false),
		new Line(2108, 100014, "Portrait_Freya", true),
	};

	static DialogueMng instance = null;

	int m_nLine = 0;
	bool m_bEnd = false;

	public static DialogueMng GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		m_nLine = 0;
		UIMng.SELF.ShowDialogue();
		ShowLine();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void NextShow()
	{
		if (m_bEnd)
			return;
		m_nLine++;
		if (m_nLine < m_Lines.Length)
			ShowLine();
		else
			End();
	}

	void ShowLine()
	{
		Line line = m_Lines[m_nLine];
		UIMng.SELF.PanelDialogueUI.ShowMessage(StringMng.GetInstance().Get(line.iSpeaker), StringMng.GetInstance().Get(line.iText), line.strSprite, line.bLeft);
	}

	void End()
	{
		m_bEnd = true;
		UIMng.SELF.DestoryDialogue();
		UIMng.SELF.HidePanelIntro();
		UIMng.SELF.ShowPanelDisable(false);
		UIMng.SELF.ShowMainPage(true);
		SoundMng.GetInstance().StopMusic();
		SoundMng.GetInstance().PlayMusic("basic");
		NewTutorialMng.GetInstance().OnIntroEnd();
	}
}
