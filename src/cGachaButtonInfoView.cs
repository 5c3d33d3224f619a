using UnityEngine;

/// <summary>
/// ガチャボタン1つ分.
/// </summary>
[AddComponentMenu("obrerix/Gacha/cGachaButtonInfoView")]
public class cGachaButtonInfoView : MonoBehaviour {
	/// <summary>
	/// ガチャ回数.
	/// </summary>
	[SerializeField]
	UILabel m_turnNum;

	/// <summary>
	/// 消費amount.
	/// </summary>
	[SerializeField]
	UILabel m_costNum;

	/// <summary>
	/// 支払い種類.
	/// </summary>
	[SerializeField]
	UILabel m_costUnit;

	/// <summary>
	/// 吹き出し1.
	/// </summary>
	[SerializeField]
	cGachaBalloonView m_balloon;

	/// <summary>
	/// ボタンを設定します.
	/// </summary>
	/// <param name="info0">Info0.</param>
	public void SetInfo(cGachaButtonInfo info0) {
		if(info0 == null) {
			return;
		}

		// 吹き出し.
		if(m_balloon != null) {
			m_balloon.SetInfo(info0);
		}

		// ガチャ回数.
		if(m_turnNum != null) {
			m_turnNum.text = string.Empty + info0.TurnNum;
		}

		// 消費.
		if(m_costNum != null) {
			m_costNum.text = string.Empty + info0.CostNum;
		}

		// 支払い種類.
		if(m_costUnit != null) {
			m_costUnit.text = info0.CostUnit;
		}
	}

	/// <summary>
	/// 1ガチャボタン分の設定.
	/// </summary>
	/// <param name="info1">Info1.</param>
	/// <param name="bDisp">Display0.</param>
	/// <param name="bEnable">Enable.</param>
	/// <param name="callback0">Callback0.</param>
	public void SetButton1(cGachaButtonInfo info1, bool bDisp, bool bEnable, EventDelegate.Callback callback0) {
		// 情報を設定.
		SetInfo(info1);
		
		// ボタンなしにしてみる.
		gameObject.SetActive(bDisp);
		
		// The button component is ensured before any event is added or the button is disabled.
		cGameObjectUtl.Component<cButtonExpand>(gameObject);
		if(bEnable){
			// イベントを追加する.
			cButtonUtl.AddButtonEvent(gameObject, callback0);
		}
		else{
			// A disabled button gets no event but stays visible if bDisp is true.
			cButtonUtl.ChangeButtonActive(gameObject, false, false);
		}
	}
}
