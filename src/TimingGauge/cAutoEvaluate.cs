/*
 * Defines three timing-evaluation helpers. cAutoEvaluate is a component that, once started, adds
 * up time from its parent's race timer, or from Unity frame time when that timer is null, and
 * fires a callback with Excellent each time an interval elapses. cCombination is a value-style
 * combo counter that keeps the current count and its highest value. cEvaluateRegister tallies
 * counts per evaluation type and can total and log them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TimingGauge
{
	public class cAutoEvaluate : MonoBehaviour
	{
        private GameTimer Timer = null;
		
		public bool Enabled { get; private set; }
		public float IntervalTime { get; set; }
		public float mTime { get; private set; }
		public Action<eEvaluateType> TimeLimitedCallback { get; set; }
		
                void Start()
                {
                	// Start runs on the component's first frame, so a StartAutoEvaluate call made
                	// before then is switched off again here.
                	Enabled = false;
                    // Requires a parent with a cRaceDoll component; RaceTimer itself may be null,
                    // and Update then falls back to Time.deltaTime.
                    Timer = transform.parent.GetComponent<cRaceDoll>().RaceTimer;
                }
		
                void OnDestroy()
                {
                    Timer = null;
                    TimeLimitedCallback = null;
                }
                
                void Update()
                {
                	if ( Enabled == false )
                	{
                		return;
                	}
			
                    if ( Timer != null )
                    {
                        mTime += Timer.DeltaTime;
                    }
                    else
                    {
                        mTime += Time.deltaTime;
                    }
			
                    if ( mTime >= IntervalTime )
                    {
                    	Debug.Log("cAutoEvaluate.TimeLimitedCallback");
			// Subtracting instead of zeroing keeps the overshoot. With IntervalTime 1.0 and mTime
			// reaching 1.25, the next period starts at 0.25. At most one callback fires per frame,
			// even if several intervals passed.
			mTime -= IntervalTime;
			if ( TimeLimitedCallback != null )
			{
				TimeLimitedCallback(TimingGauge.eEvaluateType.Excellent);
			}
                    }
                }
        
                public void StartAutoEvaluate(float interval)
                {
                	IntervalTime = interval;
                	mTime = 0.0f;
			
                	Enabled = true;
                }
		
                public void StopAutoEvaluate()
                {
			Enabled = false;
                }
		
	}
	
	[System.Serializable]
	public class cCombination
	{
		public int Count;
		public int MaxCount;
		   
		public cCombination()
		{
			Count = 0;
			MaxCount = 0;
		}

		/// <summary>
		/// MaxCount is still 0 at this point, so it takes cnt only when cnt is positive.
		/// </summary>
		public cCombination(int cnt)
		{
			Count = cnt;
			if ( Count > MaxCount )
			{
				MaxCount = Count;
			}
		}
	    
		public cCombination(int cnt, int maxCnt)
		{
			Count = cnt;
			MaxCount = maxCnt;
			if ( Count > MaxCount )
			{
				MaxCount = Count;
			}
		}
	    
		/// <summary>
		/// Returns a new instance rather than changing this one, so callers must keep the result.
		/// MaxCount carries over and rises with the count: Count 4 and Max 4 plus 1 gives Count 5
		/// and Max 5.
		/// </summary>
		public cCombination Add(int cnt = 1)
		{
			return new cCombination(Count + cnt, MaxCount);
		}
	    
		/// <summary>
		/// Clears the current count but keeps the recorded maximum.
		/// </summary>
		public cCombination Reset()
		{
			return new cCombination(0, MaxCount);
		}
	}
	
	public class cEvaluateRegister
	{
		/// <summary>
		/// Types that were never set have no entry and read as zero through GetCount.
		/// </summary>
		private Dictionary<eEvaluateType, int> EvaluateCounter;
		
		public cEvaluateRegister()
		{
			EvaluateCounter = new Dictionary<eEvaluateType, int>();
		}
		
		public int GetCount(eEvaluateType type)
		{
			if ( EvaluateCounter.ContainsKey(type) == false )
			{
				return 0;
			}
			
			return EvaluateCounter[type];
		}
		
		public void SetCount(eEvaluateType type, int num)
		{
			// Clamping here also covers AddCount, so adding a negative amount bottoms out at zero.
			if ( num < 0 )
			{
				num = 0;
			}
			EvaluateCounter[type] = num;
		}
	    
		public void AddCount(eEvaluateType type, int addNum)
		{
			int num = 0;
			if ( EvaluateCounter.ContainsKey(type) == true )
			{
				num = EvaluateCounter[type];
			}
			
			num += addNum;
		    SetCount(type, num);
		}
	    
		/// <summary>
		/// An absent type stays absent instead of gaining a zero entry.
		/// </summary>
		public void Reset(eEvaluateType type)
		{
			if ( EvaluateCounter.ContainsKey(type) == false )
			{
				return;
			}
			
			SetCount(type, 0);
		}

		/// <summary>
		/// Sums only Excellent through Poor; counts stored under any other key are not included.
		/// </summary>
		public int GetTotalCount()
		{
			int num = 0;

			num += GetCount(eEvaluateType.Excellent);
			num += GetCount(eEvaluateType.Great);
			num += GetCount(eEvaluateType.Good);
			num += GetCount(eEvaluateType.Bad);
			num += GetCount(eEvaluateType.Poor);
		    
			return num;
		}
	    
		public void Dump()
		{
			Dump(eEvaluateType.Excellent);
			Dump(eEvaluateType.Great);
			Dump(eEvaluateType.Good);
			Dump(eEvaluateType.Bad);
			Dump(eEvaluateType.Poor);
		}
	    
		private void Dump(eEvaluateType type)
		{
			int num = GetCount(type);

			Debug.Log("Evaluate[" + type + "] Count[" + num + "]");
		}
	}
}
