/*
 * Adds before and after level labels and a level-up object to the dress detail panel shown on the
 * composition result.
 */
using UnityEngine;

/*
 * 合成結果のdressパネルを表示するクラス
 */
[AddComponentMenu ("obrerix/DressComposition/cCompositionDressResultView")]
public class cCompositionDressResultView : cDressInfoButtonDetailView
{
	[SerializeField]
	UILabel		m_levelBefore = null;

	[SerializeField]
	UILabel		m_levelAfter = null;

	[SerializeField]
	GameObject	m_levelUp = null;

	/*
	 * set level for 2.
	 */
	public void SetLevel2( int nBefore, int nAfter )
	{
		if( m_levelBefore != null )
		{
			m_levelBefore.text = string.Empty + nBefore;
		}
		if( m_levelAfter != null )
		{
			// The after label is always colored as a difference of zero with the second color
			// scheme, whatever the two levels are.
			m_levelAfter.color = cParameterColorContainerUtl.GetColor2(0);
			m_levelAfter.text = string.Empty + nAfter;
		}
	}
}
