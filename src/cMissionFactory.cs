/*
 * Maps a mission kind to the matching mission list type, creating the compe or special-event
 * subclass when needed.
 */
using EvviNix.Game;
using Const = EvviNix.Game.Const;

/// <summary>
/// ミッションオブジェクトの生成クラス
/// </summary>
public class cMissionFactory
{
	public static cMissionList Create(Const.eMissionKind kind, cMenuDoll menuDoll)
	{
		cMissionList list = null;

		switch (kind)
		{
		case Const.eMissionKind.Normal:
			list = new cMissionList(kind, menuDoll);
			break;

		case Const.eMissionKind.SpEvent:
			list = new cSpMissionList(kind, menuDoll);
			break;

		case Const.eMissionKind.Compe:
			list = new cCompeMissionList(kind, menuDoll);
			break;

		// Any kind not listed above gets the plain cMissionList.
		default:
			list = new cMissionList(kind, menuDoll);
			break;
		}

		return list;
	}
}
