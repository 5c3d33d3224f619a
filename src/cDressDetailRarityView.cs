/*
 * Shows rarity as the number of active children in a grid, then repositions the grid. For example,
 * rarity 3 in a grid of five children activates the first three and hides the other two.
 */
using UnityEngine;

[AddComponentMenu ("obrerix/InfoView/DressDetail/cDressDetailRarityView")]
public class cDressDetailRarityView : MonoBehaviour
{
	[SerializeField]
	UIGrid		m_uiGrid = null;

	/*
	 * set rarity.
	 */
	public void SetRarity( int nRarity )
	{
		if( m_uiGrid == null ) {
			return;
		}

		int iMax = m_uiGrid.transform.childCount;

		for( int i = 0; i < iMax; ++i ) {
			Transform tf = m_uiGrid.transform.GetChild(i);
			if( tf == null ) {
				continue;
			}
			// A rarity of zero or less hides every child, and a rarity above the child count shows
			// all of them.
			bool bActive = ( i < nRarity );
			tf.gameObject.SetActive( bActive );
		}

		m_uiGrid.Reposition();
	}
}
