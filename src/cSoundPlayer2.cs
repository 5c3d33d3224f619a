/*
 * Manages the AudioSources of one sound category like cSoundPlayer, but keeps them in a list and
 * gives each caller the AudioSource itself as the handle instead of a file id. Play always creates
 * a new child GameObject of SoundController.Instance, removing the oldest source when MaxVoices is
 * reached. Stop and Remove destroy a source's GameObject. Volume is layered the same way through
 * ResetVolume and AdjustVolume: the user volume times VolumeRate, times DuckRate while ducking.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class cSoundPlayer2
{
    #region properties

    /// <summary>
    /// unity負荷低減？用？
    /// </summary>
    List<AudioSource> m_sources;

    #endregion

    #region member variables

    bool m_ducking = false;
    int m_maxVoices = 1;
    bool m_skipSame = true;
    /// <summary>
    /// Set to -1 so that the first SetVolume call always applies.
    /// </summary>
    float m_userVolume = -1f;
    float m_volumeRate = 1f;
    float m_volume = 1f;
    float m_duckRate = 0.5f;

    #endregion

    public cSoundPlayer2()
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

    public float VolumeRate
    {
        get { return m_volumeRate; }
        set { m_volumeRate = value; }
    }

    #endregion

    #region method

    private void ResetVolume()
    {
        m_volume = m_userVolume * m_volumeRate;

        if (m_ducking)
        {
            m_volume *= m_duckRate;
        }
    }

    private void AdjustVolume(float fVolume)
    {
        foreach (AudioSource ase in m_sources)
        {
            if (ase == null) continue;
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

        m_sources = new List<AudioSource>();
        m_sources.Clear();
    }

    public void DestroyAudioSource(bool bForced = false)
    {
        if (null == m_sources) { return; }

        int i, nCnt;
        // Works on a copy: destroyed slots are set to null, then m_sources is rebuilt from the
        // surviving sources in their old order.
        AudioSource[] sources = m_sources.ToArray();
        AudioSource source = null;

        nCnt = sources.Length;

        for (i = 0; i < nCnt; i++)
        {
            source = sources[i];

            // Without bForced, playing sources are kept and only finished ones are destroyed; with
            // it, each source is stopped first, so all are destroyed.
            if (!bForced && source.isPlaying) continue;
            if ( bForced && source.isPlaying) source.Stop();

            if ( bForced || !source.isPlaying)
            {
                Debug.Log("Destroy:" + source.clip.name);

                source.clip = null;
                GameObject.Destroy(source.gameObject);
                source = null;
            }

            sources[i] = source;
        }

        m_sources.Clear();

        for (i = 0; i < nCnt; i++)
        {
            if (sources[i] == null) continue;
            m_sources.Add(sources[i]);
        }

        sources = null;
    }

    public void ClearCache(bool bForced = false)
    {
        DestroyAudioSource(bForced);
    }

    public bool isPlaying(AudioSource src0 = null)
    {
        if (null == m_sources) return false;

        // With no source given, returns true if any tracked source is playing.
        if (null == src0)
        {
            foreach (AudioSource ase in m_sources)
            {
                if (ase.isPlaying) return true;
            }

            return false;
        }

        // A source not tracked here counts as not playing, even if it is.
        if (m_sources.Contains(src0))
        {
            return src0.isPlaying;
        }

        return false;
    }

    /// <summary>
    /// Matches by clip reference and is true only for a source of that clip that is playing.
    /// </summary>
    private bool isPlaying(AudioClip clip0)
    {
        foreach (AudioSource ase in m_sources)
        {
            if (ase == null) continue;
            if (ase.clip == clip0 && ase.isPlaying) return true;
        }

        return false;

    }

    private AudioSource SeachAudioSourceByClip(AudioClip clip0)
    {
        foreach (AudioSource ase in m_sources)
        {
            if (ase == null) continue;
            if (ase.clip == clip0) return ase;
        }

        return null;
    }

    public void Stop(AudioSource src0 = null )
    {
        // Passing no source stops and destroys every tracked one.
        if (null == src0)
        {
            DestroyAudioSource(true);
        }
        else
        {
            Remove(src0);
        }
    }

    private void Remove(AudioSource src0)
    {
        // Untracked sources are ignored, so removing an already removed handle does nothing.
        if (!m_sources.Contains(src0)) return;
        
		m_sources.Remove(src0);
        
		src0.clip = null;
        
		GameObject.Destroy(src0.gameObject);
        src0 = null;
    }

    public AudioSource Play(AudioClip clip0)
    {
        AudioSource cache = null;

        if (null == clip0) { return null; }

        // The list grows only by Add, so index 0 is the oldest source still tracked; it is
        // destroyed to make room, even if it is playing.
        if (m_sources.Count >= MaxVoices)
        {
            Remove(m_sources[0]);
        }

		GameObject gobj00 = new GameObject(clip0.name);
		gobj00.transform.parent = SoundController.Instance.transform;

		cache = gobj00.AddComponent<AudioSource>();
		// Loop is left at the AudioSource default of false, so the clip plays once at the combined
		// m_volume.
		cache.clip = clip0;

        cache.volume = m_volume;

        cache.Play();
        m_sources.Add(cache);

        // Callers keep this reference to stop or query the sound later.
        return cache;
    }

    public void Pause(bool bPause)
    {
        foreach (AudioSource aso in m_sources)
        {
            if (bPause)
                aso.Pause();
            else
                aso.UnPause();
        }
    }

    #endregion
}
