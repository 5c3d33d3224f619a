/*
 * Unlock variant of the training payment window: it supplies the selected training record and
 * sends the unlock payment request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;
using Common.Game.Const;
using GameSys.Data.IDB.Impl;

/// <summary>
/// トレーニング解放確認ダイアログ
/// </summary>
public class cScrTrainingUnlockDialog : cScrTrainingPayment<cScrTrainingUnlockDialog>
{
	/// <summary>
	/// Reads TRAINING_ID from cTemporaryStorage and looks the record up in the training master list
	/// by its decimal string.
	/// </summary>
	protected override MstTraining GetTraining()
	{
		//	一時保管
		uint TrainingId = (uint)SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.TRAINING_ID);
		MstTrainingList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.m_training] as MstTrainingList;
		MstTraining training =  list[System.Convert.ToString(TrainingId)];

		return training;
	}

	protected override IEnumerator co_UnlockProcess()
	{
		GameObject apiRequest = new GameObject("TrainingPayment");
		cTrainingUnlockPaymentRequest script = apiRequest.AddComponent<cTrainingUnlockPaymentRequest>();
		script.SucceededCallback = new Action(UnlockProcessSuccessResult);
		script.ErrorCallback = new Action(UnlockProcessErrorResult);
		script.DestroyCallback = new Action(() =>
		{
			// The destroy callback also marks the run finished before removing the request object.
			mbFinished = true;
			GameObject.Destroy(apiRequest);
		});

		script.AttachComponent();
		script.ReqStart();

		yield return null;
	}
}
