/*
 * Sets up the GameObject for one scenario character slot and, when the step plays, swaps the
 * character model under it. SetInfo takes the slot's object for Who from the list of dictionaries,
 * or makes an empty "doll" object, and registers it in objDict. PlayProcess asks CheckCharaChange
 * whether the current model differs from the one DollIdx asks for. If it does, it builds or
 * borrows the new cCharacter, clears the old children and reparents the new model under the slot.
 * In the "menu" scene, models come from the menu doll manager; elsewhere they come from the player
 * manager or enemy data.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScnSeqCharInitView : cScnSeqChar1View
{
	/// @attention	初期化はシーンロード時にやらなければチャラチャラが動かない

	#region member

	private zScn.oScnSeqCharInit	mScnSeq;

	#endregion

	public	cScnSeqCharInitView()
	{
	}

	public	void	SetInfo(zScn.oScnSeqCharInit scnSeq, Dictionary<int, GameObject> objDict, List<Dictionary<int, GameObject>> objDictList)
	{
		// With T at or near zero, the base SetInfo is skipped for this step.
		if (scnSeq.T > float.Epsilon) {
			SetInfo(scnSeq);
		}
		// The first dictionary in the list that holds Who wins. When none does, a new empty "doll"
		// object stands in, so later steps always have a parent.
		this.mCharaObj	= this.GetCharaObj(scnSeq, objDictList);
		if (this.mCharaObj == null) {
			this.mCharaObj	= new GameObject("doll");
		}
		// SetChara uses Dictionary.Add, so a Who already present in objDict throws
		// ArgumentException.
		this.SetChara(scnSeq.Who, this.mCharaObj, objDict);

		// This is stored last. PlayProcess returns early while it is still null.
		this.mScnSeq	= scnSeq;
	}

	protected	override	void	PlayProcess()
	{
		if (this.mScnSeq == null) {
			return;
		}
		if (this.CheckCharaChange(this.mScnSeq, this.mCharaObj) == false) {
			return;
		}
		cCharacter	charaNew	= null;
		// Ids below 10000 are tried as a player or menu doll first. If that gives nothing, the id
		// plus 10000 is read as enemy data, so 3 becomes 10003. Ids of 10000 and up go straight to
		// enemy data.
		if (this.mScnSeq.DollIdx < 10000) {
			charaNew	= this.GetPlayerChara(this.mScnSeq.DollIdx);
			if (charaNew == null) {
				charaNew	= this.GetRivalChara(this.mScnSeq.DollIdx + 10000);
			}
		}
		else {
			charaNew	= this.GetRivalChara(this.mScnSeq.DollIdx);
		}
		charaNew.EnableRenderer(false);
		if (this.mCharaObj != null) {
			int	childCnt	= this.mCharaObj.transform.childCount;
			if (childCnt > 0) {
				// Children are walked from last to first because each child is detached as it is
				// handled, which shifts the indices of the children after it.
				for (int i = childCnt - 1 ; i >= 0 ; i--) {
					Transform	childTrans	= this.mCharaObj.transform.GetChild(i);
					cCharacter	chara		= childTrans.GetComponentInChildren<cCharacter>();
					if (chara != null) {
						// Characters flagged unbreakable in GetPlayerChara (the main menu doll or
						// player 0) are only hidden, never destroyed. In the "menu" scene they are
						// also unparented; elsewhere they stay under the slot.
						if (chara.isUnbreakable == true) {
							chara.EnableRenderer(false);
							if (Application.loadedLevelName == "menu") {
								chara.transform.parent	= null;
							}
							continue;
						}
						if (chara.IsDefaultEyeTarget() == false) {
							chara.SetEyeTarget(null, 0.0f);
						}
					}
					// Detaching takes the child off this parent at once, since Destroy only takes
					// effect at the end of the frame.
					childTrans.parent	= null;
					UnityEngine.Object.Destroy(childTrans.gameObject);
				}
			}
			charaNew.transform.parent	= this.mCharaObj.transform;
		}
	}

	/// <summary>
	/// Returns null when the manager is missing, when no event doll matches, or, outside the menu,
	/// for any id but 0. The main menu doll and player 0 are reused and flagged unbreakable; other
	/// menu dolls get a fresh cCharacter built from their final appearance.
	/// </summary>
	cCharacter		GetPlayerChara(int dollId)
	{
		cCharacter	chara	= null;
		if (Application.loadedLevelName == "menu") {
			cMenuDollManager	man	= cMenuDollManager.GetManager();
			if (man == null) {
				return	null;
			}
			cMenuDoll		doll	= null;
			cAppear			appear	= null;
			doll	= man.GetEventDoll(dollId);
			if (doll != null) {
				if (man.CheckMainDoll(doll) == true) {
					chara	= doll.GetCharacter();
					chara.isUnbreakable	= true;
				}
				else {
					appear	= doll.ParamInfo.GetFinalAppear();
					chara	= cCharacter.Create(appear);
				}
			}
		}
		else {
			cPlayerManager	man	= cPlayerManager.GetManager();
			if (man == null) {
				return	null;
			}
			if (dollId == 0) {
				cRaceDoll	doll	= man.GetPlayer(0);
				if (doll != null) {
					chara	= doll.GetCharacter();
					if (chara != null) {
						chara.isUnbreakable	= true;
					}
				}
			}
		}
		return	chara;
	}

	/// <summary>
	/// Builds a new cCharacter from the EnemyDollData for dollId, falling back to record 10001 when
	/// there is none. Each part name that is null or empty maps to model id 0.
	/// </summary>
	cCharacter		GetRivalChara(int dollId)
	{
		EnemyDollData	modeEnemyData	= cDataContainerUtl.LoadData<EnemyDollData>(dollId);
		if (modeEnemyData == null) {
			modeEnemyData	= cDataContainerUtl.LoadData<EnemyDollData>(10001);
		}

		cAppear			appear	= new cAppear();
		appear.m_doll	= cDollUtl.GetDollModelId(modeEnemyData.CharacterId);
		appear.m_hair	= string.IsNullOrEmpty(modeEnemyData.Hair)  ? 0 : cPartsUtl.GetModelId( modeEnemyData.Hair );
		appear.m_body	= string.IsNullOrEmpty(modeEnemyData.Body)  ? 0 : cPartsUtl.GetModelId( modeEnemyData.Body );
		appear.m_arms	= string.IsNullOrEmpty(modeEnemyData.Arms)  ? 0 : cPartsUtl.GetModelId( modeEnemyData.Arms );
		appear.m_legs	= string.IsNullOrEmpty(modeEnemyData.Legs)  ? 0 : cPartsUtl.GetModelId( modeEnemyData.Legs );
		appear.m_acce1	= string.IsNullOrEmpty(modeEnemyData.Acce1) ? 0 : cPartsUtl.GetModelId( modeEnemyData.Acce1 );
		appear.m_acce2	= string.IsNullOrEmpty(modeEnemyData.Acce2) ? 0 : cPartsUtl.GetModelId( modeEnemyData.Acce2 );

		cCharacter	chara	= cCharacter.Create(appear);
		return	chara;
	}

	GameObject		GetCharaObj(zScn.oScnSeqCharInit scnSeq, List<Dictionary<int, GameObject>> objDictList)
	{
		GameObject	objChara	= null;
		foreach (var dict in objDictList) {
			if (dict.ContainsKey(scnSeq.Who)) {
				objChara	= dict[scnSeq.Who];
				break;
			}
		}
		return	objChara;
	}

	/// <summary>
	/// Returns true when the slot has no cCharacter yet, or when the wanted model id differs from
	/// Appear.m_doll. The wanted id comes from the menu event doll if one exists, else from enemy
	/// data with ids below 10000 shifted up by 10000. If neither is found, the wanted id stays 0.
	/// </summary>
	bool	CheckCharaChange(zScn.oScnSeqCharInit scnSeq, GameObject charaObj)
	{
		int		dollId	= scnSeq.DollIdx;
		if (dollId == -999) {
			return	false;
		}
		cCharacter	chara		= charaObj.GetComponentInChildren<cCharacter>();
		if (chara == null) {
			return	true;
		}
		#region doll
		cMenuDollManager	man	= cMenuDollManager.GetManager();
		cMenuDoll			doll= null;
		int					modeDollId	= 0;
		doll	= (man != null) ? man.GetEventDoll(dollId) : null;
		if (doll != null) {
			modeDollId	= doll.ParamInfo.DollModelNo;
		}
		else {
			if (dollId < 10000) {
				dollId	+= 10000;
			}
			EnemyDollData	modeEnemyData	= cDataContainerUtl.LoadData<EnemyDollData>(dollId);
			if (modeEnemyData != null) {
				modeDollId	= cDollUtl.GetDollModelId(modeEnemyData.CharacterId);
			}
		}
		if (modeDollId != chara.Appear.m_doll) {
			return	true;
		}
		#endregion

		return	false;
	}

	void	SetChara(int who, GameObject doll, Dictionary<int, GameObject> objDict)
	{
		objDict.Add(who, doll);
	}
}
