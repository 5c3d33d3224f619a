/*
 * Passes the profile to show to the "UserProfile" scene through temporary storage. The Show
 * methods save a UserProfileKey under USER_PROFILE_INFO and then change scene; Load reads the key
 * back and Remove deletes it.
 */
using UnityEngine;

public class cUserProfileUtl {
	public static void ShowProfile(UserProfileKey.eType type, string gameUserId, string rankingId = null)
	{
		// Saving comes first so the key is already stored when the scene change starts.
		Save(type, gameUserId, rankingId);
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Common, "UserProfile", false);
	}

	public static void ShowUserProfile()
	{
		// Without a user data manager there is no own id, so nothing is saved and the scene does
		// not change.
		if ( cUserDataManager.GetManager() == null ) {
			return ;
		}
		string gameUserId = cUserDataManager.GetManager().GetGameUserId();
		cUserProfileUtl.ShowProfile(UserProfileKey.eType.User, gameUserId);
	}

	public static void ShowRankingProfile(string gameUserId, string rankingId)
	{
		cUserProfileUtl.ShowProfile(UserProfileKey.eType.Ranking, gameUserId, rankingId);
	}
	
	public static bool Save( UserProfileKey.eType type, string gameUserId, string rankingId=null )
	{
		UserProfileKey key = new UserProfileKey(type, gameUserId, rankingId);
		SingletonFactory<cTemporaryStorage>.getInstance().Save(Common.Game.Const.eTemporaryStorage.USER_PROFILE_INFO, key);

		return true;
	}
	
	public static UserProfileKey Load( )
	{
		// Null when nothing is stored or when the stored value is not a UserProfileKey.
		return SingletonFactory<cTemporaryStorage>.getInstance().Load(Common.Game.Const.eTemporaryStorage.USER_PROFILE_INFO) as UserProfileKey;
	}
	
	public static void Remove()
	{
		SingletonFactory<cTemporaryStorage>.getInstance().Remove(Common.Game.Const.eTemporaryStorage.USER_PROFILE_INFO);
	}
}
