/*
 * Shows a long list with a small pool of reusable item objects on an NGUI scroll view, sized to
 * fill the viewport plus two more. Create builds the view and stores a CircleListViewDelegate
 * config. Start calls Rebuild, which finds the scroll view and grid through CacheScrollView.
 * Initialize then sizes the panel and pool, the sort methods lay items out in slots, and
 * WrapContent is hooked to the panel's clip movement. As the list scrolls, WrapContent moves items
 * that drift too far from the viewport centre to the opposite end. It then asks the config's
 * onUpdateItem to refill each moved item, using a data index worked out from the item's position.
 * JumpToIndex and JumpToOffset only set flags, which the next Update or Rebuild acts on; Update
 * also drives an optional external scroll bar.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 循环列表组件
/// </summary>
public class CircleListView : UIContainer
{
    //=====================================================================//
    //                               PUBLIC                                //
    //=====================================================================//
    #region PUBLIC

    private Vector3 originalScrollPosition = Vector3.zero;

    /// <summary>
    /// The action runs at the end of every Rebuild that gets past its checks; setting it again
    /// replaces the previous one.
    /// </summary>
    public void SetUpdateFinishAction(Action action)
    {
        this._ppdateFinishaction = action;
    }

    /// <summary>
    /// 快速跳转到索引位置
    /// </summary>
    /// <param name="index"></param>
    public void JumpToIndex(int index)
    {
        // The jump is deferred: the next Update or Rebuild calls JumpAndWrapContent, which clamps
        // jumpIndex to 0..length-1 and scrolls by jumpIndex times the cell size.
        jumpFlag = true;
        jumpOffsetFlag = false;
        jumpIndex = index;
    }

    /// <summary>
    /// 快速跳转到偏移位置
    /// </summary>
    /// <param name="offset"></param>
    public void JumpToOffset(float offset)
    {
        // JumpAndWrapContent resets the scroll view first, then moves it by offset minus its y
        // (vertical) or offset plus its x (horizontal).
        jumpFlag = true;
        jumpOffsetFlag = true;
        jumpOffset = offset;
    }

    /// <summary>
    /// 设置深度
    /// </summary>
    /// <param name="depth"></param>
    public void SetScrollViewDepth(int depth)
    {
        // CacheScrollView fails while no config has been set, so before InitDelegate this does
        // nothing.
        if (CacheScrollView() == false) return;

        scroll.panel.depth = depth;
    }

    /// <summary>
    /// 获取scroll
    /// </summary>
    public UIScrollView GetScrollView()
    {
        // Returns the cached field, which stays null until CacheScrollView has found the "Scroll
        // View" child.
        return scroll;
    }

    /// <summary>
    /// 移除
    /// </summary>
    public void Remove()
    {
        // The bar is reset to zero before the reference is dropped, so the external bar does not
        // keep the old position. ClearContent then calls onRemoveItem for each pooled item before
        // destroying it.
        if (scrollBar != null) scrollBar.value = 0;
        scrollBar = null;
        ClearContent();
        gameObject.SetActive(false);
        GameUITools.Destroy(gameObject);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="refresh"></param>
    public void Refresh(CircleListViewDelegate.OnRefreshItem refresh = null)
    {
        if (CacheScrollView() == false) return;

        // Each item's data index comes from its position, not from its place in children.
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            if (children[i] != null)
            {
                // Vertical slots sit at negative y, so the index is -round(y / itemSize): with
                // itemSize 100, y = -300 gives 3. Horizontally, x = 200 gives 2.
                int realIndex = scroll.movement == UIScrollView.Movement.Vertical ? -Mathf.RoundToInt(children[i].localPosition.y / itemSize) : Mathf.RoundToInt(children[i].localPosition.x / itemSize);
                // A callback passed in here is used for this pass instead of the config's
                // onUpdateItem.
                if (refresh != null)
                {
                    refresh(children[i].gameObject, realIndex);
                }
                else
                {
                    if (delegation.onUpdateItem != null) delegation.onUpdateItem(children[i].gameObject, realIndex);
                }
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="keepPosition"></param>
    public void Rebuild(bool keepPosition = false)
    {
        if (CacheScrollView() == false) return;

        // Both getters are needed to build the pool; without them nothing changes and the list
        // keeps its old items.
        if (delegation.getOriginalItem == null || delegation.getItemCount == null)
        {
            DebugUtil.Log("CircleListView.Rebuild:The delegate is not completed.");
            return;
        }

        // Captured before Initialize because Initialize resets the scroll position; the
        // keepPosition branch may restore these values.
        Vector2 clipOffset = panel.clipOffset;
        Vector3 localPosition = panel.transform.localPosition;

        // Initialize fixes the pool size and resets scrolling, then SortByNone places the items at
        // slots 0, 1, 2… in hierarchy order.
        this.Initialize(delegation.getOriginalItem(), delegation.getItemCount());
        this.SortByNone();

        // distance is how far the list was scrolled before the rebuild, and outerDistance is the
        // new largest scroll (content size minus viewport). If the old distance still fits,
        // moveSuccess stays false and the old offset and position are put back as they were. If it
        // is beyond the new end, the view moves to the end instead. Example: cellHeight 100,
        // length 10, height 300 gives outerDistance 700; an old distance of 900 becomes a move of
        // 700 plus clipSoftness.y.
        if (keepPosition)
        {
            bool moveSuccess = false;
            float distance;
            float outerDistance;
            if (delegation.movement == UIScrollView.Movement.Vertical)
            {
                distance = localPosition.y - scroll.transform.localPosition.y;
                outerDistance = delegation.cellHeight * length - delegation.height;
                // When the content fits the viewport or the old distance is negative, the view
                // stays at its reset start.
                if (outerDistance > 0 && distance >= 0)
                {
                    if (distance > outerDistance)
                    {
                        distance = outerDistance;
                        this.scroll.MoveRelative(new Vector3(0, distance + panel.clipSoftness.y, 0));
                        moveSuccess = true;
                    }
                }
                else moveSuccess = true;
            }
            else
            {
                // Scrolling forward moves a horizontal panel towards negative x, so the sign is
                // flipped here and again in the move below.
                distance = -(localPosition.x - scroll.transform.localPosition.x);
                outerDistance = delegation.cellWidth * length - delegation.width;
                if (outerDistance > 0 && distance >= 0)
                {
                    if (distance > outerDistance)
                    {
                        distance = outerDistance;
                        this.scroll.MoveRelative(new Vector3(-(distance + panel.clipSoftness.x), 0, 0));
                        moveSuccess = true;
                    }
                }
                else
                    moveSuccess = true;
            }

            if (moveSuccess == false)
            {
                panel.clipOffset = clipOffset;
                panel.transform.localPosition = localPosition;
            }
        }

        // A pending jump wins over keeping the old position, since JumpAndWrapContent resets the
        // scroll position first; either branch wraps the content.
        if (jumpFlag)
        {
            JumpAndWrapContent();
        }
        else
        {
            WrapContent();
        }
        // Assigning, not adding, means repeated rebuilds leave a single OnMove handler on the
        // panel.
        if (scroll != null) scroll.GetComponent<UIPanel>().onClipMove = OnMove;

        // Turning the object off and on again makes Unity run OnDisable and OnEnable on it and its
        // children; this is skipped when it is inactive.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
        if (_ppdateFinishaction != null)
        {
            _ppdateFinishaction();
        }
    }

    /// <summary>
    /// 设置滚动条
    /// </summary>
    /// <param name="bar"></param>
    public void SetScrollBar(UIScrollBar bar)
    {
        // The bar's current size is remembered as its full size, and UpdateScrollBar shrinks it
        // from there when the list is dragged past either end.
        scrollBar = bar;
        if (scrollBar != null)
        {
            scrollBar.value = 0f;
            scrollBarOriginSize = scrollBar.barSize;
        }
    }

    /// <summary>
    /// 设置滚动条是否需要size变化
    /// </summary>
    /// <param name="isChange"></param>
    public void SetScrollBarSizeChange(bool isChange)
    {
        isScrollBarSizeChange = isChange;
    }

    /// <summary>
    /// 更新滚动条
    /// </summary>
    void UpdateScrollBar()
    {
        // length is the largest scroll distance, and value is the distance moved from
        // originalScrollPosition.
        if (scrollBar == null || delegation == null || scroll == null)
        {
            return;
        }

        float length, value;
        float rateOffset = 1f;
        float rateBounder = 1f;
        // Horizontal scrolling moves x negative, so value is divided by -length. rateOffset goes
        // below zero when the list is dragged back past its start.
        if (horizontal)
        {
            length = delegation.cellWidth * this.length - delegation.width;
            value = scroll.transform.localPosition.x - originalScrollPosition.x;
            if(length != 0)
                rateOffset = value / (-length);

            // A product of zero or less covers a drag before the start and content that exactly
            // fits (length 0); in those cases the bar stays at 0.
            if (value * (-length) <= 0)
            {
                scrollBar.value = 0;
            }
            else
            {
                // rateBounder goes above 1 when the list is dragged past its end.
                scrollBar.value = Math.Abs(value) / Math.Abs(length);
                rateBounder = Math.Abs(value) / Math.Abs(length);
            }
        }
        if (horizontal == false)
        {
            // Example: cellHeight 100, length 10 items, height 300 gives length 700; value 350
            // gives a bar value of 0.5.
            length = delegation.cellHeight * this.length - delegation.height;
            value = scroll.transform.localPosition.y - originalScrollPosition.y;
            if (length != 0)
                rateOffset = value / length;

            if (value * length <= 0)
            {
                scrollBar.value = 0;
            }
            else
            {
                scrollBar.value = Math.Abs(value) / Math.Abs(length);
                rateBounder = Math.Abs(value) / Math.Abs(length);
            }
        }

        // Overscroll shrinks the bar but never below 0.3 of its full size. With length 700, value
        // -70 gives rateOffset -0.1 and a size of 0.9 times the original. Value 840 gives
        // rateBounder 1.2 and 0.8 times the original.
        if (isScrollBarSizeChange)
        {
            if (rateOffset < 0)
            {
                scrollBar.barSize = scrollBarOriginSize * Mathf.Clamp(1f + rateOffset, 0.3f, 1f);
            }
            else if (rateBounder > 1)
            {
                scrollBar.barSize = scrollBarOriginSize * Mathf.Clamp(2f - rateBounder, 0.3f, 1f);
            }
            else
            {
                scrollBar.barSize = scrollBarOriginSize;
            }
        }
    }

    protected virtual void Awake()
    {
        scrollTrans = this.transform;
    }

    /// <summary>
    /// When the view is made through Create, InitDelegate has already stored the config before
    /// Start runs, so the first Rebuild can succeed.
    /// </summary>
    protected virtual void Start()
    {
        Rebuild();
    }

    protected virtual void Update()
    {
        // Jumps requested at any time are carried out here on the next frame.
        if (jumpFlag)
        {
            JumpAndWrapContent();
        }

        UpdateScrollBar();
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public override void Dispose()
    {
        // The external bar is reset before being released, as in Remove.
        if (scrollBar != null) scrollBar.value = 0;
        scrollBar = null;

        base.Dispose();
    }

    protected virtual void OnValidate()
    {
        // OnValidate is an editor callback; this keeps the stored item count from going below
        // zero.
        if (length < 0)
        {
            length = 0;
        }
    }

    protected virtual void InitDelegate(CircleListViewDelegate cfg)
    {
        delegation = cfg;
        // The scroll view's own bars are cleared, so NGUI does not drive them; the bar set through
        // SetScrollBar is moved only by UpdateScrollBar.
        if (CacheScrollView() == false) return;

        this.scroll.horizontalScrollBar = null;
        this.scroll.verticalScrollBar = null;
    }

    protected virtual void OnMove(UIPanel panel)
    {
        // The panel calls this on every clip move, so item wrapping follows each scroll step
        // before the config's callback sees it.
        WrapContent();

        if (delegation.onClipMove != null) delegation.onClipMove(panel);
    }

    /// <summary>
    /// Sort by none
    /// </summary>
    protected void SortByNone()
    {
        if (CacheScrollView() == false) return;

        // Slot order follows the grid's hierarchy order, so after this the i-th child shows data
        // index i.
        children.Clear();
        for (int i = 0; i < trans.childCount; ++i) children.Add(trans.GetChild(i));
        this.ResetChildPositions();
    }

    /// <summary>
    /// Sort based on scroll movement.
    /// </summary>
    protected void SortBasedOnScrollMovement()
    {
        if (CacheScrollView() == false) return;

        children.Clear();
        for (int i = 0; i < trans.childCount; ++i) children.Add(trans.GetChild(i));
        // UIGrid's comparers order the children by their current position along the scroll axis
        // before slots are reassigned.
        if (horizontal) children.Sort(UIGrid.SortHorizontal);
        else children.Sort(UIGrid.SortVertical);
        this.ResetChildPositions();
    }

    /// <summary>
    /// Sort by name
    /// </summary>
    protected void SortAlphabetically()
    {
        if (CacheScrollView() == false) return;

        children.Clear();
        for (int i = 0; i < trans.childCount; ++i) children.Add(trans.GetChild(i));
        // Ordering by name puts the pooled items (named origin name plus number) in name order
        // before slots are reassigned.
        children.Sort(UIGrid.SortByName);
        this.ResetChildPositions();
    }

    /// <summary>
    /// Update length
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="newLength"></param>
    protected void UpdateLength(GameObject origin, int newLength)
    {
        if (origin == null)
        {
            DebugUtil.Log("CircleListView.UpdateLength:The original go is null.");
            return;
        }

        if (newLength < 0)
        {
            DebugUtil.Log("CircleListView.UpdateLength:The item count is invalid.");
            return;
        }

        // The pool is sized like in Initialize, but panel size, cell size, itemSize and
        // originalScrollPosition are left as they are.
        length = newLength;
        int childNum = 0;

        if (delegation.movement == UIScrollView.Movement.Vertical)
        {
            // Viewport cells plus two, so a partly visible cell is still covered at each end while
            // scrolling: height 300 and cellHeight 100 give 5 items, or 3 when length is 3.
            childNum = (int)Math.Floor(delegation.height / delegation.cellHeight) + 2;
        }
        else
        {
            childNum = (int)Math.Floor(delegation.width / delegation.cellWidth) + 2;
        }

        if (childNum > length) childNum = length;

        if (trans.childCount > childNum)
        {
            // Surplus children are gathered first because detaching them changes childCount and
            // the child indexes. Each one is detached from the grid before onRemoveItem and
            // destroy.
            List<Transform> list = new List<Transform>();
            int i = childNum;
            for (; i < trans.childCount; i++)
            {
                list.Add(trans.GetChild(i));
            }
            for (i = 0; i < list.Count; ++i)
            {
                list[i].parent = null;
                if (delegation.onRemoveItem != null) delegation.onRemoveItem(list[i].gameObject);
                GameUITools.Destroy(list[i].gameObject);
            }
        }
        else if (trans.childCount < childNum)
        {
            for (int i = trans.childCount; i < childNum; ++i)
            {
                // New items are copies of origin. The box collider matches the cell so the item
                // takes touches, and UIDragScrollView makes dragging it scroll the list.
                GameObject go = GameUITools.AddNewChild(grid.gameObject, origin);
                go.SetActive(true);

                BoxCollider boder = NGUITools.AddMissingComponent<BoxCollider>(go);
                boder.size = new Vector3(delegation.cellWidth, delegation.cellHeight, 0f);

                UIDragScrollView drag = NGUITools.AddMissingComponent<UIDragScrollView>(go);

                UIWidget widget = go.GetComponent<UIWidget>();
                // A UIWidget sized to the cell is added only when the copy has none.
                if (widget == null)
                {
                    widget = go.AddComponent<UIWidget>();
                    widget.SetRect(0, 0, delegation.cellWidth, delegation.cellHeight);
                }
                go.name = origin.name + i;
                if (delegation.onInitItem != null) delegation.onInitItem(go);
            }
        }

        grid.Reposition();
        scroll.ResetPosition();
        // firstTime makes the next WrapContent update every pooled item once, not just the ones it
        // moves.
        firstTime = true;
    }

    public void Clear()
    {
        // Resetting isClear first lets ClearContent run even if the list was cleared before.
        isClear = false;
        ClearContent();
    }

    /// <summary>
    /// Clear content
    /// </summary>
    protected void ClearContent()
    {
        // isClear makes repeated calls, such as Remove after Clear, do the teardown only once.
        if (isClear) return;
        isClear = true;

        if (trans != null)
        {
            // Children are collected before destroying so the loop does not depend on childCount
            // changing underneath it.
            List<Transform> lilist = new List<Transform>();
            for (int i = 0; i < trans.childCount; i++)
            {
                lilist.Add(trans.GetChild(i));
            }

            for (int i = 0; i < lilist.Count; ++i)
            {
                if (delegation != null && delegation.onRemoveItem != null) delegation.onRemoveItem(lilist[i].gameObject);
                GameUITools.Destroy(lilist[i].gameObject);
            }
        }
        if (children != null)
        {
            children.Clear();
        }

        if (panel != null)
        {
            // The clip offset is cleared and the panel is shifted by the old offset; the scroll
            // view is then reset to its start.
            Vector3 dis = panel.clipOffset;
            panel.clipOffset = Vector2.zero;
            panel.transform.localPosition += dis - (Vector3)panel.clipOffset;
        }
        if (grid != null)
        {
            grid.Reposition();
        }

        if (scroll != null)
        {
            scroll.ResetPosition();
        }

        // With length 0, WrapContent no longer limits indexes; any pending jump is dropped.
        length = 0;
        firstTime = false;
        jumpFlag = false;
    }

    /// <summary>
    /// Cache scrollview
    /// </summary>
    protected bool CacheScrollView()
    {
        // Most public methods start with this check, which fails until a config exists and the
        // "Scroll View" and "Scroll View/Grid" children are found.
        if (delegation == null)
        {
            DebugUtil.Log("CircleListView.CacheScrollView:There is no config.");
            return false;
        }

        // Found components are cached in fields, so the lookups by path happen once.
        if (scroll == null) scroll = this.Find<UIScrollView>("Scroll View");
        if (scroll == null)
        {
            DebugUtil.Log("CircleListView.CacheScrollView:There is no scrollview widget.");
            return false;
        }

        if (grid == null) grid = this.Find<UIGrid>("Scroll View/Grid");
        if (grid == null)
        {
            DebugUtil.Log("CircleListView.CacheScrollView:There is no grid widget.");
            return false;
        }

        if (trans == null) trans = grid.transform;
        if (panel == null) panel = scroll.GetComponent<UIPanel>();

        // horizontal is recomputed on every call from the scroll view's movement; any movement
        // other than Horizontal or Vertical makes the check fail.
        if (scroll.movement == UIScrollView.Movement.Horizontal) horizontal = true;
        else if (scroll.movement == UIScrollView.Movement.Vertical) horizontal = false;
        else
        {
            DebugUtil.Log("CircleListView.CacheScrollView:The movement is neither horizontal nor vertical.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reset local position of children
    /// </summary>
    protected void ResetChildPositions()
    {
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            // Slot i lies i cells along the axis: rightwards at i*itemSize, or downwards at
            // -i*itemSize, which is what the index formulas read back.
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0, 0) : new Vector3(0, -i * itemSize, 0);
        }
    }

    /// <summary>
    /// Jump to the index content
    /// </summary>
    protected void JumpAndWrapContent()
    {
        if (CacheScrollView() == true)
        {
            // With length 0 the clamp leaves jumpIndex at -1, so distance is negative and no move
            // happens.
            if (jumpIndex < 0) jumpIndex = 0;
            if (jumpIndex >= length) jumpIndex = length - 1;

            // The view is reset to its start first, so the move below is measured from the top or
            // left edge.
            grid.Reposition();
            scroll.ResetPosition();
            firstTime = true;

            float distance;
            float outerDistance;

            if (delegation.movement == UIScrollView.Movement.Vertical)
            {
                distance = 0;
                if (jumpOffsetFlag)
                {
                    distance = jumpOffset - scroll.transform.localPosition.y;
                }
                else
                {
                    distance = jumpIndex * delegation.cellHeight;
                }

                // The move is capped at the end of the content. Example: cellHeight 100, length
                // 20, height 300 gives a cap of 1700, so a jump to index 18 (1800) stops with the
                // last item at the bottom.
                outerDistance = delegation.cellHeight * length - delegation.height;
                if (outerDistance > 0 && distance >= 0)
                {
                    if (distance > outerDistance) distance = outerDistance;
                    this.scroll.MoveRelative(new Vector3(0, distance, 0));
                }
            }
            else
            {
                distance = 0;
                if (jumpOffsetFlag)
                {
                    distance = jumpOffset + scroll.transform.localPosition.x;
                }
                else
                {
                    distance = jumpIndex * delegation.cellWidth;
                }

                outerDistance = delegation.cellWidth * length - delegation.width;
                if (outerDistance > 0 && distance >= 0)
                {
                    if (distance > outerDistance) distance = outerDistance;
                    this.scroll.MoveRelative(new Vector3(-distance, 0, 0));
                }
            }

            WrapContent();
        }
        // The flag is cleared even when CacheScrollView fails, so a failed jump is not retried
        // every frame.
        jumpFlag = false;
    }

    /// <summary>
    /// 循环列表核心
    /// </summary>
    protected void WrapContent()
    {
        // halfSize is half the pool's span and extents the whole span. With itemSize 100 and 5
        // items, an item more than 250 from the viewport centre jumps 500 to the other end.
        float halfSize = itemSize * children.Count * 0.5f;

        // Calculate the bounds of the visible area (panel)
        Vector3[] panelCorners = panel.worldCorners;
        // Panel corners are turned into grid-local space so they compare directly with the items'
        // local positions.
        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = panelCorners[i];
            v = trans.InverseTransformPoint(v);
            panelCorners[i] = v;
        }

        // Corner 0 is bottom-left and corner 2 top-right, so their midpoint is the viewport
        // centre.
        Vector3 center = Vector3.Lerp(panelCorners[0], panelCorners[2], 0.5f);
        bool allWithinRange = true;

        float extents = halfSize * 2f;
        if (horizontal)
        {
            // The culling band is the viewport widened by one item on each side.
            float insideEdge = panelCorners[0].x - itemSize;
            float outsideEdge = panelCorners[2].x + itemSize;

            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform t = children[i];
                float distance = t.localPosition.x - center.x;

                if (distance < -halfSize)
                {
                    Vector3 pos = t.localPosition;
                    // A while loop covers large jumps in one pass, moving an item several spans at
                    // once if needed.
                    while (distance < -halfSize)
                    {
                        pos.x = pos.x + extents;
                        distance = pos.x - center.x;
                    }
                    int realIndex = Mathf.RoundToInt(pos.x / itemSize);
                    // A move is kept only if the new index is inside the data, or if length is 0,
                    // which means no limit. Otherwise the item stays in place and allWithinRange
                    // turns false.
                    if (length <= 0 || (realIndex >= 0 && realIndex < length))
                    {
                        t.localPosition = pos;
                        if (!firstTime) UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > halfSize)
                {
                    Vector3 pos = t.localPosition;
                    while (distance > halfSize)
                    {
                        pos.x = pos.x - extents;
                        distance = pos.x - center.x;
                    }
                    int realIndex = Mathf.RoundToInt(pos.x / itemSize);
                    if (length <= 0 || (realIndex >= 0 && realIndex < length))
                    {
                        t.localPosition = pos;
                        if (!firstTime) UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }

                // On the first pass after setup every item is filled once; later passes fill only
                // the items they move.
                if (firstTime) UpdateItem(t, i);

                if (cullContent)
                {
                    // An item being pressed is left active or inactive as it is, so a touch that
                    // started on it keeps its object.
                    distance += panel.clipOffset.x - trans.localPosition.x;
                    if (UICamera.IsPressed(t.gameObject) == false)
                        NGUITools.SetActive(t.gameObject, (distance > insideEdge && distance < outsideEdge), false);
                }
            }
        }
        else
        {
            float insideEdge = panelCorners[0].y - itemSize;
            float outsideEdge = panelCorners[2].y + itemSize;
            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform t = children[i];
                float distance = t.localPosition.y - center.y;

                if (distance < -halfSize)
                {
                    Vector3 pos = t.localPosition;
                    while (distance < -halfSize)
                    {
                        // Example, vertical with 5 items of 100: an item at y -500 is 400 below a
                        // centre at y -100, so it moves up 500 to y 0 and shows index 0.
                        pos.y = pos.y + extents;
                        distance = pos.y - center.y;
                    }
                    // Vertical indexes are negated because slots run down into negative y.
                    int realIndex = -Mathf.RoundToInt(pos.y / itemSize);
                    if (length <= 0 || (realIndex >= 0 && realIndex < length))
                    {
                        t.localPosition = pos;
                        if (!firstTime) UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > halfSize)
                {
                    Vector3 pos = t.localPosition;
                    while (distance > halfSize)
                    {
                        pos.y = pos.y - extents;
                        distance = pos.y - center.y;
                    }
                    int realIndex = -Mathf.RoundToInt(pos.y / itemSize);
                    if (length <= 0 || (realIndex >= 0 && realIndex < length))
                    {
                        t.localPosition = pos;
                        if (!firstTime) UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }

                if (firstTime) UpdateItem(t, i);

                if (cullContent)
                {
                    distance += panel.clipOffset.y - trans.localPosition.y;
                    if (UICamera.IsPressed(t.gameObject) == false)
                        NGUITools.SetActive(t.gameObject, (distance > insideEdge && distance < outsideEdge), false);
                }
            }
            // Scroll limits are enforced only when some vertical item could not wrap, that is near
            // the ends of the data.
            this.scroll.restrictWithinPanel = !allWithinRange;
        }

        // Cleared after the whole pass, so every item got its first update.
        if (firstTime) firstTime = false;
    }

    /// <summary>
    /// UpdateItem
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    protected virtual void UpdateItem(Transform item, int index)
    {
        if (delegation.onUpdateItem != null)
        {
            // The data index is read from the item's position, as in Refresh; the index argument
            // is only the item's slot in children.
            int realIndex = scroll.movement == UIScrollView.Movement.Vertical ? -Mathf.RoundToInt(item.localPosition.y / itemSize) : Mathf.RoundToInt(item.localPosition.x / itemSize);
            delegation.onUpdateItem(item.gameObject, realIndex);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="lth"></param>
    private void Initialize(GameObject origin, int lth)
    {
        if(origin==null)
        {
            DebugUtil.Log("CircleListView.Initialize:The original go is null.");
            return;
        }

        if (lth < 0)
        {
            DebugUtil.Log("CircleListView.Initialize:The item count is invalid.");
            return;
        }

        this.length = lth;
        this.cullContent = delegation.cullContent;

        // The panel is sized to the configured viewport, and the grid's cells to the configured
        // cell size.
        panel.SetRect(0, 0, delegation.width, delegation.height);

        grid.cellWidth = delegation.cellWidth;
        grid.cellHeight = delegation.cellHeight;

        int num = 0;
        // The config's movement is copied onto the scroll view, so it decides the axis from now
        // on.
        scroll.movement = delegation.movement;
        if (delegation.movement == UIScrollView.Movement.Vertical)
        {
            grid.arrangement = UIGrid.Arrangement.Vertical;
            // itemSize is truncated to whole units: a cellHeight of 100.5 gives 100, and all slot
            // and index maths uses that value.
            this.itemSize = (int)delegation.cellHeight;

            num = (int)Math.Floor(delegation.height / delegation.cellHeight) + 2;
        }
        else
        {
            grid.arrangement = UIGrid.Arrangement.Horizontal;
            this.itemSize = (int)delegation.cellWidth;

            num = (int)Math.Floor(delegation.width / delegation.cellWidth) + 2;
        }

        // The pool never has more items than the data; for a length of 0 it ends up empty.
        if (num > length) num = length;

        if (trans.childCount > num)
        {
            List<Transform> list = new List<Transform>();
            int i = num;
            for (; i < trans.childCount; i++)
            {
                list.Add(trans.GetChild(i));
            }
            for (i = 0; i < list.Count; ++i)
            {
                list[i].parent = null;
                if (delegation.onRemoveItem != null) delegation.onRemoveItem(list[i].gameObject);
                GameUITools.Destroy(list[i].gameObject);
            }
        }
        else if (trans.childCount < num)
        {
            for (int i = trans.childCount; i < num; ++i)
            {
                GameObject go = GameUITools.AddNewChild(grid.gameObject, origin);
                go.SetActive(true);

                BoxCollider boder = NGUITools.AddMissingComponent<BoxCollider>(go);
                boder.size = new Vector3(delegation.cellWidth, delegation.cellHeight, 0f);

                UIDragScrollView drag = NGUITools.AddMissingComponent<UIDragScrollView>(go);

                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget == null)
                {
                    widget = go.AddComponent<UIWidget>();
                    widget.SetRect(0, 0, delegation.cellWidth, delegation.cellHeight);
                }

                go.name = origin.name + i;
                if (delegation.onInitItem != null) delegation.onInitItem(go);
            }
        }

        this.grid.Reposition();
        this.scroll.ResetPosition();
        // Captured after the reset, so scroll bar values start from zero at the list's start.
        originalScrollPosition = this.scroll.transform.localPosition;
        this.firstTime = true;
    }

    /// <summary>
    /// 获取原物体(TEST)
    /// </summary>
    /// <returns></returns>
    private GameObject TestGetItem()
    {
        return transform.Find("Item").gameObject;
    }

    /// <summary>
    /// 获取项数(TEST)
    /// </summary>
    /// <returns></returns>
    private int TestGetItemCount()
    {
        return 7;
    }

    /// <summary>
    /// 初始化单元(TEST)
    /// </summary>
    /// <param name="go"></param>
    private void TestInitItem(GameObject go)
    {
    }

    /// <summary>
    /// 单元更新(TEST)
    /// </summary>
    /// <param name="go"></param>
    /// <param name="realIndex"></param>
    private void TestInitializeItem(GameObject go, int realIndex)
    {
        // Writes the item's data index into the first label found on the item or its children, and
        // logs it.
        UILabel sp = go.GetComponentInChildren<UILabel>();
        if (sp != null)
        {
            sp.text = "" + realIndex;
            DebugUtil.Log(realIndex);
        }
    }

    #endregion

    //=====================================================================//
    //                              PRIVATE                                //
    //=====================================================================//
    #region PRIVATE

    public static CircleListView Create(GameObject parent, CircleListViewDelegate cfg)
    {
        GameObject root;
        // A template called "scrollView" is copied under the parent, and the config is stored
        // before Start runs Rebuild.
        root = SystemController.commonView.Find("scrollView");
        CircleListView script = GameUITools.AddNewChild<CircleListView>(parent, root);
        script.InitDelegate(cfg);
        return script;
    }

    private CircleListView() { }

    /// <summary>
    /// Holds the view's config; it is null until InitDelegate, and while it is null CacheScrollView
    /// fails.
    /// </summary>
    private CircleListViewDelegate delegation;

    private UIScrollView scroll;
    private UIScrollBar scrollBar;
    private UIGrid grid;
    /// <summary>
    /// Transform of the grid; all pooled items are its children.
    /// </summary>
    private Transform trans;
    private UIPanel panel;

    Transform scrollTrans;
    Bounds _bounds;

    Bounds bounds
    {
        get
        {
            // Each read recomputes the bounds of every widget under this object, relative to this
            // object.
            scrollTrans = transform;
            _bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollTrans, scrollTrans);
            return _bounds;
        }
    }

    /// <summary>
    /// Cell size along the scroll axis in whole units, set by Initialize; used for slot positions
    /// and index maths.
    /// </summary>
    private int itemSize = 100;//列表的尺寸
    /// <summary>
    /// Pooled items in slot order, read by the wrapping and refresh loops.
    /// </summary>
    private List<Transform> children = new List<Transform>();//孩子列表

    private System.Action _ppdateFinishaction;

    private bool cullContent = true;//是否裁剪不可见单元
    /// <summary>
    /// Number of data entries; 0 lets WrapContent move items to any index.
    /// </summary>
    private int length = 0;//数据长度

    private float scrollBarOriginSize = 0.3f;//滚动条原始size
    private bool isScrollBarSizeChange = false;//是否允许滚动条size变化
    private bool horizontal = false;
    /// <summary>
    /// While true, the next WrapContent pass updates every item.
    /// </summary>
    private bool firstTime = true;
    private bool jumpFlag = false;
    private bool jumpOffsetFlag = false;
    private int jumpIndex = 0;
    private float jumpOffset = 0;

    /// <summary>
    /// Set once content has been torn down, so ClearContent is skipped until Clear resets it.
    /// </summary>
    private bool isClear = false;

    #endregion
}

/// <summary>
/// 循环列表组件代理
/// </summary>
public class CircleListViewDelegate
{
    /// <summary>
    /// Returns the template item that Initialize copies to fill the pool.
    /// </summary>
    public delegate GameObject GetOriginalItem();//获取原物体限定
    /// <summary>
    /// Returns the number of data entries; a negative count makes Initialize log and stop.
    /// </summary>
    public delegate int GetItemCount();//获取物体数限定
    /// <summary>
    /// Called with an item object and the data index it should now show.
    /// </summary>
    public delegate void OnUpdateItem(GameObject go, int realIndex);
    public delegate void OnInitItem(GameObject go);
    public delegate void OnRemoveItem(GameObject go);
    public delegate void OnRefreshItem(GameObject go, int realIndex);
    public delegate void OnClipMove(UIPanel panel);

    public GetOriginalItem getOriginalItem = null;
    public GetItemCount getItemCount = null;
    public OnUpdateItem onUpdateItem = null;//更新item
    public OnInitItem onInitItem = null;//初始化单元
    public OnRemoveItem onRemoveItem = null;//移除单元
    public OnClipMove onClipMove = null;//滚动回调

    /// <summary>
    /// Viewport size; divided by the cell size it sets the pool count. Movement must be Horizontal
    /// or Vertical, or CacheScrollView rejects the view.
    /// </summary>
    public float width = 300;
    public float height = 300;
    public float cellWidth = 100;
    public float cellHeight = 100;
    public UIScrollView.Movement movement = UIScrollView.Movement.Vertical;
    public bool cullContent = true;
}
