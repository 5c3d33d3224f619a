/*
 * Time-of-day values, with All set apart at 99.
 */
using UnityEngine;

public class cTimeZone
{
	public enum TimeZone
	{
		Day		= 1,
		Evening	= 2,
		Night	= 3,
		All		= 99
	};
}
