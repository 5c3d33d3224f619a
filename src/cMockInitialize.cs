using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cMockInitialize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine( initDelay() );
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator initDelay()
	{
		// Waits 0.1 seconds before starting the sound download, so the download does not begin in
		// the same frame as Start.
		yield return new WaitForSeconds( 0.1f );
		
		SoundController.Instance.StartCoroutine( SoundController.Instance.DownloadResourse( false, false ) );
	}
}
