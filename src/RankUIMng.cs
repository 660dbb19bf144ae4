using UnityEngine;

public class RankUIMng {
	
	private static RankUIMng instance;
	public static RankUIMng SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new RankUIMng();
			}
			return instance;
		}
	}
	
	
	//------------------------------------------------
	// UI_ID
	//------------------------------------------------
	
	private const string PANEL_RANK = "@AssetUI/PanelRanking";
	
	//------------------------------------------------
	// UI参照
	//------------------------------------------------
	
	// 排行榜
	private GameObject mRank
	{
		get
		{
			return UIMng.SELF.GetUI(PANEL_RANK);
		}
	}
	
	/// <summary>
	/// On first open it sets the static type before creating the UI and then initialises it;
	/// reopening reactivates it and re-initialises it when the type differs.
	/// </summary>
	public void ShowRank(RankingUI.RANK_TYPE type = RankingUI.RANK_TYPE.WORLD_RANK)
    {
        if (mRank == null)
        {
            RankingUI.m_RankType = type;
            UIMng.SELF.CreateUI(PANEL_RANK, true);
            // mRank is read again after CreateUI, so this relies on CreateUI registering the panel
            // at once.
            mRank.GetComponent<RankingUI>().InitControl(type);
        }
        else
        {
            bool bOtherType = RankingUI.m_RankType != type;
            RankingUI.m_RankType = type;
            mRank.SetActive(true);
            if (bOtherType)
                mRank.GetComponent<RankingUI>().InitControl(type);
        }
	}
	
	public void DestroyRank()
	{
		UIMng.SELF.DestroyUI(PANEL_RANK, true, 0f);
	}

}
