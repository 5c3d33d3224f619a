/*
 * Shows or hides the character's renderers when played.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqCharDispView : cScnSeqChar1View 
{
	private bool mbActive;
	
	public void SetInfo(oScnSeqCharDisp scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		
		// Nonzero shows them and zero hides them.
		mbActive = scnSeq.Disp != 0;
	}
	
	protected override void PlayProcess()
	{
		cCharacter chara = Chara;
		if(chara != null) {
			chara.EnableRenderer(mbActive);
		}
	}
}
