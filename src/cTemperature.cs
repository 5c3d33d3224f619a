/*
 * Models a heat value that Rise pushes toward a capped target while Update eases the shown value
 * toward it. Crossing 0.99 upward sets an upper-limit latch, and falling to mReturnTemperature
 * clears it. Either change raises a trigger flag, which Update reports through JustUpperLimit and
 * FixedUpdate clears.
 */
using UnityEngine;

public class cTemperature : MonoBehaviour
{
//-----------------------------------------------
//  定数
//-----------------------------------------------

//-----------------------------------------------
//  変数
//-----------------------------------------------
	float			mTargetTemperature = 0.0f;
	[SerializeField]
	float			mTemperature = 0.0f;
	float			mMaxTemperature = 1.0f;
	[SerializeField]
	bool			mbUpperLimit = false;

	public float	MinAddTemperature;
	public float	MaxAddTemperature = 1.0f;

	public float	mAdjustHeat = 1.0f;							// 暑さ調整
	public float	mBaseHeat = 0.1f;							// 暑さ調整
	public float	mHeatSlope = 0.0005f;						// 暑さ高速化
	/// <summary>
	/// Upper bounds of each heat level, as a share of the maximum.
	/// </summary>
	float[]	mHeatRatio = new float[]{ 0.70f, 0.90f, 1.0f };
	bool			mbTrigger = false;
	float			mReturnTemperature = 0.01f;

//-----------------------------------------------
//  プロパティ
//-----------------------------------------------
	public System.Action<int> JustUpperLimit{ get; set; }

//-----------------------------------------------
//  メソッド
//-----------------------------------------------
	~cTemperature(){ JustUpperLimit = null; }

	void Update()
	{
		// Moving 20% of the remaining gap per frame makes the shown value approach the target
		// without ever jumping to it.
		mTemperature = Mathf.Lerp( mTemperature, mTargetTemperature, 0.2f );

		// The 0.99 entry and mReturnTemperature exit points form a gap, so the latch does not flip
		// back and forth near one value.
		if( mTemperature >= 0.99f && mbUpperLimit == false ){
			mbUpperLimit = true;
			mbTrigger = true;
		}
		if( mTemperature <= mReturnTemperature && mbUpperLimit == true ){
			mbUpperLimit = false;
			mbTrigger = true;
		}
		// The flag lasts until the next FixedUpdate, so the callback runs on each Update in
		// between.
		if( mbTrigger && JustUpperLimit != null ){
			JustUpperLimit( 0 );
		}
	}

	void FixedUpdate()
	{
		mbTrigger = false;
	}

	public bool IsUpperLimit() { return mbUpperLimit; }

	public bool IsTrigger() { return mbTrigger; }

	public bool IsJustBeforeUpperLimit( float upperTemperature ){ return CalcRate() >= upperTemperature; }

	public void Rise( float speedRate, float heat, float adjust )
	{
		float temperature = CalcRate();
		// No heat is added once the shown value has reached the maximum.
		if( temperature >= 1.0f ){ return; }

		// With the defaults and heat 0, add is 0.0005 / 0.1 + 1 = 1.005, which clamps to 1.0;
		// CalcRate then gives 1.0, so the rise equals adjust.
		float add = mHeatSlope / (heat+mBaseHeat) + mAdjustHeat;
		add = Mathf.Clamp( add, MinAddTemperature, MaxAddTemperature );
		add = CalcRate( add );
		add = add * adjust;

		mTargetTemperature += add;

		// The target is capped so the shown value never exceeds the maximum.
		if( mTargetTemperature > mMaxTemperature ){
			mTargetTemperature = mMaxTemperature;
		}
		Debug.Log( "cTemperature.Rise() : "+add);
	}

	public void Fall( float speedRate, float radiate, bool bCoolDown )
	{
	}

	public void Reset()
	{
		mTargetTemperature = 0.0f;
	}

	public float CalcRate()
	{
		return CalcRate( mTemperature );
	}

	public float CalcRate( float temperature )
	{
		float ans = temperature / mMaxTemperature;
		ans = Mathf.Clamp01( ans );
		return ans;
	}

	public int GetHeatLevel()
	{
		float temperature = CalcRate();
		temperature = Mathf.Clamp( temperature, 0.0f, 1.0f );

		// Levels are found by the first threshold the rate does not exceed: 0.5 gives 0, 0.8 gives
		// 1 and 0.95 gives 2.
		for( int i=0; i<mHeatRatio.Length; ++i ){
			if( temperature <= mHeatRatio[i] ){
				return i;
			}
		}
		return -1;
	}


	/// <summary>
	/// Reads the temperature on player 0's object, not this instance, and returns 0 when the player
	/// or its component is missing.
	/// </summary>
	public float GetGaugeRatio()
	{
		cRaceDoll player = cPlayerManager.GetManager().GetPlayer( 0 );
		if( player == null ){ return 0; }
		cTemperature temp = player.gameObject.GetComponent<cTemperature>();
		if( temp == null ){ return 0; }
		float ratio = temp.CalcRate();
		return ratio;
	}


}
