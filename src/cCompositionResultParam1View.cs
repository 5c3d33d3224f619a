/*
 * Shows one numeric result parameter as a before label and an after label, each with optional
 * prefix and postfix text. InitValue stores the previous value and shows it on both labels in the
 * zero-difference color. SetAfterVal then writes the new value and colors it by its difference
 * from that stored value. m_color2 chooses which of two color schemes is used.
 */
using UnityEngine;


/*
 * 合成結果をアニメーションさせる時のパラメータのクラス
 * 
 */
[AddComponentMenu ("obrerix/InfoView/DressComposition/cCompositionResultParam1View")]
[System.Serializable]
public class cCompositionResultParam1View : cCompositionResult1View
{
	/*
	 * 変化前、変化後のラベル
	 */
	[SerializeField]
	UILabel m_beforeText	= null;

	[SerializeField]
	UILabel m_afterText	= null;

	/*
	 *	前後に付け足すテキスト
	 */
	[SerializeField]
	string	m_prefixText	= string.Empty;

	[SerializeField]
	string	m_postfixText	= string.Empty;

	/*
	 * 色使い２かどうか
	 **/
	[SerializeField]
	bool	m_color2	= false;

	/// <summary>
	/// The baseline that SetAfterVal subtracts from; it stays 0 until InitValue runs.
	/// </summary>
	int		m_nPrevVal	= 0;

	/*
	 * 色を取得する
	 */
	Color GetColor( int nDiff )
	{
		if( m_color2 ) {
			return cParameterColorContainerUtl.GetColor2( nDiff );
		} else {
			return cParameterColorContainerUtl.GetColor( nDiff );
		}
	}

	/*
	 * テキストを取得する
	 */
	string GetText( int nVal )
	{
		// With prefix "x" and an empty postfix, the value 5 becomes "x5".
		return m_prefixText + nVal.ToString() + m_postfixText;
	}



	public void InitValue( int nPrevVal, int nPostVal )
	{
		/*
		 * 前の値はprevvalからラベルにいれる
		 */
		m_nPrevVal = nPrevVal;
		if( m_beforeText != null ) {
			m_beforeText.color = GetColor( 0 );
			m_beforeText.text = GetText( nPrevVal );
		}
		/*
		 * 後の値も前の値で初期化する
		 */
		if( m_afterText != null ) {
			m_afterText.color = GetColor( 0 );
			m_afterText.text = GetText( nPrevVal );
		}
	}

	/*
	 * set value for limit.
	 */
	public void SetAfterVal( int nVal )
	{
		/*
		 * 前の値との差で色を決める
		 */
		if( m_afterText != null ) {
			// With a stored value of 50, nVal 60 gives a difference of 10, while nVal 50 gives 0,
			// the same color InitValue used.
			m_afterText.color = GetColor( nVal - m_nPrevVal );
			m_afterText.text = GetText( nVal );
		} else {
			Debug.LogError( "no m_afterText." );
		}

	}
}
