/*
 * Runs the race pause screen. The back key or the buttons pause the round, and resuming plays a
 * countdown animation whose end unpauses the race. OnResume hides the pause UI, starts cRaceUI's
 * resume countdown and calls Resume, which sets mbCountDown and restarts the "Count" animation.
 * While counting, each Update samples the animation time, plays a countdown sound whenever a
 * 0.9-second step is crossed, and clears mbCountDown once the animation stops. That change
 * triggers ResumeRace. OnExit either leaves through the mission exit coroutine, which first
 * records a retire event, or reloads the race scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// レース中の一時停止画面のコントローラー。
/// </summary>
public class cRacePauseUI : MonoBehaviour
{
	private const string	cAnimName = "race_Count";	// アニメーション名
	/// <summary>
	/// Step length used to turn animation time into a sound index.
	/// </summary>
	private const float		cCountDownSepTime = 0.9f;	// SEを鳴らすタイミング(SEのタイミングが1秒オーバーしているので...)
	
	private float			mTimer;						// カウントデータ
	private bool			mbCountDown;				// カウントダウン中か?
	private SoundController.SfxSituation[] mCountDownSituation = new SoundController.SfxSituation[]
	{
		SoundController.SfxSituation.CountDown3,
		SoundController.SfxSituation.CountDown2,
		SoundController.SfxSituation.CountDown1,
		SoundController.SfxSituation.CountDownGO,
	};
	
	// --------------------------------------------------
	// [生成／終了]
	// --------------------------------------------------
	private void Start()
	{
		Reset();
	}
	
	private void Update()
	{
		// カウントダウン中だったら更新
		bool isPrevCount = mbCountDown;
		
		if(mbCountDown)
		{
			// The flag is cleared first, so a missing Count object or a stopped animation ends the
			// countdown in this same frame.
			mbCountDown = false;	// リセット
			var countTr = GameObject.Find("Count");
			if(countTr != null && countTr.animation != null)
			{
				// カウントSE再生の更新
				float prevTime = mTimer;	// インデックス用
				// The index from the previous frame's time, used to spot a step crossing.
				int prevIndex = CountDownSfxIndex(prevTime);
				
				// カウントダウン更新
				mTimer = countTr.animation[cAnimName].time;
				// E.g. the previous time 0.85 gives ceil(0.944) = 1 and the current time 1.0 gives
				// ceil(1.11) = 2. The indices differ, so CountDown2 plays.
				int currentIdx = CountDownSfxIndex(mTimer);

				if(countTr.animation.isPlaying)
				{
					PlayCountDownSfx(prevIndex, currentIdx);				
					mbCountDown = true;
				}
			}
		}
		
		// カウントダウンが終了したらレースを再開する
		if(mbCountDown != isPrevCount)
		{
			// Inside Update the flag can only go from true to false, so this runs once, at the end
			// of the countdown.
			ResumeRace();
		}
		else if(Input.GetKeyDown(KeyCode.Escape) == true && mbCountDown == false)
		{
			// エスケープボタンが押された
			cRound round = cRound.GetManager();
			// Escape is ignored during the countdown. Otherwise it toggles between pause and
			// resume based on the round's pause state.
			if(round != null && round.IsRunningRace())
			{
				if(round.IsPaused())
				{
					OnResumeBackKey();
				}
				else
				{
					OnPauseBackKey();
				}
			}
		}
	}
	
	/// <summary>
	/// Pauses only if some descendant button, inactive ones included, is bound to OnPause. Returns
	/// whether it did.
	/// </summary>
	private bool OnPauseBackKey()
	{
		cButtonSendMessage[] send = GetComponentsInChildren<cButtonSendMessage>(true);
		if(send != null){
			foreach(cButtonSendMessage set in send){
				if(set != null && set.mEventDelegate != null && set.mEventDelegate.methodName != null && set.mEventDelegate.methodName.Equals("OnPause") == true){
					OnPause();
					return true;
				}
			}
		}
		
		return false;
	}
	
	private bool OnResumeBackKey()
	{
		if(transform.parent == null)
			return false;
		
		// Searches the parent's descendants, inactive ones included, for a button bound to
		// OnResume.
		cButtonSendMessage[] send = transform.parent.GetComponentsInChildren<cButtonSendMessage>(true);
		if(send != null){
			foreach(cButtonSendMessage set in send){
				if(set != null && set.mEventDelegate != null && set.mEventDelegate.methodName != null && set.mEventDelegate.methodName.Equals("OnResume") == true){
					OnResume();
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// カウントダウンのSFXが何番目のSFXか？
	/// </summary>
	/// <returns>The down sfx index.</returns>
	/// <param name="elapsedTime">Elapsed time.</param>
	private int CountDownSfxIndex(float elapsedTime)
	{
		// 0 gives 0, times in (0, 0.9] give 1, times in (0.9, 1.8] give 2, and so on.
		return Mathf.CeilToInt(elapsedTime / cCountDownSepTime);
	}
	
	/// <summary>
	/// SEを再生する
	/// </summary>
	/// <param name="prevIndex">Previous index.</param>
	/// <param name="currentIdx">Current index.</param>
	private void PlayCountDownSfx(int prevIndex, int currentIdx)
	{
		// A sound plays only when the index changes and is at most 4; later steps stay silent.
		if(prevIndex != currentIdx && currentIdx <= mCountDownSituation.Length)
		{
			SoundController.Instance.PlaySfx(mCountDownSituation[currentIdx - 1], false);
		}
	}
	
	/// <summary>
	/// 一時停止中のレースを再開する
	/// </summary>
	private void ResumeRace()
	{
		cRound round = cRound.GetManager();
		if(round == null)
			return;
		
		// Unpauses the round before the race buttons are switched back on.
		round.OnPause( false );
		
		// ボタンの有効化
		cRaceUI ru = cRaceUI.GetManager();
		if(ru == null)
			return;
		
		ru.ActiveRaceButtonUI( true );		
	}

	/// <summary>
	/// "戻る"ボタン押下イベント
	/// </summary>
	public void OnResume()
	{
		Debug.Log("Resume");

		cRaceUI.GetManager().SetActivePauseButton(false);

		var rTr = GameObject.Find("Round");
		if(rTr != null)
		{
			// ポーズフラグをクリア
			var rUI = rTr.GetComponent<cRaceUI>();
			
			rUI.PauseUI(false);
			// The countdown on cRaceUI is started before Resume begins the local tracking.
			rUI.StartResumeCountDown();
		}
		
		Resume();
	}
	
	/// <summary>
	/// 「あきらめる」ボタン押下イベント
	/// </summary>
	public void OnExit()
	{
		Debug.Log("Exit");

		cRaceUI.GetManager().SetActivePauseButton(false);
		
		if(cRound.BootFromMenuScene())
		{
			// A race started from the menu exits through the mission flow; otherwise the "race"
			// scene is reloaded.
			StartCoroutine(ExecuteExitMission());
		}
		else
		{
			Application.LoadLevel("race");
		}
	}
	
	private IEnumerator ExecuteExitMission()
	{
		GameObject roundGO = GameObject.Find("Round");
		cRound round = roundGO.GetComponent<cRound>();
		
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		cMissionData missionData = cDataContainerUtl.LoadData<cMissionData>(cache.mRoundData.MissionId);
		// Builds the event label as "category name/mission name".
		string missionName = string.Format("{0}/{1}", cMissionManager.GetMissionName(cache.mMissionCategoryData.Id), missionData.Name);
		
		const string resultText = "Retire";
		
		// Mission kinds not listed here record no event.
		switch(cache.MissionType)
		{
		case EvviNix.Game.Const.eMissionKind.Normal:
			TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.NormalRace, "Result", resultText, missionName);
			break;
		case EvviNix.Game.Const.eMissionKind.SpEvent:
			TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpEventRace, "Result", resultText, missionName);
			break;
		case EvviNix.Game.Const.eMissionKind.Compe:
			TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.VSRace, "Result", resultText, missionName);
			break;
		}
		
		// Waits for the exit coroutine. Its first callback ends the scenario and changes to the
		// menu scene; the other two callbacks do nothing.
		yield return StartCoroutine(round.co_ExitMission(()=>
		                              {
			cRound.GetManager().SucceededExitMission();
			cScrDedicatedLoading.StartScene();
			SingletonBehaviour<cScenarioManager>.Instance.EndScenario();
			StartCoroutine(round.ChangeScene("menu",cSceneGroup.Group.Home,"Menu"));
			
			
		},()=>{
			
		},()=>{
			
		}));
	}

	/// <summary>
	/// レースを一時停止する
	/// </summary>
	public void OnPause()
	{
		var rTr = GameObject.Find("Round");
		
		// ラウンド処理を一時停止
		cRound round = rTr.GetComponent<cRound>();
		// Pausing goes through the cRound on the "Round" object.
		round.OnPause( true );
	}
	
	// --------------------------------------------------
	// [状態取得]
	// --------------------------------------------------
	/// <summary>
	/// カウントダウン状態を初期化する
	/// </summary>
	public void Reset()
	{
		mbCountDown = false;
		mTimer = 0.0f;

		// Stops any running countdown animation so it cannot end and trigger a resume.
		StopCountDown();
	}
	
	/// <summary>
	/// 再開する
	/// </summary>
	private void Resume()
	{
		// The flag is set before the animation starts, and mTimer is reset so the first sample is
		// compared against time 0.
		mbCountDown = true;
		mTimer = 0.0f;
		
		StopCountDown();
		
		PlayCountDown();
	}
	
	/// <summary>
	/// アニメーションを止める
	/// </summary>
	private void StopCountDown()
	{
		// カウントダウンのアニメーションが動いていたらストップ...
		GameObject countTr = cRaceUI.GetManager().GetPartUI( "Count" );
		if(countTr == null)
		{
			return;
		}
		
		countTr.animation.Stop();
	}
	
	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	private void PlayCountDown()
	{
		GameObject countTr = cRaceUI.GetManager().GetPartUI( "Count" );
		if(countTr == null)
		{
			return;
		}
		
		countTr.animation.Play();
	}
}
