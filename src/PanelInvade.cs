/*
 * Runs an attack-selection screen with PVE, invade, revenge and activity tabs. The current tab is
 * kept in the static m_NowTab, so it survives the panel being disabled and shown again. A tab
 * button calls DisablePanel to dim and hide the old tab, then ChangePanel to light and show the
 * new one. Server data comes in through public methods: SetInvadeList fills up to five pooled rows
 * made by InitInvadeList, and SetRevenge rebuilds the revenge list for a recycling scroll list
 * that calls SetRevangeGridData for each visible row. Picking a target fills the static
 * m_nInvasionRevangePlayer and opens the arrange screen. CurrentModeAttack then checks invade and
 * revenge targets with the server before InvadeFightProcessor starts the fight, and its
 * PVE_FIGHT_START_BACK event jumps to the fight scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelInvade : GeneralBehaviour
{
	/// <summary>
	/// Tabs of this screen. NONE means no tab has been chosen yet, and InitControl turns it into
	/// PVE. ChangePanel shows nothing for ACTIVITY, and DisablePanel hides nothing for it.
	/// </summary>
	public enum INVADE_TAB
	{
		PVE,
		INVADE,
		REVENGE,
		ACTIVITY,
		NONE
	}

	/// <summary>
	/// Number of invade rows that InitInvadeList pools, and the most server entries SetInvadeList
	/// copies. SetItemLabel and ResetData index keys 0 to 4 of m_InvadeList, so those keys must
	/// exist before either runs.
	/// </summary>
	private const int ATTACK_LIST_MAX = 5;

	/// <summary>
	/// Static, so every instance shares it and it persists while the panel is closed. OnClose sets
	/// it back to PVE. OnEnable reads it to decide whether to ask for revenge data again.
	/// </summary>
	public static PanelInvade.INVADE_TAB m_NowTab = PanelInvade.INVADE_TAB.NONE;

	/// <summary>
	/// Keyed by row index 0..ATTACK_LIST_MAX-1. Each row's prefab is named with the same index, and
	/// OnAttack parses that name back from the clicked button's parent.
	/// </summary>
	private Dictionary<int, InvadeList> m_InvadeList = new Dictionary<int, InvadeList>();

	/// <summary>
	/// Rebuilt from scratch by AddRevangeList on every SetRevenge. A list index equals the name
	/// SetRevangeGridData gives the row object, which RunRevange parses.
	/// </summary>
	private List<RevengeList> m_RevengeList = new List<RevengeList>();

	/// <summary>
	/// Set by OnPveItemSelected and read later by RequestPveFight and RequestPveFightBack, so a PVE
	/// fight needs a prior selection.
	/// </summary>
	private InvadePveData m_pveAttackTarget;

	/// <summary>
	/// Index of the highlighted invade row, or -1 for none. SetSelectItem ignores -1, so clearing
	/// "no selection" is harmless.
	/// </summary>
	private int m_SelectIndex = -1;

	/// <summary>
	/// Revenge row chosen by RunRevange, read by RequestRevangeFight; -1 means none.
	/// </summary>
	private int m_RevengeSelectIndex = -1;

	/// <summary>
	/// Helper player key passed with every fight request (invade, revenge and PVE).
	/// </summary>
	public static int m_nSupportPlayerKey = 0;

	/// <summary>
	/// Helper entry whose heroHandle goes with every fight request alongside m_nSupportPlayerKey.
	/// </summary>
	public static AttackSupportUI.SupportItem m_nSupportPlayerItem = new AttackSupportUI.SupportItem();

	public static bool m_IsInvasionEnd2 = false;

	/// <summary>
	/// Copy of the target key, written each time m_nInvasionRevangePlayer is filled.
	/// </summary>
	public static int m_targetPlayerId;

	private Transform m_PanelBack;

	private Transform m_PanelInvade;

	private Transform m_PanelRevenge;

	private Transform m_PanelCommon;

	private Transform m_PanelFirst;

	private Transform m_PanelPve;

	private UIDraggablePanel m_InvadeDragScript;

	private UIDraggablePanel m_RevengeDragScript;

	/// <summary>
	/// Recycling list that drives the revenge rows through SetRevangeGridData; SetRevenge
	/// initialises it with the row count.
	/// </summary>
	private UIDraggablePanel2 m_RevangeDragScript;

	private UILabel m_Label_Stamina;

	private UILabel m_Label_RP;

	private GameObject m_RefreshButton;

	private GameObject m_background;

	private GameObject m_InvadeGrid;

	public GameObject m_InvadeItemTemplate;

	/// <summary>
	/// Target record handed to JumpToPveFightScene. OnAttackStart, RunRevange and
	/// RequestPveFightBack each replace it, and CheckEnableModeAttack sends its key to the server.
	/// </summary>
	public static InvasionPlayer m_nInvasionRevangePlayer;

	/// <summary>
	/// Becomes true once OnInvasionRefresh sends a search request. ChangePanel uses it to choose
	/// between the first invade panel and the result list, and Update uses it to refresh cost
	/// labels every frame. OnDisable clears it, so each reopening starts from the first panel.
	/// </summary>
	private bool bFind;

	/// <summary>
	/// Gold cost of a search. It is read again from player data in InitControl, OnInvasionRefresh
	/// and UpdateResource; OnRefresh compares against whatever was last stored.
	/// </summary>
	private int nNeedGold;

	/// <summary>
	/// Food cost of a search, kept in step with nNeedGold by the same methods.
	/// </summary>
	private int nNeedFood;

	/// <summary>
	/// "No entries" tip for the revenge panel, created on first need by ShowNoItemTips and reused
	/// after that.
	/// </summary>
	private GameObject m_noTipsObj;

	/// <summary>
	/// Binds controls in Awake so that the labels OnEnable writes to are already cached when it
	/// runs.
	/// </summary>
	private void Awake()
	{
		this.InitControl();
		// Stamina changes raise PLAYER_PROPERTY_CHANGED; UpdateStamina keeps the stamina label
		// current while the panel is open.
		this.AddListener("PLAYER_PROPERTY_CHANGED", new EventHandler(this.UpdateStamina));
	}

	private void Start()
	{
	}

	/// <summary>
	/// Caches child panels and labels by name and sets button targets and texts. Each named child
	/// must exist in the prefab, because the chained FindChild calls dereference the result
	/// directly.
	/// </summary>
	private void InitControl()
	{
		this.m_background = base.transform.FindChild("Background").gameObject;
		this.m_PanelBack = base.transform.FindChild("BackPanel");
		this.m_PanelInvade = base.transform.FindChild("PanelInvade");
		this.m_PanelRevenge = base.transform.FindChild("PanelRevenge");
		this.m_PanelCommon = base.transform.FindChild("CommonPanel");
		this.m_PanelFirst = base.transform.FindChild("PanelFirst");
		this.m_RevangeDragScript = this.m_PanelRevenge.FindChild("VertList").GetComponent<UIDraggablePanel2>();
		this.m_PanelPve = base.transform.FindChild("PanelPve");
		// The back button's messages go to the UI manager object; the tab and refresh buttons send
		// theirs to this panel.
		this.m_PanelBack.FindChild("Button_Back").GetComponent<UIButtonMessage>().target = UIMng.SELF.gameObject;
		this.m_PanelBack.FindChild("Button_PVE").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_PanelBack.FindChild("Button_Invade").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_PanelBack.FindChild("Button_Revenge").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_PanelFirst.FindChild("Button_Refresh").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_PanelFirst.FindChild("Button_Refresh").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2105);
		this.m_PanelFirst.FindChild("Notice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2106);
		// Search costs are read here so Init can show them on the first panel before any search.
		this.nNeedGold = PlayerData.CURRENTPLAYER.InvasionNeedGold();
		this.nNeedFood = PlayerData.CURRENTPLAYER.InvasionNeedFood();
		this.m_PanelBack.FindChild("Button_PVE").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(14001);
		this.m_PanelBack.FindChild("Button_Invade").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(14002);
		this.m_PanelBack.FindChild("Button_Revenge").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(14003);
		this.m_InvadeDragScript = this.m_PanelInvade.FindChild("VertList").GetComponent<UIDraggablePanel>();
		this.m_RevengeDragScript = this.m_PanelRevenge.FindChild("VertList").GetComponent<UIDraggablePanel>();
		this.m_InvadeGrid = this.m_InvadeDragScript.transform.FindChild("Grid").gameObject;
		this.m_Label_Stamina = base.transform.FindChild("CommonPanel").FindChild("Label_Stamina").GetComponent<UILabel>();
		this.m_Label_RP = base.transform.FindChild("CommonPanel").FindChild("Label_RankingPoint").GetComponent<UILabel>();
		// Text has the form "current/required". For example, stamina 3 against a cost of 5 gives
		// "3/5", shown in red because 3 < 5.
		string staminaText = StringMng.GetInstance().SumString(new object[]
		{
			PlayerData.CURRENTPLAYER.Stamina,
			"/",
			HeroMng.GetInstance().GetAttackStamia().ToString()
		});
		if (PlayerData.CURRENTPLAYER.Stamina < HeroMng.GetInstance().GetAttackStamia())
		{
			this.m_Label_Stamina.color = Color.red;
		}
		else
		{
			this.m_Label_Stamina.color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.m_Label_Stamina.text = staminaText;
		this.m_Label_RP.text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.RP);
		this.m_RefreshButton = base.transform.FindChild("PanelInvade").FindChild("Button_Refresh").gameObject;
		this.m_RefreshButton.GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_RefreshButton.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2078);
		// Both list panels start hidden; ChangePanel later shows whichever the stored tab needs.
		this.m_PanelInvade.gameObject.SetActive(false);
		this.m_PanelRevenge.gameObject.SetActive(false);
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.NONE)
		{
			PanelInvade.m_NowTab = PanelInvade.INVADE_TAB.PVE;
		}
		// All three tab buttons start dimmed; ChangePanel brightens only the active one, and
		// DisablePanel dims it again when leaving.
		this.m_PanelBack.FindChild("Button_PVE").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		this.m_PanelBack.FindChild("Button_PVE").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		this.m_PanelBack.FindChild("Button_Invade").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		this.m_PanelBack.FindChild("Button_Invade").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
		this.m_PanelBack.FindChild("Button_Revenge").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
		this.m_PanelBack.FindChild("Button_Revenge").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
	}

	/// <summary>
	/// Checks gold first, then food, and reports only the first shortage. The jump callback closes
	/// this screen if the player leaves to get resources. If both are enough, it asks the server
	/// for targets and sets bFind right after sending, without waiting for the reply.
	/// </summary>
	private void OnInvasionRefresh()
	{
		this.nNeedGold = PlayerData.CURRENTPLAYER.InvasionNeedGold();
		this.nNeedFood = PlayerData.CURRENTPLAYER.InvasionNeedFood();
		if (PlayerData.CURRENTPLAYER.Gold < this.nNeedGold)
		{
			// Registers the close action before the shortage dialog opens, so it is in place if
			// the player follows the jump.
			PanelResourceNotEnough.SetOnJump(delegate
			{
				UIMng.SELF.HideAttackSelectUI();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}
		if (PlayerData.CURRENTPLAYER.Food < this.nNeedFood)
		{
			PanelResourceNotEnough.SetOnJump(delegate
			{
				UIMng.SELF.HideAttackSelectUI();
			});
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
			return;
		}
		CS_ATTACK_OTHER pakcet = new CS_ATTACK_OTHER(false);
		ConnectMng.GetInstance().SendPacket(pakcet, new string[]
		{
			"SC_ATTACK_OTHER"
		});
		this.bFind = true;
	}

	/// <summary>
	/// Handler for PLAYER_PROPERTY_CHANGED; args[0] carries the property type as an int.
	/// </summary>
	private void UpdateStamina(EventData data)
	{
		// Only stamina changes update the stamina label; all other property changes are ignored.
		if ((int)data.args[0] != (int)PlayerData.PropertyType.STAMINA)
		{
			return;
		}
		// Skips the update while the common panel is hidden. SetInvadeList and SetRevenge rewrite
		// the label whenever that panel's data arrives.
		if (!base.transform.FindChild("CommonPanel").gameObject.activeInHierarchy)
		{
			return;
		}
		string staminaText = StringMng.GetInstance().SumString(new object[]
		{
			PlayerData.CURRENTPLAYER.Stamina,
			"/",
			HeroMng.GetInstance().GetAttackStamia().ToString()
		});
		if (PlayerData.CURRENTPLAYER.Stamina < HeroMng.GetInstance().GetAttackStamia())
		{
			this.m_Label_Stamina.color = Color.red;
		}
		else
		{
			this.m_Label_Stamina.color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.m_Label_Stamina.text = staminaText;
	}

	/// <summary>
	/// Each time the panel is shown, RP is refreshed and the revenge tab asks the server again for
	/// its list. The invade tab falls back to the first panel, matching bFind, which OnDisable
	/// cleared. The PVE tab needs nothing here.
	/// </summary>
	private void OnEnable()
	{
		this.m_Label_RP.text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.RP);
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.REVENGE)
		{
			CS_REVENGE packet = new CS_REVENGE();
			ConnectMng.GetInstance().SendPacket(packet, new string[]
			{
				"SC_REVENGE"
			});
		}
		else if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.INVADE)
		{
			this.m_PanelInvade.gameObject.SetActive(false);
			this.m_PanelCommon.gameObject.SetActive(false);
			this.m_PanelFirst.gameObject.SetActive(true);
		}
	}

	private void OnDisable()
	{
		// Forgets the last search, so the invade tab opens on its first panel next time.
		this.bFind = false;
	}

	/// <summary>
	/// Destroys any existing rows, then builds ATTACK_LIST_MAX new ones from the template under the
	/// grid. Each row is named with its index string and has its selection sprite hidden. This must
	/// run before SetInvadeList, SetItemLabel or ResetData, which expect keys 0 to 4.
	/// </summary>
	public void InitInvadeList()
	{
		if (this.m_InvadeList.Count > 0)
		{
			// Keys are always the contiguous range 0..Count-1, so looping by count reaches every
			// stored row.
			for (int i = 0; i < this.m_InvadeList.Count; i++)
			{
				UnityEngine.Object.Destroy(this.m_InvadeList[i].prefab);
			}
			this.m_InvadeList.Clear();
		}
		for (int j = 0; j < ATTACK_LIST_MAX; j++)
		{
			InvadeList invadeList = new InvadeList();
			invadeList.prefab = NGUITools.AddChild(this.m_InvadeGrid, this.m_InvadeItemTemplate);
			invadeList.prefab.SetActive(true);
			invadeList.prefab.name = j.ToString();
			invadeList.selectedSprite = invadeList.prefab.transform.FindChild("Sprite_Select").gameObject;
			invadeList.selectedSprite.SetActive(false);
			this.m_InvadeList[j] = invadeList;
		}
		// Asks the UIGrid to lay out the freshly added children.
		this.m_InvadeGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// strIndex is a row index as text, such as "2". Choosing the selected row again does nothing.
	/// Otherwise the old highlight is cleared before the new one is shown, and an unknown index
	/// only logs an error.
	/// </summary>
	public void SelectItem(string strIndex)
	{
		int index = int.Parse(strIndex);
		if (this.m_SelectIndex == index)
		{
			return;
		}
		if (this.m_InvadeList.ContainsKey(index))
		{
			this.SetSelectItem(this.m_SelectIndex, false);
			this.m_SelectIndex = index;
			this.SetSelectItem(this.m_SelectIndex, true);
		}
		else
		{
			Debug.LogError("AttackSelectUI.cs :: SelectItem Index Error ");
		}
	}

	/// <summary>
	/// Shows or hides the highlight sprite of one row; -1 stands for no row and returns at once.
	/// </summary>
	private void SetSelectItem(int index, bool bShow)
	{
		if (index == -1)
		{
			return;
		}
		if (this.m_InvadeList.ContainsKey(index))
		{
			this.m_InvadeList[index].selectedSprite.SetActive(bShow);
		}
		else
		{
			Debug.LogError("AttackSelectUI.cs :: SetSelectItem Index Error ");
		}
	}

	/// <summary>
	/// Fills the first invade panel's labels, then shows the stored tab. Resource text pairs the
	/// amount held with the cost; for example, gold 800 against a cost of 1,000 reads "800/1,000"
	/// (as formatted by GetNumberFormat) and turns red.
	/// </summary>
	public void Init()
	{
		string staminaText = StringMng.GetInstance().SumString(new object[]
		{
			PlayerData.CURRENTPLAYER.Stamina,
			"/",
			HeroMng.GetInstance().GetAttackStamia().ToString()
		});
		this.m_PanelFirst.FindChild("CommonPanel").FindChild("Label_Stamina").GetComponent<UILabel>().text = staminaText;
		if (PlayerData.CURRENTPLAYER.Stamina < HeroMng.GetInstance().GetAttackStamia())
		{
			this.m_PanelFirst.FindChild("CommonPanel").FindChild("Label_Stamina").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			this.m_PanelFirst.FindChild("CommonPanel").FindChild("Label_Stamina").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.m_PanelFirst.FindChild("CommonPanel").FindChild("Label_RankingPoint").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.RP);
		this.m_PanelFirst.FindChild("LabelGold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
		{
			Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold),
			"/",
			Util.GetInstance().GetNumberFormat(this.nNeedGold)
		});
		this.m_PanelFirst.FindChild("LabelFood").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
		{
			Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food),
			"/",
			Util.GetInstance().GetNumberFormat(this.nNeedFood)
		});
		// Red marks a cost above what the player holds; equal amounts count as enough.
		if (this.nNeedGold > PlayerData.CURRENTPLAYER.Gold)
		{
			this.m_PanelFirst.FindChild("LabelGold").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			this.m_PanelFirst.FindChild("LabelGold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		if (this.nNeedFood > PlayerData.CURRENTPLAYER.Food)
		{
			this.m_PanelFirst.FindChild("LabelFood").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			this.m_PanelFirst.FindChild("LabelFood").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.ChangePanel(PanelInvade.m_NowTab);
	}

	/// <summary>
	/// Re-reads both costs and rewrites the result panel's gold and food labels with the same red
	/// rule as Init. Update calls it every frame while a search is active on the invade tab, and
	/// SetInvadeList calls it when results arrive.
	/// </summary>
	private void UpdateResource()
	{
		this.nNeedGold = PlayerData.CURRENTPLAYER.InvasionNeedGold();
		this.m_PanelInvade.FindChild("LabelGold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
		{
			Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold),
			"/",
			Util.GetInstance().GetNumberFormat(this.nNeedGold)
		});
		this.nNeedFood = PlayerData.CURRENTPLAYER.InvasionNeedFood();
		this.m_PanelInvade.FindChild("LabelFood").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
		{
			Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food),
			"/",
			Util.GetInstance().GetNumberFormat(this.nNeedFood)
		});
		if (this.nNeedGold > PlayerData.CURRENTPLAYER.Gold)
		{
			this.m_PanelInvade.FindChild("LabelGold").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			this.m_PanelInvade.FindChild("LabelGold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		if (this.nNeedFood > PlayerData.CURRENTPLAYER.Food)
		{
			this.m_PanelInvade.FindChild("LabelFood").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			this.m_PanelInvade.FindChild("LabelFood").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
	}

	/// <summary>
	/// array holds one Hashtable per candidate. Rows whose KEY is 0 are skipped, and copying stops
	/// after ATTACK_LIST_MAX filled slots. For example, with six rows where the second has KEY 0,
	/// rows 1, 3, 4, 5 and 6 fill slots 0 to 4. Slots past count keep their old data, but
	/// SetItemLabel hides them.
	/// </summary>
	public void SetInvadeList(ArrayList array)
	{
		int count = 0;
		string staminaText = StringMng.GetInstance().SumString(new object[]
		{
			PlayerData.CURRENTPLAYER.Stamina,
			"/",
			HeroMng.GetInstance().GetAttackStamia().ToString()
		});
		if (PlayerData.CURRENTPLAYER.Stamina < HeroMng.GetInstance().GetAttackStamia())
		{
			this.m_Label_Stamina.color = Color.red;
		}
		else
		{
			this.m_Label_Stamina.color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.m_Label_Stamina.text = staminaText;
		this.m_Label_RP.text = Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.RP);
		this.UpdateResource();
		// With bFind set by the search, this shows the invade result panel together with the
		// common panel before the rows are filled.
		this.ChangePanel(PanelInvade.m_NowTab);
		foreach (Hashtable entry in array)
		{
			int key = int.Parse(entry["KEY"].ToString());
			if (key != 0)
			{
				if (count >= ATTACK_LIST_MAX)
				{
					break;
				}
				this.m_InvadeList[count].key = key;
				this.m_InvadeList[count].lv = entry["LV"].ToString();
				// Only the text "1" marks a robot; any other value counts as a player.
				this.m_InvadeList[count].robot = entry["ROBOT"].ToString().Equals("1");
				this.m_InvadeList[count].rp = entry["RP"].ToString();
				this.m_InvadeList[count].gold = int.Parse(entry["GOLD"].ToString());
				this.m_InvadeList[count].food = int.Parse(entry["FOOD"].ToString());
				this.m_InvadeList[count].name = entry["NAME"].ToString();
				this.m_InvadeList[count].urCount = entry["UR"].ToString();
				this.m_InvadeList[count].hsrCount = entry["HSR"].ToString();
				this.m_InvadeList[count].srCount = entry["SR"].ToString();
				this.m_InvadeList[count].rCount = entry["R"].ToString();
				this.m_InvadeList[count].nCount = entry["N"].ToString();
				this.m_InvadeList[count].nVIPLevel = int.Parse(entry["VIP"].ToString());
				count++;
			}
		}
		this.SetItemLabel(count);
	}

	/// <summary>
	/// Writes each of the five counts after an "x", such as "x3", into the matching label under
	/// items.
	/// </summary>
	private void SetDropItems(Transform items, string ur, string hsr, string sr, string r, string n)
	{
		UILabel label = items.FindChild("Label_ur").GetComponent<UILabel>();
		label.text = "x" + ur;
		label = items.FindChild("Label_hsr").GetComponent<UILabel>();
		label.text = "x" + hsr;
		label = items.FindChild("Label_sr").GetComponent<UILabel>();
		label.text = "x" + sr;
		label = items.FindChild("Label_r").GetComponent<UILabel>();
		label.text = "x" + r;
		label = items.FindChild("Label_n").GetComponent<UILabel>();
		label.text = "x" + n;
	}

	/// <summary>
	/// Fills and shows rows below count and hides the rest. RP is stored as text and parsed to an
	/// int here so it can be number-formatted.
	/// </summary>
	private void SetItemLabel(int count)
	{
		for (int i = 0; i < ATTACK_LIST_MAX; i++)
		{
			if (i < count)
			{
				this.m_InvadeList[i].prefab.SetActive(true);
				string levelText = StringMng.GetInstance().SumString(new object[]
				{
					"Lv.",
					this.m_InvadeList[i].lv
				});
				this.m_InvadeList[i].prefab.transform.FindChild("Label_Name").GetComponent<UILabel>().text = this.m_InvadeList[i].name;
				this.m_InvadeList[i].prefab.transform.FindChild("Label_Level").GetComponent<UILabel>().text = levelText;
				this.m_InvadeList[i].prefab.transform.FindChild("Label_RP").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(int.Parse(this.m_InvadeList[i].rp));
				this.m_InvadeList[i].prefab.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(this.m_InvadeList[i].food);
				this.m_InvadeList[i].prefab.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(this.m_InvadeList[i].gold);
				this.SetDropItems(this.m_InvadeList[i].prefab.transform.FindChild("items"), this.m_InvadeList[i].urCount, this.m_InvadeList[i].hsrCount, this.m_InvadeList[i].srCount, this.m_InvadeList[i].rCount, this.m_InvadeList[i].nCount);
				// Points the row's button at this panel so its message reaches this component.
				this.m_InvadeList[i].prefab.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
			}
			else
			{
				this.m_InvadeList[i].prefab.SetActive(false);
			}
		}
		this.m_InvadeGrid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Clears the highlight and both selections, then hides all pooled rows for reuse by the next
	/// SetInvadeList. OnRefresh calls it before a new search, and RequestInvadeFightBack calls it
	/// after jumping to the fight.
	/// </summary>
	public void ResetData()
	{
		this.SetSelectItem(this.m_SelectIndex, false);
		this.m_SelectIndex = -1;
		this.m_RevengeSelectIndex = -1;
		for (int i = 0; i < ATTACK_LIST_MAX; i++)
		{
			this.m_InvadeList[i].prefab.SetActive(false);
		}
	}

	/// <summary>
	/// Refresh from the result panel. It compares against the stored costs and shows one message
	/// with both cost amounts when either resource is short. Otherwise it clears the current rows
	/// and requests new targets.
	/// </summary>
	public void OnRefresh()
	{
		if (PlayerData.CURRENTPLAYER.Gold < this.nNeedGold || PlayerData.CURRENTPLAYER.Food < this.nNeedFood)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1260, new string[]
			{
				Util.GetInstance().GetNumberFormat(this.nNeedGold),
				Util.GetInstance().GetNumberFormat(this.nNeedFood)
			}));
			return;
		}
		this.ResetData();
		CS_ATTACK_OTHER pakcet = new CS_ATTACK_OTHER(false);
		ConnectMng.GetInstance().SendPacket(pakcet, new string[]
		{
			"SC_ATTACK_OTHER"
		});
	}

	/// <summary>
	/// Keeps cost labels live while a search is active on the invade tab, so spending elsewhere
	/// recolours them at once.
	/// </summary>
	private void Update()
	{
		if (this.bFind && PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.INVADE)
		{
			this.UpdateResource();
		}
	}

	/// <summary>
	/// Makes the next opening start on the PVE tab.
	/// </summary>
	private void OnClose()
	{
		PanelInvade.m_NowTab = PanelInvade.INVADE_TAB.PVE;
	}

	/// <summary>
	/// PVE has no level gate; switching to the tab already showing does nothing.
	/// </summary>
	public void OnPveTab()
	{
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.PVE)
		{
			return;
		}
		this.DisablePanel();
		this.ChangePanel(PanelInvade.INVADE_TAB.PVE);
	}

	/// <summary>
	/// The level gate runs before the same-tab check. For example, with an invade level of 15 and a
	/// level-12 player, the message shows 15 and the tab does not change.
	/// </summary>
	public void OnInvadeTab()
	{
		if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetInvadeLevel())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1060, new string[]
			{
				ConstValueTable.GetInstance().GetInvadeLevel().ToString()
			}));
			return;
		}
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.INVADE)
		{
			return;
		}
		this.DisablePanel();
		this.ChangePanel(PanelInvade.INVADE_TAB.INVADE);
	}

	/// <summary>
	/// Same level gate as the invade tab, with its own message. After switching, it asks for the
	/// revenge list, and the reply is rendered through SetRevenge.
	/// </summary>
	public void OnRevengeTab()
	{
		if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetInvadeLevel())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1603, new string[]
			{
				ConstValueTable.GetInstance().GetInvadeLevel().ToString()
			}));
			return;
		}
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.REVENGE)
		{
			return;
		}
		this.DisablePanel();
		this.ChangePanel(PanelInvade.INVADE_TAB.REVENGE);
		CS_REVENGE packet = new CS_REVENGE();
		ConnectMng.GetInstance().SendPacket(packet, new string[]
		{
			"SC_REVENGE"
		});
	}

	/// <summary>
	/// Switches to the activity tab, for which ChangePanel shows no panel.
	/// </summary>
	private void OnActivityTab()
	{
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.ACTIVITY)
		{
			return;
		}
		this.DisablePanel();
		this.ChangePanel(PanelInvade.INVADE_TAB.ACTIVITY);
	}

	/// <summary>
	/// Hides the panels and dims the button of the tab in m_NowTab. It must run before ChangePanel
	/// overwrites m_NowTab, or the old tab's panels would stay visible.
	/// </summary>
	private void DisablePanel()
	{
		switch (PanelInvade.m_NowTab)
		{
		case PanelInvade.INVADE_TAB.PVE:
			this.m_PanelBack.FindChild("Button_PVE").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			this.m_PanelBack.FindChild("Button_PVE").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			this.m_PanelCommon.gameObject.SetActive(false);
			this.m_PanelPve.gameObject.SetActive(false);
			break;
		case PanelInvade.INVADE_TAB.INVADE:
			this.m_PanelInvade.gameObject.SetActive(false);
			this.m_PanelCommon.gameObject.SetActive(false);
			this.m_PanelFirst.gameObject.SetActive(false);
			this.m_PanelBack.FindChild("Button_Invade").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			this.m_PanelBack.FindChild("Button_Invade").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			break;
		case PanelInvade.INVADE_TAB.REVENGE:
			this.m_PanelCommon.gameObject.SetActive(false);
			this.m_PanelRevenge.gameObject.SetActive(false);
			this.m_PanelBack.FindChild("Button_Revenge").FindChild("Background").GetComponent<UISprite>().color = UIMng.DISABLE_COLOR;
			this.m_PanelBack.FindChild("Button_Revenge").FindChild("Label").GetComponent<UILabel>().color = UIMng.DISABLE_COLOR;
			break;
		}
	}

	/// <summary>
	/// Stores the tab first, so later reads of m_NowTab see it, then shows that tab's panels. PVE
	/// hides the shared background and every other panel and tells InvadePvePanel to show itself.
	/// INVADE uses bFind to choose between the first panel and the result list. REVENGE shows its
	/// list together with the common panel.
	/// </summary>
	public void ChangePanel(PanelInvade.INVADE_TAB tab)
	{
		PanelInvade.m_NowTab = tab;
		Util.CustomLog("---------------------------------------->显示INVADE_TAB------------INVADE_TAB：" + tab);
		switch (PanelInvade.m_NowTab)
		{
		case PanelInvade.INVADE_TAB.PVE:
			Util.CustomLog("---------------------------------------->显示pve------------列表");
			this.m_PanelBack.FindChild("Button_PVE").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			this.m_PanelBack.FindChild("Button_PVE").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			this.m_PanelPve.gameObject.SetActive(true);
			this.m_PanelFirst.gameObject.SetActive(false);
			this.m_background.SetActive(false);
			this.m_PanelCommon.gameObject.SetActive(false);
			this.m_PanelInvade.gameObject.SetActive(false);
			this.m_PanelRevenge.gameObject.SetActive(false);
			this.m_PanelPve.GetComponent<InvadePvePanel>().OnShowPanel();
			break;
		case PanelInvade.INVADE_TAB.INVADE:
			this.m_background.SetActive(true);
			if (!this.bFind)
			{
				this.m_PanelInvade.gameObject.SetActive(false);
				this.m_PanelFirst.gameObject.SetActive(true);
				this.m_PanelCommon.gameObject.SetActive(false);
			}
			else
			{
				this.m_PanelFirst.gameObject.SetActive(false);
				this.m_PanelInvade.gameObject.SetActive(true);
				this.m_PanelCommon.gameObject.SetActive(true);
			}
			this.m_PanelBack.FindChild("Button_Invade").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			this.m_PanelBack.FindChild("Button_Invade").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			// The first panel's cover art comes from one of two atlases, depending on whether the
			// Picture function is open for the channel.
			if (ChannelMng.SELF.IsOpen(ChannelMng.FUNCTION.Picture))
			{
				this.m_PanelFirst.FindChild("Background_Main").GetComponent<UISprite>().atlas = (Resources.Load("Atlas/InvasionCover", typeof(UIAtlas)) as UIAtlas);
				this.m_PanelFirst.FindChild("Background_Main").GetComponent<UISprite>().spriteName = "Invasion_pic";
			}
			else
			{
				this.m_PanelFirst.FindChild("Background_Main").GetComponent<UISprite>().atlas = (Resources.Load("Atlas/EndlessCover", typeof(UIAtlas)) as UIAtlas);
				this.m_PanelFirst.FindChild("Background_Main").GetComponent<UISprite>().spriteName = "Endless_Sprite";
			}
			break;
		case PanelInvade.INVADE_TAB.REVENGE:
			this.m_PanelFirst.gameObject.SetActive(false);
			this.m_PanelCommon.gameObject.SetActive(true);
			this.m_PanelRevenge.gameObject.SetActive(true);
			this.m_background.SetActive(true);
			this.m_PanelBack.FindChild("Button_Revenge").FindChild("Background").GetComponent<UISprite>().color = Color.white;
			this.m_PanelBack.FindChild("Button_Revenge").FindChild("Label").GetComponent<UILabel>().color = Color.white;
			break;
		case PanelInvade.INVADE_TAB.ACTIVITY:
			break;
		}
	}

	/// <summary>
	/// Remembers the PVE target and opens the arrange screen in ATTACK mode; CurrentModeAttack
	/// later starts the fight through RequestPveFight.
	/// </summary>
	public void OnPveItemSelected(InvadePveData data)
	{
		Util.CustomLog("----------选中pve项目：" + data.m_id);
		this.m_pveAttackTarget = data;
		UIMng.SELF.ShowAttackArrange(AttackSupportUI.Type.ATTACK);
	}

	/// <summary>
	/// go is the row button. Its parent is the row prefab, whose name is the row index set by
	/// InitInvadeList. A shielded player is asked to confirm through a yes/no box given this object
	/// and the method name OnAttackStart; otherwise the attack starts at once.
	/// </summary>
	public void OnAttack(GameObject go)
	{
		this.m_SelectIndex = int.Parse(go.transform.parent.name);
		if (this.m_SelectIndex == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1261));
			return;
		}
		if (this.m_InvadeList.ContainsKey(this.m_SelectIndex))
		{
			if (PlayerData.CURRENTPLAYER.IsShiled())
			{
				MsgBoxMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, "OnAttackStart", string.Empty, StringMng.GetInstance().Get(1853));
			}
			else
			{
				this.OnAttackStart();
			}
		}
		else
		{
			Debug.LogError("AttakceSelectUI.OnAttack not found key = " + this.m_SelectIndex);
		}
	}

	/// <summary>
	/// Sets VIP defence from the target's VIP level, copies the chosen row into the static target
	/// record with type INVADE, and opens the arrange screen in INVADE mode.
	/// </summary>
	private void OnAttackStart()
	{
		VipMng.GetInstance().InitDefence(this.m_InvadeList[this.m_SelectIndex].nVIPLevel);
		PanelInvade.m_nInvasionRevangePlayer = new InvasionPlayer();
		PanelInvade.m_nInvasionRevangePlayer.key = this.m_InvadeList[this.m_SelectIndex].key;
		PanelInvade.m_targetPlayerId = PanelInvade.m_nInvasionRevangePlayer.key;
		PanelInvade.m_nInvasionRevangePlayer.gold = this.m_InvadeList[this.m_SelectIndex].gold;
		PanelInvade.m_nInvasionRevangePlayer.food = this.m_InvadeList[this.m_SelectIndex].food;
		PanelInvade.m_nInvasionRevangePlayer.name = this.m_InvadeList[this.m_SelectIndex].name;
		PanelInvade.m_nInvasionRevangePlayer.isRobot = this.m_InvadeList[this.m_SelectIndex].robot;
		PanelInvade.m_nInvasionRevangePlayer.playerType = InvasionPlayerType.INVADE;
		UIMng.SELF.ShowAttackArrange(AttackSupportUI.Type.INVADE);
	}

	private void SendAttackEnd()
	{
		// Sends the stored PLAYER_KEY; PlayerPrefs.GetInt returns 0 when that key was never saved.
		CS_ATTACK_END data = new CS_ATTACK_END(PlayerPrefs.GetInt("PLAYER_KEY"));
		ConnectMng.GetInstance().SendData(data, null);
	}

	/// <summary>
	/// Rebuilds the revenge data, then gives the recycling list the row count and the fill
	/// callback, and updates its position. The stamina label is refreshed with the same red rule
	/// used elsewhere.
	/// </summary>
	public void SetRevenge(ArrayList array)
	{
		this.AddRevangeList(array);
		this.m_RevangeDragScript.Init(this.m_RevengeList.Count, new UIDraggablePanel2.ChangeIndexDelegate(this.SetRevangeGridData));
		this.m_RevangeDragScript.UpdatePosition();
		string staminaText = StringMng.GetInstance().SumString(new object[]
		{
			PlayerData.CURRENTPLAYER.Stamina,
			"/",
			HeroMng.GetInstance().GetAttackStamia().ToString()
		});
		if (PlayerData.CURRENTPLAYER.Stamina < HeroMng.GetInstance().GetAttackStamia())
		{
			this.m_Label_Stamina.color = Color.red;
		}
		else
		{
			this.m_Label_Stamina.color = UIMng.NORMAL_LABEL_COLOR;
		}
		this.m_Label_Stamina.text = staminaText;
	}

	/// <summary>
	/// Fill callback for one recycled row. Indexes past the list end leave the item untouched. The
	/// row object is renamed to its index so RunRevange can recover the entry.
	/// </summary>
	private void SetRevangeGridData(UIListItem item, int index)
	{
		if (index >= this.m_RevengeList.Count)
		{
			return;
		}
		item.Target.SetActive(true);
		Transform transform = item.Target.transform;
		RevengeList revengeList = this.m_RevengeList[index];
		transform.name = index.ToString();
		string levelText = StringMng.GetInstance().SumString(new object[]
		{
			"Lv.",
			revengeList.level
		});
		transform.FindChild("Label_Name").GetComponentInChildren<UILabel>().text = revengeList.name;
		transform.FindChild("Label_Level").GetComponentInChildren<UILabel>().text = levelText;
		// A loss of 0 shows as plain "0"; any other loss is formatted and prefixed with a minus
		// sign.
		if (revengeList.loseGold == 0)
		{
			transform.FindChild("Label_LostGold").GetComponentInChildren<UILabel>().text = revengeList.loseGold.ToString();
		}
		else
		{
			transform.FindChild("Label_LostGold").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(new object[]
			{
				"-",
				Util.GetInstance().GetNumberFormat(revengeList.loseGold)
			});
		}
		if (revengeList.loseFood == 0)
		{
			transform.FindChild("Label_LostFood").GetComponentInChildren<UILabel>().text = revengeList.loseFood.ToString();
		}
		else
		{
			transform.FindChild("Label_LostFood").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(new object[]
			{
				"-",
				Util.GetInstance().GetNumberFormat(revengeList.loseFood)
			});
		}
		// TIME is read as DateTime ticks, and the age is measured against local time now.
		DateTime dateTime = new DateTime(revengeList.time);
		TimeSpan timeSpan = DateTime.Now - dateTime;
		// Picks the "ago" text by age. Under one minute uses text 1933. For example, 5 minutes
		// uses 1934 with 5, 3 hours 10 minutes uses 1935 with 3, and 2 days 4 hours 10 minutes
		// uses 1936 with 2.
		if (timeSpan.Days == 0 && timeSpan.Hours == 0 && timeSpan.Minutes == 0)
		{
			transform.FindChild("Label_Ago").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1933);
		}
		else if ((timeSpan.Days == 0 && timeSpan.Hours == 0 && timeSpan.Minutes >= 1) || timeSpan.Minutes >= 59)
		{
			transform.FindChild("Label_Ago").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1934, new string[]
			{
				timeSpan.Minutes.ToString()
			});
		}
		else if (timeSpan.Days == 0 && timeSpan.Hours < 24)
		{
			transform.FindChild("Label_Ago").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1935, new string[]
			{
				timeSpan.Hours.ToString()
			});
		}
		else if (timeSpan.Days > 0)
		{
			transform.FindChild("Label_Ago").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1936, new string[]
			{
				timeSpan.Days.ToString()
			});
		}
		// When SUCC is false, the point change is shown with an NGUI colour tag and a plus sign,
		// along with the PvpResult02 sprite; a true SUCC shows the plain number and PvpResult01.
		if (!revengeList.succ)
		{
			transform.FindChild("Label_LostRP").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString(new object[]
			{
				"[ffff00]+",
				revengeList.losePoint
			});
			transform.FindChild("SpriteSucess").GetComponent<UISprite>().spriteName = "PvpResult02";
			transform.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1217);
		}
		else
		{
			transform.FindChild("Label_LostRP").GetComponentInChildren<UILabel>().text = revengeList.losePoint.ToString();
			transform.FindChild("SpriteSucess").GetComponent<UISprite>().spriteName = "PvpResult01";
			transform.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1218);
		}
		// All three result objects are hidden first because recycled rows keep the state of the
		// index they showed before.
		transform.FindChild("Button").gameObject.SetActive(false);
		transform.FindChild("RevangeResultSucc").gameObject.SetActive(false);
		transform.FindChild("RevangeResultFail").gameObject.SetActive(false);
		// REVENGE 0 shows the revenge button, 1 shows the success marker, and any other value
		// shows the failure marker.
		if (revengeList.revenged == 0)
		{
			transform.FindChild("Button").gameObject.SetActive(true);
		}
		else if (revengeList.revenged == 1)
		{
			transform.FindChild("RevangeResultSucc").gameObject.SetActive(true);
			transform.FindChild("RevangeResultSucc").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2131);
		}
		else
		{
			transform.FindChild("RevangeResultFail").gameObject.SetActive(true);
			transform.FindChild("RevangeResultFail").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2132);
		}
		// The inner Panel shows what this revenge can win: gold, food, points and drop counts.
		transform.FindChild("Panel").FindChild("Label_LostGold").GetComponentInChildren<UILabel>().text = revengeList.ableGold.ToString();
		transform.FindChild("Panel").FindChild("Label_LostFood").GetComponentInChildren<UILabel>().text = revengeList.ableFood.ToString();
		transform.FindChild("Panel").FindChild("Label_LostRP").GetComponentInChildren<UILabel>().text = revengeList.Point.ToString();
		this.SetDropItems(transform.FindChild("Panel").FindChild("items"), revengeList.ur.ToString(), revengeList.hsr.ToString(), revengeList.sr.ToString(), revengeList.r.ToString(), revengeList.n.ToString());
	}

	/// <summary>
	/// Clears the list and parses every Hashtable row; a missing field or an unparsable value
	/// throws. bool.Parse accepts "True" or "False" in any letter case. An empty result shows the
	/// no-entries tip and hides the revenge background.
	/// </summary>
	private void AddRevangeList(ArrayList array)
	{
		this.m_RevengeList.Clear();
		foreach (Hashtable entry in array)
		{
			RevengeList item = new RevengeList();
			item.name = entry["NAME"].ToString();
			item.RKey = int.Parse(entry["RKEY"].ToString());
			item.key = int.Parse(entry["KEY"].ToString());
			item.level = int.Parse(entry["LV"].ToString());
			item.time = long.Parse(entry["TIME"].ToString());
			item.loseGold = int.Parse(entry["GOLD"].ToString());
			item.loseFood = int.Parse(entry["FOOD"].ToString());
			item.losePoint = int.Parse(entry["DRP"].ToString());
			item.succ = bool.Parse(entry["SUCC"].ToString());
			item.revenged = int.Parse(entry["REVENGE"].ToString());
			item.ableFood = int.Parse(entry["AFOOD"].ToString());
			item.ableGold = int.Parse(entry["AGOLD"].ToString());
			item.Point = int.Parse(entry["ARP"].ToString());
			item.ur = int.Parse(entry["UR"].ToString());
			item.hsr = int.Parse(entry["HSR"].ToString());
			item.sr = int.Parse(entry["SR"].ToString());
			item.r = int.Parse(entry["R"].ToString());
			item.n = int.Parse(entry["N"].ToString());
			item.nVIPLevel = int.Parse(entry["VIP"].ToString());
			this.m_RevengeList.Add(item);
		}
		bool isEmpty = this.m_RevengeList == null || this.m_RevengeList.Count == 0;
		this.ShowNoItemTips(isEmpty);
		this.m_PanelRevenge.FindChild("Background").gameObject.SetActive(!isEmpty);
	}

	/// <summary>
	/// Reads the revenge index from go's own name, matching the index name SetRevangeGridData gives
	/// each row object. It sets VIP defence from the entry and fills the target record with the
	/// amounts the revenge can take, with type REVENGE. isRobot keeps its default, unlike the
	/// invade path.
	/// </summary>
	public void RunRevange(GameObject go)
	{
		this.m_RevengeSelectIndex = int.Parse(go.transform.name);
		if (this.m_RevengeSelectIndex == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1261));
			return;
		}
		VipMng.GetInstance().InitDefence(this.m_RevengeList[this.m_RevengeSelectIndex].nVIPLevel);
		PanelInvade.m_nInvasionRevangePlayer = new InvasionPlayer();
		PanelInvade.m_nInvasionRevangePlayer.key = this.m_RevengeList[this.m_RevengeSelectIndex].key;
		PanelInvade.m_targetPlayerId = PanelInvade.m_nInvasionRevangePlayer.key;
		PanelInvade.m_nInvasionRevangePlayer.gold = this.m_RevengeList[this.m_RevengeSelectIndex].ableGold;
		PanelInvade.m_nInvasionRevangePlayer.food = this.m_RevengeList[this.m_RevengeSelectIndex].ableFood;
		PanelInvade.m_nInvasionRevangePlayer.name = this.m_RevengeList[this.m_RevengeSelectIndex].name;
		PanelInvade.m_nInvasionRevangePlayer.playerType = InvasionPlayerType.REVENGE;
		UIMng.SELF.ShowAttackArrange(AttackSupportUI.Type.REVENGE);
	}

	/// <summary>
	/// Linear search for the first entry with the given RKey, returning its key. If none matches,
	/// it logs an error and returns -1.
	/// </summary>
	public int FindKey(int RKey)
	{
		foreach (RevengeList revenge in this.m_RevengeList)
		{
			if (revenge.RKey == RKey)
			{
				return revenge.key;
			}
		}
		Debug.LogError("RevangeUI.FindeRKey key Error");
		return -1;
	}

	public void HidePanel()
	{
	}

	/// <summary>
	/// Closes the whole attack-selection screen.
	/// </summary>
	private void OnHome()
	{
		UIMng.SELF.HideAttackSelectUI();
	}

	/// <summary>
	/// Called after the arrange screen. Invade and revenge first check with the server; PVE
	/// requests the fight directly; ACTIVITY and NONE do nothing.
	/// </summary>
	public void CurrentModeAttack()
	{
		if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.REVENGE)
		{
			this.CheckEnableModeAttack("REVENGE");
		}
		else if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.INVADE)
		{
			this.CheckEnableModeAttack("ATTACK");
		}
		else if (PanelInvade.m_NowTab == PanelInvade.INVADE_TAB.PVE)
		{
			this.RequestPveFight();
		}
	}

	/// <summary>
	/// Sends the mode string with the target key from m_nInvasionRevangePlayer, so a target must
	/// already be chosen. The reply listener is removed inside its handler, so each request handles
	/// one reply.
	/// </summary>
	private void CheckEnableModeAttack(string model)
	{
		CS_ABLE_ATTACK pakcet = new CS_ABLE_ATTACK(model, PanelInvade.m_nInvasionRevangePlayer.key);
		ConnectMng.GetInstance().SendPacket(pakcet, new string[]
		{
			"SC_ABLE_ATTACK"
		});
		base.AddProtocolListener("SC_ABLE_ATTACK", new ProtocolHandler(this.HandleCheckEnableModeAttack));
	}

	/// <summary>
	/// SUCC containing "True" goes on to the fight: MODE "ATTACK" starts an invade, and any other
	/// mode starts a revenge. Any failure hides the support UI and maps REASON to a message. "LV"
	/// picks its text by MODE, and unknown reasons are only logged.
	/// </summary>
	private void HandleCheckEnableModeAttack(Hashtable GPakcet)
	{
		base.RemoveProtocolListener("SC_ABLE_ATTACK");
		OverLookMng.GetInstance().Reset();
		if (GPakcet["SUCC"].ToString().Contains("True"))
		{
			if (GPakcet["MODE"].ToString().CompareTo("ATTACK") == 0)
			{
				this.RequestInvadeFight();
			}
			else
			{
				this.RequestRevangeFight();
			}
		}
		else
		{
			UIMng.SELF.HideAttackSupport();
			string reason = GPakcet["REASON"].ToString();
			if (reason.CompareTo("Already") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1219));
			}
			else if (reason.CompareTo("LogIn") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1220));
			}
			else if (reason.CompareTo("SHIELD") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1628));
			}
			else if (reason.CompareTo("Stamina") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1073, new string[]
				{
					GPakcet["Stamina"].ToString()
				}));
			}
			else if (reason.CompareTo("LV") == 0 && GPakcet["MODE"].ToString().CompareTo("ATTACK") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1060, new string[]
				{
					ConstValueTable.GetInstance().GetInvadeLevel().ToString()
				}));
			}
			else if (reason.CompareTo("LV") == 0 && GPakcet["MODE"].ToString().CompareTo("REVENGE") == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1603, new string[]
				{
					ConstValueTable.GetInstance().GetInvadeLevel().ToString()
				}));
			}
			else
			{
				Util.CustomLogError("RevangeUI.SetExplain Error" + reason);
			}
		}
	}

	/// <summary>
	/// Tears down the fight processor along with this panel so it does not outlive the screen.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		InvadeFightProcessor.DestroyInvadeFightProcessor();
	}

	/// <summary>
	/// The listener is added before the request, so a start event raised during the call is still
	/// caught. The request uses the row at m_SelectIndex, which must be a valid key.
	/// </summary>
	public void RequestInvadeFight()
	{
		base.AddListener("PVE_FIGHT_START_BACK", new EventHandler(this.RequestInvadeFightBack));
		InvadeFightProcessor.SELF.RequestInvadeFight(this.m_InvadeList[this.m_SelectIndex].key, PanelInvade.m_nSupportPlayerKey, PanelInvade.m_nSupportPlayerItem.heroHandle, this.m_InvadeList[this.m_SelectIndex].robot);
	}

	/// <summary>
	/// Sends the stored revenge entry's RKey, key, level, points, gold, food and name with the
	/// helper data; m_RevengeSelectIndex must be valid.
	/// </summary>
	public void RequestRevangeFight()
	{
		base.AddListener("PVE_FIGHT_START_BACK", new EventHandler(this.RequestInvadeFightBack));
		InvadeFightProcessor.SELF.RequestRevengeFight(this.m_RevengeList[this.m_RevengeSelectIndex].RKey, this.m_RevengeList[this.m_RevengeSelectIndex].key, this.m_RevengeList[this.m_RevengeSelectIndex].level, this.m_RevengeList[this.m_RevengeSelectIndex].Point, this.m_RevengeList[this.m_RevengeSelectIndex].ableGold, this.m_RevengeList[this.m_RevengeSelectIndex].ableFood, this.m_RevengeList[this.m_RevengeSelectIndex].name, PanelInvade.m_nSupportPlayerKey, PanelInvade.m_nSupportPlayerItem.heroHandle);
	}

	/// <summary>
	/// Unlike the invade and revenge paths, which hide the support UI only on a failed check, this
	/// hides it as soon as the request is sent.
	/// </summary>
	private void RequestPveFight()
	{
		base.AddListener("PVE_FIGHT_START_BACK", new EventHandler(this.RequestPveFightBack));
		InvadeFightProcessor.SELF.RequestPveFight(this.m_pveAttackTarget.m_id, PanelInvade.m_nSupportPlayerKey, PanelInvade.m_nSupportPlayerItem.heroHandle);
		UIMng.SELF.HideAttackSupport();
	}

	/// <summary>
	/// args[1] carries the processor. The local reference is kept while the static instance is
	/// destroyed, and it is still used for the jump. It then passes -1 to SetShieldTime and clears
	/// the selection; OptCode is not checked on this path.
	/// </summary>
	private void RequestInvadeFightBack(EventData data)
	{
		this.RemoveListener("PVE_FIGHT_START_BACK");
		InvadeFightProcessor invadeFightProcessor = (InvadeFightProcessor)data.args[1];
		InvadeFightProcessor.DestroyInvadeFightProcessor();
		invadeFightProcessor.JumpToPveFightScene(PanelInvade.m_nInvasionRevangePlayer);
		PlayerData.CURRENTPLAYER.SetShieldTime(-1L);
		this.ResetData();
	}

	/// <summary>
	/// A nonzero OptCode shows message 6303 with the code appended, destroys the processor and
	/// stays on this screen. Otherwise the target record is built from the PVE data with type PVE
	/// before the jump.
	/// </summary>
	private void RequestPveFightBack(EventData data)
	{
		this.RemoveListener("PVE_FIGHT_START_BACK");
		InvadeFightProcessor invadeFightProcessor = (InvadeFightProcessor)data.args[1];
		if (invadeFightProcessor.OptCode != 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(6303) + invadeFightProcessor.OptCode);
			InvadeFightProcessor.DestroyInvadeFightProcessor();
			return;
		}
		PanelInvade.m_nInvasionRevangePlayer = new InvasionPlayer();
		PanelInvade.m_nInvasionRevangePlayer.key = this.m_pveAttackTarget.m_id;
		PanelInvade.m_targetPlayerId = PanelInvade.m_nInvasionRevangePlayer.key;
		PanelInvade.m_nInvasionRevangePlayer.gold = this.m_pveAttackTarget.m_gold;
		PanelInvade.m_nInvasionRevangePlayer.food = this.m_pveAttackTarget.m_food;
		PanelInvade.m_nInvasionRevangePlayer.name = this.m_pveAttackTarget.m_config.m_name;
		PanelInvade.m_nInvasionRevangePlayer.playerType = InvasionPlayerType.PVE;
		InvadeFightProcessor.DestroyInvadeFightProcessor();
		invadeFightProcessor.JumpToPveFightScene(PanelInvade.m_nInvasionRevangePlayer);
	}

	/// <summary>
	/// Help content follows the current tab.
	/// </summary>
	public void ShowInvadeHelp()
	{
		UIMng.SELF.ShowInvadeHelp(PanelInvade.m_NowTab);
	}

	/// <summary>
	/// Hides the tip if one exists. When asked to show it, it creates the tip under the revenge
	/// panel on first use, then reuses and activates that same object.
	/// </summary>
	private void ShowNoItemTips(bool bShow)
	{
		if (!bShow)
		{
			if (this.m_noTipsObj != null)
			{
				this.m_noTipsObj.SetActive(false);
			}
			return;
		}
		if (bShow)
		{
			if (this.m_noTipsObj == null)
			{
				this.m_noTipsObj = UIMng.SELF.AddNoItemTips(this.m_PanelRevenge.gameObject, StringMng.GetInstance().Get(27087));
			}
			this.m_noTipsObj.SetActive(true);
		}
	}
}
