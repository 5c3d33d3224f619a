/*
 * Spawns a scenario effect, once or repeatedly, at a target object, a bone or the camera. SetInfo
 * fetches a template from cEffectMan, deactivates it and stores it in the shared effect dictionary
 * under the step's Uid. It picks the target from objDict (Where > 0) or from the staging camera
 * (Where == 0). The play coroutine resolves the bone, then clones the template on each pass and
 * parents the clone under this view. It sets up the clone's cEffectSource with offsets, rotation
 * sync and a lifetime of the step's duration. Each pass re-reads the dictionary, so removing the
 * Uid elsewhere ends the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class cScnSeqEffectView : cScnSeq1View 
{
	//==============================================================================
	// 変数
	//==============================================================================
	private	bool								mbMoving			= false;
	private	int									mUid				= 0;
	private	GameObject							mTarget				= null;
	private	string								mBoneName			= null;
	private	zScn.oScnSeqEffect					mEffectInfo			= null;
	private Dictionary <int, GameObject>		mDictEffect			= null;

	//==============================================================================
	// 関数
	//==============================================================================

	//------------------------------------------------------------------------------
	// ・コンストラクタを作成する
	//------------------------------------------------------------------------------
	public	cScnSeqEffectView()
		: base()
	{
	}

	//------------------------------------------------------------------------------
	// ・エフェクト情報を指定する
	//------------------------------------------------------------------------------
	public	void	SetInfo(zScn.oScnSeqEffect scnSeq, Dictionary<int, GameObject> objDict, cStagingBaseCamera stagingCamera, Dictionary <int, GameObject> dicEff)
	{
		GameObject	obj		= null;

		this.SetInfo(scnSeq);

		this.mDictEffect		= dicEff;
		this.mUid				= scnSeq.Uid;
		cEffectMan	eft			= cEffectMan.Instance;

		obj	= eft.GetEffect(scnSeq.Id);
		if (obj == null) {
			// エフェクトが無かった時
			Debug.LogError("scenario effect none. id:{0}", scnSeq.Id);
		}
		else {
			// Instantiated copies get "(Clone)" added to their name. It is stripped here and again
			// for each spawned copy.
			obj.name	= obj.name.Replace("(Clone)", string.Empty);
			obj.SetActive(false);
			if (dicEff != null) {
				// When the Uid is already present, the first template is kept, and the new one is
				// destroyed with an error logged.
				if (dicEff.ContainsKey(mUid)) {
					Debug.LogError("error : effect duplicative-uid. uid:" + mUid);
					Destroy(obj);
					obj		= null;
				}
				else {
					dicEff.Add(mUid, obj);
				}
			}
		}

		this.mEffectInfo		= scnSeq;
		this.mBoneName			= scnSeq.Bone;
		int	eId	= scnSeq.Where;
		// A negative Where leaves mTarget null, so the effect is placed by its own offset alone.
		if (eId > 0) {
			this.mTarget		= objDict[scnSeq.Where];
		}
		else if (eId == 0) {
			// カメラオブジェクト
			Camera				cam	= stagingCamera.CameraObj.GetComponentInChildren<Camera>();
			if (cam != null) {
				this.mTarget	= cam.gameObject;
			}
		}
	}

	//##############################################################################
	// シナリオシーケンス処理
	//##############################################################################

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	protected override void PlayProcess()
	{
		// コルーチンを開始する
		this.StartCoroutine(this.co_PlayProcess());
	}

	//------------------------------------------------------------------------------
	// ・再生中コルーチン
	//------------------------------------------------------------------------------
	private	IEnumerator	co_PlayProcess()
	{
		GameObject	objEff	= null;
		this.mbMoving	= false;

		if (string.IsNullOrEmpty(this.mBoneName) == false) {
			// With a target, the bone is searched for under it; otherwise the whole scene is
			// searched by name. The result replaces mTarget, which becomes null on failure.
			this.mTarget	= (this.mTarget != null) ? cGameObjectUtl.FindInChildren(this.mTarget, this.mBoneName) : GameObject.Find(this.mBoneName);
			if (this.mTarget == null) {
				Debug.LogError("no bone:" + this.mBoneName);
			}
		}

		do {
			objEff	= (this.mDictEffect.ContainsKey(this.mUid) == true) ? this.mDictEffect[this.mUid] : null;
			if (objEff != null) {
				GameObject	obj		= Instantiate(objEff, Vector3.zero, Quaternion.identity) as GameObject;
				if (obj != null) {
					obj.name	= obj.name.Replace("(Clone)", string.Empty);
					obj.SetActive(false);
					obj.SetActive(true);
					obj.transform.parent	= this.transform;

					cEffectSource	effect	= cGameObjectUtl.Component<cEffectSource>(obj);
					Vector3			ofsPos	= Vector3.zero;
					Vector3			ofsRot	= Vector3.zero;
					if (this.mTarget != null) {
						// With SyncPos set, the effect follows the target. Otherwise the target's
						// position at spawn time becomes a fixed offset, and the step's position
						// is added to it: a target at (1,0,0) with GetPos (0,2,0) gives (1,2,0).
						if (this.mEffectInfo.SyncPos != 0) {
							effect.SetTarget(this.mTarget);
						}
						else {
							ofsPos	= this.mTarget.transform.position;
						}
					}
					ofsPos	+= this.mEffectInfo.GetPos();

					ofsRot	+= this.mEffectInfo.GetRot();
					effect.SetSyncRotate(this.mEffectInfo.SyncRot == 0 ? false : true);
					effect.SetOfsPos(ofsPos);
					effect.SetOfsRotate(ofsRot);
					effect.SetLimitedTime(this.mDuration);
				}
			}
			else {
				break;
			}
			yield return null;
			// In loop mode, each pass waits one frame, then a random time between RMin and RMax
			// seconds. With Loop 0, the body runs once.
			if (this.mEffectInfo.Loop != 0) {
				float	fMin	= this.mEffectInfo.RMin;
				float	fMax	= this.mEffectInfo.RMax;
				float	fTime	= Random.Range(fMin, fMax);
				yield return new WaitForSeconds(fTime);
			}
		} while (this.mEffectInfo.Loop != 0);

		this.mbMoving	= false;
		yield return null;
	}

	//------------------------------------------------------------------------------
	// ・終了条件を指定する。
	//------------------------------------------------------------------------------
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}
}
