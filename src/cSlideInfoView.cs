/*
 * Turns a scroll view into a one-cell-per-page slider, such as help or tutorial images. Awake
 * records where the scroll view and its clip centre start. Each page is read from how far the clip
 * centre has moved from that start, measured in grid cells. Update watches that page number and
 * shows or hides the previous and next buttons when it changes. ChoicePage animates to a page with
 * a spring, and SetSlideViewPosion jumps there directly.
 */
using System;
using UnityEngine;
/// <summary>
/// スライドインフォビュー.
/// </summary>
public class cSlideInfoView : cScrollInfoView
{
	public GameObject mPrePageButtonObject;		///< 前のイベントを読むボタンのオブジェクト
	public GameObject mNextPageButtonObject;	///< 次のイベントを読むボタンのオブジェクト
	public GameObject mBaseView;				///< 読み込むベースビュー

	public UISprite mSkipButtonSprite;			///< スキップボタンのスプライト

	/// <summary>
	/// The size of one grid cell along the scroll axis. It is computed on first use, and zero means
	/// not yet known.
	/// </summary>
	private float mPageMoveValue;				///< ページ移動の値
	/// <summary>
	/// Position of the scroll view along its scroll axis when Awake runs; page targets are measured
	/// back from it.
	/// </summary>
	private float mBaseScrollViewPos;			///< スクロールビューのオリジナルのポジション
	/// <summary>
	/// Clip centre along the scroll axis when Awake runs. Page numbers are measured from it.
	/// </summary>
	private float mBaseScrollCenterPos;			///< スクロールビューのオリジナルのセンターポジション
	/// <summary>
	/// Starting at -1 makes the first Update refresh the buttons, unless SetStartPage has set a
	/// page first.
	/// </summary>
	private int   mPageCount = -1;				///< 現在のページ

	protected override void Awake()
	{
		base.Awake();

		// 作成,初期化
		SetSlideInfoView();
	}

	protected override void Update()
	{
		base.Update();

		// ページがかわっていればUIを切り替える
		int number = GetPageNum();
		// Button visibility is updated only on a page change, not every frame.
		if ( number != mPageCount )
		{
			mPageCount = number;
			UpdateButton();
		}
	}

	/// <summary>
	/// スライドインフォビューをセットする
	/// </summary>
	private void SetSlideInfoView()
	{
		// スクロールビューの基準位置を取る
		SetScrollViewBasePosion();
	}

	/// <summary>
	/// リストのセット
	/// </summary>
	/// <param name="viewName">ビューネーム</param>
	/// <param name="atlas">アトラス</param>
	public void SetViewList( string viewName,UIAtlas atlas )
	{
		// 作成用のクラスを取る
		cInfoViewPanelCreator infoViewPanelCreator = cInfoViewPanelCreator.GetCreator();

		//項目数の生成
		GameObject obj = infoViewPanelCreator.CreateTutorialImagePanel();
		if ( obj == null )
		{
			return;
		}
		//位置の設定
		AddScrollObject( obj, true );

		UISprite sprite = obj.GetComponentInChildren<UISprite>();
		// Trailing whitespace is trimmed before the sprite name is looked up in the atlas.
		string backString = viewName.TrimEnd();
		sprite.spriteName = backString;
		sprite.atlas = atlas;
	}

	/// <summary>
	/// チュートリアルのフラグでスプライトアトラスを返す
	/// </summary>
	private UIAtlas SetAtlas(bool tutorialEnd)
	{
		UIAtlas atlas;
		// Both atlases come from the "Help" bundle. The flag only chooses which atlas name to
		// load.
		FactoryAssetFromAssetBundle<GameObject> assetFactory = new FactoryAssetFromAssetBundle<GameObject>();
		const string bundleName = "Help";
		if (tutorialEnd)
		{
			atlas = assetFactory.load<UIAtlas>( bundleName , "new_tutorial_atlas_02");
		}
		else
		{
			atlas = assetFactory.load<UIAtlas>( bundleName , "new_tutorial_atlas_01");
		}
		return atlas;
	}

	/// <summary>
	/// 名前を指定してアトラスを生成
	/// </summary>
	public UIAtlas CreateAtlas(string name)
	{
		UIAtlas atlas;
		FactoryAssetFromAssetBundle<GameObject> assetFactory = new FactoryAssetFromAssetBundle<GameObject>();
		const string bundleName = "Help";
		atlas = assetFactory.load<UIAtlas>( bundleName , name);
		return atlas;
	}

	/// <summary>
	/// ページ送りボタンにイベントを追加
	/// </summary>
	public void SetPreNextButtonEvent()
	{
		if ( mPrePageButtonObject == null )
		{
			// GameObject.Find searches the whole scene by name and only finds active objects.
			mPrePageButtonObject = GameObject.Find( "Sprite (cmn_button12)" );
		}
		if ( mNextPageButtonObject == null )
		{
			mNextPageButtonObject = GameObject.Find( "Sprite (cmn_button13)" );
		}
		SetScrollViewButtonEvent( mPrePageButtonObject, this, "PrePage" );
		SetScrollViewButtonEvent( mNextPageButtonObject, this, "NextPage" );
	}

	/// <summary>
	/// スキップスプライトのイベント
	/// </summary>
	public void SetSkipSpriteEvent()
	{
		// An already assigned sprite is kept, and the scene is not searched again.
		if ( mSkipButtonSprite != null )
		{
			return;
		}
		GameObject obj = GameObject.Find( "Sprite(tutorial_Skip)" );
		if ( obj == null )
		{
			return;
		}
		mSkipButtonSprite = obj.GetComponent<UISprite>();
	}

	/// <summary>
	/// スクロールビューの位置の設定
	/// </summary>
	private void SetScrollViewBasePosion()
	{
		mBaseScrollViewPos = GetScrollType() == cScrollInfoView.eScrollType.Horizontal ? mGuiScrollViewObject.transform.localPosition.x : mGuiScrollViewObject.transform.localPosition.y;

		// パネル取得
		UIPanel panel = mGuiScrollViewObject.GetComponent<UIPanel>();
		if ( panel == null )
		{
			return;
		}
		// If there is no UIPanel, the clip centre stays 0, and page numbers are then measured from
		// 0.
		mBaseScrollCenterPos = GetScrollType() == cScrollInfoView.eScrollType.Horizontal ? panel.clipRange.x : panel.clipRange.y;
	}

	/// <summary>
	/// ページ送りの値の取得
	/// </summary>
	/// <returns>ページ移動の値</returns>
	private float GetPageMoveValue()
	{
		// 値がすでに設定されていたら何もしない
		if ( mPageMoveValue != 0 )
		{
			return mPageMoveValue;
		}

		// A missing grid returns 0 without caching it, so the lookup is retried on the next call.
		UIGrid grid = mGuiScrollGridObject.GetComponent<UIGrid>();
		if ( grid == null )
		{
			return 0.0f;
		}
		mPageMoveValue = GetScrollType() == eScrollType.Horizontal ? grid.cellWidth : grid.cellHeight;
		return mPageMoveValue;
	}

	/// <summary>
	/// 現在が何ページかを取得する
	/// </summary>
	/// <returns>現在のページ</returns>
	public int GetPageNum()
	{
		UIPanel panel = mGuiScrollViewObject.GetComponent<UIPanel>();
		if ( panel == null )
		{
			return 0;
		}

		// ページの値の取得
		float value = GetPageMoveValue();

		float nowPos = GetScrollType() == eScrollType.Horizontal ? panel.clipRange.x : panel.clipRange.y;
		nowPos -= mBaseScrollCenterPos;

		// Adding half a cell rounds to the nearest page. With 400-unit cells, an offset of 610
		// gives page 2 and 590 gives page 1. A small negative offset such as -300 truncates to
		// page 0.
		int page = (int)( ( nowPos + value / 2 ) / value );
		return page;
	}

	/// <summary>
	/// オブジェクト数から最大ページ数をとる
	/// </summary>
	/// <returns>最大数が帰ってくる</returns>
	private int GetPageCountMax()
	{
		// 現在の値を取る
		int page = GetScrollObjectCount() - 1;

		// The last page index is one less than the object count, so 5 objects give page 4.
		return page;
	}

	/// <summary>
	/// ページ送りボタンのUIを切り替える
	/// </summary>
	private void UpdateButton()
	{
		// The next button hides on or past the last page, and the previous button hides on page 0.
		bool bPageLast = this.GetPageNum() >= this.GetPageCountMax();
		
		if ( mNextPageButtonObject != null )
		{
			mNextPageButtonObject.SetActive( !bPageLast );
		}
		if ( mPrePageButtonObject != null )
		{
			bool bPageFirst = this.GetPageNum() == 0;
			mPrePageButtonObject.SetActive( !bPageFirst );
		}
	}

	/// <summary>
	/// 前のページに行く
	/// </summary>
	private void PrePage()
	{
		// 現在の値を取る
		int page = GetPageNum() - 1;

		// 切り替える
		this.ChoicePage( page );
	}

	/// <summary>
	/// 次のページに行く
	/// </summary>
	private void NextPage()
	{
		// 現在の値を取る
		int page = GetPageNum() + 1;

		// 切り替える
		this.ChoicePage( page );
	}

	/// <summary>
	/// タップされたときに行われる処理
	/// </summary>
	public void OnTap(int page)
	{
		// Advances one page unless the given page equals the current zero-based page plus one. For
		// example, on page 0, a tap with 1 does nothing, while a tap with 3 moves to page 1.
		if(page != GetPageNum() + 1)
		{
			this.NextPage();
		}
	}

	/// <summary>
	/// ページ数を指定してクリップの位置を変更する
	/// </summary>
	/// <param name="page">ページ数</param>
	/// <param name="time">ページ送りの時間</param>
	private void ChoicePage( int page, float time = 13.0f )
	{
		// Out-of-range pages are ignored, so PrePage on the first page and NextPage on the last
		// page do nothing.
		if ( page < 0 )
		{
			return;
		}
		if ( page > GetPageCountMax() )
		{
			return;
		}

		// 移動値の取得
		float value = page * GetPageMoveValue();

		// 位置情報の取得
		GameObject obj = mGuiScrollViewObject;
		Vector3 pos    = mGuiScrollViewObject.transform.localPosition;

		if ( GetScrollType() == cScrollInfoView.eScrollType.Horizontal )
		{
			// The view moves back by the offset while the clip centre moves forward by it.
			// SetSlideViewPosion writes both values itself.
			pos.x = mBaseScrollViewPos - value;
		}
		else
		{
			pos.y = mBaseScrollViewPos - value;
		}
		// In NGUI, the third argument of SpringPanel.Begin is the spring strength, so a larger
		// value settles faster.
		SpringPanel.Begin( obj, pos, time );
	}

	/// <summary>
	/// 現在のページを指定して、ページとスクロールビューの座標を直接セットする（スプリングパネルなし）
	/// </summary>
	public void SetSlideViewPosion(int page)
	{
		if ( page < 0 )
		{
			return;
		}
		if ( page > GetPageCountMax() )
		{
			return;
		}

		// 移動値の取得
		float value = page * GetPageMoveValue();

		Vector3 pos = mGuiScrollViewObject.transform.localPosition;
		if ( GetScrollType() == cScrollInfoView.eScrollType.Horizontal )
		{
			pos.x = mBaseScrollViewPos - value;
		}
		else
		{
			pos.y = mBaseScrollViewPos - value;
		}
		
		// Without a panel, the method returns before writing anything, so the position is left
		// untouched as well.
		UIPanel panel = mGuiScrollViewObject.GetComponent<UIPanel>();
		if ( panel == null )
		{
			return;
		}
		Vector4 clipPos = panel.clipRange;
		if ( GetScrollType() == cScrollInfoView.eScrollType.Horizontal )
		{
			clipPos.x = mBaseScrollCenterPos + value;
		}
		else
		{
			clipPos.y                   = mBaseScrollCenterPos + value;
		}
		mGuiScrollViewObject.transform.localPosition = pos;
		panel.clipRange                              = clipPos;

		// スプリングパネルが着いていたら削除
		SpringPanel springPanel = mGuiScrollViewObject.GetComponent<SpringPanel>();
		if ( springPanel == null )
		{
			return;
		}
		// Removing an active spring keeps an earlier ChoicePage animation from pulling the view
		// away from the page just set.
		Destroy( springPanel );
	}

	public void SetStartPage( int page )
	{
		// Presetting the current page stops Update from refreshing the buttons until the measured
		// page differs from this value.
		mPageCount = page;
	}

}
