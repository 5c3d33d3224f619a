/*
 * Drives a computer racer from EnemyAIData. The constructor rolls whether to dash at the start and
 * which start timing to aim for. MakeDecision, called each frame, holds a target evaluation type
 * for the current course progress and presses the timing controller when that type comes up. Both
 * rolls go through the weighted pick in PickTimingIdx, and the doll from SetRacer must be set
 * before MakeDecision or DecideStartTiming runs.
 */
using UnityEngine;

public class ArtificialIntelligence : IntelligenceBase
{
	//物理的な心・身体的能力の向上・低下からくる較差
	public float mCPUTempleratureRate =0.8f;
	
	public int StartTouchTiming { get; private set; }	//開始のスターティングタイミング

	public TimingGauge.eEvaluateType EvaluateType { get; private set; }

	private EnemyAIData mEnemyAIData;
	
	
	public  ArtificialIntelligence( EnemyAIData aiData )
	{
		EvaluateType = TimingGauge.eEvaluateType.None;

		// Null data leaves mEnemyAIData null, so MakeDecision does nothing and the dash flag and
		// start timing keep their defaults.
		if( aiData == null ) return;
		
		Debug.Log("ArtificialIntelligence Constructor");

		mEnemyAIData = aiData;

		//ダッシュを開始するかどうか
		int dashRate = mEnemyAIData.StartDashRate;
		// rand runs from 0 to 99, so a rate of 30 dashes on 31 of 100 rolls.
		int rand = Random.Range(0, 100 );
		bStartDash = dashRate>=rand ? true : false;
		Debug.Log("ArtificialIntelligence StartDash[" + bStartDash + "]");
		
        // 開始のスターティングタイミング
		string startCfg = mEnemyAIData.StartTiming;
		StartTouchTiming = PickTimingIdx( startCfg );
		Debug.Log("StartTouchTiming:" + (cRaceDoll.TimingBonusType)StartTouchTiming + " " + StartTouchTiming );


	}

	public override void MakeDecision()
	{
		if( mEnemyAIData == null  ) return;

		if( mDoll.RaceTimer.isStopped  ) return;

		//距離により、時間経過を調整。
		int progress = cMapManager.GetMapMan().GetProgressPercentageRate( mDoll.GetMileage() );
		mInputElapsedTime += mDoll.RaceTimer.DeltaTime;
		
		//時間帯毎に値を取得したい
		//本来はタイミング判定は目と手の判定が必要。判定それぞれで成功/失敗の判定を行わせる必要あり
		//AIでは時間帯の取得だけを保持し、cTimingOffsetGaugeでは目の判定としてTimingを提供し、
		//PCでは手の判定時にTimingを取得してゲージを生成するのではなく、cTimingOffsetGaugeに直接意思を伝達することで、
		//判定を自然化させるべきではないか？ 
		if( ((System.Enum)EvaluateType).Equals( TimingGauge.eEvaluateType.None ) )
		{
			int pickID = PickTimingIdx( progress );
			EvaluateType = TimingGauge.cEvaluateUI.GetEvaluateType( pickID );
		}

		TimingGauge.cTimingController timingController = mDoll.GetComponentInChildren<TimingGauge.cTimingController>();
		if (timingController != null && timingController.IsJustTiming(EvaluateType))
		{
			timingController.OnPress();
			// Cleared so the next call picks a fresh target for the progress reached by then.
			EvaluateType = TimingGauge.eEvaluateType.None;
		}
	}
	
	

	
	private int PickTimingIdx( int progress )
	{
		if( mEnemyAIData == null  ) return 0;
		if( mEnemyAIData.TimingPrecisions.Length <= 0 ) return 0;

		// Progress is split into equal brackets, one per entry. With 3 entries each bracket is 33
		// wide: progress 70 gives index 2, and 100 gives 3, which is clamped to 2.
		int perTimingRate = ( 100 / mEnemyAIData.TimingPrecisions.Length );
		int idx = progress /  perTimingRate;
		idx =  Mathf.Clamp( idx , 0, mEnemyAIData.TimingPrecisions.Length-1 );
		string strTiming = mEnemyAIData.TimingPrecisions[ idx ];

		return PickTimingIdx( strTiming );
	}

	//ランダム要素を持つパラメータから、レート毎に配置されたタイミングを行動を決める。
	private int PickTimingIdx( string timingPrecisions )
	{
		if( timingPrecisions == null ) return 0;
		
		string[] cfgRate = timingPrecisions.Split('_');
		
		// Weights are summed and compared with the roll. "20_50_30" gives 0 for 0-19, 1 for 20-69
		// and 2 for 70-99, and rolls past a total under 100 give 0.
		int rand  = Random.Range(0, 100 );
		int work = 0;
		for( int i = 0; i < cfgRate.Length; i++)
		{
			work += int.Parse( cfgRate[i] );
			if(rand < work)
			{
				return i;
			}
		}

		return 0;
	}
	
	
	public override bool DecideStartTiming(float inputTime)
	{
		// 入力したタイミングを取得
		int touchTiming = mDoll.GetStartTouchTiming(inputTime);

		// Only an exact match with the type rolled in the constructor counts.
		int currentTiming = (int)mDoll.GetStartTouchTimingType(touchTiming);
		
		if(StartTouchTiming != currentTiming)
		{
			return false;
		}
		Debug.Log("DecideStartTiming inputTime:" + inputTime + " StartTouchTiming:" + StartTouchTiming + " CurrentTiming:" + currentTiming );
		return true;
	}

}
