/*
 * Mutable holder for a dress icon: the parts data, the current level and whether the part belongs
 * to a friend. The default constructor leaves these null, 0 and false, matching the other
 * constructor's defaults.
 */
using UnityEngine;

public class cDressIconInfo
{
	private cPartsInfo	m_partsInfo	= null;		// パーツデータ
	private int			m_level		= 0;		// 現在のレベル
	private bool		m_friend	= false;	// 友達パーツか

	// デフォルトコンストラクタ
	public cDressIconInfo()
	{
		;
	}

	// コンストラクタ
	public cDressIconInfo(cPartsInfo info, int nLvl=0, bool bFrd=false )
	{
		m_partsInfo	= info;
		m_level		= nLvl;
		m_friend	= bFrd;
	}

	// cPartsInfo
	public cPartsInfo PartsInfo 
	{
		get { return m_partsInfo; }
		set { m_partsInfo = value; }
	}

	// レベル
	public int Level 
	{
		get { return m_level; }
		set { m_level = value; }
	}

	// フレンドドレス
	public bool Friend
	{
		get { return m_friend; }
		set { m_friend = value; }
	}
}
