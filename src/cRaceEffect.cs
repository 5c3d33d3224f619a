/*
 * Serves as the race's effect manager, found through the scene object named "Effect". A load step
 * fills mEffectObjects with one prefab per entry of mEffectInfos, so effect IDs are indices shared
 * by both arrays and FindEffectId looks them up by group and time zone. CreateEffect instantiates
 * from those prefabs and SetEffect adopts ready objects; either way the object becomes a child of
 * this manager with a cEffectSource holding offsets, time limit and an optional trace target.
 * Search, removal and visibility all walk the direct children, so only effects parented here are
 * managed. A load method must run first, or CreateEffect returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// レース中で使用するエフェクト
/// </summary>
public class cRaceEffect : MonoBehaviour 
{
	/// <summary>
	/// どのタイミングで使われるかのグループ指定
	/// </summary>
	public enum Group
	{
		SmokeNormal,		//!< スタート時の足跡
		SmokeStart,			//!< スタート時の土煙
		Dash,				//!< ダッシュ
		CheerCall,			//!< 声援
		BraveCharge,		//!< 全力
		Goal,				//!< ゴール
		Shadow,				//!< 影
		CoolDown,			//!< クールダウン
		Alert,				//!< 警告
		OverHeat,			//!< オーバヒート

		/// <summary>
		/// Its value is set apart from the listed groups.
		/// </summary>
		None = 99			//!< 指定なし
	}
	
	/// <summary>
	/// エフェクトの情報
	/// </summary>
	[System.Serializable]
	public class EffectInfo
	{
		public string mResourcePath;		//!< リソースパス
		public Group mGroup;				//!< グループ
		public cTimeZone.TimeZone mTimeZone;	//!< 時間帯
		public float mLimitedTime;			//!< 制限時間
	}
	
	/// <summary>
	/// Parallel to mEffectInfos; a null slot means that prefab was not found.
	/// </summary>
	UnityEngine.Object[] mEffectObjects = null;

	public EffectInfo[] mEffectInfos = null;


	/// <summary>
	/// 起動時に呼ばれる
	/// </summary>
	void Start () 
	{
	
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update () 
	{
	
	}
	
	/// <summary>
	/// オブジェクト破棄されるときに呼ばれる.
	/// </summary>
	void OnDestroy()
	{
		// Drops references only; the prefabs themselves are not destroyed.
		if (mEffectObjects != null) {
			for (int i=0; i<mEffectObjects.Length; i++) {
				if ( mEffectObjects[i] == null ) {
					continue;
				}
				mEffectObjects[i] = null;
			}
			mEffectObjects = null;
		}
	}

	/// <summary>
	/// エフェクトのリソースをダウンロードする
	/// </summary>
	public void DownloadResource()
	{
		cEffectMan pm = cEffectMan.Instance;
		
		if (mEffectInfos != null)
		{
			// Slots whose path gives nothing stay null.
			mEffectObjects = new Object[mEffectInfos.Length];
			
			for (int i=0; i<mEffectInfos.Length; i++) {
				string path = mEffectInfos[i].mResourcePath;
				Object obj = pm.GetPrefab( path );
				if ( obj != null ) {
					mEffectObjects[i] = obj;
				}
			}
		}
	}
	
	/// <summary>
	/// エフェクトのリソースを探す（２）
	/// </summary>
	public void DownloadResource2()
	{
		if (mEffectInfos != null)
		{
			// Three resource folders are tried in order and the first hit wins; a path found in
			// none leaves its slot null.
			mEffectObjects = new UnityEngine.Object[mEffectInfos.Length];
			
			for (int i=0; i<mEffectInfos.Length; i++) {
				string path = mEffectInfos[i].mResourcePath;
				UnityEngine.Object obj = Resources.Load("Prefabs/Effects/" + path);
				if (obj != null) {
					mEffectObjects[i] = obj;
					continue;
				}

				obj = Resources.Load("Prefabs/Effects2/" + path);
				if (obj != null) {
					mEffectObjects[i] = obj;
					continue;
				}

				obj = Resources.Load("Prefabs/EffDirection/" + path);
				if (obj != null) {
					mEffectObjects[i] = obj;
					continue;
				}
			}
		}
	}

	/// <summary>
	/// エフェクトのIDを検索する.
	/// </summary>
	public int FindEffectId(Group grp, cTimeZone.TimeZone zone)
	{
		if (mEffectInfos == null || mEffectInfos.Length <= 0) {
			return -1;
		}
		for (int i=0; i<mEffectInfos.Length; i++) {
			EffectInfo ei = mEffectInfos[i];
			if (!grp.Equals(ei.mGroup)) {
				continue;
			}
			// TimeZone.All matches any entry, so among several entries of one group the first in
			// the array wins.
			if (zone != cTimeZone.TimeZone.All && !ei.mTimeZone.Equals(zone)) {
				continue;
			}
			return i;
		}
		return -1;
	}

	/// <summary>
	/// エフェクトを検索する（グループ指定）
	/// </summary>
	public GameObject[] FindEffectObjects(Group grp)
	{
		return FindEffectObjects(null, grp);
	}

	/// <summary>
	/// エフェクトを検索する（トレースオブジェクト・グループ指定）
	/// </summary>
	public GameObject[] FindEffectObjects(GameObject traceObj, Group grp)
	{
		// Returns null with no children but an empty array when none match, so callers must allow
		// both.
		int n = transform.childCount;
		if (n <= 0) {
			return null;
		}
		
		List<GameObject> objs = new List<GameObject>();

		for (int i=0; i<n; i++) {
			Transform t = transform.GetChild(i);
			if (t == null) {
				continue;
			}
			cEffectSource es = t.gameObject.GetComponent<cEffectSource>();
			if (es == null) {
				continue;
			}
			// A null traceObj skips the target check and matches any doll.
			if (traceObj != null &&
				!es.CompareTargetObject(traceObj)) {
				continue;
			}
			if (!es.CompareGroup(grp)) {
				continue;
			}
			objs.Add(t.gameObject);
		}
		return objs.ToArray();
	}
	
	/// <summary>
	/// エフェクトを生成する
	/// </summary>
	public GameObject CreateEffect(int effectId, Vector3 pos,  float limitedTime)
	{
		cEffectSource cs = CreateEffect(effectId);
		if (cs == null) {
			return null;
		}
		cs.SetOfsPos(pos);
		cs.SetLimitedTime(limitedTime);
		return cs.gameObject;
	}

	/// <summary>
	/// エフェクトを生成する（回転情報付き）
	/// </summary>
	public GameObject CreateEffect(int effectId, Vector3 pos, Vector3 rotate, float limitedTime)
	{
		cEffectSource cs = CreateEffect(effectId);
		if (cs == null) {
			return null;
		}
		cs.SetOfsPos(pos);
		cs.SetOfsRotate(rotate);
		cs.SetLimitedTime(limitedTime);
		return cs.gameObject;
	}

	/// <summary>
	/// エフェクトを生成する（トレース機能付き）
	/// </summary>
	public GameObject CreateEffectTrace(int effectId, GameObject target, float limitedTime, bool bSyncRotate=false)
	{
		// Both shorter overloads just fill in zero offsets.
		return CreateEffectTrace(effectId, target, Vector3.zero, limitedTime, bSyncRotate);
	}
	public GameObject CreateEffectTrace(int effectId, GameObject target, Vector3 ofsPos, float limitedTime, bool bSyncRotate=false)
	{
		return CreateEffectTrace(effectId, target, ofsPos, Vector3.zero, limitedTime, bSyncRotate);
	}
	public GameObject CreateEffectTrace(int effectId, GameObject target, Vector3 ofsPos, Vector3 ofsRotate, float limitedTime, bool bSyncRotate=false)
	{
		cEffectSource cs = CreateEffect(effectId);
		if (cs == null) {
			return null;
		}
		cs.SetOfsPos(ofsPos);
		cs.SetOfsRotate(ofsRotate);
		cs.SetLimitedTime(limitedTime);
		// Without a target the effect keeps only its offsets and follows nothing.
		if (target != null) {
			Vector3 pos = target.transform.position;
			cs.SetPos(pos);
			cs.SetTarget(target);
			cs.SetSyncRotate(bSyncRotate);
		}
		return cs.gameObject;
	}

	/// <summary>
	/// エフェクトを生成する
	/// </summary>
	private cEffectSource CreateEffect(int effectId)
	{
		if (mEffectObjects == null) {
			return null;
		}
		// Out-of-range IDs, including -1 from FindEffectId, give null.
		if (effectId < 0 || effectId >= mEffectObjects.Length) {
			return null;
		}
		Object obj = mEffectObjects[effectId];
		if (obj == null) {
			return null;
		}
		// A prefab that is not a GameObject yields null here.
		GameObject go = GameObject.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
		if (go == null) {
			return null;
		}
		
		// モデル名を戻す（Unity.Object生成時、モデル名に"(Clone)"が
		// 不要な文字列付与されるので削除）.
		go.name = go.name.Replace("(Clone)", string.Empty);

		// Parenting is what makes the effect visible to FindEffectObjects, RemoveAll and ViewAll.
		go.transform.parent = transform;

		cEffectSource cs = cGameObjectUtl.AddComponentOnce<cEffectSource>(go);
		// The index is valid here because mEffectObjects was sized from mEffectInfos.
		EffectInfo ei = mEffectInfos[effectId];
		cs.SetGroup(ei.mGroup);
		return cs;
	}
	
	/// <summary>
	/// エフェクトグループ単位の廃棄
	/// </summary>
	public void RemoveGroup(Group grp)
	{
		GameObject[] objs = FindEffectObjects(grp);
		if (objs == null) {
			return;
		}
		for ( int i = 0; i < objs.Length; i++ ) {
			Destroy( objs[i] );
		}
	}

	/// <summary>
	/// エフェクトグループ単位の廃棄（トレースオブジェクト指定）
	/// </summary>
	public void RemoveGroup(GameObject traceObj, Group grp)
	{
		GameObject[] objs = FindEffectObjects(traceObj, grp);
		if (objs == null) {
			return;
		}
		for ( int i = 0; i < objs.Length; i++ ) {
			Destroy( objs[i] );
		}
	}

	/// <summary>
	/// 管理エフェクトの全廃棄
	/// </summary>
	public  void RemoveAll()
	{
		// Unity defers Destroy to the end of the frame, so childCount and indices stay stable
		// during the loop.
		int n = transform.childCount;
		for (int i=0; i<n; i++) {
			Transform t = transform.GetChild(i);
			if (t == null) {
				continue;
			}
			Destroy( t.gameObject );
		}
	}
	
	/// <summary>
	/// 管理エフェクトの表示制御
	/// </summary>
	public void ViewAll(bool visible)
	{
		int n = transform.childCount;
		for (int i=0; i<n; i++) {
			Transform t = transform.GetChild(i);
			if (t == null) {
				continue;
			}
			TransformUtl.SetActive(t, visible);
		}
	}

	/// <summary>
	/// エフェクトマネージャオブジェクトを取得する.
	/// </summary>
	public static cRaceEffect GetEffectManager()
	{
		// Searched by name on each call; returns null if the object or its component is missing.
		GameObject em = GameObject.Find("Effect");
		if (em == null) {
			return null;
		}
		
		cRaceEffect re = em.GetComponent<cRaceEffect>();
		
		return re;
	}
	 
	/// <summary>
	/// エフェクトを追加する.
	/// </summary>
	public GameObject SetEffect(GameObject effect, GameObject trace, Vector3 ofsPos, Vector3 ofsRotate, float limitedTime, bool bSyncRotate)
	{
		// Adopts an existing object instead of instantiating one; no group is assigned here.
		if (effect == null) {
			return null;
		}
		// マネージャの子オブジェクトに設定.
		effect.transform.parent = transform;

		cEffectSource cs = cGameObjectUtl.AddComponentOnce<cEffectSource>(effect);
		cs.SetOfsPos(ofsPos);
		cs.SetOfsRotate(ofsRotate);
		cs.SetLimitedTime(limitedTime);
		if (trace != null) {
			Vector3 pos = trace.transform.position;
			cs.SetPos(pos);
			cs.SetTarget(trace);
			cs.SetSyncRotate(bSyncRotate);
		}
		
		return effect;
	}

}
