/*
 * Requests the helper list with a margin of 20 over the number needed. After success it counts
 * what actually landed in the IDB public helper data. If the count is still short and the restart
 * limit (one by default) allows it, it asks again for the shortfall with force on and cleanup off;
 * otherwise it reports success either way. An unauthorized reply sets State to
 * StateMissionHelperUnauthorized and invokes the optional callback.
 */
using System;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

public class cGetHelperListRequest : cAPIModuleRequest<GetHelperList>, ApiModuleBase.IMessageHandlerBase, GetHelperList.IMessageHandler {
	
	// 状態
	public const int StateMissionHelperUnauthorized = 3;	// ミッション救出の権限がない
	
	// 補填した分の数
	private const uint mNeedNumPlus = 20;
	// 受諾した必要な数
	private uint mReqNeedNum;
	// 起動時の必要な数
	private uint mNeedNum;
	// リスタートした回数
	private uint mRestartCount;
	// リスタートできる最大回数
	private uint mRestartCountMax = 1;
	
	/// <summary>
	/// Missions the helper unauthorized callback.
	/// </summary>
	/// <value>The mission helper unauthorized callback.</value>
	public Action MissionHelperUnauthorizedCallback { get; set; }
	
	/// <summary>
	/// リクエストの属性を設定して実行を開始
	/// </summary>
	/// <param name='needNum'>必要な数</param>
	/// <param name='bForce'>強制取得</param>
	public void AttachComponent(uint needNum, bool bForce)
	{
		// SetReqParam writes into the module created here, so it only takes effect after
		// base.AttachComponent.
		base.AttachComponent();
		
		SetReqParam(needNum, bForce, true);
		mReqNeedNum = needNum;
		mNeedNum = needNum;
	}

	private void SetReqParam(uint needNum, bool bForce, bool bCleanUp)
	{
		if (mLoadModule != null)
		{
			// いくつかの救出/傷つけは失敗する前提で、足りない分より大目に取る
			mLoadModule.Req_NeedNum = needNum + mNeedNumPlus;
			mLoadModule.Req_ForceGet = bForce;
			mLoadModule.Req_CleanUp = bCleanUp;
		}
	}

	public void IGetHelperListSucceeded()
	{
		Debug.Log ("********************** GETHELPERLIST SUCCEEDED ************************");
		// The IDB slot is cast with as, so a slot of another type makes data null and the Count
		// check throws.
		var data = SingletonBehaviour<IDBManager>.Instance[eIDBD.public_helper_data] as PublicHelperDataList;
		// 足りない場合はリスタートする
		if (data.Count < mReqNeedNum && mRestartCount < mRestartCountMax)
		{
			SetReqParam( mReqNeedNum - (uint)data.Count, true, false );
			ReqStart();
			// Counted only after the restart is issued. The limit check above reads it on the next
			// success callback.
			mRestartCount++;
		}
		else
		{
			Succeeded(null);
		}
	}

	public void IMissionHelperUnauthorized( eApiResultCode err_code ) {
		Debug.Log ("********************** HELPER UNAUTHORIZED ************************");
		MissionHelperUnauthorized();
	}

	public void IHasNeedContinueCode(GetHelperList.eMode  current_mode ) {
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		Retry( (int)current_mode );
	}

	// ミッション救出の権限がない
	private void MissionHelperUnauthorized()
	{
		// State is set before the callback, so the callback sees the unauthorized outcome.
		State = StateMissionHelperUnauthorized;
		if (MissionHelperUnauthorizedCallback != null)
		{
			MissionHelperUnauthorizedCallback();
		}
	}
	
	// API種別
	protected override eApiInfo GetAPIInfo ()
	{
		return eApiInfo.GetHelperList;
	}
}
