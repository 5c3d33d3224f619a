/*
 * Shows a window listing event skills taken from a tally handed in through the static Boot method.
 * Boot parks the tally in a static slot and starts the scene, and the boot phase moves it into the
 * instance. On start notify, the close button is bound, the grid and scroll view are emptied, and
 * one detail panel is created under the UITable grid for each non-null sorted entry. Update then
 * repositions the table on a doubling frame delay. Closing ends the scene, and the ending phase
 * deletes the grid's children.
 */
using UnityEngine;

public class cScrEventSkillList : cScene
{
    const string c_strUiRootPath = "Doll/dressup04/Anchor(center)/center_scale/cmn_window01";

    /// <summary>
    /// Appended to mGUIObjectNames[0] to build the button and scroll view paths; concatenation adds
    /// no separators, so the leading and trailing slashes are needed.
    /// </summary>
    protected string mRootObjectPath = "/Anchor(center)/center_scale/cmn_window01/";

    protected string mScrollObjectPath = "Scroll View";

    cButtonEvent[] mButtonList = new cButtonEvent[]{
		new cButtonEvent("close_window", "CloseWindow")
	};

    /// <summary>
    /// Hand-off slot between Boot and the boot phase, which copies it into m_tally and resets it to
    /// null so a later boot cannot pick up a stale tally.
    /// </summary>
    static protected cSkillActualData_EVT_Tally s_tally = null;
    protected cSkillActualData_EVT_Tally m_tally = null;

    GameObject m_uiGrid = null;
    /// <summary>
    /// Looks up the grid at c_strUiRootPath/Scroll View/UITable on first use and caches it; a null
    /// result is not cached, so the lookup is retried on the next access.
    /// </summary>
    GameObject UiGrid
    {
        get
        {
            if (m_uiGrid != null)
            {
				return m_uiGrid;
			}
            m_uiGrid = FindUIObject(c_strUiRootPath + "/" + mScrollObjectPath + "/UITable");
            return m_uiGrid;
        }
    }

    //スキルリストを空に戻す
    void ClearEventList()
    {
        GameObject gmoGrid = this.UiGrid;
        cGameObjectUtl.RemoveChildren(gmoGrid);
    }

    void Init0()
    {
        InitRoot(c_strUiRootPath);
        AddPanels();
    }

    void AddPanels()
    {
        var gmoGrid = this.UiGrid;
        var infoViewPanelCreator = cInfoViewPanelCreator.GetCreator();
        if ((gmoGrid == null) || (infoViewPanelCreator == null))
        {
            Debug.LogError("null");
            return;
        }

        // m_tally is the tally taken over in the boot phase, and panels are created in the order
        // of Sorted.
        var sorted = m_tally.Sorted;
        GameSys.Data.IDB.Impl.SkillActualData_EVT evt = null;
		var num = sorted.Length;
        for (int i = 0; i < num; ++i)
        {
            evt = sorted[i];
            if (evt == null)
            {
                Debug.LogError("evt0[" + i + "]:null");
                continue;
            }

            var info = new cEventSkillInfo(evt.ctg, evt.pnt);
            var panel = infoViewPanelCreator.CreateEventSkillPanelDetail(info, gmoGrid.transform);
            if (panel == null)
            {
                Debug.LogError("no-panel. i:" + i);
                continue;
            }

            Debug.Log("ctg:{0} pnt:{1}", evt.ctg, evt.pnt);

            // Gridの子として登録
            panel.transform.parent = gmoGrid.transform;
            // The index is zero-padded to five digits so panel names keep index order as text,
            // e.g. i=7 gives "_00007"; from 100000 up, PadLeft adds nothing.
            var num_strpad = ("" + i).PadLeft(5, '0');
            panel.name = panel.name + "_" + num_strpad;
		}

		//レポジションは即時ではないっぽ
		//NGUIの仕様で、正常に並び変えるには時間がかかるぽ？
		m_time = -3;
		// With m_time at -3, Update counts -2, -1, 0, 1 and repositions on its fourth call; the
		// delay then doubles to 10, so the next reposition comes 11 calls later.
		m_repositionTime = 5;
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // The tally must be taken here, before SceneStartNortifyMessage runs AddPanels, which
        // reads m_tally.
        m_tally = s_tally;
        s_tally = null;
    }
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        foreach (cButtonEvent evt in mButtonList)
        {
            // Binds each listed button, found under the root path, to the named method on this
            // scene; close_window calls CloseWindow.
            cButtonUtl.AddButtonEvent(this.GetRootObjectPath() + evt.buttonName, this, evt.methodName);
        }

        // Init clears the grid and scroll objects before Init0 adds panels, so a restart does not
        // stack new panels on old ones.
        Init();
        Init0();
    }

    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);

        // The ending phase deletes every child of the grid.
        End();
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);
    }

	string GetRootObjectPath()
    {
        return mGUIObjectNames[0] + mRootObjectPath;
    }

    cSkillScrollInfoView GetScrollInfoView()
    {
        GameObject go = FindUIObject(GetRootObjectPath() + mScrollObjectPath);
        return cNguiUtl.GetSkillScrollInfoView(go);
    }

    void Init()
    {
        var view = GetScrollInfoView();
        ClearEventList();
        view.DeleteScrollObjectAll(false);
    }

    void End()
    {
        RemoveAll();
    }

    void CloseWindow()
    {
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "DressSkillEventList", "OnEndScene", string.Empty, false);
    }

    void RemoveAll()
    {
        GameObject go = this.UiGrid;
        cScene.DeleteChildren(go);
    }

    int m_time = 0;
    int m_repositionTime = 5;
    /// <summary>
    /// m_time counts Update calls; each time it reaches 1 the table is repositioned and m_time is
    /// set to minus the doubled delay, giving waits of 11, 21, 41… calls; doubling stops once the
    /// delay reaches 1310720, the first value at or above 999999.
    /// </summary>
    public void Update()
    {
        base.SceneUpdate();

        m_time += 1;
        if (m_time == 1)
        {
            UITable component = this.UiGrid.GetComponent<UITable>();
            if (component != null)
            {
                component.Reposition();
            }
            else
            {
                Debug.LogError("no UITable.");
                m_time = -2;
            }

            if (m_repositionTime < 999999)
            {
                m_repositionTime *= 2;
            }
            m_time = -m_repositionTime;
        }
    }

    protected override void OnBackButton()
    {
        // Back does nothing while any TweenScale in the window is enabled; otherwise it plays the
        // sound of the first cButtonExpand whose situation is not Decide, then closes the window.
        if (this.m_state == eState.Main && m_root != null)
        {
            TweenScale[] components = m_root.GetComponentsInChildren<TweenScale>();
            if (components != null)
            {
                foreach (TweenScale com in components)
                {
                    if (com.enabled)
                    {
                        return;
                    }
                }
            }

            cButtonExpand[] buttons = m_root.GetComponentsInChildren<cButtonExpand>();
            if (buttons != null)
            {
                foreach (cButtonExpand but in buttons)
                {
                    if (but.Situation != SoundController.SfxSituation.Decide)
                    {
                        but.SendMessage("PlaySE");
                        break;
                    }
                }
            }

            this.SendMessage("CloseWindow");
        }
    }

    /// <summary>
    /// Must run before the scene's boot phase, because that phase moves s_tally into the instance.
    /// </summary>
    static public void Boot(cSkillActualData_EVT_Tally tally0)
    {
        s_tally = tally0;
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DressSkillEventList", "OnStartScene", "DressSkillEventList", false);
    }
}
