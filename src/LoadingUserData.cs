/*
 * Loads a user's saved state from the server as a chain of steps: doll headers, doll data for
 * those headers, inventory, two mission sets, achievement flags, sequence data and helper dolls,
 * then reports completion. CoMain runs the single step selected by Mode. It posts one request,
 * polls until the step's result delegate clears ResWait, and calls reqStart with the next mode
 * only if the delegate set ResSuccess. Each delegate passes response sections into IDBManager
 * tables and reports progress, retry, user cancellation or fatal error through SendMessage on this
 * GameObject. ResWait and ResSuccess are the only state shared between the coroutine and the
 * delegates.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const;
using LitJson;
using DollHelper = GetDollHelper.Helper;

public class LoadingUserData : ApiModuleBase
{

	#region 各種データクラス

	/// <summary>
	/// Response shape for the inventory step; both strings are passed as they stand to
	/// IDBManager.ProcessResultData rather than parsed here.
	/// </summary>
	[System.Serializable]
	private class UserInventory {
		public string	inventory;
		public string	parts_entity;
	}

	/// <summary>
	/// Response shape shared by both mission steps; where each list is stored depends on the mode,
	/// through convertModeToAchiveIDBD and convertModeToMissionIDBD.
	/// </summary>
	[System.Serializable]
	private class UserMissionData {
		public string	achieve_list;
		public string	mission_list;
	}

	/// <summary>
	/// Response shape for the doll header step; besides the two strings for IDBManager it carries
	/// three limits that are copied into the inventory and friend managers on success.
	/// </summary>
	[System.Serializable]
	private class HeaderDataList {
		public string	headers;
		public string	mst_age_dolls;
		public int inventory_slot_max = 0;
		public int make_new_doll_inventory_slots = 0;
		public int friend_max = 0;
	}

	/// <summary>
	/// Response shape for the achievement step; each string goes to its own flags table, and skill
	/// is the only one that may be null or empty.
	/// </summary>
	[System.Serializable]
	private class UserAchievementDataList {
		public string	achievementTraining;
		public string	trainingUnlock;
		public string	userCommon;
		public string	dollCommon;
		public string	missionCtgUnlock;
		public string	mission;
		public string	uniqueEvent;
		public string	skill;
	}

	#endregion

	#region モジュールのベースとなる各種定義

	/// <summary>
	/// Step order of the chain, in the order CoMain advances through it. Default and
	/// GetUserDollHeader run the same step, and MAX is the step that only announces completion.
	/// </summary>
	public enum eMode {
		Default = 0,
		GetUserDollHeader,
		GetUserDollData,
		GetUserInventory,
		GetUserMissionData1,
		GetUserMissionData2,
		GetUserAchievementData,
		GetUserSequenceData,
		GetUserHelperData,
		MAX,
	};

	/// <summary>
	/// Each name is sent with ToString as a SendMessage method name, so it must match a receiving
	/// method exactly; renaming one without its handler breaks that message.
	/// </summary>
	private enum eMessageHandler
	{
		IMissingHeaders = 0,
		IUserDataLoadingSucceeded,
		IProgressUpdateNortify,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	};

	/// <summary>
	/// Callbacks specific to this loader; IProgressUpdateNortify receives the mode that has just
	/// completed, not the next one.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IMissingHeaders();
		void IUserDataLoadingSucceeded();
		void IProgressUpdateNortify(eMode completed_mode );
	};

	#endregion

	#region ユーザー状態管理

	/// <summary>
	/// Begins the chain at whatever step Mode currently holds.
	/// </summary>
	private void Start() {
		StartCoroutine("CoMain");
	}

	#endregion

	#region ユーザ情報ロード

	/// <summary>
	/// Runs exactly one step and then ends; the chain continues only through reqStart on success.
	/// On any failure the coroutine simply ends, leaving recovery to the receivers of the error
	/// messages.
	/// </summary>
	protected override IEnumerator CoMain ()
	{
		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( (eMode)Mode ){
		case eMode.Default:
		case eMode.GetUserDollHeader:
			{	// ドールヘッダーを受信
				// ResSuccess is reset so a success left over from the previous step cannot advance
				// the chain; ResWait is raised before posting because the delegate clears it.
				ResWait = true;
				ResSuccess = false;

				// Clearing and re-initialising the packet drops parameters and the delegate left
				// by an earlier step, such as doll_no_list or kind.
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _GetUserDollsHeaderList_DelegateWithData;
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserDollsHeaderList , false , false );
				// Polls every 0.1 seconds until the result delegate sets ResWait to false.
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserDollData );
				}
			}
			yield break;
		case eMode.GetUserDollData:
			{	// ドールのデータを取得

				// ドールデータが一つも無い可能性が出たので強制的に例外としてのハンドルを起動する
				GameSys.Data.IDB.Impl.DollHeaderList doll_headers = mIDBManager[ GameSys.Data.IDB.eIDBD.doll_headers ] as GameSys.Data.IDB.Impl.DollHeaderList;
				// An empty header list only raises IMissingHeaders; the step still goes on and
				// posts a request with an empty doll_no_list.
				if( doll_headers.Count == 0 ) {
					gameObject.SendMessage( eMessageHandler.IMissingHeaders.ToString() );
				}

				ResWait = true;
				ResSuccess = false;

				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				APIPacket.Delegate = _GetUserDollDataList_DelegateWithData;
				// Doll numbers are sent as strings, one per header; headers with dollNo 12 and 40
				// give ["12", "40"].
				List<string> doll_no_list = new List<string>( doll_headers.Count );
				foreach( var header in doll_headers ) {
					doll_no_list.Add( header.dollNo.ToString() );
				}
				APIPacket.SetParamList( "doll_no_list" , doll_no_list.ToArray() );
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserDollDataList , false , false );

				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserInventory );
				}
			}
			yield break;
		case eMode.GetUserInventory:
			{	// ユーザーインベントリの一括検索
				ResWait = true;
				ResSuccess = false;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();

				APIPacket.Delegate = _GetUserInventory_DelegateWithData;
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserInventory , false , false );
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserMissionData1 );
				}
			}
			yield break;
		case eMode.GetUserMissionData1:
			{	// ユーザーミッション一括検索
				ResWait = true;
				ResSuccess = false;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();

				APIPacket.Delegate = _GetUserMissionData1_DelegateWithData;
				// kind 1 is stored in mission_achievement and mission_stats; the next step sends
				// kind 2, which goes to the sp_ tables.
				APIPacket.SetParam( "kind" , 1u );
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserMissionData , false , false );
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserMissionData2 );
				}
			}
			yield break;
		case eMode.GetUserMissionData2:
			{	// ユーザーミッション一括検索
				ResWait = true;
				ResSuccess = false;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();

				APIPacket.Delegate = _GetUserMissionData2_DelegateWithData;
				APIPacket.SetParam( "kind" , 2u );
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserMissionData , false , false );
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserAchievementData );
				}
			}
			yield break;
		case eMode.GetUserAchievementData:
			{	// ユーザー実績検索
				ResWait = true;
				ResSuccess = false;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();

				APIPacket.Delegate = _GetUserAchievementData_DelegateWithData;
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserAchievementData , false , false );
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserSequenceData );
				}
			}
			yield break;
		case eMode.GetUserSequenceData:
			{	// ユーザーシーケンス
				ResWait = true;
				ResSuccess = false;
				APIPacket.ClearPacket();
				APIPacket.InitPacket();

				APIPacket.Delegate = _GetUserSequenceData_DelegateWithData;
				APIPacket.post<ServerAccess.Result>( eApiInfo.GetUserSequenceData , false , false );
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.GetUserHelperData );
				}
			}
			yield break;
		case eMode.GetUserHelperData:
			{	// ヘルパーデータ一式を取得 
				ResWait = true;
				ResSuccess = false;

				// この場で通信を行う
				GameObject apiRequest = new GameObject("GetDollHelper");
				// This step does not use APIPacket; it runs a cGetDollHelperRequest on a temporary
				// GameObject and waits on that component's callbacks instead.
				cGetDollHelperRequest script = apiRequest.AddComponent<cGetDollHelperRequest>();
				script.AttachComponent(string.Empty);
				// Success only records the result; the helper list is stored, or null if
				// ResponseInfo is not a List<DollHelper>, because of the as cast.
				script.SucceededCallback = () =>
				{
					ResSuccess = true;
					// 取得したデータをセット
					cMenuDollManager.GetManager().SetHelperDataList(script.ResponseInfo as List<DollHelper>);
				};
				// The wait loop ends only here, so the chain advances only after DestroyCallback
				// runs, and only if SucceededCallback ran before it.
				script.DestroyCallback = () =>
				{
					ResWait = false;
					// 完了したら消す
					GameObject.Destroy(apiRequest);
				};
				script.ReqStart();
				
				while(ResWait){
					yield return genDefaultApiResponceWaitObject( 0.1f );
				}
				if( ResSuccess ) {
					reqStart( (int)eMode.MAX );
				}
			}
			yield break;
		case eMode.MAX:
			// Final step: tells the receiver that all user data has loaded.
			gameObject.SendMessage( eMessageHandler.IUserDataLoadingSucceeded.ToString() );
			break;
		}

	}


	#region ユーザードールヘッダーリスト

	/// <summary>
	/// Parses the header response and stores headers before anything else. The age-doll master data
	/// and the three limits are applied only after the headers are accepted, so a rejected header
	/// set leaves them untouched.
	/// </summary>
	private void _GetUserDollsHeaderList_DelegateWithData( eApiResultCode result_code , string result_data ) {

		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				HeaderDataList	response = null;

				// A parse exception is logged and leaves response null, which is handled as a
				// decode failure just below.
				try {
					response = JsonMapper.ToObject<HeaderDataList>( result_data );
				} catch( System.Exception e ) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in GetUserDollHeader");
				}

				// break only leaves the switch, so ResWait is still cleared at the end of the
				// method.
				if( response == null ) {
					APIPacket.currentResultDump();
					gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				// A false result means IDBManager refused the data; the mode sent is the step to
				// retry from.
				if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.doll_headers , response.headers ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserDollHeader );
				} else {
					mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.m_age_doll , response.mst_age_dolls );
					cInvItem.GetManager().ExtendSlotLimit = response.inventory_slot_max;
					cInvItem.GetManager().AddInventorySlots = response.make_new_doll_inventory_slots;
					cUserDataManager.GetManager().SetFriendLimit(response.friend_max);
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , eMode.GetUserDollHeader );
					ResSuccess = true;
				}
			}
			break;
		// A server-side read failure is treated as retryable, the same way as data IDBManager
		// refuses.
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserDollHeader  );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		// Any other result code is fatal; the current result is dumped first for diagnosis.
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		// Cleared on every path, so CoMain's wait loop always ends once this delegate runs.
		ResWait = false;
	}

	#endregion
	#region ユーザードールデータ

	/// <summary>
	/// Stores the whole response body as user_doll data without parsing it here; success and
	/// failure paths match the header step.
	/// </summary>
	private void _GetUserDollDataList_DelegateWithData( eApiResultCode result_code , string result_data ) {

		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.user_doll , result_data ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserDollData );
				} else {
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , eMode.GetUserDollData );
					ResSuccess = true;
				}
			}
			break;
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserDollData );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		ResWait = false;
	}

	#endregion


	#region インベントリ

	/// <summary>
	/// Stores inventory and then parts_entity, stopping at the first one refused; either refusal
	/// retries the whole inventory step, including the table that was already stored.
	/// </summary>
	private void _GetUserInventory_DelegateWithData( eApiResultCode result_code , string result_data ) {
		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				UserInventory	response = null;

				try {
					response = JsonMapper.ToObject<UserInventory>( result_data );
				} catch( System.Exception e ) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in UserInventoryAll");
				}

				if( response == null ) {
					APIPacket.currentResultDump();
					gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.user_inventory , response.inventory ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserInventory );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.parts_entity , response.parts_entity ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserInventory );
				} else {
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , eMode.GetUserInventory );
					ResSuccess = true;
				}
			}
			break;
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserInventory );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		ResWait = false;
	}

	#endregion

	#region ミッション

	/// <summary>
	/// Binds the mode so one handler can serve both mission steps through the delegate's
	/// two-argument signature.
	/// </summary>
	private void _GetUserMissionData1_DelegateWithData( eApiResultCode result_code , string result_data )
	{
		_GetUserMissionData_DelegateWithData(result_code , result_data , eMode.GetUserMissionData1);

	}
	private void _GetUserMissionData2_DelegateWithData( eApiResultCode result_code , string result_data )
	{
		_GetUserMissionData_DelegateWithData(result_code , result_data , eMode.GetUserMissionData2);
	}

	/// <summary>
	/// Shared handler for both mission steps; curent_mode chooses the tables and is the mode
	/// reported for progress or retry.
	/// </summary>
	private void _GetUserMissionData_DelegateWithData( eApiResultCode result_code , string result_data , eMode curent_mode )
	{
		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				UserMissionData	response = null;

				try {
					response = JsonMapper.ToObject<UserMissionData>( result_data );
				} catch( System.Exception e ) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in UserInventoryAll");
				}

				if( response == null ) {
					APIPacket.currentResultDump();
					gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				// Achievements are stored before mission stats; a refusal of either one retries
				// the same mission step.
				if( !mIDBManager.ProcessResultData( convertModeToAchiveIDBD(curent_mode) , response.achieve_list ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , curent_mode );
				} else if( !mIDBManager.ProcessResultData( convertModeToMissionIDBD(curent_mode) , response.mission_list ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , curent_mode );
				} else {
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , curent_mode );
					ResSuccess = true;
				}
			}
			break;
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , curent_mode );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		ResWait = false;
	}

	/// <summary>
	/// Maps a mission step to its achievement table; any mode other than the two mission steps
	/// throws.
	/// </summary>
	private GameSys.Data.IDB.eIDBD convertModeToAchiveIDBD( eMode mode )
	{
		switch( mode ){
		case eMode.GetUserMissionData1 :
			return GameSys.Data.IDB.eIDBD.mission_achievement;
		case eMode.GetUserMissionData2 :
			return GameSys.Data.IDB.eIDBD.sp_mission_achievement;
		default :
			throw new System.NotImplementedException(GetType().Name + ".eMode : " + mode);
		}
	}
	/// <summary>
	/// Maps a mission step to its stats table, with the same two accepted modes as
	/// convertModeToAchiveIDBD.
	/// </summary>
	private GameSys.Data.IDB.eIDBD convertModeToMissionIDBD( eMode mode )
	{
		switch( mode ){
		case eMode.GetUserMissionData1 :
			return GameSys.Data.IDB.eIDBD.mission_stats;
		case eMode.GetUserMissionData2 :
			return GameSys.Data.IDB.eIDBD.sp_mission_stats;
		default :
			throw new System.NotImplementedException(GetType().Name + ".eMode : " + mode);
		}
	}

	#endregion

	#region アチーブメントデータ

	/// <summary>
	/// Stores seven flag tables in a fixed order and stops at the first one refused, asking for the
	/// whole achievement step to be retried. Skill data comes last and is optional.
	/// </summary>
	private void _GetUserAchievementData_DelegateWithData( eApiResultCode result_code , string result_data ) {

		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				UserAchievementDataList	response = null;

				try {
					response = JsonMapper.ToObject<UserAchievementDataList>( result_data );
				} catch( System.Exception e ) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in UserAchievementTrainingData All");
				}

				if( response == null ) {
					APIPacket.currentResultDump();
					gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , eApiResultCode.CommResponseDecodeFailed );
					break;
				}

				if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_training , response.achievementTraining ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_training_unlock , response.trainingUnlock ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_user_common , response.userCommon ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_doll_common , response.dollCommon ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_mission_ctg_unlock , response.missionCtgUnlock ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_mission , response.mission ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_unique_event , response.uniqueEvent ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
				} else {
					// A null or empty skill section is skipped, not refused; a refused one retries
					// the step, and this break leaves the switch, so ResWait is still cleared.
					if(!string.IsNullOrEmpty(response.skill) && !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.flags_skill_unlock , response.skill ) ) {
						gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
						break;
					}
					// The skill list is initialised only after every flag table, including skill
					// unlocks, has been stored.
					cSkillInfoList skill = SingletonBehaviour<cSkillInfoList>.Instance;
					skill.InitOnce();
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , eMode.GetUserAchievementData );
					ResSuccess = true;
				}

			}
			break;
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserAchievementData );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		ResWait = false;
	}

	#endregion


	#region シーケンス

	/// <summary>
	/// Stores the whole response body as user_sequence data without parsing it here; success and
	/// failure paths match the other steps.
	/// </summary>
	private void _GetUserSequenceData_DelegateWithData( eApiResultCode result_code , string result_data ) {

		IDBManager mIDBManager	= SingletonBehaviour<IDBManager>.Instance;

		switch( result_code ) {
		case eApiResultCode.Success:
			{
				if( !mIDBManager.ProcessResultData( GameSys.Data.IDB.eIDBD.user_sequence , result_data ) ) {
					gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserSequenceData );
				} else {
					gameObject.SendMessage( eMessageHandler.IProgressUpdateNortify.ToString() , eMode.GetUserSequenceData );
					ResSuccess = true;
				}
			}
			break;
		case eApiResultCode.DbReadFailed:
			gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString() , eMode.GetUserSequenceData );
			break;
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString() , result_code );
			break;
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString() , result_code );
			break;
		}

		ResWait = false;
	}
	#endregion

	#endregion

}
