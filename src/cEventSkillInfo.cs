/*
 * Holds an event skill's name, description, points, stars, star cap and rarity. It can be built
 * two ways. The first takes these values directly. The second derives them from a category id and
 * points: the stars come from cSkillStar, the text comes from cTextBase, and a bracketed id list
 * in the description is swapped for event titles.
 */
using UnityEngine;

public class cEventSkillInfo
{
	/// <summary>
	/// The point-based constructor keeps 16. The direct constructor overwrites it with its nCapa
	/// argument.
	/// </summary>
	private int m_nCapacity = 16;// これはこのパネルの上限値なので、変化してはいけない。
	/// <summary>
	/// Stays -1 in the point-based constructor and whenever no rarity is passed.
	/// </summary>
	private int m_nRarity = -1;
	private int m_nPoint;
	private int m_nStar;
	private string m_strName = string.Empty;
	private string m_strDesc = string.Empty;

	/// <summary>
	/// Point stays 0 when built this way.
	/// </summary>
	public cEventSkillInfo(string strName, int nStar, int nCapa, int nRare = -1)
		{
		m_strName = strName;
		m_nStar = nStar;
		m_nCapacity = nCapa;
		m_nRarity = nRare;
		}

	public cEventSkillInfo(string strCtgId, int nPnt)
		{
		m_nPoint = nPnt;
		m_nStar = cSkillStar.GetStar( nPnt );

		// The name always uses suffix 1, whatever the star count.
		string textId = "trigger_effect_name."+strCtgId+"_"+1;
		m_strName = cTextBase.get( textId );

		// The description key uses the star count clipped to the cap, so a star count above 16
		// reads the "_16" entry.
		int n0 = m_nStar <= m_nCapacity ? m_nStar : m_nCapacity;// ここでクリップしておく。
		textId = "trigger_effect_description."+strCtgId+"_"+n0;
		m_strDesc = cTextBase.get( textId );

		// イベントスキルの補足用、 ID を調べる
		int nId = m_strDesc.IndexOf("[");
		// Everything from the first "[" to the end is cut off and parsed as a JSON int array. Each
		// number N is replaced by the "event_title.N" text. For example, a tail "[3,5]" becomes
		// "[<title 3>,<title 5>]".
		if( nId >= 0 )
			{
			string str10 = m_strDesc.Substring( nId );
			m_strDesc = m_strDesc.Remove( nId );
			int[] nNo = LitJson.JsonMapper.ToObject<int[]>( str10 );
			System.Collections.Generic.List<string> strTexts = new System.Collections.Generic.List<string>();
			foreach( int nNum in nNo )
				strTexts.Add( cTextBase.get("event_title." + nNum) );
			string strNums = "[" + string.Join( ",", strTexts.ToArray() ) + "]";

			m_strDesc += strNums;
			}
		}

	// 名前 
	public string Name 
	{
		get { return m_strName; }
	}

	// レアリティ 
	public int Rarity 
	{
		get { return m_nRarity; }
	}

	// ポイント 
	public int Point
	{
		get { return m_nPoint; }
	}

	// 星数 
	public int Star
	{
		get { return m_nStar; }
	}

	// 星数上限値 
	public int Capa
	{
		get { return m_nCapacity; }
	}

	// 説明 
	public string Desc
	{
		get { return m_strDesc; }
	}
}
