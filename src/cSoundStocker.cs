/*
 * Caches AudioClips by integer file id for one sound bundle and counts references to itself. Clips
 * arrive either all at once, from a prefab's cSoundContainer or an oVoiceSamples asset, or on
 * demand. LoadClip(int) returns a cached clip, or looks up the path in oFileInfo, loads it through
 * FactoryAssetFromAssetBundle using BundleName, and stores it via Add. With CacheSw off, Add keeps
 * only the newest clip. RemoveAllClips empties the map unless RemoveSw is off and the call is not
 * forced.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class cSoundStocker
{
	private int m_bundleId;
	private string m_strBundle = string.Empty;
	private oFileInfo m_files;
	
	private bool	m_caching = true;
	private bool	m_removable = true;
	/// <summary>
	/// Starts at 1 for the creator. RefUp and RefDown adjust it without any bounds check.
	/// </summary>
	private int	m_nRefCount = 1;

	//ボイス再生IDからクリップIDの取得用のIDを保存するため
	private int	m_nVoiceId;

	//int: m_nFileId
	//AudioClip: m_clip
	private Dictionary<int,AudioClip> m_clips;
	
	public cSoundStocker()
	{
		InitCache();
	}
	
	/// <summary>
	/// BundleName is not set here, and on-demand loads use whatever it holds.
	/// </summary>
	public cSoundStocker(oFileInfo files0, int nBundleId = 0)
	{
		m_bundleId = nBundleId;
		
		//※bundle名とfiles内のプレフィックのチェックはしない
		m_files = files0;
		
		InitCache();
	}
	
	public cSoundStocker(GameObject prefab0, bool bCache=true, bool bRemove=true)
	{
		InitCache();

		AudioClip clip = null;
		oFileInfo1 file = null;

		oFileInfo files = ScriptableObject.CreateInstance<oFileInfo>();
		cSoundContainer con = prefab0.GetComponent<cSoundContainer>();

		int cnt_type = con.m_AudioClips.Length;
		for(int i=0; i<cnt_type; ++i){
			clip = con.m_AudioClips[i];		

			string name = clip.name;

			string[] arr = name.Split('_');

			// The id is the second underscore-separated part of the clip name, so "se_12" gives
			// 12. A name without a second numeric part throws.
			int id = int.Parse(arr[1]);

			file = new oFileInfo1(id, name);
			files.Add(file);

			// On a duplicate id the first clip is kept, but every name is still added to the file
			// list.
			if(!m_clips.ContainsKey(id))
				m_clips.Add(id, clip);
		}
		
		m_files = files;
		
		CacheSw = bCache;
		RemoveSw = bRemove;
	}
	
	public cSoundStocker(oVoiceSamples data0, bool bCache=true, bool bRemove=true)
	{	
		InitCache();
		
		AudioClip clip = null;
		oFileInfo1 file = null;
	
		//ファイル名情報用のクラス
		oFileInfo files = ScriptableObject.CreateInstance<oFileInfo>();

		int cnt_type = data0.m_voices.Length;
		for(int i=0; i<cnt_type; ++i){

			//プレハブからクリップを取得
			clip = data0.m_voices[i].Clip;
			
			string name = clip.name;

			//クリップのid取得
			int id = data0.m_voices[i].Id;

			//ファイル情報部に情報を追加
			file = new oFileInfo1(id, clip.name);
			files.Add(file);

			if(!m_clips.ContainsKey(id))
				m_clips.Add(id, clip);
		}
		
		//独自のファイル情報のオブジェクトをセットする
		m_files = files;
		
		//キャッシュを利用するか、Cleanですべてのキャッシュをクリアする。
		CacheSw = bCache;

		RemoveSw = bRemove;
	}

	public bool CacheSw
	{
		get { return m_caching; }
		set { m_caching = value; }
	}
	
	public bool RemoveSw
	{
		get { return m_removable; }
		set { m_removable = value; }
	}
	
	public int RefCount
	{
		get { return m_nRefCount; }
	}

	public int VoiceId
	{
		get { return m_nVoiceId; }
		set { m_nVoiceId = value; }
	}

	public int BundleId
	{
		get { return m_bundleId; }
		set { m_bundleId = value; }
	}
	
	public string BundleName
	{
		get { return m_strBundle; }
		set { m_strBundle = value; }
	}

	public void RefUp()
	{
		m_nRefCount++;
	}

	//デクリメントして、０になったらdestroyされるため、
	//破棄しないアセットを使う場合は参照解放してはならない
	public int RefDown()
	{
		m_nRefCount--;
		return m_nRefCount;
	}

	public bool hasData(int nFileId)
	{
		if(m_clips == null) return false;

		return m_clips.ContainsKey(nFileId);
	}
	
	public AudioClip Get(int nFileId)
	{
		if(!hasData(nFileId))
			return null;

		return m_clips[nFileId];
	}
	
	//Cacheの初期化.By only constructor
	private void InitCache()
	{
		// The reset is forced, so RemoveSw cannot block it. m_clips is null on the first call.
		if(m_clips != null)
		{
			RemoveAllClips(true);
		}

		m_clips = new Dictionary<int,AudioClip>();
		m_clips.Clear();
	}

	//パックファイルから読み込んだデータを格納する
	void Add(int nFileId, AudioClip clip0)
	{
		//キャッシュを使用しているかどうか
		if(CacheSw == false)
		{
			//キャッシュを使用しない場合
			
			//同じファイルであれば入れ替えない
			if(m_clips.ContainsKey(nFileId))
				return;

			//もとからキャッシュorデータが１種類でもあれば、破棄する
			RemoveAllClips(true);
			
			//キャッシュを使わないので、前に入っていた情報をリムーブして入れ替える.
			m_clips.Add(nFileId,clip0);
		}
		else
		{
			//キャッシュを使用する場合
			if(m_clips.ContainsKey(nFileId))
				return;
			
			//クリップのセット
			m_clips.Add(nFileId,clip0);
		}
	}
	
	public void ClearCache(bool bForced=false)
	{
		RemoveAllClips(bForced);
	}
	
	/// <summary>
	/// [PP]ClipをLoadする。
	/// </summary>
	/// <returns>Load後のSoundClip</returns>
	/// <param name="strPath">str path.</param>
	AudioClip LoadClip(string strPath, int nFileId = 0)
	{
		if(strPath == null) {
			Debug.LogError("LoadClip()error:strPath is null! nFileId:{0}",nFileId);
			return null;
		}

		AudioClip clip = null;
		// A path of "sound/se_12.ogg" gives fileName "se_12.ogg" and pref "se_12", which is the
		// asset name loaded from the bundle.
		string[] arr = strPath.Split('/');
		string fileName = arr[arr.Length-1];
		string[] arr2 = fileName.Split('.');

		string pref = arr2[0];

		string bundleName = this.BundleName;
		FactoryAssetFromAssetBundle<AudioClip> factor = new FactoryAssetFromAssetBundle<AudioClip> ();

		clip = (AudioClip)factor.load(bundleName, pref);

		// An id of 0 means the id is derived from the asset name, giving 12 in the example above.
		if(nFileId == 0) {
			string[] arr3 = pref.Split('_');
			nFileId = int.Parse(arr3[1]);
		}
		
		if(clip != null)
		{
			// Only a clip that actually loaded is cached. A failure logs and returns null.
			Add(nFileId, clip);
		}
		else
		{
			//失敗時
			Debug.LogError("LoadClip()error:"+strPath+":"+nFileId);
		}

		return clip;
	}

	/// <summary>
	/// A cache hit returns at once. Otherwise the path is looked up in m_files, so on a miss this
	/// needs the file info set.
	/// </summary>
	public AudioClip LoadClip(int nFileId)
	{
		//キャッシュにデータがあれば、それを返し、パス取得、ロードの手間を削減する
		AudioClip clip = Get(nFileId);
		if(clip != null)
			return clip;

		//fileNameマップを検索して情報を取得する
		string strPath = m_files.SearchById(nFileId);

		return LoadClip(strPath, nFileId);

	}

	//Clipを取得し、ない場合は読み込む
	public void Preload(int nFileId)
	{
		if(m_clips.ContainsKey(nFileId))
			return;
		LoadClip(nFileId);
	}

	//すべてのキャッシュデータを削除する
	public void RemoveAllClips(bool bForced=false)
	{
		// ClearCache() with its default argument does nothing while RemoveSw is off; pass true to
		// clear anyway.
		if(!bForced && !RemoveSw)
			return;


		if(m_clips == null)
			return;

		int[] keys = m_clips.Keys.ToArray();
		
		int cnt = keys.Length;
		int k;
		AudioClip clip = null;

		for(int i=0; i < cnt; i++)
		{
			k = keys[i];
			clip = m_clips[k];

			// Entries holding a null clip are skipped here, but the Clear below removes them as
			// well.
			if(clip == null)
				continue;

			m_clips.Remove(k);
			clip = null;
		}

		m_clips.Clear();
	}

	/// <summary>
	/// Loads the voice bundle's file info and uses nVoiceId as both the bundle id and VoiceId.
	/// </summary>
	public static cSoundStocker CreateVoice(int nVoiceId){
		string bundle = "voice";
		
		oFileInfo fi = oFileInfo.Load(bundle, nVoiceId);
		
		cSoundStocker cs = new cSoundStocker(fi, nVoiceId);
		cs.VoiceId = nVoiceId;
		
		return cs;
	}

	//Log
	void Log(string str1)
	{
		Debug.LogWarning("["+m_strBundle+"] "+str1);
	}
}
