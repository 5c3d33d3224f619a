// --------------------------------------------------
/// @file	cRaceBarometerUI.cs
/// @brief	ステータス表示UI
// --------------------------------------------------
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// cRaceBarometer
/// レース用バロメータ表示UI
/// </summary>
public class cRaceBarometerUI : MonoBehaviour
{
	/// <summary>
	/// The banner root shared by View, PlayAnimation, IsPlayingAnimation and ViewObject.
	/// </summary>
	const string GuideRootObjectName = "Sprite(cmn_bg13)";

	#region メンバ
	
	/// <summary>
	/// Built once per component, and already sorted by priority by its constructor.
	/// </summary>
	private Race.cBarometerList BarometerList = new Race.cBarometerList();		// バロメータリスト
	private Race.cBarometer		PlayingBarometer = null;						// 再生中のバロメータ
	private List<Race.cBarometerView>	ViewList = new List<Race.cBarometerView>();	// 視覚情報リスト
	private cRound Round;
	
	#endregion
	
	
	#region メインループ
	
	/// <summary>
	/// 初期化を行います。
	/// </summary>
	void Awake()
	{
		View(null);	// 非表示に

		Round = cRound.GetManager();
	}	
	
	/// <summary>
	/// スタート時に呼び出されます。
	/// </summary>
	void Start()
	{
	}
	
	
	/// <summary>
	/// 更新を行います。
	/// </summary>
	void Update()
	{
		// レース実行中でないとき
		if(!Round.IsRunningRace() || Round.mGameTimer.isStopped)
		{
			return;
		}
		
		// アニメーション中だったら弾く
		if(IsPlayingAnimation())
		{
			// No new selection happens while the banner animation runs, so a shown banner stays
			// until its animation ends. A missing root or Animation also counts as playing.
			return;
		}
		
		
		// 選定したバロメータリスト
		var selectedBaroList = BarometerList.SelectList(1);

		// ビュー型に変換する
		var viewList = new List<Race.cBarometerView>();
		// Only group 1 barometers are turned into views.
		selectedBaroList.ForEach(v => viewList.Add(new Race.cBarometerView(){ Barometer = v }));

		// 再生済みフラグを引き継ぐ
		foreach(var view in viewList)
		{
			// 重複チェック
			var check = ViewList.Find(v => v.Barometer.Equals(view.Barometer));
			// The list hands back the same cBarometer instances every frame, so matching by Equals
			// finds the previous view of the same entry. An entry that dropped out of the
			// selection loses its flag and plays again if it comes back.
			if(check == null)
			{
				continue;
			}
		
			view.FinishedPlayAnimation = check.FinishedPlayAnimation;
		}
	
		ViewList = viewList;

		// 再生してないものを選択する 
		Race.cBarometerView selectedView = ViewList.Find(v => v.FinishedPlayAnimation == false);

		// 表示と再生を行います
		if(selectedView != null)
		{
			// Takes the first unplayed view in priority order.
			View(selectedView.Barometer);	
		}
		else
		{
			// When every active banner has played, the banner root is hidden.
			ViewObject(false);
		}
	}
	
	#endregion
	
	#region 表示データ

	/// <summary>
	/// 表示・再生を行う
	/// </summary>
	/// <param name="barometer">バロメータ</param>
	private void View(Race.cBarometer barometer)
	{
		if(barometer == null)
		{
			return;	
		}
		
		// 再生中の物をセットし、アニメ中は弾く
		PlayingBarometer = barometer;
		
		// 視覚情報リストに再生済みとして登録
		var imateView = ViewList.Find(v => v.Barometer.Equals(barometer));	// 型重複チェック
		if(imateView != null)
		{
			// Marked before the animation starts, so the next Update will not pick the same entry
			// again.
			imateView.FinishedPlayAnimation = true;	
		}

		// 表示オン
		ViewObject(true);
		Debug.Log("cRaceBarometerUI.View type:{0}", barometer.Type);

		Transform tr = null;
		
		tr = transform.FindChild(GuideRootObjectName);
		TransformUtl.SetActive(tr, true);
		
		tr = transform.Find("Sprite(cmn_bg13)/cmn_font");
		if(tr != null) cNguiUtl.SetLabel(tr.gameObject, barometer.Explain); 
		
		tr = transform.Find("Sprite(cmn_bg13)/Icon");
		if(tr != null) cSpriteUtl.SetSprite(tr.gameObject, barometer.IconName); 
		
		// 再生処理
		PlayAnimation();
		PlaySE();
	}
	
	/// <summary>
	/// 再生。
	/// </summary>
	private void PlayAnimation()
	{
		var tr = transform.FindChild(GuideRootObjectName);
		if(tr == null)
		{
			return;	
		}

		if(tr.animation == null)
		{
			return;
		}
		
		tr.animation.Play();
		
		// 再生したら null にしていて状態確認
		PlayingBarometer = null;
	}
	
	/// <summary>
	/// SE再生。
	/// </summary>
	private void PlaySE()
	{
		// Plays sound effect 92 with the second argument false.
		SoundController.Instance.PlaySe(92, false);
	}
	
	#endregion
	
	#region モノ

	/// <summary>
	/// レース表示。
	/// </summary>
	public void ViewObject(bool view)
	{
		TransformUtl.SetActiveChild(transform, GuideRootObjectName, view);
	}
	
	#endregion
	
	#region プライベート関数
	
	/// <summary>
	/// バロメータが再生中かを返す
	/// </summary>
	private bool IsPlayingAnimation()
	{
		var tr = transform.FindChild(GuideRootObjectName);
		if(tr == null)
		{
			// Treating a missing object as playing keeps Update from selecting at all.
			return true;	
		}

		if(tr.animation == null)
		{
			return true;
		}

		if(tr.animation.isPlaying)
		{
			return true;
		}

		return false;
	}

	#endregion
}
