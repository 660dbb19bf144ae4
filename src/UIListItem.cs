/*
 * Pairs a pooled row object with its data index, which is -1 until assigned.
 */
using System;
using UnityEngine;

public class UIListItem : ListItemBase
{
    public int Index;

    public GameObject Target;

    public UIListItem()
    {
        this.Index = -1;
        this.Target = null;
    }

    /// <summary>
    /// A changed index re-registers this item on Target's required cUIScrollListBase.
    /// </summary>
    public void SetIndex(int index)
    {
        if (Index != index)
        {
            Index = index;
            if (Target != null)
            {
                Target.GetComponent<cUIScrollListBase>().ListItem = this;
            }
        }
    }
} 
