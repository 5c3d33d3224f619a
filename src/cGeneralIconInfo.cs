/*
 * Dress icon info that also carries an item type and a count, both set through plain properties.
 */
using UnityEngine;
using GameSys.Data.IDB.Impl;

public class cGeneralIconInfo : cDressIconInfo {
	public cGeneralIconInfo() {}

	// コンストラクタ
	public cGeneralIconInfo(cPartsInfo info, int nLvl = 0, bool bFrd = false) 
	: base(info, nLvl, bFrd) {
	}

	public EvviNix.Game.Const.eItemType	Type
	{ get; set; }	// 種別
	public int							Num
	{ get; set; }	// 数
}
