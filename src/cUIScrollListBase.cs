using UnityEngine;

/**
 * @brief UI 스크롤 리스트
 */
public class cUIScrollListBase : MonoBehaviour
{
    /// <summary>
    /// Set by UIListItem.SetIndex whenever the row is given a new index.
    /// </summary>
    public UIListItem ListItem;
}
