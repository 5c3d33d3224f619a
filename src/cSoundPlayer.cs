/*
 * Manages the AudioSources of one sound category, each on its own child GameObject of
 * SoundController.Instance and keyed by file id in m_sources. Play reuses a stopped source, skips
 * or layers a sound that is already playing, and evicts a source when MaxVoices is reached. Stop,
 * DestroyAudioSource and co_FadeOut destroy the GameObject and drop the key. Volume is layered:
 * the user volume times VolumeRate, times DuckRate while ducking, is stored in m_volume and
 * written to every source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class cSoundPlayer
{
    #region properties
    /// <summary>
    /// unity負荷低減？用？
    /// </summary>
    Dictionary<int, AudioSource> m_sources;
    #endregion

    #region member variables

    bool m_ducking = false;
    int m_maxVoices = 1;
    bool m_skipSame = true;
    /// <summary>
    /// Set to -1 so that the first SetVolume call with any real level counts as a change.
    /// </summary>
    float m_userVolume = -1f;
    float m_volumeRate = 1f;
    float m_volume = 1f;
    float m_duckRate = 0.5f;
    
    #endregion

    public cSoundPlayer()
    {
        InitCache();
    }

    #region properties

    ///<summary>ログ表示用</summary>
    public string Name { get; set; }

    public int MaxVoices
    {
        get { return m_maxVoices; }
        set { m_maxVoices = value; }
    }

    public bool PlayMulti
    {
        get { return 1 < MaxVoices; }
    }

    public float UserVolume
    {
        get { return m_userVolume; }
    }

    public float DuckRate
    {
        get { return m_duckRate; }
        set { m_duckRate = value; }
    }

    public bool SkipSameSw
    {
        get { return m_skipSame; }
        set { m_skipSame = value; }
    }

    /// <summary>
    /// Setting this or DuckRate alone does not recompute m_volume; the new rate takes effect at the
    /// next SetVolume or SetDucking call that changes state.
    /// </summary>
    public float VolumeRate
    {
        get { return m_volumeRate; }
        set { m_volumeRate = value; }
    }

    #endregion

    #region method

    
    
    private void ResetVolume()
    {
        // Example: a user volume of 0.8, a rate of 1 and ducking at 0.5 give 0.8 × 1 × 0.5 = 0.4.
        m_volume = m_userVolume * m_volumeRate;

        if (m_ducking)
        {
            m_volume *= m_duckRate;
        }
    }

    private void AdjustVolume(float fVolume)
    {
		foreach( KeyValuePair<int, AudioSource> data in m_sources)
		{
				AudioSource ase = data.Value;
            	if( ase == null ) continue;
            	ase.volume = fVolume;
		}
    }

    public void SetVolume(float fVolume)
    {
        if (m_userVolume == fVolume)
        {
            return;
        }

        m_userVolume = fVolume;

        ResetVolume();
        AdjustVolume(m_volume);
    }

    public void SetDucking(bool bDuck)
    {
        if (m_ducking == bDuck)
        {
            return;
        }

        m_ducking = bDuck;

        ResetVolume();
        AdjustVolume(m_volume);
    }

    void InitCache()
    {
        if (null != m_sources)
        {
            ClearCache(true);
        }

		m_sources = new Dictionary<int, AudioSource>();
        m_sources.Clear();
    }

    public void DestroyAudioSource(bool bForced = false)
    {
        if (null == m_sources) return;

        // The keys are copied first so entries can be removed while looping.
        var keys = m_sources.Keys.ToArray();
        if (null == keys) return;

        int i,nCnt,nKey;
        AudioSource src0 = null;

        nCnt = keys.Length;
        for (i = 0; i < nCnt; i++)
        {
            nKey = keys[i];
            src0 = m_sources[nKey];

            if (null != src0)
            {
                if (bForced) src0.Stop();

                // Without bForced, only sources that have finished are destroyed; a forced call
                // stops and destroys all of them.
                if (bForced || !src0.isPlaying)
                {
                    m_sources.Remove(nKey);

                    src0.clip = null;
                    GameObject.Destroy(src0.gameObject);
                    src0 = null;
                }
            }
            else
            {
                // A null entry, such as a source whose GameObject was destroyed elsewhere, is
                // dropped and logged.
                m_sources.Remove(nKey);
                Debug.LogError("DestroyAudioSource : src0 = NULL : i = " + i.ToString() + " : nFileId = " + nKey.ToString());
            }
        }
        keys = null;
    }

    public void ClearCache(bool bForced = false)
    {
        DestroyAudioSource(bForced);
    }

    public bool isPlaying(int nFileId = 0)
    {
        if (null == m_sources) return false;

        if (0 == nFileId)
        {
			foreach( KeyValuePair<int, AudioSource> data in m_sources)
			{
			    if (data.Value != null && data.Value.isPlaying) return true;
			}
            return false;
        }
        else
        {
            if (!m_sources.ContainsKey(nFileId)) return false;

            AudioSource src0 = m_sources[nFileId];
            if (src0 == null) return false ;

            return src0.isPlaying;
        }
    }

    public void FadeOut(float duration)
    {
		// Each key gets its own fade coroutine, run on SoundController.Instance because this class
		// is not a MonoBehaviour.
		foreach( int key in m_sources.Keys.ToArray())
		{
		    FadeOut(key, duration);
		}
    }

	public void FadeOut(int fileId, float duration) {
		SoundController.Instance.StartCoroutine (co_FadeOut(fileId, duration));
	}

	public IEnumerator co_FadeOut(int fileId, float duration) {
		if (!m_sources.ContainsKey(fileId)) {
			yield break;
		}
		AudioSource audio = m_sources[fileId];
        if( audio == null )
        {
            m_sources.Remove( fileId );
            yield break;
        }
		float currentTime = 0.0f;
		float waitTime = 0.02f;
		float firstVol = audio.volume; 
		// Each step advances the fade clock by Time.fixedDeltaTime and then waits 0.02 s, lowering
		// the volume linearly from its starting level to 0. With a duration of 1 and a
		// fixedDeltaTime of 0.02, the fade takes 50 steps.
		while(duration > currentTime)
			{
				currentTime += Time.fixedDeltaTime;
				audio.volume= Mathf.Clamp01(firstVol * (duration-currentTime) / duration);
				yield return new WaitForSeconds(waitTime);
			}
		// After the fade, the source is stopped, removed from m_sources and its GameObject
		// destroyed, as in Stop.
		audio.Stop();
		audio.clip = null;
		m_sources.Remove( fileId );
		GameObject.Destroy( audio.gameObject );
		audio = null;
	}

    public void Stop(int nFileId = 0)
    {
        if (0 == nFileId)
        {
            // An id of 0 stops and destroys every source.
            DestroyAudioSource(true);
        }
        else
        {
            if (!m_sources.ContainsKey(nFileId)) return;

            AudioSource src0 = m_sources[nFileId];
			if (src0 == null) {
				m_sources.Remove(nFileId);
				return;
			}
            src0.Stop();
            src0.clip = null;

            m_sources.Remove(nFileId);

            GameObject.Destroy(src0.gameObject);
            src0 = null;
        }
    }
    public void SetVolume( int nFileId, float fVolume)
    {

        if ( !m_sources.ContainsKey( nFileId ) ) return;
        AudioSource src0 = m_sources[nFileId];
        // This per-source factor multiplies m_volume, but a later SetVolume or SetDucking writes
        // plain m_volume to every source and drops it.
        if (src0 != null) src0.volume = m_volume * fVolume;
    }


    public void SetPitch(int nFileId, float fPitch)
    {
        if ( !m_sources.ContainsKey( nFileId ) ) return;
        AudioSource src0 = m_sources[nFileId];
        if (src0 != null) src0.pitch = fPitch;
    }

    protected bool PlayClip(AudioClip clip0, int nFileId, bool bLoop)
    {
        GameObject gobj00;
        AudioSource src0;

        // Each clip gets a new GameObject named after the clip and parented to the controller, so
        // it is destroyed along with the controller's object.
        gobj00 = new GameObject(clip0.name);
        gobj00.transform.parent = SoundController.Instance.gameObject.transform;

        src0 = gobj00.AddComponent<AudioSource>();
		src0.clip = clip0;
		src0.loop = bLoop;
		src0.volume = m_volume;
        src0.Play();

		m_sources.Add(nFileId, src0);

        return true;
    }

    bool Play(AudioSource src0)
    {
        if (null != src0)
        {
            src0.volume = m_volume;
            src0.Play();
        }

        return true;
    }

    public bool Play(AudioClip clip0, int nFileId, bool bLoop = false, bool bForcePlay = true)
    {
        Log("Play:" + nFileId);
        if (null == clip0) return false;
        // With an id of 0, the id is parsed from the second underscore-separated part of the clip
        // name; for example, a clip named se_12_a gives 12.
        if (0 == nFileId)
        {
            string[] Str = clip0.name.Split('_');
            nFileId = int.Parse(Str[1]);
        }

        if (0 == nFileId) return false;

        // With SkipSameSw set, a sound already playing under this id is left alone and reported as
        // played.
        if (SkipSameSw && isPlaying(nFileId)) return true;

        // Reached only when SkipSameSw is false: with MaxVoices above 1, the clip is layered under
        // a new key, the id plus a random number from 10000 to 99998.
        if (PlayMulti && isPlaying(nFileId))
        {
            Play(clip0 , nFileId + Random.Range(10000, 99999), bLoop, bForcePlay);
            return true;
        }

		// A source kept under this id but no longer playing is replayed at the current m_volume.
		if (m_sources.ContainsKey(nFileId)) return Play(m_sources[nFileId]);
		
		// At the limit, the call fails without bForcePlay; otherwise the first key in dictionary
		// enumeration order is stopped to make room.
		if (m_sources.Count >= MaxVoices)
        {
            if (!bForcePlay) return false;

			int nFirst = m_sources.Keys.First();
            Log("Stop by MaxVoices: stop " + nFirst);
            Stop(nFirst);
        }
		
		return PlayClip(clip0, nFileId, bLoop);
    }

    public void Pause(bool bPause)
    {
		foreach( KeyValuePair<int, AudioSource> data in m_sources)
		{
		    if (data.Value != null){
			    if (bPause)
			        data.Value.Pause();
			    else
			        data.Value.UnPause();
			}
		}
    }

    void Log(string str1)
    {
    }

    #endregion
}
