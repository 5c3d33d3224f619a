/*
 * Identifies a profile request by user type, game user id and an optional ranking id. Equals
 * treats two keys as equal only when all three match. UserProfileKV pairs a key with its
 * UserProfile.
 */
using System;

/// <summary>
/// ユーザープロフィール取得キー情報.
/// </summary>
public class UserProfileKey : IEquatable<UserProfileKey>
{
    /// <summary>
    /// ユーザータイプ.
    /// </summary>
    public enum eType
    {
        User,
        Ranking,
        Friend,
        Helper,
    }

	public UserProfileKey(eType type, string gameUserId)
	{
		Type = type;
		GameUserId = gameUserId;
		RankingId = null;
	}

	public UserProfileKey(eType type, string gameUserId, string rankingId)
	{
		Type = type;
		GameUserId = gameUserId;
		RankingId = rankingId;
	}

	public eType Type { get; private set; }
	public string GameUserId { get; private set; }
	public string RankingId { get; private set; }

	/// <summary>
	/// other is read directly, so it must not be null. GetHashCode and Equals(object) are not
	/// overridden, so hash-based collections do not use this comparison.
	/// </summary>
	public bool Equals(UserProfileKey other)
	{
		if (Type.Equals(other.Type) &&
			GameUserId == other.GameUserId &&
			RankingId == other.RankingId)
		{
			return true;
		}
		return false;
	}
}

// UserProfileの辞書用格納情報.
public class UserProfileKV {
    public UserProfileKey Key;
    public UserProfile Value;
}
