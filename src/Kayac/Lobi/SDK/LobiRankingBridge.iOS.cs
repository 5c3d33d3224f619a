using UnityEngine;
using Kayac.Lobi.SDK;

namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// LobiSrankingブリッジ
	/// </summary>
	/// <remarks>
	/// LobiSランキング関連の呼び出しを行う
	/// </remarks>
	public class LobiRankingBridge
	{
		/// <summary>
		/// ランキングを表示する
		/// </summary>
		public static void PresentRanking ()
		{
			// Calls static Java presentRanking on the native class, looked up by full name each
			// time.
			AndroidJavaClass lobiRankingBridge = new AndroidJavaClass ("com.kayac.lobi.sdk.ranking.unity.LobiRankingBridge");
			lobiRankingBridge.CallStatic ("presentRanking");
		}
	}
	

}
