/*
 * Date-time type that exposes the base fields as they are, without the one-based offsets of
 * cInGameDateTimeInfo.
 */
using UnityEngine;

public class cInGameDollDateTimeInfo : cInGameDateTimeBaseInfo {
	public cInGameDollDateTimeInfo(string dateStr) : base(dateStr) {}
	public cInGameDollDateTimeInfo(cInGameDateTimeBaseInfo info) : base(info) {}

}
