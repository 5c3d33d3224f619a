/*
 * Holds one doll's equipped parts as an array of cPartsInfo, normally six entries with one per
 * dress type. It derives summed stats, parameter bonuses, appearance and event-skill tallies from
 * that array. Constructors fill the array in one of two ways: by each part's own DressType through
 * SetInfos, or by position from a slot-number list through SetSlotNoArray. Empty entries are null,
 * and every aggregate skips them. Tally stores its result in m_tally, which EvtTally returns until
 * the next Tally or CalcTrigStar call. GetSlotNoArray and SetSlotNoArray convert the array to and
 * from plain slot numbers, where 0 marks an empty entry.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSys.Data.IDB.Impl;
/// <summary>
/// メニュー時ドール装備情報
/// </summary>
public class cMenuDollEquipInfo {

    /// <summary>
    /// Last result of Tally; null until Tally or CalcTrigStar has run at least once on this
    /// instance.
    /// </summary>
    cSkillActualData_EVT_Tally m_tally; // パーツイベントスキルのキャッシュ

	/// <summary>
	/// パーツIDリスト
	/// </summary>
	cPartsInfo[] mEquipInfos = new cPartsInfo[6];	// costant:6:キャラの身に着けられるもの

	/// <summary>
	/// 空の装備情報生成
	/// </summary>
	public cMenuDollEquipInfo(){
	}

	/// <summary>
	/// parts_ids only sizes a temporary list; null or empty ids are skipped, and SetInfos then
	/// places each created part by its own DressType, not by its position in parts_ids, so a body
	/// part given second or last still ends up at index 1.
	/// </summary>
	public cMenuDollEquipInfo(string[] parts_ids){
		var max = parts_ids.Length;
		var list = new cPartsInfo[max];
		for(int i = 0;i < max;i++){
			if(string.IsNullOrEmpty(parts_ids[i])){
				continue;
			}
			list[i] = new cPartsInfo(parts_ids[i]);
		}
		SetInfos(list);
	}

	/// <summary>
	/// 装備情報を指定して生成
	/// </summary>
	/// <param name="infos">Infos.</param>
	public cMenuDollEquipInfo(cPartsInfo[] infos){
		SetInfos(infos);
	}

	/// <summary>
	/// Copies references into this instance's own array, so both objects share the same cPartsInfo
	/// instances; the source array must have at least six entries.
	/// </summary>
	public cMenuDollEquipInfo(cMenuDollEquipInfo src0){
		ShallowCopyFrom(src0);
	}

	/// <summary>
	/// スロットNoから生成
	/// </summary>
	/// <param name="aSlots">スロットNo</param>
	public cMenuDollEquipInfo(int[] aSlots) {
		// Unlike the other constructors, this keeps the positions given in aSlots and replaces the
		// six-entry array, so the length follows aSlots.Length and no DressType check is made.
		cPartsInfo[] cpis = SetSlotNoArray(aSlots);
		mEquipInfos = cpis;
	}

    /// <summary>
    /// パーツイベントスキルのキャッシュを返す
    /// </summary>
    public cSkillActualData_EVT_Tally EvtTally
    {
        get { return m_tally; }
    }

	/// <summary>
	/// スロットNoを検索して一致した所をセットする。
	/// </summary>
	/// <returns><c>true</c>, if parts info by slot was exchanged, <c>false</c> otherwise.</returns>
	/// <param name="inf0">装備情報</param>
	/// <param name="slotNo">スロットNo</param>
	public bool ExchangePartsInfoBySlot (cPartsInfo inf0, uint slotNo)
	{
		bool isOk = false;
		int i, num;
		// 現在セットされている物を検索して一致した所をセットする。
		num = mEquipInfos.Length;
		// Every entry whose slot number matches is replaced, not only the first, and true is
		// returned if any matched; empty entries never match, and a null inf0 empties the matching
		// entries.
		for (i = 0; i < num; i++) {
            if (mEquipInfos[i] == null)
            {
                continue;
            }
            if (mEquipInfos[i].SlotNo != slotNo)
            {
                continue;
            }
            mEquipInfos[i] = inf0;
            isOk = true;
		}
		return isOk;
	}

	/// <summary>
	/// 装備情報を設定する
	/// </summary>
	/// <param name="infos">Infos.</param>
	private void SetInfos(cPartsInfo[] infos){
		// A later part with the same DressType overwrites an earlier one; a DressType value past
		// the array's end would throw IndexOutOfRangeException.
		foreach(var info in infos){
			if(info == null){
				continue;
			}
			if(info.DressType == cDressType.eDressType.Max){
				continue;
			}

			mEquipInfos[(int)info.DressType] = info;
		}
	}

	/// <summary>
	/// 浅いコピー
	/// </summary>
	/// <param name="src0">Src0.</param>
	void ShallowCopyFrom(cMenuDollEquipInfo src0){
		// Loop length comes from this array, so the source must be at least as long.
		var max = mEquipInfos.Length;
		for(int i = 0;i < max;i++){
			mEquipInfos[i] = src0.mEquipInfos[i];
		}
	}

	/// <summary>
	/// Public form of ShallowCopyFrom: afterwards both objects refer to the same part instances, so
	/// changing a part through one shows in the other.
	/// </summary>
	public void CopyFrom(cMenuDollEquipInfo src0){
		ShallowCopyFrom(src0);
	}

	void DeepCopyFrom(cMenuDollEquipInfo src0){
		var max = mEquipInfos.Length;
		for(int i = 0;i < max;i++){
			// Null source entries are skipped rather than copied, so the target keeps what it
			// held; Clone calls this on a fresh instance, where every entry starts null.
			if(src0.mEquipInfos[i] == null){
				continue;
			}
			mEquipInfos[i] = cPartsInfo.Clone(src0.mEquipInfos[i]);
		}
	}

	/// <summary>
	/// クローン生成
	/// </summary>
	/// <returns>The clone.</returns>
	/// <param name="src0">Src0.</param>
	public static cMenuDollEquipInfo Clone(cMenuDollEquipInfo src0){
		cMenuDollEquipInfo inf = new cMenuDollEquipInfo();
		inf.DeepCopyFrom(src0);
		return inf;
	}

	/// <summary>
	/// パーツID配列を返す（最低でも6つは返す）
	/// </summary>
	/// <value>The info.</value>
	public cPartsInfo[] Info{
		get{
			// Returns the live array, so a caller writing into it changes this object.
			return mEquipInfos;
		}
	}

	/// <summary>
	/// パーツIDリストを返す
	/// </summary>
	public List<cPartsInfo> InfoList{
		get{
			// A new list on each call: adding or removing items leaves the array alone, but the
			// parts inside are the same objects.
			var list = new List<cPartsInfo>();
			list.AddRange(mEquipInfos);
			return list;
		}
	}

	/// <summary>
	/// 髪
	/// </summary>
	public cPartsInfo InfoHair{
		get{
			return mEquipInfos[0];
		}
	}

	/// <summary>
	/// ボディ
	/// </summary>
	public cPartsInfo InfoBody{
		get{
			return mEquipInfos[1];
		}
	}

	/// <summary>
	/// アーム
	/// </summary>
	public cPartsInfo InfoArm{
		get{
			return mEquipInfos[2];
		}
	}

	/// <summary>
	/// レッグ
	/// </summary>
	public cPartsInfo InfoLeg{
		get{
			return mEquipInfos[3];
		}
	}

	/// <summary>
	/// リボン
	/// </summary>
	public cPartsInfo InfoRibbon{
		get{
			return mEquipInfos[4];
		}
	}

	/// <summary>
	/// メガネ
	/// </summary>
	public cPartsInfo InfoGlasses{
		get{
			return mEquipInfos[5];
		}
	}

	/// <summary>
	/// 汎用情報設定
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="info">Info.</param>
	public void SetInfo(cDressType.eDressType type,cPartsInfo info){
		mEquipInfos[(int)type] = info;
	}
	
	/// <summary>
	/// 汎用情報取得
	/// </summary>
	/// <returns>The info.</returns>
	/// <param name="type">Type.</param>
	public cPartsInfo GetInfo(cDressType.eDressType type){
		return mEquipInfos[(int)type];
	}

	/// <summary>
	/// そのスロットNoのパーツが装着されているかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance is equip the specified slotNo; otherwise, <c>false</c>.</returns>
	/// <param name="slotNo">Slot no.</param>
	public bool IsEquip(uint slotNo){
		foreach(var info in mEquipInfos){
			if(info == null){
				continue;
			}
			if(info.SlotNo == slotNo){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 装備しているアイテムの能力値合計を取得する
	/// </summary>
	/// <returns>The status all.</returns>
	public cStatusInfo GetStatusAll(){
		// Totals are summed as uint and each is cast to int when the cStatusInfo is built.
		uint pow = 0;
		uint spd = 0;
		uint tec = 0;
		uint stm = 0;
		uint men = 0;
		uint hea = 0;
		uint gau = 0;
		foreach(var info in mEquipInfos){
			if(info == null){
				continue;
			}
			pow += info.Power;
			spd += info.Speed;
			tec += info.Technique;
			stm += info.Stamina;
			men += info.Mental;
			hea += info.Heat;
			gau += info.GaugeSpeed;
		}
		return new cStatusInfo((int)pow,(int)spd,(int)tec,(int)stm,(int)men,(int)hea,(int)gau);
	}

	/// <summary>
	/// 外見情報作成
	/// </summary>
	/// <returns>The appear.</returns>
	public cAppear CreateAppear(){
		cAppear app = new cAppear();

		// Each equipped part's model id comes from its cPartsData; Ribbon fills m_acce1 and
		// Glasses m_acce2, while other dress types and empty slots leave the cAppear fields as
		// constructed.
		foreach(var info in InfoList){
			if(info == null){
				continue;
			}

			// Expects part data to exist for every equipped ItemId, because param is dereferenced
			// at once.
			cPartsData param = cDataContainerUtl.LoadData<cPartsData>(info.ItemId);
			int model_no = param.ModelId;

			switch(info.DressType){
			case cDressType.eDressType.Hair:
				app.m_hair = model_no;
				break;
			case cDressType.eDressType.Body:
				app.m_body = model_no;
				break;
			case cDressType.eDressType.Arm:
				app.m_arms = model_no;
				break;
			case cDressType.eDressType.Leg:
				app.m_legs = model_no;
				break;
			case cDressType.eDressType.Ribbon:
				app.m_acce1 = model_no;
				break;
			case cDressType.eDressType.Glasses:
				app.m_acce2 = model_no;
				break;
			}
		}
		
		return app;
	}

	/// <summary>
	/// 比較
	/// </summary>
	/// <returns>The equals.</returns>
	/// <param name="inf0">Inf0.</param>
	public bool Equals(cMenuDollEquipInfo inf0){
		// Compares only the first six entries and only by SlotNo, so two distinct cPartsInfo
		// objects on the same slot count as equal; both arrays need at least six entries, and
		// empty against filled is unequal.
		for(int i = 0;i < 6;i++){
			if(mEquipInfos[i] == null && inf0.mEquipInfos[i] == null){
				continue;
			}
			if(mEquipInfos[i] == null){
				return false;
			}
			if(inf0.mEquipInfos[i] == null){
				return false;
			}
			if(mEquipInfos[i].SlotNo != inf0.mEquipInfos[i].SlotNo){
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// パラメータ
    /// </summary>
    /// <returns>The param.</returns>
    /// <param name="support0">Support0.</param>
    public cPartsParam CalcParam(cPartsInfo support0 = null)
    {
        int i, max;
        // tr0 starts empty and takes in each equipped part's Param, then the optional support
        // part's, giving the parts-only bonus that cMenuDollParameterInfo adds to the doll and
        // growth parameters.
        cPartsParam tr0 = new cPartsParam();
        cPartsParam tr1 = null;

        max = mEquipInfos.Length;   //スロットの最大数
        for (i = 0; i < max; i++)
        {
            if (mEquipInfos[i] == null)
            {
                continue;
            }

            tr1 = mEquipInfos[i].Param;

            tr0.Add(tr1);
        }

        //サポートデッキのパラメータを計算する
        if (support0 != null)
        {
            tr1 = support0.Param;
            tr0.Add(tr1);
        }

        return tr0;
    }

    /// <summary>
    /// パーツ情報をゲーム最新のものの再生成
    /// </summary>
    /// <param name="slotNo">Slot no.</param>
    public void ReCreatePartsInfo(uint slotNo)
    {
        int i, max;

        max = mEquipInfos.Length;   //スロットの最大数
        for (i = 0; i < max; i++)
        {
            if (mEquipInfos[i] == null)
            {
                continue;
            }

            // Only the first entry holding this slot number is rebuilt with cPartsInfo.Create,
            // then the loop stops, unlike ExchangePartsInfoBySlot, which keeps scanning.
            if (mEquipInfos[i].SlotNo == slotNo)
            {
                mEquipInfos[i] = cPartsInfo.Create(slotNo);
                break;
            }
        }
    }

    /// <summary>
    /// 装備パーツのイベントスキルを集計する
    /// </summary>
    /// <param name="support0">Support0.</param>
    public cSkillActualData_EVT_Tally Tally(cPartsInfo support0 = null)
    {
        int i, max;
        // The local shadows the field but refers to the same array.
        cPartsInfo[] mEquipInfos = this.mEquipInfos;
        cSkillActualData_EVT_Tally tally = new cSkillActualData_EVT_Tally();

        max = mEquipInfos.Length;   //スロットの最大数
        for (i = 0; i < max; i++)
        {
            if (mEquipInfos[i] == null)
                continue;

            tally.AddParts1(mEquipInfos[i]);
        }

        if (support0 != null)
            tally.AddParts1(support0);

        // Sorted once, after every part and the support have been added, and then cached for
        // EvtTally.
        tally.Sort();

        // 結果を保存しておく
        this.m_tally = tally;

        return tally;
    }

    /// <summary>
    /// 装備時のスキル★を計算して返す
    /// </summary>
    /// <param name="reg0">Reg0.</param>
    public Dictionary<string, int> CalcTrigStar(cDressType.eDressType reg0, cPartsInfo pi0, cPartsInfo support0 = null)
    {
        var ret = new Dictionary<string, int>();

        ret.Clear();

        // 装備パーツから、SkillPerformanceGrid trigger=Eventで
        // 発動イベントスキル種類と発動ポイントを積算集計
        cSkillActualData_EVT_Tally tally = Tally(support0);

        // 引数で渡されたパーツから、SkillPerformanceGrid trigger=Event
        // で発動するスキル種類を集計
        cSkillActualData_EVT_Tally partsTally = new cSkillActualData_EVT_Tally();
        // With no candidate part given, the part currently at reg0's position is used; if that is
        // empty too, an empty dictionary is returned.
        if (pi0 == null)
        {
            pi0 = this.GetInfo(reg0);
        }

        // 何も装備してなかったので即返す 
        if (pi0 == null)
            return ret;

        // partsTally counts only the candidate part, so the loop visits just its event-skill
        // categories, while the star values come from tally, which covers the whole equipped set
        // plus support; Tally above also overwrites m_tally.
        partsTally.AddParts1(pi0);

        // イベントスキルのSkillActualData_EVTのリストを取得
        var taba0 = new GameSys.Data.IDB.Impl.SkillActualData_EVT[partsTally.List.Count];
        taba0 = partsTally.List.ToArray();
        if (taba0 == null)
        {
            return ret;
        }

        // スキルカテゴリ名を記録するKeyと、スキルカテゴリに紐づく★数をValue
        int max = taba0.Length;
        // For example, if the candidate has categories x and y, and tally holds points for x but
        // not for y, the result is x mapped to cSkillStar.GetStar of x's points, and y mapped to
        // 0.
        for (int i = 0; i < max; i++)
        {
            // スキルカテゴリ名を文字列としてそのまま使用している。
            // そのため現在★がついていないスキルカテゴリもここではKeyになる。
            //　この方法でも特に問題が無いため、処理速度優先でこのまま。
            string skillName = taba0[i].ctg;

            // スキルカテゴリに紐づく現在のスキル★
            // 集計に無い場合は0
            int star = !tally.Contains(skillName) ? 0 :
                               cSkillStar.GetStar(tally.GetPoint(skillName));

            // 1つのアイテムに同じスキルカテゴリが複数設定されていた場合は
            // エラーログを出す
            if (ret.ContainsKey(skillName))
            {
                // When one part lists a category twice, the first star value is kept and the
                // repeats are only logged.
                Debug.LogError("any same skills in 1 item. id:" + pi0.ItemId);
            }
            else
            {
                ret.Add(skillName, star);
            }
        }
        return ret;
    }


	/// <summary>
	/// スロットNo配列を返す
	/// </summary>
	/// <returns>The slot no array.</returns>
	public int[] GetSlotNoArray(){
		int i, max;
		max = mEquipInfos.Length;
		int[] cpi_list = new int[max];
		int cpi;
		for(i=0; i<max; i++){
			// An empty entry becomes 0; a slot number is cast from uint to int.
			cpi = (int)(mEquipInfos[i]==null? 0: mEquipInfos[i].SlotNo);
			cpi_list[i] = cpi;
		}

		//ログ
		string TAG="Slots";
		for(i=0; i<max; i++){
			TAG += ":"+cpi_list[i];
		}
		Debug.LogError(TAG);

		return cpi_list;
	}


	/// <summary>
	/// パーツ情報を代入
	/// </summary>
	public static cPartsInfo[] SetSlotNoArray(int[] ary0){

		int i, max;
		cPartsInfo cpi = null;
		max = ary0.Length;

		//ログ
		string TAG="Slots2";
		for(i=0; i<max; i++){
			TAG += ":"+ary0[i];
		}
		Debug.LogError(TAG);

		cPartsInfo[] cpi_list;
		cpi_list = new cPartsInfo[max];
		int slotNo;
		for(i=0; i<max; i++){
			slotNo = ary0[i];
			// Positions are kept, so the output of GetSlotNoArray rebuilds the same layout; for
			// example, {5,0} gives Create(5) at index 0 and null at index 1.
			if(slotNo==0){
				cpi_list[i] = null;
			}else{
				cpi = cPartsInfo.Create((uint)slotNo);
				cpi_list[i] = cpi;
			}
		}
		return cpi_list;
	}


	/// <summary>
	/// 装備を全て外す
	/// </summary>
	public void Clear(){
		// A new array replaces the old one rather than emptying it, so arrays already handed out
		// by Info keep their contents; it also restores a length of six after the int[]
		// constructor.
		mEquipInfos = new cPartsInfo[6];	//itemNum=6:装備品がまだ指定されていない状態にする。
	}

	/// <summary>
	/// 装備品が１つでもついているかどうか
	/// </summary>
	/// <returns>装備品が１つでもついていればtrue</returns>
	public bool isEquipeedAny()
	{
		int i;
		int max = this.mEquipInfos.Length;
		for (i = 0; i < max; i++)
		{
			// Returns at the first non-null entry; an array with no entries also gives false.
			if (this.mEquipInfos[i] != null)
			{
				return true;	//装備品が１つでもついていた
			}
		}
        return false;	//装備品は１つもつけてなかった
	}
	
}
