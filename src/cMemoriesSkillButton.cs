/*
 * Drives a skill button in the memories list. It turns a set of widgets on or off as the target
 * widget enters or leaves the visible area of a panel. On select or deselect it shows or hides a
 * cursor and passes the button object to the stored callbacks.
 */
using System;
using UnityEngine;

public class cMemoriesSkillButton : cSkillInfoView
{
	[SerializeField]
	GameObject	SelectCursor;
    [SerializeField]
    UIWidget	m_TargetWidget;
    [SerializeField]
    UIWidget[]	m_VisibleChangeList;

    Action<GameObject> m_select_callback;
    Action<GameObject> m_deselect_callback;
    UIPanel m_panel;

    bool m_visible_flag;
    bool m_force_check = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    	// Visibility is re-checked every frame, but the widgets are written only on a change or a
    	// forced check. This means the first frame after SetInfo always applies the current state.
    	// With no target widget, the widgets are treated as hidden.
    	if(m_panel != null){
    		bool visible = false;
    		if(m_TargetWidget != null){
    			visible = m_panel.IsVisible(m_TargetWidget);
    		}

    		if(m_visible_flag != visible || m_force_check == true){
    			if(m_VisibleChangeList != null){
    				foreach(UIWidget widget in m_VisibleChangeList){
		    			if(widget != null){
		    				widget.enabled = visible;
		    			}
		    		}
    			}
    			m_visible_flag = visible;
    			m_force_check = false;
    		}
    	}
    }

    /// <summary>
    /// Registers Select as the click handler and stores both callbacks and the panel. It then
    /// forces the next Update to apply visibility even if the flag did not change.
    /// </summary>
    public void SetInfo(Action<GameObject> select,Action<GameObject> deselect,UIPanel panel)
    {
    	cButtonUtl.AddButtonEvent(TargetButton,Select);
        cButtonUtl.ChangeButtonActive(TargetButton, false, true);

        m_select_callback = select;
        m_deselect_callback = deselect;
    	m_force_check = true;
    	m_panel = panel;
    }

    public void Select()
    {
        if(SelectCursor != null){
        	SelectCursor.SetActive(true);
        }
        if(m_select_callback != null){
            m_select_callback(TargetButton);
        }
    }

    public void Deselect()
    {
        if(SelectCursor != null){
        	SelectCursor.SetActive(false);
        }
        if(m_deselect_callback != null){
            m_deselect_callback(TargetButton);
        }
    }
}
