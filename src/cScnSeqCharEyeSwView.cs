/*
 * Turns eye movement and head movement on or off when played.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqCharEyeSwView : cScnSeqChar1View 
{
	private bool mbEye;
	private bool mbNeck;
	
	public void SetInfo(oScnSeqCharEyeSw scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		
		mbEye = scnSeq.Eye != 0;
		mbNeck = scnSeq.Neck != 0;
	}
	
	protected override void PlayProcess()
	{
		cCharacter chara = Chara;
		if (chara == null) return;
		
		chara.EnableEye(mbEye);
		// The head switch uses the entry's D as its duration.
		chara.EnableMoveHead(mbNeck, mDuration);
	}
}
