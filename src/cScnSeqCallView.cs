/*
 * Plays another scenario, loaded by id, as one step of this one. It builds a nested
 * cScenarioPlayer that shares the dictionary list and camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zScn;

public class cScnSeqCallView : cScnSeq1View 
{
	private bool mbMoving;
	private cScenarioPlayer mScenarioPlayer;

	public void SetInfo(oScnSeqCall scnSeq, List<Dictionary<int, GameObject>> objDictList, cStagingBaseCamera stagingCamera)
	{
		SetInfo(scnSeq);
		
		oScnSequences scenario = cScenarioMan.LoadScenario(scnSeq.Id);
		
		mScenarioPlayer = gameObject.AddComponent<cScenarioPlayer>();
		// No effect dictionary is passed, so the nested effect views get null.
		mScenarioPlayer.SetInfo(scenario, objDictList, stagingCamera);
	}
	
	protected override void PlayProcess()
	{
		StartCoroutine(co_PlayProcess());
	}
	
	private IEnumerator co_PlayProcess()
	{
		mbMoving = true;
		
		mScenarioPlayer.Play();
		
		// Polled once per frame; a nested player with no views ends at once.
		while(mScenarioPlayer.IsPlaying()) {
			yield return null;
		}
		
		// PlayEnd comes before Destroy, so the nested views' holder object is removed as well.
		mScenarioPlayer.PlayEnd();
		
		Destroy(mScenarioPlayer);
		mScenarioPlayer = null;
		
		mbMoving = false;
		
		yield return null;
	}
	
	protected override bool IsPlayProcess()
	{
		// mbMoving keeps this view counted as playing until the nested scenario has finished.
		return base.IsPlayProcess() || mbMoving;
	}
}
