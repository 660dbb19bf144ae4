/*
 * A consumption-lottery wheel: twelve gift slots and a highlight (mSelect) that is reparented from
 * slot to slot. Init runs when the panel opens; it resets the highlight, picks the gold wheel and
 * asks the server for the lottery count and time left, and Refresh then starts a one-second
 * countdown. OnGacha asks the server for a draw. On success, StartGacha spins the wheel in
 * 0.01-second ticks in UpdateSpeed, braking so the highlight slows near the server's item; then
 * Step walks it onto that item and GetGift resets the wheel. Slot names hold item ids, which tie
 * the result to a slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelSpendGacha : GeneralBehaviour
{
	enum Type
	{
		Gold = 1,
		Diamond = 2,
	}
	private Transform mTrans;
	private Transform mStart;
	private List<Transform> mGifts = new List<Transform>();
	private Transform mGoldGacha;
	private Transform mDiamondGacha;
	private Transform mSelect;
	private Type mType = Type.Gold;
	private int mCost;
	private int mLottery;
	private UILabel mLabelLottery;
	/// <summary>
	/// Speeds are in slots per second. Each tick adds mSpeed * delta to mDeltaMove, and mSpeedUp is
	/// mSpeed's change per second.
	/// </summary>
	private int mMaxSpeed = 30;
	private float mSpeed = 2f;
	private float mSpeedUp = 2f;
	/// <summary>
	/// The interval of UpdateSpeed in seconds, also used as the time step of the motion.
	/// </summary>
	private float delta = 0.01f;
    /// <summary>
    /// Fractional slot progress carried between ticks; only whole slots are actually moved.
    /// </summary>
    private float mDeltaMove;
	private int mTargetItemId;
	/// <summary>
	/// Set by a stop press, so UpdateSpeed keeps the braking that OnStopGacha computed instead of
	/// replacing it.
	/// </summary>
	private bool mStop;
	private List<int> mGiftIds;
	private BoxCollider mCollider;
	private UILabel mActivityTime;
	private TimeSpan mActivityRestTime;
	/// <summary>
	/// The highlight's local offset inside a slot, restored after each reparent.
	/// </summary>
	private Vector3 mSelectPos;

	private void Awake()
	{
		mTrans = transform;
		Transform gifts = mTrans.FindChild("PanelGifts").FindChild("Gifts");
		mStart = gifts.FindChild("Start");
		mGoldGacha = mTrans.FindChild("GoldGacha");
		mDiamondGacha = mTrans.FindChild("DiamondGacha");
		mCollider = mStart.FindChild("Collider").GetComponent<BoxCollider>();
		mLabelLottery = mStart.FindChild("Label1").GetComponent<UILabel>();
		mActivityTime = mTrans.FindChild("PanelGifts").FindChild("ActivityTime").GetComponent<UILabel>();
		
		// The first twelve children of Gifts are the wheel slots; Move wraps around modulo 12, and
		// SetGiftsData fills the slots in this order.
		for (int i = 0; i < 12; i++)
		{
			mGifts.Add(gifts.GetChild(i));
		}
		
		// The highlight starts in slot 3; Init puts it back there each time the panel opens.
		mSelect = mGifts[3].FindChild("Select");
		mSelectPos = mSelect.localPosition;
		AddListener("REFRESH_ACTIVITY_SPEND_GACHA", Refresh);
		AddListener("GET_ACTIVITY_SPEND_GACHA_GIFT", StartGacha);
		AddListener("CLOSE_ACTIVITY_SPEND_GACHA", CloseActivity);
		AddListener("REQUEST_ACTIVITY_SPEND_RETURN", Request);
	}

	/// <summary>
	/// Panel창 열릴 때 마다 실행되는 함수
	/// </summary>
	public void Init()
	{
		mStart.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28005);
		mStart.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28006);
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Green-S";
		mStart.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnGacha";
		// Unhighlights the slot where the last spin ended, before the highlight moves back to slot
		// 3.
		mSelect.parent.FindChild("Back").GetComponent<UISprite>().spriteName = "bg_frame_03";
		mSelect.parent = mGifts[3];
        mSelect.gameObject.SetActive(false);
        mSelect.gameObject.SetActive(true);
        mSelect.localPosition = mSelectPos;
		mSelect.parent.FindChild("Back").GetComponent<UISprite>().spriteName = "bg_frame_02";
		//시작시 보석뽑기
		OnGoldGacha();

		CS_REQUEST_SPEND_GACHA cs_packet = new CS_REQUEST_SPEND_GACHA();
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cs_packet._ht);
	}

	/// <summary>
	/// 룰렛 아이템 세팅
	/// </summary>
	private void SetGiftsData()
	{
		int i = 0;
		string name = string.Empty;
		foreach (int id in mGiftIds)
		{
			// The slot's name becomes the item id. FindChild(id) in the braking math, the target
			// check in Step, and OnShowItemInfo all rely on it. Ids fill slots from index 0: more
			// than twelve would run past mGifts, and fewer leave the remaining slots unchanged.
			mGifts[i].name = id.ToString();
			mGifts[i].FindChild("Sprite").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetShopItem(id).strSprite;
			name = ItemTable.GetInstance().GetItemByID(id).strName;
			// A name containing "(" is split by Util.NewLine at that character; "·" is used only
			// when there is no "(".
			if (name.Contains("("))
			{
				name = Util.NewLine(name, '(');
			}
			else if (name.Contains("·"))
			{
				name = Util.NewLine(name, '·');
			}
			mGifts[i].FindChild("Label").GetComponent<UILabel>().text = name;
			i++;
		}
	}

	/// <summary>
	/// 복불복 횟수 가용여부
	/// </summary>
	private void UpdateLottery()
	{
		mLabelLottery.text = mLottery + "/" + mCost;
		// Shows "count/cost", e.g. 3/5 in red; the text turns green once the count reaches the
		// cost.
		if (mLottery < mCost)
		{
			mLabelLottery.color = Color.red;
		}
		else
		{
			mLabelLottery.color = UIMng.ENABLE_GREEN_COLOR;
		}
	}

	private void Request(EventData data)
	{
		// Stops the running countdown before asking again, so the InvokeRepeating started by the
		// next Refresh does not stack on top of it.
		CancelInvoke("UpdateActivityTime");
		CS_REQUEST_SPEND_GACHA cs_packet = new CS_REQUEST_SPEND_GACHA();
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cs_packet._ht);
	}

	private void Refresh(EventData data)
	{
		mLottery = (int)data.args[0];
		mActivityRestTime = (TimeSpan)data.args[1];
		UpdateLottery();
		InvokeRepeating("UpdateActivityTime", 1f, 1f);
	}

	private void CloseActivity(EventData data)
	{
		// Subtracting the value from itself leaves zero time, which OnGacha treats as closed.
		mActivityRestTime -= mActivityRestTime;
		mActivityTime.text = StringMng.GetInstance().Get(28012);
	}

	private void UpdateActivityTime()
	{
		// Runs once per second. At zero or less it shows the closed text and stops itself.
		// Otherwise, 1 day 2 h 5 min left uses text 28001 with all three parts, 2 h 5 min uses
		// 28015, and 5 min uses 28016.
		mActivityRestTime -= new TimeSpan(0, 0, 1);
		if (mActivityRestTime.Ticks <= 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28012);
			CancelInvoke("UpdateActivityTime");
			return;
		}
		if (mActivityRestTime.Days != 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28001, mActivityRestTime.Days.ToString(), mActivityRestTime.Hours.ToString(), mActivityRestTime.Minutes.ToString());
		}
		else if (mActivityRestTime.Days == 0 && mActivityRestTime.Hours != 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28015, mActivityRestTime.Hours.ToString(), mActivityRestTime.Minutes.ToString());
		}
		else if (mActivityRestTime.Days == 0 && mActivityRestTime.Hours == 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28016, mActivityRestTime.Minutes.ToString());
		}
	}

	private void StartGacha(EventData data)
	{
		mTargetItemId = (int)data.args[0];
		// An item that is not on the current wheel cancels the spin with a message and leaves the
		// button in its start state.
		if (!mGiftIds.Contains(mTargetItemId))
		{
			mTargetItemId = 0;
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(50008));
			return;
		}
		mLottery = (int)data.args[1];
		UpdateLottery();
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = (mType == Type.Gold) ? "Red-S" : "event_letto_btn_stop";
		mStart.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2103);
		mStart.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnStopGacha";

		// The stop button stays disabled until UpdateSpeed sees a speed above 10, the same speed
		// that OnStopGacha needs.
		mStart.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
		mCollider.enabled = true;
		InvokeRepeating("UpdateSpeed", 0.1f, delta);
	}

	/// <summary>
	/// 스피드 업데이트(미친 스피드)
	/// </summary>
	private void UpdateSpeed()
	{
		if (mSpeed > 10f && !mStart.FindChild("Button").GetComponent<BoxCollider>().enabled)
		{
			mStart.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
		}

		// E.g. at speed 30 each tick adds 0.3, so one slot is moved about every three or four
		// ticks.
		mDeltaMove += mSpeed * delta;

		if (mDeltaMove > 1f)
		{
			for (int i = 0; i < (int)mDeltaMove; i++)
			{
				Move();
			}
		}

		mDeltaMove -= Mathf.Floor(mDeltaMove);
		
		mSpeed += mSpeedUp * delta;

		if (mSpeedUp > 0)
		{
			// Braking from mMaxSpeed uses a = (v_end² − v²) / (2·d) with v_end = 10, over the
			// slots to the target plus three full turns minus one. E.g. highlight on slot 3 and
			// target on slot 1: end becomes 13, length = 10 + 36 − 1 = 45, and at speed 30
			// mSpeedUp = (100 − 900) / 90 ≈ −8.9.
			if (mSpeed >= mMaxSpeed)
			{
				int start = mGifts.IndexOf(mSelect.parent);
				int end = mGifts.IndexOf(mGifts[0].parent.FindChild(mTargetItemId.ToString()));
				end = end <= start ? end + 12 : end;
				int length = (end - start) + 36 - 1;
				mSpeedUp = (Mathf.Pow(10, 2) - Mathf.Pow(mSpeed, 2)) / (2 * length);
			}
			else
			{
				// Below max speed the acceleration itself grows by 0.05 each tick.
				mSpeedUp += 0.05f;
			}
		}
		else if (mSpeedUp < 0)
		{
			if (mSpeed <= 10f && !mStop)
			{
				// Without a stop press, once speed drops to 10 the braking is recomputed to reach
				// zero over two full turns: −100 / 48 ≈ −2.08.
				int length = 12 * 2;
				mSpeedUp = -Mathf.Pow(10, 2) / (2 * length);
			}
			if (mSpeed <= 0f)
			{
				mSpeedUp = 0;
			}
		}
		// Once braking reaches zero speed, the tick loop ends and Step takes over.
		if (mSpeedUp == 0)
		{
			mSpeed = 0;
			CancelInvoke("UpdateSpeed");
			Invoke("Step", 0f);
		}
	}

	private void Step()
	{
		// Moves first and then checks, one slot every 0.7 s, until the highlighted slot's name
		// equals the target id.
		Move();
		if (mSelect.parent.name.Equals(mTargetItemId.ToString()))
			GetGift();
		else
			Invoke("Step", 0.7f);
	}

	private void Move()
	{
		int cur = mGifts.IndexOf(mSelect.parent);
		// E.g. from slot 11 the next slot is 0.
		int next = (cur + 1) % 12;
		mSelect.parent.FindChild("Back").GetComponent<UISprite>().spriteName = "bg_frame_03";
		mSelect.parent = mGifts[next];
        mSelect.localPosition = mSelectPos;
        mSelect.gameObject.SetActive(false);
        mSelect.gameObject.SetActive(true);
		mSelect.parent.FindChild("Back").GetComponent<UISprite>().spriteName = "bg_frame_02";
	}

	/// <summary>
	/// 보상을 획득하고 초기화
	/// </summary>
	private void GetGift()
	{
		mCollider.enabled = false;
		mStart.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = (mType == Type.Gold) ? "Green-S" : "event_letto_btn_start";
		mStart.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28006);
		mStart.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnGacha";
		MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(16006, ItemTable.GetInstance().GetItemByID(mTargetItemId).strName, string.Empty));
		// Restores the starting motion values so the next spin begins the same way.
		mSpeed = 2;
		mSpeedUp = 2;
		mDeltaMove = 0;
		mStop = false;
	}

	private void OnGacha()
	{
		// Zero or negative remaining time blocks the draw before any packet is sent.
		if (mActivityRestTime.Ticks <= 0)
		{
			mActivityTime.text = StringMng.GetInstance().Get(28010);
			return;
		}
		if (mLottery < mCost)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28008));
			return;
		}
		// The wheel type goes out as 1 for gold or 2 for diamond; the same value picks the item
		// list from SpendGachaXml.
		CS_SPEND_GACHA packet = new CS_SPEND_GACHA((int)mType);
		ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_SPEND_GACHA"});
	}

	private void OnStopGacha()
	{
		mStart.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = (mType == Type.Gold) ? "Gray-S" : "event_letto_btn_waiting";
		// A press below speed 10 only leaves the button disabled and grayed, and the wheel keeps
		// its own braking.
		if (mSpeed < 10)
		{
			return;
		}
		if (mSpeed >= 10)
		{
			mStop = true;
			mSpeed = 10;
			int start = mGifts.IndexOf(mSelect.parent);
			int end = mGifts.IndexOf(mGifts[0].parent.FindChild(mTargetItemId.ToString()));
			end = end <= start ? end + 12 : end;
			// Brakes from 10 to 0 over the slots to the target plus one full turn minus one. E.g.
			// slot 3 to slot 1 gives end 13, length 21, and mSpeedUp = −100 / 42 ≈ −2.38.
			int length = (end - start) + 12 - 1;
			mSpeedUp = -Mathf.Pow(mSpeed, 2) / (2 * length);
		}
	}

	private void OnShowItemInfo(GameObject go)
	{
		// Slot names are the item ids set by SetGiftsData, so the name is parsed directly into an
		// id.
		UIMng.SELF.ShowItemInfoTip(int.Parse(go.transform.name));
	}

	private void OnGoldGacha()
	{
		mType = Type.Gold;
		mStart.FindChild("Frame").gameObject.SetActive(false);
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().atlas = Resources.Load("UI", typeof(UIAtlas)) as UIAtlas;
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = "Green-S";
		mStart.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28005);
		mSelect.GetComponent<UISprite>().spriteName = "Floor_Select";
		mGoldGacha.FindChild("Select").gameObject.SetActive(true);
		mDiamondGacha.FindChild("Select").gameObject.SetActive(false);
		// The gold cost comes from the "consumptionlottery" config key; the diamond wheel uses its
		// own key.
		mCost = GlobalConfig.getInt("consumptionlottery");
		UpdateLottery();
		mGiftIds = GameEventXmlParser.SELF.SpendGachaXml[(int)Type.Gold];
		SetGiftsData();
	}

	private void OnDiamondGacha()
	{
		mType = Type.Diamond;
		mStart.FindChild("Frame").gameObject.SetActive(true);
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().atlas = Resources.Load("Atlas/EventUI", typeof(UIAtlas)) as UIAtlas;
		mStart.FindChild("Button").FindChild("Sprite").GetComponent<UISprite>().spriteName = "event_letto_btn_start";
		mStart.FindChild("Label2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(28017);
		mSelect.GetComponent<UISprite>().spriteName = "event_letto_Select";
		mGoldGacha.FindChild("Select").gameObject.SetActive(false);
		mDiamondGacha.FindChild("Select").gameObject.SetActive(true);
		mCost = GlobalConfig.getInt("diamondconsumptionlottery");
		UpdateLottery();
		mGiftIds = GameEventXmlParser.SELF.SpendGachaXml[(int)Type.Diamond];
		SetGiftsData();
	}

	private void OnDisable()
	{
		// Stops the countdown while the panel is hidden; the next Refresh restarts it.
		CancelInvoke("UpdateActivityTime");
	}
}
