/*
 * Holds one player's public profile: name, last update time, a feeling level for each doll, and a
 * total doll parameter used for rank. SetProfile takes PublicUserData and a UserDollSnapshot and
 * spreads their parts into the private fields, which the getters then read. IsUser compares the
 * stored id with the signed-in id from cUserDataManager. IsFriend looks the id up in the
 * friend_data table.
 */
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;
using GameSys.Data.IDB;

/// <summary>
/// ユーザープロフィール情報.
/// </summary>
public class UserProfile
{
	public UserProfile(UserProfileKey.eType type, string gameUserId)
	{
		ProfileType = type;
		GameUserId = gameUserId;
		UserData = new PublicUserData();
		DollSnapshot = new UserDollSnapshot();
	}

	public string GameUserId { get; private set; }
	public PublicUserData UserData { get; private set; }
	public UserDollSnapshot DollSnapshot { get; private set; }

	/// <summary>
	/// Either argument may be null. Both properties are still overwritten, but only a non-null side
	/// updates its derived values, so name and time, or feelings and rank, keep their earlier
	/// values when their side is skipped. Feelings are added to and never cleared, so a doll
	/// missing from a new snapshot keeps its old entry.
	/// </summary>
	public void SetProfile(PublicUserData userData, UserDollSnapshot snapshot)
	{
		UserData = userData;
		DollSnapshot = snapshot;

		if (UserData != null && UserData.detail != null)
		{
			SetUserName(UserData.detail.userName);
			SetLatestUpdateTime(UserData.updateDate);
		}

		if (DollSnapshot != null)
		{
			SetDollFeeling(DollSnapshot.belovedDetail);
			SetUserRankParam(DollSnapshot.GetUserRankParam());
		}
	}

	public string GetUserName()
	{
		return UserName;
	}

	public void SetUserName(string name)
	{
		UserName = name;
	}

	public string GetLatestTimeString(System.DateTime now)
	{
		// Returns an empty string when no update time has been set.
		if (LatestUpdateTime == null) return string.Empty;
		return cStringUtl.LatestDateTimeByHourString(now, LatestUpdateTime.Parse());
	}

	public void SetLatestUpdateTime(nLibAccess.DateTime time)
	{
		LatestUpdateTime = time;
	}

	private void SetDollFeeling(Dictionary<string, UserDoll_BelovedContainer> container)
	{
		if (container == null) return;

		foreach (KeyValuePair<string, UserDoll_BelovedContainer> kv in container)
		{
			UserDoll_BelovedContainer cont = kv.Value;
			// The third argument is gauge minus left. For example, gauge 100 and left 30 give a
			// third argument of 70 and a fourth of 100.
			cLevelInfo levelInfo = new cLevelInfo((int)cont.lv, 0, (int)(cont.gauge - cont.left), (int)cont.gauge);
			AddDollFeeling(kv.Key, levelInfo);
		}
	}

	public cLevelInfo GetDollFeeling(string dollId)
	{
		// A doll with no stored feeling gets a new level-1 object filled with zeros, not null.
		if (!DollFeelingList.ContainsKey(dollId)) return new cLevelInfo(1, 0, 0, 0);
		return DollFeelingList[dollId];
	}

	public void AddDollFeeling(string dollId, cLevelInfo levelInfo)
	{
		// Indexer assignment replaces any existing entry for the same doll instead of throwing.
		DollFeelingList[dollId] = levelInfo;
	}
	
	public cUserInfo.eUserRank GetUserRank()
	{
		// TotalDollParam is 0 until SetUserRankParam runs, or SetProfile runs with a snapshot.
		return cUserInfo.GetUserRank(TotalDollParam);
	}

	public void SetUserRankParam(uint totalParam)
	{
		TotalDollParam = totalParam;
	}

	public bool IsUser()
	{
		// Only profiles created with eType.User can match. Both ids must also be non-empty and
		// equal by an ordinal, case-sensitive comparison.
		if(!ProfileType.Equals(UserProfileKey.eType.User)) return false;

		cUserDataManager userDataManager = cUserDataManager.GetManager();
		if (userDataManager == null) return false;

		string gameUserId = userDataManager.GetGameUserId();
		if (string.IsNullOrEmpty(gameUserId)) return false;
		
		if (string.IsNullOrEmpty(GameUserId)) return false;
		
		return GameUserId.Equals(gameUserId);
	}
	
	public bool IsFriend()
	{
		// The player's own profile is never a friend. For anyone else, the friend_data entry for
		// GameUserId must exist and have status 1.
		if (IsUser()) return false;
		
		FriendDataList friendData = cIDBAssessor<FriendDataList>.Get(eIDBD.friend_data);
		FriendData data = friendData[GameUserId];
		if (data == null) return false;
		
		return data.status == 1;
	}
	
	public bool Validate()
	{
		// Checks only for null references. The constructor sets both values, so this returns false
		// only after SetProfile was given null.
		if (UserData == null)		return false;
		if (DollSnapshot == null)	return false;
		
		return true;
	}
	
	// ******** ******** ******** ******** 
	// privateメンバ.
	// ******** ******** ******** ******** 
	
	private UserProfileKey.eType ProfileType;
	private string UserName;
	private Dictionary<string,cLevelInfo> DollFeelingList = new Dictionary<string, cLevelInfo>();
	private uint TotalDollParam;
	private nLibAccess.DateTime LatestUpdateTime;
}
