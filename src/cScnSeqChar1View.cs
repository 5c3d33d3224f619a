/*
 * A base view that binds one character object by its Who key.
 */
using UnityEngine;
using System.Collections.Generic;
using zScn;

public class cScnSeqChar1View : cScnSeq1View
{
	protected GameObject mCharaObj;
	
	protected cCharacter Chara
	{
		// Searched on each access, so it picks up a cCharacter added after setup.
		get { return mCharaObj.GetComponentInChildren<cCharacter>(); }
	}

	public void SetInfo(oScnSeqChar1 scnSeq, Dictionary<int, GameObject> objDict)
	{
		SetInfo(scnSeq);
		SetChara(scnSeq.Who, objDict);
	}
	
	private void SetChara(int who, Dictionary<int, GameObject> objDict)
	{
		// A missing key is logged and leaves mCharaObj unset.
		if(!objDict.ContainsKey(who)) {
			Debug.LogError("chara none who:{0}.", new object[] { who });
			return;
		}
		
		mCharaObj = objDict[who];
	}
}
