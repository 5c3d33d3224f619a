/*
 * Plays a looping sound effect while the object is enabled and stops it on disable. Playing is
 * skipped when there is no controller or it is not Playable, but the stop is sent regardless of
 * Playable.
 */
using UnityEngine;

public class cPlaySeLoop : MonoBehaviour
{
	public SoundController.SfxSituation mSituation;
	public int mId;
	public float mVolume = 1.0f;
	public float mPitch = 1.0f;

	void OnEnable()
	{
		var sc = SoundController.Instance;
		if( sc == null || false == sc.Playable ) return;
		sc.PlaySfx( mSituation, mId, true );
		sc.SetVolumeSFX(mSituation, mVolume, mId);
		sc.SetPitchSFX(mSituation, mPitch, mId);
	}
	
	void OnDisable()
	{
		var sc = SoundController.Instance;
		if( sc == null ) return;
		sc.StopSFX( mSituation, mId );
	}
}
