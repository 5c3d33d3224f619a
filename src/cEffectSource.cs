/*
 * Wraps a particle effect that lives for a limited time and can follow a target object. Callers
 * configure it through the Set methods before it runs. Update then advances a timer and destroys
 * the object once the limit is reached. LateUpdate, running after the target has moved for the
 * frame, places the effect at the target plus its position and angle offsets.
 */
using UnityEngine;
using System;

//エフェクトの生成、描画を制御するクラス

public class cEffectSource : MonoBehaviour
{
	private GameObject mTarget;				//追従先
	private cAnimationSubject mTargetScript;//対象のゲームオブジェクト情報
	private float mLimitedTime;				//時間制限（マイナスなら無制限）
	private float mTimer;					//計測用時間
	private bool mbSyncRotate;				//目標ゲームオブジェクトの回転を同期するかどうか
	private cRaceEffect.Group mGroup;

	private Vector3 mOfsPos = Vector3.zero;	//表示オフセット位置
	private Vector3 mOfsAngle = Vector3.zero;//表示オフセット角度

	/// <summary>
	/// When assigned, the lifetime advances by this timer's DeltaTime instead of Time.deltaTime.
	/// </summary>
	public GameTimer Timer = null;

	// Use this for initialization
	void Start()
	{
		mTimer = 0;
	}

	public void SetPos(Vector3 pos)
	{
		gameObject.transform.position = pos;
	}

	public void SetOfsPos(Vector3 ofsPos)
	{
		mOfsPos = ofsPos;
	}

	public void SetRotate(Vector3 angle)
	{
		gameObject.transform.eulerAngles = angle;
	}

	public void SetOfsRotate(Vector3 ofsAngle)
	{
		mOfsAngle = ofsAngle;
	}

	public void SetTarget(GameObject go)
	{
		mTarget = go;
		if(go != null){
			mTargetScript = go.GetComponent<cAnimationSubject>();
		}
	}

	public void SetSyncRotate(bool bSyncRotate)
	{
		mbSyncRotate = bSyncRotate;
	}

	/// <summary>
	/// A negative time means no limit. For a non-looping particle system, a non-negative time is
	/// replaced by duration plus startLifetime, so 2 + 1.5 gives 3.5 seconds and the last particle
	/// can finish. A looping system keeps the given time.
	/// </summary>
	public void SetLimitedTime(float time)
	{
		mLimitedTime = time;
		if(particleSystem != null && mLimitedTime >= 0)
		{
			if( !particleSystem.loop )
			{
				mLimitedTime = particleSystem.duration + particleSystem.startLifetime;
			}
		}
	}

	public void SetGroup(cRaceEffect.Group grp)
	{
		mGroup = grp;
	}

	public bool CompareGroup(cRaceEffect.Group grp)
	{
		return mGroup.Equals(grp);
	}

	public bool CompareTargetObject(GameObject traceObj)
	{
		if(mTarget == null)
		{
			return false;
		}

		return mTarget.Equals(traceObj);
	}

	// Update is called once per frame
	void Update()
	{
		if(Timer != null)
		{
			mTimer += Timer.DeltaTime;
		}
		else
		{
			mTimer += Time.deltaTime;
		}

		// mLimitedTime starts at 0, so SetLimitedTime must be called before the first Update or
		// the object is destroyed on that frame.
		if(mLimitedTime >= 0)
		{
			if(mTimer >= mLimitedTime)
			{
				GameObject.Destroy(gameObject);
				return;
			}
		}
	}

	void LateUpdate()
	{
		Vector3 pos = Vector3.zero;
		Quaternion angle = Quaternion.identity;
		
		if(mTarget != null)
		{
			if(mTargetScript != null){
				//アニメーションしている場合は同期を諦める
				if(mTargetScript.enabled){
					return;
				}
			}

			pos = mTarget.transform.position;
			if(mbSyncRotate)
			{
				angle = mTarget.transform.rotation;
			}
		}
		
		// Without a target, pos and angle stay at the origin and identity. Rotate works in local
		// space and localOfs uses the rotated axes, so with no rotation an offset of (0,1,2) puts
		// the effect 1 up and 2 forward of the target.
		gameObject.transform.rotation = angle;
		gameObject.transform.Rotate(mOfsAngle);
		Vector3 localOfs = gameObject.transform.right * mOfsPos.x
						  + gameObject.transform.up   * mOfsPos.y
						  + gameObject.transform.forward * mOfsPos.z;
		
		gameObject.transform.position = pos + localOfs;
	}

	public void Visible(bool bVisible)
	{
		if( bVisible )
		{
			particleSystem.Play();
		}
		else
		{
			// Clear removes particles already emitted, so hiding takes effect at once.
			particleSystem.Stop();
			particleSystem.Clear();
		}
	}

	public void Play()
	{
		if(particleSystem == null) return;
		particleSystem.Play(true);
	}

	public void Pause(bool paused)
	{
		if(particleSystem == null) return;

		if(paused == true)
		{
			particleSystem.Pause(true);
		}
		else
		{
			particleSystem.Play(true);
		}
	}

	public void SetLoop(bool bLoop)
	{
		if(particleSystem != null)
		{
			particleSystem.loop = bLoop;
		}
		// Only direct children are visited, not deeper descendants.
		int childCount = transform.childCount;
		for(int i = 0; i<childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if(t.particleSystem == null) continue;

			t.particleSystem.loop = bLoop;
		}
	}

	public void SetScale(float scale)
	{
		if(particleSystem != null)
		{
			// The size is set to the given value rather than multiplied by it.
			particleSystem.startSize = scale;
		}
		int childCount = transform.childCount;
		for(int i = 0; i<childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if(t.particleSystem == null) continue;

			t.particleSystem.startSize = scale;
		}
	}
}
