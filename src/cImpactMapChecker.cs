/*
 * Fires course events as the race dolls pass mileage ranges from AttributeList. Every physics step
 * it finds each doll by name, checks for one range to leave and then one range to enter, and runs
 * the matching action. Actions send messages to the doll or the Round object, or call camera and
 * UI managers. A record per doll and attribute index in TargetAttributeList keeps each range to
 * one entry and one exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cImpactMapChecker : MonoBehaviour {

	public cCourseAttributeData[] AttributeList;
	
	[SerializeField]
	private List<TargetAttributeInfo> TargetAttributeList = new List<TargetAttributeInfo>();

	/// <summary>
	/// Dolls are looked up by these names every step, and only the first name drives camera, sound
	/// and UI changes.
	/// </summary>
	private string[] TargetList = new string[]{"RaceDoll1",
											   "RaceDoll2"};


	/// <summary>
	/// Count stays above zero once a range is entered, so it is entered at most once, and InRange
	/// marks the span between enter and exit.
	/// </summary>
	[System.Serializable]
	public class TargetAttributeInfo
	{
		public string Target;
		public int Index;
		public int Count;			//突入回数
		public bool InRange;		//突入中か否か
		public TargetAttributeInfo(string target, int index)
		{
			Target = target;
			Index = index; 
			Count = 0;
			InRange = false;
		}
	}
	
	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Exit is tested before enter. A doll whose mileage jumps past both the start and the end of a
	/// range therefore enters it this step and exits it on the next.
	/// </summary>
	void FixedUpdate()
	{
		for(int i = 0; i < TargetList.Length; ++i)
		{
			string name = TargetList[i];

			GameObject targetObj = GameObject.Find(name);
			if(targetObj == null)
			{
				continue;
			}

			int Id;
			Id = InRangeExit(targetObj);
			if( Id >= 0)
			{
				TargetAttributeInfo log = FindTargetAttribute(targetObj.name,Id);
				ActionExit(targetObj,AttributeList[Id],log);
			}
			Id = InRangeEnter(targetObj);
			if( Id >= 0)
			{
				TargetAttributeInfo log = FindTargetAttribute(targetObj.name,Id);
				ActionEnter(targetObj,AttributeList[Id],log);
			}
		}
	}

	/// <summary>
	/// Creates and stores the record the first time a doll and index pair is requested, so callers
	/// never get null.
	/// </summary>
	TargetAttributeInfo FindTargetAttribute(string target,int index)
	{
		TargetAttributeInfo data = TargetAttributeList.Find(val=>val.Target.Equals(target) && val.Index == index);
		if(data == null)
		{
			data = new TargetAttributeInfo(target, index);
			TargetAttributeList.Add(data);
		}
		return data;
	}


	/// <summary>
	/// Returns only the first matching index, so at most one range is entered per doll per step.
	/// Several ranges passed at once are entered on successive steps.
	/// </summary>
	int InRangeEnter(GameObject targetObj)
	{
		if(AttributeList == null || AttributeList.Length <= 0)
		{
			return -1;
		}
		for(int i=0;i<AttributeList.Length;i++)
		{
			TargetAttributeInfo log = FindTargetAttribute(targetObj.name,i);
			if(InRangeEnter(targetObj, AttributeList[i], log))
			{
				return i;
			}
		}
		return -1;
	}
	int InRangeExit(GameObject targetObj)
	{
		if(AttributeList == null || AttributeList.Length <= 0)
		{
			return -1;
		}
		for(int i=0;i<AttributeList.Length;i++)
		{
			TargetAttributeInfo log = FindTargetAttribute(targetObj.name,i);
			if(InRangeExit(targetObj, AttributeList[i], log))
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Entry needs a running doll, a map manager, no earlier entry, a curve map for the two curve
	/// types, and mileage at or past start. With start 100, mileage 99.9 fails and 100 passes.
	/// </summary>
	bool InRangeEnter(GameObject targetObj, cCourseAttributeData attribute, TargetAttributeInfo log)
	{
		if(targetObj == null)
		{
			return false;
		}
		cRaceDoll	dollManager = targetObj.GetComponent<cRaceDoll>();
		if(dollManager == null)
		{
			return false;
		}
		if(dollManager.isRunning() == false)
		{
			return false;
		}
		cMapManager mapManager = cMapManager.GetMapMan();
		if(mapManager == null)
		{
			return false;
		}
		if(log.Count > 0)
		{
			return false;
		}
		if(log.InRange)
		{
			return false;
		}
		switch(attribute.type)
		{
		case cCourseAttributeData.eCourseAttribute.Curve:			//カーブ
			if( !mapManager.ExistCurveMap() )
			{
				return false;
			}
			break;
		case cCourseAttributeData.eCourseAttribute.CurveCamera:		//カーブカメラ
			if( !mapManager.ExistCurveMap() )
			{
				return false;
			}
			break;
		}
		if(dollManager.GetMileage() < attribute.start)
		{
			return false;
		}
		return true;
	}

	
	/// <summary>
	/// For a type without a case, the method returns before updating the record, so that range is
	/// not marked as entered.
	/// </summary>
	void ActionEnter(GameObject targetObj, cCourseAttributeData attribute, TargetAttributeInfo log)
	{
		switch(attribute.type)
		{
		case cCourseAttributeData.eCourseAttribute.Curve:			//カーブ
			targetObj.SendMessage("EnterCurve",SendMessageOptions.DontRequireReceiver);
			break;
		case cCourseAttributeData.eCourseAttribute.CurveCamera:		//カーブカメラ
			if(targetObj.name.Equals(TargetList[0]))
			{
				GameObject Round = GameObject.Find("Round");
				Round.BroadcastMessage("SelectCamera", (int)cRound.RoundCameraType.CurveEntry, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case cCourseAttributeData.eCourseAttribute.GoalCamera:		//ゴールカメラ
			if(targetObj.name.Equals(TargetList[0]))
			{
				cCameraManager.GetManager().StartGoalDemo();
				Debug.Log("ActionEnter GoalCamera");
			}
			break;
		case cCourseAttributeData.eCourseAttribute.StartDash:		//ダッシュ開始
			//タップ加速可能タイミング
			targetObj.BroadcastMessage("RequestStartTiming",SendMessageOptions.DontRequireReceiver);
			//タップ加速必須状態設定
			targetObj.BroadcastMessage("EnabledTimingTap", true, SendMessageOptions.DontRequireReceiver);
			//タップ加速評価状態設定
			targetObj.BroadcastMessage("EnabledTimingEvaluation", true, SendMessageOptions.DontRequireReceiver);
			break;
		case cCourseAttributeData.eCourseAttribute.LastSpurt:		//ラストスパート開始
			if(targetObj.name.Equals(TargetList[0]))
			{
				SoundController.Instance.PlaySfx(SoundController.SfxSituation.Combo, 0, true);
				cRaceUI.GetManager().ViewLastSpurt();
			}
			// The sound and banner play at once for the first doll. The timing messages for every
			// doll wait one second of unpaused time.
			StartCoroutine(co_StartAction(()=>{
				//タップ加速可能タイミング
				targetObj.BroadcastMessage("RequestStartTimingSituation", TimingGauge.cTimingController.eSituation.LastSpurt, SendMessageOptions.DontRequireReceiver);
				//タップ加速必須状態設定
				targetObj.BroadcastMessage("EnabledTimingTap", true, SendMessageOptions.DontRequireReceiver);
				//タップ加速評価状態設定
				targetObj.BroadcastMessage("EnabledTimingEvaluation", true, SendMessageOptions.DontRequireReceiver);
				
			}, 1f));

			break;
		default:
			return;
		}
		log.Count++;
		log.InRange = true;
	}

	
	/// <summary>
	/// Unlike entry, exit does not require the doll to be running. It needs an earlier entry that
	/// is still in range, with mileage at or past end.
	/// </summary>
	bool InRangeExit(GameObject targetObj, cCourseAttributeData attribute, TargetAttributeInfo log)
	{
		if(targetObj == null)
		{
			return false;
		}
		cRaceDoll	dollManager = targetObj.GetComponent<cRaceDoll>();
		if(dollManager == null)
		{
			return false;
		}
		cMapManager mapManager = cMapManager.GetMapMan();
		if(mapManager == null)
		{
			return false;
		}
		switch(attribute.type)
		{
		case cCourseAttributeData.eCourseAttribute.Curve:			//カーブ
			if( !mapManager.ExistCurveMap() )
			{
				return false;
			}
			break;
		case cCourseAttributeData.eCourseAttribute.CurveCamera:		//カーブカメラ
			if( !mapManager.ExistCurveMap() )
			{
				return false;
			}
			break;
		}
		if(log.Count <= 0)
		{
			return false;
		}
		if(log.InRange == false)
		{
			return false;
		}
		if(dollManager.GetMileage() < attribute.end)
		{
			return false;
		}
		return true;
	}
	
	void ActionExit(GameObject targetObj, cCourseAttributeData attribute, TargetAttributeInfo log)
	{
		switch(attribute.type)
		{
		case cCourseAttributeData.eCourseAttribute.Curve:			//カーブ
			if(targetObj.name.Equals(TargetList[0]))
			{
				GameObject Round = GameObject.Find("Round");
				Round.BroadcastMessage("SelectCamera", (int)cRound.RoundCameraType.Race, SendMessageOptions.DontRequireReceiver);
			}
			targetObj.SendMessage("ExitCurve",SendMessageOptions.DontRequireReceiver);
			break;
		case cCourseAttributeData.eCourseAttribute.CurveCamera:		//カーブカメラ
			if(targetObj.name.Equals(TargetList[0]))
			{
				GameObject Round = GameObject.Find("Round");
				Round.BroadcastMessage("SelectCamera", (int)cRound.RoundCameraType.CurveExit, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case cCourseAttributeData.eCourseAttribute.GoalCamera:		//ゴールカメラ
			Debug.Log("ActionExit GoalCamera");
			break;
		case cCourseAttributeData.eCourseAttribute.StartDash:		//ダッシュ開始
			//タップ加速タイミング停止
			targetObj.BroadcastMessage("RequestPauseTiming",SendMessageOptions.DontRequireReceiver);
			break;
		case cCourseAttributeData.eCourseAttribute.LastSpurt:
			//タップ加速タイミング停止
			targetObj.BroadcastMessage("RequestPauseTiming",SendMessageOptions.DontRequireReceiver);
			break;
		default:
			return;
		}
		// Count is left unchanged, so after exiting, the range can be neither entered nor exited
		// again.
		log.InRange = false;
	}

	/// <summary>
	/// Adds Time.deltaTime only on frames when the round is not paused, then runs the action. With
	/// a delay of 1 at 60 frames per second, it waits about 60 unpaused frames plus any paused
	/// ones.
	/// </summary>
	private IEnumerator co_StartAction(System.Action action, float delay = 0f)
	{
		float time = 0f;
		while(time < delay)
		{
			//リスタート待ち
			while(cRound.GetManager().IsPaused())
			{
				//ポーズが解除されたら抜ける
				yield return null;
			}
			time += Time.deltaTime;
			yield return null;
		}
		action();
	}
}
