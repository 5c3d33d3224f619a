/*
 * Starts a jingle by id through SoundController when the step plays, looping when the step's Loop
 * value is nonzero.
 */
using UnityEngine;

public class cScnSeqJingleView : cScnSeq1View
{
	#region member

	private	int				mJingleId;
	private	bool			mbLoop;

	#endregion

	public	cScnSeqJingleView()
		: base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqJingle scnSeq)
	{
		base.SetInfo(scnSeq);
		this.mJingleId	= scnSeq.Id;
		this.mbLoop	= (scnSeq.Loop == 0) ? false : true;
	}

	protected	override	void	PlayProcess()
	{
		SoundController.Instance.PlayJingle(this.mJingleId, this.mbLoop);
	}
}
