/*
 * Static helpers for friend and helper data. The Save/Load pairs place confirmation data and a
 * cancel flag in the shared cTemporaryStorage singleton under fixed keys, so a later caller can
 * read them back. The lookup methods read the friend_data, public_friend_data and
 * public_helper_data tables from IDBManager, then filter those records or pair them up. The
 * profile methods choose between a Friend and a Helper profile key. Nothing is held in fields, and
 * every call fetches the singletons again, so each result reflects what those tables hold at that
 * moment.
 */
using UnityEngine;
using GameSys.Data.IDB;          // データアクセス用 Namespace
using GameSys.Data.IDB.Impl;     // データアクセス用実装 Namespace
using System.Collections.Generic;

/// <summary>
/// フレンド、ヘルパー管理
/// </summary>
public class cFriendManager
{
    /// <summary>
    ///    フレンド、ヘルパー候補確認データを一時保存
    /// </summary>
    public static void SaveFriendConfirm(eFriendConfirmType type, cUserInfo info)
    {
        // The type and user are wrapped in one cFriendConfirmInfo so that LoadFriendConfirm can
        // return both from the single FRIEND_CONFIRM slot.
        cTemporaryStorage tempStorage = SingletonFactory<cTemporaryStorage>.getInstance();
        cFriendConfirmInfo info2 = new cFriendConfirmInfo(type, info);

        tempStorage.Save(Common.Game.Const.eTemporaryStorage.FRIEND_CONFIRM, info2);
    }

    /// <summary>
    ///    一時保存したフレンド、ヘルパー候補確認データを読み込み
    /// </summary>
    public static cFriendConfirmInfo LoadFriendConfirm()
    {
        cTemporaryStorage tempStorage = SingletonFactory<cTemporaryStorage>.getInstance();
        // Null means nothing is stored under FRIEND_CONFIRM. A stored object of another type would
        // make the direct cast below throw, whereas LoadHelperConfirm uses as and returns null
        // instead.
        object obj = tempStorage.Load(Common.Game.Const.eTemporaryStorage.FRIEND_CONFIRM);

        if (obj == null) return null;

        return (cFriendConfirmInfo)obj;
    }

    /// <summary>
    /// フレンド申請のキャンセルフラグ保存
    /// </summary>
    /// <param name="cancel"></param>
    public static void SaveFriendCancel(bool cancel)
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        if (storage != null)
        {
            // The bool is boxed as object, and LoadFriendCancel unboxes it with a direct cast, so
            // this slot must only ever receive a bool.
            storage.Save(Common.Game.Const.eTemporaryStorage.FRIEND_CANCEL, cancel);
        }
    }

    /// <summary>
    /// フレンド申請のキャンセルフラグ読み込み
    /// </summary>
    /// <returns></returns>
    public static bool LoadFriendCancel()
    {
        bool cancel = false;

        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        if (storage != null)
        {
            // When nothing has been saved, the flag stays false.
            object obj = storage.Load(Common.Game.Const.eTemporaryStorage.FRIEND_CANCEL);
            if (obj != null) cancel = (bool)obj;
        }
        return cancel;
    }

    /// <summary>
    /// Writes the count and the cap into the two labels found under root. For example, num 12 and
    /// max 50 put "12" in cmn_font(min) and "50" in cmn_font(max). A null root leaves both labels
    /// untouched.
    /// </summary>
    public static void SetFriendNumLabel(GameObject root, int num, int max)
    {
        if (root == null) return;

        GameObject object0 = cGameObjectUtl.FindInChildren(root, "cmn_font(min)");
        cNguiUtl.SetLabel(object0, num.ToString());

        object0 = cGameObjectUtl.FindInChildren(root, "cmn_font(max)");
        cNguiUtl.SetLabel(object0, max.ToString());
    }

    public static List<GameSys.Data.IDB.Impl.FriendData> GetFriendList(eFriendStatus status)
    {
        // Each call scans the whole friend_data table and keeps only records whose numeric status
        // equals the enum value, in table order. An empty table or no match gives an empty list,
        // never null.
        GameSys.Data.IDB.Impl.FriendDataList friendList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.friend_data] as GameSys.Data.IDB.Impl.FriendDataList;
        var retList = new List<GameSys.Data.IDB.Impl.FriendData>();

        foreach ( var d in friendList )
        {
            if (d.status != (int)status) continue;

            retList.Add(d);
        }

        return retList;
    }

    public static GameSys.Data.IDB.Impl.FriendData GetFriendData(string gameUserId)
    {
        GameSys.Data.IDB.Impl.FriendDataList friendList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.friend_data] as GameSys.Data.IDB.Impl.FriendDataList;
        // Looks up the record by game user id through the table's indexer. ExistsFriendData and
        // IsFriend treat a null result as absence.
        return friendList[gameUserId];
    }

    public static bool ExistsFriendData(string gameUserId)
    {
        GameSys.Data.IDB.Impl.FriendData data = GetFriendData(gameUserId);
        // True for a record of any status, including pending ones. IsFriend additionally requires
        // eFriendStatus.Friend.
        return (data != null);
    }

    public static bool IsFriend(string gameUserId)
    {
        GameSys.Data.IDB.Impl.FriendData data = GetFriendData(gameUserId);
        if (data == null) return false;
        return (data.status == (int)eFriendStatus.Friend);
    }

    /// <summary>
    /// フレンドリスト作成
    /// </summary>
    /// <returns>フレンドリスト</returns>
    public static List<cUserInfo> MakeUserList(eFriendStatus status)
    {
        // Each friend record is paired with the public_friend_data entry that has the same
        // gameuserId to build a cUserInfo.
        var frindDataList = GetFriendList(status);

        GameSys.Data.IDB.Impl.PublicFriendDataList publicFriendList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.public_friend_data] as GameSys.Data.IDB.Impl.PublicFriendDataList;
        GameSys.Data.IDB.Impl.PublicUserData publicData = null;

        var resultList = new List<cUserInfo>();

        foreach ( var frindData in frindDataList )
        {
            if ( frindData.status != ( int )status  ) continue;

            publicData = publicFriendList[frindData.gameuserId];
            // The third argument is true only for records whose status is Friend, and the fourth
            // is always true.
            cUserInfo userInfo = new cUserInfo(publicData, frindData, frindData.status == (int)eFriendStatus.Friend, true);
            resultList.Add(userInfo);
        }

        return resultList;
    }

    public static List<GameSys.Data.IDB.Impl.PublicUserData> MakePublicFriendDataList(eFriendStatus status)
    {
        List<GameSys.Data.IDB.Impl.FriendData> frindDataList = GetFriendList(status);
        GameSys.Data.IDB.Impl.PublicFriendDataList publicFriendList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.public_friend_data] as GameSys.Data.IDB.Impl.PublicFriendDataList;
        var resultList = new List<GameSys.Data.IDB.Impl.PublicUserData>();

        foreach ( var d in frindDataList )
        {
            if ( d.status != ( int )status  ) continue;

            // Output keeps the order of GetFriendList, with one public entry per matching friend
            // record.
            resultList.Add(publicFriendList[d.gameuserId]);
        }
        return resultList;
    }



    public static List<GameSys.Data.IDB.Impl.PublicUserData> MakePublicHelperDataList()
    {
        GameSys.Data.IDB.Impl.PublicHelperDataList helperList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.public_helper_data] as GameSys.Data.IDB.Impl.PublicHelperDataList;
        var resultList = new List<GameSys.Data.IDB.Impl.PublicUserData>();

        // Every helper entry is copied in enumeration order, with no filtering.
        foreach (var publicData in helperList)
        {
            resultList.Add(publicData);
        }

        return resultList;
    }

    /// <summary>
    /// フレンド数取得
    /// </summary>
    /// <param name="status">申請状態</param>
    /// <returns>フレンド数</returns>
    public static int GetFriendNum(eFriendStatus status)
    {
        var resultList = GetFriendList (status);

        // The count is the length of the filtered list, so each call costs a full scan of
        // friend_data.
        return resultList.Count;
    }

    /// <summary>
    /// フレンド上限数取得
    /// </summary>
    /// <param name="status">申請状態</param>
    /// <returns>フレンド上限数</returns>
    public static int GetFriendLimitNum(eFriendStatus status)
    {
        // The cap comes from the user data manager's GetFriendLimit for every status value.
        return cUserDataManager.GetManager().GetFriendLimit();
    }

    /// <summary>
    /// 上限数を超えているかどうか
    /// </summary>
    /// <returns>常にfalse</returns>
    public static bool IsUpperLimitFriendNum()
    {
        return false;
    }

    /// <summary>
    /// ユーザープロフィール用情報保存
    /// </summary>
    /// <param name="info"></param>
    public static bool SaveUserProfileInfo(cUserInfo info)
    {
        if (info == null)
        {
            return false;
        }

        // Delegates with the user's id and friend flags. A null info returns false before anything
        // is saved.
        return SaveUserProfileInfo(info.GameUserId, info.IsFriend, info.IsFriendData);
    }

    /// <summary>
    /// ユーザープロフィール用情報保存
    /// </summary>
    /// <param name="info"></param>
    public static bool SaveUserProfileInfo(cUserProfileInfo info)
    {
        if (info == null)
        {
            return false;
        }

        // Friends are saved under the Friend profile key, and every other user, including
        // non-friends, under Helper.
        if (info.IsFriend)
        {
            cUserProfileUtl.Save(UserProfileKey.eType.Friend, info.GameUserId);
        }
        else
        {
            cUserProfileUtl.Save(UserProfileKey.eType.Helper, info.GameUserId);
        }

        return true;
    }

    /// <summary>
    /// ユーザープロフィール用情報保存
    /// </summary>
    /// <param name="gameUserId"></param>
    /// <param name="bFriend"></param>
    /// <param name="bFriendData"></param>
    public static bool SaveUserProfileInfo(string gameUserId, bool bFriend, bool bFriendData)
    {
        // Wraps the three values and passes them to the cUserProfileInfo overload. This overload
        // then returns true.
        cUserProfileInfo info = new cUserProfileInfo(gameUserId, bFriend, bFriendData);
        SaveUserProfileInfo(info);
        return true;
    }

    /// <summary>
    /// ヘルパー候補の確認データを保存
    /// </summary>
    public static bool SaveHelperConfirm(cUserInfoDetail info)
    {
        if (info == null)
        {
            return false;
        }

        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        // Stored under HELPER_CONFIRM for LoadHelperConfirm to read. A null info is refused with
        // false before storage is touched.
        storage.Save(Common.Game.Const.eTemporaryStorage.HELPER_CONFIRM, info);

        return true;
    }

    /// <summary>
    /// ヘルパー候補の確認データを読み込む
    /// </summary>
    public static cUserInfoDetail LoadHelperConfirm()
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();
        object obj = storage.Load(Common.Game.Const.eTemporaryStorage.HELPER_CONFIRM);

        if (obj == null) return null;

        // The as cast yields null both when nothing is stored and when the stored object is not a
        // cUserInfoDetail.
        return obj as cUserInfoDetail;
    }
}
