using System;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// ランキングのスクロール情報ビュークラス.
/// </summary>
public class cRankingScrollInfoView : cScrollInfoView
{
	#region メンバ変数

	/// <summary>
	/// ランキングリスト.
	/// </summary>
	private List<cRankingInfo> mRankingList;
	
	/// <summary>
	/// ページ表示ラベル.
	/// </summary>
	private UILabel mPageLabel;
	
	/// <summary>
	/// ページ.
	/// </summary>
	private int mPage;

	/// <summary>
	/// ページ最大数.
	/// </summary>
	private int mPageMax;
	
	/// <summary>
	/// ページ変更時に呼び出すデリゲートオブジェクト.
	/// </summary>
	public Action PageChangeAction;
	
	#endregion
		

	/// <summary>
	/// ページプロパティの取得.
	/// </summary>
	public int Page
	{
		get { return mPage; }
	}

	/// <summary>
	/// ページ最大数プロパティの取得.
	/// </summary>
	public int PageMax
	{
		get { return mPageMax; }
	}

	#region パブリック関数
	
	/// <summary>
	/// 情報ビューをセットする.
	/// </summary>
	/// <param name="rankingList">ランキングリスト.</param>
	/// <param name="page">ページ.</param>
	/// <param name="pageMax">ページ最大数.</param>
	public void SetInfoView( List<cRankingInfo> rankingList, int page, int pageMax )
	{
		mRankingList = rankingList;
		// Page and pageMax are zero-based; pageMax is the index of the last page, not the page
		// count.
		mPage        = page;
		mPageMax     = pageMax;

		List<cRankingInfo> rankingInfoList = rankingList;

		// Old panels are removed before the new page is built, so rows from the previous page
		// never stay behind.
		DeleteScrollObjectAll( false );

		// 情報パネルをセットする
		SetRankingPanelInfoView( rankingInfoList );

		// スクロールビューの位置を初期化する.
		InitScrollViewPosion();
	}
	
	#endregion

	#region プライベート関数
	
	/// <summary>
	/// 情報パネルをセットする.
	/// </summary>
	/// <param name="rankingList">ランキングインフォリスト</param>
	private void SetRankingPanelInfoView( List<cRankingInfo> rankingList )
	{
		// 情報パネルを作成する
		cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();
		GameObject infoView = null;
		for ( int i = 0, iMax = rankingList.Count; i < iMax; i++ )
		{
			infoView = creator.CreateRankingPanel( rankingList[ i ], null );
			// Panels are added in list order, so the scroll order follows the order of
			// rankingList.
			AddScrollObject( infoView, true );
		}

		// ページの設定
		SetPageLabel( mPage );
	}

	/// <summary>
	/// ページのラベルをセットする.
	/// </summary>
	/// <param name="page">ページ.</param>
	private void SetPageLabel( int page )
	{
		UILabel pageLabel = GetPageLabel();
		if ( pageLabel == null )
		{
			return;
		}

		// Both numbers are shown one-based: page 0 with pageMax 4 shows " 1/ 5".
		int no = page + 1;
		int pageMax = mPageMax + 1;

		pageLabel.text = string.Format( "{0,2}/{1,2}", no, pageMax );
	}

	/// <summary>
	/// ページラベルの取得.
	/// </summary>
	private UILabel GetPageLabel()
	{
		if ( mPageLabel != null )
		{
			// 2回目以降ははキャッシュしたものを返す.
			return mPageLabel;
		}

		const string objName = "cmn_font(page)";
		// The label lives two levels above this view, so this depends on the prefab hierarchy.
		GameObject obj = cGameObjectUtl.FindInChildren( transform.parent.parent.gameObject, objName );
		if ( obj == null )
		{
			return null;
		}
		
		mPageLabel = obj.GetComponent<UILabel>();
		return mPageLabel;
	}

	/// <summary>
	/// ページを戻す.
	/// </summary>
	private void PageBack()
	{
		// Paging stops at the first and last page, and PageChangeAction runs only when the page
		// really changes, so it must fetch and redraw the new page.
		if ( 0 < mPage )
		{
			mPage--;
			if ( PageChangeAction != null )
			{
				PageChangeAction();
			}
		}
	}
	
	/// <summary>
	/// ページを進める.
	/// </summary>
	private void PageNext()
	{
		int max = mPageMax;
		if ( mPage < max )
		{
			mPage++;
			if ( PageChangeAction != null )
			{
				PageChangeAction();
			}
		}
	}
	
	/// <summary>
	/// アクティブになったときのイベント.
	/// </summary>
	private void OnEnable()
	{
		// ページ戻し
		cButtonUtl.AddButtonEvent( "line01/Sprite (cmn_button12)", this, "PageBack" );

		// ページ進め
		cButtonUtl.AddButtonEvent( "line01/Sprite (cmn_button13)", this, "PageNext" );
	}
	
	/// <summary>
	/// 非アクティブになったときのイベント.
	/// </summary>
	private void OnDisable()
	{
		// Only the list is released; page and pageMax stay until the next SetInfoView.
		mRankingList = null;
	}
	
	#endregion
}
