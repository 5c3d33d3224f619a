/*
 * Holds seven integer stats plus a level, and offers arithmetic and rank lookups on them. Values
 * come from plain ints, a cPartsParam, another cStatusInfo, or the JSON-backed ParamsContainer.
 * They are then adjusted in place by the Add, Sub, Mul and AdjustAddPoint methods. The static
 * helpers turn raw values into eRank through cStatusRankTables, and convert eRank to and from the
 * numbers 8 down to 0. Level changes only through CopyFrom and the Level setter; the SetStatus,
 * Add, Sub and Mul methods leave it as it is.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// ステータス情報.
/// </summary>
[System.Serializable]
public class cStatusInfo
{
	/// <summary>
	/// ランク定義.
	/// </summary>
	public enum eRank
	{
		/// <summary>
		/// Declared from highest to lowest, so T has the smallest underlying value and G the
		/// largest.
		/// </summary>
		T
		,S
		,A
		,B
		,C
		,D
		,E
		,F
		,G
	}
	//------
	// パラメータ値
	[SerializeField] int mLevel;
	[SerializeField] int mPower;		// ちから/パワー
	[SerializeField] int mSpeed;		// すばやさ/スピード
	[SerializeField] int mTechnique;	// かしこさ/テクニック
	[SerializeField] int mStamina;		// こころ/スタミナ
	[SerializeField] int mMental;		// WT追加
	[SerializeField] int mHeat;
	[SerializeField] int mGaugeSpeed;
	
	//-------------------

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cStatusInfo(){
		// All stats start at zero, and Level keeps its default of zero.
		SetStatus(0,0,0,0,0,0,0);
	}
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cStatusInfo(int pow, int spd, int tec, int stm, int men, int hea, int gau)
	{
		SetStatus(pow, spd, tec, stm, men, hea, gau);
	}

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public cStatusInfo(cPartsParam param)
    {
        SetStatus(param);
    }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public cStatusInfo( cStatusInfo src0 ) {
		this.SetStatus( src0 );
	}	

	/// <summary>
	/// ステータス設定.
	/// </summary>
	public void SetStatus(int pow, int spd, int tec, int stm, int men, int hea, int gau)
	{
		mPower = pow;
		mSpeed = spd;
		mTechnique = tec;
		mStamina = stm;
		mMental = men;
		mHeat = hea;
		mGaugeSpeed = gau;
	}
	
    /// <summary>
    /// ステータス設定.
    /// </summary>
    public void SetStatus(cPartsParam param)
    {
        if (param != null)
        {
            // Each field is cast to int. A null param leaves the current stats untouched.
            mPower = (int)param.power;
            mSpeed = (int)param.speed;
            mTechnique = (int)param.technique;
            mStamina = (int)param.stamina;
            mMental = (int)param.mental;
            mHeat = (int)param.heat;
            mGaugeSpeed = (int)param.gaugespeed;

        }
    }

	/// <summary>
	/// ステータス設定.
	/// </summary>
	public void SetStatus(cStatusInfo src0)
	{
		this.CopyFrom(src0);
	}
	
	/// <summary>
	/// ステータス加算(値増減無し).
	/// </summary>
	public void AddStatus(int pow, int spd, int tec, int stm, int men, int hea, int gau)
	{
		// No clamping is done here, so results can go negative; AdjustAddPoint is the separate
		// step that floors negatives.
		this.mPower += pow;
		this.mSpeed += spd;
		this.mTechnique += tec;
		this.mStamina += stm;
		this.mMental += men;
		this.mHeat += hea;
		this.mGaugeSpeed += gau;
	}

	/// <summary>
	/// Sets the status add add.
	/// </summary>
	public void AddStatus( cStatusInfo src0 ) {
		this.mPower += src0.Power;
		this.mSpeed += src0.Speed;
		this.mTechnique += src0.Technique;
		this.mStamina += src0.Stamina;
		this.mMental += src0.Mental;
		this.mHeat += src0.Heat;
		this.mGaugeSpeed += src0.GaugeSpeed;
	}
	
	/// <summary>
	/// ステータス減算(値増減無し).
	/// </summary>
	public void SubStatus( cStatusInfo src0 ) {
		this.mPower -= src0.Power;
		this.mSpeed -= src0.Speed;
		this.mTechnique -= src0.Technique;
		this.mStamina -= src0.Stamina;
		this.mMental -= src0.Mental;
		this.mHeat -= src0.Heat;
		this.mGaugeSpeed -= src0.GaugeSpeed;
	}

	/// <summary>
	/// ステータス倍掛け(値増減無し).
	/// </summary>
	public void MulStatus( float rate ) {
		// CeilToInt rounds toward positive infinity: 10 * 1.05 = 10.5 becomes 11, and -3 * 0.5 =
		// -1.5 becomes -1.
		this.mPower = (Mathf.CeilToInt(this.mPower * rate));
		this.mSpeed = (Mathf.CeilToInt(this.mSpeed * rate));
		this.mTechnique = (Mathf.CeilToInt(this.mTechnique * rate));
		this.mStamina = (Mathf.CeilToInt(this.mStamina * rate));
		this.mMental = (Mathf.CeilToInt(this.mMental * rate));
		this.mHeat = (Mathf.CeilToInt(this.mHeat * rate));
		this.mGaugeSpeed = (Mathf.CeilToInt(this.mGaugeSpeed * rate));
	}
	
	/// <summary>
	/// ステータス倍掛け(値増減無し).
	/// </summary>
	public void MulStatus(float powRate, float spdRate, float tecRate, float stmRate, float menRate, float heaRate, float gauRate) {
		this.mPower = (Mathf.CeilToInt(this.mPower * powRate));
		this.mSpeed = (Mathf.CeilToInt(this.mSpeed * spdRate));
		this.mTechnique = (Mathf.CeilToInt(this.mTechnique * tecRate));
		this.mStamina = (Mathf.CeilToInt(this.mStamina * stmRate));
		this.mMental = (Mathf.CeilToInt(this.mMental * menRate));
		this.mHeat = (Mathf.CeilToInt(this.mHeat * heaRate));
		this.mGaugeSpeed = (Mathf.CeilToInt(this.mGaugeSpeed * gauRate));
	}
	
	/// <summary>
	/// 更新したパーツ情報から限界値を計算し直して保存.
	/// </summary>
	public void CalcMaxParamWithUpdateParam(int side)
	{
		// Only the five stats Power through Mental are passed along with side; Heat and GaugeSpeed
		// are not part of the recalculation.
		CheatProtect.CalcMaxParamWithUpdateParam(side, mPower, mSpeed, mTechnique, mStamina, mMental);
	}

	/// <summary>
	/// コピー.
	/// </summary>
	public void CopyFrom( cStatusInfo src0 ) {
		// A null source is ignored and this instance keeps its values. Unlike SetStatus with ints,
		// this also copies Level.
		if (src0 == null) {
			return;
		}
		this.mLevel = src0.Level;
		
		this.mPower = src0.Power;
		this.mSpeed = src0.Speed;
		this.mTechnique = src0.Technique;
		this.mStamina = src0.Stamina;
		this.mMental = src0.Mental;
		this.mHeat = src0.Heat;
		this.mGaugeSpeed = src0.GaugeSpeed;
	}

	
	//=== get. ===.
	/// <summary>
	/// レベル取得.
	/// </summary>
	public int Level{
		get{ return mLevel; }
		set{ mLevel = value; }
	}
	
	/// <summary>
	/// ちから/パワー.
	/// </summary>
	public int Power{ get{ return this.mPower; } }
	
	/// <summary>
	/// すばやさ/スピード.
	/// </summary>
	public int Speed{ get{ return this.mSpeed; } }
	
	/// <summary>
	/// かしこさ/テクニック.
	/// </summary>
	public int Technique{ get{ return this.mTechnique; } }
	
	/// <summary>
	/// こころ/スタミナ.
	/// </summary>
	public int Stamina{ get{ return this.mStamina; } }

	public int Mental{ get{ return this.mMental; } }

	public int Heat{ get{ return this.mHeat; } }

	public int GaugeSpeed{ get{ return this.mGaugeSpeed; } }

	/// <summary>
	/// 表示パラメータ１.
	/// </summary>
	public int DispParam1{ get{ return Power; } }
	
	/// <summary>
	/// 表示パラメータ２.
	/// </summary>
	public int DispParam2{ get{ return Speed; } }
	
	/// <summary>
	/// 表示パラメータ３.
	/// </summary>
	public int DispParam3{ get{ return Technique; } }
	
	/// <summary>
	/// 表示パラメータ４.
	/// </summary>
	public int DispParam4{ get{ return Stamina; } }
	
	/// <summary>
	/// 表示パラメータ５.
	/// </summary>
	public int DispParam5{ get{ return Mental; } }
	
	/// <summary>
	/// ランク取得.
	/// </summary>
	/// @param param dbから入手した値をそのまま入力
	public static eRank GetTotalRank(uint param)
	{
		// Uses the Total table. GetRank below does the same cast but uses the DollAnd5Item table.
		return cStatusRankTables.GetRank(eRankType.Total, (int)param);
	}
	
	/// <summary>
	/// 対応するランクの数値取得.
	/// </summary>
	public static int GetTotalRankNum(eRank rank)
	{
		// Maps T to 8 and so on down to F as 1; G, or any other value, gives 0. GetNumToTotalRank
		// is the inverse.
		switch(rank){
		case cStatusInfo.eRank.T:
			return 8;
		case cStatusInfo.eRank.S:
			return 7;
		case cStatusInfo.eRank.A:
			return 6;
		case cStatusInfo.eRank.B:
			return 5;
		case cStatusInfo.eRank.C:
			return 4;
		case cStatusInfo.eRank.D:
			return 3;
		case cStatusInfo.eRank.E:
			return 2;
		case cStatusInfo.eRank.F:
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// 数値からステータスランクを取得.
	/// </summary>
	public static eRank GetNumToTotalRank(int num){
		
		// Numbers outside 1 to 8, including 0 and negatives, all map to G, so
		// GetNumToTotalRank(GetTotalRankNum(r)) returns r for every rank.
		switch(num){
		case 8:
			return eRank.T;
		case 7:
			return eRank.S;
		case 6:
			return eRank.A;
		case 5:
			return eRank.B;
		case 4:
			return eRank.C;
		case 3:
			return eRank.D;
		case 2:
			return eRank.E;
		case 1:
			return eRank.F;
		}
		
		return eRank.G;
	}
	
	
	/// <summary>
	/// ランク取得.
	/// </summary>
	/// @param param dbから入手した値をそのまま入力
	public static eRank GetRank(uint param)
	{
		return cStatusRankTables.GetRank(eRankType.DollAnd5Item, (int)param);
	}

	/// <summary>
	/// トータルパラメータ取得
	/// </summary>
	/// <returns></returns>
	public int GetTotalParam() {
		// Sums all seven stats, including Heat and GaugeSpeed, unlike the five DispParam
		// properties; Level is not counted. Example: 10, 20, 30, 40, 5, 0, 0 gives 105.
		int result = 0;
		result += this.Power;
		result += this.Speed;
		result += this.Technique;
		result += this.Stamina;
		result += this.Mental;
		result += this.Heat;
		result += this.GaugeSpeed;

		return result;
	}
	//-----------------------------------------------------
	
	#region DB用式変換

	/// <summary>
	/// ステータス変換(加算)
	/// ブレーカー用
	/// </summary>
	public void AdjustAddPoint(cStatusInfo base0)
	{
        // ポイントが0以下の場合の処理
        if (base0.Power <= 0 && this.mPower < 0) this.mPower = 0;
        // Each line here, like the Power line above, floors a stat to zero only when both the base
        // value and this value are at or below zero. Base Power 0 with Power -3 becomes 0, while
        // base Power 5 with Power -3 stays -3.
        if (base0.Speed <= 0 && this.mSpeed < 0) this.mSpeed = 0;
        if (base0.Technique <= 0 && this.mTechnique < 0) this.mTechnique = 0;
        if (base0.Stamina <= 0 && this.mStamina < 0) this.mStamina = 0;
        if (base0.Mental <= 0 && this.mMental < 0) this.mMental = 0;
        if (base0.Heat <= 0 && this.mHeat < 0) this.mHeat = 0;
        if (base0.GaugeSpeed <= 0 && this.mGaugeSpeed < 0) this.mGaugeSpeed = 0;
	}

    #endregion
}

/// <summary>
/// パラメータ格納(JSON).
/// </summary>
[System.Serializable]
public class ParamsContainer
{
	/// <summary>
	/// LitJson fills these public fields by matching object keys to the field names.
	/// </summary>
	public int a;
	public int s;
	public int t;
	public int p;
	public int r;
	public int h;
	public int g;

	/// <summary>
	/// JSONから生成.
	/// </summary>
	public static ParamsContainer DeserializeParamsContainer(string json)
	{
		ParamsContainer container = null;
		// A null string yields a container with every field zero, without calling the parser.
		if (json == null) {
			container = new ParamsContainer();
		} else {
			container = LitJson.JsonMapper.ToObject<ParamsContainer>(json);
		}
		return container;
	}

	/// <summary>
	/// ステータス情報取得.
	/// </summary>
	public cStatusInfo GetStatusInfo()
	{
		// Fields map by position onto the constructor: a to power, s to speed, t to technique, p
		// to stamina, r to mental, h to heat and g to gauge speed.
		return new cStatusInfo(a, s, t, p, r, h, g);
	}
}
