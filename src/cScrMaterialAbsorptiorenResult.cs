/*
 * Result screen for material absorption. At start it builds a button for a fixed parts id, puts it
 * in place of the first child of "DressPanel", and binds each configured button entry to a method
 * by name under mRootObjectName. Decide changes back to the absorption scene. Only
 * SceneStartNortifyMessage calls base; the other lifecycle overrides only log.
 */
using UnityEngine;

public class cScrMaterialAbsorptiorenResult : cScene {

	// ボタン.
	public cButtonEvent[]	mMaterialAbsorptionButtonList;
	// ルートオブジェクト名.
	public string			mRootObjectName;

	/*
		シーンを実際に起動するフェーズで呼ばれる
	*/
	public override
	void
		ListenSceneBootPhaseWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneBootPhaseWaitMessage - MaterialAbsorptionResult");
	}

	/*
		シーンのスタート処理の直前で呼ばれる
	*/
	public override
	void
		ListenSceneStartingWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneStartingWaitMessage - MaterialAbsorptionResult");
	}

	/*
		シーンがスタートし、スタートアニメーションも完了した時
	*/
	public override
	void
		SceneStartNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneStartNortifyMessage(listener);
		Init();
		// Each methodName must name a method on this class, for example Decide.
		foreach(cButtonEvent buttonEvent in mMaterialAbsorptionButtonList) {
			cButtonUtl.AddButtonEvent(mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName);
		}
	}

	/*
		シーンの最後の更新が終了して、終了処理の直前
	*/
	public override
	void
		ListenSceneEndingWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneBootPhaseWaitMessage - MaterialAbsorptionResult");
	}

	/*
		シーンが終了してスクリーン上から消えるフェーズで呼び出される
	*/
	public override
	void
		ListenSceneShutdownWaitMessage(
			IWaitListener listener
		)
	{
		Debug.Log("ListenSceneShutdownWaitMessage - MaterialAbsorptionResult");
	}

	/*
		リソースの破棄が終了して、シーンのエンドアニメーションが完了した時
	*/
	public override
	void
		SceneEndNortifyMessage(
			IWaitListener listener
		)
	{
		Debug.Log("SceneEndNortifyMessage - MaterialAbsorptionResult");
	}

	/*
		初期化
	*/
	private
	void
		Init()
	{
		cPartsInfo baseItemInfo = new cPartsInfo("H00101");
		ReplaceBaseButtonObject(baseItemInfo);
	}

	/*
		ベースボタンの交換
	*/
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

	/*
		ベースボタンの交換
	*/
	private
	void
		ReplaceBaseButtonObject(
			GameObject	newObj
		)
	{
		if(newObj == null) {
			return;
		}
		
		// GameObject.Find searches the whole scene by name and finds only active objects, so
		// "DressPanel" must be active at this point.
		GameObject parentObj = GameObject.Find("DressPanel");
		Transform oldObj = parentObj.transform.GetChild(0);
		// Unlike the absorption screen, no tap event is bound to the new button here.
		cGameObjectUtl.ReplaceObject(oldObj, newObj.transform);
	}

	/*
		決定ボタンが押された処理
	*/
	private
	void
		Decide()
	{
		// Returns to the absorption scene through ChangeScene rather than ending this one.
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "MaterialAbsorption");
	}
}
