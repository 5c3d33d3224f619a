/*
 * Final rating view built on the interim rating view. SetFinalRatingInfo fills in the interim
 * part, then sets the total-rank trophy sprite, gives the parameter bonus roll-up label its target
 * value, and shows up to three medals from the rating history. CloseWindow moves to the next scene
 * and ends the FinalRating scene in the Doll group. WaitActive is a coroutine that polls every
 * frame until the named button exists and is active, then clears and rebinds its handler.
 */
using UnityEngine;


/// <summary>
/// 評価情報View
/// </summary>
public class cFinalRatingInfoView : cInterimRatingInfoView
{
	private const string mMedalsPath = "Medals";
	private const string mMedalFirstPath = "Medals/Sprite(medal)1stRun";
	private const string mMedalSecondPath	= "Medals/Sprite(medal)2ndRun";
	private const string mMedalThirdPath	= "Medals/Sprite(medal)3rdRun";
	
	private string mTotalRankObjectPath = "Trophy/Icon/Trophy_Picot/Sprite(Trophy)";
	private string mParamObjectPath = "ParaBonus/Sprite(race_obibg)/Anchor/ofset/cmn_font(Bonus)";



	/// <summary>
	/// 最終結果情報の設定
	/// </summary>
	/// <param name="info"></param>
	public void SetFinalRatingInfo(cFinalRatingInfo info)
	{
		// 中間情報を設定
		this.SetInterimRationInfo(info);

		// 合計順位設定
		this.SetTotalRank(info.RatingInfo.MakeTotalRankSpriteName());
		// パラメーターボーナス設定
		this.SetParamBonus(info.ParamBonus);
		// メダル結果設定
		this.SetRankHistory(info.RatingInfo.GetRatingHistory());
	}



	/// <summary>
	/// ボタンがアクティブになるまでボタンの関数を登録しない
	/// </summary>
	private System.Collections.IEnumerator WaitActive()
	{
		while (true)
		{
			// GameObject.Find searches the whole scene by name, not just this view's children.
			GameObject btnObj = GameObject.Find(mButtonName);
			if (btnObj != null && btnObj.activeInHierarchy)
			{
				cButtonUtl.ClearButtonEvent(mButtonName);
				cButtonUtl.AddButtonEvent(mButtonName, this, mButtonEventName);
				break;
			}

			yield return null;
		}
	}


	/// <summary>
	/// 取得したメダルを表示
	/// </summary>
	private void SetRankHistory(int[] historys)
	{
		if (historys != null)
		{
			string[] medalPath = new string[]{ mMedalFirstPath, mMedalSecondPath, mMedalThirdPath };
			// Entry 0 of the history is skipped. For example, a history of [x, 0, 2] sets two
			// medals: rank 1 as "cmn_medal01" with label "1", and rank 3 as "cmn_medal03" with
			// label "3".
			for (int i = 0; i < historys.Length - 1 && i < medalPath.Length; i++)
			{
				// Stored ranks are zero-based; adding 1 gives the displayed rank.
				int nRank = historys[i + 1] + 1;
				
				GameObject medalObj = cGameObjectUtl.FindInChildren(this.gameObject, medalPath[i]);
				string medalSprite = ("cmn_medal" + string.Format("{0:D2}", (nRank)));
				cNguiUtl.SetSprite(medalObj, medalSprite);
				medalObj = cGameObjectUtl.FindInChildren(medalObj , "cmn_font(Lv)");
				cNguiUtl.SetLabel(medalObj, nRank.ToString());
			}
		}
	}
	private void SetTotalRank(string spriteName)
	{
		Transform totalRankTransform = this.transform.Find(this.mTotalRankObjectPath);
		cSpriteUtl.SetSprite(totalRankTransform, spriteName);
	}
	private void SetParamBonus(int param)
	{
		Transform paramBonusTransform = this.transform.Find(this.mParamObjectPath);
		cLabelRollUp labelRollUp = paramBonusTransform.GetComponent<cLabelRollUp>();
		// Only the target value is set here; the cLabelRollUp component drives the label from that
		// target.
		labelRollUp.targetValue = param;
	}
	protected override void CloseWindow()
	{
		// The next scene is set before the current FinalRating scene is ended.
		this.SetNextScene();
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "FinalRating",false);
	}
}
