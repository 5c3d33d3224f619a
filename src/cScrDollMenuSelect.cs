/*
 * Runs the doll menu select scene: it binds the details button, shows the main doll's parameters
 * and combat power, and sets up the build-up and evolution buttons in the grid. It opens the
 * first-visit tutorial until that is marked ended. Each handler only changes to another Doll group
 * scene.
 */
using UnityEngine;

public class cScrDollMenuSelect : cScrDollMenuBase
{
	/// <summary>
	/// Each pair is bound in SceneStartNortifyMessage and names a method of this class.
	/// </summary>
	private cButtonEvent[] mButtonList = new cButtonEvent[] 
	{
		new cButtonEvent("cmn_button08(details)", "OpenDollDetail"),
	};
	
	private void Awake()
	{
		// Only the parameter path is set here; the level and name paths keep their base-class
		// values.
		mDollParamObjectPath = mGUIObjectNames[0] + "/line01/Anchor(right)/right_slide/Sprite (cmn_bg09)/status";
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		foreach(cButtonEvent info in mButtonList)
		{
			cButtonUtl.AddButtonEvent(
				info.buttonName,
				this,
				info.methodName);
		}
		
		InitStatus();
		
		InitButton();
		
		if (SysDataManager.Get<SystemData.CommData>().tutorial.firstDollMenu.Val != SystemData.Comm.TutorialInfo.eOpen.End.ToString())
		{
			cTutorial.Instance.FirstOpenTutorial("firstDollMenu");
		}
	}
	
	private void InitStatus()
	{
		SetMainDollParameter(mDollParamObjectPath, mDollLevelObjectPath, mDollNameObjectPath);
		SetDollCombatPower(mDollParamObjectPath, cMenuDollManager.GetManager().GetMainDoll().ParamInfo);
	}
	
	/// <summary>
	/// Unlike the maintenance scene, children are counted by index whether active or not: the first
	/// two are activated and bound, and the rest are hidden. For example, with three children,
	/// child 0 gets DollBuildUp, child 1 DollEvolution, and child 2 is hidden.
	/// </summary>
	private void InitButton()
	{
		GameObject obj = FindUIObject(mGUIObjectNames[0]);
		if (obj == null)
		{
			return;
		}
		
		UIGrid grid = obj.GetComponentInChildren<UIGrid>();
		if (grid == null)
		{
			return;
		}
		
		cScene.ButtonInfo[] info = 
		{
			new ButtonInfo("DollBuildUp", "ドール強化"),
			new ButtonInfo("DollEvolution", "ドール進化"),
		};
		
		int actualChildNum = grid.transform.childCount;
		int actualObjNum = info.Length;
		
		for (int i=0; i<actualChildNum; i++)
		{
			Transform child = grid.transform.GetChild(i);
			
			if (i < actualObjNum)
			{
				child.gameObject.SetActive(true);
				UIButton[] buttons = child.GetComponentsInChildren<UIButton>();
				
				cScene.ButtonInfo setInfo = info[i];
				foreach(UIButton button in buttons)
				{
					cButtonUtl.AddButtonEvent(
						button.gameObject,
						this, setInfo.methodName);

					// 進化ボタンはレシピがあるかチェックする。
					if (setInfo.methodName == "DollEvolution")
					{
						CheckHaveEvolveRecipe(button);
					}
				}
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	// 進化ボタンはレシピがあるかチェックする。
	private void CheckHaveEvolveRecipe(UIButton button)
	{
		// Looks up an evolve recipe for the main doll's DollId, converted to a string for
		// FindRecipeAtBaseDoll.
		cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
		GameSys.Data.IDB.Impl.MstDollEvolveRecipeList recipelist = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_ev_recipe] as GameSys.Data.IDB.Impl.MstDollEvolveRecipeList;

		GameSys.Data.IDB.Impl.MstDollEvolveRecipe data = recipelist.FindRecipeAtBaseDoll(doll.ParamInfo.DollId.ToString());
		if (data == null)
		{
		}
	}

	
	private void DollBuildUp()
	{
		// ドール強化
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "BuildUp");
	}
	
	private void DollEvolution()
	{
		// ドール進化
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "Evolution");
	}

	private void OpenDollDetail()
	{
		// ドール詳細
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DollDetail");
	}
}
