/*
 * Drives the race camera by running either the cinematic camera or the interactive camera each
 * FixedUpdate, chosen by m_nMode. Public methods forward race events such as the demos, dashes,
 * skills and gear shifts to one of the two cameras. Start calls Initialize, which creates the
 * cinematic camera and sets up the serialized interactive one, then takes the game timer from the
 * "Round" object. FixedUpdate and SetSkillActive read that timer, so they depend on Start having
 * run.
 */
using UnityEngine;
using System.Collections;

public class cCameraManager : MonoBehaviour {

	cCamCinematic		m_ccamera;				//! シネマティックカメラ
	[SerializeField]	cCamInteractive		m_icamera;				//! ゲーム時カメラ
	public GameTimer	mGameTimer	{ get; private set; }	// ゲームタイマー
	
	//! タイプ定義
	const int		cModeCinematic		= 1;			//! シネマティックカメラ
	const int		cModeInteractive	= 2;			//! インタラクティブカメラ
	/// <summary>
	/// Awake sets this to 0, which matches neither case, so no camera runs until Initialize sets a
	/// mode.
	/// </summary>
	int				m_nMode;					//! 実行中のカメラ

	//! ゴールデモの開始
	public void StartGoalDemo () {
		Debug.Log( "goal-demo." );
		m_ccamera.InitGoalDemoCamera();
		m_nMode = cModeCinematic;
	}

	//! 接戦演出
	public void SetTightRace () {
		m_ccamera.SetTightRace();
	}

	//! ゴールした
	public void Goal () {
		m_ccamera.Goal();
	}

	//! 停止
	public void Stop () {
		m_ccamera.Stop();
	}

	//! 発熱演出.
	public void SetOverHeat () {
		m_icamera.SetOverHeat();
	}

	//! 特殊演出.
	public void SetSkillActive () {
		// Skill camera requests are ignored while the game timer is stopped. When the interactive
		// camera accepts one, a coroutine later switches it back.
		if( mGameTimer.isStopped )	return;
		if( m_icamera.SetSkillActive() ){
			StartCoroutine( co_WaitingFinishedCamera() );
		}
	}

	//! ダッシュ演出開始
	public void SetStartDash () {
		// The dash start passes -20 and a 0.5 s duration for the FOV and a small upward offset.
		// EndStartDash passes zeros with 0.3 s to undo it.
		StartCoroutine( m_icamera.co_AdjustFOV( -20.0f, 0.5f ) );
		StartCoroutine( m_icamera.co_AdjustPos( new Vector3( 0.0f, 0.25f, 0.0f ), Vector3.zero, 0.5f ) );
	}

	//! ダッシュ演出終了
	public void EndStartDash () {
		StartCoroutine( m_icamera.co_AdjustFOV( 0.0f, 0.3f ) );
		StartCoroutine( m_icamera.co_AdjustPos( Vector3.zero, Vector3.zero, 0.3f ) );
	}

	//! 終了待ち.
	IEnumerator co_WaitingFinishedCamera () {
		float	time = m_icamera.GetCameraLimitedTime();
		// A limit of zero or less means the camera is never switched back automatically.
		if( time <= 0.0f ) yield break;
		yield return new WaitForSeconds( time );
		m_icamera.SetBackCamera();
	}

	//! ノーマルカメラシナリオ.
	public void SetNormalCamera () {
		m_icamera.SetNormal();
	}

	//! しふと.
	public void ShiftUp () {
		m_icamera.InitShiftZoom( true );
	}

	//! しふと.
	public void ShiftDown () {
		m_icamera.InitShiftZoom( false );
	}

	//! デモの開始
	public void StartStartDemo () {
		Debug.Log( "start-demo." );
		m_ccamera.InitStartDemoCamera();
		m_nMode = cModeCinematic;
	}

	//! ゲーム開始
	public void StartGameCamera () {
		m_nMode = cModeInteractive;
	}

	//! 走る
	public void StartRunning () {
		m_icamera.SetNormal();
		m_icamera.StartShakeCamera();
		m_icamera.StartRunning();
	}

	//! デモが終了しているかどうか
	public bool isEndDemo () {
		return m_ccamera.isEndDemo();
	}

	//! 初期化
	public void InitCamera ( Vector3 pos0, Vector3 pos1 ) {
		m_ccamera.SetCamera( pos0, pos1 );
		m_icamera.SetCamera( pos0, pos1 );
		m_nMode = cModeCinematic;
	}

	//! カメラを取得
	public static cCameraManager GetManager() {
		//! カメラを探す
		GameObject	obj	= GameObject.Find( "Round" );
		// This resolves "Round/Camera/root_RaceCamera/RaceCamera", the hierarchy cCameraSelect
		// builds for a loaded prefab. A missing object throws NullReferenceException.
		Transform trans = obj.transform.Find( string.Format( "Camera/root_{0}/{1}", "RaceCamera", "RaceCamera" ) );
		cCameraManager	camera	= trans.GetComponent< cCameraManager >();
		return camera;
	}

	// 初期化
	void Awake() {
		m_nMode 	= 0;
	}

	// 開始処理
	void Start () {
		Initialize();	
		GameObject	obj				= GameObject.Find( "Round" );
		cRound		round			= obj.GetComponent< cRound >();
		mGameTimer					= round.mGameTimer;
	}
	
	void FixedUpdate () {

		// A stopped timer pauses both cameras.
		if( mGameTimer.isStopped )	return;

		//! 実行中のカメラを実行
		switch( m_nMode ) {
			case cModeCinematic:
				m_ccamera.Exec();
				break;
			case cModeInteractive:
				m_icamera.Exec();
				break;
		}
	}


	//! 初期化
	void Initialize() {

		//! カメラを探す
		GameObject	obj			= GameObject.FindWithTag( "MainCamera" );
		Camera		maincam		= obj.GetComponent<Camera>();

		if( maincam == null ) {
			Debug.Log( "no-cam2" );
		}

		//! モードをシネマティックにしておく
		m_nMode 	= cModeCinematic;
		// This second assignment overrides the first, so play starts in interactive mode until a
		// demo or InitCamera switches to cinematic.
		m_nMode 	= cModeInteractive; // 強制的にノーマルカメラで開始させる


		//! シネマティックカメラ生成
		m_ccamera	= new cCamCinematic();
		// The cinematic camera is created here in code, while the interactive one comes from the
		// serialized field.
		m_ccamera.Initialize( this );
		m_ccamera.SetMainCamera( maincam );


		//! インタラクティブカメラを初期化
		m_icamera.Initialize( this );
		m_icamera.SetMainCamera( maincam );
	}
}
