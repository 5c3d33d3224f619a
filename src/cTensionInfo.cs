/*
 * Stores a tension value and its period, and derives a linear rate and a sine-based swing from
 * them.
 */
using System;
using UnityEngine;

/// <summary>
/// テンション情報.
/// </summary>
public class cTensionInfo
{
	uint mTension = 0;
	uint mTensionTerm = 0;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cTensionInfo(uint tension, uint tensionTerm)
	{
		this.mTension = tension;
		this.mTensionTerm = tensionTerm;
		
		// A zero term is replaced with 1500, so the rate and swing do not divide by zero.
		if(this.mTensionTerm == 0){
			// 何故か0返る事があるので.
			this.mTensionTerm = 1500;
		}
		
	}
	
	/// <summary>
	/// テンション取得.
	/// </summary>
	public uint Tension{
		get{ return mTension; }
	}
	
	/// <summary>
	/// テンション周期取得.
	/// </summary>
	public uint TensionTerm{
		get{ return mTensionTerm; }
	}
	
	/// <summary>
	/// テンション割合を取得.
	/// </summary>
	public float TensionRate{
		
		get{
			
			if(this.TensionTerm == 0){ return 0.0f; }
			
			float fRate = (float)this.mTension / (float)this.TensionTerm;
			
			return fRate;
		}
	}
	
	/// <summary>
	/// テンション揺れ値.
	/// </summary>
	public float TensionSwing
	{
		get
		{
			if(this.TensionTerm == 0){ return 0.0f; }
			
			// One sine cycle per term, shifted into 0 to 1: tension 375 of 1500 gives 1.0, and
			// tension 0 gives 0.5.
			return (Mathf.Sin((float)(System.Math.PI * 2) / (float)this.TensionTerm * this.mTension) + 1.0f) * 0.5f;
		}
	}
}
