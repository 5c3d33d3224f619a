namespace UMA
{
	/// <summary>
	/// エフェクトのグループ: the group ids under which cRaceDoll.AddEffect keeps a doll's effects,
	/// beside the start dash (1) and start smoke (2) groups that cRaceDoll adds itself.
	/// </summary>
	public static class eParentNodeName
	{
		public const int skill = 3;
	}
}
