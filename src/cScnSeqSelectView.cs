/*
 * Shows the scenario's choice buttons and reports the chosen event id through a callback.
 * AddComponent attaches the view and stores the options and callback. When played, a coroutine
 * waits frame by frame until the event panel exists under the GUI root. It then creates one button
 * per option, stacked 140 units apart, and wires each to SelectButton. The step keeps running
 * until a button press sets mbSelect, and the buttons are destroyed along with the component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class cScnSeqSelectView : cScnSeqViewBase 
{
	//==============================================================================
	// 変数
	//==============================================================================

	private	zScn.oScnOption[]	mOptions		= null;

	private	Action<int>			mCallback		= null;

	private	bool				mbSelect		= false;

	private	List<GameObject>	mButtonObjList	= new List<GameObject>();

	//==============================================================================
	// 関数
	//==============================================================================

	//------------------------------------------------------------------------------
	// ・GameObjectにAddComopnentする
	//------------------------------------------------------------------------------
	public	static	cScnSeqSelectView	AddComponent(GameObject obj, zScn.oScnOption[] options, Action<int> callback)
	{
		cScnSeqSelectView	view	= null;
		view	= obj.AddComponent<cScnSeqSelectView>();
		view.SetInfo(options, callback);
		return	view;
	}
	//------------------------------------------------------------------------------
	// ・選択肢情報を指定する
	//------------------------------------------------------------------------------
	public	void	SetInfo(zScn.oScnOption[] options, Action<int> callback)
	{
		// A zero duration is passed because the step ends on a selection, not on time.
		this.SetInfo(0.0f);
		this.mOptions	= options;
		this.mCallback		= callback;
	}

	//##############################################################################
	// シナリオシーケンス処理
	//##############################################################################

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	protected	override	void	PlayProcess()
	{
		// コルーチンを開始する
		this.StartCoroutine(this.co_PlayProcess());
	}

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	private	IEnumerator	co_PlayProcess()
	{
		GameObject	uiRoot	= cSceneLoader.GetMan().GetGUIRoot();
		Transform	uiTrans	= uiRoot.transform.Find("Camera/Anchor/Panel/Event/event01");
		// Find returns null until the UI at that path exists, so this polls once per frame. It
		// never ends if the path never appears.
		while (uiTrans == null) {
			yield return null;
			uiTrans	= uiRoot.transform.Find("Camera/Anchor/Panel/Event/event01");
		}
		cInfoViewButtonCreator	creator	= cInfoViewButtonCreator.GetCreator();

		GameObject	obj				= null;
		this.mButtonObjList.Clear();
		for (int i = 0; i < this.mOptions.Length; i++) {
			obj				= creator.CreateScenarioSelectButton(this.mOptions[i], uiTrans);
			// Option i sits at y = i * 140, so the third option (i = 2) is at y = 280.
			obj.transform.localPosition	= new Vector3(0.0f, 0.0f + i * 140.0f, 0.0f);
			cButtonUtl.AddButtonEvent(obj, this, "SelectButton");

			this.mButtonObjList.Add(obj);
		}
	}

	//------------------------------------------------------------------------------
	// ・終了条件を指定する。
	//------------------------------------------------------------------------------
	protected	override	bool	IsPlayProcess()
	{
		// The base condition is not consulted; only a button press ends the step.
		return !this.mbSelect;
	}

	//------------------------------------------------------------------------------
	// ・選択ボタンが押された時の処理
	//------------------------------------------------------------------------------
	private	void	SelectButton()
	{
		// The flag is set before the checks, so the step ends even when the pressed button has no
		// selection info and the callback is skipped.
		this.mbSelect	= true;
		// UIButton.current is the NGUI button whose click is being handled.
		UIButton	evtBtn	= UIButton.current;
		if (evtBtn == null) {
			return;
		}
		cScenarioSelectInfoView	info	= evtBtn.GetComponent<cScenarioSelectInfoView>();
		if (info == null) {
			return;
		}
		if (this.mCallback != null) {
			this.mCallback(info.SelectInfo.EvtId);
		}
	}

	void	OnDestroy()
	{
		for (int i = 0; i < this.mButtonObjList.Count; i++) {
			Destroy(this.mButtonObjList[i]);
		}
		this.mButtonObjList.Clear();
	}
}
