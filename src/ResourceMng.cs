/*
 * Keeps five gold slots and five food slots of resource boxes. It fills them from lists of
 * hashtables or from single add, update and upgrade calls, and redraws the matching inventory
 * panels: stair 1 shows food and stair 2 shows gold. A slot counts as empty while its iHandle is
 * -1, and the counts, level-up checks and add checks all rest on that marker. Both slot arrays are
 * filled in Awake, so every other method must run after it. Panel children are found by the slot
 * index as text ("0" to "4"), so each panel needs those five children, each with a ResourceItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceMng : MonoBehaviour
{
	/// <summary>
	/// Cached scene instance, filled on the first GetInstance call.
	/// </summary>
	private static ResourceMng instance;
	
	public enum RESOURCE_TYPE
	{
		NONE = 0,
		GOLD = 1,
		FOOD = 2,
	};
	
	/// <summary>
	/// One box slot. SetTable writes the incoming amount into iAmount1, while the time estimates
	/// read iAmount; UpdateAmount sets both, and UpgradeResourceTable copies iAmount back into
	/// iAmount1.
	/// </summary>
	public class ResourceData
	{	
		public int iHandle;
		public RESOURCE_TYPE Type;
		public int iBoxNumber;
		public int iLevel;
		public int iAmount;
		public int iAmount1;
		public int iLastTime;
		
		/// <summary>
		/// A new slot starts empty, with handle, box number, level and time all -1; iAmount1 keeps
		/// its default of 0.
		/// </summary>
		public ResourceData(RESOURCE_TYPE type)
		{
			iHandle = -1;
			Type = type;
			iBoxNumber = -1;
			iLevel = -1;
			iAmount = 0;
			iLastTime = -1;
		}
		
		public void SetTable(int handle, int type, int num, int level, int amount, int time)
		{
			iHandle = handle;
			// Any type code other than GOLD becomes FOOD, so both 2 and 7 are stored as FOOD.
			Type = (type == (int)RESOURCE_TYPE.GOLD)?RESOURCE_TYPE.GOLD:RESOURCE_TYPE.FOOD;
			iBoxNumber = num;
			iLevel = level;
			iAmount1 = amount;
			iLastTime = time;
		}
	};
	
	/// <summary>
	/// Venture state read by IsInVenture and written by SetInVenture, which also toggles the get
	/// buttons.
	/// </summary>
	private bool m_bInVenture = false;
	
	/// <summary>
	/// Fixed five slots per type; the array index is the box number used by the panels and by
	/// AddResourceTable.
	/// </summary>
	private ResourceData[]	m_GoldInventory = new ResourceData[5];
	private ResourceData[]	m_FoodInventory = new ResourceData[5];
	
	public Dictionary<HelloTable.HELLO_SYETEM, HelloTable> m_HelloTable;
	
	/// <summary>
	/// Searches the scene only while nothing is cached; if no ResourceMng is active it logs an
	/// error and returns null.
	/// </summary>
	public static ResourceMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof (ResourceMng)) as ResourceMng;
			if (!instance)
			{
				Debug.LogError("There needs to be one active ResourceMng script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	
	void Awake()
	{
		for(int i=0; i<5; i++)
		{
			m_GoldInventory[i] = new ResourceMng.ResourceData(ResourceMng.RESOURCE_TYPE.GOLD);
			m_FoodInventory[i] = new ResourceMng.ResourceData(ResourceMng.RESOURCE_TYPE.FOOD);
		}
	}
	
	/// <summary>
	/// Builds the dictionary on first use with only the Friend and PvpSupport entries, so any other
	/// system returns null through TryGetValue.
	/// </summary>
	public HelloTable GetHelloConifg(HelloTable.HELLO_SYETEM system)
	{
		if(m_HelloTable == null)
		{
			m_HelloTable = new Dictionary<HelloTable.HELLO_SYETEM, HelloTable>();
			
			m_HelloTable.Add(HelloTable.HELLO_SYETEM.Friend, new HelloTable(HelloTable.HELLO_SYETEM.Friend, GlobalConfig.GetConfig("friend_reward")));
			m_HelloTable.Add(HelloTable.HELLO_SYETEM.PvpSupport, new HelloTable(HelloTable.HELLO_SYETEM.PvpSupport, GlobalConfig.GetConfig("attack_supportor_reward")));	
		}
		
		HelloTable result = null;
		m_HelloTable.TryGetValue(system, out result);
		
		return result;
	}
		
	/// <summary>
	/// Counts occupied slots; handles {5,-1,8,-1,-1} give 2.
	/// </summary>
	public int	GetGoldBoxCount()
	{
		int iCount = 0;
		for(int i=0; i<5; i++)
		{
			if(m_GoldInventory[i].iHandle != -1)
				iCount++;
		}
		
		return iCount;
	}
	
	public int	GetFoodBoxCount()
	{
		int iCount = 0;
		for(int i=0; i<5; i++)
		{
			if(m_FoodInventory[i].iHandle != -1)
				iCount++;
		}
		
		return iCount;	
	}
		
	/// <summary>
	/// Each row must hold HANDLE, TYPE, NUM, LV, KEEP and SEC; int.Parse throws on a missing or
	/// non-numeric value. KEEP becomes the amount and SEC the time.
	/// </summary>
	public void SetResourceTable(ArrayList boxList)
	{	
		foreach(Hashtable ht in boxList)
		{
			AddResourceTable(
				int.Parse(ht["HANDLE"].ToString()),
				int.Parse(ht["TYPE"].ToString()), 
				int.Parse(ht["NUM"].ToString()), 
				int.Parse(ht["LV"].ToString()), 
				int.Parse(ht["KEEP"].ToString()),
				int.Parse(ht["SEC"].ToString()));
		}
	
		// Panels are redrawn once, after all rows are applied, and only in NORMAL game type.
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL)
		{
			SetFoodFloor();
			SetGoldFloor();
		}
	}
	
	/// <summary>
	/// Matches the handle in both arrays and updates every matching slot; an unknown handle changes
	/// nothing.
	/// </summary>
	public void UpdateAmount(int handle, int remain)
	{
		for(int i=0; i<5; i++)
		{
			if( m_FoodInventory[i].iHandle == handle )
			{
				m_FoodInventory[i].iAmount1 = remain;
				m_FoodInventory[i].iAmount = m_FoodInventory[i].iAmount1;
			}
			
			if( m_GoldInventory[i].iHandle == handle )
			{
				m_GoldInventory[i].iAmount1 = remain;	
				m_GoldInventory[i].iAmount = m_GoldInventory[i].iAmount1;
			}	
		}
	}
		
	/// <summary>
	/// num indexes the slot directly and must be 0–4; type codes other than 1 or 2 are ignored
	/// without any error.
	/// </summary>
	public void AddResourceTable(int handle, int type, int num, int level, int amount, int sec)
	{
		if(type == (int)RESOURCE_TYPE.GOLD) // 1 : GOLD
			m_GoldInventory[num].SetTable(handle, type, num, level, amount, sec);
			
		else if(type == (int)RESOURCE_TYPE.FOOD) //2 : FOOD
			m_FoodInventory[num].SetTable(handle, type, num, level, amount, sec);
	}
	
	/// <summary>
	/// Same store as AddResourceTable, but it also redraws only panel item num and shows a notice
	/// with the level. Gold uses text id 2150 on stair 2; food uses 2151 on stair 1.
	/// </summary>
	public void UpdateResourceTable(int handle, int type, int num, int level, int amount, int sec)
	{
		if(type == (int)RESOURCE_TYPE.GOLD) // 1 : GOLD
		{
			m_GoldInventory[num].SetTable(handle, type, num, level, amount, sec);
			
			// info floor 갱신
			Floor floor = Floor.GetFloorByStair(2);
			Transform tInventory = floor.transform.FindChild("PanelInventory");
			tInventory.FindChild(num.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.GOLD, num);
			
			// 알림!
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2150, level.ToString()));
		}
		else if(type == (int)RESOURCE_TYPE.FOOD) //2 : FOOD
		{
			m_FoodInventory[num].SetTable(handle, type, num, level, amount, sec);
			
			// info floor 갱신
			Floor floor = Floor.GetFloorByStair(1);
			Transform tInventory = floor.transform.FindChild("PanelInventory");
			tInventory.FindChild(num.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.FOOD, num);
			
			// 알림!
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2151, level.ToString()));
		}
	}
	
	/// <summary>
	/// Finds the slot by handle rather than by index. It sets the new level, copies iAmount into
	/// iAmount1, resets iLastTime to 0, then redraws that one panel item and shows the notice.
	/// </summary>
	public void UpgradeResourceTable(int handle, int boxLV)
	{
		for(int i=0; i<5; i++)
		{
			if( m_FoodInventory[i].iHandle == handle ) // Food
			{
				m_FoodInventory[i].iLevel = boxLV;
				m_FoodInventory[i].iAmount1 = m_FoodInventory[i].iAmount;
				m_FoodInventory[i].iLastTime = 0;
				
				// info floor 갱신
				Floor floor = Floor.GetFloorByStair(1);
				Transform tInventory = floor.transform.FindChild("PanelInventory");
				tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.FOOD, i);
				
				// Msg
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2151, boxLV.ToString()));
			}
			
			if( m_GoldInventory[i].iHandle == handle ) // Gold
			{
				m_GoldInventory[i].iLevel = boxLV;
				m_GoldInventory[i].iAmount1 = m_GoldInventory[i].iAmount;
				m_GoldInventory[i].iLastTime = 0;
				
				// info floor 갱신
				Floor floor = Floor.GetFloorByStair(2);
				Transform tInventory = floor.transform.FindChild("PanelInventory");
				tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.GOLD, i);
				
				// Msg
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2150, boxLV.ToString()));
			}
		}
	}
	
	/// <summary>
	/// NONE returns null; boxNum must be 0–4.
	/// </summary>
	public ResourceData GetResourceTable(RESOURCE_TYPE type, int boxNum)
	{
		if(type == RESOURCE_TYPE.FOOD)
			return m_FoodInventory[boxNum];
		else if(type == RESOURCE_TYPE.GOLD)
			return m_GoldInventory[boxNum];
		else
			return null;
	}
	
	/// <summary>
	/// For each occupied slot, it computes the minutes until full as (keep − amount) / output for
	/// that level, using integer division. It returns the largest of these in milliseconds. For
	/// example, keep 1000, amount 400 and output 50 give 12 minutes, which returns 720000.
	/// </summary>
	public long	GetRemainGoldBoxTime()
	{
		int remain = 0;
		long minTime = 0;
		
		for(int i=0; i<5; i++)
		{
			if(m_GoldInventory[i].iHandle == -1)
				continue;
	
			remain = ResourceUpgradeTable.SELF.GetResourceKeep(m_GoldInventory[i].iLevel) - m_GoldInventory[i].iAmount;
			
			// The -500 sentinel never beats the starting 0, so full slots are skipped. If every
			// slot is full or empty, the result is 0.
			int min = -500;
			if(remain > 0)
			{
				min = (remain/ResourceUpgradeTable.SELF.GetResourceOutput(m_GoldInventory[i].iLevel));
			}

			if(minTime < min)
			{
				minTime = min;
			}
		}
		
		return minTime*60*1000; // (min -> msec)
	}
	
	/// <summary>
	/// Same calculation as GetRemainGoldBoxTime, run over the food slots.
	/// </summary>
	public long	GetRemainFoodBoxTime()
	{
		int remain = 0;
		long minTime = 0;
		
		for(int i=0; i<5; i++)
		{
			if(m_FoodInventory[i].iHandle == -1)
				continue;
	
			remain = ResourceUpgradeTable.SELF.GetResourceKeep(m_FoodInventory[i].iLevel) - m_FoodInventory[i].iAmount;
			
			int min = -500;
			if(remain > 0)
			{
				min = (remain/ResourceUpgradeTable.SELF.GetResourceOutput(m_FoodInventory[i].iLevel));	
			}
			
			if(minTime < min)
			{
				minTime = min;
			}
		}
		
		return minTime*60*1000; // (min -> msec)
	}
	
	/// <summary>
	/// Switches all five items on both floors to the attack-box view, whether or not their slots
	/// are occupied.
	/// </summary>
	public void SetAttackBox()
	{
		// FLOOR BASE
		Floor floor = Floor.GetFloorByStair(1);
		Transform tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitAttackBox();
		
		// GOLD BASE
		floor = Floor.GetFloorByStair(2);
		tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitAttackBox();
		
	}
	
	/// <summary>
	/// Redraws all five food panel items from the current slot data.
	/// </summary>
	public void	SetFoodFloor() // for update
	{
		// FLOOR BASE
		Floor floor = Floor.GetFloorByStair(1);
		Transform tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.FOOD, i);
	}

	public void	SetGoldFloor() // for update
	{
		// GOLD BASE
		Floor floor = Floor.GetFloorByStair(2);
		Transform tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().InitControl(RESOURCE_TYPE.GOLD, i);
	}
	
	/// <summary>
	/// True only for an occupied slot whose level is still below the player's maximum; NONE always
	/// gives false.
	/// </summary>
	public bool IsLevelUpAble(RESOURCE_TYPE type, int boxNum)
	{
		if(type == RESOURCE_TYPE.GOLD)
		{
			if((m_GoldInventory[boxNum].iLevel < PlayerData.CURRENTPLAYER.GetMaxResourceLv()) &&
				(m_GoldInventory[boxNum].iHandle != -1)
				)
			{
				return true;
			}
		}
		else if(type == RESOURCE_TYPE.FOOD)
		{
			if((m_FoodInventory[boxNum].iLevel < PlayerData.CURRENTPLAYER.GetMaxResourceLv()) &&
				(m_FoodInventory[boxNum].iHandle != -1)
				)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Boxes are added in order: boxNum must equal the current count, which assumes occupied slots
	/// are contiguous from 0. With 2 boxes and a maximum of 4, only boxNum 2 passes.
	/// </summary>
	public bool IsAddAble(RESOURCE_TYPE type, int boxNum)
	{
		if(type == RESOURCE_TYPE.GOLD)
		{
			if((PlayerData.CURRENTPLAYER.GetMaxBoxCount() > GetGoldBoxCount()) && 
				(boxNum == GetGoldBoxCount()))
			{
				return true;
			}
		}
		else if(type == RESOURCE_TYPE.FOOD)
		{
			if((PlayerData.CURRENTPLAYER.GetMaxBoxCount() > GetFoodBoxCount()) && 
				(boxNum == GetFoodBoxCount()))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs CheckEffect on all gold items first, then on all food items.
	/// </summary>
	public void CheckResourceBox()
	{
		// GOLD BASE
		Floor floor = Floor.GetFloorByStair(2);
		Transform tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().CheckEffect();
		
		// FLOOR BASE
		floor = Floor.GetFloorByStair(1);
		tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().CheckEffect();
	}
	
	public bool IsInVenture ()
	{
		return m_bInVenture;
	}
	
	/// <summary>
	/// Stores the flag, then hides the get buttons on both floors while in a venture (it passes
	/// !isIn).
	/// </summary>
	public void SetInVenture (bool isIn)
	{
		m_bInVenture = isIn;
			
		// FLOOR BASE
		Floor floor = Floor.GetFloorByStair(1);
		Transform tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().ShowGetButton(!isIn);
		
		// GOLD BASE
		floor = Floor.GetFloorByStair(2);
		tInventory = floor.transform.FindChild("PanelInventory");
		
		for(int i=0; i<5; i++)
			tInventory.FindChild(i.ToString()).GetComponent<ResourceItem>().ShowGetButton(!isIn);	
	}
}
