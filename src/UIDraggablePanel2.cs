/*
 * Turns an NGUI draggable panel into a recycling list: at most enough row objects to span the clip
 * area plus two extra lines exist, and each is relabelled with a data index as the view scrolls.
 * mList keeps the rows in index order, and their Prev/Next links mirror that order. An Init method
 * builds and places the rows and records the start position. After that, each MoveRelative and
 * SetDragAmount runs UpdateCurrentPosition, which derives the head or tail index from the distance
 * scrolled and rotates rows before UpdatePosition lays them out. The caller's delegate fills row
 * content, and the bounds override sizes the whole ItemCount list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel2 : UIDraggablePanel
{
    /// <summary>
    /// Receives a row and the data index it now shows, so the handler can fill that row's content.
    /// </summary>
    public delegate void ChangeIndexDelegate(UIListItem item, int index);

    /// <summary>
    /// Set by each Init call with a nonzero count, and by InitWithNoDrag even for zero; row moves
    /// and refreshes invoke it without a null check, so they throw NullReferenceException before
    /// such an Init has run.
    /// </summary>
    private ChangeIndexDelegate mCallback;

    /// <summary>
    /// Pooled rows in ascending Index order; slot 0 is Head and the last slot is Tail, and each row
    /// move updates both the list order and the Prev/Next links.
    /// </summary>
    private List<UIListItem> mList = new List<UIListItem>();

    public UIGrid Grid;

    /// <summary>
    /// Number of data entries, so valid indices run from 0 to ItemCount - 1; clamps, bounds and the
    /// hiding of surplus rows are measured against it.
    /// </summary>
    public int ItemCount;

    /// <summary>
    /// Cells per line across the scroll direction: columns side by side in a vertical list, stacked
    /// rows in a horizontal one. Only the three-argument Init sets it above 1.
    /// </summary>
    public int mLineCount = 1;

    /// <summary>
    /// Pool size target: the whole lines that fit in the clip range, plus two, times mLineCount.
    /// For example, clip height 400, cell height 100 and one per line give 6. RefreshData and
    /// RemoveItem compare ItemCount against it.
    /// </summary>
    private int mMinMakeCount;

    /// <summary>
    /// Data indices at the leading and trailing visible edges, as last computed by
    /// UpdateCurrentPosition, UpdateHeadTailIndex or CalculateIndex; ResetIndex renumbers the rows
    /// from them.
    /// </summary>
    private int mHeadIndex;

    private int mTailIndex;

    private int mPrevHeadIndex;

    private int mPrevTailIndex;

    public GameObject TemplatePrefab;

    private Vector3 mFirstPos = default(Vector3);

    /// <summary>
    /// Panel local position at which the start of the list meets the clip edge; the distance
    /// scrolled is measured as mFirstPosition minus the current local position.
    /// </summary>
    private Vector3 mFirstPosition;

    /// <summary>
    /// The offset seen by the previous UpdateCurrentPosition call; comparing the new offset with it
    /// tells the scroll direction.
    /// </summary>
    private Vector3 mPrevPosition;

    /// <summary>
    /// Returns the live pool list itself, so changes made through it bypass the Prev/Next links.
    /// </summary>
    public List<UIListItem> List
    {
        get { return this.mList; }
    }
    /// <summary>
    /// Null when no rows exist; TailToHead, HeadToTail and the index setters dereference Head or
    /// Tail, so they need a non-empty pool.
    /// </summary>
    public UIListItem Head
    {
        get { return (this.mList.Count <= 0) ? null : this.mList[0]; }
    }

    public UIListItem Tail
    {
        get { return (this.mList.Count <= 0) ? null : this.mList[this.mList.Count - 1]; }
    }

    public override void Awake()
    {
        base.Awake();

        this.mFirstPos = this.mTrans.localPosition;
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Clears the bounds cache so the bounds are rebuilt from the current head row, then takes the
    /// start position from them. It must run after UpdatePosition has placed the rows, as each Init
    /// does.
    /// </summary>
    private void CalcStartPosition()
    {
        this.mCalculatedBounds = false;
        this.mFirstPosition = this.GetStartPos();
        this.mPrevPosition = this.mFirstPosition;
    }

    /// <summary>
    /// Moves the last row to the front so it shows the index just before the head, keeping links,
    /// list order and the callback in step. It does nothing for a single row, and
    /// UpdateCurrentPosition decides how many times to call it.
    /// </summary>
    public void TailToHead()
    {
        // The row is switched back on first, because rows past the data end may have been hidden
        // by Init, ResetIndex or SetIndexTailtoHead.
        this.Tail.Target.SetActive(true);
        UIListItem tail = this.Tail;
        if (tail == null)
        {
            return;
        }
        if (tail == this.Head)
        {
            return;
        }
        if (tail.Prev != null)
        {
            tail.Prev.Next = null;
        }
        tail.Next = this.Head;
        tail.Prev = null;
        this.Head.Prev = tail;
        // For example, a head of 5 makes this row 4; UpdateCurrentPosition only rotates down to a
        // headIndex clamped at 0.
        tail.Index = this.Head.Index - 1;
        this.mCallback(tail, tail.Index);
        // The list is reordered last because Head must still return the old first row on the lines
        // above.
        this.mList.RemoveAt(this.mList.Count - 1);
        this.mList.Insert(0, tail);
    }

    /// <summary>
    /// Finds the panel position that puts the list's leading edge on the clip area's leading edge:
    /// the left edge clipRange.x - z/2 for horizontal, the top edge clipRange.y + w/2 for vertical.
    /// For example, a vertical clip at y 0 with height 400 and bounds.max.y 150 gives an offset of
    /// 50. Other arrangements return the current position.
    /// </summary>
    public Vector3 GetStartPos()
    {
        Vector3 offset = Vector3.zero;
        Vector3 startPos = Vector3.zero;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            offset.x = (this.panel.clipRange.x - this.panel.clipRange.z / 2f) - this.bounds.min.x;
        }
        else if (this.Grid.arrangement == UIGrid.Arrangement.Vertical)
        {
            offset.y = (this.panel.clipRange.y + this.panel.clipRange.w / 2f) - this.bounds.max.y;
        }
        startPos = this.mTrans.localPosition + offset;
        return startPos;
    }

    /// <summary>
    /// Springs a vertical list so the bottom of its bounds rests on the clip area's bottom edge,
    /// clipRange.y - w/2.
    /// </summary>
    public void QuickMoveToTail()
    {
        Vector3 offset = Vector3.zero;
        Vector3 targetPos = Vector3.zero;
        if (this.Grid.arrangement == UIGrid.Arrangement.Vertical)
        {
            offset.y = this.panel.clipRange.y - this.panel.clipRange.w / 2f - this.bounds.min.y;
            targetPos = this.mTrans.localPosition + offset;
        }
        this.QuickMove(targetPos);
    }

    /// <summary>
    /// Springs a vertical list so row index lands about one third of the clip height below its top,
    /// with offset.y counted from the start position.
    /// </summary>
    public void QuickMoveToIndex(int index)
    {
        Vector3 offset = Vector3.zero;
        Vector3 targetPos = Vector3.zero;
        if (this.Grid.arrangement == UIGrid.Arrangement.Vertical)
        {
            // For example, cell height 100, clip height 600 and index 5 give 500 - 200 = 300 units
            // past the start. A negative result sets the offset to 0, which makes the target the
            // current position.
            offset.y = this.Grid.cellHeight * index - this.panel.clipRange.w * 1f / 3f;
            if (offset.y < 0f)
            {
                offset.y = 0f;
            }
            else if (this.panel.clipRange.y + this.panel.clipRange.w / 2f - this.bounds.size.y + offset.y > this.panel.clipRange.y - this.panel.clipRange.w / 2f)
            {
                // If moving that far would lift the list's bottom above the clip's bottom edge,
                // the target is clamped to the tail position, as in QuickMoveToTail.
                offset.y = this.panel.clipRange.y - this.panel.clipRange.w / 2f - this.bounds.min.y;
            }
            else
            {
                // Otherwise the list is first aligned to the clip top, as in GetStartPos, and then
                // shifted by the computed distance.
                offset.y += (this.panel.clipRange.y + this.panel.clipRange.w / 2f - this.bounds.max.y);
            }
        }
        targetPos = this.mTrans.localPosition + offset;
        this.QuickMove(targetPos);
    }

    /// <summary>
    /// Renumbers only the head row and refreshes it; no links or positions change.
    /// </summary>
    public void SetIndexHeadtoTail(int headIndex)
    {
        this.Head.SetIndex(headIndex);
        this.mCallback(this.Head, this.Head.Index);
    }

    /// <summary>
    /// Mirror of TailToHead: moves the first row behind the tail to show the next index, so a tail
    /// of 9 makes it 10. It does nothing for zero or one row.
    /// </summary>
    public void HeadToTail()
    {
        UIListItem head = this.Head;
        if (head == null)
        {
            return;
        }
        if (head == this.Tail)
        {
            return;
        }
        // head.Next is non-null here because a head that is not also the tail has a successor
        // while the links match mList.
        head.Next.Prev = null;
        head.Next = null;
        head.Prev = this.Tail;
        this.Tail.Next = head;
        head.Index = this.Tail.Index + 1;
        this.mCallback(head, head.Index);
        // As in TailToHead, the list order changes only after Tail has been used for the links and
        // the index.
        this.mList.RemoveAt(0);
        this.mList.Add(head);
    }

    /// <summary>
    /// Renumbers the tail row. In a multi-line grid with a partial last line, an index at or past
    /// ItemCount hides the row instead of refreshing it. For example, with ItemCount 10 and three
    /// per line, index 10 or 11 is hidden.
    /// </summary>
    public void SetIndexTailtoHead(int tailIndex)
    {
        this.Tail.SetIndex(tailIndex);
        if (this.mLineCount != 1 && this.ItemCount % this.mLineCount != 0 && tailIndex >= this.ItemCount)
        {
            this.Tail.Target.SetActive(false);
        }
        else
        {
            this.mCallback(this.Tail, this.Tail.Index);
        }
    }

    /// <summary>
    /// Re-runs the callback only for rows active in the hierarchy, so hidden past-end rows stay
    /// hidden.
    /// </summary>
    public void RefreshItem()
    {
        for (int i = 0; i < this.mList.Count; i++)
        {
            if (this.mList[i].Target.activeInHierarchy)
            {
                this.mCallback(this.mList[i], this.mList[i].Index);
            }
        }
    }

    /// <summary>
    /// Reports bounds for the whole list as if each of the ItemCount rows existed, placed relative
    /// to the head row, and caches them until CalcStartPosition clears mCalculatedBounds. For
    /// example, horizontal, cell width 100, ItemCount 20 and head index 5 give min.x -500 and max.x
    /// 1400.
    /// </summary>
    public override Bounds bounds
    {
        get
        {
            // An empty pool leaves the cache flag unset and returns the previous mBounds.
            if (!this.mCalculatedBounds && this.mList.Count != 0)
            {
                this.mCalculatedBounds = true;
                Vector3 min = default(Vector3);
                Vector3 max = default(Vector3);

                if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
                {
                    min = new Vector3(-this.mList[0].Index * this.Grid.cellWidth, 0f, 0f);
                    max = new Vector3((this.ItemCount - 1 - this.mList[0].Index) * this.Grid.cellWidth, 0f, 0f);
                }
                else
                {
                    max = new Vector3(0f, this.mList[0].Index * this.Grid.cellHeight, 0f);
                    min = new Vector3(0f, -(this.ItemCount - 1 - this.mList[0].Index) * this.Grid.cellHeight, 0f);
                }
                this.mBounds = NGUIMath.CalculateRelativeWidgetBounds2(this.mTrans, this.mList[0].Target.transform, min, max);
            }
            return this.mBounds;
        }
    }

    /// <summary>
    /// Builds the pool while reusing the grid's existing children: extras are destroyed, missing
    /// ones are created, and each row is numbered from 0 and refreshed. A count of 0 destroys every
    /// child and returns with the callback and ItemCount unchanged.
    /// </summary>
    public void Init(int count, ChangeIndexDelegate callback)
    {
        this.mLineCount = 1;
        if (count == 0)
        {
            this.RemoveObjectsAndItems(); 
            return;
        }
        this.mCallback = callback;
        this.ItemCount = count;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // For example, clip width 500 and cell width 120 fit 4 whole cells; adding 2 gives 6.
            this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth);
        }
        else
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight);
        }
        this.mMinMakeCount += 2;


        // Never more rows than data entries, so a 3-item list gets 3 rows even when 6 would fit.
        int makeCount = Mathf.Min(count, this.mMinMakeCount);
        GameObject rowObject = null;
        UIListItem prevItem = null;
        this.mList.Clear();
        Transform gridTransform = this.Grid.transform;
        int childCount = gridTransform.childCount;
        // DestroyImmediate detaches a child at once, so the last child is looked up afresh on each
        // pass while the loop count comes from the cached childCount. For example, 10 children and
        // 6 rows destroy 4.
        if (makeCount < gridTransform.childCount)
        {
            for (int i = 0; i < childCount - makeCount; i++)
            {
                GameObject.DestroyImmediate(gridTransform.GetChild(gridTransform.childCount - 1).gameObject);
            }
        }
        for (int j = 0; j < makeCount; j++)
        {
            // Surviving children are reused in sibling order; only indices past them get new
            // objects.
            if (j < childCount)
            {
                rowObject = gridTransform.GetChild(j).gameObject;
            }
            else
            {
                // With no rows yet, the template prefab is instantiated under the grid; later new
                // rows are made from the head row's object.
                if (this.mList.Count == 0)
                {
                    rowObject = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
                }
                else
                {
                    rowObject = NGUITools.AddClone(this.mList[0].Target);
                }
                // New objects without UIDragPanelContents get one pointing at this panel; reused
                // children are left as they are.
                if (!rowObject.GetComponent<UIDragPanelContents>())
                {
                    rowObject.AddComponent<UIDragPanelContents>().draggablePanel = this;
                }
            }
            rowObject.SetActive(true);

            // A fresh UIListItem is made for every row on each Init, so items held from an earlier
            // Init no longer belong to the pool.
            UIListItem listItem = new UIListItem();
            listItem.Target = rowObject;
            this.mList.Add(listItem);
            // A new item's Index is -1, so SetIndex always writes the item into the object's
            // cUIScrollListBase; the template must carry that component or this throws.
            listItem.SetIndex(j);
            listItem.Prev = prevItem;
            listItem.Next = null;
            if (prevItem != null)
            {
                prevItem.Next = listItem;
            }
            prevItem = listItem;
            if (listItem.Index >= this.ItemCount)
            {
                listItem.Target.SetActive(false);
            }
            else
            {
                this.mCallback(listItem, listItem.Index);
            }
        }
        // Rows are placed first, the start position is derived from their bounds, and only then is
        // the panel moved there; RestorePosition also runs the recycling through MoveRelative.
        this.UpdatePosition();
        this.CalcStartPosition();
        this.RestorePosition();
    }

    /// <summary>
    /// Like Init, but first destroys every grid child and builds all rows from scratch, adding
    /// UIDragPanelContents to each one. A count of 0 returns with the grid emptied.
    /// </summary>
    public void InitEx(int count, ChangeIndexDelegate callback)
    {
        this.mLineCount = 1;
        this.RemoveObjectsAndItems();

        if (count == 0)
        {
            return;
        }

        this.mCallback = callback;
        this.ItemCount = count;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth);
        }
        else
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight);
        }
        this.mMinMakeCount += 2;

        int makeCount = Mathf.Min(count, this.mMinMakeCount);
        GameObject rowObject = null;
        UIListItem prevItem = null;
        for (int j = 0; j < makeCount; j++)
        {
            // Only the first row comes from the template; the rest are made from the head row's
            // object.
            if (this.mList.Count <= 0)
            {
                rowObject = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
            }
            else
            {
                rowObject = NGUITools.AddClone(this.mList[0].Target);
            }

            rowObject.AddComponent<UIDragPanelContents>().draggablePanel = this;
            rowObject.SetActive(true);

            UIListItem listItem = new UIListItem();
            listItem.Target = rowObject;
            this.mList.Add(listItem);
            listItem.SetIndex(j);
            listItem.Prev = prevItem;
            listItem.Next = null;
            if (prevItem != null)
            {
                prevItem.Next = listItem;
            }
            prevItem = listItem;
            if (listItem.Index >= this.ItemCount)
            {
                listItem.Target.SetActive(false);
            }
            else
            {
                this.mCallback(listItem, listItem.Index);
            }
        }
        this.UpdatePosition();
        this.CalcStartPosition();
        this.RestorePosition();
    }

    /// <summary>
    /// Like Init, but new rows get no UIDragPanelContents, and a count of 0 is not handled
    /// separately: the callback and count are stored and every grid child is destroyed.
    /// </summary>
    public void InitWithNoDrag(int count, ChangeIndexDelegate callback)
    {
        this.mLineCount = 1;
        this.mList.Clear();
        this.mCallback = callback;
        this.ItemCount = count;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth);
        }
        else
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight);
        }
        this.mMinMakeCount += 2;


        int makeCount = Mathf.Min(count, this.mMinMakeCount);
        GameObject rowObject = null;
        UIListItem prevItem = null;

        Transform gridTransform = this.Grid.transform;
        int childCount = gridTransform.childCount;

        if (makeCount < gridTransform.childCount)
        {
            for (int i = 0; i < childCount - makeCount; i++)
            {
                GameObject.DestroyImmediate(gridTransform.GetChild(gridTransform.childCount - 1).gameObject);
            }
        }
        for (int j = 0; j < makeCount; j++)
        {
            if (j < childCount)
            {
                rowObject = gridTransform.GetChild(j).gameObject;
            }
            else
            {
                if (this.mList.Count == 0)
                {
                    rowObject = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
                }
                else
                {
                    rowObject = NGUITools.AddClone(this.mList[0].Target);
                }
            }
            rowObject.SetActive(true);

            UIListItem listItem = new UIListItem();
            listItem.Target = rowObject;
            this.mList.Add(listItem);
            listItem.SetIndex(j);
            listItem.Prev = prevItem;
            listItem.Next = null;
            if (prevItem != null)
            {
                prevItem.Next = listItem;
            }
            prevItem = listItem;
            if (listItem.Index >= this.ItemCount)
            {
                listItem.Target.SetActive(false);
            }
            else
            {
                this.mCallback(listItem, listItem.Index);
            }
        }
        this.UpdatePosition();
        this.CalcStartPosition();
        this.RestorePosition();
    }

    /// <summary>
    /// Moves by the difference between mFirstPosition and the current position, so the panel lands
    /// on the start position wherever it has scrolled.
    /// </summary>
    public void RestorePosition()
    {
        this.ForceMove(this.mFirstPosition - this.mTrans.localPosition);
    }

    /// <summary>
    /// Multi-line version: destroys only the rows held in mList, then creates every row from the
    /// template and refreshes each one without hiding any. For example, clip height 400, cell
    /// height 100 and three per line give 4*3 + 2*3 = 18 rows, capped at count.
    /// </summary>
    public void Init(int count, ChangeIndexDelegate callback, int lineCount)
    {
        this.mLineCount = lineCount;
        this.RemoveAll();
        if (count == 0)
        {
            return;
        }
        this.mCallback = callback;
        this.ItemCount = count;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth) * this.mLineCount;
        }
        else
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight) * this.mLineCount;
        }
        this.mMinMakeCount += 2 * this.mLineCount;

        int makeCount = Mathf.Min(count, this.mMinMakeCount);
        GameObject rowObject = null;
        UIListItem prevItem = null;
        for (int i = 0; i < makeCount; i++)
        {
            rowObject = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
            rowObject.AddComponent<UIDragPanelContents>().draggablePanel = this;
            UIListItem listItem = new UIListItem();
            listItem.Target = rowObject;
            listItem.SetIndex(i);
            this.mList.Add(listItem);
            listItem.Prev = prevItem;
            listItem.Next = null;
            if (prevItem != null)
            {
                prevItem.Next = listItem;
            }
            prevItem = listItem;
            this.mCallback(listItem, listItem.Index);
        }
        this.UpdatePosition();
        this.CalcStartPosition();
        this.RestorePosition();
    }

    /// <summary>
    /// Jumps by vec without animation: DisableSpring, then MoveRelative, which recycles rows, then
    /// Restrict to bring the list back inside its bounds.
    /// </summary>
    public void ForceMove(Vector3 vec)
    {
        this.DisableSpring();
        this.MoveRelative(vec);
        this.Restrict();
    }

    /// <summary>
    /// Springs the panel to position vec with strength 13. Half a cell along the scroll axis and
    /// UpdateCurrentPosition go to SpringPanel as extra arguments, and Restrict is the finish
    /// handler.
    /// </summary>
    public void QuickMove(Vector3 vec)
    {
        float delta;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            delta = this.Grid.cellWidth / 2f;
        }
        else
        {
            delta = this.Grid.cellHeight / 2f;
        }
        SpringPanel.Begin(this.panel.gameObject, vec, 13f, delta, new SpringPanel.OnDeltaMove(this.UpdateCurrentPosition), new SpringPanel.OnFinished(this.Restrict));
    }

    /// <summary>
    /// Finds the row with the smallest local x among those at or right of clipRange.x minus a
    /// 5-unit tolerance, and returns its index as read through the object's cUIScrollListBase, or
    /// -1 if no row qualifies. Only x is compared, so the result reflects horizontal layout only.
    /// </summary>
    public int GetFirstItemIndex()
    {
        UIListItem first = null;
        for (int i = 0; i < this.mList.Count; i++)
        {
            if (this.mList[i].Target.transform.localPosition.x >= this.panel.clipRange.x - 5f)
            {
                if (first == null)
                {
                    first = this.mList[i];
                }
                else if (first.Target.transform.localPosition.x > this.mList[i].Target.transform.localPosition.x)
                {
                    first = this.mList[i];
                }
            }
        }
        if (first == null)
        {
            return -1;
        }
        return first.Target.GetComponent<cUIScrollListBase>().ListItem.Index;
    }

    /// <summary>
    /// True when UIPanel.CalculateConstrainOffset reports a nonzero correction for the whole-list
    /// bounds.
    /// </summary>
    public bool IsRestrict()
    {
        Vector3 offset = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
        if (offset != Vector3.zero)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Recycles rows for the current position before restricting, then applies a non-instant
    /// restrict.
    /// </summary>
    public void Restrict()
    {
        this.UpdateCurrentPosition();
        this.RestrictWithinBounds(false);
    }

    public override bool RestrictWithinBounds(bool instant)
    {
        Vector3 offset = this.panel.CalculateConstrainOffsetEx(this.bounds.min, this.bounds.max);

        // Offsets of 0.001 or less count as in place. Otherwise a MomentumAndSpring panel springs
        // to the corrected position with UpdateCurrentPosition as its finish handler; other cases
        // move at once and clear momentum and scroll so nothing keeps drifting. The return value
        // says whether a correction was needed.
        if (offset.magnitude > 0.001f)
        {
            if (!instant && this.dragEffect == DragEffect.MomentumAndSpring)
            {
                SpringPanel.Begin(this.panel.gameObject, this.mTrans.localPosition + offset, 13f, new SpringPanel.OnFinished(this.UpdateCurrentPosition));
            }
            else
            {
                this.MoveRelative(offset);
                this.mMomentum = Vector3.zero;
                this.mScroll = 0f;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scrollbar-driven moves also go through row recycling.
    /// </summary>
    public override void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        base.SetDragAmount(x, y, updateScrollbars);
        this.UpdateCurrentPosition();
    }

    /// <summary>
    /// Works out head and tail indices from the offset along the grid arrangement after
    /// restriction.
    /// </summary>
    private void UpdateHeadTailIndex()
    {
        // The constrain offset is added, so the indices describe the constrained position rather
        // than the raw, possibly overscrolled one.
        Vector3 constrainOffset = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
        Vector3 offset = this.mFirstPosition - (this.mTrans.localPosition + constrainOffset);
        // In a horizontal list one cell is subtracted so the head index stays a line behind the visible edge.
        int headIndex = (this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? (int)((offset.x - this.Grid.cellWidth) / this.Grid.cellWidth) * this.mLineCount : (int)(-offset.y / this.Grid.cellHeight) * this.mLineCount;
        // The int cast and the clamp keep overscroll at 0. For example, offset.x 50 with cell
        // width 100 gives (50 - 100) / 100 = -0.5, which truncates to 0.
        headIndex = Mathf.Clamp(headIndex, 0, this.ItemCount - 1);
        this.mHeadIndex = headIndex;
        int tailIndex = -1;
        // The tail comes from the far clip edge. For example, vertical, offset.y -250, clip height
        // 400, cell height 100 and one per line give (250 + 400) / 100 = 6.5, truncated to 6.
        tailIndex = (this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? (int)((offset.x + this.panel.clipRange.z) / this.Grid.cellWidth) * this.mLineCount : (int)((-offset.y + this.panel.clipRange.w) / this.Grid.cellHeight) * this.mLineCount;
        // With only full lines, the tail is clamped to the first index of the last line: ItemCount
        // 12 with three per line gives at most 9. Otherwise it is clamped to ItemCount - 1.
        if (this.ItemCount % this.mLineCount == 0)
        {
            tailIndex = Mathf.Clamp(tailIndex, 0, this.ItemCount - this.mLineCount);
        }
        else
        {
            tailIndex = Mathf.Clamp(tailIndex, 0, this.ItemCount - 1);
        }
        this.mTailIndex = tailIndex;
    }

    /// <summary>
    /// Zeroes drag momentum and scroll so the list stops coasting; a spring already running is not
    /// touched here.
    /// </summary>
    public void StopScroll()
    {
        this.mMomentum = Vector3.zero;
        this.mScroll = 0f;
    }

    /// <summary>
    /// Decides the scroll direction from the change in offset, recomputes only the edge being
    /// approached, and rotates rows until the pool covers it, then lays them out again. The offset
    /// grows along +x as a horizontal list advances and toward -y as a vertical one does.
    /// </summary>
    public void UpdateCurrentPosition()
    {
        Vector3 offset = this.mFirstPosition - this.mTrans.localPosition;
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // An offset smaller than last time means moving back toward the start, so the head
            // edge is recomputed.
            bool scrollingBack = offset.x < this.mPrevPosition.x;
            if (scrollingBack)
            {
                // For example, offset.x 350, cell width 100 and one per line give head index 3;
                // the int cast truncates a small overscroll such as -50 to 0 before the clamp.
                int headIndex = (int)(offset.x / this.Grid.cellWidth) * this.mLineCount;
                headIndex = Mathf.Clamp(headIndex, 0, this.ItemCount - 1);
                this.mHeadIndex = headIndex;
                if (this.Head != null && this.Head.Index != headIndex)
                {
                    // Rows are pulled to the front only while a whole pool starting at headIndex
                    // still fits. For example, ItemCount 20 and 6 rows allow headIndex up to 14;
                    // near the end the rows stay put.
                    if (headIndex <= this.ItemCount - this.mList.Count)
                    {
                        // Lines to bring in before the head: head 8 and headIndex 5 with one per
                        // line give 3 TailToHead calls. A headIndex above Head.Index gives a
                        // non-positive shift and no rotation.
                        int headShift = (this.Head.Index - headIndex) / this.mLineCount;
                        // Each line needs mLineCount single-row rotations, hence the outer loop.
                        for (int j = 0; j < this.mLineCount; j++)
                        {
                            for (int i = 0; i < headShift; i++)
                            {
                                this.TailToHead();
                            }
                        }
                        this.UpdatePosition();
                    }
                }
            }
            else
            {
                int tailIndex = -1;
                // The tail is the index at the far clip edge. For example, offset.x 350, clip
                // width 500 and cell width 100 give 850 / 100, which truncates to 8.
                tailIndex = (int)((offset.x + this.panel.clipRange.z) / this.Grid.cellWidth) * this.mLineCount;
                tailIndex = Mathf.Clamp(tailIndex, 0, this.ItemCount - 1);
                this.mTailIndex = tailIndex;
                // A tailIndex below mList.Count needs no rotation, since rows numbered from 0
                // already reach it.
                if (this.Tail != null && this.Tail.Index != tailIndex && tailIndex >= this.mList.Count)
                {
                    // Lines to bring in, so the new tail ends the line that starts at tailIndex.
                    int tailShift = (tailIndex - this.Tail.Index + this.mLineCount - 1) / this.mLineCount;
                    // For example, two per line, Tail.Index 9 and tailIndex 12 give tailShift (12
                    // - 9 + 1) / 2 = 2; times 2 per line, that is 4 HeadToTail calls and a tail of
                    // 13.
                    for (int l = 0; l < this.mLineCount; l++)
                    {
                        for (int k = 0; k < tailShift; k++)
                        {
                            this.HeadToTail();
                        }
                    }
                    this.UpdatePosition();
                }
            }
        }
        else
        {
            // In a vertical list a falling offset.y means scrolling further on, so the head branch
            // runs in the opposite case.
            bool scrollingForward = offset.y < this.mPrevPosition.y;
            if (!scrollingForward)
            {
                // For example, offset.y -350, cell height 100 and one per line give head index 3.
                int headIndex = (int)(-offset.y / this.Grid.cellHeight) * this.mLineCount;
                headIndex = Mathf.Clamp(headIndex, 0, this.ItemCount - 1);
                this.mHeadIndex = headIndex;
                // The same whole-pool limit as in the horizontal branch applies, folded into one
                // condition.
                if (this.Head != null && this.Head.Index != headIndex && headIndex <= this.ItemCount - this.mList.Count)
                {
                    // For example, head 8, headIndex 5 and one per line give 3 lines, so 3
                    // TailToHead calls.
                    int headShift = (this.Head.Index - headIndex) / this.mLineCount;
                    for (int n = 0; n < this.mLineCount; n++)
                    {
                        for (int m = 0; m < headShift; m++)
                        {
                            this.TailToHead();
                        }
                    }
                    this.UpdatePosition();
                }
            }
            else
            {
                // For example, offset.y -250, clip height 400 and cell height 100 give (250 + 400)
                // / 100, which truncates to 6.
                int tailIndex = (int)((-offset.y + this.panel.clipRange.w) / this.Grid.cellHeight) * this.mLineCount;
                tailIndex = Mathf.Clamp(tailIndex, 0, this.ItemCount - 1);
                this.mTailIndex = tailIndex;
                if (this.Tail != null)
                {
                    if (this.Tail.Index != tailIndex)
                    {
                        if (tailIndex >= this.mList.Count)
                        {
                            // Rows up to the end of the line that starts at tailIndex.
                            int tailShift = tailIndex - this.Tail.Index + this.mLineCount - 1;
                            // Unlike the horizontal branch, this counts rows directly. For
                            // example, three per line, Tail.Index 11 and tailIndex 15 give 15 - 11
                            // + 2 = 6 HeadToTail calls and a tail of 17.
                            for (int i = 0; i < tailShift; i++)
                            {
                                this.HeadToTail();
                            }
                            this.UpdatePosition();
                        }
                    }
                }
            }
        }
        // Saved even when no rows moved, so the next call compares against this offset.
        this.mPrevPosition = offset;
    }

    /// <summary>
    /// Renumbers the whole pool as one consecutive run and refreshes it: from mHeadIndex upward
    /// when isHeadReset is true, otherwise ending at the end of mTailIndex's line.
    /// </summary>
    private void ResetIndex(bool isHeadReset)
    {
        if (isHeadReset)
        {
            // Keeps the run inside the data. For example, ItemCount 20, 6 rows and head 17 give a
            // head of 14, so the rows show 14 to 19.
            if (this.mHeadIndex > this.ItemCount - this.mList.Count)
            {
                this.mHeadIndex = this.ItemCount - this.mList.Count;
                this.mPrevHeadIndex = this.mHeadIndex;
            }
            for (int i = 0; i < this.mList.Count; i++)
            {
                this.mList[i].SetIndex(this.mHeadIndex + i);
                this.mCallback(this.mList[i], this.mList[i].Index);
            }
            return;
        }
        // The tail is at least Count - 1, so the run never starts below 0.
        if (this.mTailIndex < this.mList.Count - 1)
        {
            this.mTailIndex = this.mList.Count - 1;
            this.mPrevTailIndex = this.mTailIndex;
        }
        int lastIndex = this.mTailIndex;
        // In multi-line grids the run ends at the last cell of the tail's line; tail 9 with three
        // per line gives 11.
        if (this.mLineCount != 1)
        {
            lastIndex = this.mTailIndex + this.mLineCount - 1;
        }
        for (int j = 0; j < this.mList.Count; j++)
        {
            this.mList[this.mList.Count - j - 1].SetIndex(lastIndex - j);
            // With a partial last line, cells numbered at or past ItemCount are hidden instead of
            // refreshed.
            if (this.mLineCount != 1 && this.ItemCount % this.mLineCount != 0 && lastIndex - j >= this.ItemCount)
            {
                this.mList[this.mList.Count - j - 1].Target.SetActive(false);
            }
            else
            {
                this.mCallback(this.mList[this.mList.Count - j - 1], this.mList[this.mList.Count - j - 1].Index);
            }
        }
    }

    /// <summary>
    /// Linear search of the pool for a row showing index; false for an empty pool.
    /// </summary>
    private bool ContainsIndex(int index)
    {
        for (int i = 0; i < this.mList.Count; i++)
        {
            if (this.mList[i].Index == index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every relative move is followed by row recycling.
    /// </summary>
    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        this.UpdateCurrentPosition();
    }

    /// <summary>
    /// Places each row by its Index along the scroll axis and by its slot in mList across it, so
    /// the layout holds only while Head.Index is a multiple of mLineCount. For example, vertical,
    /// three per line, a 100 by 80 cell, and slot 4 showing index 10 give x = 100 * 1 = 100 and y =
    /// -80 * 3 = -240.
    /// </summary>
    public void UpdatePosition()
    {
        for (int i = 0; i < this.mList.Count; i++)
        {
            Transform target = this.mList[i].Target.transform;
            float z = target.localPosition.z;
            if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                // Horizontal: the column is (Index minus the slot's row) / mLineCount. For
                // example, two per line, slot 3 and index 7 give column 3, row 1.
                target.localPosition = new Vector3(this.Grid.cellWidth * ((this.mList[i].Index - i % this.mLineCount) / this.mLineCount), -this.Grid.cellHeight * (i % this.mLineCount), z);
            }
            else
            {
                target.localPosition = new Vector3(this.Grid.cellWidth * (i % this.mLineCount), -this.Grid.cellHeight * (this.mList[i].Index / this.mLineCount), z);
            }
        }
    }

    /// <summary>
    /// Drops the count by one without touching rows and recomputes the head and tail indices; a
    /// count of 0 is left alone.
    /// </summary>
    public void SubItemCount()
    {
        if (this.ItemCount == 0)
        {
            return;
        }
        this.ItemCount--;
        this.UpdateHeadTailIndex();
    }

    /// <summary>
    /// Removes a row's data entry. The rows after it take over the preceding indices, and the freed
    /// row object is then destroyed, moved before the head, appended after the tail, or just
    /// dropped from mList, depending on where the pool sits.
    /// </summary>
    public void RemoveItem(UIListItem item)
    {
        if (item.Prev != null)
        {
            item.Prev.Next = item.Next;
        }
        if (item.Next != null)
        {
            item.Next.Prev = item.Prev;
        }
        // Next is typed as ListItemBase, hence the cast. Each following row takes the index of the
        // one before it, so rows 4 5 6 7 with 5 removed become 4 5 6.
        UIListItem row = item.Next as UIListItem;
        int newIndex = item.Index;
        while (row != null)
        {
            int index = row.Index;
            row.Index = newIndex;
            this.mCallback(row, row.Index);
            newIndex = index;
            row = (row.Next as UIListItem);
        }
        this.mList.Remove(item);
        this.ItemCount--;
        // With fewer entries than the pool target, the pool shrinks and the object is destroyed.
        if (this.ItemCount < this.mMinMakeCount)
        {
            GameObject.DestroyImmediate(item.Target);
        }
        else if (this.Tail.Index >= this.ItemCount - 1 && this.mList[0].Index > 0)
        {
            // When the pool already shows the last entry but not the first, the freed row is
            // reused as index Head.Index - 1 and the panel springs by the constrain offset of the
            // bounds.
            this.Head.Prev = item;
            item.Next = this.Head;
            item.Prev = null;
            item.Index = this.Head.Index - 1;
            this.mList.Insert(0, item);
            this.mCallback(item, item.Index);
            Vector3 offset = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
            SpringPanel.Begin(this.panel.gameObject, this.mTrans.localPosition + offset, 13f, new SpringPanel.OnFinished(this.UpdateCurrentPosition));
        }
        else if (this.Tail.Index + 1 <= this.ItemCount - 1)
        {
            // Otherwise, if entries remain past the tail, the freed row is reused as Tail.Index +
            // 1.
            this.Tail.Next = item;
            item.Prev = this.Tail;
            item.Next = null;
            item.Index = this.Tail.Index + 1;
            this.mList.Add(item);
            this.mCallback(item, item.Index);
        }
        // Layout and the head/tail indices are redone on every branch.
        this.UpdatePosition();
        this.UpdateHeadTailIndex();
    }

    /// <summary>
    /// Destroys only the objects of pooled rows; other grid children stay.
    /// </summary>
    public void RemoveAll()
    {
        for (int i = 0; i < this.mList.Count; i++)
        {
            GameObject.DestroyImmediate(this.mList[i].Target);
        }
        this.mList.Clear();
    }

    /// <summary>
    /// Destroys every child of the grid. Child 0 is taken on each pass because DestroyImmediate
    /// detaches it at once, and the count is read beforehand.
    /// </summary>
    public void RemoveObjectsAndItems()
    {
        int childCount = this.Grid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject.DestroyImmediate(this.Grid.transform.GetChild(0).gameObject);
        }
        this.mList.Clear();
    }

    /// <summary>
    /// Maps a data index to its slot in mList, logging an error and returning -1 when no pooled row
    /// shows it.
    /// </summary>
    public int FindListIndex(int key)
    {
        for (int i = 0; i < this.mList.Count; i++)
        {
            if (this.mList[i].Index == key)
            {
                return i;
            }
        }
        Debug.LogError("mList Index Not Found");
        return -1;
    }

    /// <summary>
    /// Same head and tail math as UpdateHeadTailIndex, but from a given offset and without the
    /// constrain step; it also stores that offset and the indices as the previous values.
    /// </summary>
    private void CalculateIndex(Vector3 currentPos)
    {
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            this.mHeadIndex = (int)((currentPos.x - this.Grid.cellWidth) / this.Grid.cellWidth) * this.mLineCount;
            this.mTailIndex = (int)((currentPos.x + this.panel.clipRange.z) / this.Grid.cellWidth) * this.mLineCount;
        }
        else
        {
            this.mHeadIndex = (int)(-currentPos.y / this.Grid.cellHeight) * this.mLineCount;
            this.mTailIndex = (int)((-currentPos.y + this.panel.clipRange.w) / this.Grid.cellHeight) * this.mLineCount;
        }
        this.mHeadIndex = Mathf.Clamp(this.mHeadIndex, 0, this.ItemCount - 1);
        if (this.ItemCount % this.mLineCount == 0)
        {
            this.mTailIndex = Mathf.Clamp(this.mTailIndex, 0, this.ItemCount - this.mLineCount);
        }
        else
        {
            this.mTailIndex = Mathf.Clamp(this.mTailIndex, 0, this.ItemCount - 1);
        }
        this.mPrevHeadIndex = this.mHeadIndex;
        this.mPrevTailIndex = this.mTailIndex;
        this.mPrevPosition = currentPos;
    }

    /// <summary>
    /// Refreshes rows after data changes. When every entry fits the pool, rows are renumbered from
    /// 0 and the surplus is hidden; otherwise the result depends on whether the last line is
    /// partial, and index picks where refreshing starts.
    /// </summary>
    public void RefreshData(int index)
    {
        if (this.ItemCount <= this.mMinMakeCount)
        {
            for (int i = 0; i < this.mList.Count; i++)
            {
                if (i < this.ItemCount)
                {
                    this.mList[i].SetIndex(i);
                    this.mCallback(this.mList[i], this.mList[i].Index);
                }
                else
                {
                    this.mList[i].Target.SetActive(false);
                }
            }
        }
        else
        {
            if (this.ItemCount % this.mLineCount != 0)
            {
                // For example, with ItemCount 10 and the tail at 10 after a removal, that row is
                // now past the end and is hidden.
                if (this.Tail.Index == this.ItemCount)
                {
                    this.Tail.Target.SetActive(false);
                }
                // Active rows from the one showing index onward are refreshed; if no row shows
                // index, nothing is refreshed.
                bool reached = false;
                for (int i = 0; i < this.mList.Count; i++)
                {
                    if (this.mList[i].Index == index)
                    {
                        reached = true;
                    }
                    if (reached && this.mList[i].Target.activeInHierarchy)
                    {
                        this.mCallback(this.mList[i], this.mList[i].Index);
                    }
                }
            }
            else
            {
                // With only full lines, the tail is shown again, the pool is renumbered to end at
                // mTailIndex's line, and rows are recycled for the current position.
                this.Tail.Target.SetActive(true);
                this.ResetIndex(false);
                this.UpdateCurrentPosition();
            }
        }
        this.UpdatePosition();
    }
}
