using UnityEngine;

/// <summary>
/// ガチャ吹き出し.
/// </summary>
[AddComponentMenu("obrerix/Gacha/cGachaBalloonView")]
public class cGachaBalloonView : MonoBehaviour {
	/// <summary>
	/// 吹き出し.
	/// </summary>
	[SerializeField]
	GameObject m_balloon;

	/// <summary>
	/// 吹き出しテキスト.
	/// </summary>
	[SerializeField]
	UILabel m_balloonTxt;

	/// <summary>
	/// 表示前.
	/// </summary>
	[SerializeField]
	string m_balloonPrefix = string.Empty;

	/// <summary>
	/// 表示後.
	/// </summary>
	[SerializeField]
	string m_balloonSuffix = string.Empty;
	
	/// <summary>
	/// バルーン表示先頭.
	/// </summary>
	/// <value>The prefix.</value>
	public string Prefix {
		get { return m_balloonPrefix; }
		set { m_balloonPrefix = value; }
	}
	
	/// <summary>
	/// バルーン表示末尾.
	/// </summary>
	/// <value>The suffix.</value>
	public string Suffix {
		get { return m_balloonSuffix; }
		set { m_balloonSuffix = value; }
	}

	/// <summary>
	/// 数字で設定.
	/// </summary>
	/// <param name="nVal">数値.</param>
	/// <param name="bDisp0">New/表示する.</param>
	public void SetInfo(int nVal, bool bDisp0) {
		// suffix/prefixで装飾.
		string text = m_balloonPrefix + nVal + m_balloonSuffix;

		SetInfo(text, bDisp0);
	}

	/// <summary>
	/// 数字で設定.
	/// </summary>
	/// <param name="nVal">数値.</param>
	/// <param name="bDisp0">New/表示する.</param>
	public void SetInfo(string nVal, bool bDisp0) {
		if(m_balloonTxt != null) {
			// テキスト.
			m_balloonTxt.text = nVal;
		}
		
		if(m_balloon != null) {
			// 吹き出し. テキストがあれば表示.
			bool bText = !cStringUtl.IsNullOrWhiteSpace(nVal.Trim());
			m_balloon.SetActive(bDisp0 && bText);
		}
	}

	/// <summary>
	/// 情報で設定.
	/// </summary>
	/// <param name="info0">ボタン情報.</param>
	public void SetInfo(cGachaButtonInfo info0) {
		SetInfo(info0.BalloonVal, info0.DispBalloon);
	}
}
