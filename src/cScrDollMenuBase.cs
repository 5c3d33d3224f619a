/*
 * Shared base for the doll menu scenes: it holds the panel paths that subclasses fill in, plus
 * helpers that put a doll's parameters, feeling level, name and event skills into UI objects. It
 * also fills a cached scroll list and builds part, material and panel objects. The menu doll
 * setters first recompute the doll's ParamInfo and then pass its values on to display setters.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScrDollMenuBase : cScene
{
	protected string mDollParamObjectPath;
	protected string mDollLevelObjectPath;
	protected string mDollNameObjectPath = string.Empty;
	protected string mBaseDollObjectPath;
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}
		
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	/// <summary>
	/// Shows the base doll count as two digits after the multiplication sign, capped at 99, so 5
	/// becomes ×05 and 150 becomes ×99. Does nothing if the label is missing.
	/// </summary>
	protected void SetBaseDollCount()
	{
		UILabel label = FindUILabel(mBaseDollObjectPath);
		if (label == null)
		{
			return;
		}
		
		int num = cUserDataManager.GetManager().GetBaseDoll();
		if (num >= 100)
		{
			num = 99;
		}
		
		label.text = string.Format("×{0:00}", num);
	}
	
	/// <summary>
	/// Holds the scroll view found by the first GetScrollInfoView call; later calls return it and
	/// ignore their path until ClearScrollInfoView resets it.
	/// </summary>
	private cScrollInfoView mScrollInfoView;
	
	protected void DeleteScrollButtonAll()
	{
		cScrollInfoView view = GetScrollInfoView();
		if (view == null)
		{
			return;
		}
		
		view.DeleteScrollObjectAll();
	}

	protected void SetSingleScrollButton(GameObject obj, string path = "")
	{
		cScrollInfoView view = GetScrollInfoView(path);
		if (view == null)
		{
			return;
		}

		view.AddScrollObject(obj);
	}
	
	/// <summary>
	/// Replaces the list's contents rather than appending, unlike SetSingleScrollButton.
	/// </summary>
	protected void SetScrollButton(List<GameObject> objList, string path = "")
	{
		cScrollInfoView view = GetScrollInfoView(path);
		if (view == null)
		{
			return;
		}
		
		view.DeleteScrollObjectAll();
		
		foreach(GameObject obj in objList)
		{
			view.AddScrollObject(obj);
		}
	}
    
    //====================================================パーツ（服、武器など）==============================================

    //パーツのボタン生成
	public GameObject CreateButtonObject(cPartsInfo info, cDressInfoViewSimple.ButtonType buttonType = cDressInfoViewSimple.ButtonType.Normal, System.Action normalEvent = null, System.Action equipEvent = null, System.Action tryonEvent = null, System.Action selectEvent = null, int nMode = 0)
	{
		// Returns null for a null info or when the creator makes no object. Callbacks are attached
		// only when given, while the button type and mode are set whenever the button view is
		// found.
		if (info == null)
		{
			return null;
		}
		
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject obj = creator.CreateButtonSimple(info);
		if (obj == null)
		{
			return null;
		}
		
		cDressInfoButtonView view = obj.GetComponentInChildren<cDressInfoButtonView>();
		if (view != null)
		{
			if (normalEvent != null)
			{
				view.SetButtonNormalEvent(normalEvent);
			}
			
			if (equipEvent != null)
			{
				view.SetButtonEquipEvent(equipEvent);
			}
			
			if (tryonEvent != null)
			{
				view.SetButtonTryOnEvent(tryonEvent);
			}
			
			if(selectEvent != null)
			{
				view.SetButtonSelectEvent(selectEvent);
			}

            view.SetButtonType(buttonType);

			view.SetMode(nMode);
		}
		
		return obj;
	}

	//作りが違うんで、素材用のボタンも作る
	public GameObject CreateButtonObject(cMaterialInfo info, cMaterialInfoViewSimple.ButtonType buttonType = cMaterialInfoViewSimple.ButtonType.Normal, System.Action normalEvent = null, System.Action selectEvent = null)
	{
		// Same flow for materials, with no try-on, equip or mode settings.
		if (info == null)
		{
			return null;
		}
		
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject obj = creator.CreateButtonSimple(info);
		if (obj == null)
		{
			return null;
		}
		
        cMaterialInfoViewSimple view = obj.GetComponentInChildren<cMaterialInfoViewSimple>();
		if (view != null)
		{
			if (normalEvent != null)
			{
                view.SetButtonNormalEvent(normalEvent);
			}
			
			if(selectEvent != null)
			{
				view.SetButtonSelectEvent(selectEvent);
			}

            view.SetButtonType(buttonType);
        }
		
		return obj;
	}

    //パネル作る
	public GameObject CreatePanelObject(cMaterialInfo info, bool bActive)
	{
        if(info == null)
        {
            return null;
        }

		cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();
		GameObject obj = creator.CreatePanelSimple(info, null, bActive);
		return obj;
	}
	
	protected void ClearScrollInfoView()
	{
		mScrollInfoView = null;
    }
	
	/// <summary>
	/// Searches in this order: the cached view, then a cScrollInfoView under the root plus path,
	/// then a new one added to the first UIScrollView found there. For example, a first call with
	/// path /list caches that list, and a later call with /other still gets /list.
	/// </summary>
	protected cScrollInfoView GetScrollInfoView(string path = "")
	{
		if (mScrollInfoView != null)
		{
			return mScrollInfoView;
		}
		
		GameObject obj = FindUIObject(mGUIObjectNames[0] + path);
		if (obj == null)
		{
			return null;
		}
		
		mScrollInfoView = obj.GetComponentInChildren<cScrollInfoView>();
		if(mScrollInfoView != null)
		{
			return mScrollInfoView;
		}
		
		UIScrollView scrollView = obj.GetComponentInChildren<UIScrollView>();
		if (scrollView == null)
		{
			return null;
		}
		
		mScrollInfoView = scrollView.gameObject.AddComponent<cScrollInfoView>();
		return mScrollInfoView;
	}
	
	protected void SetMainDollParameter(string paramPath, string feelingPath, string namePath)
	{
		cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
		SetMenuDollParameter(paramPath, feelingPath, namePath, mainDoll);
	}

	/// <summary>
	/// Recomputes ParamInfo before its values, feeling level and doll id reach the UI.
	/// </summary>
	protected void SetMenuDollParameter(string paramPath, string feelingPath, string namePath, cMenuDoll doll)
	{
		doll.ParamInfo.CalcParameters();
		SetDollParameters(paramPath, doll.ParamInfo);
		SetDollFeelingLevel(feelingPath, doll.ParamInfo.LevelInfo);
		SetDollName(namePath, doll.GetDollID());
	}

	/// <summary>
	/// Fills from the initial parameters for dollId rather than from a menu doll, and also shows
	/// combat power.
	/// </summary>
	protected void SetInitDollParameter(string path, string dollId)
	{
		cMenuDollParameterInfo info = cDollUtl.GetInitDollParamInfo(dollId);
		SetDollParameters(path, info);
		SetDollCombatPower(path, info);
	}
	
	protected void SetAlternationDollParameter(string path, cMenuDollParameterInfo paramInfo)
	{
		SetDollParameters(path, paramInfo);
		SetDollCombatPower(path, paramInfo);
	}

	protected void SetMainDollParameterRank(string paramPath, string feelingPath, string namePath)
	{
		cMenuDoll mainDoll = cMenuDollManager.GetManager().GetMainDoll();
		SetMenuDollParameterRank(paramPath, feelingPath, namePath, mainDoll);
	}
	
	/// <summary>
	/// Differs from SetMenuDollParameter only in calling SetDollParameterRanks in place of
	/// SetDollParameters.
	/// </summary>
	protected void SetMenuDollParameterRank(string paramPath, string feelingPath, string namePath, cMenuDoll doll)
	{
		doll.ParamInfo.CalcParameters();
		SetDollParameterRanks(paramPath, doll.ParamInfo);
		SetDollFeelingLevel(feelingPath, doll.ParamInfo.LevelInfo);
		SetDollName(namePath, doll.GetDollID());
	}

	/// <summary>
	/// Tallies the main doll's equipment skills, passing the optional support0 part to Tally, and
	/// shows the result.
	/// </summary>
	protected void SetMainDollEventSkill(string path, cPartsInfo support0 = null)
	{
		cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
		cMenuDollEquipInfo list = doll.ParamInfo.ParamEquips;
		cSkillActualData_EVT_Tally tally = list.Tally(support0);
		SetEventSkill(path, tally);
	}
	
	/// <summary>
	/// Logs an error when the object exists but lacks the event skill window view; a missing object
	/// returns silently.
	/// </summary>
	protected void SetEventSkill(string path, cSkillActualData_EVT_Tally tally0)
	{
		GameObject skillObj = FindUIObject(mGUIObjectNames[0] + path);
		if (skillObj == null)
		{
			return;
		}
		cEventSkillWindowInfoView skillView = cUtl.GetComponent<cEventSkillWindowInfoView>(skillObj);
		if (skillView != null)
		{
			skillView.SetInfo(tally0, 3);
		}else
		{
			Debug.LogError("no-infos.");
		}
	}
}
