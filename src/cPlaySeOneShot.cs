/*
 * Plays a one-shot sound effect with the given volume and pitch each time the object is enabled,
 * unless there is no controller or it is not Playable.
 */
using UnityEngine;

public class cPlaySeOneShot : MonoBehaviour
{
	public SoundController.SfxSituation mSituation;
	public int mId;
	public float mVolume = 1.0f;
	public float mPitch = 1.0f;

	void OnEnable()
	{
		var sc = SoundController.Instance;
		if( sc == null || false == sc.Playable ) return;
		sc.PlaySfx( mSituation, mId, false );
		sc.SetVolumeSFX(mSituation, mVolume, mId);
		sc.SetPitchSFX(mSituation, mPitch, mId);
	}
}
