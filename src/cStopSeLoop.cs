/*
 * When the object is enabled, stops the sound effect given by mSituation and mId on the shared
 * SoundController, either at once or after delay seconds through a coroutine.
 */
using System.Collections;

using UnityEngine;

public class cStopSeLoop : MonoBehaviour
{
	public SoundController.SfxSituation mSituation;
	public int mId;
	public float delay=0f;

	void OnEnable () {
	
		var controller = SoundController.Instance;
		if(controller == null || !controller.Playable)
			return;

		if(delay <=0){
			controller.StopSFX(mSituation, mId);
		}
		else{
			StartCoroutine(stopSeLoop());
		}
	}
	
	IEnumerator stopSeLoop()
	{
		yield return new WaitForSeconds(delay);
		
		var controller = SoundController.Instance;
		controller.StopSFX(mSituation, mId);

	}
}
