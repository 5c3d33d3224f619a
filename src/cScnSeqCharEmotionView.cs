/*
 * Binds a character and keeps the entry's emotion id.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqCharEmotionView : cScnSeqChar1View 
{
	private int mEmoId;
	
	public void SetInfo(oScnSeqCharEmotion scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		// Copied from the entry at setup.
		mEmoId = scnSeq.EmoId;
	}
	
	protected override void PlayProcess()
	{
	}
}
