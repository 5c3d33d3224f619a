/*
 * Runs an orbit camera around the home screen's main doll and turns touch gestures into camera
 * moves, tap reactions and particle trails. It also steps the doll through idle and reaction
 * animations with voices. ControlStart must run first: it builds the gesture input, hit colliders
 * and effect prefabs, saves the camera pose and the doll's eye settings, and derives orbit angles
 * from the camera. ControlEnd restores those settings and tears the objects down. Each frame,
 * Update runs the input, view, emotion and particle stages in that order, and one-frame flags
 * (rotate, zoom, tap, heart, trail) set by the first stage are read by the later ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class cViewerController : MonoBehaviour
{
	/// <summary>
	/// Seconds without input before auto-rotation starts; it is also the cap for mIdle, so the idle
	/// test stays true without the counter growing further.
	/// </summary>
	private const float	ViewerAutoTime = 5.0f;

	/// <summary>
	/// Settings bundle filled by the parameterless ControlStart and handed on to Buildup.
	/// </summary>
	public class Config
	{
		public string	BindRoot;
		public Vector3	BindOffset;
		public bool		FreeCamera;
		public bool		Emotion;
		public bool		Particles;
	}

	/// <summary>
	/// When true the camera orbits on a sphere using yaw and pitch; when false it circles at a
	/// height taken straight from mViewRotate.y.
	/// </summary>
	[SerializeField]
	private bool ViewerMoveSphere = true;

	[SerializeField]
	private bool ViewerAutoRotate = true;

	[SerializeField]
	private bool VoiceMouthMove = true;

	[SerializeField]
	private bool DollEyeTraceSmooth = true;

	/// <summary>
	/// When true the eye target keeps following the camera even from behind the doll, skipping the
	/// look-away hysteresis in EyeTraceSmooth.
	/// </summary>
	[SerializeField]
	private bool DollEyeTraceAlway = false;

	/// <summary>
	/// When true, every hit tap restarts a reaction, even while a reaction is already playing.
	/// </summary>
	[SerializeField]
	private bool EmotionForceSwitch = false;

	private bool PhysicsExpression
	{
		set
		{
		}
	}

	[SerializeField]
	private bool physicsExpression = true;

	private GameObject	mUIView;
	private Camera		mUICamera;
	private cInputGesture	mUIInput;

	private Vector3		mInitPosition;
	private Vector3		mInitRotate;
	/// <summary>
	/// Enabled state of the doll's player animation before the viewer disabled it; ControlEnd puts
	/// it back.
	/// </summary>
	private bool		mInitAnimation;

	private cMenuDollManager	mViewDoll;
	private bool		mViewEyeEnable;
	private bool		mViewEyeMove1;
	private bool		mViewEyeMove2;
	/// <summary>
	/// Hysteresis flag: set when the camera goes far behind the doll and cleared once it comes back
	/// round, so the gaze does not flicker near the limit.
	/// </summary>
	private bool		eyetracemissing = false;

	private GameObject	mViewEyeTarget;
	private Vector3		mViewEyePosition;
	private Vector3		mViewEyeHeight;

	private Camera		mViewCamera;
	private Vector3		mViewCenter;
	/// <summary>
	/// x is yaw in radians; y is pitch in radians near 2π in sphere mode, or the camera height in
	/// flat mode.
	/// </summary>
	private Vector2		mViewRotate;
	private float		mViewLength;

	/// <summary>
	/// Set from the playing motion's head-move event; it forces the eye target to look away just
	/// like eyetracemissing.
	/// </summary>
	private bool mViewForceTargetMissing;

	private cViewerCamera mViewParameter;

	private cViewerData			mModelEmotion;
	private Dictionary<string, List<cViewerData.ViewerAction>> mModelEmotionAction;
	private Dictionary<string, List<cViewerData.ViewerMotion>> mModelEmotionMotion;
	private Dictionary<string, List<cViewerData.ViewerMotion>> mModelEmotionSound;
	private string				mModelState;
	private string				mModelAnimation;
	/// <summary>
	/// 0 draws from Idling, 1 from IdlingAction and 2 from Reaction in EmotionLotAction;
	/// UpdateEmotion switches between these values.
	/// </summary>
	private int					mModelAction;
	/// <summary>
	/// 0 means the current motion step still has to be started, 1 means it is playing and being
	/// waited on; the sound state works the same way.
	/// </summary>
	private int					mModelMdlState;
	private int					mModelMdlIndex;
	private float				mModelMdlTimer;
	private int					mModelSndState;
	private int					mModelSndIndex;
	/// <summary>
	/// Reset only when a new animation is drawn, so each sound's Time is measured from the start of
	/// the animation, not from the previous voice.
	/// </summary>
	private float				mModelSndTimer;

	private BoxCollider			mModelHead;
	private BoxCollider			mModelWaist;
	private BoxCollider			mModelHip;

	private GameObject			mEffSwipe;
	private GameObject			mEffEmotion;
	private GameObject			mObjTrail1;
	private GameObject			mObjTrail2;

	private float				mIdle;
	private Vector2				mRotate;
	private float				mLook;
	private float				mZoom;
	private bool				mTap;
	private Vector3				mTapPoint;
	private bool				mHeart;
	private Vector3				mHeartPoint;
	private bool				mTrail;
	/// <summary>
	/// Seconds the trail stays on after the last qualifying gesture; mTrail is derived from it each
	/// frame.
	/// </summary>
	private float				mTrailDelay;
	/// <summary>
	/// Screen points for the two trail effects; while trails are active, a null point stops that
	/// trail.
	/// </summary>
	private Vector2?			mTrailPoint1;
	private Vector2?			mTrailPoint2;

	/// <summary>
	/// Counts finished timed motion steps whose key lacks "react"; the count is logged and reset in
	/// ControlEnd and also reset in ControlStart.
	/// </summary>
	private int					mReactCount = 0;

	private void Update()
	{
		PhysicsExpression = physicsExpression;

		// The stages must run in this order, because each later stage reads the flags the earlier
		// ones set this frame.
		UpdateInput();
		UpdateView();
		UpdateEmotion();
		UpdateParticle();
	}
	private void Buildup( Config config )
	{
		// The three UI objects are created together and only when all are missing, so a repeat
		// Buildup reuses them until ControlEnd destroys them.
		if( mUIView == null && mUICamera == null && mUIInput == null )
		{
			// The viewer root sits under Home/home at local depth 10, and every spawned particle
			// is parented to it.
			GameObject Root = GameObject.Find ("Home/home");
			mUIView	= new GameObject( "viewer" );
			mUIView.transform.parent = Root.transform;
			mUIView.transform.localPosition = new Vector3( 0.0f, 0.0f, 10.0f );
			mUIView.transform.localEulerAngles = Vector3.zero;
			mUIView.transform.localScale = Vector3.one;

			mUICamera = GameObject.Find( "UI_2D/Camera" ).GetComponent<Camera>();

			mUIInput = mUIView.AddComponent<cInputGesture>();
		}
		if( mViewDoll == null )
		{
			mViewDoll		= GameObject.Find ("MenuDollManager").GetComponent<cMenuDollManager>();
			// A manager whose main doll has no object is dropped, which turns off view, emotion
			// and collider setup below.
			if (mViewDoll.GetMainDoll ().GetGameObject () == null) {
				mViewDoll = null;
			}
		}
		if( mViewCamera == null )
		{
			mViewCamera = GameObject.Find ("Main Camera").GetComponent<Camera>();
			// The initial pose is captured only when the camera reference is fresh; ControlEnd
			// nulls it, so each session re-reads the current pose.
			mInitPosition = mViewCamera.gameObject.transform.localPosition;
			mInitRotate	  = mViewCamera.gameObject.transform.localEulerAngles;
			Debug.Log("Buildup InitRotate "+mInitRotate );
		}
		if( mViewParameter == null )
		{
			mViewParameter = cDataContainerUtl.LoadOriginalData<cViewerCamera> ("ViewerCamera");
		}
		// The prefabs are looked up once: mEffSwipe for drag trails and mEffEmotion for tap hits.
		if( mEffSwipe == null && mEffEmotion == null )
		{
			cEffectMan	EffectInst = cEffectMan.Instance;
			mEffSwipe	= EffectInst.GetPrefab( "ui_0000_00" );
			mEffEmotion	= EffectInst.GetPrefab( "ui_0001_00" );
		}
		if( mViewDoll != null )
		{
			GameObject	_Chara		= mViewDoll.GetMainDoll().GetGameObject();

			// The reaction table has to be built before EmotionCurrentState, which reads the
			// grouped actions; the chosen state stays fixed until the next Buildup.
			UpdateReactionTable();
			
			mModelState		= EmotionCurrentState();
			mModelAnimation	= null;
			mModelAction	= 0;
			mModelMdlState	= 0;
			mModelMdlIndex	= 0;
			mModelMdlTimer	= 0.0f;
			mModelSndState	= 0;
			mModelSndIndex	= 0;
			mModelSndTimer	= 0.0f;

			// Box colliders are added to the head, waist and hip bones only as tap targets and
			// start disabled; UpdateEmotion turns them on just for its raycast, and they stay
			// until ControlEnd destroys them.
			if( mModelHead == null && _Chara != null ) {
				mModelHead = cGameObjectUtl.FindInChildren(_Chara, "head").AddComponent<BoxCollider>();
				mModelHead.size		= new Vector3( 0.3f, 0.3f, 0.3f );
				mModelHead.center	= new Vector3( 0.0f, -0.1f, 0.0f );
				mModelHead.enabled	= false;
				}
			if( mModelWaist == null && _Chara != null ) {
				mModelWaist = cGameObjectUtl.FindInChildren(_Chara, "waist").AddComponent<BoxCollider>();
				mModelWaist.size	= new Vector3( 0.4f, 0.4f, 0.4f );
				mModelWaist.center	= new Vector3( -0.15f, 0.0f, 0.0f );
				mModelWaist.enabled	= false;
			}
			if( mModelHip == null && _Chara != null ) {
				mModelHip = cGameObjectUtl.FindInChildren(_Chara, "hip").AddComponent<BoxCollider>();
				// The hip box is 1.0 wide in x and centred at -0.5, so it reaches out along one
				// side of the bone instead of around it.
				mModelHip.size		= new Vector3( 1.0f, 0.4f, 0.4f );
				mModelHip.center	= new Vector3( -0.5f, 0.0f, 0.0f );
				mModelHip.enabled	= false;
			}
		}
		ClearInput();
		ClearView();
	}
	private void ClearInput()
	{
		if( mUIInput != null )
		{
			mUIInput.Clear();
		}
		mIdle		= 0.0f;
	}
	private void UpdateInput()
	{
		// mIdle counts seconds without input and stops at ViewerAutoTime; any tap, drag or pinch
		// below sets it back to 0.
		mIdle = Mathf.Clamp( mIdle + Time.deltaTime, 0.0f, ViewerAutoTime );

		mRotate			= Vector2.zero;
		mLook			= 0.0f;
		mZoom			= 0.0f;
		mTap			= false;
		mHeart			= false;
		// mTrail is read before the delay is reduced, so a trail lasts about 0.1 s after the last
		// qualifying gesture, roughly 6 frames at 60 fps.
		mTrail			= mTrailDelay > 0.0f;
		mTrailDelay		= Mathf.Max( mTrailDelay - Time.deltaTime, 0.0f );

		// Without a gesture component only the per-frame reset above takes effect.
		if( mUIInput == null )
		{
			return;
		}

		if( mUIInput.TapActive )
		{
			bool enableAction = false;
			var uiCameraObj = GameObject.Find("UI_2D/Camera");
			var uiCamera = default(Camera);
			if (uiCameraObj != null) {
				uiCamera = uiCameraObj.GetComponent<Camera>();
			}
			if (uiCamera != null) {
				// A tap counts only above the footer object's screen position, so presses on the
				// footer bar are ignored; it is also ignored if the UI camera or the footer object
				// cannot be found.
				GameObject footerInfo = GameObject.Find( cScrFooter.GetInfomationName() );
				if (footerInfo != null) {
					// フッターボタンより上のタップならば
					var buttonForScreen = uiCamera.WorldToScreenPoint( footerInfo.transform.position );
					var screenPos = mUIInput.TapPoint;
					enableAction = (screenPos.y > buttonForScreen.y);
				}
			}
			if( enableAction )
			{
				mIdle		= 0.0f;
				mTap		= true;
				mTapPoint	= mUIInput.TapPoint;

				// Every accepted tap also requests a heart effect; UpdateEmotion cancels it if the
				// tap misses the doll.
				mHeart		= mTap;
				mHeartPoint	= mTapPoint;
			}
		}

		if( mUIInput.DragActive )
		{
			mIdle		= 0.0f;
			// A drag of 100 units in x gives 0.5 rad of yaw; the y value is negated before it is
			// applied as pitch.
			mRotate.x	=  mUIInput.DragValue.x * 0.005f;
			mRotate.y	=  mUIInput.DragValue.y * -0.005f;

			// Drags faster than 2 units per frame show a single trail at the drag point and clear
			// the second trail.
			if( mUIInput.DragValue.magnitude > 2.0f )
			{
				mTrail			= true;
				mTrailPoint1	= mUIInput.DragPoint;
				mTrailPoint2	= null;
				mTrailDelay		= 0.1f;
			}
		}

		if( mUIInput.PinchActive )
		{
			mIdle		= 0.0f;
			// The pinch's vertical drag moves the look-at height and the spread changes orbit
			// distance, both at the same 0.005 scale.
			mLook		=  mUIInput.PinchDrag.y * 0.005f;
			mZoom		=  mUIInput.PinchInout * 0.005f;

			// Each pinch finger gets its own trail when it moves at least 2 units.
			if( mUIInput.PinchMove1 >= 2.0f )
			{
				mTrail			= true;
				mTrailPoint1	= mUIInput.PinchPoint1;
				mTrailDelay		= 0.1f;
			}
			if( mUIInput.PinchMove2 >= 2.0f )
			{
				mTrail			= true;
				mTrailPoint2	= mUIInput.PinchPoint2;
				mTrailDelay		= 0.1f;
			}
		}
	}
	private void ClearView()
	{
		EyeTraceClear();
	}
	private void UpdateView()
	{
		// With no doll the camera is left alone and eye tracking is skipped.
		if( mViewDoll == null )
		{
			return;
		}

		// After 5 idle seconds, yaw advances by 2π·dt/240, one full turn every 240 s; at 60 fps
		// that is about 0.00044 rad per frame.
		if( ViewerAutoRotate && ( mIdle >= ViewerAutoTime ) && ( Time.deltaTime >= 0.0f ) )
		{
			mRotate.x = Mathf.PI * 2.0f * ( Time.deltaTime / ( 60.0f * 4.0f ));
		}

		if( ViewerMoveSphere )
		{
			// 目線位置と回転はカメラ座標と値そのまま連動させる
			mViewRotate.x	+= mRotate.x;
			mViewRotate.y	-= mRotate.y;
			mViewCenter.y	+= mLook;
			mViewLength		+= mZoom;
			if( mViewParameter != null )
			{
				// Mathf.PI * 2(=360度)で１周ループさせるようにする!
				mViewRotate.x	= mViewRotate.x % ( Mathf.PI * 2 );
				// The clamp takes rotateHigh as the lower bound and rotateLow as the upper bound
				// from the loaded camera parameters.
				mViewRotate.y	= Mathf.Clamp( mViewRotate.y, mViewParameter.rotateHigh, mViewParameter.rotateLow );
				mViewCenter.y	= Mathf.Clamp( mViewCenter.y, mViewParameter.targetLow, mViewParameter.targetHigh );
				mViewLength		= Mathf.Clamp( mViewLength, mViewParameter.lengthNear, mViewParameter.lengthFar );
			}
			else
			{
				mViewRotate.x	= mViewRotate.x % ( Mathf.PI * 2 );
				// Without parameters, pitch stays between 5.65 and 6.4 rad, which is just around
				// 2π ≈ 6.283, so the camera stays within a small angle of level.
				mViewRotate.y	= Mathf.Clamp( mViewRotate.y, 5.65f,6.4f);	// カメラの上下
				mViewCenter.y	= Mathf.Clamp( mViewCenter.y, 0.5f, 1.25f );					// カメラの注視している高さ
				mViewLength		= Mathf.Clamp( mViewLength, 1.0f, 3.0f );						// 距離感
			}
			// マイナス値をプラスに戻す
			float work1 = mViewRotate.x < 0 ? Mathf.PI * 2 + mViewRotate.x : mViewRotate.x;
			float work2 = mViewRotate.y < 0 ? Mathf.PI * 2 + mViewRotate.y : mViewRotate.y;
			Vector3 Angle = new Vector3( work2, work1, 0.0f );

			// Spherical placement behind the centre: with yaw 0, pitch 6.0, length 2 and centre
			// (0,1.1,0), sin(6.0)≈-0.279 gives dy≈1.66 and cos(6.0)≈0.960 gives dz≈-1.92, so the
			// camera sits above and in front, looking down.
			float   dx = mViewCenter.x - Mathf.Sin(Angle.y)						* mViewLength * Mathf.Cos(Angle.x);
			float   dy = mViewCenter.y - Mathf.Sin(Angle.x)						* mViewLength;
			float   dz = mViewCenter.z - Mathf.Cos(Angle.y)						* mViewLength * Mathf.Cos(Angle.x);

			if( mViewCamera != null )
			{
				// カメラ位置再計算
				mViewCamera.transform.localPosition = new Vector3( dx, dy, dz );

				// The orientation is rebuilt each frame from the direction to the centre, so the
				// camera always faces the look-at point.
				Vector3		TowardBase	= mViewCenter - mViewCamera.transform.localPosition;
				Quaternion	BaseQral	= Quaternion.identity;
				BaseQral.SetLookRotation(TowardBase);
				mViewCamera.transform.localEulerAngles = BaseQral.eulerAngles;
			}
			else {
				Debug.LogWarning( "mViewCamera is null!!" );
			}
		}
		else
		{
			// Flat mode: yaw picks a point on a circle of radius mViewLength, and the look input
			// raises both the camera height and the look-at height.
			mViewRotate.x	+= mRotate.x;
			mViewRotate.y	+= mRotate.y + mLook;
			mViewCenter.y	+= mLook;
			mViewLength		+= mZoom;

			mViewRotate.y	= Mathf.Clamp( mViewRotate.y, 0.5f, 2.0f );
			mViewCenter.y	= Mathf.Clamp( mViewCenter.y, 0.5f, 1.25f );
			mViewLength		= Mathf.Clamp( mViewLength, 1.0f, 3.5f );

			float dx = mViewCenter.x - Mathf.Sin(mViewRotate.x) * mViewLength;
			// The camera height is the clamped mViewRotate.y itself, not a value derived from
			// distance.
			float dy = mViewRotate.y;
			float dz = mViewCenter.z - Mathf.Cos(mViewRotate.x) * mViewLength;

			mViewCamera.transform.localPosition = new Vector3(dx, dy, dz);
			// カメラ位置計算
			Vector3		TowardBase	= mViewCenter - mViewCamera.transform.localPosition;
			Quaternion	BaseQral	= Quaternion.identity;
			BaseQral.SetLookRotation(TowardBase);
			mViewCamera.transform.localEulerAngles = BaseQral.eulerAngles;
		}

		// Eye tracking runs after the camera has moved, so it follows this frame's camera
		// position.
		EyeTraceSmooth();
	}
	private void EyeTraceClear()
	{
		mViewForceTargetMissing = false;
		eyetracemissing = false;
	}
	private void EyeTraceSmooth()
	{
		// The eye target is only assigned in ControlStart, so nothing happens before a session
		// starts.
		if( mViewEyeTarget == null )
		{
			return;
		}

		if( DollEyeTraceSmooth )
		{
			// Blend factor per frame; at 60 fps it is 0.1, and frames of 1/6 s or longer snap
			// straight to the goal.
			float rate = Mathf.Clamp01(Time.deltaTime*6);
			GameObject doll = mViewDoll.GetMainDoll().GetGameObject();

			// a is the doll's forward direction; t is the doll's position lifted to the eye
			// height.
			Vector3 a = doll.transform.rotation * new Vector3( 0.0f, 0.0f, 1.0f );
			Vector3 t = doll.transform.position;
			t.y = mViewEyeHeight.y;
			Vector3 b = mViewEyeTarget.transform.position - t;
			bool minus1 = Vector3.Cross( a, mViewEyeTarget.transform.position ).y < 0;
			// The angle is signed: unsigned XZ angle from forward, negated when the y of the cross
			// product is negative.
			float angle1 = Vector2.Angle(V3XZtoV2(a), V3XZtoV2(b) ) * (!minus1?1:-1);

			Vector3 c = mViewCamera.transform.position - t;
			bool minus2 = Vector3.Cross( a, mViewCamera.transform.position ).y < 0;
			float angle2 = Vector2.Angle(V3XZtoV2(a), V3XZtoV2(c) ) * (!minus2?1:-1);
			// Hysteresis: the gaze breaks off once the camera is at least 155° from forward and
			// comes back only at 120° or less.
			if (!DollEyeTraceAlway) {
				if (!eyetracemissing) {
					if (Mathf.Abs(angle2) >= 155) {
						// 新しい「目線」への切り替え
						eyetracemissing = true;
					}
				}
				else {
					if (Mathf.Abs(angle2) <= 120) {
						// 新しい「目線」に注視中
						eyetracemissing = false;
					}
				}
				// While looking away, the goal becomes straight ahead at eye level, so the target
				// eases back to the front.
				if (eyetracemissing || mViewForceTargetMissing) {
					angle2 = 0;
					c.y = 0;
					// 目線外し中
				}
			}

			// The angle moves a fraction rate toward the goal: from 30° toward 90° with rate 0.1
			// it becomes 36°.
			float angle = angle1 + (angle2-angle1) * rate;
			Vector3 target = Quaternion.AngleAxis(angle,Vector3.up) * a;
			// The height moves the same fraction toward the camera's height relative to the eye
			// point.
			float td = (c.y-b.y)*rate;
			float dx = target.x * mViewLength;
			float dy = td + mViewEyeTarget.transform.position.y;
			float dz = target.z * mViewLength;
			// Horizontally the target is set to the blended direction scaled by the orbit
			// distance; vertically the target keeps its own height plus the step.
			mViewEyeTarget.transform.position = new Vector3( dx, dy, dz );
		}
		else
		{
			// Without smoothing, the camera's local position is copied directly onto the target's
			// world position.
			float tx = mViewCamera.transform.localPosition.x;
			float ty = mViewCamera.transform.localPosition.y;
			float tz = mViewCamera.transform.localPosition.z;
			mViewEyeTarget.transform.position = new Vector3( tx, ty, tz );
		}
	}
	private void UpdateEmotion() {
		bool start = false;
		// Without all three colliders a tap cannot be tested, so the heart is dropped.
		if( mTap && ( mModelHead == null || mModelWaist == null || mModelHip == null ) )
		{
			// Without all three colliders a tap counts as a miss.
			mHeart	= false;
		}
		else if( mTap )
		{
			// Taps reach this point only after Buildup has created all three colliders.
			mModelHead.enabled = true;
			mModelWaist.enabled = true;
			mModelHip.enabled = true;
			// All hits along the ray are checked, so a body part counts even when something else
			// is in front of it.
			bool hit = ColliderCastHits( mViewCamera, mTapPoint, mModelHead, mModelWaist, mModelHip );
			if( hit ) {
				start = true;
			}
			else {
				mHeart	= false;
			}
			// The colliders are turned off again right after the test, so they are inactive at all
			// other times.
			mModelHead.enabled  = false;
			mModelWaist.enabled = false;
			mModelHip.enabled   = false;
		}

		if( mModelEmotion != null && mViewDoll != null )
		{
			bool next = false;
			// A hit starts a reaction unless one is already playing; EmotionForceSwitch makes
			// every hit restart it.
			if( start && mModelAction != 2 )
			{
				next = true;
			}
			if( EmotionForceSwitch ) {
				next = start;
			}
			// The reaction switches in only when the HOME_REACTION function is not hidden;
			// clearing the animation makes the block below draw from the Reaction list.
			if (next && !SingletonFactory<FunctionSwitchInfo>.getInstance(false).isHidden("HOME_REACTION")) {			// ベースvoice再生を中断
				mModelAction	= 2;
				mModelAnimation	= null;
			}
			// An empty animation draws a new one and resets both step sequences; with no state the
			// draw returns null, so it is tried again every frame.
			if (string.IsNullOrEmpty(mModelAnimation)) {
				mModelAnimation	= EmotionLotAction();
				mModelMdlState	= 0;
				mModelMdlIndex	= 0;
				mModelMdlTimer	= 0.0f;
				mModelSndState	= 0;
				mModelSndIndex	= 0;
				mModelSndTimer	= 0.0f;
			}
			else
			{
				cMenuDoll	_Doll	= mViewDoll.GetMainDoll();

				bool motion_complete = false;
				bool sound_complete  = false;

				// The loop uses continue so that, when a step ends, the next step starts in the
				// same frame.
				if( mModelEmotionMotion.ContainsKey( mModelAnimation ) )
				{
					List<cViewerData.ViewerMotion>	_Motion	= mModelEmotionMotion[mModelAnimation];
					while( true )
					{
						if( mModelMdlIndex < _Motion.Count )
						{
							cViewerData.ViewerMotion Motion = _Motion[mModelMdlIndex];
							if( mModelMdlState == 0 ) {
								// At the first step, the forced look-away is cleared and the
								// head-move event is checked once, with its result ignored, before
								// the animation plays.
								if( mModelMdlIndex == 0 ) {
									mViewForceTargetMissing = false;
									bool isEnable = false;
									_Doll.GetCharacter().CheckMoveHeadEvent(ref isEnable);
								}
								_Doll.PlayAnimation( Motion.ID, Motion.Variation );

								mModelMdlState = 1;
							}
							else
							{
								// 新視線処理の切りかえ
								bool isEnable = false;
								// While a step plays, the head-move event decides whether the gaze
								// is forced away.
								if( _Doll.GetCharacter() != null && _Doll.GetCharacter().CheckMoveHeadEvent(ref isEnable) ) {
									mViewForceTargetMissing = !isEnable;
								}

								// CoType 0 waits a fixed time: with Time 2.0 the step ends on the
								// frame where the timer reaches 2 s.
								if( Motion.CoType == 0 )
								{
									mModelMdlTimer += Time.deltaTime;
									if( mModelMdlTimer >= Motion.Time )
									{
										// リアクション種別判定
										if (!Motion.Key.Contains("react"))
										{
											mReactCount++;
										}

										mModelMdlTimer = 0.0f;
										mModelMdlState = 0;
										mModelMdlIndex++;
										continue;
									}
								}
								else if( Motion.CoType == 1 )
								{
									// CoType 1 waits until the doll switches to another animation
									// or stops playing.
									if( Motion.ID != _Doll.GetAnimationId() || ! _Doll.IsPlayAnimation() ) {
										mModelMdlTimer = 0.0f;
										mModelMdlState = 0;
										mModelMdlIndex++;
										continue;
									}
								}
							}
						}
						else {
							// Index past the end means every motion step has finished.
							motion_complete = true;
						}
						break;
					}
				}
				else
				{
					motion_complete = true;
				}
				if( mModelEmotionSound.ContainsKey( mModelAnimation ) )
				{
					List<cViewerData.ViewerMotion>	_Sound	= mModelEmotionSound[mModelAnimation];
					if( mModelSndIndex < _Sound.Count )
					{
						cViewerData.ViewerMotion Sound = _Sound[mModelSndIndex];
						if( mModelSndState == 0 )
						{
							// A sound starts once the timer passes its Time; with Times 0 and 1.5,
							// the second voice waits for 1.5 s and for the first voice to end.
							if( mModelSndTimer >= Sound.Time )
							{
								_Doll.StopVoice();
								_Doll.PlayVoice( Sound.ID, VoiceMouthMove );
								mModelSndState = 1;
							}
						}
						else
						{
							// The index moves on only after the voice stops, so voices never
							// overlap.
							if( ! _Doll.IsPlayVoice() ) {
								mModelSndState = 0;
								mModelSndIndex++;
							}
						}
						mModelSndTimer += Time.deltaTime;
					}
					else
					{
						sound_complete = true;
					}
				}
				else
				{
					sound_complete = true;
				}

				// Only when both sequences end does the action change: 2 goes to 0, 0 goes to 1
				// and 1 goes to 0, so idling alternates with idling actions after any reaction.
				if( motion_complete )
				{
					if (sound_complete)
					{
						mModelAction = ( mModelAction != 0? 0 : 1 );
						mModelAnimation	= null;
					}
				}
			}
		}
	}
	private void EmotionListup()
	{
		if( mModelEmotion == null )
		{
			return;
		}

		// Rebuilds the lookup tables from the loaded data, grouping by State or Key; source order
		// is kept and duplicate keys are appended to the same list.
		mModelEmotionAction = new Dictionary<string, List<cViewerData.ViewerAction>>();
		for( int i = 0; i < mModelEmotion.Action.Count; i++ )
		{
			cViewerData.ViewerAction	Action = mModelEmotion.Action[i];
			if( ! mModelEmotionAction.ContainsKey( Action.State ) )
			{
				mModelEmotionAction[Action.State] = new List<cViewerData.ViewerAction>();
			}
			mModelEmotionAction[Action.State].Add( Action );
		}
		mModelEmotionMotion = new Dictionary<string, List<cViewerData.ViewerMotion>>();
		for( int i = 0; i < mModelEmotion.Motion.Count; i++ )
		{
			cViewerData.ViewerMotion	Motion = mModelEmotion.Motion[i];
			if( ! mModelEmotionMotion.ContainsKey( Motion.Key ) )
			{
				mModelEmotionMotion[Motion.Key] = new List<cViewerData.ViewerMotion>();
			}
			mModelEmotionMotion[Motion.Key].Add( Motion );
		}
		mModelEmotionSound = new Dictionary<string, List<cViewerData.ViewerMotion>>();
		for( int i = 0; i < mModelEmotion.Sound.Count; i++ )
		{
			cViewerData.ViewerMotion	Sound = mModelEmotion.Sound[i];
			if( ! mModelEmotionSound.ContainsKey( Sound.Key ) )
			{
				mModelEmotionSound[Sound.Key] = new List<cViewerData.ViewerMotion>();
			}
			mModelEmotionSound[Sound.Key].Add( Sound );
		}
	}
	private string EmotionCurrentState()
	{
		string	State = null;
		if( mViewDoll != null && mModelEmotion != null )
		{
			cStaminaInfo Info = cUserDataManager.GetManager().GetStaminaInfo();
			// Stamina ratio picks the state: 45/50 = 0.9 gives stat2, 20/50 = 0.4 gives stat1,
			// 4/50 = 0.08 gives stat0; a missing key yields null.
			float Rate = ( float )Info.Stamina / ( float )Info.StaminaMax;
			if( Rate >= 0.8f ){
				if (mModelEmotionAction.ContainsKey ("stat2")) {
					State = "stat2";
				}
			}
			else if( Rate >= 0.1f ){
				if (mModelEmotionAction.ContainsKey ("stat1")) {
					State = "stat1";
				}
			}
			else {
				if (mModelEmotionAction.ContainsKey ("stat0")) {
					State = "stat0";
				}
			}
		}

		return State;
	}
	private string EmotionLotAction()
	{
		if( string.IsNullOrEmpty( mModelState ) )
		{
			return null;
		}

		List<cViewerData.ViewerAction>	Actions;
		cViewerData.ViewerAction		Action;
		List<string>					Animations	= null;

		// Random.Range with int bounds excludes the maximum, so each action and animation is drawn
		// uniformly; the lists are expected to be non-empty.
		Actions = mModelEmotionAction[mModelState];
		Action = Actions[Random.Range( 0, Actions.Count )];
		if( mModelAction == 2 )
		{
			Animations = Action.Reaction;
		}
		else if( mModelAction == 1 )
		{
			Animations = Action.IdlingAction;
		}
		else
		{
			Animations = Action.Idling;
		}

		return Animations[Random.Range( 0, Animations.Count )];
	}

	private void UpdateParticle()
	{
		if( mHeart )
		{
			// Each hit creates a new heart object at the tap point and destroys it after one
			// particle duration.
			GameObject	_Object	= InternalInstantiateParticle( mEffEmotion );

			_Object.transform.position = mUICamera.ScreenToWorldPoint( mHeartPoint );

			Destroy( _Object, _Object.particleSystem.duration );
		}
		if( mTrail )
		{
			// Trail objects are created once, then reused and restarted; a null point only stops
			// emission.
			if( mTrailPoint1 != null )
			{
				if( mObjTrail1 == null )
				{
					mObjTrail1 = InternalInstantiateParticle( mEffSwipe );
				}
				mObjTrail1.SetActive( true );
				mObjTrail1.transform.position = mUICamera.ScreenToWorldPoint( (Vector3)mTrailPoint1.Value );

				if( ! mObjTrail1.particleSystem.isPlaying )
				{
					mObjTrail1.particleSystem.Play();
				}
			}
			else
			{
				if( mObjTrail1 != null )
				{
					mObjTrail1.particleSystem.Stop();
				}
			}

			if( mTrailPoint2 != null )
			{
				if( mObjTrail2 == null )
				{
					mObjTrail2 = InternalInstantiateParticle( mEffSwipe );
				}
				mObjTrail2.SetActive( true );
				mObjTrail2.transform.position = mUICamera.ScreenToWorldPoint( (Vector3)mTrailPoint2.Value );

				if( ! mObjTrail2.particleSystem.isPlaying )
				{
					mObjTrail2.particleSystem.Play();
				}
			}
			else
			{
				if( mObjTrail2 != null )
				{
					mObjTrail2.particleSystem.Stop();
				}
			}
		}
		else
		{
			// When the trail flag is off, both trails stop emitting but their objects are kept.
			if( mObjTrail1 != null )
			{
				mObjTrail1.particleSystem.Stop();
			}
			if( mObjTrail2 != null )
			{
				mObjTrail2.particleSystem.Stop();
			}
		}
	}
	private GameObject InternalInstantiateParticle ( GameObject effect )
	{
		GameObject _Object	= Instantiate( effect ) as GameObject;

		// Parenting to the viewer root means ControlEnd's destruction of that root also removes
		// the spawned effects.
		_Object.transform.parent	= mUIView.transform;
		_Object.layer				= cLayer.UI;	// UI2Dのレイヤー
		
		// Only direct children are moved to the UI layer.
		foreach( Transform child in _Object.transform )
		{
			child.gameObject.layer = _Object.layer;
		}

		return _Object;
	}
	private Collider ColliderCastHit( Camera camera, Vector2 point )
	{
		// Returns the collider of the first hit along the ray, or null when nothing is hit.
		Ray _Ray = camera.ScreenPointToRay( point );
		RaycastHit	Hit = new RaycastHit();
		if( Physics.Raycast( _Ray, out Hit ) )
		{
			return Hit.collider;
		}
		return null;
	}
	private bool ColliderCastHits( Camera camera, Vector2 point, params Collider[] colliders )
	{
		Ray _Ray = camera.ScreenPointToRay( point );
		// Returns true as soon as any hit along the ray matches any of the given colliders.
		RaycastHit[]	_Hits = Physics.RaycastAll( _Ray );
		if( _Hits != null && colliders != null )
		{
			for( int i = 0; i < _Hits.Length; i++ )
			{
				for( int j = 0; j < colliders.Length; j++ )
				{
					if( _Hits[i].collider == colliders[j] )
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	private Vector2 V3XZtoV2 ( Vector3 v3 )
	{
		// Drops the height so angles are measured in the horizontal plane.
		return new Vector2( v3.x, v3.z );
	}

	public void ControlStart()
	{
		// Default session: viewer bound under Home/home, offset 10 in depth, with free camera,
		// emotion and particles turned on.
		Config config = new Config();
		config.BindRoot		= "Home/home";
		config.BindOffset	= new Vector3( 0.0f, 0.0f, 10.0f );

		config.FreeCamera	= true;
		config.Emotion		= true;
		config.Particles	= true;

		ControlStart (config);
	}
	public void ControlStart( Config config )
	{
		Buildup( config );
		
		// Both the camera and a doll are needed to save state and derive orbit angles; otherwise
		// only trails and counters are reset.
		if( mViewCamera != null && mViewDoll != null )
		{
			mViewCamera.gameObject.transform.localPosition  = mInitPosition;
			mViewCamera.gameObject.transform.localEulerAngles = mInitRotate;

			Debug.Log("ControlStart "+mInitRotate );

			// 普段は止めてる
			cPlayerAnimation	PlayerAnim	= mViewDoll.GetMainDoll().GetPlayerAnimation();
			mInitAnimation	= PlayerAnim.enabled;
			PlayerAnim.enabled	= false;

			cCharacter	Character	= mViewDoll.GetMainDoll().GetCharacter();
			mViewEyeEnable		= Character.GetEnableEye();
			mViewEyeMove1		= Character.GetEnableMoveEye();
			mViewEyeMove2		= Character.GetEnableMoveHead();
			mViewEyeTarget		= Character.GetEyeTarget();
			mViewEyeHeight		= Character.GetEyePoint();

			if( mViewEyeTarget != null )
			{
				mViewEyePosition	= mViewEyeTarget.transform.localPosition;
				// The eye target starts at the camera's initial position; its old local position
				// is kept for ControlEnd.
				mViewEyeTarget.transform.position = mInitPosition;
			}
			Character.EnableEye( true );
			Character.EnableMoveEye( true );
			Character.EnableMoveHead( true, 0.3f );
			Character.EnableMoveHeadEvent( true );

			Vector3 vec = mViewCamera.gameObject.transform.localPosition;
			// The look-at centre is fixed at height 1.1, and distance and angles come from the
			// camera's offset to it.
			mViewCenter	= new Vector3( 0.0f, 1.1f, 0.0f );

			Vector3 delta = ( mViewCenter - vec );
			mViewLength		= ( vec - mViewCenter ).magnitude;
			// For a camera at (0,1.1,-2) the offset to the centre is (0,0,2), giving length 2 and
			// yaw atan2(0,2) = 0, which the sphere formula maps back to the same spot.
			mViewRotate.x	= Mathf.Atan2( delta.x, delta.z );
			mViewRotate.y	= vec.y;
			if( ViewerMoveSphere )
			{
				// Adding 2π puts pitch in the range near the 5.65–6.4 clamp: a camera 0.56 above
				// and 1.92 in front gives 2π + atan2(-0.56,1.92) ≈ 6.0.
				mViewRotate.y = ( Mathf.PI * 2 ) + Mathf.Atan2( delta.y, Mathf.Abs( delta.z ) );
			}
		}
		if( mObjTrail1 != null )
		{
			mObjTrail1.SetActive( false );
		}
		if( mObjTrail2 != null )
		{
			mObjTrail2.SetActive( false );
		}
		mTrailDelay		= 0.0f;
		mReactCount		= 0;	// 回数ログ
		PhysicsExpression = physicsExpression;
	}
	public void ControlEnd()
	{
		// Destroying the viewer root also removes the trail and heart objects under it; the UI
		// camera is only dereferenced, because it belongs to the scene.
		if( mUIView != null )
		{
			Destroy( mUIInput );
			Destroy( mUIView );
			mUIInput		= null;
			mUICamera		= null;
			mUIView			= null;
		}

		// Doll state is restored only when the character still exists, and the reaction count is
		// logged against the doll here.
		if( mViewDoll != null && mViewDoll.GetMainDoll() != null && mViewDoll.GetMainDoll().GetCharacter() != null )
		{
			cPlayerAnimation	PlayerAnim	= mViewDoll.GetMainDoll().GetPlayerAnimation();
			PlayerAnim.enabled = mInitAnimation;

			cCharacter	Character	= mViewDoll.GetMainDoll().GetCharacter();
			Character.EnableEye( mViewEyeEnable );
			Character.EnableMoveEye( mViewEyeMove1 );
			Character.EnableMoveHead( mViewEyeMove2, 0.3f );
			Character.EnableMoveHeadEvent( false );
			// The eye target object is handed back to the character and its saved local position
			// is restored.
			Character.SetEyeTarget( mViewEyeTarget, 0.0f );
			if( mViewEyeTarget != null )
			{
				mViewEyeTarget.transform.localPosition	= mViewEyePosition;
				mViewEyeTarget = null;
			}

			// 離席時にやる
			// リアクションの回数等
			EvviNix.Logger.Write( EvviNix.Game.Const.eLoggerType.MYROOM, mViewDoll.GetMainDoll().DollData.dollId, mReactCount );
			
			mViewDoll		= null;
		}
		if( mViewCamera != null )
		{
			mViewCamera.gameObject.transform.localPosition	= mInitPosition;
			mViewCamera.gameObject.transform.localEulerAngles = mInitRotate;

			mViewCamera		= null;
		}

		// The colliders are destroyed, so the next Buildup adds fresh ones to the bones.
		if( mModelHead != null )
		{
			Destroy( mModelHead );
			mModelHead		= null;
		}
		if( mModelWaist != null )
		{
			Destroy( mModelWaist );
			mModelWaist		= null;
		}
		if( mModelHip != null )
		{
			Destroy( mModelHip );
			mModelHip		= null;
		}

		mTrailDelay		= 0.0f;
		mReactCount		= 0;	// 回数ログ
	}

	cViewerData LoadViewerData ( int nChrId )
	{
		// The data key is the model number written in decimal, so model 12 loads "12".
		string key = string.Format ("{0}", nChrId);
		return cDataContainerUtl.LoadData<cViewerData>(key);
	}

	private void SetupReactionData( int nChrId )
	{
		mModelEmotion		= LoadViewerData ( nChrId );
		EmotionListup();
	}

	/// <summary>
	/// Needs mViewDoll to be set; it reloads the reaction data for the main doll's model number and
	/// regroups it.
	/// </summary>
	public void UpdateReactionTable()
	{
		// キャラ情報更新
		SetupReactionData( mViewDoll.GetMainDoll().ParamInfo.DollModelNo );
	}

}
