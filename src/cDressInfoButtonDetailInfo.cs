/*
 * Display flags for a dress info button. The parameterised constructor shows level and required
 * experience by default. Note that its second parameter is DispNew and its third is Button. The
 * default constructor leaves every flag false.
 */
using UnityEngine;

public class cDressInfoButtonDetailInfo
{
	// デフォルトコンストラクタ
	public cDressInfoButtonDetailInfo()
	{
	}

	// コンストラクタ
	public cDressInfoButtonDetailInfo(cPartsInfo pi0, bool bNew = false, bool bBtn = false, bool bLvl = true, bool bRst = true )
	{
		PartsInfo = pi0;
		Button = bBtn;
		DispNew = bNew;
		DispLevel = bLvl;
		DispRest = bRst;
	}

	// ドレスデータ
	public cPartsInfo PartsInfo	{ get; set; }
	// ボタン表示
	public bool Button	{ get; set; }
	// NEW表示
	public bool DispNew		{ get; set; }
	// レベル表示
	public bool DispLevel	{ get; set; }
	// 必要経験値表示
	public bool DispRest	{ get; set; }
}
