using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BattleSceneに一つ。エフェクトの一括生成、再生などを行います。
/// </summary>
public class cEffectManager : MonoBehaviour {
	public List<cResourceInfo>	mResources;

	//リソースキャッシュ用
	private List<Object> mEffectObjects = null;

	[System.Serializable]
	public class cResourceInfo {
		public int mEffectId;
		public string mResourcePath;
		public Object mResourceObj;
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine( DownloadResources() );
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	// リソースロード
	public IEnumerator DownloadResources()
	{
		// Loads every resource in one frame before the single yield; entries with a bad path keep
		// a null object.
		foreach( cResourceInfo info in mResources )
		{
			Object resourceObj = Resources.Load( "Prefabs/Effects/" + info.mResourcePath );
			info.mResourceObj = resourceObj;
		}

		yield return null;
	}

	/// <summary>
	/// エフェクトの生成
	/// </summary>
	public GameObject CreateEffect( cEffectInfo info )
	{
		if ( info == null ) return null;

		// Returns null until DownloadResources has run or when the id is unregistered.
		Object resource = FindObject( info.mEffectId );
		if ( resource == null ) return null;

		//オブジェクト生成
		GameObject effect = Instantiate( resource ) as GameObject ;

		//同期用クラスを添付
		cEffectSource effectSource = effect.AddComponent<cEffectSource>();
		// The info's zero or below (no limit) is a negative time to the source.
		effectSource.SetLimitedTime( info.mLimitedTime > 0 ? info.mLimitedTime : -1.0f );
		effectSource.SetTarget( info.mTargetObj );
		effectSource.SetOfsPos( info.mOffsetPos );
		effectSource.SetSyncRotate( info.mbSyncRotation );

		return effect;
	}


	//登録済みオブジェクトを返す
	public Object FindObject( int effectId )
	{
		// The first entry with a matching id wins.
		foreach( cResourceInfo info in mResources )
		{
			if ( info.mEffectId == effectId )
			{
				return info.mResourceObj;
			}
		}

		return null;
	}
}
