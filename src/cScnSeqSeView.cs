/*
 * Plays a sound effect by id through SoundController when the step plays, looping when the step's
 * Loop value is nonzero.
 */
using UnityEngine;

public class cScnSeqSeView : cScnSeq1View
{
	#region member

	private	int				mSeId;
	private	bool			mbLoop;

	#endregion

	public	cScnSeqSeView()
		: base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqSe scnSeq)
	{
		base.SetInfo(scnSeq);
		this.mSeId	= scnSeq.Id;
		this.mbLoop	= (scnSeq.Loop == 0) ? false : true;
	}

	protected	override	void	PlayProcess()
	{
		SoundController.Instance.PlaySe(this.mSeId, this.mbLoop);
	}
}
