/*
 * Drives a spawned effect object: it destroys itself after a set lifetime and can follow a target
 * each frame with an offset and optional rotation. A group tag lets callers find effects belonging
 * to one group.
 */
using UnityEngine;

public class cTestEffect : MonoBehaviour
{
//////////////////////////////////////////
//	定数
//////////////////////////////////////////

//////////////////////////////////////////
//	変数
//////////////////////////////////////////
	private GameObject mTarget = null;
	
	/// <summary>
	/// Lifetime in seconds. A negative value turns off self-destruction; the default 0 makes the
	/// object destroy itself on its first Update.
	/// </summary>
	private float mLimitedTime;
	private float mTimer;
	private Vector3 mOfsPos = Vector3.zero;
	private bool mbSyncRotate = false;
	
	cRaceEffect.Group mGroup = new cRaceEffect.Group();

//////////////////////////////////////////
//	プロパティ
//////////////////////////////////////////
	
//////////////////////////////////////////
//	メソッド
//////////////////////////////////////////

	void Start()
	{
		// The timer starts at Start, so a lifetime set later still counts from this point.
		mTimer = 0.0f;
	}
	
	public void SetPos( Vector3 pos )
	{
		gameObject.transform.position = pos;
	}
	
	public void SetOfsPos( Vector3 ofsPos )
	{
		mOfsPos = ofsPos;
	}
	
	public void SetTarget( GameObject go )
	{
		mTarget = go;
	}
	
	public void SetSyncRotate( bool bSyncRotate )
	{
		mbSyncRotate = bSyncRotate;
	}
	
	public void SetLimitedTime( float time )
	{
		mLimitedTime = time;
	}

	public void SetGroup( cRaceEffect.Group grp )
	{
		mGroup = grp;
	}

	public bool CompareGroup( cRaceEffect.Group grp )
	{
		// Matching uses cRaceEffect.Group's own Equals.
		return mGroup.Equals( grp );
	}
	
	void Update()
	{
		if( mLimitedTime >= 0 ){
			mTimer += Time.deltaTime;

			if( mTimer >= mLimitedTime ){
				GameObject.Destroy( this.gameObject );
			}
		}
	}
	
	/// <summary>
	/// Following happens in LateUpdate, after targets have moved in Update, so the effect does not
	/// lag a frame.
	/// </summary>
	void LateUpdate()
	{
		if( mTarget != null ){
			Vector3 pos = mTarget.transform.position;
			// The offset is in world space, so it does not turn with the target.
			this.gameObject.transform.position = pos + mOfsPos;
			
			if( mbSyncRotate ){
				this.gameObject.transform.rotation = mTarget.transform.rotation;
			}
		}
	}
}
