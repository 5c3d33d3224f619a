/*
 * Plays a jingle each time the object is enabled, then sets its volume and pitch;
 * SoundController.Instance must already exist because it is not checked.
 */
using UnityEngine;

public class cPlayJingleOneShot : MonoBehaviour {
	public SoundController.JingleSituation mSituation;
	public int mId;
	public float mVolume = 1.0f;
	public float mPitch = 1.0f;
	void OnEnable() {
		var sc = SoundController.Instance;
		sc.PlayJingle(mSituation, mId);
		sc.SetVolumeJingle(mSituation, mVolume, mId);
		sc.SetPitchJingle (mSituation, mPitch, mId);
	}
}
