/*
 * Menu-side model of one doll: identity, status, level, life span, condition, tension, turn and
 * rating info, two equipment sets, inherited-skill dictionaries and four cPartsParam values. The
 * parameter equipment set feeds the stats, the visual set feeds appearance, and GetFinalAppear
 * builds from both. The parameter fields stay null until a CalcParameters or CalcEnemyParams
 * overload runs, and each overload sets total to doll plus grown plus parts. BiasParam, the first
 * CalcParameters overload and DollUserDollUpdateInfo look the doll up in user data by UniqueId, so
 * that id must name an existing user doll. ShallowCopyFrom shares every reference, while
 * DeepCopyFrom, used by Clone, gives the copy its own equipment sets, parameter objects and skill
 * dictionaries.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

using GameSys.Data.IDB.Impl;

using cSkillKey = Skill.cSkillKey;


/// <summary>
/// メニュー時ドールパラメータ情報
/// </summary>
public class cMenuDollParameterInfo{

    //! ドールID
    string mDollId = string.Empty;
    //! ドールPID
    uint mDollPid;
    //! 名前
    string mDollName = string.Empty;
    //! ステータス
    cMenuDollStatusInfo mDollStatusInfo;
    //! レベル
    cLevelInfo mLevelInfo;
    //! 年齢
    uint mAge;
    //! 寿命
    cLifeSpanInfo mLifeSpanInfo;
    //! コンディション
    cConditionInfo mConditionInfo;
    //! テンション
    cTensionInfo mTensionInfo;
    //! ターン情報
    cDollTurnInfo mTurnInfo;
    //! レーティング情報
    cRatingInfo mRatingInfo;
    //! パラメータ用リストとゲームで使用するパーツIDリスト
    cMenuDollEquipInfo mParamEquipInfo;
    //! 外見用ビジュアルパーツIDリスト
    cMenuDollEquipInfo mVisualEquipInfo;

    //! ゲームで使用するキャラデータ
    cCharacterData mCharacterData;

    //! マストの継承スキル
    Dictionary<string, cSkillKey> mAwakeSkillList = new Dictionary<string, cSkillKey>();

    //! 継承スキルの設定
    Dictionary<string, cSkillKey> mInheritSkillList = new Dictionary<string, cSkillKey>();

    //! ゲームで使用するステータス
    cPartsParam mDollParam;
    //! 育成で可変したパラメータ
    cPartsParam mGrownParam;
    //! マストドールに対するパーツ加算パラメータ
    cPartsParam mPartsParam;
    //! トータルパラメータ
    cPartsParam mTotalParam;

    //! アバター非表示
    bool mbAlternation;

    /// <summary>
    /// 空のパラメータ情報生成
    /// </summary>
    public cMenuDollParameterInfo(){
    }

    #region// recent struct of unique doll info cart
    /// <summary>
    /// 各情報を指定して生成
    /// </summary>
    /// <param name="uniqueId"></param>
    /// <param name="dollId"></param>
    /// <param name="dollName"></param>
    /// <param name="statusInfo"></param>
    /// <param name="levelInfo"></param>
    /// <param name="equipInfo_p"></param>
    /// <param name="equipInfo_v"></param>
    /// <param name="awakeSkillList"></param>
    /// <param name="inheritSkillList"></param>
    public cMenuDollParameterInfo(int uniqueId, string dollId, string dollName, cMenuDollStatusInfo statusInfo, cLevelInfo levelInfo, cMenuDollEquipInfo equipInfo_p, cMenuDollEquipInfo equipInfo_v, Dictionary<string, cSkillKey> awakeSkillList = null, Dictionary<string, cSkillKey> inheritSkillList = null) {
        // Only identity, status, level, the two equipment sets and the skill lists come from the
        // arguments; age, DollPid, life span, condition, tension, turn and rating get fixed
        // initial values.
        mUniqueId = uniqueId;
        mDollId = dollId;
        mDollPid = 0;
        mDollName = dollName;
        mDollStatusInfo = statusInfo;
        mLevelInfo = levelInfo;

        // 暫定（Cart作成側の情報が実際は不足しているので）
        mAge = 0;
        mLifeSpanInfo = new cLifeSpanInfo(10080);
        mConditionInfo = new cConditionInfo(0);
        mTensionInfo = new cTensionInfo(0, 0);
        mTurnInfo = new cDollTurnInfo(0);
        mRatingInfo = new cRatingInfo(0 , string.Empty);

        mParamEquipInfo = equipInfo_p;
        mVisualEquipInfo = equipInfo_v;

        // キャラデータは更新する必要がない
        mCharacterData = cDollUtl.GetCharaDataFromCache(dollId);
        // Falling back to the character data's name dereferences mCharacterData, so the cache must
        // hold dollId whenever dollName is null or empty.
        if (string.IsNullOrEmpty(mDollName)) {
            mDollName = mCharacterData.Name;
        }

        // 継承スキル情報を設定
        if (awakeSkillList != null)
        {
            // Stores the caller's dictionary itself, not a copy; with null, the field keeps its
            // own empty dictionary.
            mAwakeSkillList = awakeSkillList;
        }

        // 継承スキル情報を設定
        if (inheritSkillList != null)
        {
            mInheritSkillList = inheritSkillList;
        }
    }
    #endregion


    #region// current struct of unique object
    /// <summary>
    /// current doll info struct
    /// </summary>
    /// <param name="dollData">Doll data.</param>
    public cMenuDollParameterInfo(UserDollData dollData){
		// A null doll leaves every field at its default: empty id and name, null infos and
		// equipment sets, and empty skill dictionaries.
		if(dollData == null){
			return;
		}
		cMenuDollStatusInfo dsi0 = new cMenuDollStatusInfo((int)dollData.Power, (int)dollData.Speed, (int)dollData.Technique, (int)dollData.Stamina, (int)dollData.Mental, (int)dollData.Heat, (int)dollData.GaugeSpeed,0);
		cLevelInfo li0 = cLevelInfo.GetDollLevelInfo(dollData);

		cLifeSpanInfo lsi0 = new cLifeSpanInfo((int)dollData.LifetimeLeft);
		cConditionInfo ci0 = new cConditionInfo((int)dollData.Physical);

		MstDoll mst = cDollUtl.GetMstDoll(dollData.dollId);
		// Tension needs the master doll's tensionTerm, so master data must exist for dollId.
		cTensionInfo ti0 = new cTensionInfo(dollData.Tension, mst.tensionTerm);
		cDollTurnInfo tui0 = new cDollTurnInfo(dollData.AgeLiveTime);
		cRatingInfo ri0 = new cRatingInfo((int)dollData.ratingPoint, dollData.ratingHistory);
		
		// The array lists hair, body, arm, leg, extend 1 and extend 2, but SetInfos places each
		// part by its own DressType, so this order does not decide where a part lands.
		cPartsInfo[] info_p = new cPartsInfo[]{
			cPartsInfo.Create(dollData.hairPartsSlot),
			cPartsInfo.Create(dollData.bodyPartsSlot),
			cPartsInfo.Create(dollData.armPartsSlot),
			cPartsInfo.Create(dollData.legPartsSlot),
			cPartsInfo.Create(dollData.extendPartsSlot_1),
			cPartsInfo.Create(dollData.extendPartsSlot_2),
		};
		cMenuDollEquipInfo eip0 = new cMenuDollEquipInfo(info_p);
		
		// The visual set is built the same way from the Over slots and kept apart, so what is
		// shown can differ from the parts that give parameters.
		cPartsInfo[] info_v = new cPartsInfo[]{
			cPartsInfo.Create(dollData.hairOverSlot),
			cPartsInfo.Create(dollData.bodyOverSlot),
			cPartsInfo.Create(dollData.armOverSlot),
			cPartsInfo.Create(dollData.legOverSlot),
			cPartsInfo.Create(dollData.extendOverSlot_1),
			cPartsInfo.Create(dollData.extendOverSlot_2),
		};
		cMenuDollEquipInfo eiv0 = new cMenuDollEquipInfo(info_v);

		// The doll number becomes UniqueId, which later user-data lookups use as their key.
		mUniqueId = (int)dollData.dollNo;
        mDollId = dollData.dollId;
        mDollPid = dollData.dollPid;
        mDollName = dollData.dollName;
        mDollStatusInfo = dsi0;
        mLevelInfo = li0;
        mAge = dollData.Age;
        mLifeSpanInfo = lsi0;
        mConditionInfo = ci0;
        mTensionInfo = ti0;
        mTurnInfo = tui0;
		mRatingInfo = ri0;
		mParamEquipInfo = eip0;
		mVisualEquipInfo = eiv0;
		
		// キャラデータは更新する必要がない
		mCharacterData = cDollUtl.GetCharaDataFromCache(dollData.dollId);
		if (string.IsNullOrEmpty(mDollName) && mCharacterData != null) {
			mDollName = mCharacterData.Name;
		}

        // 継承スキル情報を設定
        if (!string.IsNullOrEmpty(dollData.awakeSkillKey))
        {
            // The stored string is JSON that LitJson maps into a dictionary keyed by string; an
            // empty string keeps the empty default.
            mAwakeSkillList = LitJson.JsonMapper.ToObject<Dictionary<string, cSkillKey>>(dollData.awakeSkillKey);
        }

        // 継承スキル情報を設定
        if (!string.IsNullOrEmpty(dollData.inheritSkillKey))
        {
            mInheritSkillList = LitJson.JsonMapper.ToObject<Dictionary<string, cSkillKey>>(dollData.inheritSkillKey);
        }
    }
    #endregion 

    /// <summary>
    /// 浅いコピー
    /// </summary>
    /// <param name="src0">Src0.</param>
    public cMenuDollParameterInfo(cMenuDollParameterInfo src0){
        // All fields end up referring to src0's objects, so later changes through either instance
        // show in both.
        ShallowCopyFrom(src0);
    }

	/// <summary>
	/// ゲームパラメータを返す
	/// </summary>
	/// <value>The doll parameter.</value>
	public cPartsParam DollParam{
		get{
			return mDollParam;
		}
	}

	/// <summary>
	/// 育成パラメータを返す
	/// </summary>
	/// <value>The grown parameter.</value>
	public cPartsParam GrownParam{
		get{
			return mGrownParam;
		}
	}

	/// <summary>
	/// パーツパラメータを返す
	/// </summary>
	/// <value>The parts parameter.</value>
	public cPartsParam PartsParam{
		get{
			return mPartsParam;
		}
	}

	/// <summary>
	/// トータルパラメータを返す
	/// </summary>
	/// <value>The total param.</value>
	public cPartsParam TotalParam{
		get{
			return mTotalParam;
		}
	}

	/// <summary>
	/// 育てたドールのパラメータを返す
	/// </summary>
	/// <value>The grown doll parameter.</value>
	public cPartsParam GrownDollParam{
		get{
			// Both values are copied before Add, so DollParam and GrownParam stay unchanged; the
			// result is doll plus growth, without parts, from the last parameter calculation.
			cPartsParam dollParam = new cPartsParam(DollParam);
			cPartsParam grownParam = new cPartsParam(GrownParam);
			grownParam.Add(dollParam);
			return grownParam;
		}
	}

	/// <summary>
	/// ビアスパラメータを返す
	/// </summary>
	/// <value>The bias parameter.</value>
	public cPartsParam BiasParam{
		get{
			// Reads the user doll fresh on each call; ud is used directly, so UniqueId must exist
			// in user data.
			UserDollData ud = cDollUtl.GetUserDoll((uint)UniqueId);
			cPartsParam param = new cPartsParam(ud.biasStatus,ud.biasResist);
			return param;
		}
	}

	/// <summary>
	/// スロットNoを検索して一致した所をセットする。
	/// </summary>
	/// <returns><c>true</c>, if parts info by slot was exchanged, <c>false</c> otherwise.</returns>
	/// <param name="inf0">Inf0.</param>
	/// <param name="slotNo">Slot no.</param>
	public bool ExchangePartsInfoBySlot (cPartsInfo inf0, uint slotNo)
	{
		bool isOk = false;
		// Uses |= rather than ||, so the visual set is still searched when the parameter set
		// already matched; both sets may end up holding the same inf0 object.
		isOk |= mParamEquipInfo.ExchangePartsInfoBySlot (inf0, slotNo);
		isOk |= mVisualEquipInfo.ExchangePartsInfoBySlot (inf0, slotNo);

		return isOk;
	}

	/// <summary>
	/// パラメータを計算する
	/// </summary>
	/// <param name="support0">Support0.</param>
	public void CalcParameters(cPartsInfo support0 = null){
		UserDollData dd0 = cDollUtl.GetUserDoll((uint)UniqueId);
		CalcParameters(dd0, mParamEquipInfo, support0);
	}

	/// <summary>
	/// パラメータを計算する
	/// </summary>
	/// <param name="udd0">Udd0.</param>
	/// <param name="paramEquipInfo">Param equip info.</param>
	/// <param name="support0">Support0.</param>
	public void CalcParameters(UserDollData udd0, cMenuDollEquipInfo paramEquipInfo, cPartsInfo support0 = null){
		// Rebuilds all four parameter values and also refreshes condition and level from udd0;
		// paramEquipInfo need not be this doll's own set, but the results are stored in this
		// object either way.
		mDollParam = new cPartsParam(udd0);
		mGrownParam = new cPartsParam(udd0.growStatus,udd0.growResist);
		mConditionInfo = new cConditionInfo((int)udd0.physical);
		mPartsParam = paramEquipInfo.CalcParam(support0);
		mTotalParam = new cPartsParam(mDollParam);
		mTotalParam.Add(mGrownParam);
		mTotalParam.Add(mPartsParam);

		// パラメータからレベル情報を再計算する
		mLevelInfo = cLevelInfo.GetDollLevelInfo(udd0);
	}

    /// <summary>
    /// パラメータを計算する
    /// </summary>
    /// <param name="dollId">Doll identifier.</param>
    /// <param name="biasStatus">Bias status.</param>
    /// <param name="biasResist">Bias resist.</param>
    /// <param name="growStatus">Grow status.</param>
    /// <param name="growResist">Grow resist.</param>
    public void CalcParameters(string dollId, cStatusInfo biasStatus, cResistInfo biasResist, cStatusInfo growStatus, cResistInfo growResist) {
		// Base parameters here are master doll data plus the given bias, with no support part;
		// condition and level are left untouched.
		MstDoll mst = cDollUtl.GetMstDoll(dollId);
		mDollParam = new cPartsParam(mst);
		mDollParam.Add(new cPartsParam(biasStatus, biasResist));
        mGrownParam = new cPartsParam(growStatus, growResist);
        mPartsParam = mParamEquipInfo.CalcParam();
        mTotalParam = new cPartsParam(mDollParam);
        mTotalParam.Add(mGrownParam);
        mTotalParam.Add(mPartsParam);
    }

	/// <summary>
	/// 敵用
	/// </summary>
	/// <param name="strDollId">String doll identifier.</param>
	/// <param name="nLevel">N level.</param>
	/// <param name="growStatus">Grow status.</param>
	/// <param name="growResist">Grow resist.</param>
	public void CalcEnemyParams(string strDollId, uint nLevel, cRaceDollStatusInfo growStatus = null, cResistInfo growResist = null)
	{
		// Only master doll data and optional growth values are used; null arguments pass straight
		// into cPartsParam, and mParamEquipInfo must already be set.
		MstDoll senshuMst = cDollUtl.GetMstDoll(strDollId);
		mDollParam = new cPartsParam(senshuMst);
		
		
		//育成パラメータはないのでnullを発送
		mGrownParam = new cPartsParam(growStatus, growResist);
		
		mPartsParam = mParamEquipInfo.CalcParam();
		mTotalParam = new cPartsParam(mDollParam);
		mTotalParam.Add(mGrownParam);
		mTotalParam.Add(mPartsParam);
	}
	

    /// <summary>
    /// 浅いコピー
    /// </summary>
    /// <param name="src0">Src0.</param>
    protected void ShallowCopyFrom(cMenuDollParameterInfo src0 /* ref, not instanced */){
        // Every field is assigned by reference, so equipment sets, parameter objects and skill
        // dictionaries are shared with src0.
        mUniqueId = src0.mUniqueId;
        mDollName = src0.mDollName;
		mDollId = src0.mDollId;
		mDollPid = src0.mDollPid;
		mDollStatusInfo = src0.mDollStatusInfo;
        mLevelInfo = src0.mLevelInfo;
        mAge = src0.mAge;
		mLifeSpanInfo = src0.mLifeSpanInfo;
		mConditionInfo = src0.mConditionInfo;
        mTensionInfo = src0.mTensionInfo;
        mTurnInfo = src0.TurnInfo;
        mRatingInfo = src0.mRatingInfo;
        mParamEquipInfo = src0.mParamEquipInfo;
        mVisualEquipInfo = src0.mVisualEquipInfo;
        mCharacterData = src0.mCharacterData;
        mDollParam = src0.mDollParam;
        mGrownParam = src0.mGrownParam;
        mPartsParam = src0.mPartsParam;
        mTotalParam = src0.mTotalParam;
		mbAlternation = src0.Alternation;
        mAwakeSkillList = src0.mAwakeSkillList;
        mInheritSkillList = src0.mInheritSkillList;
    }

    /// <summary>
    /// 深いコピー
    /// </summary>
    /// <param name="src0">Src0.</param>
    protected void DeepCopyFrom(cMenuDollParameterInfo src0 /* ref, have values newly */){
        mUniqueId = src0.mUniqueId;
        mDollName = src0.mDollName;
		mDollId = src0.mDollId;
		mDollPid = src0.mDollPid;
		mDollStatusInfo = src0.mDollStatusInfo;
        // Level, life span, condition, tension, turn and rating infos are still shared references;
        // only the equipment sets, parameters and skill dictionaries below get new objects.
        mLevelInfo = src0.LevelInfo;
        mAge = src0.Age;
		mLifeSpanInfo = src0.LifeSpanInfo;
        mConditionInfo = src0.ConditionInfo;
        mTensionInfo = src0.TensionInfo;
        mTurnInfo = src0.TurnInfo;
        mRatingInfo = src0.RatingInfo;
        // cMenuDollEquipInfo.Clone reads the source's array, so both of src0's equipment sets must
        // be non-null.
        mParamEquipInfo = cMenuDollEquipInfo.Clone(src0.mParamEquipInfo);
        mVisualEquipInfo = cMenuDollEquipInfo.Clone(src0.mVisualEquipInfo);
        mCharacterData = src0.mCharacterData;
        mDollParam = new cPartsParam(src0.mDollParam);
        mGrownParam = new cPartsParam(src0.mGrownParam);
        mPartsParam = new cPartsParam(src0.mPartsParam);
        mTotalParam = new cPartsParam(src0.mTotalParam);
		mbAlternation = src0.Alternation;
        // New dictionaries holding the same entries, so adding or removing a skill on the clone
        // leaves src0's lists alone.
        mAwakeSkillList = new Dictionary<string, cSkillKey>(src0.mAwakeSkillList);
        mInheritSkillList = new Dictionary<string, cSkillKey>(src0.mInheritSkillList);
    }

    /// <summary>
    /// クローン作成
    /// </summary>
    /// <returns>The clone.</returns>
    /// <param name="src0">Src0.</param>
    public static cMenuDollParameterInfo Clone( cMenuDollParameterInfo src0 ){
        // A null source logs an error and gives null rather than an empty instance.
        if(src0 == null){
            Debug.LogError("clone-src:null");
			return null;//got no sorces
        }

        cMenuDollParameterInfo inf = new cMenuDollParameterInfo();
        inf.DeepCopyFrom(src0);
        return inf;
    }

    /// <summary>
    /// aging
    /// </summary>
    public void Update()
    {

        // Only level info is advanced here; life span, turn and condition are refreshed by
        // DollUserDollUpdateInfo.
        if (LevelInfo != null)
        {
            LevelInfo.Update();
        }
    }

    int mUniqueId;

    /// <summary>
    /// ユニークIDを取得する
    /// </summary>
    /// <value>The unique identifier.</value>
    public int UniqueId {
        get {
            return mUniqueId;
        }
    }

    /// <summary>
    /// ドールID
    /// </summary>
    /// <value>The doll identifier.</value>
    public string DollId{
        get{
			return mDollId;
        }
    }

	/// <summary>
	/// ドールPIDを取得する
	/// </summary>
	/// <value>ドールPID</value>
	public uint DollPid{
		get{
			return mDollPid;
		}
	}

	/// <summary>
	/// ドールのモデル番号を返す
	/// </summary>
	/// <value>The doll model no.</value>
	public int DollModelNo{
		get{
			// Without character data the model number is 0.
			if(mCharacterData == null){
				return 0;
			}
			return mCharacterData.ModelId;
		}
	}

    /// <summary>
    /// ドールの名前を取得する
    /// </summary>
    /// <value>The name.</value>
    public string Name {
        get {
            return mDollName;
        }
        set {
            mDollName = value;
        }
    }

	/// <summary>
	/// フレーバーテキストを返す
	/// </summary>
	/// <value>The flavor text.</value>
	public string FlavorText{
		get{
			if(mCharacterData == null){
				return string.Empty;
			}
			return mCharacterData.FlavorText;
		}
	}

    /// <summary>
    /// ドールステータス情報を取得する
    /// </summary>
    /// <value>The status info.</value>
    public cMenuDollStatusInfo StatusInfo {
        get {
            return mDollStatusInfo;
        }
        set {
            mDollStatusInfo = value;
        }
    }

    /// <summary>
    /// レベル情報を取得する
    /// </summary>
    /// <value>The level info.</value>
    public cLevelInfo LevelInfo {
        get {
            return mLevelInfo;
        }
        set {
            mLevelInfo = value;
        }
    }

    /// <summary>
    /// 年齢を取得する 
    /// </summary>
    /// <value>The age info.</value>
    public uint Age {
        get {
            return mAge;
        }
    }

    /// <summary>
    /// ライフ情報を取得する
    /// </summary>
    /// <value>The life span info.</value>
    public cLifeSpanInfo LifeSpanInfo {
        // The getter is private, so outside code can replace the life span info but not read it.
        private get {
            return mLifeSpanInfo;
        }
        set {
            mLifeSpanInfo = value;
        }
    }

    /// <summary>
    /// コンディションを取得する
    /// </summary>
    /// <value>The condition info.</value>
    public cConditionInfo ConditionInfo {
        get {
            return mConditionInfo;
        }
        set {
            mConditionInfo = value;
        }
    }
    
    /// <summary>
    /// テンション情報を取得する
    /// </summary>
    /// <value>The tension info.</value>
    public cTensionInfo TensionInfo {
        get {
            return mTensionInfo;
        }
        set {
            mTensionInfo = value;
        }
    }
    
    /// <summary>
    /// ターン情報を取得する
    /// </summary>
    /// <value>The turn info.</value>
    public cDollTurnInfo TurnInfo {
        get {
            return mTurnInfo;
        }
        set {
            mTurnInfo = value;
        }
    }

    /// <summary>
    /// レーティング情報を取得する
    /// </summary>
    /// <value>The rating info.</value>
	public cRatingInfo RatingInfo {
		get {
			return mRatingInfo;
		}
		set {
			mRatingInfo = value;
		}
	}
    
    /// <summary>
    /// 装備情報を取得する
    /// パラメータ計算に使われる方の装備情報を返す。
    /// </summary>
    /// <value>The equip info.</value>
    public cMenuDollEquipInfo EquipInfo {
        get {
			return mParamEquipInfo;
        }
    }

	/// <summary>
	/// 装備情報を取得する
	/// パラメータ計算に使われる方の装備情報を返す。
	/// </summary>
	/// <value>The equip info.</value>
	public cMenuDollEquipInfo ParamEquips {
		get {
			return mParamEquipInfo;
		}
		set {
			mParamEquipInfo = value;
		}
	}

	/// <summary>
	/// 装備情報を取得する
	/// </summary>
	/// <value>The equip info.</value>
	public cMenuDollEquipInfo VisualEquips {
		get {
			return mVisualEquipInfo;
		}
		set{
			mVisualEquipInfo = value;
		}
	}

	/// <summary>
	/// アバター表示切替
	/// </summary>
	/// <value><c>true</c> if alternation; otherwise, <c>false</c>.</value>
	public bool Alternation{
		get{
			return mbAlternation;
		}
		set{
			mbAlternation = value;
		}
	}
    
    /// <summary>
    /// ライフ消費量を、コンディションが考慮された値で返す
    /// </summary>
    /// <returns>The use.</returns>
    /// <param name="use">Use.</param>
    public int GetUseLife(int use){
        // The offset is 110 minus Condition, so a higher condition uses less life: for use 2,
        // Condition 100 gives 2×10 = 20 and Condition 60 gives 2×50 = 100; the int cast truncates
        // the float product.
        float offset = 110 - this.ConditionInfo.Condition;	//連続性を保つフォーミュラ

        // 設定していた值を元に
        return (int)(use * offset);
    }

    /// <summary>
    /// ライフ消費
    /// </summary>
    /// <param name="use">Use.</param>
    public bool IsUseLifeOK(int use){
        // Checks the same scaled amount that UseLife consumes, so a check and a later use agree.
        return LifeSpanInfo.IsUseLifeOK(GetUseLife(use));
    }

    /// <summary>
    /// まだ生きてるかどうか
    /// </summary>
    /// <returns><c>true</c> if this instance is have life ok; otherwise, <c>false</c>.</returns>
    public bool IsHaveLifeOK(){
        return LifeSpanInfo.IsHaveLifeOK();
    }
    
    /// <summary>
    /// ライフ消費
    /// </summary>
    /// <param name="use">Use.</param>
    public bool UseLife(int use){
        // Scales the amount by condition before passing it on, and returns what
        // LifeSpanInfo.UseLife reports.
        use = GetUseLife(use);
        if(LifeSpanInfo.UseLife(use)){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Menu appearance comes from the visual set only, or from a default cAppear when that set is
    /// missing; unique id and doll model are filled in either way.
    /// </summary>
    public cAppear GetMenuAppear(){
        cAppear appInfo;
        if (mVisualEquipInfo != null) {
            appInfo = mVisualEquipInfo.CreateAppear();
        }else{
            appInfo = new cAppear();
        }
        appInfo.m_unique_id = UniqueId;
        appInfo.m_doll = DollModelNo;
	    return appInfo;
    }
    public cAppear GetRaceAppear(){
        return GetFinalAppear();
    }

    public cAppear GetFinalAppear(){
        cAppear p, v;
        if (mParamEquipInfo != null) {
            p = mParamEquipInfo.CreateAppear();
        }else{
            p = new cAppear();
        }
        if (mVisualEquipInfo != null) {
            v = mVisualEquipInfo.CreateAppear();
        }else{
            v = new cAppear();
        }
        // Both sets contribute; cAppear.CreateVisual decides how v and p are combined.
        cAppear ret = cAppear.CreateVisual(v, p);
        ret.m_unique_id = UniqueId;
        ret.m_doll = DollModelNo;
        return ret;
    }
    #region // access for user doll data

    /// <summary>
    /// ユーザードールデータを最新のものに更新する
    /// </summary>
    public void DollUserDollUpdateInfo()
	{
		// Reads the user_doll table from IDBManager, with UniqueId as a string for the key.
		UserDollDataList list = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.user_doll] as UserDollDataList;

		UserDollData info = list[mUniqueId.ToString()];
		
		// A missing entry leaves this object unchanged.
		if (info == null) {
			return;
		}

        // Refreshes age, life span, condition and turn only; status, level, tension, equipment and
        // parameters keep their current values.
        this.mAge = info.Age;

        SetLifeSpanInfo((int)info.LifetimeLeft);
        SetConditionInfo((int)info.Physical);
        SetTurnInfo((int)info.AgeLiveTime);

        // レーティング情報は現在戦闘部で別途更新しているため、ここでは更新しない。
	}

	/// <summary>
	/// ライフをセットする
	/// </summary>
	/// <param name="lifetimeLeft">残ターンライフ</param>
	private void SetLifeSpanInfo(int lifetimeLeft){
		// Builds a new object rather than changing the old one, so a shallow copy made earlier
		// keeps the old life span info.
		LifeSpanInfo = new cLifeSpanInfo(lifetimeLeft);
	}
	
	/// <summary>
	/// コンディションをセットする
	/// </summary>
	/// <param name="condition">コンディション.</param>
	private void SetConditionInfo(int condition){
		ConditionInfo = new cConditionInfo(condition);
	}

    /// <summary>
    /// 人生ターンをセットする
    /// </summary>
    /// <param name="ageLiveTime">人生ターン</param>
    private void SetTurnInfo(int ageLiveTime)
    {
        TurnInfo = new cDollTurnInfo(ageLiveTime);
    }

    /// <summary>
    /// 継承スキル処理
    /// </summary>
    public Dictionary<string, cSkillKey> AwakeSkillList
    {
        // Returns the live dictionary, so changes through it affect this doll.
        get { return mAwakeSkillList; }
    }

    /// <summary>
    /// 継承スキル処理
    /// </summary>
    public Dictionary<string, cSkillKey> InheritSkillList
    {
        get { return mInheritSkillList; }
    }

    /// <summary>
    /// 継承スキルデータを取得する
    /// </summary>
    /// <returns></returns>
    public List<cSkillData> GetAwakeSkillDataList()
    {
        return GetSkillDataList(mAwakeSkillList);
    }

    /// <summary>
    /// 継承スキルデータを取得する
    /// </summary>
    /// <returns></returns>
    public List<cSkillData> GetInheritSkillDataList()
    {
        return GetSkillDataList(mInheritSkillList);
    }

    /// <summary>
    /// スキルデータを取得する
    /// </summary>
    /// <returns></returns>
    List<cSkillData> GetSkillDataList(Dictionary<string, cSkillKey> dict)
    {
        List<cSkillData> ret = new List<cSkillData>();

        // Each entry's id and lv load a cSkillData; entries without data are skipped, so the list
        // can be shorter than the dictionary, and its order follows dictionary enumeration.
        foreach (KeyValuePair<string, cSkillKey> item in dict)
        {
            cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(item.Value.id, item.Value.lv);
            if (skillData == null) {
                continue;
            }
            ret.Add(skillData);
        }

        return ret;
    }
    #endregion 
}
