/*
 * Thin MonoBehaviour front end that turns start, end, pause and reset requests into calls on the
 * cTimingController on the same GameObject. The controller is looked up in Start, so every request
 * method needs Start to have run first. Pausing works by disabling the controller component, which
 * stops Unity from running its per-frame methods. Start and end set tap state and UI before acting
 * on the gauge, then pause or unpause last.
 */
using UnityEngine;

namespace TimingGauge
{
	public class cTimingGenerator : MonoBehaviour
	{
		private cTimingController Controller;	//コントローラー

		// Use this for initialization
		private void Start(){
			Controller = GetComponent<cTimingController>();
		}
		
		// Update is called once per frame
		private void Update(){
		}
		
		private void OnDestroy()
		{
	        Controller = null;
	    }

		/// コントローラのタップを有効化/無効化
		public void EnabledTimingTap(bool enabled){
			// Turning taps on also re-enables the controller, because a paused controller would
			// never process the tap. Turning taps off leaves the enabled state to RequestPause.
			Controller.EnabledTap = enabled;
			if( enabled ) Controller.enabled = true;
		}

		/// 移動可能の有無
		public void MovableTiming(bool movable){
			Controller.Movable = movable;
		}

		/// タイミング開始
		public void RequestStartTiming(){
			RequestStartTiming(0);
		}
		
		/// タイミング開始
		public void RequestStartTiming(int idx){
			// The gauge is started only after taps and the ring UI are on. Unpausing comes last,
			// so the controller's first update already sees the started gauge.
			EnabledTimingTap(true);
			ViewGaugeUI(true);
			Controller.StartTimingGauge(idx);
			RequestPause(false);
		}
		
		/// タイミング終了
		public void RequestEndTiming(){
			EnabledTimingTap(false);
			ViewGaugeUI(false);
			Controller.EndTimingGauge();
			RequestPause(true);
		}
		
		/// タイミング一時停止
		public void RequestPauseTiming(){
			EnabledTimingTap(false);
			// BroadcastMessage reaches this object and every descendant, which lets the pointer
			// and target managers clear their children. DontRequireReceiver stops Unity from
			// logging an error when no receiver exists.
			gameObject.BroadcastMessage("DestroyPointer", SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("DestroyTarget", SendMessageOptions.DontRequireReceiver);
			RequestPause(true);
		}
		
		/// タイミングリセット
		public void RequestResetTiming(){
			Controller.ResetTimingGauge( 0 );
		}
		
		/// タイミングリセット（場面切替）
		public void RequestStartTimingSituation(cTimingController.eSituation situation){
			Controller.ResetTimingGauge( situation );
		}
		
		/// 一時停止
		public void RequestPause(bool bPause){
			// Pause means the controller component is disabled, so Unity skips its Update calls
			// until it is enabled again.
			Controller.enabled = !bPause;
		}

		/// UI表示
		public void ViewGaugeUI(bool visible){
			// When the controller hides its UI, the ring gauge is never shown or hidden here. The
			// ring is reached through a GameObject named "Round" and its cRaceUI.
			if( ! Controller.VisibleUI ) return;
			GameObject anchorCenter = GameObject.Find( "Round" );
			
			cRaceUI raceUI = anchorCenter.GetComponent<cRaceUI>();
			if( raceUI == null ){
				return;
			}
			raceUI.ViewRingGauge( visible );
		}
	}
}
