/*
 * Loads and then plays a facial motion for the character.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqCharFacialView : cScnSeqChar1View 
{
	private int mMotId;
	private int mVarNum;
	
	public void SetInfo(oScnSeqCharFacial scnSeq, Dictionary<int, GameObject> objDict)
	{
		base.SetInfo(scnSeq, objDict);
		
		mMotId = scnSeq.MotId;
		mVarNum = scnSeq.VarNum;
	}
	
	protected override void PlayProcess()
	{
		cCharacter chara = Chara;
		if(chara != null) {
			// Loading runs before playing, with the same id and variant.
			chara.LoadFacialMotion(mMotId, mVarNum);
			chara.PlayFacial(mMotId, mVarNum);
		}
	}
}
