/*
 * Material absorption screen, showing a base dress button and routing to the material select and
 * result scenes. At start it builds a button for a fixed parts id, swaps it in for the first child
 * of the select panel, and binds each configured button entry to a method by name under
 * mRootObjectName. Tapping the base button opens the material select scene, and Decide changes to
 * the result scene. The ending overrides only log and do not call base.
 */
using UnityEngine;

public class cScrMaterialAbsorption : cScene {

	public cButtonEvent[] mMaterialAbsorptionButtonList;
	private string mRootObjectName = "Doll/absorption01/Anchor(center)/right_slide/";
	private string mBaseDressObjectName = "Sprite (cmn_bg07)01/select_panel02";

	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);
		Init();
		foreach(cButtonEvent buttonEvent in mMaterialAbsorptionButtonList) {
			// Handlers are looked up by name, so each methodName must match a method on this class
			// such as Decide.
			cButtonUtl.AddButtonEvent(mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName);
		}
	}

	public override
	void
		ListenSceneEndingWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneBootPhaseWaitMessage - MaterialAbsorption");
	}

	public override
	void
		ListenSceneShutdownWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneShutdownWaitMessage - MaterialAbsorption");
	}

	public override
	void
		SceneEndNortifyMessage(
			IWaitListener listener
		)
	{
		Debug.Log("SceneEndNortifyMessage - MaterialAbsorption");
	}

	private
	void
		Init()
	{
		cPartsInfo baseItemInfo = new cPartsInfo("H00101");
		ReplaceBaseButtonObject(baseItemInfo);
	}

	private
	void
		ReplaceBaseButtonObject(
			cPartsInfo	info
		)
	{
		if(info == null) {
			return;
		}
		
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject newObj = creator.CreateButton(info, null);
		ReplaceBaseButtonObject(newObj);
	}

	private
	void
		ReplaceBaseButtonObject(
			GameObject	newObj
		)
	{
		if(newObj == null) {
			return;
		}
		
		GameObject parentObj = FindUIObject(mRootObjectName + mBaseDressObjectName);
		// The panel must already have a child; the first child is the one replaced by the new
		// button.
		Transform oldObj = parentObj.transform.GetChild(0);
		cGameObjectUtl.ReplaceObject(oldObj, newObj.transform);
		// Only the base button opens the material select scene.
		cButtonUtl.AddButtonEvent(newObj, this, "OpenMaterialSelect");
	}

	/*
		決定ボタンが押された処理
	*/
	private
	void
		Decide()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "MaterialAbsorptionResult");
	}

	/*
		素材選択画面を開く
	*/
	private
	void
		OpenMaterialSelect()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "MaterialAbsorptionSelect");
	}
}
