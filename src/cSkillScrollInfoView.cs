/*
 * Shows a list of skills in a scroll view, 50 per page, as event or passive skill buttons or
 * panels. It also builds skill-select slot buttons and reads or resets their selection.
 * SetInfoView stores its arguments so that PageBack and PageNext can rebuild the same list on
 * another page. Each build also refreshes the page label. OnEnable resets the page to 0 and wires
 * the page buttons. OnDisable drops the stored list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキルスクロールインフォビュー.
/// </summary>
public class cSkillScrollInfoView : cScrollInfoView
{
	/// <summary>
	/// タイプ
	/// </summary>
	public enum eType
	{
		/// <summary>
		/// Both Button variants attach the click callback and are disabled during the second
		/// tutorial race. The Panel variants only create display panels.
		/// </summary>
		EventButton,		///< イベントスキル
		EventPanel,			///< イベントスキル
		PassiveButton,		///< パッシブスキル
		PassivePanel,		///< パッシブスキル
	}

	/// <summary>
	/// Zero-based page index. It is reset in OnEnable and clamped to the last page in SetInfoView.
	/// </summary>
	private int mPage = 0;								///< ページ

	[SerializeField]
	private UILabel mPageLabel;							///< ページラベル

	/// <summary>
	/// The type, list and both callbacks are kept so that PageBack and PageNext can call
	/// SetInfoView again with the same arguments.
	/// </summary>
	private eType mType;								/// タイプ
	private List<cSkillData> mSkillList;				/// リスト
	private EventDelegate.Callback mCallback = null;	/// コールバック
	private Action mAction = null;						///< コールバック

	/// <summary>
	/// The number of skills on one page; it drives both slicing and the page-count maths.
	/// </summary>
	private int mPageSkillMax = 50;						///< ページごとの限界数

	public UILabel PageLabel
	{
		// An assigned label takes priority over the lookup in GetPageLabel.
		set { mPageLabel = value; }
	}

	/// <summary>
	/// スキル情報をセット
	/// </summary>
	/// <param name="type">タイプ</param>
	/// <param name="skillList">リスト</param>
	/// <param name="callback">コールバック</param>
	public void SetInfoView( eType type, List<cSkillData> skillList, EventDelegate.Callback callback = null, Action action = null )
	{
		mType      = type;
		mSkillList = skillList;
		mCallback  = callback;
		mAction    = action;

		// With 120 skills, lastPage is 119 / 50 = 2. With an empty list, -1 / 50 truncates to 0,
		// so the page clamps to 0.
		int lastPage = ( skillList.Count - 1 ) / mPageSkillMax;
		if ( mPage > lastPage ) { mPage = Math.Max( lastPage, 0 ); }
		int startIndex = mPage * mPageSkillMax;
		// Takes the remainder on the last page. For 120 skills on page 2, startIndex is 100 and
		// sum is 20. For an empty list, sum is 0, so GetRange returns an empty list.
		int sum        = startIndex + mPageSkillMax >= skillList.Count ? 
						 skillList.Count - startIndex : mPageSkillMax;

		List<cSkillData> list = skillList.GetRange( startIndex, sum );

		// 削除
		DeleteScrollObjectAll(false);

		// イベント
		switch( type )
		{
		case eType.EventButton:
			SetEventSkillButtonInfoView( list, callback );
			break;
		case eType.EventPanel:
			SetEventSkillPanelInfoView( list );
			break;
		case eType.PassiveButton:
			SetPassiveSkillButtonInfoView( list, callback );
			break;
		case eType.PassivePanel:
			SetPassiveSkillPanelInfoView( list );
			break;
		}

		// コールバック
		if ( action != null )
		{
			// Runs after every rebuild, including page turns, because PageBack and PageNext pass
			// the stored action back in.
			action.Invoke();
		}
	}

	/// <summary>
	/// イベントスキルボタンをセット
	/// </summary>
	/// <param name="skillList">リスト</param>
	/// <param name="callback">コールバック</param>
	private void SetEventSkillButtonInfoView( List<cSkillData> skillList, EventDelegate.Callback callback )
	{
		cInfoViewButtonCreator buttonCreator = cInfoViewButtonCreator.GetCreator();

		GameObject obj = null;
		int count = skillList.Count;
		for ( int i = 0; i < count; i++ )
		{
			// Each skill on the page gets its own button, with the same callback attached to each
			// one.
			obj = buttonCreator.CreateEventSkillButton( skillList[ i ] );
			cButtonUtl.AddButtonEvent( obj, callback );
			AddScrollObject( obj, true );

			// チュートリアルチェック
			if ( SingletonBehaviour<cTutorial>.Instance.IsSecondRace() )
			{
				// While the second tutorial race is active, every created button is left visible
				// but not clickable.
				UIButton button = obj.GetComponent<UIButton>();
				if ( button != null )
				{
					button.isEnabled = false;
				}
			}
		}

		// ページ
		SetPageLabel( mPage );
	}

	/// <summary>
	/// イベントスキルパネルをセット
	/// </summary>
	/// <param name="skillList">リスト</param>
	private void SetEventSkillPanelInfoViewSimple( List<cSkillData> skillList )
	{
		cInfoViewPanelCreator panelCreator = cInfoViewPanelCreator.GetCreator();

		GameObject obj = null;
		int count = skillList.Count;
		for ( int i = 0; i < count; i++ )
		{
			obj = panelCreator.CreateEventSkillPanelSimple( new cEventSkillInfo( string.Empty, 0 ) );
			AddScrollObject( obj, true );
		}

		// ページ
		SetPageLabel( mPage );
	}

	/// <summary>
	/// イベントスキルパネルをセット
	/// </summary>
	/// <param name="skillList">リスト</param>
	private void SetEventSkillPanelInfoView( List<cSkillData> skillList )
	{
		cInfoViewPanelCreator panelCreator = cInfoViewPanelCreator.GetCreator();

		GameObject obj = null;
		int count = skillList.Count;
		for ( int i = 0; i < count; i++ )
		{
			obj = panelCreator.CreateEventSkillPanel( skillList[ i ] );
			AddScrollObject( obj, true );
		}

		// ページ
		SetPageLabel( mPage );
	}

	/// <summary>
	/// パッシブスキルボタンをセット
	/// </summary>
	/// <param name="skillList">リスト</param>
	/// <param name="callback">コールバック</param>
	private void SetPassiveSkillButtonInfoView( List<cSkillData> skillList, EventDelegate.Callback callback )
	{
		cInfoViewButtonCreator buttonCreator = cInfoViewButtonCreator.GetCreator();

		GameObject obj = null;
		int count = skillList.Count;
		for ( int i = 0; i < count; i++ )
		{
			obj = buttonCreator.CreatePassiveSkillButton( skillList[ i ] );
			cButtonUtl.AddButtonEvent( obj, callback );
			AddScrollObject( obj, true );

			// チュートリアルチェック
			if ( SingletonBehaviour<cTutorial>.Instance.IsSecondRace() )
			{
				UIButton button = obj.GetComponent<UIButton>();
				if ( button != null )
				{
					// Copying the default colour keeps the disabled passive button looking normal,
					// unlike the event-skill buttons, which keep their disabled tint.
					button.disabledColor = button.defaultColor;
					button.isEnabled = false;
				}
			}
		}

		// ページ
		SetPageLabel( mPage );
	}

	/// <summary>
	/// パッシブスキルパネルをセット
	/// </summary>
	/// <param name="skillList">リスト</param>
	private void SetPassiveSkillPanelInfoView( List<cSkillData> skillList )
	{
		cInfoViewPanelCreator panelCreator = cInfoViewPanelCreator.GetCreator();

		GameObject obj = null;
		int count = skillList.Count;
		for ( int i = 0; i < count; i++ )
		{
			obj = panelCreator.CreatePassiveSkillPanel( skillList[ i ] );
			AddScrollObject( obj, true );
		}

		// ページ
		SetPageLabel( mPage );
	}


	/// <summary>
	/// スキル選択ボタンをセット
	/// </summary>
	/// <param name="buttonCount">ボタン数</param>
	/// <param name="selectCallback">選択コールバック</param>
	public void SetSelectSkillButtonInfoView( int buttonCount, EventDelegate.Callback selectCallback )
	{
		cInfoViewButtonCreator buttonCreator = cInfoViewButtonCreator.GetCreator();

		GameObject obj = null;
		for ( int i = 0; i < buttonCount; i++ )
		{
			// Creates buttonCount empty slots. Every slot shows the name layer and hides the
			// "UnLcok" layer, so all of them are selectable.
			obj = buttonCreator.CreateSelectSkillButton();
			//非選択状態
			Transform ignLockTrans = obj.transform.FindChild("UnLcok");
			Transform nomLockTrans = obj.transform.FindChild("cmn_font(SkillName)");
			TransformUtl.SetActive(ignLockTrans, false);
			TransformUtl.SetActive(nomLockTrans, true);
			cButtonUtl.AddButtonEvent( obj, selectCallback );
			AddScrollObject( obj, true );

			// チュートリアルチェック
			if ( SingletonBehaviour<cTutorial>.Instance.IsSecondRace() )
			{
				UIButton button = obj.GetComponent<UIButton>();
				if ( button != null )
				{
					button.isEnabled = false;
				}
			}
		}

		// ページ
		SetPageLabel( mPage );
	}

	/// <summary>
	/// Creates one slot per frame from skillCount + 1 up to maxFrame. A frame is locked when its
	/// number exceeds the frame count unlocked at this age. For example, with skillCount 1,
	/// maxFrame 4 and currentFrame 2, frame 2 is open and frames 3 and 4 are locked.
	/// </summary>
	public void SetSelectSkillButtonInfoView(int skillCount,uint age, EventDelegate.Callback selectCallback,
											 EventDelegate.Callback unlockCallback)
	{
		cInheritSkillFrameList frameList = new cInheritSkillFrameList();
		int maxFrame = frameList.MaxFrameNum();
		int currentFrame = frameList.FrameNum((int)age);
		
		cInfoViewButtonCreator buttonCreator = cInfoViewButtonCreator.GetCreator();
		GameObject obj = null;
		for(int i = skillCount+1; i <= maxFrame; i++){
			obj = buttonCreator.CreateSelectSkillButton();
			bool bLock = currentFrame < i;

			//解放状態に応じてスプライトを切り替え
			Transform ignLockTrans = obj.transform.FindChild("UnLcok");
			Transform nomLockTrans = obj.transform.FindChild("cmn_font(SkillName)");
			TransformUtl.SetActive(ignLockTrans, bLock);
			TransformUtl.SetActive(nomLockTrans, !bLock);

			//解放前であればテキストを変更
			if(bLock){
				// For a locked frame, the label shows the count that frameList.Times returns for
				// this age and frame.
				int times = frameList.Times((int)age, i);
				Transform inTrans = ignLockTrans.FindChild("text/cmn_font(SkillName)2");
				cNguiUtl.SetLabel(inTrans,string.Format("あと{0}回リフレッシュする",times));
				//未解放の間はボタンを無効化
				UIButton inButton = ignLockTrans.GetComponentInChildren<UIButton>();
				// Only the button inside the lock layer is switched off. The select callback is
				// attached to the outer object below only while the frame is unlocked.
				inButton.enabled = false;
			}

			if( !bLock ) cButtonUtl.AddButtonEvent( obj, selectCallback );
			AddScrollObject( obj, true );
		}

		// ページ
		SetPageLabel( mPage );
	}

	public void SetSelectButtons( List<cSkillData> skillDataList )
	{
		int index;

		// Matching works on the button views currently under this object, not on mSkillList.
		cSkillButtonInfoView[] skillButtonInfos = GetComponentsInChildren<cSkillButtonInfoView>();

		cSkillData skillData;
		for ( int i = 0; i < skillButtonInfos.Length; i++ )
		{
			skillData = skillButtonInfos[ i ].GetData();

			// A button matches only when both the skill id and the skill level are equal. Buttons
			// with no match are left as they are.
			index = skillDataList.FindIndex( ( cSkillData data ) => 
			{ return data.SkillId == skillData.SkillId && data.SkillLevel == skillData.SkillLevel; } );

			if ( index == -1 )
			{
				continue;
			}

			skillButtonInfos[ i ].NormalButtonAction();
		}
	}

	/// <summary>
	/// スキル選択リストを取得する.
	/// </summary>
	/// <returns>選択リスト.</returns>
	public List<cSkillData> GetSelectSkillList()
	{
		// Collects the data of every child button view reporting a selected state, in the order
		// GetComponentsInChildren returns them.
		List<cSkillData> skillDataList = new List<cSkillData>();

		cSkillButtonInfoView[] skillButtonInfo = GetComponentsInChildren<cSkillButtonInfoView>();

		for ( int i = 0; i < skillButtonInfo.Length; i++ )
		{
			if ( skillButtonInfo[ i ].IsSelect() )
			{
				skillDataList.Add( skillButtonInfo[ i ].GetData() );
			}
		}

		return skillDataList;
	}

	/// <summary>
	/// 選択リストをクリア
	/// </summary>
	public void ClearSelect()
	{
		cSkillButtonInfoView[] buttonInfos = GetComponentsInChildren<cSkillButtonInfoView>();

		foreach ( cSkillButtonInfoView buttonInfo in buttonInfos )
		{
			// Each child button view resets its own state through InitButton.
			buttonInfo.InitButton();
		}
	}	

	/// <summary>
	/// ボタンのアクティブ状態をセットする（選択されていないボタンのみ）
	/// </summary>
	/// <param name="bActive">アクティブ状態</param>
	public void SetActiveUIButton( bool bActive )
	{
		cSkillButtonInfoView[] skillButtonInfo = GetComponentsInChildren<cSkillButtonInfoView>();

		for ( int i = 0; i < skillButtonInfo.Length; i++ )
		{
			// Only buttons in the normal, unselected state are toggled, so selected buttons keep
			// their current active state.
			if ( skillButtonInfo[ i ].IsNormal() )
			{
				cButtonUtl.ChangeButtonActive( skillButtonInfo[ i ].gameObject, bActive );
			}
		}
	}

	/// <summary>
	/// 有効になったら呼ばれる
	/// </summary>
	private void OnEnable()
	{
		// Every time the view is enabled, it starts again from the first page.
		mPage = 0;

		// The page buttons are found by their child paths. They are bound by method name to
		// PageBack and PageNext below, so these names must stay in step.
		cButtonUtl.AddButtonEvent( "line01/Sprite (cmn_button12)", this, "PageBack" );
		cButtonUtl.AddButtonEvent( "line01/Sprite (cmn_button13)", this, "PageNext" );
	}

	/// <summary>
	/// 無効になったら呼ばれる
	/// </summary>
	private void OnDisable()
	{
		// With the list cleared, SetPageLabel falls back to showing a single page.
		mSkillList = null;
	}

	/// <summary>
	/// 戻るページ送り
	/// </summary>
	private void PageBack()
	{
		// Does nothing on the first page. Otherwise, it rebuilds the view one page earlier.
		if ( mPage > 0 )
		{
			mPage--;
			SetInfoView( mType, mSkillList, mCallback, mAction );
		}
	}
	
	/// <summary>
	/// 進むページ送り
	/// </summary>
	private void PageNext()
	{
		// This uses the same last-page formula as SetInfoView, so the view never advances past the
		// final partial page.
		int maxPage = ( mSkillList.Count - 1 ) / mPageSkillMax;

		if ( mPage < maxPage )
		{
			mPage++;
			SetInfoView( mType, mSkillList, mCallback, mAction );
		}
	}

	/// <summary>
	/// ページラベルをセット
	/// </summary>
	private void SetPageLabel( int page )
	{
		// Without a label, the page text is skipped but the items are still built.
		UILabel pageLabel = GetPageLabel();
		if ( pageLabel == null )
		{
			return;
		}

		// For example, 120 skills give maxPage 2, which is shown as 3 pages.
		int maxPage = mSkillList != null ? ( mSkillList.Count - 1 ) / mPageSkillMax : 0;

		// Each number is right-aligned in a width of two, so page 1 of 3 reads " 1/ 3".
		pageLabel.text = string.Format( "{0,2}/{1,2}", page + 1, maxPage + 1 );
	}

	/// <summary>
	/// ページラベルを取得する
	/// </summary>
	/// <returns>ページラベル</returns>
	private UILabel GetPageLabel()
	{
		if ( mPageLabel != null )
		{
			// The label is cached after the first successful lookup.
			return mPageLabel;
		}

		// Searches the parent's children rather than this object's, so the label is expected to
		// sit beside the scroll view.
		GameObject obj = cGameObjectUtl.FindInChildren( transform.parent.gameObject, "cmn_font(page)" );
		if ( obj == null )
		{
			return null;
		}

		mPageLabel = obj.GetComponent<UILabel>();
		return mPageLabel;
	}
}
