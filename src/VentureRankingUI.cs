/*
 * Fills a ranking panel from server rows and feeds it to a recycling draggable list. InitControl
 * must run first, because it caches the list script and the grid that SetData uses and it sets the
 * fixed labels. SetData ranks rows in arrival order, storing each entry by key in m_RankList and
 * the key order in m_IndexList. SetGridData uses m_IndexList to map a list index to an entry, and
 * ClosePanel empties both collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VentureRankingUI : MonoBehaviour 
{
    private UIDraggablePanel2 m_DragScript;
    /// <summary>
    /// Keys in arrival order, because a Dictionary cannot be read by position.
    /// </summary>
    private List<int> m_IndexList = new List<int>();

    public GameObject RankPrefab;

    private class Ranking 
    {
        public int Rank;
        public string Name = string.Empty;
        public int Point;
        public GameObject obj;

        public Ranking()
        {

        }
    }
    
    private Dictionary<int, Ranking> m_RankList = new Dictionary<int, Ranking>();
    /// <summary>
    /// Rank number to give the next added row.
    /// </summary>
    private int m_rank = 1;
    private UIGrid m_grid;

    public void InitControl()
    {
        m_DragScript = transform.FindChild("PanelRankList").FindChild("PanelItems").GetComponent<UIDraggablePanel2>();
        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1658);

        transform.FindChild("PanelExplain").FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1348);
        transform.FindChild("PanelExplain").FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1349);
        transform.FindChild("PanelExplain").FindChild("Label_Name").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1351);
        m_grid = transform.FindChild("PanelRankList").FindChild("PanelItems").FindChild("Grid").GetComponent<UIGrid>(); 
    }

    private void SetMyInfo(int myRanking, int _point)
    {
        Transform myObj = transform.FindChild("PanelMyRanking");
        myObj.FindChild("Label_Ranking").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(myRanking);
        myObj.FindChild("Label_Point").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(_point);
        myObj.FindChild("Label_Name").GetComponent<UILabel>().text = PlayerData.CURRENTPLAYER.UserID;
    }

    public void SetData(System.Collections.ArrayList array)
    {
        // Ranks restart at 1, but the collections are emptied only by ClosePanel, so a KEY must
        // not repeat before that runs or Dictionary.Add throws.
        m_rank = 1;

        foreach (Hashtable Data in array)
        {
            AddRank(int.Parse(Data["KEY"].ToString()), Data["NAME"].ToString(), int.Parse(Data["TIME"].ToString())
                , int.Parse(Data["GOLD"].ToString()), int.Parse(Data["FOOD"].ToString()));   
        }

        // Tells the list how many rows exist and which callback fills a row for a given index.
        m_DragScript.Init(m_RankList.Count, SetGridData);

        m_grid.repositionNow = true;
    }
    public void SetMyData(int _rank, int _point, int _uTime)
    {
        SetMyInfo(_rank, _point);
        // The remaining figure is 60 minus _uTime: a _uTime of 15 gives 45, which is inserted into
        // string 1352.
        int time = 60 - _uTime;

        transform.FindChild("Label_Ranking").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1352, new string[] { time.ToString() });
    }

    /// <summary>
    /// Resolves the index to a key through m_IndexList and passes that key as text, together with
    /// the rank, the formatted point total and the name.
    /// </summary>
    private void SetGridData(UIListItem item, int index)
    {
        item.Target.GetComponent<VentureRankItemData>().SetPrefabData(m_IndexList[index].ToString(), m_RankList[m_IndexList[index]].Rank,
                                                                      Util.GetInstance().GetNumberFormat(m_RankList[m_IndexList[index]].Point), m_RankList[m_IndexList[index]].Name);
        
    }

    

    private void AddRank(int _key, string _name, int time, int gold, int food)
    {
        Ranking rank = new Ranking();
        rank.Name = _name;
        rank.Rank = m_rank;
        // The point total is the sum of the three columns: TIME 30, GOLD 100 and FOOD 20 give 150.
        rank.Point = time + gold + food;

        m_rank++;
        m_RankList.Add(_key, rank);
        m_IndexList.Add(_key);
    }

    /// <summary>
    /// Destroys any row objects still held, empties both collections and then calls Util's
    /// Optimization.
    /// </summary>
    private void ClosePanel()
    {
        foreach (KeyValuePair<int, Ranking> item in m_RankList)
        {
            if (item.Value.obj != null)
            {
                NGUITools.Destroy(item.Value.obj);
                item.Value.obj = null;
            }
        }

        m_RankList.Clear();
        m_IndexList.Clear();
        Util.GetInstance().Optimization();
    }
    
}
