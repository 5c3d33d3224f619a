/*
 * Holds an array of AudioClips on a GameObject and, on destroy, clears each slot and then drops
 * the array itself.
 */
using UnityEngine;

public class cSoundContainer : MonoBehaviour
{
	public AudioClip[]	m_AudioClips;

	void Start( )
	{
	}

	// Update is called once per frame
	void Update( )
	{
	}

	void OnDestroy()
	{
		if( m_AudioClips != null )
		{
			for( int ii = 0; ii < m_AudioClips.Length; ii++ )
			{
				m_AudioClips[ii] = null;
			}
		}
		m_AudioClips = null;
	}
}
