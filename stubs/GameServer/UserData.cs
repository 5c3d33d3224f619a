// Stand-in of the game's server: the user's common data, in the shape of the client's UserCommonData.
namespace GameServer
{
	public class UserData
	{
		public string userId;
		public string userName;
		public uint gameCoin;
		public uint gamePoint;
		public uint currentDollNo;
		public uint whiteDollAmount;
		public uint missionUnlockedOrder;
		public uint startEffectAmount;
		public uint staminaLeft;
		public uint tutorialProgress;
		public string ingameOriginTime;
		public string ingameProgressTime;
		public ServerDate latestLoginDate;
		public ServerDate recoverBasetime;
	}
}
