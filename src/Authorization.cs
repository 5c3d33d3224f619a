/*
 * Runs one of three account steps chosen by Mode and reports each outcome to the other components
 * on the same game object with SendMessage, naming the method after an eMessageHandler entry. The
 * two request modes post a packet whose delegate parses the reply, stores what it returns and
 * always clears ResWait; the coroutine polls that flag. ResSuccess is set only after a parsed
 * success, so the success message comes from the coroutine, while every failure message is sent
 * earlier from inside the delegate. CreateAccount saves the new game user id, and Login saves the
 * session id in two places.
 */
using System.Collections;
using System;
using EvviNix.Game.Const;


/// <summary>
/// アカウント作成とログイン. The account (app id, password, game user id) is kept in CommData, the
/// session in CommData and ServerAccess.SessionKey.
/// Default checks the local account, CreateAccount makes one, Login opens a session.
/// </summary>
public class Authorization : ApiModuleBase {

	//--- サーバー返答データ型定義 ---
	[Serializable]
	public class CreateAccountResult
	{
		/// <summary>
		/// LitJson fills this from the reply member of the same name; the delegate stores it as the
		/// account's game user id.
		/// </summary>
		public string gameuserId;
	}

	[Serializable]
	public class LoginResult
	{
		/// <summary>
		/// Copied by the Login delegate into both ServerAccess.SessionKey and the saved CommData
		/// session.
		/// </summary>
		public string sessionId;
	}


	// The server doesn't know the account of the last Login.
	bool AccountNotFound { set; get; }

	public Authorization()
		: base()
	{
	}

	// The request wrappers only attach this module: it starts itself in Default mode.
	private void Start()
	{
		StartCoroutine("CoMain");
	}

	protected override IEnumerator CoMain()
	{
		// A Mode outside the three cases matches no branch, and the coroutine ends without sending
		// anything.
		eMode current_mode = (eMode)Mode;
		SystemData.CommData comm_data = SysDataManager.Get<SystemData.CommData>();

		switch( current_mode )
		{
			case eMode.Default:
			{
				// 端末にアカウントがあればログイン、なければ作成
				if( !string.IsNullOrEmpty( comm_data.account.gameuserID.Val ) )
				{
					// Only the presence of a stored game user id is checked here; whether the
					// server still knows it is found out by Login.
					this.gameObject.SendMessage( eMessageHandler.IExistLocalAccountInfo.ToString() );
				}
				else
				{
					this.gameObject.SendMessage( eMessageHandler.IDefaultFaultNotify.ToString() );
				}
				yield break; }

			case eMode.CreateAccount:
			{
				// Both flags are reset before the post, so a success left over from an earlier run
				// cannot pass the check after the wait.
				ResWait		= true;
				ResSuccess	= false;

				// The app id and the password are this device's own and outlive a takeover.
				if( string.IsNullOrEmpty( comm_data.account.appID.Val ) )		comm_data.account.appID.Val		= Guid.NewGuid().ToString("N");
				if( string.IsNullOrEmpty( comm_data.account.password.Val ) )	comm_data.account.password.Val	= Guid.NewGuid().ToString("N");
				// Saved before the request, so a failed or cancelled attempt reuses the same pair
				// next time instead of generating new ones.
				SysDataManager.SaveAt<SystemData.CommData>();

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._CreateAccount_DelegateWithData;

				APIPacket.SetParam( "app_id", comm_data.account.appID.Val );
				APIPacket.SetParam( "password", comm_data.account.password.Val );
				APIPacket.SetParam( "version", SingletonBehaviour<ConfigSelector>.Instance.Comm.ClientVersion );

				APIPacket.post<ServerAccess.Result>( eApiInfo.CreateAccount );

				// Ends only once the delegate has run, because every branch there falls through to
				// the ResWait reset.
				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				// On failure the delegate has already sent the matching message, so the coroutine
				// ends without a second one.
				if( this.ResSuccess == false ){ yield break; }

				this.gameObject.SendMessage( eMessageHandler.ICreateAccountSucceeded.ToString() );
				yield break; }

			case eMode.Login:
			{
				ResWait		= true;
				ResSuccess	= false;
				// Cleared so that a not-found result from an earlier Login cannot redirect this
				// one.
				AccountNotFound	= false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate	= this._Login_DelegateWithData;

				APIPacket.SetParam( "gameuser_id", comm_data.account.gameuserID.Val );
				APIPacket.SetParam( "password", comm_data.account.password.Val );
				APIPacket.SetParam( "version", SingletonBehaviour<ConfigSelector>.Instance.Comm.ClientVersion );

				APIPacket.post<ServerAccess.Result>( eApiInfo.Login );

				while( this.ResWait ){ yield return genDefaultApiResponceWaitObject(); }

				// The new account is made once this wait is over, so that its own wait runs alone.
				if( this.AccountNotFound ){ this.gameObject.SendMessage( eMessageHandler.IHasNotFoundCode.ToString() ); yield break; }

				if( this.ResSuccess == false ){ yield break; }

				this.gameObject.SendMessage( eMessageHandler.ILoginSucceeded.ToString() );
				yield break; }
		}
	}

	//--- 完了コールバック ---
	private void _CreateAccount_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case eApiResultCode.Success:
			{
				// Stays null when LitJson throws, because the exception is caught; the null check
				// below turns that into CommResponseDecodeFailed instead of success.
				CreateAccountResult iResult = null;
				try{
					iResult = LitJson.JsonMapper.ToObject<CreateAccountResult>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"CreateAccountResult");
				}

				if( iResult == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				// 作成したアカウントを保存
				SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val = iResult.gameuserId;
				// Saved at once, so the new id outlives a restart that happens before Login.
				SysDataManager.SaveAt<SystemData.CommData>();

				this.ResSuccess	= true;
				break;
			}

			// The three version codes share one message and pass the code, so the receiver can
			// tell them apart.
			case eApiResultCode.InvalidVersion:
			case eApiResultCode.InvalidAppVersion:
			case eApiResultCode.InvalidResVersion:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasVersionErrorCode.ToString(), result_code );
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		// Placed after the switch, so every result code, including a parse failure, releases the
		// wait in CoMain.
		this.ResWait	= false;
	}

	private void _Login_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch( result_code )
		{
			case eApiResultCode.CommConnectionCanceledByUser:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code );
				break;
			}

			case eApiResultCode.Success:
			{
				LoginResult iResult = null;
				try{
					iResult = LitJson.JsonMapper.ToObject<LoginResult>( result_data );
				}catch( Exception e ){
					Debug.LogException(e);
					Debug.LogError("Data parse error in "+"LoginResult");
				}

				if( iResult == null )
				{
					APIPacket.currentResultDump();
					this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				// セッションを保存
				ServerAccess.SessionKey = iResult.sessionId;
				SysDataManager.Get<SystemData.CommData>().session.sessionID.Val = iResult.sessionId;
				SysDataManager.SaveAt<SystemData.CommData>();

				this.ResSuccess	= true;
				break;
			}

			// The server no longer knows this account: a new one is made.
			case eApiResultCode.AccountNotFound:
			{
				// No message is sent here, and ResSuccess stays false; the flag alone makes the
				// coroutine send IHasNotFoundCode after the wait.
				this.AccountNotFound	= true;
				break;
			}

			// The account exists but refuses this device's password.
			case eApiResultCode.LoginFailed:
			{
				this.gameObject.SendMessage( eMessageHandler.IMissingAccount.ToString() );
				break;
			}

			case eApiResultCode.InvalidVersion:
			case eApiResultCode.InvalidAppVersion:
			case eApiResultCode.InvalidResVersion:
			{
				this.gameObject.SendMessage( eMessageHandler.IHasVersionErrorCode.ToString(), result_code );
				break;
			}

			default:
			{
				APIPacket.currentResultDump();
				this.gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code );
				break;
			}
		}

		this.ResWait	= false;
	}


	/// <summary>
	/// SendMessage calls methods by name through eMessageHandler's ToString, so a name here and its
	/// enum entry must be renamed together.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase {
		void ICreateAccountSucceeded();
		void ILoginSucceeded();
		void IExistLocalAccountInfo();
		void IDefaultFaultNotify();
		void IMissingAccount();
		void IHasNotFoundCode();
		void IHasVersionErrorCode( eApiResultCode err_code );
	}

	private enum eMessageHandler {
		ICreateAccountSucceeded,
		ILoginSucceeded,
		IExistLocalAccountInfo,
		IDefaultFaultNotify,
		IMissingAccount,
		IHasNotFoundCode,
		IHasVersionErrorCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}


	//--- state ---
	public enum eMode {
		/// <summary>
		/// Default posts nothing and only checks local data.
		/// </summary>
		Default,
		CreateAccount,
		Login,
	}
}
