using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// ParameterColor記憶.
/// </summary>
[System.Serializable]
public class ParameterColorContainer : ScriptableObject
{
	/**
	 * 記憶内容
	 */
	[SerializeField]
	private Color m_NormalColor;
	[SerializeField]
	private Color m_NormalColor2;
	[SerializeField]
	private Color m_UpColor;
	[SerializeField]
	private Color m_DownColor;
	
	/// <summary>
	/// 表示色を取得.
	/// </summary>
	public Color GetColor(int nVal)
	{
		// Sign only: any positive value gets the up colour, any negative value the down colour,
		// and zero the normal colour. m_NormalColor2 is never chosen here.
		if(nVal > 0){ 
			return GetUpColor(); 
		}
		
		if(nVal < 0){
			return GetDownColor(); 
		}
		
		return GetNormalColor();
	}
	
	/// <summary>
	/// 通常パラメータ色.
	/// </summary>
	public Color GetNormalColor(){
		return m_NormalColor;
	}
	
	/// <summary>
	/// 通常パラメータ色２.
	/// </summary>
	public Color GetNormalColor2(){
		return m_NormalColor2;
	}
	
	/// <summary>
	/// 上昇パラメータ色.
	/// </summary>
	public Color GetUpColor(){
		return m_UpColor;
	}
	
	/// <summary>
	/// 下降パラメータ色.
	/// </summary>
	public Color GetDownColor(){
		return m_DownColor;
	}
}
