/*
 * Runs the help overlay. InitControl fills the labels of the three help panels and hides them all.
 * CallHelp shows the top or the venture panel and remembers it in m_CurHelp. Next steps on from
 * there: the top panel leads to the side menu panel, while the venture and side menu panels close.
 * InitControl has to run before CallHelp, since the panel fields stay null until then.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {
		
	/// <summary>
	/// No value exists for the side menu; it is reached only through Next from TOP.
	/// </summary>
	public enum HELP_TYPE {
		TOP,
		VENTURE
	}
	
	/// <summary>
	/// Panel now shown. CallHelp and Next set it, and Next and Quit act on it.
	/// </summary>
	GameObject	m_CurHelp = null;
	
	GameObject	m_TopHelp = null;
	GameObject	m_VentureHelp = null;
	GameObject	m_SideMenuHelp = null;

	void Awake()
	{
	}
	
	public void InitControl()
	{
		// The touch button sends its message to this component.
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);

		InitTopHelp();
		InitSideMenuHelp();
		VentureHelp();
	}
	
	void InitSideMenuHelp()
	{
		m_SideMenuHelp		= transform.FindChild("Panel_SideMenu").gameObject;

		Transform VSideMenu	= m_SideMenuHelp.transform.FindChild("Panel_VSideMenu");
		
		// Labels 1 to 5 get strings 1783 to 1787.
		for(int i=1; i<=5; i++)
		{
			VSideMenu.FindChild("Label_"+i).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1782 + i);
		}		

		Transform HSideMenu	= m_SideMenuHelp.transform.FindChild("Panel_HSideMenu");
		
		for(int i=1; i<=5; i++)
		{
			// Labels 1 to 5 get strings 1788 to 1792.
			HSideMenu.FindChild("Label_"+i).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1787 + i);
		}		
		
		m_SideMenuHelp.SetActive(false);
	}

	void InitTopHelp()
	{
		m_TopHelp			= transform.FindChild("Panel_Top").gameObject;
		
		Transform panelA	= m_TopHelp.transform.FindChild("Panel_A");
		
		panelA.FindChild("Label_Gold").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1336);
		panelA.FindChild("Label_Act").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1337);
		panelA.FindChild("Label_Battle").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1338);
		
		Transform panelB	= m_TopHelp.transform.FindChild("Panel_B");
		panelB.FindChild("Label_Food").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1339);
		panelB.FindChild("Label_Stamina").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1340);
		panelB.FindChild("Label_Cristal").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1341);

		m_TopHelp.SetActive(false);
	}

	void VentureHelp()
	{
		m_VentureHelp		= transform.FindChild("Panel_Venture").gameObject;
		
		m_VentureHelp.transform.FindChild("Monster").FindChild("Label").GetComponent<UILabel>().text 	= StringMng.GetInstance().Get(1342);
		m_VentureHelp.transform.FindChild("GoldGet").FindChild("Label").GetComponent<UILabel>().text 	= StringMng.GetInstance().Get(1343);
		m_VentureHelp.transform.FindChild("LevelUp").FindChild("Label").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1344);
		m_VentureHelp.transform.FindChild("GameSpeed").FindChild("Label").GetComponent<UILabel>().text	= StringMng.GetInstance().Get(1345);
		m_VentureHelp.transform.FindChild("GiveUp").FindChild("Label").GetComponent<UILabel>().text		= StringMng.GetInstance().Get(1346);

		m_VentureHelp.SetActive(false);
	}
		
	public void CallHelp(HELP_TYPE type)
	{
		if(type == HELP_TYPE.TOP)
		{
			m_TopHelp.SetActive(true);

			m_CurHelp	= m_TopHelp;
		}
		else if(type == HELP_TYPE.VENTURE)
		{
			m_VentureHelp.SetActive(true);
			
			m_CurHelp	= m_VentureHelp;
		}
	}
	
	/// <summary>
	/// If m_CurHelp is still null, none of the branches match and nothing happens.
	/// </summary>
	void Next()
	{
		if( m_CurHelp == m_TopHelp )
		{
			m_CurHelp = m_SideMenuHelp;

			m_TopHelp.SetActive(false);
			m_SideMenuHelp.SetActive(true);
		}
		else if( m_CurHelp == m_VentureHelp )
		{
			Quit();
		}		
		else if( m_CurHelp == m_SideMenuHelp )
		{
			Quit();
		}
	}
	
	/// <summary>
	/// Hides the current panel but leaves m_CurHelp set.
	/// </summary>
	void Quit()
	{
		m_CurHelp.SetActive(false);
	}
}
