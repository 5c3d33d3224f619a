/*
 * Fetches a list of helper users with their doll snapshots and merges them into the shared
 * IDBManager tables. CoMain skips the request when Req_ForceGet is false and IsKeepUp reports
 * true; otherwise it posts need_num, waits on ResWait, and refreshes the keep-up key on success.
 * The callback parses the JSON, expands each user's and snapshot's containers, and applies them to
 * the helper tables, with the second argument depending on Req_CleanUp. It then applies a null
 * entry under the key of each friend whose status is 1. An empty response clears the helper list,
 * but only when Req_CleanUp is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ヘルパーリストを取得するAPI
/// </summary>
public class GetHelperList : ApiModule_CheckTimeSpan
{
	/// <summary>
	/// 求援モード
	/// </summary>
	public enum eMode
	{
		GetHelperList = 0,	///< 求援
	}

    #region リクエストパラメータ

	/// <summary>
	/// 必要なヘルパー数
	/// </summary>
	public uint Req_NeedNum{ get; set;}

	/// <summary>
	/// 強制的に取得する
	/// </summary>
	public bool Req_ForceGet{ get; set;}

	/// <summary>
	/// ヘルパー情報をDBからクリアする
	/// </summary>
	public bool Req_CleanUp{ get; set;}

    #endregion

	#region メソッドハンドラ定義
	public interface IMessageHandler:ApiModuleBase.IMessageHandlerBase
	{
	    void IGetHelperListSucceeded();
	    void IMissionHelperUnauthorized( eApiResultCode err_code );
        void IHasNeedContinueCode(GetHelperList.eMode current_mode);
	}
	#endregion

	#region 内部実装
	private enum eMessageHandler
	{
	    IGetHelperListSucceeded = 0,
	    IMissionHelperUnauthorized,
        IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
	}
	#endregion

    /// <summary>
	/// 通信完了から、クールタイムを判定する時間の長さ
	/// </summary>
	protected override double CheckSpanSec { get { return 300.0; } } // 5 min

	/// <summary>
	/// メイン処理実装部
	/// </summary>
	protected override IEnumerator CoMain()
    {
        // In this shortcut no packet is sent and the stored helper data is left as it is.
        // Listeners still get the same success message as after a real request.
        if( Req_ForceGet == false && IsKeepUp() == true)
        {
            gameObject.SendMessage(eMessageHandler.IGetHelperListSucceeded.ToString(), SendMessageOptions.DontRequireReceiver);
            yield break;
        }

        //------------------------------------------------
        // モードごとに、処理を分ける
        //------------------------------------------------
        switch ((GetHelperList.eMode)Mode)
        {
            //------------------------------------------------
            // ヘルパー情報を取得する
            //------------------------------------------------
			case GetHelperList.eMode.GetHelperList:
				{
					// ResWait is raised before the post because the callback lowers it. ResSuccess
					// is reset so that only this request's result counts.
					ResWait 	= true;
					ResSuccess	= false;
					APIPacket.ClearPacket();
					APIPacket.InitPacket();
					APIPacket.Delegate = _HelperList_DelegateWithData;
					// need_num is sent as given; a value of 0 is not checked here.
					APIPacket.SetParam( "need_num"	, Req_NeedNum );
					APIPacket.post<ServerAccess.Result>( eApiInfo.GetHelperList );

					while (ResWait)
					{ yield return genDefaultApiResponceWaitObject(); }
					if (!ResSuccess) { yield break; }
				}
				break;
		}

        //------------------------------------------------
        // 成功
        //------------------------------------------------
        if (ResSuccess)
        {
            // Called with no argument, unlike the login bonus request, which keys by bonus type.
            UpdateKeepUpKey();
        }

        gameObject.SendMessage(eMessageHandler.IGetHelperListSucceeded.ToString(), SendMessageOptions.DontRequireReceiver);
		yield break;
	}

	/// <summary>
	/// APIの実行結果に応じた処理を行います。
	/// </summary>
	private void _HelperList_DelegateWithData( eApiResultCode result_code, string result_data )
	{
        // These are the same result codes as the other requests, plus MissionHelperUnauthorized,
        // which is passed to its own handler with the code.
        switch( result_code )
		{
		default:                            { APIPacket.currentResultDump(); gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.TsmTransactionResultUnknown:
		case eApiResultCode.DbReadFailed:
        case eApiResultCode.DbWriteFailed:      { gameObject.SendMessage( eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode, SendMessageOptions.DontRequireReceiver ); } break;
        case eApiResultCode.CommConnectionCanceledByUser: { gameObject.SendMessage( eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver ); } break;
		case eApiResultCode.Success:
			{
                // An empty string or a bare "[]" counts as success with no helpers. In that case
                // nothing is parsed or applied, and the list is cleared only if Req_CleanUp is
                // set.
                if( result_data != string.Empty && result_data != "[]" )
                {
                    //------------------------------------------------
                    // 文字列をパース
                    //------------------------------------------------
                    HelperListResult result = null;
                    try
                    {
                        result = LitJson.JsonMapper.ToObject<HelperListResult>( result_data );
                    }
                    catch( System.Exception e )
                    {
                        Debug.LogException( e );
                        Debug.LogError( "Data parse error in HelperListResult" );
                    }

                    // A null result, from an exception or from the parse itself, is reported as
                    // CommResponseDecodeFailed and leaves ResSuccess false.
                    if( result == null )
                    {
                        APIPacket.currentResultDump();
                        gameObject.SendMessage( eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver );
                        break;
                    }

                    //------------------------------------------------
                    // PublicUserData
                    //------------------------------------------------
                    PublicUserDataList publicUserDataList = SingletonBehaviour<IDBManager>.Instance[eIDBD.public_helper_data] as PublicUserDataList;

                    // Copying into fresh lists turns a missing array into an empty list, so
                    // applyData never receives null.
                    List<PublicUserData> publicUserDataResult = new List<PublicUserData>();
                    if (result.PublicUserData != null)
                    {
                        publicUserDataResult.AddRange(result.PublicUserData);
                    }

                    //------------------------------------------------
                    // UserDollSnapshot
                    //------------------------------------------------
                    UserDollSnapshotList userDollSnapshotList = SingletonBehaviour<IDBManager>.Instance[eIDBD.helper_user_doll_snapshot] as UserDollSnapshotList;

                    List<UserDollSnapshot> userDollSnapshotResult = new List<UserDollSnapshot>();
                    if (result.UserDollSnapshot != null)
                    {
                        userDollSnapshotResult.AddRange(result.UserDollSnapshot);
                    }

                    // パブリックパーソナルデータコンテナの分解
                    foreach (var o in publicUserDataResult)
                    {
                        // Null elements in the parsed arrays are skipped instead of expanded.
                        if( o == null )
                        {
                            continue;
                        }

                        // Containers are expanded before the lists are applied, so the objects
                        // handed to applyData are the expanded ones.
                        o.DeserializePublicUserDataContainer();
                    }
                    // ユーザードールスナップショットコンテナの分解
                    foreach (var o in userDollSnapshotResult)
                    {
                        if (o == null)
                        {
                            continue;
                        }

                        o.DeserializeAllContainer();
                    }

                    //------------------------------------------------
                    // DatabaseListの更新
                    //------------------------------------------------

                    // ヘルパー情報
                    publicUserDataList.applyData(publicUserDataResult, !Req_CleanUp);

					// ヘルパードール情報
					userDollSnapshotList.applyData(userDollSnapshotResult, !Req_CleanUp);

					// The same eIDBD.public_helper_data slot fetched above as PublicUserDataList
					// is fetched again here as PublicHelperDataList.
					FriendDataList friendList = SingletonBehaviour<IDBManager>.Instance[eIDBD.friend_data] as FriendDataList;
					PublicHelperDataList helperList = SingletonBehaviour<IDBManager>.Instance[eIDBD.public_helper_data] as PublicHelperDataList;
					HelperUserDollSnapshotList helperUserDollSnapshotList = SingletonBehaviour<IDBManager>.Instance[eIDBD.helper_user_doll_snapshot] as HelperUserDollSnapshotList;

					foreach(FriendData fuser in friendList)
					{
						// Only friends whose status is exactly 1 are handled; every other status
						// is skipped.
						if (fuser.status != 1){ continue; }

						// This runs after the new helper data has been applied. It applies a null
						// entry under the friend's unique key to both helper tables.
						helperList.applyForInnerEntryFromJSON(null,fuser.GetUniqueKey());
						helperUserDollSnapshotList.applyForInnerEntryFromJSON(null,fuser.GetUniqueKey());
					}
                }
                else if( Req_CleanUp )
                {
                    // 応援要請したのでヘルパーリストクリアしておく
                    PublicHelperDataList helperList = SingletonBehaviour<IDBManager>.Instance[eIDBD.public_helper_data] as PublicHelperDataList;
                    // An empty response combined with Req_CleanUp empties the helper table.
                    helperList.Clear();
                }

                // This is reached both for a parsed list and for an empty response, but not after
                // the decode-failure break above.
                ResSuccess = true;
            } break;
		case eApiResultCode.MissionHelperUnauthorized:
			{
                // ResSuccess stays false here, so CoMain stops without the success message after
                // this handler runs.
                gameObject.SendMessage(eMessageHandler.IMissionHelperUnauthorized.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
			} break;
		}

		// Always cleared, so CoMain's wait loop ends whatever the result code.
		ResWait = false;
	}

	/// <summary>
	/// ヘルパーリストの結果
	/// </summary>
	[Serializable]
	public class HelperListResult
	{
		/// <summary>
		/// The field names, including their capitalisation, must match the response's JSON keys for
		/// LitJson to fill them.
		/// </summary>
		public PublicUserData[] PublicUserData;
		public UserDollSnapshot[] UserDollSnapshot;
    }
}
