/*
 * Accumulates running time on each physics step and passes every new total to CheatProtect. Time
 * comes from an optional GameTimer or from Unity's step time, and Play and Stop raise optional
 * callbacks.
 */
using UnityEngine;

public class cStopWatch:MonoBehaviour
{
///////////////////////////////////////////////////////////////////////
//		定数
///////////////////////////////////////////////////////////////////////

///////////////////////////////////////////////////////////////////////
//		変数
///////////////////////////////////////////////////////////////////////

	[SerializeField]
	public float ElapsedTime=0f;

	public System.Action PlayCallback;
	public System.Action StopCallback;
	public GameTimer Timer;

///////////////////////////////////////////////////////////////////////
//	プロパティ
///////////////////////////////////////////////////////////////////////
	public bool IsRunning{ get; private set; }

///////////////////////////////////////////////////////////////////////
//		メソッド
///////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// Stop runs before Reset, so StopCallback fires here if one is already set.
		Stop();
		Reset();
	}
	void Start()
	{
	}
	void Update()
	{
	}
	void FixedUpdate()
	{
		// The timer is advanced on every physics step, even while the watch is stopped.
		if( Timer != null ) { Timer.Watch(); }
		if( IsRunning ){
			if( Timer != null ){
				Elapsed( Timer.DeltaTime );
			}else{
				// Inside FixedUpdate, Unity's Time.deltaTime gives the fixed step length.
				Elapsed( Time.deltaTime );
			}
		}
	}
	void OnDestroy()
	{
		Timer = null;
		PlayCallback = null;
		StopCallback = null;
	}

	public void Elapsed( float deltaTime )
	{
		ElapsedTime += deltaTime;

		// The new total is checked first and only then recorded as the latest time.
		CheatProtect.CheckTime( this.ElapsedTime );

		CheatProtect.UpdateTime( this.ElapsedTime );
	}
	
	/// <summary>
	/// Reset clears the running flag without raising StopCallback and sets CheatProtect's recorded
	/// time to zero.
	/// </summary>
	public void Reset()
	{
		ElapsedTime = 0f;
		IsRunning = false;
		CheatProtect.UpdateTime( 0.0f );
	}
	
	public void Play()
	{
		IsRunning = true;
		if( PlayCallback != null ){ PlayCallback(); }
	}
	public void Stop()
	{
		IsRunning = false;
		if( StopCallback != null ){ StopCallback(); }
	}
}
