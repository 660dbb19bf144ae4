using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataTable;

/// <summary>
/// Runs the tutorial. m_nTutorialStep is the step the player is at (the server's TUTORIAL at
/// login); the finished steps come with SC_TUTORIAL_LIST and grow with each CS_TUTORIAL built.
/// A step opens when the player's level reaches its level in TutorialTable; starting one shows
/// its overlay, and ending one tells the server (CS_TUTORIAL with the next step) and shows the
/// next open step, until none is open.
/// </summary>
public class NewTutorialMng : MonoBehaviour
{
	/// <summary>
	/// The steps by the number the server keeps.
	/// </summary>
	public enum TUTORIAL_STEP
	{
		STORY = 0,
		ADD_GEAR = 1,
		HERO_SUMMON = 2,
		VENTURE = 3,
		GEAR_LEVEL = 4,
		USE_PLAYERSKILL = 5,
		HERO_GROW = 6,
		HERO_GACHA = 7,
		ADD_FLOOR = 8,
		VENTURE_2 = 10,
		VENTURE_3 = 11,
		VENTURE_4 = 12,
		INVADE_PVE = 20,
		HERO_ENCHANT = 22,
		HERO_SKILL_LEVEL = 24,
		HERO_EVOL = 26,
		ENDLESS = 28,
		END = 99,
	}

	public static bool bRunning = false;
	public static int m_nTutorialStep = 0;
	// Set when the invade PVE result hands back to the tutorial, so the return to the main page
	// opens nothing else once.
	public static bool bAfterInvadePVE = false;
	// The finished steps have come from the server; no step starts before.
	public static bool bInit = false;

	static NewTutorialMng instance = null;
	static List<int> m_FinishSteps = new List<int>();

	// Size of the dimmed parts around the highlighted box, larger than any screen.
	const float DIM_SIZE = 4000.0f;

	System.Action m_StepHandler = null;    // the running overlay's next part, one call
	string m_CurPrefab = null;              // the running step's UI
	bool m_bFromOpenList = false;           // started by SceneMng's start-up queue, which waits
	bool m_bInBattle = false;               // the venture of a venture step is being fought

	public static NewTutorialMng GetInstance()
	{
		if (instance == null)
		{
			instance = (NewTutorialMng)FindObjectOfType(typeof(NewTutorialMng));
			if (instance == null)
				instance = new GameObject("NewTutorialMng").AddComponent<NewTutorialMng>();
		}
		return instance;
	}

	public void RefreshFinishSteps(ArrayList list)
	{
		m_FinishSteps.Clear();
		foreach (object step in list)
			m_FinishSteps.Add(int.Parse(step.ToString()));
		bInit = true;
	}

	/// <summary>
	/// Called for every CS_TUTORIAL built. When it ends the running step, the overlay waiting for
	/// that (RegistHandler) goes on.
	/// </summary>
	public void AddTutoFinished(int step)
	{
		if (step < 0)
			return;
		if (!m_FinishSteps.Contains(step))
			m_FinishSteps.Add(step);
		if (bRunning && step == m_nTutorialStep)
			CallStepHandler();
	}

	public void RegistHandler(System.Action messageEvent)
	{
		m_StepHandler = messageEvent;
	}

	/// <summary>
	/// The game reached the point the given step waits for; only that step's overlay hears it.
	/// </summary>
	public void PublishNextStep(TUTORIAL_STEP step)
	{
		if (bRunning && m_nTutorialStep == (int)step)
			CallStepHandler();
	}

	void CallStepHandler()
	{
		System.Action handler = m_StepHandler;
		m_StepHandler = null;
		if (handler != null)
			handler();
	}

	/// <summary>
	/// True when a step is open at the player's level and none is running.
	/// </summary>
	public bool CheckTutorial()
	{
		if (!bInit || bRunning)
			return false;
		return GetOpenRow() != null;
	}

	/// <summary>
	/// Moves m_nTutorialStep past finished and unknown steps; the row is returned only when the
	/// player's level opens it.
	/// </summary>
	TutorialTable.TutorialRow GetOpenRow()
	{
		TutorialTable table = TutorialTable.GetInstance();
		TutorialTable.TutorialRow row = table.GetRow(m_nTutorialStep);
		while (row != null && m_FinishSteps.Contains(row.iStep))
			row = table.GetRow(row.iStep + 1);
		m_nTutorialStep = row != null ? row.iStep : (int)TUTORIAL_STEP.END;

		if (row == null || PlayerData.CURRENTPLAYER.Level < row.iLevel)
			return null;
		return row;
	}

	/// <summary>
	/// The start-up queue's entry: the start dialog, then the step.
	/// </summary>
	public void InitControl()
	{
		m_bFromOpenList = true;
		ShowTutorialStart();
	}

	public void ShowTutorialStart()
	{
		TutorialTable.TutorialRow row = GetOpenRow();
		if (row == null)
		{
			EndTutorial();
			return;
		}
		bRunning = true;
		UIMng.SELF.ShowTutorialStart(row.iStartString);
	}

	public void HideTutorialStart()
	{
		UIMng.SELF.HideTutorialStart();
	}

	/// <summary>
	/// Shows the open step's UI in place of the last one; with no open step the tutorial ends.
	/// </summary>
	public void Show()
	{
		HideCurrent();
		TutorialTable.TutorialRow row = GetOpenRow();
		if (row == null)
		{
			EndTutorial();
			return;
		}

		bRunning = true;
		m_StepHandler = null;
		m_bInBattle = false;
		m_CurPrefab = row.strPrefab;
		switch ((TUTORIAL_STEP)row.iStep)
		{
			case TUTORIAL_STEP.STORY:
				// DialogueMng on the intro panel tells the story and calls OnIntroEnd.
				UIMng.SELF.ShowPanelIntro();
				break;
			case TUTORIAL_STEP.ADD_GEAR: UIMng.SELF.ShowAddGearTutorial(); break;
			case TUTORIAL_STEP.HERO_SUMMON: UIMng.SELF.ShowHeroSummonTutorial(); break;
			case TUTORIAL_STEP.VENTURE:
			case TUTORIAL_STEP.VENTURE_2:
			case TUTORIAL_STEP.VENTURE_3:
			case TUTORIAL_STEP.VENTURE_4:
				UIMng.SELF.ShowVentureTutorial(row.iVentureNum);
				break;
			case TUTORIAL_STEP.GEAR_LEVEL: UIMng.SELF.ShowGearLevelTutorial(); break;
			case TUTORIAL_STEP.USE_PLAYERSKILL: UIMng.SELF.ShowPlayerSkillTutorial(); break;
			case TUTORIAL_STEP.HERO_GROW: UIMng.SELF.ShowHeroGrowTutorial(); break;
			case TUTORIAL_STEP.HERO_GACHA: UIMng.SELF.ShowHeroGachaTutorial(); break;
			case TUTORIAL_STEP.ADD_FLOOR: UIMng.SELF.ShowAddFloorTutorial(); break;
			case TUTORIAL_STEP.INVADE_PVE: UIMng.SELF.ShowInvadePVETutorial(); break;
			case TUTORIAL_STEP.HERO_ENCHANT: UIMng.SELF.ShowHeroEnchantTutorial(); break;
			case TUTORIAL_STEP.HERO_SKILL_LEVEL: UIMng.SELF.ShowHeroSkillLevelTutorial(); break;
			case TUTORIAL_STEP.HERO_EVOL: UIMng.SELF.ShowHeroEvolTutorial(); break;
			case TUTORIAL_STEP.ENDLESS: UIMng.SELF.ShowEndlessTutorial(); break;
		}
	}

	/// <summary>
	/// The running step is done: the server is told, and the next open step shows. It is also the
	/// tutorial message's button (Tutorial.cs).
	/// </summary>
	public void NextStep()
	{
		m_StepHandler = null;
		SendStepEnd();
		Show();
	}

	void SendStepEnd()
	{
		CS_TUTORIAL packet = new CS_TUTORIAL(m_nTutorialStep + 1, 0, 0, 0);
		ConnectMng.GetInstance().SendPacket(packet, "SC_TUTORIAL_END");
	}

	/// <summary>
	/// The intro story is over. Run as step STORY it is that step's end; for a new player it also
	/// ends step STORY, and the start-up queue, which waited for the intro, opens now.
	/// </summary>
	public void OnIntroEnd()
	{
		bool bStory = m_nTutorialStep == (int)TUTORIAL_STEP.STORY;
		if (bRunning)
		{
			if (bStory)
				NextStep();
			else
				Show();
			return;
		}
		if (bStory)
			SendStepEnd();
		SceneMng.GetInstance().OpenEvent();
	}

	/// <summary>
	/// A battle result covers the tutorial: its overlay and message step aside.
	/// </summary>
	public void HideObject()
	{
		UIMng.SELF.DisableTutorialMessage();
		GameObject go = m_CurPrefab != null ? UIMng.SELF.GetUI(m_CurPrefab) : null;
		if (go != null)
			go.SetActive(false);
	}

	void HideCurrent()
	{
		UIMng.SELF.DisableTutorialMessage();
		if (m_CurPrefab != null && m_CurPrefab != UIMng.PANEL_INTRO)
			UIMng.SELF.DestroyUI(m_CurPrefab);
		m_CurPrefab = null;
	}

	void EndTutorial()
	{
		bRunning = false;
		m_StepHandler = null;
		m_bInBattle = false;
		HideCurrent();
		if (m_bFromOpenList)
		{
			m_bFromOpenList = false;
			SceneMng.GetInstance().EventShow();
		}
	}

	/// <summary>
	/// Dims the screen around a box of the given size at pos: the black panel's parts Top,
	/// Bottom, Left and Right surround the box, so only the box is left to touch.
	/// </summary>
	public void CalcTutorialBox(Transform blackPanel, Vector3 size, Vector3 pos)
	{
		blackPanel.gameObject.SetActive(true);
		float halfW = size.x * 0.5f;
		float halfH = size.y * 0.5f;
		PlaceDim(blackPanel.FindChild("Top"), pos.x, pos.y + halfH + DIM_SIZE * 0.5f, DIM_SIZE * 2.0f, DIM_SIZE);
		PlaceDim(blackPanel.FindChild("Bottom"), pos.x, pos.y - halfH - DIM_SIZE * 0.5f, DIM_SIZE * 2.0f, DIM_SIZE);
		PlaceDim(blackPanel.FindChild("Left"), pos.x - halfW - DIM_SIZE * 0.5f, pos.y, DIM_SIZE, size.y);
		PlaceDim(blackPanel.FindChild("Right"), pos.x + halfW + DIM_SIZE * 0.5f, pos.y, DIM_SIZE, size.y);
	}

	void PlaceDim(Transform part, float x, float y, float width, float height)
	{
		part.localPosition = new Vector3(x, y, part.localPosition.z);
		part.localScale = new Vector3(width, height, 1.0f);
	}

	/// <summary>
	/// One touch of an overlay: shows it, dims around its button and shows its message at its
	/// DialogPoint.
	/// </summary>
	public void ShowTouch(Transform blackPanel, GameObject touch, int strIndex)
	{
		touch.SetActive(true);
		Transform button = touch.transform.FindChild("Button");
		CalcTutorialBox(blackPanel, button.FindChild("Background").localScale, button.localPosition);
		UIMng.SELF.SetTutorialMessage(strIndex, touch.transform.FindChild("DialogPoint"));
	}

	/// <summary>
	/// The venture steps end when their venture is fought and the main page is back; the player
	/// skill step shows its in-battle part when the battle starts.
	/// </summary>
	void Update()
	{
		if (!bRunning)
			return;
		TUTORIAL_STEP step = (TUTORIAL_STEP)m_nTutorialStep;
		if (step != TUTORIAL_STEP.VENTURE && step != TUTORIAL_STEP.VENTURE_2 && step != TUTORIAL_STEP.VENTURE_3
			&& step != TUTORIAL_STEP.VENTURE_4 && step != TUTORIAL_STEP.USE_PLAYERSKILL)
			return;

		bool bBattle = UIMng.SELF.GetUI(UIMng.PANEL_BATTLE_TOP) != null;
		if (bBattle && !m_bInBattle)
		{
			m_bInBattle = true;
			if (step == TUTORIAL_STEP.USE_PLAYERSKILL)
				UIMng.SELF.PlayerSkillTutorialUI.SetTimeScaleInvoke();
		}
		else if (!bBattle && m_bInBattle && UIMng.SELF.GetUI(UIMng.PANEL_RESULT_EX) == null
			&& FindObjectOfType(typeof(FightBackMainScenBehaviour)) == null)
		{
			m_bInBattle = false;
			NextStep();
		}
	}
}
