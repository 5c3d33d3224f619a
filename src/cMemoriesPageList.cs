/*
 * Runs a three-panel carousel of pages over a wrap-around doll list. On init the grid gets three
 * page objects for the left, center and right slots. A page change shifts the scroll view by one
 * slide and moves the panel from the far side to the opposite end with new content. SetInfo drives
 * this: MoveScrollView picks the direction, SettingGridPage moves and refills the panels, and the
 * centering component is pointed at the new middle. The public GetPageNo reads the page back from
 * the scroll position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cMemoriesPageList : MonoBehaviour
{
	enum enmPos{
		Left,
		Center,
		Right
	}

	[SerializeField]
    UIGrid m_CurrentGrid;

	[SerializeField]
	UIScrollView m_ScrollView;

	[SerializeField]
	GameObject m_Outline;
	[SerializeField]
	GameObject m_OutlineNone;

	/// <summary>
	/// Distance between neighbouring pages. It is used for the scroll step, for the panel shift,
	/// and for the thresholds in GetPageNo.
	/// </summary>
	readonly float m_slide_size = 720;

	/// <summary>
	/// When false, page 0 is left out of the wrap-around, so pages run from 1 to m_page_max-1.
	/// </summary>
	bool 	m_my_girl;
	/// <summary>
	/// The page shown after the last SetInfo call, compared with the new one to pick the scroll
	/// direction.
	/// </summary>
	int 	m_prev_page_no;
	int 	m_page_max;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetInfo(cMenuDoll[] dolls,int page_no,int page_max,int select_no,bool my_girl,bool init_flag )
    {
    	m_my_girl = my_girl;
    	m_page_max = page_max;

    	// Init rebuilds the three panels and sets the previous page equal to the new one. As a
    	// result, the first call produces no scroll and fills every slot in place.
    	if(init_flag){
            DeleteList();
            CreateList(3);

            m_prev_page_no = page_no;
        }

        UICenterOnChild center_child = null;
        Transform centered_transform = null;

        float vec_x;
        int dir = MoveScrollView(m_ScrollView,page_no,out vec_x);

        if (m_CurrentGrid != null)
        {
        	center_child = m_CurrentGrid.GetComponent<UICenterOnChild>();
        	if(dir == -1){
        		// Only the moved panel is refilled. The kept panels must therefore already show
        		// the neighbours of page_no, which holds when page_no is one step from the
        		// previous page in wrapped order.
        		centered_transform = SettingGridPage(dolls,m_CurrentGrid,vec_x,2,0,page_no,select_no);
        	}else if(dir == 1){
        		centered_transform = SettingGridPage(dolls,m_CurrentGrid,-vec_x,0,2,page_no,select_no);
        	}else if(init_flag){
        		int childCount = m_CurrentGrid.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Transform child = m_CurrentGrid.GetChild(i);
                    if(child != null){
			           	cMemoriesPage page = child.GetComponent<cMemoriesPage>();
						SettingPage(page,dolls,page_no,select_no,i);
                    }
                }
        	}
        }

        // onCenter is cleared during this CenterOn call and restored afterwards, so the
        // recentering done here does not run the registered callback.
        if(dir != 0 && center_child != null){
        	UICenterOnChild.OnCenterCallback callback = center_child.onCenter;
            center_child.onCenter = null;
            center_child.CenterOn(centered_transform);
            center_child.onCenter = callback;
        }

    	m_prev_page_no = page_no;
    }

    /// <summary>
    /// The kept panels shift by scroll_vec, and the panel at from moves twice that distance the
    /// other way to the opposite end. For example, dir 1 passes -720: panels 1 and 2 move left by
    /// 720 while panel 0 moves right by 1440, from the left slot to the right slot. The moved panel
    /// is refilled as slot to. children[to] is taken before sorting and is the new middle panel.
    /// </summary>
    Transform SettingGridPage(cMenuDoll[] dolls,UIGrid grid,float scroll_vec,int from,int to,int page_no,int select_no)
    {
    	Transform[] children = new Transform[m_CurrentGrid.transform.childCount];
    	Transform centered = null;

        if (grid == null && children == null)
        {
            return null;
        }
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = grid.GetChild(i);
            if (children[i] == null)
	        {
	            return null;
	        }
        }

        centered = children[to];
        for (int i = 0; i < children.Length; i++)
        {
        	if(i != from){
        		children[i].localPosition += new Vector3(scroll_vec,0,0);
        	}else{
        		children[i].localPosition += new Vector3(-scroll_vec*2,0,0);
	           	cMemoriesPage page = children[from].GetComponent<cMemoriesPage>();
				SettingPage(page,dolls,page_no,select_no,to);
        	}
        }

        // The children are sorted by x position and re-attached to the grid in that order after
        // the grid's cached child list is cleared.
        Array.Sort(children, delegate (Transform x, Transform y)
        {
            int ret = 0;
            if (x.localPosition.x < y.localPosition.x)
            {
                ret = -1;
            }
            else if (x.localPosition.x > y.localPosition.x)
            {
                ret = 1;
            }

            return ret;
        });

        List<Transform> list = grid.GetChildList();
        if(list != null){
        	list.Clear();
       	}

        foreach (Transform child in children)
        {
            child.parent = grid.transform;
        }
        return centered;
    }

    /// <summary>
    /// Maps the scroll view's x position to a slot. Above -360 gives slot 0, below -1080 gives slot
    /// 2, and anything else gives slot 1; for example, x = -700 gives slot 1. It returns that
    /// child's PageNo, or 0 when any piece is missing.
    /// </summary>
    public int GetPageNo()
    {
        if (m_ScrollView != null)
        {
            Vector3 pos = m_ScrollView.transform.localPosition;
            int page_dir = 1;
            if (pos.x > -(m_slide_size / 2))
            {
                page_dir = 0;
            }else if (pos.x < -(m_slide_size + (m_slide_size / 2)))
            {
                page_dir = 2;
            }

            if(m_CurrentGrid != null && page_dir < m_CurrentGrid.transform.childCount){
            	Transform child = m_CurrentGrid.transform.GetChild(page_dir);
            	if(child != null){
            		cMemoriesPage component = child.GetComponent<cMemoriesPage>();
            		if(component != null){
            			return component.PageNo;
            		}
            	}
            }
        }
        return 0;
    }

    /// <summary>
    /// Each new page is added to the grid with its local position, scale and rotation reset. The
    /// grid is repositioned once after all pages are added.
    /// </summary>
    void CreateList(int num)
    {
        cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();
        if (creator != null && m_CurrentGrid != null)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject obj = creator.CreateAlbumPagePanel();
                if (obj != null)
                {
                    cMemoriesPage page = obj.GetComponent<cMemoriesPage>();
                    if (page)
                    {
                        m_CurrentGrid.AddChild(page.transform);
                        page.transform.localPosition = Vector3.zero;
                        page.transform.localScale = Vector3.one;
                        page.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
            }
            m_CurrentGrid.Reposition();
        }
    }

    void DeleteList()
    {
        if (m_CurrentGrid != null)
        {
            List<Transform> list = m_CurrentGrid.GetChildList();
            if (list != null)
            {
                int childCount = list.Count;

                // Iterates backwards so that removing an entry does not shift the entries still to
                // be visited.
                for (int i = childCount - 1; i > -1; i--)
                {
                    Transform child = list[i];
                    if(child != null){
						m_CurrentGrid.RemoveChild(child);
				        child.parent = null;
			            TransformUtl.SetActive(child, false);
			            GameObject.Destroy(child.gameObject);
			            child = null;
				    }
                }
            }
        }
    }
    /// <summary>
    /// idx is the slot: 0 left, 1 center, 2 right. It is turned into a wrapped doll index, and that
    /// doll is shown, marked selected when the index equals select_no. An index outside dolls
    /// leaves the page unchanged. Only the center slot returns its transform.
    /// </summary>
    Transform SettingPage(cMemoriesPage page,cMenuDoll[] dolls,int page_no,int select_no,int idx)
    {
    	Transform centered_transform = null;
        if (page != null)
        {
        	enmPos[] order = new enmPos[]{
        		enmPos.Left,
        		enmPos.Center,
        		enmPos.Right
        	};

        	int page_idx = page_no;
        	if(order != null && idx > -1 && idx < order.Length){
        		page_idx = GetPageNo(page_no,order[idx]);
      		}

        	if(dolls != null && page_idx > -1 && page_idx < dolls.Length){
		        page.SetInfo(dolls[page_idx],page_idx,(page_idx==select_no),m_ScrollView);
			}
			if(idx == (int)enmPos.Center){
				centered_transform = page.transform;
			}
        }
        return centered_transform;
    }
    int MoveScrollView(UIScrollView view,int page_no,out float vec_x)
    {
    	int dir = 0;
        vec_x = 0;
        // The first two checks handle wrapping. With m_page_max 5, going from 0 to 4 gives -1 even
        // though 4 > 0, and going from 4 to 0 gives 1. Otherwise the sign of the difference
        // decides, and an equal page gives 0 with no movement.
        if (page_no == (m_page_max-1) && (m_prev_page_no < (m_page_max-2)))
        {
            dir = -1;
        }
        else if(m_prev_page_no == (m_page_max-1) && (page_no < (m_page_max-2)))
        {
            dir = 1;
        }
        else if (m_prev_page_no > page_no)
        {
            dir = -1;
        }
        else if (m_prev_page_no < page_no)
        {
            dir = 1;
        }

        if (dir != 0)
        {
            vec_x = m_slide_size;
            if (view != null)
            {
                view.MoveRelative(new Vector3(vec_x * dir, 0, 0));
            }
        }
    	return dir;
    }

    void SwitchScrollOutline(bool regist_flag)
    {
        if (m_Outline != null)
        {
            m_Outline.SetActive(regist_flag);
        }
        if (m_OutlineNone != null)
        {
            m_OutlineNone.SetActive(!regist_flag);

        }
    }

    /// <summary>
    /// Left subtracts one and Right adds one, wrapping over min..m_page_max-1. Take m_page_max 5
    /// with m_my_girl false: Left of 1 gives 0, which is below min 1, so the result is 4; Right of
    /// 4 gives 5, so the result is 1.
    /// </summary>
    int GetPageNo(int no,enmPos pos)
    {
    	int ret = no;

    	switch(pos){
    		case enmPos.Left:
    			ret--;
    			break;
    		case enmPos.Right:
    			ret++;
    			break;
    	}

    	int min = 0;
    	if(m_my_girl == false){
    		min = 1;
    	}
    	if(ret < min){
    		ret = m_page_max - 1;
    	}
    	if(ret >= m_page_max){
    		ret = min;
    	}
        return ret;
    }
}
