/*
 * Drives a slider and an optional number label for an experience bar. Values come either once
 * through SetInfo(nCurr, nRest), or every frame in Update from a stored cLevelInfo, but only while
 * that object reports it can update. m_dispNum decides whether the caption and number are shown.
 */
using UnityEngine;

/// <summary>
/// 経験値バー2(数値、減少も可能)
/// </summary>
[AddComponentMenu("04g/InfoView/Common/cExpBar2View")]
public class cExpBar2View : MonoBehaviour 
{
	//-------------------------------------------------------.
	// public.
	
	//============================================================.
	// public function.
	
	/// <summary>
	/// 残り表示使うかどうか.
	/// </summary>
	public bool DispNum{
		get{ return m_dispNum; }
		set{ m_dispNum = value; }
	}

	/// <summary>
	/// 情報設定.
	/// </summary>
	public void SetInfo(int nCurr, int nRest){
		
		int nSum = nCurr + nRest;
		// The bar fills by the share already earned: 30 current and 70 remaining give 30/100 =
		// 0.3, and the label shows the remaining 70.
		float fRate = (float)nCurr/(float)nSum;
		
		this.SetBar(fRate);
		this.SetNumber(nRest);
		
	}
	
	/// <summary>
	/// 情報設定.
	/// </summary>
	public void SetInfo(cLevelInfo lvInfo){
		m_levelInfo = lvInfo;
		if(m_number != null){
			m_number.gameObject.SetActive(m_dispNum);
		}
	}
	
	//============================================================.
	// private.
	
	void Update()
	{
		if(m_levelInfo == null){ return; }
		
		
		if(m_levelInfo.IsEnableUpdate() == true)
		{
			
			this.SetBar(m_levelInfo.F_ExpRate);
			this.SetNumber(m_levelInfo.NextNeedExp);
		}
		
	}
	
	void SetBar(float fRate)
	{
		if(m_bar != null){
			m_bar.value = fRate;
		}
	}
	
	void SetNumber(int nNum)
	{
		
		if(m_number == null){ return; }

       		// Visibility is reapplied from m_dispNum on every call, so changing DispNum takes
       		// effect at the next refresh.
       		m_caption.gameObject.SetActive(m_dispNum);
		m_number.gameObject.SetActive(m_dispNum);
			
		if(m_dispNum == true)
		{
			string strText = m_prefixText + nNum + m_postfixText;
			m_number.text = strText;
		}
					
	}
	
	//-------------------------------------------------------.
	
	[SerializeField] UISlider m_bar;	// スライド.
	[SerializeField] UILabel m_caption;	// キャプション.
	[SerializeField] UILabel m_number;	// 数.
	
	[SerializeField] bool m_dispNum;			// 数表示使うかどうか.
	cLevelInfo m_levelInfo = null;
	[SerializeField] string m_prefixText = string.Empty;
	[SerializeField] string m_postfixText = string.Empty;
}
