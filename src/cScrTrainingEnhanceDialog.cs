/*
 * Confirms levelling up a training: the target is found from the next level and group id held in
 * temporary storage, and payment runs as a request object whose callbacks report the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Game.Const;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// 調教：強化ダイアログ
/// </summary>
public class cScrTrainingEnhanceDialog : cScrTrainingPayment<cScrTrainingEnhanceDialog>
{
	/// <summary>訓練情報を返す</summary>
	protected override MstTraining GetTraining()
	{
		var next_level = (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.TRAINING_NEXT_LEVEL);
		var group_id = (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.TRAINING_GROUP_ID);
		var MTL = IDBManager.Instance[eIDBD.m_training] as MstTrainingList;
		// First training with that level in that group; null when none exists.
		var training = MTL.Find(x => x.level == next_level && x.groupId == group_id);
		return training;
	}

	/// <summary>処理本体</summary>
	protected override IEnumerator co_UnlockProcess()
	{
		//AP消費処理
		GameObject apiRequest = new GameObject("TrainingPayment");
		cTrainingEnhancePaymentRequest script = apiRequest.AddComponent<cTrainingEnhancePaymentRequest>();
		script.SucceededCallback = UnlockProcessSuccessResult;
		script.ErrorCallback = UnlockProcessErrorResult;
		// Completion is signalled through mbFinished in the destroy callback, which also removes
		// the host object; the coroutine itself waits only one frame.
		script.DestroyCallback = ()=>{
			mbFinished = true;
			Destroy(apiRequest);
		};

		//Component設定リクエスト実行
		script.AttachComponent();
		script.ReqStart();

		yield return null;
	}
} // cScrTrainingEnhanceDialog
