/*
 * Builds a read-only view of another player, either friend or helper, from the shared IDB tables.
 * Each constructor first builds a last-update string, then hands the public user record to
 * SetInfo, which copies the name and doll id and looks up the player's doll snapshot. IsFriendData
 * chooses the snapshot table, and GetUserDollSnapshot, GetMenuDoll and GetBodyPartsInfo make the
 * same choice for later lookups. GetMenuDoll caches its result in MainDoll, while GetBodyPartsInfo
 * falls back to a fresh lookup when BodyParts is empty. Static helpers turn a raw total into an
 * eUserRank, and that rank into an icon name.
 */
using System;
using LitJson;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ユーザー情報.
/// </summary>
public class cUserInfo 
{
    /// <summary>
    /// ユーザーランク
    /// </summary>
    public enum eUserRank
    {
        /// <summary>
        /// Ordered from highest to lowest, so SS has the smallest underlying value.
        /// </summary>
        SS,
        SS_Minus,
        S_Plus,
        S,
        S_Minus,
        A_Plus,
        A,
        A_Minus,
        B_Plus,
        B,
        B_Minus,
        C_Plus,
        C,
        C_Minus,
        D_Plus,
        D,
        D_Minus,
        E_Plus,
        E,
        E_Minus,
        F_Plus,
        F,
        F_Minus,
        G_Plus,
        G,
        G_Minus
    }

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="gameUserId">ゲームユーザーID.</param>
    /// <param name="bFriend">フレンド.</param>
    /// <param name="bFriendData">フレンドデータ(ヘルパーではなく).</param>
    public cUserInfo(string gameUserId, bool bFriend, bool bFriendData)
    {
        // Set here first, so the id is kept even when no public record is found and SetInfo
        // returns early.
        this.GameUserId = gameUserId;

        string strLastUpdateDate = string.Empty;  // 最後の更新日.

        PublicUserData publicUserData = null;

        if (bFriend)
        {
            // Friends are read from the public friend table, and their update date comes from that
            // same record.
            PublicFriendDataList list = IDBManager.Instance[eIDBD.public_friend_data] as PublicFriendDataList;
            publicUserData = list[gameUserId];

            // 日時文字列構築.
            if (publicUserData != null && publicUserData.updateDate != null)
            {
                var dataTime = publicUserData.updateDate.Parse();
                // Built from the adjusted current UTC time and the record's parsed update time; it
                // stays empty when no date is present.
                strLastUpdateDate = cStringUtl.LatestDateTimeByHourString(nLibAccess.DateTime.AdjustUtcNow, dataTime);
            }
        }
        else
        {
            // Helpers are read from the public helper table, but their update date comes from the
            // helper doll snapshot instead.
            PublicHelperDataList publicHelperDataList = IDBManager.Instance[eIDBD.public_helper_data] as PublicHelperDataList;
            publicUserData = publicHelperDataList[gameUserId];

            // 日時文字列構築.
            HelperUserDollSnapshotList helperUserDollSnapshotList = IDBManager.Instance[eIDBD.helper_user_doll_snapshot] as HelperUserDollSnapshotList;
            var userDollSnapshot = helperUserDollSnapshotList[gameUserId];
            if (userDollSnapshot != null && userDollSnapshot.updateDate != null)
            {
                var dataTime = userDollSnapshot.updateDate.Parse();
                strLastUpdateDate = cStringUtl.LatestDateTimeByHourString(nLibAccess.DateTime.AdjustUtcNow, dataTime);
            }
        }

        // All three constructors end in SetInfo, so the properties are filled the same way
        // whichever entry point is used.
        this.SetInfo(publicUserData, strLastUpdateDate, bFriend, bFriendData);
    }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cUserInfo(PublicUserData publicFriendData, FriendData friendData, bool bFriend, bool bFriendData)
	{
		string strLastUpdateDate = string.Empty;	// 最後の更新日.

		// 日時文字列構築.
		if (publicFriendData != null && publicFriendData.updateDate != null) {
			var dataTime = publicFriendData.updateDate.Parse ();
			strLastUpdateDate = cStringUtl.LatestDateTimeByHourString(nLibAccess.DateTime.AdjustUtcNow, dataTime);
		}

		this.SetInfo(publicFriendData, strLastUpdateDate, bFriend, bFriendData);
	}
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cUserInfo(PublicUserData publicFriendData, bool bFriend, bool bFriendData)
	{
		string strLastUpdateDate = string.Empty;	// 最後の更新日.

		// 日時文字列構築.
		if (publicFriendData != null && publicFriendData.updateDate != null) {
			var dataTime = publicFriendData.updateDate.Parse ();
			strLastUpdateDate = cStringUtl.LatestDateTimeByHourString(nLibAccess.DateTime.AdjustUtcNow, dataTime);
		}

		this.SetInfo(publicFriendData, strLastUpdateDate, bFriend, bFriendData);
	}
	
	//======================================================.
	// プロパティ.
	
	/// <summary>
	/// ゲームユーザーID.
	/// </summary>
	public string GameUserId{ get; private set; }

	/// <summary>
	/// ユーザー名.
	/// </summary>
	public string UserName{ get; private set; }

	/// <summary>
	/// ドールID.
	/// </summary>
	public string DollId{ get; private set; }
	
	/// <summary>
	/// 最終更新日.
	/// </summary>
	public string LastUpdateDate{ get; private set; }
	
	/// <summary>
	/// 着せ替え回数.
	/// </summary>
	public uint AlternationCount{ get; private set; }
	
	/// <summary>
	/// ドール総合評価値.
	/// </summary>
	public uint DollTotalParam{ get; private set; }

	/// <summary>
	///   サポーターポイントを取得. 
	/// </summary>
	/// <returns></returns>
	public int GetSupportPoint(){

		// Supporter data is keyed by IsFriend, not IsFriendData: friends read the FRIEND entry and
		// everyone else reads GUEST. A missing entry gives 0 points.
		var data = cDataContainerUtl.LoadData<cSupporterData>(this.IsFriend ? "FRIEND" : "GUEST");

		return (data != null) ? data.Point : 0;
	}

	/// <summary>
	/// フレンド.
	/// </summary>
	public bool IsFriend{ get; private set; }

	/// <summary>
	/// フレンドデータ(ヘルパーデータではなく)
	/// </summary>
	public bool IsFriendData{ get; private set; }

    /// <summary>
    /// メインドール.
    /// </summary>
    public cMenuDoll MainDoll { get; private set; }

    /// <summary>
    /// 胴パーツ情報.
    /// </summary>
    public cPartsInfo BodyParts { get; private set; }
	
	/// <summary>
	/// 情報設定.
	/// </summary>
	private void SetInfo(PublicUserData publicUserData, string lastUpdateDate, bool bFriend, bool bFriendData)
	{
        // A null record leaves every property at its default, apart from GameUserId when the id
        // constructor set it.
        if (publicUserData == null) return;

        // Overwrites any id given to the constructor with the one stored in the record.
        this.GameUserId = publicUserData.gameuserId;
        if (publicUserData.detail != null)
        {
            this.UserName = publicUserData.detail.userName;
            this.DollId = publicUserData.detail.dollId;
        }
		this.LastUpdateDate = lastUpdateDate;
		// Reset to zero here; nothing in this class sets it afterwards.
		this.AlternationCount = 0;
		this.IsFriend = bFriend;
		// IsFriendData must be assigned before the snapshot lookup below, because
		// GetUserDollSnapshot picks its table from it.
		this.IsFriendData = bFriendData;

        var userDollSnapshot = this.GetUserDollSnapshot();

        // 胴パーツ情報(実際に着ているパーツを考慮済みのもの)
        if (userDollSnapshot != null)
        {
            // These values are set only when a snapshot exists; otherwise BodyParts and
            // DollTotalParam keep their defaults.
            this.BodyParts = userDollSnapshot.GetPartsInfo(cDressType.eDressType.Body);
			this.DollTotalParam = userDollSnapshot.GetUserRankParam ();
            if (userDollSnapshot.dollDetail != null)
            {
                // A doll id from the snapshot replaces the one taken from the public record.
                this.DollId = userDollSnapshot.dollDetail.dollId;
            }
        }
	}

    public UserDollSnapshot GetUserDollSnapshot()
    {
        // Friend data reads the friend snapshot table and anything else reads the helper snapshot
        // table; the result is the entry for GameUserId.
        eIDBD IDBId = (this.IsFriendData) ? eIDBD.friend_user_doll_snapshot : eIDBD.helper_user_doll_snapshot;

        UserDollSnapshotList userDollSnapshotList = IDBManager.Instance[IDBId] as UserDollSnapshotList;
        return userDollSnapshotList[this.GameUserId];
    }

    /// <summary>
    /// メインドール取得.
    /// </summary>
    public cMenuDoll GetMenuDoll()
    {
        // Returns the cached doll when there is one; otherwise looks up the snapshot the same way
        // GetUserDollSnapshot does.
        if (this.MainDoll != null) return this.MainDoll;

        eIDBD IDBId = (this.IsFriendData) ? eIDBD.friend_user_doll_snapshot : eIDBD.helper_user_doll_snapshot;
        UserDollSnapshotList userDollSnapshotList = IDBManager.Instance[IDBId] as UserDollSnapshotList;
        UserDollSnapshot userDollSnapshot = userDollSnapshotList[this.GameUserId];
        return this.GetMenuDoll(userDollSnapshot);
    }
   
    /// <summary>
    /// メインドール取得.
    /// </summary>
    public cMenuDoll GetMenuDoll(UserDollSnapshot snapshot)
    {
        if (this.MainDoll != null) return this.MainDoll;

        // The result is stored before it is returned, so later calls through either overload reuse
        // it. A null result leaves MainDoll empty, so the next call tries again.
        this.MainDoll = cDollUtl.GetMenuDoll(snapshot);
        return this.MainDoll;
    }

    /// <summary>
    /// 胴パーツ情報取得.
    /// </summary>
    public cPartsInfo GetBodyPartsInfo()
    {
        // SetInfo fills BodyParts when a snapshot existed. This fallback looks the snapshot up
        // again but does not store the result, and it returns null when there is no snapshot.
        if (this.BodyParts != null) return this.BodyParts;

        eIDBD IDBId = (this.IsFriendData) ? eIDBD.friend_user_doll_snapshot : eIDBD.helper_user_doll_snapshot;
        UserDollSnapshotList userDollSnapshotList = IDBManager.Instance[IDBId] as UserDollSnapshotList;
        UserDollSnapshot userDollSnapshot = userDollSnapshotList[this.GameUserId];

        if (userDollSnapshot == null)
        {
            return null;
        }
        else
        {
            return userDollSnapshot.GetPartsInfo(cDressType.eDressType.Body);
        }
    }

    /// <summary>
    /// ユーザーランクを取得.
    /// </summary>
    public static eUserRank GetUserRank(uint param)
    {
        // Thresholds are checked from the top down and the first one met wins: 56 or more is SS,
        // 50 is S because it passes 49, 48 is S_Minus, and 0 to 2 give G.
        if (param >= 56)
        {
            return eUserRank.SS;
        }
        else if (param >= 54)
        {
            return eUserRank.SS_Minus;
        }
        else if (param >= 52)
        {
            return eUserRank.S_Plus;
        }
        else if (param >= 49)
        {
            return eUserRank.S;
        }
        else if (param >= 47)
        {
            return eUserRank.S_Minus;
        }
        else if (param >= 45)
        {
            return eUserRank.A_Plus;
        }
        else if (param >= 42)
        {
            return eUserRank.A;
        }
        else if (param >= 40)
        {
            return eUserRank.A_Minus;
        }
        else if (param >= 38)
        {
            return eUserRank.B_Plus;
        }
        else if (param >= 35)
        {
            return eUserRank.B;
        }
        else if (param >= 33)
        {
            return eUserRank.B_Minus;
        }
        else if (param >= 31)
        {
            return eUserRank.C_Plus;
        }
        else if (param >= 28)
        {
            return eUserRank.C;
        }
        else if (param >= 26)
        {
            return eUserRank.C_Minus;
        }
        else if (param >= 24)
        {
            return eUserRank.D_Plus;
        }
        else if (param >= 21)
        {
            return eUserRank.D;
        }
        else if (param >= 19)
        {
            return eUserRank.D_Minus;
        }
        else if (param >= 17)
        {
            return eUserRank.E_Plus;
        }
        else if (param >= 14)
        {
            return eUserRank.E;
        }
        else if (param >= 12)
        {
            return eUserRank.E_Minus;
        }
        else if (param >= 10)
        {
            return eUserRank.F_Plus;
        }
        else if (param >= 7)
        {
            return eUserRank.F;
        }
        else if (param >= 5)
        {
            return eUserRank.F_Minus;
        }
        else if (param >= 3)
        {
            return eUserRank.G_Plus;
        }
        else
        {
            return eUserRank.G;
        }
    }

    /// <summary>
    /// ユーザーランクのアイコン名を取得.
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public static string GetUserRankIconName(eUserRank rank)
    {
        // The icon name is the enum member name with a Rank_ prefix, so S_Plus gives Rank_S_Plus.
        return string.Format("Rank_{0}", rank.ToString());
    }
}

/// <summary>
/// ユーザー情報(詳細)
/// </summary>
public class cUserInfoDetail : cUserInfo
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="gameUserId">ゲームユーザーID.</param>
    /// <param name="bFriend">フレンド.</param>
    /// <param name="bFriendData">フレンドデータ(ヘルパーではなく).</param>
    public cUserInfoDetail(string gameUserId, bool bFriend, bool bFriendData) : base(gameUserId, bFriend, bFriendData) {}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cUserInfoDetail(PublicUserData publicUserData, FriendData friendData, bool bFriend, bool bFriendData)
		: base(publicUserData, friendData, bFriend, bFriendData){}
}

/// <summary>
/// ユーザープロフィール情報.
/// </summary>
public class cUserProfileInfo : cUserInfo
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="gameUserId">ゲームユーザーID.</param>
    /// <param name="bFriend">フレンド.</param>
    /// <param name="bFriendData">フレンドデータ(ヘルパーではなく).</param>
    public cUserProfileInfo(string gameUserId, bool bFriend, bool bFriendData) : base(gameUserId, bFriend, bFriendData) { }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cUserProfileInfo(PublicUserData publicUserData, FriendData friendData, bool bFriend, bool bFriendData)
		: base(publicUserData, friendData, bFriend, bFriendData){}
}
