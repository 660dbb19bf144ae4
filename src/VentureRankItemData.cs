using UnityEngine;

/**
 * @brief 일반원정 랭킹리스트 prefab 데이타
 */
public class VentureRankItemData : MonoBehaviour
{
    UILabel Label_Ranking;
    UISprite Sprite_Winner;
    UILabel Label_Point;
    UILabel Label_Name;

	/**
	* @brief 게임이 시작되기 전 초기화
	* @return 없음
	*/
    void Awake()
    {
        // Fails at startup if the prefab lacks any of these named children.
        Label_Ranking = transform.FindChild("Label_Ranking").GetComponent<UILabel>();
        Sprite_Winner = transform.FindChild("Sprite_Winner").GetComponent<UISprite>();
        Label_Point = transform.FindChild("Label_Point").GetComponent<UILabel>();
        Label_Name = transform.FindChild("Label_Name").GetComponent<UILabel>();
    }

	/**
	* @brief 랭킹리스트 prefab 데이타를 셋팅한다.
	* @param prefabName 프리팹 명
	* @param iRanking 랭킹
	* @param labelPoint 포인트
	* @param labelName 이름
	* @return 없음
	*/
    public void SetPrefabData(string prefabName,int iRanking,string labelPoint,string labelName)
    {
        // Renames the game object so rows can be told apart in the hierarchy.
        name = prefabName;

        // Ranks 1 to 3 show a medal sprite instead of the number; a rank below 1 also takes this
        // branch but sets no sprite.
        if(iRanking < 4)
        {
            Label_Ranking.gameObject.SetActive(false);
            Sprite_Winner.gameObject.SetActive(true);

            if(iRanking == 1)
            {
                Sprite_Winner.spriteName = UiString.Rank_1;
            }

            if (iRanking == 2)
            {
                Sprite_Winner.spriteName = UiString.Rank_2;
            }

            if (iRanking == 3)
            {
                Sprite_Winner.spriteName = UiString.Rank_3;
            }
        }
        else
        {
            Label_Ranking.gameObject.SetActive(true);
            Sprite_Winner.gameObject.SetActive(false);

            Label_Ranking.text = iRanking.ToString();
        }

        Label_Point.text = labelPoint;
        Label_Name.text = labelName;
    }
}
