/*
 * Wraps one equippable dress part as an inventory item. It combines a master record looked up by
 * item id, an optional per-item growth entity, client display data and a cPartsParam that holds
 * the computed stats. Instances come from an item id (master only), from an inventory slot (owned
 * item), or from explicit level, skill and material values used when previewing a merge. CalcParam
 * has to run after the master and entity are set, because the stats getters read mParam rather
 * than recomputing. Skill lookups go through a static cache shared by every instance, and UI panel
 * flags are bits in the inherited mPanelState.
 */
using System.Collections.Generic;
using UnityEngine;

public class cPartsInfo : cItemInfo {
    /* パラメータ */
    //-------------------------------------------------------------------------
    // 以下の状態は、装備中パーツを表すのに使用している
    // パーツを子供のドレスに適用した状態はここでは見ない
    // ボタン種別で、更衣か希望リストかの状態になるので、
    // 装備状態はそちらで見る。
    // ここでは、普遍的な装備中を見ている
    //-------------------------------------------------------------------------
    private const uint cStateEquipped = 0x00000001; // 装備中
    private const uint cStateTryOned = 0x00000002; // 試着中 ..システムで子供に与えんどうか確認する為、試着をさせている状態を指す
    private const uint cStateUsed = 0x00000004; // 使用中
    //-------------------------------------------------------------------------
    private const uint cStateBreakLimit = 0x00000010; // 限界突破ダイアログ表示
    private const uint cStateSkillLevelUp = 0x00000020; // スキルレベル限界到達ダイアログ表示
    //-------------------------------------------------------------------------

    private string m_who = string.Empty;   // このパーツをつけている親の名前

    //-------------------------------------------------------------------------

    private GameSys.Data.IDB.Impl.MstParts mParts;
    /// <summary>
    /// Per-item growth state: level, expansion, skill levels and merged materials. When it is null,
    /// Level reads 1 and skill levels fall back to the master's natural levels.
    /// </summary>
    private GameSys.Data.IDB.Impl.PartsEntity mPartsEntity;
    /// <summary>
    /// Client-side display data (name, colour, model, camera, grow type) loaded by the item id.
    /// </summary>
    private cPartsData mPartsData;
    /// <summary>
    /// Computed stats: master base values at Level plus merged material bonuses, filled by
    /// CalcParam.
    /// </summary>
    private cPartsParam mParam;

    /* アクセスメソッド */
    //-------------------------------------------------------------------------
    public cPartsInfo(string itemId)
        : base(itemId)
    {
        // Master-only instance with no entity. The stats are initialised at level 1 and CalcParam
        // is not called, so material bonuses never apply here.
        if (mParam == null) mParam = new cPartsParam();
        GameSys.Data.IDB.Impl.MstPartsList table = IDBManager.Instance[GameSys.Data.IDB.eIDBD.m_parts] as GameSys.Data.IDB.Impl.MstPartsList;
        mParts = table[itemId];

        mPartsData = cDataContainerUtl.LoadData<cPartsData>(ItemId);

        if (mParts != null)
        {
            // When the id is missing from the table, mParam stays at its freshly constructed
            // values.
            mParam.BaseParam(mParts, 1); // レベル情報なしで初期化
        }
    }

    /// <summary>
    /// Owned-item instance built from a user inventory slot.
    /// </summary>
    public cPartsInfo(GameSys.Data.IDB.Impl.InventorySlot inventorySlot)
        : base(inventorySlot)
    {
        GameSys.Data.IDB.Impl.MstPartsList table = IDBManager.Instance[GameSys.Data.IDB.eIDBD.m_parts] as GameSys.Data.IDB.Impl.MstPartsList;
        mParts = table[inventorySlot.itemId];
        // On a missing master this returns early, leaving mParam null, so the POW through GAU
        // getters report 0 and CalcParam has not run.
        if (mParts == null)
        {
            Debug.LogError("no parts-data(MstParts) : " + inventorySlot.itemId);
            return;
        }

        mPartsData = cDataContainerUtl.LoadData<cPartsData>(ItemId);

        // Entity number 0 means the slot has no growth entity. Level then stays 1 and the skills
        // use master values.
        if (inventorySlot.itemEntityNo != 0)
        {
            GameSys.Data.IDB.Impl.UserPartsEntities table_parts = IDBManager.Instance[GameSys.Data.IDB.eIDBD.parts_entity] as GameSys.Data.IDB.Impl.UserPartsEntities;
            mPartsEntity = table_parts[inventorySlot.itemEntityNo.ToString()];
        }

        // Must run after mPartsEntity is assigned, because the stats depend on the entity's level
        // and materials.
        CalcParam();
    }

    //-------------------------------------------------------------------------
    // 合成時解析の為のインスタンス生成方法なので、成長度,キャラの成長スキルは、[そのパーツが持っているスキル]に近い挙動をする
    //-------------------------------------------------------------------------
    public cPartsInfo(string itemId, uint level, uint lvExpanded, uint skillLv, uint skillLv2, uint skillLv3, uint[] mtrls)
        : base(itemId)
    {
        if (mParam == null) mParam = new cPartsParam();
        GameSys.Data.IDB.Impl.MstPartsList table = IDBManager.Instance[GameSys.Data.IDB.eIDBD.m_parts] as GameSys.Data.IDB.Impl.MstPartsList;
        mParts = table[itemId];

        mPartsData = cDataContainerUtl.LoadData<cPartsData>(ItemId);

        // Synthetic entity used only for merge analysis, so the getters see the given level and
        // skill levels as if the item owned them.
        mPartsEntity = new GameSys.Data.IDB.Impl.PartsEntity();
        mPartsEntity.level = level;
        mPartsEntity.lvExpanded = lvExpanded;
        mPartsEntity.skillLv = skillLv;
        mPartsEntity.skillLv_2 = skillLv2;
        mPartsEntity.skillLv_3 = skillLv3;
        // A null array leaves all five material slots at their defaults. At most the first five
        // entries are used and extras are ignored, e.g. a 7-element array fills slots 1–5 only.
        if (mtrls != null)
        {
            if (0 < mtrls.Length) mPartsEntity.mergedMaterial_1 = mtrls[0];
            if (1 < mtrls.Length) mPartsEntity.mergedMaterial_2 = mtrls[1];
            if (2 < mtrls.Length) mPartsEntity.mergedMaterial_3 = mtrls[2];
            if (3 < mtrls.Length) mPartsEntity.mergedMaterial_4 = mtrls[3];
            if (4 < mtrls.Length) mPartsEntity.mergedMaterial_5 = mtrls[4];
        }

        CalcParam();
    }

    //-------------------------------------------------------------------------
    public cPartsInfo() {
    }

    //-------------------------------------------------------------------------
    public cPartsInfo(cPartsInfo src0) {
        // 参照を共有させるShallowコピーを行う。
        ShallowCopyFrom(src0);
    }

    //--------------------------------------------
    private static Dictionary<string, cSkillData> skillCacheDictionary = new Dictionary<string, cSkillData>();

    //--------------------------------------------
    public string Who {
        // Free-form name string set by callers. Nothing in this class reads it.
        get { return m_who; }
        set { m_who = value; }
    }

    //--------------------------------------------
    // 装備中
    public void setEquipped() { setButtonTypeState(cStateEquipped); }
    /// <summary>
    /// The set variants go through the base setButtonTypeState. The or, clr and is variants work
    /// directly on the mPanelState bitmask, so several flags can be held together, e.g. 0x01 | 0x04
    /// for equipped and used.
    /// </summary>
    public void orEquipped() { cUtl.orFlag(ref mPanelState, cStateEquipped); }
    public void clrEquipped() { cUtl.clrFlag(ref mPanelState, cStateEquipped); }
    public bool isEquipped() { return cUtl.isFlag(mPanelState, cStateEquipped); }

    // 使用中
    public void setUsed() { setButtonTypeState(cStateUsed); }
    public void orUsed() { cUtl.orFlag(ref mPanelState, cStateUsed); }
    public void clrUsed() { cUtl.clrFlag(ref mPanelState, cStateUsed); }
    public bool isUsed() { return cUtl.isFlag(mPanelState, cStateUsed); }

    // 試着中
    public void setTryOned() { setButtonTypeState(cStateTryOned); }
    public void orTryOned() { cUtl.orFlag(ref mPanelState, cStateTryOned); }
    public void clrTryOned() { cUtl.clrFlag(ref mPanelState, cStateTryOned); }
    public bool isTryOned() { return cUtl.isFlag(mPanelState, cStateTryOned); }

    // 限界突破ダイアログ表示
    public void setBreakLimit() { setButtonTypeState(cStateBreakLimit); }
    public void orBreakLimit() { cUtl.orFlag(ref mPanelState, cStateBreakLimit); }
    public void clrBreakLimit() { cUtl.clrFlag(ref mPanelState, cStateBreakLimit); }
    public bool isBreakLimit() { return cUtl.isFlag(mPanelState, cStateBreakLimit); }

    // スキルレベル限界到達ダイアログ表示
    public void setSkillLevelUp() { setButtonTypeState(cStateSkillLevelUp); }
    public void orSkillLevelUp() { cUtl.orFlag(ref mPanelState, cStateSkillLevelUp); }
    public void clrSkillLevelUp() { cUtl.clrFlag(ref mPanelState, cStateSkillLevelUp); }
    public bool isSkillLevelUp() { return cUtl.isFlag(mPanelState, cStateSkillLevelUp); }

    /// <summary>
    /// These seven read the computed mParam values, which include material bonuses, and report 0
    /// before any mParam exists. Compare Power through GaugeSpeed below, which ask the master
    /// directly.
    /// </summary>
    public uint POW { get { return mParam != null ? (uint)mParam.power : 0; } }
    public uint SPD { get { return mParam != null ? (uint)mParam.speed : 0; } }
    public uint TEC { get { return mParam != null ? (uint)mParam.technique : 0; } }
    public uint STA { get { return mParam != null ? (uint)mParam.stamina : 0; } }
    public uint MEN { get { return mParam != null ? (uint)mParam.mental : 0; } }
    public uint HEA { get { return mParam != null ? (uint)mParam.heat : 0; } }
    public uint GAU { get { return mParam != null ? (uint)mParam.gaugespeed : 0; } }

    /// <summary>
    /// Resistances read straight from mParam with no null fallback.
    /// </summary>
    public uint RESHEA { get { return mParam.resistHeat; } }
    public uint RESRAI { get { return mParam.resistRain; } }
    public uint RESSNO { get { return mParam.resistSnow; } }
    public uint RESDES { get { return mParam.resistDesert; } }
    public uint RESWIN { get { return mParam.resistWind; } }

    /// <summary>
    /// Raw component accessors. Callers receive the shared references, not copies.
    /// </summary>
    public GameSys.Data.IDB.Impl.MstParts Master { get { return mParts; } }
    public GameSys.Data.IDB.Impl.PartsEntity Entity { get { return mPartsEntity; } }
    public cPartsData ClData { get { return mPartsData; } }
    public cPartsParam Param { get { return mParam; } }

    //-------------------------------------------------------------------------
    public static void ClearSkillCache() { skillCacheDictionary.Clear(); }

    //-------------------------------------------------------------------------
    public static cPartsInfo Create(uint slotNo)
    {
        // Slot number 0 is treated as "no item" and yields null. Other numbers are looked up as
        // string keys in the user inventory table.
        if (slotNo == 0) return null;

        GameSys.Data.IDB.Impl.UserInventory table = IDBManager.Instance[GameSys.Data.IDB.eIDBD.user_inventory] as GameSys.Data.IDB.Impl.UserInventory;
        GameSys.Data.IDB.Impl.InventorySlot inv = table[slotNo.ToString()];

        return new cPartsInfo(inv);
    }

    /* 最終層の実体とメソッド */
    //-------------------------------------------------------------------------
    public void DeepCopyFrom(cPartsInfo src0) {
        // 深いコピー。
        CopyFrom(src0);
        // The master record and client data are shared read-only references even in the deep copy.
        mParts = src0.mParts;

        // The entity and params get fresh objects, so later level or material changes on the copy
        // don't leak into the source.
        mPartsEntity = new GameSys.Data.IDB.Impl.PartsEntity(src0.mPartsEntity);

        mPartsData = src0.mPartsData;

        mParam = new cPartsParam(src0.mParam);
    }

    //-------------------------------------------------------------------------
    public void ShallowCopyFrom(cPartsInfo src0) {
        // 浅いコピー。
        CopyFrom(src0);
        // Every reference is shared here. Recalculating params or editing the entity on either
        // instance affects both.
        mParts = src0.mParts;
        mPartsEntity = src0.mPartsEntity;
        mPartsData = src0.mPartsData;
        mParam = src0.mParam;
    }

    //-------------------------------------------------------------------------
    public static cPartsInfo Clone(cPartsInfo src0) {
        // 複製を作る。
        cPartsInfo dup = new cPartsInfo();
        // A default-constructed instance plus DeepCopyFrom gives an independent entity and param
        // object.
        dup.DeepCopyFrom(src0);
        return dup;
    }

    //-------------------------------------------------------------------------
    public bool Equals(cPartsInfo src0) {
        bool flag = true;
        // This is an overload taking cPartsInfo, so object.Equals and GetHashCode are not changed
        // by it.
        if (this == src0) { // 同じインスタンスかリファレンス比較。
            return true;
        }
        // Master and client data compare by reference only. Two instances loaded separately for
        // the same id are equal only if the loaders returned the same objects.
        if (mParts != src0.mParts) {
            flag = false;
        }
        if (mPartsData != src0.mPartsData) {
            flag = false;
        }
        // The entity matches when both references are the same (including both null) or when its
        // Equals reports equality.
        if (mPartsEntity != src0.mPartsEntity && (mPartsEntity == null || !mPartsEntity.Equals(src0.mPartsEntity))) {
            flag = false;
        }
        // Every component is checked, and any single mismatch makes the result false.
        if (mParam != src0.mParam && !mParam.Equals(src0.mParam)) {
            flag = false;
        }
        return flag;
    }

    //-------------------------------------------------------------------------
    public void CalcParam()
    {
        // Recomputes from scratch each call: base values at the current Level, then material
        // additions.
        if (mParam == null) mParam = new cPartsParam();
        mParam.BaseParam(mParts, Level);
        // Without an entity there are no merged materials, so only base values at level 1 remain.
        if (mPartsEntity == null) return;

        // All five slots are passed in order, including empty ones holding 0.
        mParam.AddMaterial1(mPartsEntity.mergedMaterial_1);
        mParam.AddMaterial1(mPartsEntity.mergedMaterial_2);
        mParam.AddMaterial1(mPartsEntity.mergedMaterial_3);
        mParam.AddMaterial1(mPartsEntity.mergedMaterial_4);
        mParam.AddMaterial1(mPartsEntity.mergedMaterial_5);
    }

    public void DebugDump(string strTitle = "")
    {
        // Logs the seven mParam-based stats as one comma-joined line, e.g. "+++ title : POW:10,
        // SPD:5, ...".
        var str_list = new string[]{
            "POW:" + POW,
            "SPD:" + SPD,
            "TEC:" + TEC,
            "STA:" + STA,
            "MEN:" + MEN,
            "HEA:" + HEA,
            "GAU:" + GAU,
        };
        string s1 = string.Join(", ", str_list);
        Debug.Log("+++ " + strTitle + " : " + s1);
    }

    //------------------------------------------------------------------------- アクセサ
    public override EvviNix.Game.Const.eItemType ItemType {
        get {
            return EvviNix.Game.Const.eItemType.PART;
        }
    }

    public override uint ItemNo {
        get {
            // Model id from the client data, or 0 when it is missing.
            return (uint)((mPartsData != null) ? mPartsData.ModelId : 0);
        }
    }

    public override string Name {
        get {
            return (mPartsData != null) ? mPartsData.Name : string.Empty;
        }
    }

    public override string ColorName {
        get {
            return (mPartsData != null) ? mPartsData.ColorName : string.Empty;
        }
    }

    public override string IconName {
        get {
            // Built from the region-derived dress type and the colour name. Without a master,
            // DressType is Max.
            return cDressType.GetIconSpriteName(DressType, ColorName);
        }
    }

    //-----
    public int CameraId {
        get {
            return (mPartsData != null) ? mPartsData.CameraId : 0;
        }
    }

    public int GrowType {
        get {
            return (mPartsData != null) ? mPartsData.GrowTypeTxt : 0;
        }
    }

    public int ParamMaxType
    {
        get
        {
            return (mPartsData != null) ? mPartsData.ParamMaxTypeTxt : 0;
        }
    }

    public bool hasWetTex {
        get {
            return mPartsData != null && mPartsData.WetTex;
        }
    }

    //-----
    public uint EntityNo {
        get
        {
            uint val = 0;
            // EntityNo and Exp come from the base inventory info, while Level and DevotedExp come
            // from mPartsEntity.
            if (mInventoryInfo != null) {
                val = mInventoryInfo.EntityNo;
            }
            return val;
        }
    }

    public uint Exp {
        get {
            uint val = 0;
            if (mInventoryInfo != null) {
                val = mInventoryInfo.Exp;
            }
            return val;
        }
    }

    public uint NextNeedExp {
        get {
            // Experience still needed to reach the next level: the threshold for Level+1 minus the
            // current Exp.
            return NextExp - Exp;
        }
    }
    public uint NextExp {
        get {
            // The level map is chosen by LvMapClass. The value is the need for Level+1 only, not a
            // cumulative total, matching how PredictLevel subtracts per level.
            cDressLevelMap dlm = cDressCompositionLevel.GetLevelMap0(LvMapClass);
            int nextLevel = (int)Level + 1;
            int next_exp = dlm.GetNeedExp(nextLevel);

            return (uint)next_exp;
        }
    }

    public float ExpRate {
        get {
            // A map that returns 0 for the next level is treated as a full bar (1). Otherwise e.g.
            // Exp 30 of NextExp 120 gives 0.25.
            if (NextExp <= 0)
                return 1;
            return (float)Exp / NextExp;
        }
    }

    public uint Level {
        get {
            uint val = 1;
            if (mPartsEntity != null) {
                // An existing entity's level is used as is. Only a missing entity yields 1.
                val = mPartsEntity.level;
            }
            return val;
        }
    }

    public uint LevelLimit {
        get {
            // Each expansion adds 10 levels, e.g. master limit 50 with 2 expansions gives 70.
            return (mParts != null) ? mParts.levelLimit + LevelExpanded * 10 : 0;
        }
    }

    public uint LevelExpandMax {
        get
        {
            return (mParts != null) ? mParts.lvExpandedLimit : 0;
        }
    }

    public uint LevelExpanded {
        get
        {
            uint val = 0;
            if (mPartsEntity != null) {
                val = mPartsEntity.lvExpanded;
            }
            return val;
        }
    }

    public uint DevotedExp {
        get {
            uint val = 0;
            if (mPartsEntity != null) {
                val = mPartsEntity.devotedExp;
            }
            return val;
        }
    }

    public int PredictLevel(int exp0) {
        // Simulates levelling with exp0 added to the current Exp.
        int after_exp = (int)Exp + exp0;
        cDressLevelMap dlm = cDressCompositionLevel.GetLevelMap0(LvMapClass);
        int nextLevel = (int)Level + 1;
        // Each loop pays for one level at a time. Example: Level 3, Exp 20, exp0 100 gives 120;
        // with needs 50 for level 4 and 60 for level 5, 10 remains; if level 6 needs 80 the loop
        // stops with nextLevel 6.
        while (true) {
            int need_exp = dlm.GetNeedExp(nextLevel);
            // A 0 need marks the end of the map, which stops the loop even with experience left
            // over.
            if (need_exp == 0) break;
            if (after_exp < need_exp) break;
            after_exp -= need_exp;
            nextLevel++;
        }
        // The last level reached is nextLevel-1 (5 in the example), capped by LevelLimit including
        // expansions.
        return Mathf.Min(nextLevel - 1, (int)LevelLimit);
    }

    public void GetExpBarValueAfterLevelUp(ref int current, ref int rest, ref bool isEnableRestText, int targetLevel, int exp, cPartsInfo baseDressInfo) {
        // isEnableRestText : 残り経験値テキストのEnable。特定条件下では、Falseで返す。
        int after_exp = (int)Exp + exp;

        // Fills bar values for a preview where exp is added to this part. The limits come from
        // baseDressInfo, but Exp, Level and the level map come from this instance.
        cDressLevelMap dlm = cDressCompositionLevel.GetLevelMap0(LvMapClass);

		 // Held fixed at false, so the first clause below reduces to "base dress already at its
		 // level limit".
		 bool isNeoHuman = false;

        // && binds tighter than ||, so this reads (base at limit and not isNeoHuman) or (target
        // reaches base limit).
        if( baseDressInfo.Level == baseDressInfo.LevelLimit && !isNeoHuman ||
			targetLevel >= (int)baseDressInfo.LevelLimit
		  ) {
            // At or past the limit the bar shows full (current 1, rest 0) and the remaining-exp
            // text is hidden.
            current = 1;
            rest = 0;
            isEnableRestText = false;
        }
        else {
            isEnableRestText = true;
            current = 0;
            rest = 0;

            // Same per-level walk as PredictLevel. current is the progress into the first level
            // not reached and rest is what is still needed for it; both stay 0 if the map ends
            // first.
            int nextLevel = (int)Level + 1;
            while (true) {
                int need_exp = dlm.GetNeedExp(nextLevel);
                if (need_exp == 0) {
                    break;
                }
                if (after_exp < need_exp) {
                    current = after_exp;
                    rest = need_exp - after_exp;
                    break;
                }
                after_exp -= need_exp;
                nextLevel++;
            }
        }
    }

    //-----
    public string GetSkillId(int nIdx) {
        // Indices 0–2 select the first, second or third skill. Any other index gives the empty or
        // zero default, and the three methods below follow the same rule.
        switch (nIdx) {
            case 0:
                return SkillId;

            case 1:
                return SkillId2;

            case 2:
                return SkillId3;

            default:
                return string.Empty;
        }
    }

    public uint GetSkillLevel(int nIdx) {
        switch (nIdx) {
            case 0:
                return SkillLevel;

            case 1:
                return SkillLevel2;

            case 2:
                return SkillLevel3;

            default:
                return 0;
        }
    }

    public uint GetSkillLevelLimit(int nIdx) {
        switch (nIdx) {
            case 0:
                return SkillLevelLimit;

            case 1:
                return SkillLevelLimit2;

            case 2:
                return SkillLevelLimit3;

            default:
                return 0;
        }
    }

    public cSkillData GetSkillData(int nIdx) {
        switch (nIdx) {
            case 0:
                return SkillData;

            case 1:
                return SkillData2;

            case 2:
                return SkillData3;

            default:
                return null;
        }
    }

    public string GetSkillName(int nIdx) {
        cSkillData csd = GetSkillData(nIdx);
        return csd != null ? csd.Name : string.Empty;
    }

    public int GetSkillRarity(int nIdx) {
        cSkillData csd = GetSkillData(nIdx);
        return csd != null ? csd.Rarity : 0;
    }

    public uint SkillLevel {
        get {
            // The entity's skill level replaces the master's natural level whenever an entity
            // exists, even when that level is 0.
            uint val = mParts != null ? mParts.natureSkillLv : 0;
            if (mPartsEntity != null) {
                val = mPartsEntity.skillLv;
            }
            return val;
        }
    }

    public uint SkillLevel2 {
        get {
            uint val = mParts != null ? mParts.natureSkillLv_2 : 0;
            if (mPartsEntity != null) {
                val = mPartsEntity.skillLv_2;
            }
            return val;
        }
    }

    public uint SkillLevel3 {
        get {
            uint val = mParts != null ? mParts.natureSkillLv_3 : 0;
            if (mPartsEntity != null) {
                val = mPartsEntity.skillLv_3;
            }
            return val;
        }
    }

    public uint SkillLevelLimit {
        get {
            return mParts != null ? mParts.skillLvLimit : 0;
        }
    }

    public uint SkillLevelLimit2 {
        get {
            return mParts != null ? mParts.skillLvLimit_2 : 0;
        }
    }

    public uint SkillLevelLimit3 {
        get {
            return mParts != null ? mParts.skillLvLimit_3 : 0;
        }
    }

    public string SkillId {
        get {
            return mParts != null ? mParts.natureSkillId : string.Empty;
        }
    }

    public string SkillId2 {
        get {
            return mParts != null ? mParts.natureSkillId_2 : string.Empty;
        }
    }

    public string SkillId3 {
        get {
            return mParts != null ? mParts.natureSkillId_3 : string.Empty;
        }
    }

    public string SkillName {
        get {
            // Loads directly each call and does not use the shared skill cache used by SkillData.
            cSkillData csd = cDataContainerUtl.LoadData<cSkillData>(SkillId, SkillLevel);
            if (csd == null) {
                return string.Empty;
            }
            return csd.Name;
        }
    }

    //-------------------------------------------------------------------------
    private cSkillData GetSkillCache(string skillPath) {
        // A stored null counts as a miss, so an id/level pair that failed to load is loaded again
        // (and logged again) on every access.
        if (skillCacheDictionary.ContainsKey(skillPath)) {
            cSkillData skillCache = skillCacheDictionary[skillPath];
            if (skillCache != null) {
                return skillCache;
            }
        }
        return null;
    }

    //-------------------------------------------------------------------------
    private bool CheckSkillNull(string skillPath) {
        // The path "null_0" marks the placeholder skill id "null" at level 0, which is
        // short-circuited to no skill without any load.
        return "null_0".Equals(skillPath);
    }

    //-------------------------------------------------------------------------
    public cSkillData SkillData {
        get {
            // The cache key joins id and level, e.g. id "sk01" at level 3 becomes "sk01_3", so
            // each level caches separately.
            string skillPath = SkillId + "_" + SkillLevel;
            if (CheckSkillNull(skillPath)) { return null; }
            
            // The cache is static and shared across all part instances until ClearSkillCache
            // empties it.
            var skillCache = GetSkillCache(skillPath);
            if (skillCache != null) return skillCache;

            // A failed load with level 0 is quiet. Only a nonzero level logs an error.
            cSkillData csd = cDataContainerUtl.LoadData<cSkillData>(SkillId, SkillLevel);
            if (csd == null && SkillLevel != 0) {
                Debug.LogError("no cSkillData.1 id:{0} lv:{1}", SkillId, SkillLevel);
            }
            
            // Null results are stored too, but GetSkillCache ignores them, so they never
            // short-circuit later loads.
            skillCacheDictionary[skillPath] = csd;
            return csd;
        }
    }

    public cSkillData SkillData2 {
        get {
            // Same cache flow as SkillData, applied to the second skill slot.
            string skillPath = SkillId2 + "_" + SkillLevel2;
            if (CheckSkillNull(skillPath)) { return null; }
            
            var skillCache = GetSkillCache(skillPath);
            if (skillCache != null) return skillCache;

            cSkillData csd = cDataContainerUtl.LoadData<cSkillData>(SkillId2, SkillLevel2);
            if (csd == null && SkillLevel2 != 0) {
                Debug.LogError("no cSkillData.2 id:{0} lv:{1}", SkillId2, SkillLevel2);
            }
            
            skillCacheDictionary[skillPath] = csd;
            return csd;
        }
    }

    public cSkillData SkillData3 {
        get {
            // Same cache flow as SkillData, applied to the third skill slot.
            string skillPath = SkillId3 + "_" + SkillLevel3;
            if (CheckSkillNull(skillPath)) { return null; }

            var skillCache = GetSkillCache(skillPath);
            if (skillCache != null) return skillCache;

            cSkillData csd = cDataContainerUtl.LoadData<cSkillData>(SkillId3, SkillLevel3);

            if (csd == null && SkillLevel3 != 0) {
                Debug.LogError("no cSkillData.3 id:{0} lv:{1}", SkillId3, SkillLevel3);
            }
            
            skillCacheDictionary[skillPath] = csd;
            return csd;
        }
    }

    //-------------------------------------------------------------------------
    public List<cSkillData> SkillList
    {
        get {
            // Slots that resolve to null are skipped, so list positions need not match
            // GetSkillData indices, e.g. skills in slots 1 and 3 give a two-element list.
            List<cSkillData> skillList = new List<cSkillData>();
            cSkillData csd = null;
            csd = SkillData;
            if (csd != null) {
                skillList.Add(csd);
            }
            csd = SkillData2; if (csd != null) {
                skillList.Add(csd);
            }
            csd = SkillData3; if (csd != null) {
                skillList.Add(csd);
            }

            return skillList;
        }
    }

    //-------------------------------------------------------------------------
    public int GetSkillCount() {
        int cnt = 0;

        // A slot counts when its id is neither empty nor the placeholder "null". Without a master
        // all ids are empty and the count is 0.
        if (SkillId != string.Empty && SkillId != "null") {
            cnt++;
        }

        if (SkillId2 != string.Empty && SkillId2 != "null") {
            cnt++;
        }

        if (SkillId3 != string.Empty && SkillId3 != "null") {
            cnt++;
        }

        return cnt;
    }    

    //-----
    public override uint Rarity {
        get {
            return mParts != null ? mParts.rarity : 0;
        }
    }

    public uint Power {
        get {
            // Power through GaugeSpeed ask the master for the current Level directly, without the
            // material bonuses that POW and the others carry.
            return GetPower(Level);
        }
    }

    public uint Speed {
        get {
            return GetSpeed(Level);
        }
    }

    public uint Technique {
        get {
            return GetTechnique(Level);
        }
    }

    public uint Stamina {
        get {
            return GetStamina(Level);
        }
    }

    public uint Mental {
        get {
            return GetMental(Level);
        }
    }

    public uint Heat {
        get {
            return GetHeat(Level);
        }
    }

    public uint GaugeSpeed {
        get {
            return GetGaugeSpeed(Level);
        }
    }

    public override uint SalesPrice {
        get {
            uint val = 0;
            if (mParts != null) {
                // The master sales price goes through a double and truncates on the cast to uint.
                double tmp = mParts.salesPrice;
                val = (uint)tmp;
            }
            return val;
        }
    }

    public override uint CompositeExp {
        get {
            uint val = 0;
            if (mParts != null) {
                // Truncates the float sum, e.g. 139.6 becomes 139.
                val = (uint)CompositeExpFloat;
            }
            return val;
        }
    }

    public float CompositeExpFloat {
        get {
            float val = 0.0f;
            if (mParts != null) {
                float tmp = mParts.compositeExp;
                // Devoted experience counts at 80%, e.g. base 100 with 50 devoted gives 100 + 40 =
                // 140.
                val = tmp + DevotedExp * 0.8f;
            }
            return val;
        }
    }

    // [test]外部参照：cPartsMaterial
    public string Type {//占有チェック用
        get {
            // Raw type text from the master, used as-is for occupancy checks.
            return mParts != null ? mParts.typeJson : string.Empty;
        }
    }

    public List<string> DressTypeIconNames {
        get {
            List<string> list = null;
            if( mParts != null ) {
                // Returns null rather than an empty list when no master is loaded.
                list = mParts.typeList.GetIconNames();
            }
            return list;
        }
    }

    public string DressTypeDescriptions
    {
        get
        {
            string text = null;
            if (mParts != null && mParts.typeList != null)
            {
                text = mParts.typeList.GetTypeName();
            }
            return text;
        }
    }

    // 表示ソート用値を返す。
    // 1 -> 2 -> 4 -> 8 ...
    public ulong DressTypeSortValue
    {
        get
        {
            if (mParts != null && mParts.typeList != null)
            {
                // Builds a bit set from the type numbers, with every bit shifted by 7 times the
                // smallest type's index.
                List<int> type_no_list = mParts.typeList.GetTypeNos();
                if (type_no_list != null)
                {
                    int base_shift = -1;
                    ulong sort_id = 0;
                    // Sorting ascending makes the first non-negative index the base for the shift,
                    // so the smallest type dominates ordering.
                    type_no_list.Sort((a, b) => a - b);
                    type_no_list.ForEach((v) =>
                    {
                        int idx = v - 1;
                        if (0 <= idx)
                        {
                            if (base_shift < 0) base_shift = idx;
                            // Example: types [2,3] give indices 1 and 2 and base 1, so (2<<7) +
                            // (4<<7) = 256 + 512 = 768. Type numbers of 0 or below are skipped.
                            sort_id += (ulong)(1 << idx) << (((7 * base_shift) & 63));
                        }
                    }
                    );
                    return sort_id;
                }
            }
            return 0;
        }
    }

    // ある所持素材をこの服として、指定レベルまで育てるのに必要なExp量
    private int CalcTotalExp() {
        // Cumulative experience the level map reports up to the current Level.
        cDressLevelMap dlm = cDressCompositionLevel.GetLevelMap0(LvMapClass);
        int totalExp = dlm.CalcTotalExp((int)Level);
        // Progress toward the next level is added only below the limit. At the limit the stored
        // Exp is left out of the total.
        if (Level < LevelLimit) {
            totalExp += (int)Exp;
        }
        return totalExp;
    }

    // ある素材が出す経験値をコストに変換して戻す(固定値!!)
    public uint CompositeCost {
        get {
            uint baseCost = 0;
            float iniCost = 50;
            // Multiplies 50 by 1.07 once per level above 1, giving 50·1.07^(Level−1).
            for( uint i = Level, j = 1; j < i; j++ ) {
                iniCost *= 1.07f;
            }
            // Rounded up, e.g. level 1 gives 50, level 2 gives 53.5 → 54 and level 3 gives about
            // 57.2 → 58.
            baseCost = (uint)Mathf.CeilToInt(iniCost);
            
            return baseCost;
        }
    }

    public virtual cDressType.eDressType DressType {
        get {
            // Without a master this reports Max, which IconName then uses as well.
            return mParts != null ? cDressType.ConvertPartsRegionTypeToDressType(mParts.regionType) : cDressType.eDressType.Max;
        }
    }

    public virtual string LvMapClass {
        get {
            // Without a master the level map class falls back to "Grw02", so the exp getters still
            // find a map.
            return mParts != null ? mParts.lvMapClass : "Grw02";
        }
    }
    //-------------------------------------------------------------------------
    public uint GetPower(uint level = 1) {
        // The level defaults to 1 for these per-stat queries. Each returns 0 when no master is
        // loaded.
        return mParts != null ? mParts.GetPower(level) : 0;
    }

    public uint GetSpeed(uint level = 1) {
        return mParts != null ? mParts.GetSpeed(level) : 0;
    }

    public uint GetTechnique(uint level = 1) {
        return mParts != null ? mParts.GetTechnique(level) : 0;
    }

    public uint GetStamina(uint level = 1) {
        return mParts != null ? mParts.GetStamina(level) : 0;
    }

    public uint GetMental(uint level = 1) {
        return mParts != null ? mParts.GetMental(level) : 0;
    }

    public uint GetHeat(uint level = 1) {
        return mParts != null ? mParts.GetHeat(level) : 0;
    }

    public uint GetGaugeSpeed(uint level = 1) {
        return mParts != null ? mParts.GetGaugeSpeed(level) : 0;
    }

    public uint GetResistHeat(uint level = 1) {
        return mParts != null ? mParts.GetResistHeat(level) : 0;
    }

    public uint GetResistRain(uint level = 1) {
        return mParts != null ? mParts.GetResistRain(level) : 0;
    }

    public uint GetResistSnow(uint level = 1) {
        return mParts != null ? mParts.GetResistSnow(level) : 0;
    }

    public uint GetResistDesert(uint level = 1) {
        return mParts != null ? mParts.GetResistDesert(level) : 0;
    }

    public uint GetResistWind(uint level = 1) {
        return mParts != null ? mParts.GetResistWind(level) : 0;
    }

    //-------------------------------------------------------------------------
    public cRaceDollStatusInfo GetLevelStatus(uint level) {
        // Packs the seven master stats at an arbitrary level into a status object, e.g. to preview
        // values at a different level. Material bonuses are not included.
        uint pow = GetPower(level);
        uint spd = GetSpeed(level);
        uint tec = GetTechnique(level);
        uint sta = GetStamina(level);
        uint men = GetMental(level);
        uint hea = GetHeat(level);
        uint gau = GetGaugeSpeed(level);
        cRaceDollStatusInfo status = new cRaceDollStatusInfo((int)pow, (int)spd, (int)tec, (int)sta, (int)men, (int)hea, (int)gau);
        status.Level = (int)level;
        return status;
    }

    //-------------------------------------------------------------------------
    public cResistInfo GetLevelResist(uint level) {
        // Packs the five master resistances at the given level. Material bonuses are not included.
        uint hea = GetResistHeat(level);
        uint rai = GetResistRain(level);
        uint sno = GetResistSnow(level);
        uint des = GetResistDesert(level);
        uint win = GetResistWind(level);
        cResistInfo resist = new cResistInfo((int)hea, (int)rai, (int)sno, (int)des, (int)win);
        return resist;
    }

    //-------------------------------------------------------------------------
    public static cPartsInfo GetButtonInfo(UIButton button)
    {
        if (button == null) { return null; }
        // The part comes from the cDressInfoViewSimple component on the button's GameObject. A
        // missing button or component yields null.
        cDressInfoViewSimple dress_info_view = button.gameObject.GetComponent<cDressInfoViewSimple>();
        if( dress_info_view == null ) { return null; }
        return dress_info_view.GetInfo();
    }

    //-------------------------------------------------------------------------
    public static cPartsInfo GetButtonInfo(UILongPressEvent button) {
        if( button == null ) { return null; }
        cDressInfoViewSimple dress_info_view = button.gameObject.GetComponent<cDressInfoViewSimple>();
        if( dress_info_view == null ) { return null; }
        return dress_info_view.GetInfo();
    }

    //-------------------------------------------------------------------------
    public uint[] GetMaterials() {
        // Without an entity this returns an empty array, never null.
        List<uint> items = new List<uint>();
        if (mPartsEntity == null) {
            return items.ToArray();
        }

        // Slots holding 0 are skipped, so the result is compacted, e.g. materials only in slots 2
        // and 5 give a two-element array.
        if (mPartsEntity.mergedMaterial_1 != 0) {
            items.Add(mPartsEntity.mergedMaterial_1);
        }
        if (mPartsEntity.mergedMaterial_2 != 0) {
            items.Add(mPartsEntity.mergedMaterial_2);
        }
        if (mPartsEntity.mergedMaterial_3 != 0) {
            items.Add(mPartsEntity.mergedMaterial_3);
        }
        if (mPartsEntity.mergedMaterial_4 != 0) {
            items.Add(mPartsEntity.mergedMaterial_4);
        }
        if (mPartsEntity.mergedMaterial_5 != 0) {
            items.Add(mPartsEntity.mergedMaterial_5);
        }
        return items.ToArray();
    }

    //-------------------------------------------------------------------------
    public uint CountMaterials() {
        if (mPartsEntity == null) {
            return 0;
        }

        uint cnt = 0;
        // Counts the same nonzero slots GetMaterials would return, without allocating.
        if (mPartsEntity.mergedMaterial_1 != 0) {
            cnt++;
        }
        if (mPartsEntity.mergedMaterial_2 != 0) {
            cnt++;
        }
        if (mPartsEntity.mergedMaterial_3 != 0) {
            cnt++;
        }
        if (mPartsEntity.mergedMaterial_4 != 0) {
            cnt++;
        }
        if (mPartsEntity.mergedMaterial_5 != 0) {
            cnt++;
        }
        return cnt;
    }

    /// <summary>
    /// One row per rarity (1 to 5), and each row lists [minimum level, slot count] pairs in
    /// ascending level order.
    /// </summary>
    private static readonly int[][][] c_MaxMaterialSlot = new int[][][] {
        new int[][]{
            new int[]{1,1},
        },
        new int[][]{ //榴弾
            new int[]{1,1},
            new int[]{30,2}
        },
        new int[][]{//虎徹
            new int[]{1,1},
            new int[]{30,2},
            new int[]{40,3}     
        },
        new int[][] {//レース
            new int[]{1,1},
            new int[]{30,2},
            new int[]{40,3},
            new int[]{50,4}             
        },
        new int[][] {//シャンブル
            new int[]{1,1},
            new int[]{30,2},
            new int[]{40,3},
            new int[]{50,4},
            new int[]{60,5}             
        },
    };

    public int MaxMaterials() {
        // Rarity 0 gives index −1 and therefore no slots.
        int rare_zeroIdx = (int)Rarity - 1;
        int level = (int)Level;//現時点のレベルで判断
        if (rare_zeroIdx < 0) {
            return 0;
        }

        // Rarities above the last row use the last row, e.g. rarity 7 is treated as rarity 5.
        if (c_MaxMaterialSlot.Length - 1 < rare_zeroIdx) {
            rare_zeroIdx = c_MaxMaterialSlot.Length - 1;
        }

        int[][] slot = c_MaxMaterialSlot[rare_zeroIdx];
        int slotCount = slot.Length;
        // Scans from the highest threshold down and takes the first one the current level meets.
        // Example: rarity 3 at level 35 skips {40,3}, matches {30,2} and returns 2.
        for (int i = slotCount - 1; i >= 0; i--) {
            int[] level_slotset = slot[i];
            if (level_slotset[0] <= level) {
                return level_slotset[1];
            }
        }
        
        // Reached only when the level is below every threshold, e.g. level 0.
        return 0;
    }

    public bool CanAddMaterial() {
        // True while filled slots are fewer than allowed at the current level, e.g. 1 filled of 2
        // allowed.
        return CountMaterials() < MaxMaterials();
    }

    //--------------------------------------------
    public bool CanComposite() {
        bool flag = true;
        // A part whose limit including expansions is 1 and that cannot be expanded has no room to
        // grow.
        if (LevelLimit == 1 && LevelExpandMax == 0) {            
            return false;
        }
        return flag;      
    }

    public bool CanEnhance() {
        bool flag = true;
        // Body, Arm and Leg fall through to the checks below, while Hair, Ribbon and Glasses are
        // refused outright. Types not listed also continue to the checks.
        switch (DressType) {
            case cDressType.eDressType.Body:
                //部位チェックはここでは不要
            case cDressType.eDressType.Arm:
                //部位チェックはここでは不要
            case cDressType.eDressType.Leg:

                break;
            
            case cDressType.eDressType.Hair:
                return false;
            case cDressType.eDressType.Ribbon:
                return false;
            case cDressType.eDressType.Glasses:
                return false;

        }

        //当然スロットは空いてないと
        if (CanAddMaterial() == false) {
            return false;
        }

        // After the slot check, enhancement needs both a free material slot and the same growth
        // room CanComposite requires.
        if (LevelLimit == 1 && LevelExpandMax == 0) {
            return false;
        }

        return flag;
    }	
} //public class cPartsInfo : cItemInfo {
