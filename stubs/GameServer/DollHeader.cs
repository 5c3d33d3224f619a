// Stand-in of the game's server: the header of one of the user's dolls, in the shape of the client's DollHeader.
namespace GameServer
{
	public class DollHeader
	{
		public uint dollNo;
		public uint dollPid;
		public uint age;
		public string dollId;

		public DollHeader(UserDoll doll)
		{
			this.dollNo = doll.dollNo;
			this.dollPid = doll.dollPid;
			this.age = doll.age;
			this.dollId = doll.dollId;
		}
	}
}
