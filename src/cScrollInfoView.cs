
/*
 * Manages the children of an NGUI grid or table inside a clipped scroll panel. On first use it
 * finds the layout component, records the spacing, items per line and panel clip, and keeps its
 * own ordered list of item objects. Adding and sorting give each item a four-digit index prefix
 * and a computed local position. Adds, sorts and single deletes only raise a flag, and Update then
 * runs the grid's or table's own Reposition once in a later frame. Cleared items can be parked in
 * a queue for reuse, and an optional per-frame check shows only items whose height lies between
 * two bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Common;

public class cScrollInfoView : MonoBehaviour 
{
    /// <summary>
    /// Optional grid set in the inspector; when empty, setup searches for a child named "UIGrid"
    /// and then for any UIGrid under this object.
    /// </summary>
    [SerializeField]
    protected UIGrid CurrentGrid = null;
        
    public enum eScrollType
    {
        Vertical = 0,
        Horizontal,        
    }
    
    /// <summary>
    /// Set during setup: the view object is always this object, and the grid object is whichever
    /// UIGrid or UITable was found, so it stays null when neither exists.
    /// </summary>
    protected GameObject mGuiScrollViewObject = null;
    protected GameObject mGuiScrollGridObject = null;

    /// <summary>
    /// Captured once by SetScrollObject so that InitScrollViewPosion can put the panel back where
    /// it started.
    /// </summary>
    private Vector3                 mScrollBasePosition   = new Vector3();
    private Vector2                 mScrollBaseCenter     = new Vector2();
    private Vector3                 mObjectBasePosition   = Vector3.zero;
    private Vector3                 mObjectBaseScale      = Vector3.one;
    private Quaternion              mObjectBaseRotation   = Quaternion.identity;
    private Vector2                 mScrollBaseOffset     = new Vector2();

	/// <summary>
	/// Cell spacing per axis; mScrollObjectMaxLine is the number of cells per row (vertical) or per
	/// column (horizontal) and is forced to at least 1.
	/// </summary>
	private Vector2                 mScrollObjectDistans  = new Vector2();
    private int                     mScrollObjectMaxLine  = 1;
    /// <summary>
    /// Item order in this list is the index used by GetScrollObject, DeleteScrollObject(int) and
    /// the name prefixes.
    /// </summary>
    private List<GameObject>        mScrollObjectList     = new List<GameObject>();
    private eScrollType             mScrollType           = eScrollType.Vertical;
    /// <summary>
    /// Items parked by DeleteScrollObjectAll(true), handed out again first-in first-out by
    /// DequeueScrollCacheObject.
    /// </summary>
    private Queue<GameObject>       mScrollCacheObjectQueue = new Queue<GameObject>();
    /// <summary>
    /// Cell step along the scroll axis (cell height when vertical, width when horizontal) and the
    /// clip length on that same axis.
    /// </summary>
    private float                   mScrollDistance       = 0f;
    private float                   mScrollSize           = 0f;
    /// <summary>
    /// Raised by RePosition and consumed by Update, so several changes in one frame cause a single
    /// layout pass.
    /// </summary>
    private bool                    mbReposition          = false;
    /// <summary>
    /// Guards Awake, which GetGuiScrollGridObject may also call early; setup therefore runs at most
    /// once per component.
    /// </summary>
    private bool                    mbAwake               = false;

    protected virtual void Awake()
    {
        if(mbAwake) 
            return;

        mbAwake = true;
        
        // Setup fills the grid object and spacing first; the item list is then rebuilt here from
        // the grid's direct children in their transform order.
        SetScrollInfoView();

        if(mGuiScrollGridObject != null)
        {
            int childCount = mGuiScrollGridObject.transform.childCount;
            
            mScrollObjectList.Clear();
            mScrollCacheObjectQueue.Clear();

            for(int i = 0; i < childCount; i++)
            {
                Transform  tf = mGuiScrollGridObject.transform.GetChild(i);        
                mScrollObjectList.Add(tf.gameObject);
            }
        }
        // Items already under the grid at startup are not repositioned.
        mbReposition = false;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        // With the check enabled, visibility is recomputed every frame from the current scroll
        // position, before any pending reposition is applied.
        if(m_visible_check)
        {
            UpdateVisibleCheck(m_visible_positions[0], m_visible_positions[1]);
        }

        if (!mbReposition)
            return;

        mbReposition = false;
        RePositionExe();
    }

    private void UpdateScrollObjects()
    {
        float scrollPos = 0f;
        
        if(GetScrollType() == eScrollType.Horizontal)
        {
            Vector3 pos = this.transform.localPosition;
            scrollPos = pos.x;
        }
        else
        {
            scrollPos = this.transform.localPosition.y;
        }
        
        int min = ((int)(scrollPos/mScrollDistance) - 3) * mScrollObjectMaxLine;
        int max = ((int)((scrollPos+mScrollSize)/mScrollDistance) + 3) * mScrollObjectMaxLine + 1;

        SetScrollActiveAll(min, max);
    }

    private bool m_visible_check = false;
    private float[] m_visible_positions = new float[2];

    /// <summary>
    /// An item is shown when its height plus this object's height lies strictly between bottom and
    /// top. For example, with top 100, bottom -300 and this object at y 50, an item at y -100 gives
    /// -50 and is shown, while one at y -400 gives -350 and is hidden. The first item also stays on
    /// whenever it is below top, and the last item whenever it is above bottom. Unlike
    /// SetScrollActive, this toggles the list objects themselves.
    /// </summary>
    private void UpdateVisibleCheck(float top, float bottom)
    {
        Vector3 local = this.transform.localPosition;

        int i = 0;
        int max = mScrollObjectList.Count;

        foreach(GameObject obj in mScrollObjectList)
        {
            Vector3 v = obj.transform.localPosition;
            float v0 = v.y + local.y;
            bool active = v0 < top && v0 > bottom;

            if((v0 < top && i == 0) || (v0 > bottom && i == max - 1)) active = true;

            obj.SetActive(active);
            i ++;
        }
    }
    
    private void SetScrollActiveAll(int min, int max)
    {
        // Bounds are clamped to the list, and an index i is switched on when min <= i <= max.
        min = Mathf.Max(min, 0);
        max = Mathf.Min(max, this.GetScrollObjectCount());
       
        int cnt = GetScrollObjectCount();
        GameObject scroll = null;
        for(int i = 0; i < cnt; i++)
        {
            scroll = GetScrollObject(i);
            
            if(i < min || i > max)
            {
                SetScrollActive(scroll, false);
            }
            else
            {
                SetScrollActive(scroll, true);
            }
        }
    }

    /// <summary>
    /// Toggles only the direct children, so the item object itself keeps its active state.
    /// </summary>
    private void SetScrollActive(GameObject obj, bool bActive)
    {
        if(obj == null) return;
        
        int cCnt = obj.transform.childCount;
        for(int i = 0; i < cCnt; i++)
        {
            Transform cTf = obj.transform.GetChild(i);
            if(cTf == null) continue;

            cTf.gameObject.SetActive(bActive);
        }
    }
    
    public eScrollType GetScrollType()
    {
        return mScrollType;
    }

    /// <summary>
    /// Runs setup on demand when the grid is not known yet; after setup has run once, this returns
    /// null for every later call if no grid or table was found.
    /// </summary>
    private GameObject GetGuiScrollGridObject()
    {
        if(mGuiScrollGridObject == null)
        {
            Awake();
        }
        return mGuiScrollGridObject;
    }

    private void SetScrollInfoView()
    {
        mGuiScrollViewObject = this.gameObject;
        
        // The scroll type must be known before the spacing is stored, because
        // SetScrollObjectDistans picks the axis from it; a UIGrid wins, and a UITable is only
        // looked for when no grid was found.
        SetScrollType();
        bool bRst = SetScrollInfoViewUIGrid();
        if(!bRst) 
        {
            SetScrollInfoViewUITable();
        }
        SetScrollObject();
    }

    private bool SetScrollInfoViewUIGrid()
    {
        bool bRst       = false;
        int maxPerLine  = 1;
        Vector2 distans = new Vector2(1f, 1f);
        UIGrid uiGrid   = CurrentGrid;

        if(uiGrid == null)
        {
            Transform tf = transform.Find("UIGrid");
            
            if(tf == null)
            {
                // GetComponentInChildren also checks this object itself before its descendants.
                uiGrid = this.gameObject.GetComponentInChildren<UIGrid>();
            }    
            else
            {
                uiGrid = tf.gameObject.GetComponent<UIGrid>();
            }
        }

        if(uiGrid != null) 
        {
            bRst = true;
            
            // Sorting is forced on, so the grid lays its children out by name, which the
            // four-digit prefixes from SettingObject keep in index order.
            uiGrid.sorted     = true;            
            mGuiScrollGridObject = uiGrid.gameObject;

            // The count comes from the item list, not from the grid's child count, so this loop
            // adds as many children as the list already holds.
            int childCount = GetScrollObjectCount();
            Transform childTf = null;
            for(int i = 0; i < childCount; i++)
            {
                childTf = mGuiScrollGridObject.transform.GetChild(i);
                if(childTf == null) continue;
                
                mScrollObjectList.Add(childTf.gameObject);
            }
            
            // A maxPerLine of 0 (no limit) is stored as 1 so the divisions in GetObjectPosition
            // never use zero.
            maxPerLine = uiGrid.maxPerLine == 0 ? 1 : uiGrid.maxPerLine;
            distans.x = uiGrid.cellWidth;
            distans.y = uiGrid.cellHeight;            
        }
        // Both values are stored even when no grid was found, as 1 and (1,1); the table lookup
        // then overwrites them.
        SetMaxLine   (maxPerLine);
        SetScrollObjectDistans(distans);

        return bRst;
    }

    private bool SetScrollInfoViewUITable()
    {
        bool bRst       = false;
        int maxPerLine  = 1;
        Vector2 distans = new Vector2(1f, 1f);
        
        UITable uiTable = null;
        
        // The table is looked up under the same child name "UIGrid" that the grid lookup uses.
        Transform tf = transform.Find("UIGrid");
            
        if(tf == null)
        {
            uiTable = this.gameObject.GetComponentInChildren<UITable>();
        }    
        else
        {
            uiTable = tf.gameObject.GetComponent<UITable>();
        }

        if(uiTable != null) 
        {
            bRst = true;
            
            mGuiScrollGridObject = uiTable.gameObject;

            int childCount = GetScrollObjectCount();
            Transform childTf = null;
            for(int i = 0; i < childCount; i++)
            {
                childTf = mGuiScrollGridObject.transform.GetChild(i);
                if(childTf == null) continue;
                
                mScrollObjectList.Add(childTf.gameObject);
            }
            
            // Spacing comes from the widget on the last child visited plus the table padding; for
            // example, a 200x80 widget with padding (4,6) gives (204,86). When the loop visits no
            // child, it stays (1,1).
            maxPerLine = uiTable.columns == 0 ? 1 : uiTable.columns;
            if(childTf != null)
            {
                UIWidget widget = childTf.GetComponent<UIWidget>();
                if(widget != null)
                {
                    distans.x = widget.width + uiTable.padding.x;
                    distans.y = widget.height + uiTable.padding.y;                                           
                }
            }
        }
        SetMaxLine      (maxPerLine);
        SetScrollObjectDistans(distans);

        return bRst;
    }

    private void SetScrollType()
    {
        mScrollType = eScrollType.Vertical;
        
        UIScrollView ui = this.gameObject.GetComponentInChildren<UIScrollView>();
        if(ui == null) return;
        // Only Movement.Vertical maps to Vertical; any other movement value counts as horizontal.
        mScrollType = ui.movement == UIScrollView.Movement.Vertical ? eScrollType.Vertical : eScrollType.Horizontal;
    }

    private void SetScrollObject()
    {
        if(mGuiScrollViewObject == null) return;

        mObjectBasePosition = new Vector3(0f, 0f, 0f);
        mObjectBaseScale    = new Vector3(1f, 1f, 1f);
        mObjectBaseRotation = Quaternion.Euler(0f, 0f, 0f);

        mScrollBasePosition = mGuiScrollViewObject.transform.localPosition;
        UIPanel uiPanel = mGuiScrollViewObject.GetComponent<UIPanel>();
        if(uiPanel != null)
        {
            // NGUI clipRange holds the clip centre in x,y and the clip size in z,w; the centre and
            // offset are kept for InitScrollViewPosion.
            mScrollBaseCenter.x  = uiPanel.clipRange.x;
            mScrollBaseCenter.y  = uiPanel.clipRange.y;
            mScrollBaseOffset    = uiPanel.clipOffset;
        }
        
        if(uiPanel != null)
        {
            // The visible length is the clip height for vertical scrolling and the clip width
            // otherwise.
            mScrollSize = GetScrollType() != eScrollType.Horizontal ? uiPanel.clipRange.w : uiPanel.clipRange.z;
        }
    }

	private void SetScrollObjectDistans(Vector2 vec2)
	{
        mScrollObjectDistans = vec2;
        mScrollDistance      = GetScrollType() != eScrollType.Horizontal ? mScrollObjectDistans.y : mScrollObjectDistans.x;
	}

    private Vector2 GetScrollObjectDistans()
    {
        return mScrollObjectDistans;
    }

	private void SetMaxLine(int line)
	{
		mScrollObjectMaxLine = line;
	}

	/// <summary>
	/// Returns (clip width, clip height), or (0,0) when there is no view object or it has no
	/// UIPanel.
	/// </summary>
	public Vector2 GetClipSize()
	{
        Vector2 retVec = new Vector2(0f, 0f);
        
        if(mGuiScrollViewObject == null)
        {
            return retVec;
        }

        UIPanel uiPanel = mGuiScrollViewObject.GetComponent<UIPanel>();
        if(uiPanel == null)
        {
            return retVec;
        }
        
        Vector4 vec4 = uiPanel.clipRange;
        retVec.x = vec4.z;
        retVec.y = uiPanel.clipRange.w;
        return retVec;
    }

    /// <summary>
    /// Here x holds the row and y the column. Vertical with 3 per line, spacing (100,50) and index
    /// 7 gives row 2, column 1 and position (100,-100). Horizontal fills columns top to bottom
    /// instead: index 7 gives row 1, column 2 and position (200,-50).
    /// </summary>
    private Vector3 GetObjectPosition(int num)
    {
        int x;
        int y;

        if(GetScrollType() == eScrollType.Horizontal)
        {
            x = num % mScrollObjectMaxLine;
            y = num / mScrollObjectMaxLine;
        }
        else
        {
            x = num / mScrollObjectMaxLine;
            y = num % mScrollObjectMaxLine;
        }

        Vector3 vec = mObjectBasePosition;

        Vector2 distans = this.GetScrollObjectDistans();
        vec.x += distans.x * y;
        vec.y -= distans.y * x;

        return vec;
    }

    public virtual void AddScrollObject(GameObject obj, bool bReposition = true)
    {
        if(obj == null) return;

        // The new item takes the next free index, so the third item named "Item" becomes
        // "0002Item" at the position of index 2.
        obj.transform.parent           = GetGuiScrollGridObject().transform;
        int no = GetScrollObjectCount();
        SettingObject(obj, no);
        mScrollObjectList.Add(obj);
        if(bReposition) RePosition();
    }

    public void SortScrollObject()
    {
        // Numbering here starts at 1, whereas AddScrollObject numbers the first item 0.
        int no = 1;

        foreach(GameObject obj in mScrollObjectList)
        {
            obj.name.Remove(0, 4);
            SettingObject(obj, no);
            no++;
        }
        RePosition();  
    }

    /// <summary>
    /// Rotation and scale are reset to identity and one before the position and name prefix are
    /// set.
    /// </summary>
    private void SettingObject(GameObject obj, int no)
    {
        obj.transform.localRotation = mObjectBaseRotation;
        obj.transform.localScale    = mObjectBaseScale;

        obj.transform.localPosition = GetObjectPosition(no);
        obj.name = string.Format("{0:D4}", no) + obj.name;
    }

    public virtual void DeleteScrollObject(int num)
    {
        // Indexes at or past the end of the list yield null and nothing happens.
        GameObject obj = this.GetScrollObject(num);
        if(obj == null) return;

        if(mScrollObjectList.Remove(obj))
        {
            // Unparenting first takes the item out of the grid at once, because Destroy only takes
            // effect at the end of the frame, before the deferred reposition could otherwise still
            // see it.
            obj.transform.parent = null;
            Destroy(obj);
            RePosition();
        }
    }

    public virtual void DeleteScrollObject(GameObject obj)
    {
        if(obj == null) return;
        
        if(mScrollObjectList.Remove(obj))
        {
            obj.transform.parent = null;
            Destroy(obj);
            RePosition();
        }
    }

    // cItemButtonInfoView を持っていれば削除可能 
    public virtual void DeleteScrollObject(cItemInfo info)
    {
        if(info == null) return;

        // Only items carrying a cItemButtonInfoView take part, matched by slot number.
        foreach(GameObject obj in mScrollObjectList)
        {
            cItemButtonInfoView ibutton = obj.GetComponent<cItemButtonInfoView>();
            if(ibutton == null) continue;

            cItemInfo stInfo = ibutton.GetInfo();

            if(stInfo == null) continue;
            if(stInfo.SlotNo != info.SlotNo) continue;

            if(mScrollObjectList.Remove(obj))
            {
                obj.transform.parent = null;
                Destroy(obj);
                RePosition();
            }
            // The loop must stop after the first match, because removing from the list it is
            // iterating would fail on the next step.
            break;
        }
    }

    public virtual void DeleteScrollObjectAll(bool cache = false)
    {
        GameObject obj = this.GetGuiScrollGridObject();
        if(obj == null) return;

        int cnt = GetScrollObjectCount();
        for(int i = 0; i < cnt; i++)
        {
            GameObject scroll = GetScrollObject(i);
            if(scroll == null) continue;

            scroll.gameObject.SetActive(false);

            if(cache)
            {
                // Cached items are moved out of the grid and under this object, already inactive,
                // until DequeueScrollCacheObject takes them.
                scroll.transform.parent = this.transform;
                mScrollCacheObjectQueue.Enqueue(scroll);
            }
            else
            {
                Destroy(scroll);
            }
        }

        mScrollObjectList.Clear();
        
        // Whatever is still parented under the grid is then unparented. No reposition is requested
        // here.
        obj.transform.DetachChildren();
    }

    public void InactiveScrollObjectAll()
    {
        GameObject obj = this.GetGuiScrollGridObject();
        if(obj == null) return;

        // Walks the grid's children by index up to the list count and switches off the item
        // objects themselves.
        int cnt = GetScrollObjectCount();
        for(int i = 0; i < cnt; i++)
        {
            Transform objTf = obj.transform.GetChild(i);
            if(objTf == null) continue;

            objTf.gameObject.SetActive(false);
        }
    }

    public void ReplaceButton(int num, Transform newTrans)
    {
        if(!IsScrollObjectRange(num)) return;

        GameObject obj = GetScrollObject(num);
        if(obj == null) return;

        // The index is appended to the end of the new object's name, unlike SettingObject, which
        // prepends it.
        newTrans.name = newTrans.name + string.Format("{0:D4}", num);
        cGameObjectUtl.ReplaceObject(obj.transform, newTrans);
    }

    private int CompareByOrder(GameObject a, GameObject b)
    {
        if(a == null) return 0;
        if(b == null) return 0;
        return string.Compare(a.name, b.name);
    }

    public void RePosition()
    {
        mbReposition = true;
    }

    /// <summary>
    /// A UIGrid on the grid object is preferred; a UITable is repositioned only when no grid is
    /// there.
    /// </summary>
    public void RePositionExe()
    {
        bool bRst = RepositionUIGrid();
        if(!bRst)
        {
            RepositionUITable();
        }
    }

    // シンプルなリポジション
    private bool RepositionCustom(bool bHideInactive, bool bSort = false)
    {      
        int cnt = GetScrollObjectCount();
        int svCnt = 0;

        for(int i = 0; i < cnt; i++)
        {
            GameObject obj = mScrollObjectList[i];
            if(obj == null) continue;

            if(bHideInactive)
            {
                // 非表示はスキップ
                if(!obj.activeSelf) continue;
            }
            
            obj.transform.localPosition = GetObjectPosition(svCnt);            
            svCnt++;
        }

        return true;
    }

    private bool RepositionUIGrid()
    {
        GameObject obj = this.GetGuiScrollGridObject();
        if(obj == null) return false;

        UIGrid tmp_grid = obj.GetComponent<UIGrid>();
        if(tmp_grid != null)
        {
            tmp_grid.Reposition();
            return true;
        }
        return false;
    }

    private bool RepositionUITable()
    {
        GameObject obj = this.GetGuiScrollGridObject();
        if(obj == null) return false;

        UITable tmp_grid = obj.GetComponent<UITable>();
        if(tmp_grid != null)
        {
            tmp_grid.Reposition();
            return true;
        }
        return false;
    }

    public void InitScrollViewPosion()
    {
        if(mGuiScrollViewObject == null) return;
        
        UIPanel uiPanel = mGuiScrollViewObject.GetComponent<UIPanel>();            
        if(uiPanel == null) return;

        // Restores the position, clip centre and clip offset captured by SetScrollObject, while
        // keeping the current clip size.
        Vector3 posVec = mScrollBasePosition;
        Vector4 clipVec = uiPanel.clipRange;
        clipVec.x          = mScrollBaseCenter.x;
        clipVec.y          = mScrollBaseCenter.y;
        mGuiScrollViewObject.transform.localPosition = posVec;
        uiPanel.clipRange  = clipVec;
        uiPanel.clipOffset = mScrollBaseOffset;

        // 座標初期化用にパネルにスプリングが追加されるのでここで削除
        SpringPanel springPanel = mGuiScrollViewObject.GetComponent<SpringPanel>();            
        if(springPanel == null) return;
        Destroy(springPanel);
    }
   

    public void SetScrollViewButtonEvent(GameObject obj, MonoBehaviour target, string methodName)
    {
        cButtonUtl.AddButtonEvent(obj, target, methodName);
    }

    /// <summary>
    /// The index is a child index of the grid transform, not an index into the item list; the first
    /// UIButton found under that child gets the handler.
    /// </summary>
    public void SetScrollViewButtonEvent(int num, MonoBehaviour target, string methodName)
    {
        GameObject gridObj = this.GetGuiScrollGridObject();
        Transform gridTf = gridObj.transform.GetChild(num);
        if(gridTf == null) return;

        UIButton button = gridTf.GetComponentInChildren<UIButton>();
        if(button == null) return;

        SetScrollViewButtonEvent(button.gameObject, target, methodName);
    }
    
    public List<GameObject> GetScrollObjectAll()
    {
        // Returns the internal list itself, so changes made by the caller change this view's
        // items.
        return mScrollObjectList;
    }

    public GameObject GetScrollObject(int num)
    {
        if(mScrollObjectList == null) return null;
        if(mScrollObjectList.Count <= num) return null;
        return mScrollObjectList[num];
    }

    public virtual int GetScrollObjectCount()
    {
        if(mScrollObjectList == null) return 0;
        return mScrollObjectList.Count;
    }

    public GameObject DequeueScrollCacheObject()
    {
        if(mScrollCacheObjectQueue != null && mScrollCacheObjectQueue.Count > 0)
        {
            GameObject obj = mScrollCacheObjectQueue.Dequeue();
            if(obj != null)
            {
                // The item comes back detached from this object and still inactive, or null when
                // the queue is empty.
                obj.transform.parent = null;
            }
            return obj;
        }
        return null;
    }

    private bool IsScrollObjectRange(int num)
    {
        if(num < 0) return false;
        int cnt = this.GetScrollObjectCount();
        if(num >= cnt) return false;
        return true;
    }
    
    /// <summary>
    /// Only the vertical scroll bar of a UIScrollView on this object is shown or hidden.
    /// </summary>
    public void SetVisibleScrollBar(bool bVisible)
    {
        UIScrollView tmp_scrollView;
        tmp_scrollView = GetComponent<UIScrollView>();

        if (tmp_scrollView == null)
            return;

        UIProgressBar scrollBar;
        scrollBar = tmp_scrollView.verticalScrollBar;

        if (scrollBar == null)
            return;

        scrollBar.gameObject.SetActive(bVisible);
    }

    // スクロールに表示されているアイテムを一括操作
    public void ExecuteAction<T>(Func<GameObject, bool> predicate, Action<T> action) where T : Component
    {
        // The filtered components are copied into a new list before the action runs. An item
        // without a T component passes null to the action.
        mScrollObjectList
            .Where(predicate)
            .Select(v => v.GetComponent<T>())
            .ToList()
            .ForEach(action);
    }

    public void SetVisibleCheck(float top, float bottom)
    {
        // Turning the check on also stops the grid from hiding and sorting children, so items
        // switched off by the check keep their layout slots.
        if(m_visible_positions == null || m_visible_positions.Length != 2) return;

        m_visible_positions[0] = top;
        m_visible_positions[1] = bottom;
        m_visible_check        = true;

        GameObject obj = this.GetGuiScrollGridObject();
        if(obj != null) 
        {
            UIGrid grid = obj.GetComponent<UIGrid>();
            if(grid != null) 
            {
                grid.hideInactive = false;
                grid.sorted       = false;
            }
        }

        UIScrollView scroll = GetComponent<UIScrollView>();
        if(scroll != null) 
        {
        }
    }

    /// <summary>
    /// Restores the grid's hideInactive and sorted flags and stops the per-frame check; items it
    /// switched off stay as they are.
    /// </summary>
    public void ResetVisibleCheck()
    { 
        GameObject obj = this.GetGuiScrollGridObject();
        if(obj != null) 
        {
            UIGrid grid = obj.GetComponent<UIGrid>();
            if(grid != null) 
            {
                grid.hideInactive = true;
                grid.sorted       = true;
            }
        }

        UIScrollView scroll = GetComponent<UIScrollView>();
        if(scroll != null) 
        {
        }

        m_visible_check        = false;
    }
}
