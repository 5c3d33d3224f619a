/*
 * Receives the Authorization module's messages by method name and turns each into this request's
 * outcome: success, a State value with an optional callback, or a new start through ReqStart with
 * a mode number. Before the module is attached, IDBManager is marked dirty. GetAPIInfo reports the
 * API last recorded by the module, not a fixed one.
 */
using System;
using UnityEngine;

using EvviNix.Game.Const;

using GameSys.Data;

public class cAuthorizationRequest : cAPIModuleRequest<Authorization>, Authorization.IMessageHandler
{
	//
	//  定数
	//

	public const int StateMissingAccount = 3;
	public const int StateVersionErrorCode = 4;

	//
	//  プロパティ
	//

	public System.Action MissingAccountCallback { set; get; }
	public System.Action VersionErrorCodeCallback { set; get; }

	//
	//  メソッド
	//

	public override void AttachComponent()
	{
		//再取得可能にしておく
		SingletonBehaviour<IDBManager>.Instance.SetDirty( true );
		
		base.AttachComponent();
	}

	public void ICreateAccountSucceeded()
	{
		Debug.Log( "********************** ICreateAccountSucceeded ************************" );
		// The restart is requested before the stored user ID is cleared.
		ReqStart( 2 );
		//ユーザーIDを削除
		cSmartbeatUtl.SetUserId(string.Empty);
	}

	public void ILoginSucceeded()
	{
		Debug.Log( "********************** ILoginSucceeded ************************" );

		//ここにたどり着いたってことは、おそらく全てのデータがそろってる　はず
		AuthorizationSucceeded();
	}

	public void IExistLocalAccountInfo()
	{
		Debug.Log( "********************** IExistLocalAccountInfo ************************" );
		ReqStart( 2 );
	}

	public void IDefaultFaultNotify()
	{
		Debug.Log( "********************** IDefaultFaultNotify ************************" );
		ReqStart( 1 );
	}

	public void IMissingAccount()
	{
		Debug.Log( "********************** IMissingAccount ************************" );
		MissingAccount();
	}

	public void IHasNotFoundCode()
	{
		Debug.Log( "********************** IHasNotFoundCode ************************" );
		ReqStart( 1 );
	}

	public void IHasVersionErrorCode(eApiResultCode err_code)
	{
		Debug.Log( "********************** NEED NEWEST VERSION ************************" );
		VersionErrorCode();
	}

	//
	//  内部メソッド
	//

	private void AuthorizationSucceeded()
	{
		Succeeded();
	}

	private void MissingAccount()
	{
		// State is written before the callback runs, so the callback can read StateMissingAccount
		// from it.
		State = StateMissingAccount;

		if ( MissingAccountCallback != null )
			MissingAccountCallback();
	}

	private void VersionErrorCode()
	{
		State = StateVersionErrorCode;

		if ( VersionErrorCodeCallback != null )
			VersionErrorCodeCallback();
	}

	//
	//  基底メソッド
	//

	protected override eApiInfo GetAPIInfo()
	{
		// LastAPI reads the module packet's latest API name, so the value changes as the module
		// posts different APIs.
		return mLoadModule.LastAPI;
	}
}
