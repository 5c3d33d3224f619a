/*
 * Holds a BGM id and loop flag, and starts that BGM when played.
 */
using UnityEngine;
using zScn;

public class cScnSeqBgmView : cScnSeq1View
{
	private int mBgmId;
	private bool mbLoop;
	
	public void SetInfo(oScnSeqBgm scnSeq)
	{
		base.SetInfo(scnSeq);
		
		mBgmId = scnSeq.Id;
		// Any nonzero Loop value turns looping on.
		mbLoop = scnSeq.Loop != 0;
	}
	
	protected override void PlayProcess()
	{
		SoundController.Instance.PlayBgm(mBgmId, mbLoop);
	}
}
