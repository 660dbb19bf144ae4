/*
 * Fills one row of a ranking list from the values passed in. The top three ranks get a medal
 * sprite, and other ranks get a numeric label.
 */
using UnityEngine;

public class RankItemData : MonoBehaviour{
	UISprite	Sprite_Winner;
	UILabel		Label_Ranking, Label_Point, Label_Level, Label_Name,  Label_Grade;
	
	/// <summary>
	/// The child widgets are found by name, so the prefab must have children with exactly these
	/// names. SetPrefabData must be called after Awake has run.
	/// </summary>
	void Awake ()
	{
		Sprite_Winner 	= transform.FindChild("Sprite_Winner").GetComponent<UISprite>();
		Label_Ranking	= transform.FindChild("Label_Ranking").GetComponent<UILabel>();
		Label_Point		= transform.FindChild("Label_Point").GetComponent<UILabel>();
		Label_Level		= transform.FindChild("Label_Level").GetComponent<UILabel>();
		Label_Name 		= transform.FindChild("Label_Name").GetComponent<UILabel>();
		Label_Grade 	= transform.FindChild("Label_Grade").GetComponent<UILabel>();		
	}
	
	public void SetPrefabData(string prefabName, 
	                          int iRanking, 
	                          string labelPoint,string labelLevel,string labelName,string labelGrade)
	{
		name = prefabName;
		
		// Every rank below 4 takes the sprite path, including 0 or negative ranks, which keep
		// whatever spriteName was set before. Rank 7 takes the label path and shows the text 7.
		if(iRanking < 4)
		{
			Sprite_Winner.gameObject.SetActive(true);
			Label_Ranking.gameObject.SetActive(false);

			if(iRanking ==1)
				Sprite_Winner.spriteName = UiString.Rank_1;
			if(iRanking == 2)
				Sprite_Winner.spriteName = UiString.Rank_2;
			if(iRanking ==3)
				Sprite_Winner.spriteName = UiString.Rank_3;			
		}
		else
		{
			Sprite_Winner.gameObject.SetActive(false);
			Label_Ranking.gameObject.SetActive(true);
			Label_Ranking.text = iRanking.ToString();
		}

		Label_Point.text = labelPoint;
		Label_Level.text = labelLevel;
		Label_Name.text	 = labelName;
		Label_Grade.text = labelGrade;		
	}	
}
