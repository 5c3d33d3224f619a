/*
 * Serializable pair of an album slot number and a total parameter value, both set by the
 * constructor.
 */
using System;

/// <summary>
/// アルバム情報.
/// </summary>
[Serializable]
public class cAlbumInfo
{
	// ******** ******** ******** ******** 

	public cAlbumInfo( uint no, int param )
	{
		this.SlotNo = no;
		this.TotalParam = param;
	}

	// ******** ******** ******** ******** 

	public uint SlotNo;
	public int TotalParam;
}
