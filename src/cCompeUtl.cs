/*
 * Static helpers for the competition race screens. They build asset and sprite names from a
 * resource number, load banners and atlases from the "CompeRace" asset bundle, compute an opponent
 * bonus, and fetch category and mission master records from the IDBManager tables. GetEnterMission
 * combines these steps: it applies the tutorial restriction, reads the player's achievement for
 * the category, gathers candidates through GetMstMissionList and keeps the highest-numbered open
 * one. The album helpers decide whether the main doll appears in a stored snapshot form. That
 * depends on a slot number from SystemData.CompeData, where zero means no stored form.
 */
using AttributeDecision;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using System.Collections.Generic;

/// <summary>
/// コンペユーティリティ
/// </summary>
internal static class cCompeUtl
{
	/// <summary>
	/// バナーリソース取得
	/// </summary>
	public static UnityEngine.Object GetCompeRaceButton(int resNo)
	{
		// The resource number is padded to four digits. For example, resNo 12 gives the asset
		// banner_0012, the same text GetSpriteNameBanner returns.
		FactoryAssetFromAssetBundle<UnityEngine.GameObject> Factory = new FactoryAssetFromAssetBundle<UnityEngine.GameObject>();

		//アセットバンドル名
		string assetBandleName = "CompeRace";

		//アセット名
		string assetName = string.Format("banner_{0:D4}", resNo);

		//バナーリソース取得
		UnityEngine.GameObject objBanaer = Factory.load(assetBandleName, assetName);
		return objBanaer;
	}

	/// <summary>
	/// アトラスリソース取得
	/// </summary>
	public static UIAtlas GetCompeRaceAtlas(int resNo)
	{
		UIAtlas objAtlas = null;

		//アセット名
		string atlasName = string.Format("CompeRace_{0:D4}", resNo);
		// The atlas name pads the number the same way, so resNo 3 gives CompeRace_0003. That one
		// name is used for both the atlas and its texture in the same bundle.
		FactoryAssetFromAssetBundle<UnityEngine.GameObject> Factory = new FactoryAssetFromAssetBundle<UnityEngine.GameObject>();

		//アセットバンドル名
		string assetBandleName = "CompeRace";

		//アトラスリソース取得
		objAtlas = Factory.load<UIAtlas>(assetBandleName, atlasName);
		// A missing atlas is logged and null is returned, so callers must handle null.
		if (null == objAtlas)
		{
			UnityEngine.Debug.LogError("no-atlas. name:" + atlasName);
			return null;
		}
		// If the atlas material arrives without a main texture, the texture is loaded separately
		// under the atlas name and attached. If that load fails, an error is logged, but the atlas
		// is still returned with the null texture assigned.
		if (null == objAtlas.spriteMaterial.mainTexture)
		{
			UnityEngine.Texture tex = Factory.load<UnityEngine.Texture>(assetBandleName, atlasName);
			if (null == tex)
			{
				UnityEngine.Debug.LogError("no-tex. name:" + atlasName);
			}
			objAtlas.spriteMaterial.mainTexture = tex;
		}

		return objAtlas;
	}

	/// <summary>
	/// タイトルのスプライト名を取得
	/// </summary>
	static public string GetSpriteNameTitle(int resNo)
	{
		return string.Format("title_{0:D4}", resNo);
	}

	/// <summary>
	/// バナーのスプライト名を取得
	/// </summary>
	static public string GetSpriteNameBanner(int resNo)
	{
		return string.Format("banner_{0:D4}", resNo);
	}

	/// <summary>
	/// マークパーツのスプライト名を取得
	/// </summary>
	static public string GetSpriteNameParts(int resNo, int no)
	{
		// The part index comes first with two digits and the resource number second with four, so
		// no 2 and resNo 15 give items02_0015.
		return string.Format("items{0:D2}_{1:D4}", no, resNo);
	}

	/// <summary>
	/// 吹き出しのスプライト名を取得
	/// </summary>
	static public string GetSpriteNameBalloon(int resNo, int no)
	{
		// Uses the same layout as the part names, so no 1 and resNo 7 give balloon01_0007.
		return string.Format("balloon{0:D2}_{1:D4}", no, resNo);
	}

	/// <summary>
	/// 対戦相手ボーナス計算
	/// </summary>
	static public int GetNPCBonusRate(int userRanking, int npcRanking)
	{
		//対戦相手ランキング無しはボーナス無し
		if (-1 == npcRanking)
		{
			// A value of -1 is checked before any comparison, so it yields no bonus whatever the
			// user's ranking is.
			return 0;
		}

		//ユーザーランキングが対戦相手を上回っているならボーナス無し
		if (userRanking <= npcRanking)
		{
			return 0;
		}

		//ユーザーランキングとNPCランキングの差
		int diff = npcRanking - userRanking;
		diff = UnityEngine.Mathf.Abs(diff);
		diff = (int)UnityEngine.Mathf.Sqrt(diff);
		diff *= 2;
		return diff;
	}

	/// <summary>
	/// コンペ詳細データ取得
	/// </summary>
	static public cCompeDetailData GetCompeDetailData(int groupId, int no)
	{
		//対象データ取得
		cCompeDetailData data = cDataContainerUtl.LoadData<cCompeDetailData>(groupId, no);
		// The fallback entry (0, 1) is loaded only when the requested entry is missing, and that
		// fallback can itself come back null.
		if (null == data)
		{
			//無ければダミー
			data = cDataContainerUtl.LoadData<cCompeDetailData>(0, 1);
		}
		return data;
	}
	/// <summary>
	/// カテゴリIDからグループID取得
	/// </summary>
	static public uint GetGroupId(string categoryId)
	{
		MstCompeMissionCategory missionCategory = GetMstMissionCategory(categoryId);
		return missionCategory.groupId;
	}

	/// <summary>
	/// ミッションIDからデータ取得
	/// </summary>
	static public uint GetDetailId(string missionId)
	{
		MstCompeMission mission = GetMstMission(missionId);
		return mission.missionNo;
	}

	/// <summary>
	/// The as-cast yields null when the table entry is not a MstCompeMissionCategory.
	/// </summary>
	static public MstCompeMissionCategory GetMstMissionCategory(string categoryId)
	{
		// 挑戦カテゴリデータを取得
		MstMissionCategoryList missionCategory = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission_category] as MstMissionCategoryList;
		return missionCategory[categoryId] as MstCompeMissionCategory;
	}

	/// <summary>
	/// Mission ids looked up here have the form categoryId + "." + number, as built in
	/// GetMstMissionList.
	/// </summary>
	static public MstCompeMission GetMstMission(string missionId)
	{
		// 挑戦ミッションデータを取得
		MstMissionList missionCategory = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_compe_mission] as MstMissionList;
		return missionCategory[missionId] as MstCompeMission;
	}

	/// <summary>
	/// ミッション情報取得
	/// </summary>
	static public cCompeMissionInfo GetMissionInfo(eMissionKind missionType, string categoryId)
	{
		// The list is built for eMissionKind.Compe. The result is null when nothing is enterable,
		// the id is not in the list, or the entry is not a cCompeMissionInfo.
		List<cMissionInfo> list = cScrMissionSelect.CreateMissionList(eMissionKind.Compe, categoryId);
		MstMission mstData = cCompeUtl.GetEnterMission(categoryId);
		cMissionInfo mission = (mstData == null) ? null : list.Find(x => x.MissionId == mstData.missionId);
		return mission as cCompeMissionInfo;
	}

	/// <summary>
	/// チュートリアル中のコンペカテゴリIDチェック
	/// </summary>
	public static bool CheckTutorialCompeCategory(cTutorial tutorial, string categoryId)
	{
		// Returns true in two cases: during the compe tutorial when a tutorial category is set and
		// differs from categoryId, and outside it when categoryId equals that category. For
		// example, with tutorial category "A", category "B" gives true during the tutorial and
		// false outside it.
		if( tutorial == null )
		{
			return false;
		}
		if( tutorial.IsCompeRace() == true )
		{
			//チュートリアル中かつ当該カテゴリに当てはまらなければtrue
			if( cTutorial.GetCompeRaceCategory() != null &&
				categoryId != cTutorial.GetCompeRaceCategory() )
			{
				return true;
			}
		}
		else
		{
			//チュートリアル中かつ当該カテゴリに当てはまればtrue
			if( cTutorial.GetCompeRaceCategory() != null &&
				categoryId == cTutorial.GetCompeRaceCategory() )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 開始できる挑戦を取得
	/// </summary>
	static public MstMission GetEnterMission(string categoryId)
	{
		// ミッションの進捗状態 開始可能なミッションを見つける
		cTutorial tutorial = cTutorial.Instance;
		// Only the compe-tutorial case blocks entry here. During that tutorial, any category other
		// than the tutorial's yields no mission.
		if(tutorial != null && 
			tutorial.IsCompeRace() == true &&
			CheckTutorialCompeCategory(cTutorial.Instance, categoryId) == true)
		{
			//第1カテゴリ以外のカテゴリには入らないようにする
			return null;
		}
		//進捗データを取得
		UserMissionAchievementList missionAchievement = SingletonBehaviour<IDBManager>.Instance[eIDBD.compe_mission_achievement] as UserMissionAchievementList;
		UserMissionAchievement achieve = missionAchievement[categoryId];
		if (achieve == null)
		{
			// A missing achievement record is replaced by a default object, so
			// missionUnlockedOrder starts from that object's default.
			achieve = new UserMissionAchievement();
		}
		// The search order is ten above the unlocked order; an unlocked order of 30 gives 40. It
		// is passed to GetMstMissionList as its order argument.
		uint nextfindorder = achieve.missionUnlockedOrder + 10;

		//next_order初期値以上の挑戦を次のタイミングで開始可能か判定する
		List<MstMission> constList = GetMstMissionList(categoryId, (int)nextfindorder);
		MstMission res = null;
		cCategoryDetailData categoryDetailData = null;
		int nAddDayDisp = 0;
		foreach (MstMission con in constList)
		{
			// Each candidate's category detail supplies AddDayDisp for the open check, or 0 when
			// there is no detail data.
			categoryDetailData = cDataContainerUtl.LoadData<cCategoryDetailData>(con.categoryId);
			nAddDayDisp = (categoryDetailData != null) ? categoryDetailData.AddDayDisp : 0;
			// Among open missions, the largest missionNo wins and ties keep the earlier one. If
			// none is open the result stays null.
			if ((con as MstCompeMission).IsOpen(nAddDayDisp))
			{
				//開催中のミッションのうち番号が最大のものを採用
				if (res == null || res.missionNo < con.missionNo)
				{
					res = con;
				}
			}
		}
		return res;
	}

    /// <summary>
    /// ミッションに紐づく属性取得
    /// </summary>
    static public MstMissionAttribute GetMissionAttribute(string missionId)
    {
        // Linear scan that returns the first attribute row whose missionId matches, or null when
        // none does.
        MstMissionAttributeList missionAttributeTable = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_mission_attribute] as MstMissionAttributeList;

        foreach (MstMissionAttribute missionAttribute in missionAttributeTable)
        {
            if (missionAttribute.missionId == missionId)
            {
                return missionAttribute;
            }
        }

        return null;
    }

	//============================================================
	//	NON_PUBLIC/STATIC
	//============================================================
	static private List<MstMission> GetMstMissionList(string categoryId, int leOrder, int nextDayOfWeek = -1)
	{
		List<MstMission> list = new List<MstMission>();
		// While the category is open, missions are collected consecutively from defaultMissionNo
		// until the first missing number. Numbers after a gap are never reached. Once closed, only
		// the endMissionNo entry is returned, if it exists.
		MstCompeMissionCategory category = GetMstMissionCategory(categoryId);
		//挑戦の開催期間中か
        if (category.IsOpen(0d))
		{
			int missionNo = MstCompeMission.defaultMissionNo;
			for (; ; )
			{
				string missionId = categoryId + "." + missionNo;
				MstCompeMission mission = GetMstMission(missionId);
				if (mission == null)
				{
					break;
				}
				list.Add(mission);
				++missionNo;
			}
		}
		else
		{
			// A closed category offers at most its end mission, so the list holds zero or one
			// entry.
			string missionId = categoryId + "." + MstCompeMission.endMissionNo;
			MstCompeMission mission = GetMstMission(missionId);
			if (mission != null)
			{
				list.Add(mission);
			}
		}
		return list;
	}

	public static string GetStampSheetId(string missionId)
	{
		MstCompeMission mission = GetMstMission(missionId);
		return mission.stampSheetId;
	}

	//============================================================
	//	アルバム作成用
	//============================================================

	/// <summary>
	/// アルバムに使用するドールを取得
	/// </summary>
	static public cMenuDoll GetDoll()
	{
		// The main doll is swapped for one built from its stored snapshot whenever an album slot
		// is set for its pid.
		cMenuDoll doll = cDollUtl.GetMainDoll();
		if (CheckUseStoredParam(doll.ParamInfo.DollPid) == true)
		{
			//保存されている姿でドールを作成
			doll = new cMenuDoll( GetStoredSnapshot(doll.ParamInfo.DollPid));
		}
		return doll;
	}

	/// <summary>
	/// 保存されている姿を使用するスロットＮｏを取得
	/// </summary>
	static public uint UseStoredNo(uint pid)
	{
		// A slot number of 0 means no stored form is in use; the checks below depend on that.
		return SystemData.CompeData.GetAlbumSlotNo(pid);
	}

	/// <summary>
	/// 保存されている姿の使用をチェック
	/// </summary>
	static public bool CheckUseStoredParam(uint pid)
	{
		return UseStoredNo(pid) != 0u;
	}
	/// <summary>
	/// 保存されている姿を取得
	/// </summary>
	static public UserDollSnapshot GetStoredSnapshot(uint pid)
	{
		// Stays null when the slot is 0. Otherwise the snapshot is read by pid and slot from the
		// album snapshot table.
		AlbumDollSnapshot snapshot = null;
		uint no = UseStoredNo(pid);
		if (no != 0u)
		{
			// アルバムのスナップショットテーブル
			AlbumDollSnapshotList table = SingletonBehaviour<IDBManager>.Instance[eIDBD.album_doll_snapshot] as AlbumDollSnapshotList;
			//指定したスロットの情報を取得
			snapshot = table.GetSnapshot(pid, no);
		}
		return snapshot;
	}
}
