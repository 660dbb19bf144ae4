/*
 * Runs a three-step venture tutorial and a separate gold-pickup prompt. InitControl must be called
 * first, because it caches the black panel and fills m_TouchList; the middle target is chosen by
 * venture number. Each MessageEvent call shows the target for the current step, fits the highlight
 * box around its button, shows message base plus step, and then advances the step. The Touch
 * handlers hide their target and move on; Touch2 ends the tutorial and starts the chosen venture.
 * StartGetGold pauses time and anchors a button on a dropped gold item, and GetGold undoes that.
 */
using UnityEngine;
using System.Collections.Generic;

public class VentureTutorial : MonoBehaviour {
	
	private int		m_iEventStep = 0;
	private int		m_VentureNum = 0;
	private int		m_VentureID = 0;
	
	private Transform				m_BlackPanel 	= null; 
	private List<GameObject> 		m_TouchList 	= new List<GameObject>();
	private Transform		 		m_GoldTrans		= null;
	
	/// <summary>
	/// Base message id; the three steps show base+0, base+1 and base+2, e.g. 100300, 100301 and
	/// 100302.
	/// </summary>
	private int m_iMessageIndex = 100300;
	
	public void InitControl(int ventureNum) {
		
		m_BlackPanel = transform.FindChild("BlackPanel");
		m_VentureNum = ventureNum;
		
		transform.FindChild("GoldButton").gameObject.SetActive(false);
		
		for ( int i = 0; i < 3; ++i )
		{
			// Venture 0 uses TT0, TT1 and TT2. Other ventures swap index 1 for "TT1_<n>" and
			// change the message base; for example, venture 2 gives TT0, TT1_2, TT2 with base
			// 101000.
			if ( ventureNum == 0 || i != 1 ) {
				m_TouchList.Add(transform.FindChild("TT" + i).gameObject);
			}else {
				if ( ventureNum == 1 && i == 1 ) {
					m_iMessageIndex = 100800;
					m_TouchList.Add(transform.FindChild("TT" + i + "_" + ventureNum).gameObject);
				}else if ( ventureNum == 2 && i == 1 ) {
					m_iMessageIndex = 101000;
					m_TouchList.Add(transform.FindChild("TT" + i + "_" + ventureNum).gameObject);
				}else if ( ventureNum == 3 && i == 1 ) {
					m_iMessageIndex = 101000;
					m_TouchList.Add(transform.FindChild("TT" + i + "_" + ventureNum).gameObject);
				}
			}
			
			// Each target starts hidden, and its button's message is routed to this GameObject.
			m_TouchList[i].SetActive(false);
			m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}
		
		MessageEvent();
	}
	
	private void MessageEvent() {
		
		m_TouchList[m_iEventStep].SetActive(true);
		NewTutorialMng.GetInstance().CalcTutorialBox(m_BlackPanel, m_TouchList[m_iEventStep].transform.FindChild("Button").FindChild("Background").localScale, m_TouchList[m_iEventStep].transform.FindChild("Button").localPosition);
		
		UIMng.SELF.SetTutorialMessage(m_iMessageIndex + m_iEventStep, m_TouchList[m_iEventStep].transform.FindChild("DialogPoint"));

		
		// Moves to the next step, so after Touch0 the next call shows TT1 and message base+1.
		++m_iEventStep;
	}
	
	private void Touch0() {
		
		m_TouchList[0].SetActive(false);
		MessageEvent();
		GuardUIMng.SELF.ShowVenture();
	}
	
	private void Touch1() {
		
		m_TouchList[1].SetActive(false);
		MessageEvent();
		
		// The venture id is the venture number plus one, e.g. 2 gives 3; Touch2 later uses the
		// stored id to start that venture.
		if ( m_VentureNum == 0 ) {
			m_VentureID = 1;
			UIMng.SELF.ShowVentureInfo(1);
		}else if ( m_VentureNum == 1 ) {
			m_VentureID = 2;
			UIMng.SELF.ShowVentureInfo(2);
		}else if ( m_VentureNum == 2 ) {
			m_VentureID = 3;
			UIMng.SELF.ShowVentureInfo(3);
		}else if ( m_VentureNum == 3 ) {
			m_VentureID = 4;
			UIMng.SELF.ShowVentureInfo(4);
		}
	}
	
	private void Touch2() {
		
		m_TouchList[2].SetActive(false);
		m_BlackPanel.gameObject.SetActive(false);
		UIMng.SELF.DisableTutorialMessage();
		
		// Touch2 sets the clear-star count to 1 before starting the venture pack chosen in Touch1.
		PanelResultEx.m_ClearStar = 1;
		
		PanelVentureEx.SelectedIndex = m_VentureID;
		PanelVentureEx.OnStart(VenturePack.GetInstance().GetVenturePack(m_VentureID), 0, false);
	}
	
	public void StartGetGold(Transform goldTrans) {
		m_GoldTrans = goldTrans;
		// Resets the step to 0, so message base+0 and TT0 are used again. The highlight box that
		// MessageEvent sets is then replaced by the one fitted around the gold item below.
		m_iEventStep = 0;
		MessageEvent();
		// Stops time-scaled motion until GetGold restores a scale of 1.
		Time.timeScale = 0f;
		m_BlackPanel.gameObject.SetActive(true);
		// Centres the box 25 units below the item, at the black panel's depth.
		NewTutorialMng.GetInstance().CalcTutorialBox(m_BlackPanel, goldTrans.FindChild("Body").localScale, 
				new Vector3(goldTrans.localPosition.x, goldTrans.localPosition.y - 25, m_BlackPanel.localPosition.z));
		Transform goldButton = transform.FindChild("GoldButton");
		// Once reparented onto the gold item, the button is reached by name under m_GoldTrans in
		// GetGold; z of -3000 puts it in front.
		goldButton.SetParent(goldTrans);
		goldButton.localPosition = new Vector3(0f, -20f, -3000f);
		goldButton.gameObject.SetActive(true);
    }
    
    public void GetGold() {
    	Time.timeScale = 1f;
    	m_BlackPanel.gameObject.SetActive(false);
    	m_GoldTrans.FindChild("GoldButton").gameObject.SetActive(false);
    	UIMng.SELF.DisableTutorialMessage();
    	// After the tutorial overlay is cleared, the item's own click behaviour runs.
    	m_GoldTrans.GetComponent<DropResourceItem>().OnClickItem();
    }
	
	private void DisableMessage() {
		UIMng.SELF.DisableTutorialMessage();
	}
}
