/*
 * Plays a one-shot sound effect when the object is enabled: immediately when mDelay is 0 or less,
 * otherwise after mDelay seconds.
 */
using UnityEngine;
using System.Collections;

public class cPlaySeOneShotDelay : MonoBehaviour
{
	public SoundController.SfxSituation mSituation;
	public int mId;
	public float mDelay;
	public float mVolume = 1.0f;
	public float mPitch = 1.0f;

	void OnEnable()
	{
		if( 0 >= mDelay )
		{
			play();
		}
		else
		{
			StartCoroutine( playDelay() );
		}
	}

	IEnumerator playDelay()
	{
		yield return new WaitForSeconds( mDelay );
		play();
	}

	void play()
	{
		var sc = SoundController.Instance;
		// Checked at play time, so after a delay the controller's state at that moment decides
		// whether the sound plays.
		if( sc == null || false == sc.Playable ) return;
		sc.PlaySfx( mSituation, mId, false );
		sc.SetVolumeSFX(mSituation, mVolume, mId);
		sc.SetPitchSFX(mSituation, mPitch, mId);
	}
}
