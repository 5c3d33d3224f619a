/*
 * Asset that pairs each voice AudioClip with an integer id in the public m_voices array, which
 * starts as an empty array rather than null.
 */
using UnityEngine;
using System;

/// <summary>
/// 音声サンプル集(クリップとIDの組)
/// </summary>
[Serializable]
public class oVoiceSamples : ScriptableObject
{
    /// <summary>
    /// サンプル1件
    /// </summary>
    [Serializable]
    public class Sample
    {
        [SerializeField] private int m_id;
        [SerializeField] private AudioClip m_clip;

        public int Id
        {
            get { return m_id; }
        }

        public AudioClip Clip
        {
            get { return m_clip; }
        }
    }

    public Sample[] m_voices = new Sample[0];
}
