/*
 * A base view that keeps an entry's T and D for its subclasses.
 */
using UnityEngine;
using zScn;

/// <summary>
/// Subclasses read mDuration, for example as the head-move time in the eye-switch view.
/// </summary>
public class cScnSeq1View : cScnSeqViewBase
{
	protected float mDuration;
	
	public void SetInfo(oScnSeq1 scnSeq)
	{
		SetInfo(scnSeq.T);
		mDuration = scnSeq.D;
	}
}
