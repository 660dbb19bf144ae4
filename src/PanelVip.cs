/*
 * Shows the VIP panel: the crystal total against the next level's price, the current VIP level
 * badge and a scrolling list of level descriptions. InitControl pulls every value from VipMng,
 * VipTable and StringMng, builds or reuses eleven list rows and then starts AutoScroll. AutoScroll
 * moves the list to the current level one frame later. m_Call remembers whether the shop opened
 * the panel, so Close can return to it.
 */
using UnityEngine;
using System.Collections;

public class PanelVip : GeneralBehaviour
{
	public GameObject m_VipItemTemplate;

	UILabel m_Label = null;
	UILabel m_LabelCristal = null;
	
	GameObject m_Table;

	UISprite m_VIPSprite;

	UISlider m_Slider;
	UILabel m_ButtonLabel = null;

	/// <summary>
	/// Set by InitControl(CALL_TYPE) and read once by Close, which resets it to NONE.
	/// </summary>
	PanelVip.CALL_TYPE m_Call = CALL_TYPE.NONE;
	/// <summary>
	/// Rows for levels 0 to 10. Each is created from the template on the first InitControl and
	/// reused on later calls.
	/// </summary>
	GameObject[] m_VipItem = new GameObject[11];


	/// <summary>
	/// Scroll bar positions indexed by VIP level in AutoScroll, so it has one entry for each level
	/// from 0 to 10.
	/// </summary>
	float[] m_ScrollValue = new float[]{ 0.0f, 0.044f, 0.147f, 0.246f, 0.342f, 0.444f, 0.565f, 0.68f, 0.794f, 0.91f, 1.0f};

	public enum CALL_TYPE
	{
		NONE,
		SHOP,
	}

	void Awake()
	{
		m_Table = transform.FindChild("Quest Log").FindChild("SubPanel").FindChild("Table").gameObject;

		m_Label = transform.FindChild("Label").GetComponent<UILabel>();
		m_LabelCristal = transform.FindChild("PanelSlider").FindChild("Label").GetComponent<UILabel>();
		m_VIPSprite = transform.FindChild("Window").FindChild("SpriteVip").GetComponent<UISprite>();

		m_Slider = transform.FindChild("PanelSlider").FindChild("Slider").GetComponent<UISlider>();
		m_ButtonLabel = transform.FindChild("Button").FindChild("Label").GetComponent<UILabel>();

		transform.FindChild("Close").GetComponent<UIButtonMessage>().target = gameObject;

		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	public void InitControl(CALL_TYPE type)
	{
		m_Call = type;
		InitControl();
	}

	public void InitControl()
	{
		int maxNeedCristal = VipTable.GetInstance().GetButCrystal( VipMng.GetInstance().GetVIPLevel() + 1 );
		int nowCristal = VipMng.GetInstance().GetTotalCristal();

		// When the table returns 0 for the next level, the target becomes the current total, so
		// the label reads "n/n" and the slider is full.
		if (maxNeedCristal == 0)
		{
			maxNeedCristal = nowCristal;
		}

		m_LabelCristal.text = StringMng.GetInstance().SumString(nowCristal.ToString(), "/", maxNeedCristal.ToString());

		m_VIPSprite.spriteName = UiString.Number[VipMng.GetInstance().GetVIPLevel()];
		m_VIPSprite.MakePixelPerfect();

		// Example: 300 crystals against a price of 500 gives 0.6. A zero total skips the division,
		// which would be 0/0 when the price was also replaced by 0.
		if (nowCristal != 0)
		{
			m_Slider.sliderValue = (float)nowCristal / (float)maxNeedCristal;
		}
		else
		{
			m_Slider.sliderValue = 0;
		}

		// The "crystals still needed" hint is shown only below level 10.
		if (VipMng.GetInstance().GetVIPLevel() < 10)
		{
			m_Label.gameObject.SetActive(true);

			string vip = StringMng.GetInstance().SumString("VIP", VipMng.GetInstance().GetVIPLevel() + 1);
			m_Label.text = StringMng.GetInstance().Get(1924, (maxNeedCristal - nowCristal).ToString(), vip);
		}
		else
		{
			m_Label.gameObject.SetActive(false);
		}

		m_ButtonLabel.text = StringMng.GetInstance().Get(1925);
		transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;

		int i = 0;

		for (int j = 0; j < m_VipItem.Length; j++)
		{
			if (m_VipItem[i] == null)
			{
				m_VipItem[i] = NGUITools.AddChild(m_Table, m_VipItemTemplate);
				m_VipItem[i].SetActive(true);
			}
			m_VipItem[i].gameObject.SetActive(true);

			m_VipItem[i].transform.FindChild ("Label - Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2079, j.ToString());
           
			string desc = StringMng.GetInstance().Get(18000 + j);
			// Levels above the player's get a header with the crystals still missing. For example,
			// a price of 1000 with 300 owned shows 700.
			if (j > VipMng.GetInstance().GetVIPLevel())
			{
				int needCrystal = VipTable.GetInstance().GetButCrystal(j);
				string header = StringMng.GetInstance().Get(6028,  (needCrystal - nowCristal).ToString(), j.ToString());
				desc = string.Format("{0}\n{1}", header, StringMng.GetInstance().Get(18000 + j));
			}

			m_VipItem[i].transform.FindChild ("Label - Description").GetComponent<UILabel>().text = desc;

			Transform myTransform = m_VipItem[i].transform;
			// The background height follows the row's scaled content bounds plus 20. Bounds
			// spanning y -80 to 0 give a height of 100.
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(myTransform);
			Vector3 relativeSize = myTransform.localScale;
			b.min = Vector3.Scale(b.min, relativeSize);
			b.max = Vector3.Scale(b.max, relativeSize);

			Vector3 temp = m_VipItem[i].transform.FindChild("Background").localScale;
			temp.y = b.max.y - b.min.y + 20.0f;
			m_VipItem[i].transform.FindChild("Background").localScale = temp;

			// Highlights the row whose index equals GetCurrentVipLevel, which is a different call
			// from the GetVIPLevel used elsewhere.
			if (j == VipMng.GetInstance().GetCurrentVipLevel())
			{
				m_VipItem[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "GridItem_Back03";
			}
			i++;
		}

		m_Table.GetComponent<UITable>().repositionNow = true;
		UIMng.TweenScaleReset(gameObject);

		// The scroll position is applied in the coroutine, after the table has been flagged for
		// repositioning.
		StartCoroutine("AutoScroll");
	}

	IEnumerator AutoScroll()
	{
		// Waits until the end of the frame so that the reposition requested above runs before the
		// scroll value is set.
		yield return new WaitForEndOfFrame();
		transform.FindChild("Quest Log").FindChild("Scroll Bar").GetComponent<UIScrollBar>().scrollValue = m_ScrollValue[VipMng.GetInstance().GetVIPLevel()];
	}


	void ShowCrystalShop()
	{
		UIMng.SELF.HidePanelVip();
		UIMng.SELF.ShowShopCrystal2();
	}

	void Close()
	{
		// When the panel was opened from the shop, closing it reopens the crystal shop before the
		// panel is hidden.
		if (m_Call == CALL_TYPE.SHOP)
		{
			UIMng.SELF.ShowShopCrystal(ShopCristal.CALL_TYPE.NONE);
		}
		m_Call = CALL_TYPE.NONE;
		UIMng.SELF.HidePanelVip();
	}
}
