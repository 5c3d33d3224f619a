using System.Collections.Generic;

/// <summary>
/// 報酬リスト情報.
/// </summary>
public class cRatingRewardInfo
{
	// 報酬リスト.
	private List<cRewardDetail> mRewardList;
	// レーティング情報.
	private cInterimRatingInfo mRatingInfo;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cRatingRewardInfo(List<cRewardDetail> rewardList, cInterimRatingInfo rating)
	{
		// Stores the list and rating info as given, without copying.
		mRewardList = rewardList;
		mRatingInfo = rating;
	}

	/// <summary>
	/// 報酬リストのアクセサ.
	/// </summary>
	public List<cRewardDetail> RewardList
	{
		get
		{
			return mRewardList;
		}
	}

	/// <summary>
	/// レーティング情報のアクセサ.
	/// </summary>
	public cInterimRatingInfo RatingInfo
	{
		get
		{
			return mRatingInfo;
		}
	}
}
