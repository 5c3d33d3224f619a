/*
 * Counts a UILabel's number from initValule to targetValue over animateSecond seconds after the
 * delay, writing the formatted value every frame and then the exact target at the end. isPlay
 * stops Play from starting a second count while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cLabelRollUp : MonoBehaviour {

	public UILabel targetLabel;
  	public int initValule;
	public int targetValue;
	public float animateSecond = 1;
	public float delay;
	public string format = string.Empty;
 
	private float playTime = 0;
	private bool isPlay = false;
	// Use this for initialization
	void Start () {
		if( targetLabel == null )
		{
			return;	
		}
		isPlay = false;
		playTime = 0;
		StartCoroutine( play() );
	}
	
	IEnumerator play()
	{
		yield return new WaitForSeconds( delay );
		
		// Reset after the wait, so timing starts only once the delay has passed.
		playTime = 0;
		int nowValue = 0;
		string setText = string.Empty;
		isPlay = true;
		
		while( playTime < animateSecond )
		{
			// The cast truncates: counting 0 to 100 over 1 s shows 50 at 0.5 s.
			nowValue = (int)Mathf.Lerp( initValule, targetValue, playTime / animateSecond );
		
			setText = nowValue.ToString( format );
			targetLabel.text = setText;
				
			playTime += Time.deltaTime;
			yield return null;	
		}
		
		nowValue = targetValue;
		setText = nowValue.ToString( format );
		targetLabel.text = setText;
		
		isPlay = false;
	}
	
	
	public void Play()
	{
		if( !isPlay )
		{
			StartCoroutine( play() );
		}
	}
	
	public void Stop()
	{
		// The loop ends at its next check, and the code after it then writes the target value.
		playTime = animateSecond;
		isPlay = false;
	}
}
