/*
 * Fills a dialog row that shows an item's icon and its count before and after a change. SetInfo
 * copies the caption and both counts from the info object and puts the same icon on both sprites.
 * It tints only the second count, by the difference Count2 minus Count1, through the shared
 * parameter color lookup.
 */
using UnityEngine;

[AddComponentMenu("obrerix/Dialog/cChangeItemCountView")]
[System.Serializable]
public class cChangeItemCountView : MonoBehaviour
{
	UIAtlas		m_atlas;

	// to set caption.
	[SerializeField]
	UILabel		m_caption = null;

	// to set icon1.
	[SerializeField]
	UISprite	m_icon1 = null;


	// to set count1.
	[SerializeField]
	UILabel		m_count1 = null;


	// to set icon2.
	[SerializeField]
	UISprite	m_icon2 = null;


	// to set count2.
	[SerializeField]
	UILabel		m_count2 = null;


	/*
	 * to set info.
	 */
	public void SetInfo( cChangeItemCountInfo info0 )
	{
	    // The atlas found on m_icon1 is cached on the first call. It is reused as the fallback
	    // whenever the info supplies no atlas of its own.
	    if ( m_atlas == null )
	    {
	        m_atlas = cSpriteUtl.GetAtlas( m_icon1.gameObject );
	    }

		if ( m_caption != null )
		{
			m_caption.text = info0.Caption;
		}

		UIAtlas atlas = info0.IconAtlas;

		if ( m_icon1 != null )
		{
			cSpriteUtl.SetAtlas( m_icon1.gameObject, ( atlas != null ) ? atlas : m_atlas );
			m_icon1.spriteName = info0.IconName;
		}

		if ( m_count1 != null )
		{
			m_count1.text = string.Empty + info0.Count1;
		}


		// 数値に応じて色を決める
		int value = info0.Count2 - info0.Count1;		// equal => 0.
		// For Count1 5 and Count2 8 the difference is 3. Only the second count label receives this
		// color; the first label keeps whatever color it already had.
		Color color = cParameterColorContainerUtl.GetColor( value );

		if ( m_icon2 != null )
		{
			cSpriteUtl.SetAtlas( m_icon2.gameObject, ( atlas != null ) ? atlas : m_atlas );
			m_icon2.spriteName = info0.IconName;
		}

		if ( m_count2 != null )
		{
			m_count2.color = color;
			m_count2.text = string.Empty + info0.Count2;
		}
	}// SetInfo()
}
