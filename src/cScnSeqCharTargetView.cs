/*
 * Registers an empty GameObject carrying a disabled cCharacter under the step's Who key, so later
 * steps that look up that key find an object. Dictionary.Add throws if the key is already present.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScnSeqCharTargetView : cScnSeqChar1View
{
	//==============================================================================
	// 関数
	//==============================================================================

	// ・コンストラクタを作成する
	public	cScnSeqCharTargetView()
		: base()
	{
	}


	// ・キャラ情報を指定する
	public	void	SetInfo(zScn.oScnSeqCharTarget scnSeq, Dictionary<int, GameObject> objDict)
	{
		GameObject	charaObj	= new GameObject();
		cCharacter	chara		= charaObj.AddComponent<cCharacter>();
		chara.enabled	= false;
		this.SetChara(scnSeq.Who, chara, objDict);
	}

	// ・キャラ情報を登録する
	private	void	SetChara(int who, cCharacter chara, Dictionary<int, GameObject> objDict)
	{
		objDict.Add(who, chara.gameObject);
	}
}
