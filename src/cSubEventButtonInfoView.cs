/*
 * Hands sub-event button data to the base class with the flag set to false. It unlocks a scenario
 * by creating a temporary GameObject holding an unlock request keyed by button type and scenario
 * event id; the success action runs only on success, and the host object is destroyed when the
 * request ends.
 */
using System;
using UnityEngine;
/// <summary>
/// サブイベントボタン情報をビューに設定するスクリプトの基底クラス.
/// </summary>
public class cSubEventButtonInfoView : cEventButtonInfoView
{
	/// <summary>
	/// サブイベントボタン情報を設定する
	/// </summary>
	/// <param name="info"></param>
	public void SetSubEventButtonInfo(cSubEventButtonInfo info)
	{
		SetEventButtonInfo(info, false);
	}

	protected override void UnlockScenario(System.Action success, System.Action error)
	{
		// APIリクエスト用のオブジェクトを作成
		GameObject apiRequest = new GameObject("UnlockUniqueScenario");
		cUnlockUniqueScenarioRequest request = apiRequest.AddComponent<cUnlockUniqueScenarioRequest>();

		// リクエストコンポーネントにデータを添付
		request.AttachComponent((int)mEventButtonInfo.Type, mEventButtonInfo.ScnEvent.EvtId);

		// 成功時
		request.SucceededCallback = () =>
		{
			if (success != null)
			{
				success();
			}
		};

		// 終了時
		request.DestroyCallback = () =>
		{
			// 停止
			GameObject.Destroy(apiRequest);
		};

		// 開始
		request.ReqStart();
	}
}
