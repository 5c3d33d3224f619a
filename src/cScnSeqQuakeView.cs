/*
 * Shakes the staging camera object with the step's width and duration. The play coroutine waits on
 * cCameraUtl.co_Shake and keeps mbMoving true meanwhile, so IsPlayProcess reports the step as
 * running until the shake ends.
 */
using UnityEngine;
using System.Collections;

public class cScnSeqQuakeView : cScnSeq1View
{
	#region member

	private	bool			mbMoving	= false;
	private	int				mWidth		= 0;
	private	GameObject		mCameraObj	= null;

	#endregion

	public	cScnSeqQuakeView()
		:	base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqQuake scnSeq, cStagingBaseCamera stagingCamera)
	{
		SetInfo(scnSeq);
		this.mWidth		= scnSeq.Width;
		this.mCameraObj	= stagingCamera.CameraObj;
	}

	protected	override	void	PlayProcess()
	{
		this.StartCoroutine(this.co_PlayProcess());
	}

	private	IEnumerator	co_PlayProcess()
	{
		this.mbMoving	= true;

		yield return this.StartCoroutine(cCameraUtl.co_Shake(this.mCameraObj, this.mWidth, this.mDuration));

		this.mbMoving	= false;
		yield return null;
	}
	
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}
}
