/*
 * Fills a cost confirmation dialog from one info object: a title, a message, two item rows with
 * before and after counts, and up to three buttons. Each part is set only when its reference is
 * assigned, so a prefab can leave out rows or buttons.
 */
using UnityEngine;

/*
 * 簡易的なダイヤログのビュー
 */
[AddComponentMenu("obrerix/Dialog/cCostDialogView")]
public class cCostDialogView : MonoBehaviour
{
	// to set title.
	[SerializeField]
	UILabel		m_dialogTitle = null;


	// to set messageBody.
	[SerializeField]
	UILabel		m_messageBody = null;

	// to set item1.
	[SerializeField]
	cChangeItemCountView	m_item1 = null;

	// to set item2.
	[SerializeField]
	cChangeItemCountView	m_item2 = null;

	// to set agree-button-name.
	[SerializeField]
	UILabel		m_confirmText = null;

	[SerializeField]
	cButtonView		m_agree = null;

	// to set cancel-button.
	[SerializeField]
	cButtonView		m_cancel = null;


	[SerializeField]
	cButtonView		m_ok = null;

	/*
	 * to set info.
	 */
	public void SetInfo( cCostDialogInfo info0 )
	{
		if ( m_dialogTitle != null )
		{
			m_dialogTitle.text = info0.Title;
		}

		if ( m_messageBody != null )
		{
			m_messageBody.text = info0.Message;
		}

		// A null or empty Confirm keeps whatever text the label already has.
		if ( m_confirmText != null && !string.IsNullOrEmpty( info0.Confirm ) )
		{
			m_confirmText.text = info0.Confirm;
		}

		if ( m_item1 != null )
		{
			m_item1.SetInfo( info0.Item1 );
		}

		if ( m_item2 != null )
		{
			m_item2.SetInfo( info0.Item2 );
		}

		if ( m_agree != null )
		{
			m_agree.SetInfo( info0.BtnAgree );
		}

		if ( m_cancel != null )
		{
			m_cancel.SetInfo( info0.BtnCancel );
		}
		if ( m_ok != null )
		{
			m_ok.SetInfo( info0.BtnOk );
		}
	}// SetInfo()

}
