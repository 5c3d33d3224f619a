/*
 * A Unity component that shows one status parameter moving from a before value to an after value,
 * along with its rank before and after. SetValue must run first: it stores both values, looks up
 * both ranks for the given rank type, gives the values to the text tween on the value label, and
 * resets the view to the before state. StartAnim plays that tween, and its finish callback shows
 * the after value. EndAnim shows the after value at once, swaps the rank labels, and plays the
 * rank effect when the ranks differ. SetAfterValue replaces only the after value and shows an up
 * or down balloon.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("obrerix/InfoView/Status/cStatus1ParamView")]
public class cStatus1ParamView : MonoBehaviour
{
	[SerializeField] private UILabel m_value;
	[SerializeField] private UILabel m_rankBefore;
	[SerializeField] private UILabel m_rankAfter;
	[SerializeField] private GameObject m_rankUpDemo;//ランクアップ！！エフェクタ
	[SerializeField] private GameObject m_demoUp;//上下段演出
	[SerializeField] private GameObject m_demoDown;//上下段演出

	/// <summary>
	/// These are the raw values; every colour and balloon difference is post minus prev.
	/// </summary>
	private int m_prevValue = 0;
	private int m_postValue = 0;
	private cStatusInfo.eRank m_prevRank = cStatusInfo.eRank.G;
	private cStatusInfo.eRank m_postRank = cStatusInfo.eRank.G;

	/// <summary>
	/// Chooses which table GetRank consults; SetValue sets it.
	/// </summary>
	private eRankType m_rankType = eRankType.Item1;
	/// <summary>
	/// SetValue caches this; while it is null, StartAnim only logs an error.
	/// </summary>
	private TweenTextModifire m_textMod = null;

	/// <summary>
	/// 表示.
	/// </summary>
	public void Display(bool bObjOn)
	{
		this.gameObject.SetActive(bObjOn);
	}

	/// <summary>
	/// ランクをセットする.
	/// </summary>
	private void SetRank(cStatusInfo.eRank rank0, cStatusInfo.eRank rank1)
	{
		m_prevRank = rank0;
		m_postRank = rank1;
	}

	/// <summary>
	/// 数値からランクを得る.
	/// </summary>
	private cStatusInfo.eRank GetRank(uint nVal0)
	{
		cStatusInfo.eRank eRank = cStatusInfo.eRank.G;
		eRank = cStatusRankTables.GetRank(m_rankType, (int)nVal0);
		return eRank;
	}

	/// <summary>
	/// 数値をセットする
	/// </summary>
	public void SetValue(int nPrevVal, int nPostVal, eRankType nType)
	{
		m_rankType = nType;
		m_prevValue = nPrevVal;
		m_postValue = nPostVal;
		// Both ranks are worked out before the labels below are filled, so their texts match these
		// fields.
		m_prevRank = GetRank((uint)m_prevValue);
		m_postRank = GetRank((uint)m_postValue);

		if(m_value != null)
		{
			m_textMod = cGameObjectUtl.Component<TweenTextModifire>(m_value.gameObject);
			if(m_textMod == null)
			{
				Debug.LogError("no TweenTextModifire.");
			}else{
				m_textMod.from = m_prevValue;
				m_textMod.to = m_postValue;
			}
		}

		// The value shows in colour for difference 0, the before rank is shown and the after rank
		// is hidden until EndAnim.
		DispPrev();
		if(m_rankUpDemo != null)
		{
			m_rankUpDemo.SetActive(false);
		}
		if(m_rankBefore != null)
		{
			m_rankBefore.text = m_prevRank.ToString();
			m_rankBefore.gameObject.SetActive(true);
		}
		if(m_rankAfter != null)
		{
			m_rankAfter.text = m_postRank.ToString();
			m_rankAfter.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 修正後の値だけセットする
	/// </summary>
	public void SetAfterValue(int nPostVal)
	{
		m_postValue = nPostVal;
		m_postRank = GetRank((uint)m_postValue);

		// The after rank label text set by SetValue is left as it was. Example: prev 120, post 95
		// gives -25, so the down balloon shows "DM25".
		int nDiff = m_postValue - m_prevValue;
		SetUpDownDemo(nDiff);

	}

	/// <summary>
	/// 増減の色をセットする
	/// </summary>
	private void SetColor(int nDiff)
	{
		Color clr = cParameterColorContainerUtl.GetColor(nDiff);
		if(m_value != null)
		{
			m_value.color = clr;
		}
	}

	/// <summary>
	/// 数値表示を示す
	/// </summary>
	private void DispValue(int nVal0)
	{
		// Caps the display at five digits, so 123456 is shown as 99999.
		if(nVal0 >= 100000) nVal0 = 99999;

		if(m_value != null) m_value.text = nVal0.ToString();
	}

	/// <summary>
	/// 事前表示
	/// </summary>
	public void DispPrev()
	{
		SetColor(0);
		DispValue(m_prevValue);
	}

	/// <summary>
	/// 発動後表示
	/// </summary>
	public void DispPost()
	{
		// Example: prev 80, post 95 gives SetColor(15).
		SetColor(m_postValue - m_prevValue);
		DispValue(m_postValue);
	}

	/// <summary>
	/// アニメを開始する
	/// </summary>
	public void StartAnim()
	{
		if(m_textMod == null)
		{
			Debug.LogError("no TweenTextModifire.");
			return;
		}
		// The callback is found by its method name, so renaming onFinished breaks it.
		EventDelegate onFinished = new EventDelegate(this, "onFinished");
		m_textMod.onFinished.Add(onFinished);
		m_textMod.enabled = true;
	}

	/// <summary>
	/// 終了イベント
	/// </summary>
	private void onFinished()
	{
		DispPost();
	}

	/// <summary>
	/// アニメを終了する
	/// </summary>
	public void EndAnim()
	{
		DispPost();
		// The rank labels' texts are compared, not m_prevRank and m_postRank.
		if(m_rankBefore != null && m_rankAfter != null && m_rankBefore.text != m_rankAfter.text)
		{
			StartRankEffect();
		}
		if(m_rankBefore != null)
		{
			m_rankBefore.gameObject.SetActive(false);
		}
		if(m_rankAfter != null)
		{
			m_rankAfter.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// ランクの演出
	/// </summary>
	private void StartRankEffect()
	{
		if(m_rankUpDemo != null)
		{
			m_rankUpDemo.SetActive(true);
			Animation anim = m_rankUpDemo.animation;
			if(anim != null)
			{
				anim.enabled = true;
				anim.Play();
			}
		}
	}


	/// <summary>
	/// 上下段演出
	/// </summary>
	private void SetUpDownDemo(int nDiff)
	{
		GameObject goDisp = null;
		GameObject goEmpty = null;
		// Both balloon objects must be assigned, because they are used here without null checks.
		if(nDiff == 0)
		{
			m_demoUp.SetActive(false);
			m_demoDown.SetActive(false);
			return;
		}else if(nDiff > 0)
		{	//増加
			goDisp = m_demoUp;
			goEmpty = m_demoDown;
		}else
		{	//減少
			goDisp = m_demoDown;
			goEmpty = m_demoUp;
		}
		//アクティブ設定
		goDisp.SetActive(true);
		goEmpty.SetActive(false);

		//ラベル設定
		string strDisp;
		strDisp = "";
		if(nDiff > 0)
		{
			// Example: +15 gives "UP15"; -7 gives "DM7" after negation.
			strDisp = "UP" + nDiff;
		}else
		{
			strDisp = "DM" + -nDiff;
		}
		UILabel label = goDisp.GetComponent<UILabel>();
		if(label != null)
		{
			label.text = strDisp;
		}else
		{
			Debug.LogError("no UILabel.");
		}

		//パラメータアニメを最初から再生
		TweenPosition objTween = goDisp.GetComponent<TweenPosition>();
		if(objTween != null)
		{
			objTween.enabled = true;
			// Rewinding lets the balloon tween replay from its start on every call.
			objTween.ResetToBeginning();
			objTween.PlayForward();
		}

		//アニメ開始
		goDisp.SetActive(true);
	}

	/// <summary>
	/// パラメータ上昇吹き出し表示を消す
	/// </summary>
	public void DisableParameterBalloon()
	{
		m_demoUp.SetActive(false);
		m_demoDown.SetActive(false);
	}

}
