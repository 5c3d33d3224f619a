/*
 * Sets up a monthly schedule window. It hooks the close button under a fixed scene path to
 * "CloseWindow", fills a calendar view from the current game turn, then starts a coroutine that
 * fills a scrolling list. The coroutine waits frame by frame until GetScrollInfoView finds or
 * attaches a cScrollInfoView, which is cached. It then creates one panel per mission entry and
 * wires each panel's click to reset tap counts on the other entries. With fewer than seven panels
 * the scroll bar is hidden and dragging is switched off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class cMonthScheduleInfoView : cScene {

	/// <summary>
	/// Cached by GetScrollInfoView; once set it is returned without searching again.
	/// </summary>
	private cScrollInfoView mScrollInfoView = null;
	/// <summary>
	/// Assigned only when GetScrollInfoView has to attach a new cScrollInfoView; if one already
	/// exists this stays null and the coroutine skips the scroll-bar handling.
	/// </summary>
	private UIScrollBar m_scroll_bar = null;

	static System.Action<cMissionInfoView> aui = null;

	private string mRootObjectName = "Home/calendar01/Anchor(center)/left_slide";	// 閉じるボタンを探すための親オブジェクトのパス
	private string mCalendarObjectPath = "Anchor(center)/left_slide/Sprite (cmn_bg01)";	// カレンダー本体のパス
	private string mTitleObjectPath = "cmn_window01/cmn_font(title)";		// 本来ならHomeScene側で変更するtitle。Home側のオブジェクトのため予めパスを決めておく。
	private string mPanelObjectPath = "cmn_window01/Panel";					// 情報を入れていくオブジェクトのパス

	public void SetMonthScheduleInfo(){
		
		// Looked up by an absolute scene path, so that hierarchy must already exist when this
		// runs.
		GameObject go_root_object = GameObject.Find( mRootObjectName );


		// 閉じるボタン設定
		GameObject go_close_button = null;
		go_close_button = cGameObjectUtl.FindInChildren( go_root_object, "cmn_button07(ok)" );
		cButtonUtl.AddButtonEvent( go_close_button, this, "CloseWindow" );

		// ゲーム日付情報設定
		cGameTurnInfo turn_info = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
		SetGameTime( turn_info );

		// The list is filled in a coroutine, which keeps polling each frame until the scroll view
		// can be found.
		StartCoroutine( co_SettingScrollView() );
	}

	protected override void SceneUpdate(){
	}





	IEnumerator co_SettingScrollView(){
		cScrollInfoView scroll_info_view = null;
		while(scroll_info_view == null){
			scroll_info_view = GetScrollInfoView();
			if(scroll_info_view != null){
				// Clears entries left from an earlier fill; the loop still yields one more frame
				// before new panels are added.
				scroll_info_view.DeleteScrollObjectAll();
			}
			yield return null;
		}
		EvviNix.Game.Const.eMissionKind missionType = EvviNix.Game.Const.eMissionKind.Normal;
		string categoryId = "RNK00100";
		List<cMissionInfo> mission_list = cScrMissionSelect.CreateMissionList( missionType, categoryId, 6 );
		int count = 0;
		if(mission_list != null){
			cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
			foreach( cMissionInfo info in mission_list ){
				// 予定パネル生成
				GameObject btn_obj  = creator.CreateMonthButton( info, scroll_info_view.transform );
				if(btn_obj == null){
					continue;
				}
				btn_obj.SetActive(true);
				cMissionInfoView view = btn_obj.GetComponent<cMissionInfoView>();
				if(view == null){
					continue;
				}
				// Captures this iteration's view, so each panel's click passes its own view to the
				// handler.
				view.OnOneClickCallback = () => {
					OnClickListButtonCallback(view);
				};

				scroll_info_view.AddScrollObject(btn_obj, true);
				count ++;
				// One frame is yielded per added panel, spreading panel creation over several
				// frames.
				yield return null;
			}
		}

		scroll_info_view.InitScrollViewPosion();
		if(m_scroll_bar != null){
			// Fewer than seven panels, e.g. six, hides the bar; with seven or more it waits up to
			// 1000 frames for the bar value to turn positive.
			if(count < 7){
				m_scroll_bar.gameObject.SetActive(false);
			}
			else{
				for(int i=0; i<1000; i++){
					if(m_scroll_bar.value > 0){
						break;
					}
					yield return null;
				}
			}
		}



		// Same threshold: a short list cannot be dragged, but the scroll view and draggable panel
		// are disabled only when the draggable panel component is present.
		if(count < 7){
			// ドラッグ禁止
			UIDraggablePanel dragPanel = scroll_info_view.GetComponent<UIDraggablePanel>();
			if(dragPanel != null){
				scroll_info_view.enabled = false;
				dragPanel.enabled = false;
			}
		}
	}





	private void SetGameTime(cGameTurnInfo info){
		GameObject go_root_object = FindUIObject( mGUIObjectNames[0] );

		if (go_root_object != null) {
			// The path is relative to the UI root; if the root or calendar is missing, the
			// calendar is left unset without error.
			Transform calendar_transform = go_root_object.transform.Find( mCalendarObjectPath );
			if (calendar_transform != null) {
				cCalendarInfoView calendar_view = calendar_transform.GetComponent<cCalendarInfoView>();
				// The view component is attached on first use, so later calls reuse it.
				if(calendar_view == null){
					calendar_view = calendar_transform.gameObject.AddComponent<cCalendarInfoView>();
				}
				cCalendarInfo calendar_info = new cCalendarInfo(info);
				calendar_view.SetCalendarInfo(calendar_info);
			}
		}
	}

	/// <summary>
	/// 月パネルリストのクリア
	/// </summary>
	private void SetPanel(){
		//ルートオブジェクトの取得
		Transform panel_obj = this.transform.Find( mPanelObjectPath );
		if( panel_obj == null ) return;

		//ルートオブジェクトの子供の数
		int child_count = panel_obj.childCount;
		//クリアで削除できるように保存しておく
		List<Transform> child_object_list = new List<Transform>();

		for( int i=0; i<child_count; ++i ){
			//先頭の子は削除しない
			if( i == 0 ) continue;

			Transform child_object = panel_obj.GetChild( i );
			child_object_list.Add( child_object );

		}

		//リストからデータを借りて削除する
		Transform move_object = null;
		for( int i=0; i<child_object_list.Count; ++i ){
			move_object = child_object_list[i];
			move_object.parent = null;
			Destroy ( move_object.gameObject );
		}

	}


	/// <summary>
	///  リストのボタンを押した時。他のボタンのタップ回数をリセットする。
	/// </summary>
	private void OnClickListButtonCallback( cMissionInfoView view ){
		if(view == null){
			return;
		}

		// mScrollInfoView is set here because panels only receive this callback after the
		// coroutine has obtained the scroll view.
		mScrollInfoView.ExecuteAction<cMissionInfoView>(
			(v) => !v.Equals( view.gameObject ),
			(v) => v.ResetTapCount()
		);
	}

	private cScrollInfoView GetScrollInfoView(){
		if(mScrollInfoView != null){ return mScrollInfoView; }

		GameObject go_root_object = FindUIObject( mGUIObjectNames[0] );
		if(go_root_object == null){ return null; }

		mScrollInfoView = go_root_object.GetComponentInChildren<cScrollInfoView>();
		if(mScrollInfoView != null){
			return mScrollInfoView;
		}
		// No cScrollInfoView yet, so one is attached to a draggable panel, taken from the root
		// itself or else from a child.
		UIDraggablePanel drag_panel = go_root_object.GetComponent<UIDraggablePanel>();
		if (drag_panel == null) {
			drag_panel = go_root_object.GetComponentInChildren<UIDraggablePanel> ();
		}

		if (drag_panel != null) {
			mScrollInfoView = drag_panel.gameObject.AddComponent<cScrollInfoView> ();
			m_scroll_bar = go_root_object.GetComponentInChildren<UIScrollBar>();
			if(m_scroll_bar != null){
				// The bar starts at 0; the coroutine's wait loop later checks for a value above
				// that.
				m_scroll_bar.value = 0;
			}
			drag_panel.ResetPosition ();
		}
		// Null when no draggable panel exists, which keeps the coroutine polling.
		return mScrollInfoView;
	}
}
