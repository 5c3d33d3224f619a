using System;
using UnityEngine;

[Serializable]
public class cBoost {
	[SerializeField]
	private float PeakRate = 0.25f;
	[SerializeField]
	private float ElapsedTime = 0;
	[SerializeField]
	private float MaxSpeed;
	[SerializeField]
	private float TotalTime;

	private Action StartBoost;
	private Action PeakBoost;
	private Action FinishedBoost;

	/// <summary>
	/// Initializes a new instance of the <see cref="cBoost"/> class.
	/// </summary>
	/// <param name="boostType">Boost type.</param>
	/// <param name="maxSpeed">Max speed.</param>
	/// <param name="totalTime">Total time.</param>
	/// <param name="peak">Peak.</param>
	/// <param name="startAction">Start action.</param>
	/// <param name="peakAction">Peak action.</param>
	/// <param name="finishedAction">Finished action.</param>
	public cBoost (eBoostType boostType, float maxSpeed, float totalTime,
		float peak, Action startAction = null, Action peakAction = null, Action finishedAction = null)
	{
		BoostType = boostType;
		MaxSpeed = maxSpeed;
		TotalTime = totalTime;
		// peak is the fraction of total time at which speed peaks, e.g. 0.25 of 4s is 1s.
		PeakRate = peak;

		StartBoost = startAction;
		PeakBoost = peakAction;
		FinishedBoost = finishedAction;
	}

	/// <summary>
	/// Gets or sets the type of the boost.
	/// </summary>
	/// <value>The type of the boost.</value>
	public eBoostType BoostType {get;set;}

	/// <summary>
	/// Finished this instance.
	/// </summary>
	public bool Finished(){
		// Invokes the finished callback on every call that returns true, not just once.
		bool result = (ElapsedTime >= TotalTime);
		if (result && FinishedBoost != null) {
			FinishedBoost();
		}
		return result;
	}

	/// <summary>
	/// Passeds the peak.
	/// </summary>
	/// <returns><c>true</c>, if peak was passed, <c>false</c> otherwise.</returns>
	public bool PassedPeak(){
		return ElapsedTime >= TotalTime * PeakRate;
	}

	/// <summary>
	/// Determines whether this instance is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
	public bool IsActive(){
		// False before the first positive time step; also calls Finished, which may fire its
		// callback.
		return this.ElapsedTime > 0 && !Finished ();
	}

	/// <summary>
	/// Sets the boost.
	/// </summary>
	/// <param name="maxSpeed">Max speed.</param>
	/// <param name="totalTime">Total time.</param>
	public void SetBoost(float maxSpeed, float totalTime){
		MaxSpeed = maxSpeed;
		TotalTime = totalTime;
	}

	/// <summary>
	/// Calculates the boost speed.
	/// </summary>
	/// <returns>The boost speed.</returns>
	public float CalculateBoostSpeed(){
		switch (BoostType) {
		case eBoostType.Combination:
			// Combination boosts hold max speed from the peak onward instead of ramping down.
			if (PassedPeak ()) {
				return MaxSpeed;
			}
			return TriangleWave.height(GetPeakTime(), TotalTime, MaxSpeed, ElapsedTime);
		default:
			return TriangleWave.height(GetPeakTime(), TotalTime, MaxSpeed, ElapsedTime);

		}
	}


	/// <summary>
	/// 経過時間をdeltaTimeだけ加算します。
	/// 合わせて開始時とピーク到達時のコールバックを呼び出します。
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	public void Elapsed(float deltaTime)
	{
		// Start fires when time is still zero and a positive step arrives, so only once per run.
		if (ElapsedTime <= 0f && deltaTime > 0f) {
			if( StartBoost != null ){
				StartBoost ();
			}
		}
		// Peak is tested before and after the step so the peak callback fires only on the crossing
		// step.
		bool passedPeak = PassedPeak ();
		// Elapsed time is clamped to 0..TotalTime, so Finished becomes true exactly at the end.
		this.ElapsedTime = Mathf.Clamp( this.ElapsedTime + deltaTime, 0f, this.TotalTime );

		if (passedPeak == false) {
			if(PassedPeak()){
				if(PeakBoost != null)PeakBoost();
			}
		}
	}

	/// <summary>
	/// 経過時間 / トータル時間を取得する
	/// </summary>
	/// <returns>The rate.</returns>
	public float GetRate()
	{
		// Zero or negative total time reports rate 0 rather than dividing.
		if( this.TotalTime <= 0f)
		{
			return 0f;
		}
		return this.ElapsedTime / this.TotalTime;
	}


	/// <summary>
	/// 経過時間Max - 経過時間 / 経過時間Max として、戻り値を返す
	/// </summary>
	/// <returns>The rest rate.</returns>
	public	float GetRestRate()
	{
		return Mathf.Clamp01( 1.0f - this.GetRate());
	}

	/// <summary>
	/// 最大ブースト値となる時間計測時間 - 経過時間 / 最大ブースト値となる時間計測時間
	/// </summary>
	/// <returns>The rest rate by peak time.</returns>
	public	float GetRestRateByPeakTime()
	{
		// Zero peak time returns 0; example: peak 1s, elapsed 0.25s gives 0.75.
		if( this.GetPeakTime() == 0f)
		{
			return 0f;
		}
		
		return Mathf.Clamp01( 1.0f - this.ElapsedTime / this.GetPeakTime());
	}

	/// <summary>
	/// 最大ブースト値となる時間計測時間＝ Peak * トータル時間 によって決まる
	/// </summary>
	/// <returns>The peak time.</returns>
	float	GetPeakTime()
	{
		return this.PeakRate * this.TotalTime;
	}
}
