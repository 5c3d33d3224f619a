/*
 * Runs a screen fade or eye-catch transition for a scenario step and stays busy until it finishes.
 * Black and white fades go through cNguiUtl.StartFade and are waited on until the returned tween
 * disables itself. The eye type starts cScrEyeCatch and polls EndScene each frame.
 */
using UnityEngine;
using System.Collections;

public class cScnSeqFadeView : cScnSeq1View
{
	#region enum

	enum eFadeType
	{
		Black,
		White,
		Eye,
	}

	enum eFadeDir
	{
		In,
		Out
	}

	#endregion

	#region member

	private	bool			mbMoving	= false;

	private	eFadeType		mType;
	private	eFadeDir		mDir;

	#endregion


	public	cScnSeqFadeView()
		: base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqFade scnSeq)
	{
		base.SetInfo(scnSeq);
		// Type 0 is black, 1 is white and any other value is the eye catch. Dir 0 is in; any other
		// value is out.
		this.mType	= (scnSeq.Type == 0) ? eFadeType.Black : ((scnSeq.Type == 1) ? eFadeType.White : eFadeType.Eye);
		this.mDir	= (scnSeq.Dir  == 0) ? eFadeDir.In     : eFadeDir.Out;
	}

	protected	override	void	PlayProcess()
	{
		this.StartCoroutine(this.co_PlayProcess());
	}

	private	IEnumerator	co_PlayProcess()
	{
		this.mbMoving	= true;

		int		fadeType	= -1;
		if (this.mType == eFadeType.Black) {
			fadeType	= 0;
		}
		else if (this.mType == eFadeType.White) {
			fadeType	= 1;
		}

		UITweener	tween0	= null;
		if (fadeType > -1) {
			tween0				= cNguiUtl.StartFade(fadeType, (int)this.mDir, this.mDuration);
		}
		else {
			cScrEyeCatch.StartScene();
		}

		// The fixed wait comes first and the poll after it, so the step lasts at least mDuration
		// even if the transition ends early.
		yield return new WaitForSeconds(this.mDuration);

		if (tween0 != null) {
			while (tween0.enabled == true) {
				yield return null;
			}
		}
		else {
			while (cScrEyeCatch.EndScene(false) == false) {
				yield return null;
			}
		}
		this.mbMoving	= false;

	} // co_PlayProcess()

	void	FinishEvent()
	{
		this.mbMoving	= false;
	}
	
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}

	void	OnDestroy()
	{
	}

}
