/*
 * Opens, sets up and tears down the venture panel and its image assets. Each public Show method
 * first checks the player's level against a configured minimum and shows a message instead when
 * the level is too low. Otherwise it opens the panel on the chosen tab through one shared routine.
 */
using UnityEngine;

public class GuardUIMng: MonoBehaviour
{
	private  const string PANEL_GUARD = "@AssetUI/PanelVentureEx";
	
	public const string VENTURE_IMAGE_ITEM = "@AssetUI/Venture/VentureImageItem{0}";
	
	static private GuardUIMng instance;
	
	static public GuardUIMng SELF
	{
		get
		{
			if (instance == null)
			{
				instance = new GuardUIMng();
			}
			return instance;
		}
	}
	
	public GameObject mGuard
	{
		get{ return UIMng.SELF.GetUI(PANEL_GUARD); }
	}
	
	private void ShowVentureUI(PanelVentureEx.VENTURE_TAB tab = PanelVentureEx.VENTURE_TAB.VENTURE)
	{
		// The panel stays closed while the floor menu is open, while objects are being arranged,
		// or while GuardMng's running-pack flag is set.
		if (FloorMenu.GetInstance().IsFloorMenuOn())
			return;
		if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
			return;
		if (GuardMng.RunningPack())
			return;
		// The panel is created only when none exists; later calls reactivate it before InitControl
		// selects the tab.
		if (mGuard == null)
		{
			UIMng.SELF.CreateUI(PANEL_GUARD);
		}
		mGuard.SetActive(true);	
		mGuard.GetComponent<PanelVentureEx>().InitControl(tab);
	}

	public void ShowVenture()
	{
		if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetVentureLevel())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None (StringMng.GetInstance().Get(6000,ConstValueTable.GetInstance().GetVentureLevel().ToString()));
			
			return;
		}
		
		ShowVentureUI(PanelVentureEx.VENTURE_TAB.VENTURE);
		// No chapter request is sent when no panel exists, as when ShowVentureUI returned before
		// creating one; the reply is awaited under SC_CLEAR_CHAPTER.
		if (mGuard == null)
			return;
		CS_CLEAR_CHAPTER packet = new CS_CLEAR_CHAPTER();
		ConnectMng.GetInstance().SendPacket(packet, "SC_CLEAR_CHAPTER");
	}

	public void ShowEndlessGuard()
	{
		if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetEndlessLevel())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1040,ConstValueTable.GetInstance().GetEndlessLevel().ToString()));
			return;
		}
		ShowVentureUI(PanelVentureEx.VENTURE_TAB.ENDLESSVENTURE);
	}

	public void ShowSuperVentureUI()
	{
		if (PlayerData.CURRENTPLAYER.Level < ConstValueTable.GetInstance().GetSuperVentureLV())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6016,ConstValueTable.GetInstance().GetSuperVentureLV().ToString()));
			return;
		}
		
		ShowVentureUI(PanelVentureEx.VENTURE_TAB.SUPERVENTURE);
	}
	
	public void DestroyGuard()
	{
		UIMng.SELF.DestroyUI(PANEL_GUARD);
		UnLoadAllVentureImageItem ();
	}
	

	
	
	public GameObject LoadVentureImageItem(int index)
	{
		string assetFolder = string.Format(VENTURE_IMAGE_ITEM,index);		
		return 	UIMng.SELF.LoadUIAsset(assetFolder);	
	}

	public void UnLoadAllVentureImageItem()
	{
		// Unloads indexes 1 through 8, e.g. @AssetUI/Venture/VentureImageItem3 for i = 3; items
		// loaded with any other index stay loaded.
		for(int i=1;i<9;i++)
		{
			string assetFolder = string.Format(VENTURE_IMAGE_ITEM,i);	

			UIMng.SELF.UnLoadUIAsset(assetFolder);	
		}
	}
}
