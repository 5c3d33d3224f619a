/*
 * Multi-select skill list with a cap taken from the main doll's alternation count. The base start
 * notification builds the list first; then _Init binds the Decide and Cancel buttons, marks
 * entries saved under SELECT_SKILL_LIST, and shows the count against the cap. Each tap goes
 * through ButtonEvent, which changes the selection only within the cap and refreshes the count,
 * the button limit and the description. Decide writes the view's selection back under the same key
 * and returns to PassiveSkillSelect; Cancel clears every mark but stays on the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Game.Const;

public class cScrSkillSelectMulti: cScrSkillSelectBase
{
	//======================================================================
	//        private member.
	int mSelectNum = 0;
	/// <summary>
	/// mSelectMax comes from SetSelectButtons; mSelectNum tracks how many entries are marked and is
	/// adjusted by taps and Cancel.
	/// </summary>
	int mSelectMax = 0;

	//! 選択制限を越えたら選択ボタンを非アクティブにする
	bool mbSelectLimit = false;
	//======================================================================

	//======================================================================
	//        public method.

	//! Aetherエンジンからのメッセージ受信コールバック定義 //
	public override void						ListenSceneBootPhaseWaitMessage( IWaitListener listener ){ base.ListenSceneBootPhaseWaitMessage( listener ); }

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );

		// ページ初期化.
		SetPage();
	}

	// シーン起動時 nortifyに渡された listenerから呼ばれる.
	//  起動中フェーズへ遷移する前に呼ばれます.
	//  listener.WaitEndProcess()を呼び出す前にシーンが返した listenerに .
	//    Entryを登録しましょう.
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		// The base call fills the list through Init before _Init marks buttons, so the marks land
		// on the freshly built entries.
		base.SceneStartNortifyMessage( listener );

		// 初期化.
		_Init();
	}

	public override void ListenSceneEndingWaitMessage( IWaitListener listener ){ base.ListenSceneEndingWaitMessage( listener ); }
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener ){ base.ListenSceneShutdownWaitMessage( listener ); }

	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );
	}

	//======================================================================
	//  private method.
	private void _Init()
	{
		// ボタンイベント設定.
		cButtonUtl.AddButtonEvent("cmn_button08(decide)", this, "Decide");
		// Handlers are bound by method name, so the Decide and Cancel names here must match the
		// methods below.
		cButtonUtl.AddButtonEvent("cmn_button08(deselect)", this, "Cancel");

		// 選択ボタン設定.
		SetSelectButtons();

		// Shows the count against the cap and applies the button limit once the saved selection is
		// marked.
		this.UpdateSelectText();

		// 説明文消しておく.
		SetSkillDescription(string.Empty);
	}

	// 選択ボタン設定.
	private void SetSelectButtons()
	{
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if(infoView == null)
			return;

		object obj = null;

		//----------------------------------------
		//    選択可能数をセット.
		//----------------------------------------
		mSelectMax = (int)cDollUtl.GetAlternationCountMainDoll();

		//----------------------------------------
		//    装着スキルを取ってくる.
		//----------------------------------------
		List<cSkillData> selectSkillList = new List<cSkillData>();
		// With no saved entry the empty list stays, so the count starts at 0.
		obj = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.SELECT_SKILL_LIST);
		if (obj != null)
		{
			selectSkillList = obj as List<cSkillData>;
		}

		// 初期化.
		mSelectNum = selectSkillList.Count;

		//----------------------------------------
		//    装着スキルを与えてボタンに印を付けてもらう.
		//----------------------------------------
		infoView.SetSelectButtons(selectSkillList);

		// Example: 3 saved skills with a cap of 3 gives 3 < 3, which is false, so the select
		// buttons start inactive.
		this.CheckSelectLimit(selectSkillList.Count);
	}

	/**
	 *	ページの表示に使用するラベルをスクロールビューに渡しておく.
	 */
	private void SetPage()
	{
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if( infoView == null )
		{
			return;
		}

		// The result is used without a null check, so a label must exist at this path under the
		// first GUI object.
		GameObject pageUIname = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/line01/cmn_font(page)");

		UILabel pageLabel = pageUIname.GetComponent<UILabel>();

		infoView.PageLabel = pageLabel;
	}

	/// <summary>
	/// Called for each list tap; the tapped entry is found through UIButton.current.
	/// </summary>
	protected override void ButtonEvent()
	{
		// UIButtonを取れない.
		UIButton btn = UIButton.current;
		if(btn == null)
			return;

		// 取れなかったら終了.
		cSkillButtonInfoView buttonInfoView = btn.GetComponent<cSkillButtonInfoView>();
		if( buttonInfoView == null )
		{
			return;
		}

		//----------------------------------------
		//    条件をみて選択状態を変化させる.
		//----------------------------------------
		bool bChange = false;		//!< 選択または選択解除できたらtrue.
		// A normal button means the entry is unselected. Selecting works only below the cap: with
		// a cap of 3 and 3 selected, nothing changes, but the description and sound below still
		// run. Deselecting is never limited.
		if( buttonInfoView.IsNormal() )
		{
			// 選択.
			// 装着数をカウント.
			if (mSelectNum < mSelectMax)
			{
				mSelectNum++;

				bChange = true;
			}
		}
		else
		{
			// 選択状態を解除.
			// 装着数をカウント.
			mSelectNum --;

			bChange = true;
		}

		//----------------------------------------
		//    ボタンへの指示.
		//----------------------------------------
		if( bChange )
		{
			// The view toggles the button only when the count changed, which keeps mSelectNum
			// equal to the number of marked entries.
			buttonInfoView.ButtonEvent();
		}

		// 選択数の表記更新.
		this.UpdateSelectText();

		//----------------------------------------
		//    説明文の更新.
		//----------------------------------------
		string description = (buttonInfoView.GetData() == null) ? string.Empty : buttonInfoView.GetData().Description;
		// Updated on every tap, including a selection refused at the cap.
		SetSkillDescription(description);

		// 選択した音.
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Decide);
	}

	//!<スキル説明欄に説明文を設定.
	private void SetSkillDescription(string description)
	{
		GameObject UIname = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/Skill/Sprite(cmn_bg20)/cmn_font(Description)");
		cNguiUtl.SetLabel(UIname, description);
	}

	//!<スキルポイント数を表記.
	private void UpdateSelectText()
	{
		// 選択しているスキルポイントを更新.
		this.SetSelectNumText(this.mSelectNum);

		//選択ボタンを押せる数を制限する//
		this.CheckSelectLimit(this.mSelectNum);
	}

	//!<スキルポイント数を表記.
	private void SetSelectNumText(int num)
	{
		{
			// 現在のスキルポイント.
			UILabel UI = FindUILabel(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/bottom_sprite/pos_jem02/cmn_font(min)");

			if( UI != null )
			{
				// The left number is the current selection count; the right label shows
				// mSelectMax.
				UI.text = num.ToString();
			}
		}

		// 使用できるスキルポイント.
		{
			UILabel UI = FindUILabel(mGUIObjectNames[0] + "/Anchor(center)/right_slide/cmn_window01/bottom_sprite/pos_jem02/cmn_font(max)");

			if( UI != null )
			{
				UI.text = mSelectMax.ToString();
			}
		}
	}

	//!<装着上限を超えた場合に装着ボタンを非表示にする//
	private void CheckSelectLimit(int cnt)
	{
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if( infoView == null )
		{
			return;
		}

		// Buttons stay active while cnt < mSelectMax. Example: with a cap of 2, counts 0 and 1
		// enable them and 2 disables them.
		infoView.SetActiveUIButton(cnt < mSelectMax);
	}

	//!<選択したスキル情報一覧の保存 //
	private void SaveSelectSkill()
	{
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if(infoView == null)
			return;

		var data = SingletonFactory<cTemporaryStorage>.getInstance();
		// Written under the same key SetSelectButtons reads, so reopening this scene restores the
		// marks.
		data.Save(eTemporaryStorage.SELECT_SKILL_LIST, infoView.GetSelectSkillList());

		Debug.Log(infoView.GetSelectSkillList().Count);
	}

	/**
	 * OKボタン.
	 */
	protected void Decide()
	{
		// 保存.
		this.SaveSelectSkill();

		// 戻る.
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Doll, "PassiveSkillSelect", false, true );
	}

	/**
	 * Cancel.
	 */
	protected void Cancel()
	{
		// Only the marks and the count are reset; storage is untouched until a later Decide saves
		// the now empty list.
		cSkillScrollInfoView infoView = GetScrollInfoView();
		if(infoView == null)
			return;

		// クリアしておく.
		infoView.ClearSelect();

		// カウントもクリアする.
		mSelectNum = 0;

		// 表記もクリアしておく.
		this.UpdateSelectText();
	}
}
