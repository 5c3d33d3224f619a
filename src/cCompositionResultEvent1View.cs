/*
 * Shows a dress name and its rank as star counts before and after a composition event, each side
 * through its own star view. SetAfterVal updates only the after stars and leaves the before side
 * as SetStar left it.
 */
using UnityEngine;

/*
 * 合成結果イベント時の表示
 * 
 */
[AddComponentMenu ("obrerix/InfoView/DressComposition/cCompositionResultEvent1View")]
[System.Serializable]
public class cCompositionResultEvent1View : cCompositionResult1View
{
	// dress name-label.
	[SerializeField]
	UILabel		m_name = null;

	// dress before rank.
	[SerializeField]
	cEvRankStarView		m_before = null;

	// dress after rank.
	[SerializeField]
	cEvRankStarView		m_after = null;

	/*
	 * set stars.
	 */
	public void SetStar( int prevStars, int postStars )
	{
		// Either star view may be unassigned; each one is set independently of the other.
		if(m_before != null ) {
			m_before.SetStars( prevStars );
		}
		if( m_after != null ) {
			m_after.SetStars( postStars );
		}
	}

	/*
	 * set name.
	 */
	public void SetName( string strName )
	{
		if( m_name != null ) {
			m_name.text = strName;
		}
	}

	/*
	 * 後の値を設定する
	 */
	public void SetAfterVal( int nStar )
	{
		if(m_after != null ) {
			m_after.SetStars(nStar);
		}
	}
}
