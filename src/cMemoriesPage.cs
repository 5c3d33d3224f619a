/*
 * Shows one album page for a doll. With a doll present, it turns on the status panel, the skill
 * list header and the doll window, and fills them from the doll's parameter info. With no doll,
 * only the placeholder object is shown. The page number is stored on every SetInfo call so the
 * containing list can read it back through PageNo.
 */
using UnityEngine;

public class cMemoriesPage : MonoBehaviour
{
	[SerializeField]
	cStatusPanelView m_StatusPanelView;
	[SerializeField]
	cMemoriesSkillList m_SkillList;
	[SerializeField]
	GameObject	m_SkillListTop;
	[SerializeField]
	cDollWindowInfoView	m_DollWindow;
	[SerializeField]
	GameObject  m_NoneInfomation;

	int m_page_no;
	public int PageNo{
		get {
			return m_page_no;
		}
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A null ParamInfo leaves the shown objects on but unfilled. The status panel gets the same
    /// cStatusInfo as both arguments. Combat power is computed from the total parameters and cast
    /// to uint for the doll window.
    /// </summary>
    public void SetInfo(cMenuDoll doll,int page_no,bool select_flag, UIScrollView horizonalScrollView=null )
    {
    	bool is_visible = (doll!=null)?true:false;
    	m_page_no = page_no;

    	if(m_StatusPanelView != null){
    		m_StatusPanelView.gameObject.SetActive(is_visible);
    	}
    	if(m_SkillListTop != null){
    		m_SkillListTop.SetActive(is_visible);
    	}
    	if(m_DollWindow != null){
    		m_DollWindow.gameObject.SetActive(is_visible);
    	}
    	if(m_NoneInfomation != null){
    		m_NoneInfomation.SetActive(!is_visible);
    	}

    	if(is_visible){
	    	cMenuDollParameterInfo info = doll.ParamInfo;
	    	if(info != null){
	    		if(m_StatusPanelView != null){
		    		cStatusInfo status_info = new cStatusInfo(info.TotalParam);
		    		m_StatusPanelView.SetStatus(status_info,status_info);
		    	}
		    	if(m_SkillList != null){
		    		// Only inherited skills are passed; the first skill set is given as null.
		    		m_SkillList.SetInfo(null,info.InheritSkillList,horizonalScrollView);
		    	}
		    	if(m_DollWindow != null){
		    		uint total_power = (uint)cDollUtl.GetCombatPower(doll.ParamInfo.TotalParam); 
			    	m_DollWindow.SetInfo(info.DollId,info.UniqueId,total_power,eIconSize.IconTall3,select_flag);
			    }
	    	}
  		}
    }
}
