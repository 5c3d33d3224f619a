/*
 * Waits delay seconds after start, then sets targetObj active or inactive according to isActive;
 * without a target nothing is scheduled.
 */
using UnityEngine;
using System.Collections;

public class cSwitchActiveDelay : MonoBehaviour {

	public GameObject targetObj;
	public float delay = 0;
	public bool isActive = false;
	// Use this for initialization
	void Start () {
		if( targetObj == null )
		{
			return;	
		}
		StartCoroutine( play() );
	}
	
	IEnumerator play()
	{
		yield return new WaitForSeconds( delay );
		targetObj.gameObject.SetActive( isActive );
	}
}
