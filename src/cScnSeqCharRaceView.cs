/*
 * Registers the race's two existing characters under scenario keys 1 and 2. SetInfo takes player 0
 * as key 1 and player 1 as key 2 from the player manager and flags both unbreakable. It does
 * nothing when the manager is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScnSeqCharRaceView : cScnSeqChar1View
{
	//==============================================================================
	// 関数
	//==============================================================================

	// ・コンストラクタを作成する
	public	cScnSeqCharRaceView()
		: base()
	{
	}


	// ・キャラ情報を指定する
	public	void	SetInfo(zScn.oScnSeqCharRace scnSeq, Dictionary<int, GameObject> objDict)
	{
		cPlayerManager		man		= cPlayerManager.GetManager();
		if (man == null) {
			return;
		}

		cCharacter			playerChara	= man.GetPlayer(0).GetCharacter();
		cCharacter			rivalChara	= man.GetPlayer(1).GetCharacter();
        playerChara.isUnbreakable = true;
        rivalChara.isUnbreakable = true;

		// Dictionary.Add throws if key 1 or 2 is already taken.
		this.SetChara(1, playerChara, objDict);
		this.SetChara(2, rivalChara, objDict);
	}

	// ・キャラ情報を登録する
	private	void	SetChara(int who, cCharacter chara, Dictionary<int, GameObject> objDict)
	{
		objDict.Add(who, chara.gameObject);
	}
}
