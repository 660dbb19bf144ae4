/*
 * Fills one achievement list row from an AchieveData record, and passes a claim click on that row
 * to the achievement panel. For CURRENT or COMPLETE entries it shows either a progress slider
 * (CURRENT) or a claim button (COMPLETE), plus the reward icon and amount. Any other show type
 * hides all of that and shows the finished sprite instead. The name and description labels are set
 * in every case. A claim click ends in OnAchieveGet, which sends the row's numeric GameObject name
 * to PanelAchievement.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour {
	
	public void SetAchieveItem (AchievementMng.AchieveData data) {
		
		Transform uProgressWindow	= transform.FindChild("InProgress");
		Transform uButton 			= transform.FindChild("Button_Get");
		Transform uCompleteSprite 	= transform.FindChild("Sprite_Finished");
		uButton.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2018);
		// Hidden up front; only the final else branch turns it back on.
		uCompleteSprite.gameObject.SetActive(false);
		
		if ( data.m_ShowType == AchievementMng.AchieveShowType.CURRENT || data.m_ShowType == AchievementMng.AchieveShowType.COMPLETE ) {
			
			if ( data.m_ShowType == AchievementMng.AchieveShowType.COMPLETE ) {
				
				uProgressWindow.FindChild("Slider").gameObject.SetActive(false);
				// Sends the button's message to this row's own GameObject, where OnAchieveGet can
				// receive it.
				uButton.GetComponent<UIButtonMessage>().target = gameObject;
				uButton.gameObject.SetActive(true);
			}
			else {
				uButton.gameObject.SetActive(false);
				uProgressWindow.FindChild("Slider").GetComponent<UISlider>().sliderValue = data.GetSliderValue();
                                
				 // Non-gauge achievements show a fixed "0/1" whatever their values; gauge ones
				 // show live numbers, e.g. 3 of 10 gives "3/10".
				 if ( data.m_isGauge == true ) {
                	uProgressWindow.FindChild("Slider").FindChild("Label").GetComponent<UILabel>().text 
                		= StringMng.GetInstance().SumString(new object[] {data.m_curValue, "/", data.m_maxValue});
                }else {
                	uProgressWindow.FindChild("Slider").FindChild("Label").GetComponent<UILabel>().text 
                		= StringMng.GetInstance().SumString(new object[] {0, "/", 1});
                }
			}
			
			string uName = string.Empty;
			
			// Picks the child object that holds this reward type's icon and labels; that child is
			// then activated and filled in below.
			switch(data.m_rewardType) {
			case AchievementMng.AchieveReward.BP:
				uName = "Reward_Bp";
				break;
				
			case AchievementMng.AchieveReward.CP:
				uName = "Reward_Cp";
				break;
				
			case AchievementMng.AchieveReward.FOOD:
				uName = "Reward_Food";
				break;
				
			case AchievementMng.AchieveReward.GOLD:
				uName = "Reward_Gold";
				break;
				
			case AchievementMng.AchieveReward.GOLD_FOOD:
				uName = "Reward_GoldFood";
				break;
				
			case AchievementMng.AchieveReward.ITEM:
				uName = "Reward_Item";
				break;
			}
			
            uProgressWindow.FindChild(uName).gameObject.SetActive(true);
			
			if ( data.m_rewardType == AchievementMng.AchieveReward.ITEM ) {           
            	uProgressWindow.FindChild(uName).FindChild("Label").GetComponent<UILabel>().text 
            		= GiftTable.GetInstance().GetGiftStringName(data.m_rewardValue);
            }
            else if ( data.m_rewardType == AchievementMng.AchieveReward.GOLD_FOOD ) {
            	// Both labels get the same m_rewardValue, so a value of 500 shows the same
            	// formatted amount for food and for gold.
            	uProgressWindow.FindChild(uName).FindChild("Label_Food").GetComponent<UILabel>().text 
            		= Util.GetInstance().GetNumberFormat(data.m_rewardValue);
            	uProgressWindow.FindChild(uName).FindChild("Label_Gold").GetComponent<UILabel>().text 
            		= Util.GetInstance().GetNumberFormat(data.m_rewardValue);
            }else {
            	uProgressWindow.FindChild(uName).FindChild("Label").GetComponent<UILabel>().text 
            		= Util.GetInstance().GetNumberFormat(data.m_rewardValue);
            }
		}
		else {
			// Any show type other than CURRENT or COMPLETE counts as done: progress and button are
			// hidden, and the reward children are left untouched.
			uButton.gameObject.SetActive(false);
			uProgressWindow.gameObject.SetActive(false);
			uCompleteSprite.gameObject.SetActive(true);
		}
		
		transform.FindChild("Label_Name").GetComponent<UILabel>().text = data.m_strName;
		transform.FindChild("Label_NameSub").GetComponent<UILabel>().text = data.m_strDesc;
	}
	
	private void OnAchieveGet() {
		// The row must sit exactly four levels below the PanelAchievement object, and its name
		// must parse as an int. For example, a row named "12" reports 12, while a non-numeric name
		// makes int.Parse throw.
		transform.parent.parent.parent.parent.GetComponent<PanelAchievement>().OnAchieveGet(int.Parse(gameObject.name));
	}
}
