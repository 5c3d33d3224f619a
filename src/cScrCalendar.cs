/*
 * Scene script for the "Calendar" scene, built on cMonthScheduleInfoView. On scene start it fills
 * the month schedule and forces the UI camera on, saving the earlier camera state so scene ending
 * can restore it. DownloadData is a coroutine that holds the wait listener open while it requests
 * mission data, then category round data and course data for one fixed id, polling flags that the
 * success and error callbacks set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class cScrCalendar : cMonthScheduleInfoView
{
	private bool mbEnableCamera = false;
	private bool mbDownloadFinishedCategoryRound = false;
	private bool mbDownloadErrorMissionData = false;

	// --------------------------------------------------
	//
	// MonoBehaviour
	//
	// --------------------------------------------------

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		SetMonthScheduleInfo();

		// Saved before enabling so that ListenSceneEndingWaitMessage can put the camera back as it
		// was.
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		// Restores the saved state; if the start message never ran, this uses the default false.
		cNguiUtl.EnableUICamera(mbEnableCamera);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	// --------------------------------------------------
	//
	// event
	//
	// --------------------------------------------------

	public IEnumerator DownloadData(IWaitListener listener)
	{
		// Enter and Exit bracket the whole download, and the error path also reaches Exit.
		listener.Enter(this);

		mbDownloadFinishedCategoryRound = false;
		mbDownloadErrorMissionData = false;
		cScrMissionGroupSelect.MissionListRequest(this, eMissionKind.Normal, DownloadFinishedCategoryRound, ErrorDownloadCategoryRound);
		// Both callbacks set this flag, so the loop ends on success or on error, yielding one
		// frame per check.
		while (mbDownloadFinishedCategoryRound == false)
		{
			yield return null;
		}

		// A failed mission list request skips the category round request and course loading.
		if (mbDownloadErrorMissionData == false)
		{
			cMenuDoll menu_doll = cMenuDollManager.GetManager().GetMainDoll();

			// Reset before reuse because the same two callbacks serve this second request.
			mbDownloadFinishedCategoryRound = false;
			mbDownloadErrorMissionData = false;
			cScrMissionSelect.CategoryRoundDataRequest(this, eMissionKind.Normal, "RNK00100", DownloadFinishedCategoryRound, ErrorDownloadCategoryRound);
			while (mbDownloadFinishedCategoryRound == false)
			{
				yield return null;
			}

			// Cleared before LoadCourseData starts so the loop below waits until the flag becomes
			// true again.
			cScrMissionSelect.CourseIconFlag = false;
			StartCoroutine(cScrMissionSelect.LoadCourseData(eMissionKind.Normal, "RNK00100"));

			while (cScrMissionSelect.CourseIconFlag == false)
			{
				yield return null;
			}
		}

		listener.Exit(this);
	}

	private void CloseWindow()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "Calendar", false);
	}

	private void DownloadFinishedCategoryRound()
	{
		mbDownloadFinishedCategoryRound = true;
		mbDownloadErrorMissionData = false;
	}

	private void ErrorDownloadCategoryRound()
	{
		// Marks the request as finished too, so the waiting loop in DownloadData can exit.
		mbDownloadFinishedCategoryRound = true;
		mbDownloadErrorMissionData = true;
	}
}
