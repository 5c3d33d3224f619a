using UnityEngine;

[AddComponentMenu("04g/InfoView/Status/cExpBarView")]
public class cExpBarView : MonoBehaviour {

	/// <summary>
	/// 経験値バーEXPスライダー
	/// </summary>
	[SerializeField] private UISprite m_bar;

	/// <summary>
	/// 経験値
	/// </summary>
	[SerializeField] private UILabel m_number;

	/// <summary>
	/// 経験値バーに表示する情報に経験値を含めるか
	/// </summary>
	[SerializeField] private bool m_dispNum;
	
	/// <summary>
	/// レベルインフォ
	/// </summary>
	private cLevelInfo m_levelInfo;
	
	/// <summary>
	/// レベル数値の接頭語
	/// </summary>
	[SerializeField] private string m_prefixText = string.Empty;

	[SerializeField] private string m_postfixText = string.Empty;

	/// <summary>
	/// The bar reads ExpRate and NextNeedExp each frame, so later changes to the same cLevelInfo
	/// appear without calling this again.
	/// </summary>
	public void SetInfo( cLevelInfo lvInfo ) {
		m_levelInfo = lvInfo;

		if (m_number != null) {
			m_number.gameObject.SetActive (m_dispNum);		// 経験値の数値表示が必要無い場合は、オブジェクトとして非表示にする
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_levelInfo == null) {
			return;
		}

		SetExpBar( m_levelInfo.ExpRate );
	}

	/// <summary>
	/// 経験値バー変更
	/// </summary>
	private void SetExpBar( float fRate ){

		// スライダー更新
		if (m_bar != null) {
			// fillAmount is a 0 to 1 fraction, e.g. a rate of 0.25 fills a quarter of the bar.
			m_bar.fillAmount = fRate;
		}


		if (m_dispNum) {

			// The label shows the experience still needed, wrapped in the prefix and suffix, e.g.
			// "Next " + 120 + " EXP".
			string tmp = m_prefixText + m_levelInfo.NextNeedExp + m_postfixText;
			// 数値更新
			if (m_number != null) {
				m_number.text = tmp;
			}
		}

	}

}
