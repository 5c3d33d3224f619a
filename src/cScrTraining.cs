/*
 * During the boot phase, holds the wait listener until a training list request reports either
 * success or a return to title. co_MissionListRequest creates a temporary host object for the
 * request, and the request's callbacks set the shared finished and error flags. co_MissionList
 * clears both flags and then checks once per frame until finished is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB;

public class cScrTraining : cParentScene {
	private bool	mbDownloadFinished;
	private bool	mbDownloadError;

	private void DownloadFinishedMissionList ()
	{
		mbDownloadFinished	= true;
		mbDownloadError		= false;
	}
	
	private void DownloadErrorMissionList ()
	{
		mbDownloadFinished	= true;
		mbDownloadError		= true;
	}

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		StartCoroutine(DownloadData(listener));
	}

	// 終わりを待つ
	public IEnumerator DownloadData(IWaitListener listener){
		listener.Enter(this);
		yield return StartCoroutine(co_MissionList());
		listener.Exit(this);
	}

	// call the mission list
	private IEnumerator co_MissionList()
	{
		// The flags are cleared before the request starts, so a result from an earlier run cannot
		// end the wait early.
		mbDownloadFinished		= false;
		mbDownloadError			= false;
		
		//new download
		StartCoroutine(co_MissionListRequest());
		
		// If neither callback ever fires, this loop does not end and the listener is never exited.
		while(!mbDownloadFinished)
		{
			yield return null;
		}
		
	}

	
	//mission list取得
	IEnumerator co_MissionListRequest()
	{
		GameObject obj							= new GameObject("cTrainingListRequest");
		cTrainingListRequest TrainingListRequest	= cGameObjectUtl.AddComponentOnce<cTrainingListRequest>(obj);
		
		TrainingListRequest.SucceededCallback	= this.DownloadFinishedMissionList;
		// The title-back path also sets finished, so the boot wait ends on error as well.
		TrainingListRequest.TitleBackCallback	= this.DownloadErrorMissionList;
		TrainingListRequest.DestroyCallback	= delegate() { Destroy(obj); };
		
		TrainingListRequest.AttachComponent();
		TrainingListRequest.ReqStart();
		yield return null;
	}
}
