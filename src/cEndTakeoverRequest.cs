/*
 * Drives the EndTakeover module with a user ID and password and maps its messages onto outcomes.
 * Success is passed to Succeeded together with the EndTakeoverResult. Each of the four failure
 * messages sets its own State constant and then invokes its optional callback.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data;

public class cEndTakeoverRequest : cAPIModuleRequest<EndTakeover>, EndTakeover.IMessageHandler
{
	//
	//  定数
	//

	public const int StateTakeoverDataNotFound = 3;
	public const int StateAccountNotFound = 4;
	public const int StateInvalidParam = 5;
	public const int StateInvalidTakeoverState = 6;

	//
	//  プロパティ
	//

	public System.Action TakeoverDataNotFoundCallback { set; get; }
	public System.Action AccountNotFoundCallback { set; get; }
	public System.Action InvalidParamCallback { set; get; }
	public System.Action InvalidTakeoverStateCallback { set; get; }

	/// <summary>
	/// This overload takes the credentials and copies them onto mLoadModule after
	/// base.AttachComponent has run; they are dropped when mLoadModule is null.
	/// </summary>
	public void AttachComponent(string userId, string pass)
	{
		base.AttachComponent();
		//移行IDを取得してAPIに渡す
		if(mLoadModule != null){
			mLoadModule.Req_UserId = userId;
			mLoadModule.Req_Password = pass;
		}
	}

	//
	//  メソッド
	//

	public void IEndTakeoverSucceeded(EndTakeover.EndTakeoverResult endTakeoverResult)
	{
		Debug.Log( "********************** TAKE OVER SUCCEEDED ************************" );
		// The result is dereferenced here, so a null result would throw before Succeeded is
		// reached.
		Debug.Log("endTakeoverResult:" + endTakeoverResult.gameuserId);
		EndTakeoverSucceeded(endTakeoverResult);
	}

	public void ITakeoverDataNotFound(eApiResultCode err_code)
	{
		Debug.Log( "********************** ITakeoverDataNotFound [ " + err_code + " ]  ************************" );
		TakeoverDataNotFound();
	}

	public void IAccountNotFound(eApiResultCode err_code)
	{
		Debug.Log( "********************** IAccountNotFound [ " + err_code + " ]  ************************" );
		AccountNotFound();
	}

	public void IInvalidParam(eApiResultCode err_code)
	{
		Debug.Log( "********************** IInvalidParam [ " + err_code + " ]  ************************" );
		InvalidParam();
	}

	public void IInvalidTakeoverState(eApiResultCode err_code)
	{
		Debug.Log( "********************** IInvalidTakeoverState [ " + err_code + " ]  ************************" );
		InvalidTakeoverState();
	}
	//
	//  内部メソッド
	//

	private void EndTakeoverSucceeded(EndTakeover.EndTakeoverResult endTakeoverResult)
	{
		Succeeded(endTakeoverResult);
	}

	private void TakeoverDataNotFound()
	{
		// As on every failure path here, State is set first so that the callback sees the new
		// value.
		State = StateTakeoverDataNotFound;

		if ( TakeoverDataNotFoundCallback != null )
			TakeoverDataNotFoundCallback();
	}

	private void AccountNotFound()
	{
		State = StateAccountNotFound;

		if ( AccountNotFoundCallback != null )
			AccountNotFoundCallback();
	}

	private void InvalidParam()
	{
		State = StateInvalidParam;

		if ( InvalidParamCallback != null )
			InvalidParamCallback();
	}

	private void InvalidTakeoverState()
	{
		State = StateInvalidTakeoverState;

		if ( InvalidTakeoverStateCallback != null )
			InvalidTakeoverStateCallback();
	}

	//
	//  基底メソッド
	//

	protected override eApiInfo GetAPIInfo()
	{
		// A fixed API, unlike cAuthorizationRequest, which follows the module's last API.
		return eApiInfo.EndTakeover;
	}
}
