/*
 * Fills a vertical list with the passive skills a doll holds, building one button per frame in a
 * coroutine. SetInfo derives the list from the two skill sets, stops any build still running and
 * starts a new one. A running build therefore never keeps adding buttons after a newer call has
 * cleared the list. When a horizontal scroll view is given, each button gets a two-direction drag
 * handler so it can move either that view or this list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EvviNix.Game.Const;

using Skill;

public class cMemoriesSkillList : cScrollInfoView
{
	public GameObject m_no_skill_list;
	public UIPanel m_CurrentPanel;

    /// <summary>
    /// Handle of the running build, kept so the next SetInfo can stop it before starting over.
    /// </summary>
    Coroutine m_Coroutine;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetInfo(Dictionary<string, cSkillKey> awake_skill_list, Dictionary<string, cSkillKey>inherit_skill_list, UIScrollView horizonalScrollView = null)
    {
        List<cSkillData> skill_data = MakePossessionSkillDataList(awake_skill_list, inherit_skill_list);

        if (m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
        }
        m_Coroutine = StartCoroutine(co_SetInfo(skill_data,horizonalScrollView));

    }

    /// <summary>
    /// Clears all scroll objects and waits a frame. Each skill then reuses a cached object when one
    /// is available and is added to the list, with a yield after each button. After the sixth
    /// button and again at the end, the view and its scrollbar are reset to the start. The
    /// placeholder stays hidden during the build and appears at the end only if no button was
    /// added.
    /// </summary>
    IEnumerator co_SetInfo(List<cSkillData> skill_list, UIScrollView horizonalScrollView)
    {
    	bool skill_set = false;
    	UIScrollView view = this.GetComponent<UIScrollView>();

        if(m_no_skill_list != null){
            m_no_skill_list.SetActive(false);
        }
        DeleteScrollObjectAll(true);

        yield return null;

        if(skill_list != null){
        	int idx = 0;
	        foreach(cSkillData skill in skill_list){
	        	GameObject obj = DequeueScrollCacheObject();
				obj = CreateSkillButton(skill,obj);

				if (obj != null)
	            {
					cMemoriesSkillButton info_view = obj.GetComponent<cMemoriesSkillButton>();
		            if(info_view != null){
                        info_view.SetInfo((target) =>{
                        },(target) =>{
                        },m_CurrentPanel);
		            }
		            if(horizonalScrollView != null){
			            // The default drag component is disabled before Destroy, because Unity
			            // removes the component only at the end of the frame. It is replaced by
			            // UIDragScrollViewMulti pointing at both views.
			            UIDragScrollView baseDragScrollView = obj.GetComponent<UIDragScrollView>();
			            if (baseDragScrollView != null)
			            {
			                baseDragScrollView.enabled = false;
			                GameObject.Destroy(baseDragScrollView);
			            }
			            UIDragScrollViewMulti dragScrollView = obj.GetComponent<UIDragScrollViewMulti>();
			            if (dragScrollView == null)
			            {
			                dragScrollView = obj.AddComponent<UIDragScrollViewMulti>();

			            }
			            dragScrollView.dragMargin = 0;
			            dragScrollView.horizonalDraggablePanel = horizonalScrollView;
			            dragScrollView.verticalDraggablePanel = this.mGuiScrollViewObject.GetComponent<UIScrollView>();

						UIGrid grid = this.mGuiScrollGridObject.GetComponent<UIGrid>();
						BoxCollider collider = obj.GetComponent<BoxCollider>();
						// The collider is two units smaller than a grid cell in each direction, so
						// 200 by 100 cells give 198 by 98.
						collider.size = new Vector3(grid.cellWidth-2, grid.cellHeight-2, 1);

			        }

		            AddScrollObject(obj, true);
                    obj.SetActive(true);

		            skill_set = true;
		            idx++;
                    if(idx==6&&view!=null)
                    {
		                UIProgressBar bar = view.verticalScrollBar;
		                view.ResetPosition();
						if(bar!=null)
						{
			                bar.value = 0;
						}
                    }
		            yield return null;
	            }
	        }
    	}
    	if(view!=null)
    	{
	        UIProgressBar bar = view.verticalScrollBar;
	        view.ResetPosition();
			if(bar!=null)
			{
	        	bar.value = 0;
			}
		}
        if(m_no_skill_list != null){
            m_no_skill_list.SetActive(!skill_set);
        }
        yield return null;
	}

    /// <summary>
    /// Keeps only skills whose data loads and whose type is Passive, in the order of the possession
    /// list. Skills that fail to load are dropped without notice.
    /// </summary>
    private List<cSkillData> MakePossessionSkillDataList(Dictionary<string, cSkillKey> awake_skill_list, Dictionary<string, cSkillKey>inherit_skill_list)
    {
        List<cSkillData> skills = new List<cSkillData>();

        PossessionSkillList possessions = cCustomSkillUtl.GetPossessionSkillList(awake_skill_list, inherit_skill_list);

        foreach (PossessionSkill p in possessions)
        {
           	cSkillData skill_data = cDataContainerUtl.LoadData<cSkillData>(p.Id, p.Level);
            if (skill_data != null && skill_data.SkillType.Equals(eSkillType.Passive))
            {
                skills.Add(skill_data);
            }

		}
		return skills;
    }

    /// <summary>
    /// Builds a skill button through the panel creator, reusing cache_obj when one is passed, and
    /// resets its local transform. Returns null when there is no creator.
    /// </summary>
    private GameObject CreateSkillButton(cSkillData skill, GameObject cache_obj)
    {
        cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();
        if (creator != null)
        {
            GameObject obj = creator.CreateSkillPanelButton(skill, null, cache_obj);
            if (obj != null)
            {
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            return obj;
        }
        return null;
    }
}
