/*
 * Holds the scenario at this step for its duration. The coroutine keeps mbMoving true for
 * mDuration seconds, so IsPlayProcess reports the step as still running.
 */
using UnityEngine;
using System.Collections;

public class cScnSeqEndView : cScnSeq1View
{
	#region member

	private	bool		mbMoving	= false;

	#endregion

	public	cScnSeqEndView()
		:	base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqEnd scnSeq)
	{
		base.SetInfo(scnSeq);
	}

	protected	override	void	PlayProcess()
	{
		StartCoroutine(co_PlayProcess());
	}

	private	IEnumerator	co_PlayProcess()
	{
		this.mbMoving	= true;

		yield return new WaitForSeconds(mDuration);

		this.mbMoving	= false;
		yield return null;
	}
	
	protected	override	bool	IsPlayProcess()
	{
		return base.IsPlayProcess() || this.mbMoving;
	}
}
