/*
 * Computes a doll's status breakdown from a stored clone of its menu parameter info. The breakdown
 * has four parts: the base status from the doll master data, an age bonus from the age master
 * keyed by doll id and next age, a rating bonus applied equally to every stat, and the parts
 * parameters. CalcRefreshAfterParameter adds these together, and CalcBonusParameter is the age
 * bonus plus the rating bonus. A master-data lookup that finds nothing returns an empty
 * cStatusInfo or zero, while GetRating reads the user doll table by unique id.
 */
using System;
using UnityEngine;

/// <summary>
/// 強化情報.
/// </summary>
public class cRefreshInfo
{
	private cMenuDollParameterInfo ParamInfo;


	public cRefreshInfo( cMenuDollParameterInfo paramInfo ) {
        // Stores the result of cMenuDollParameterInfo.Clone rather than the passed object itself.
        ParamInfo = cMenuDollParameterInfo.Clone(paramInfo);
    }


	/// <summary>
	/// デバッグ用に、現在のだるのステータスをDumpする.
	/// </summary>
	public void Dump()
	{
		cStatusInfo info;
		
		//基本パラメータ
		info = CalcBaseParameter();
		Debug.LogWarning("BaseParam Pow:{0} Spd:{1} Tec:{2} Stm:{3} Men:{4}", info.Power, info.Speed, info.Technique, info.Stamina, info.Mental);
		
		//バイアスパラメータ
		info = GetRefreshCountBonusParameter();
		Debug.LogWarning("RefreshBonus Pow:{0} Spd:{1} Tec:{2} Stm:{3} Men:{4}", info.Power, info.Speed, info.Technique, info.Stamina, info.Mental);

		//レーティングバフ
		info = GetRatingBonusParameter();
		Debug.LogWarning("RatingBonus Pow:{0} Spd:{1} Tec:{2} Stm:{3} Men:{4}", info.Power, info.Speed, info.Technique, info.Stamina, info.Mental);

		//強化値
		info = CalcBonusParameter();
		Debug.LogWarning("BonusParam Pow:{0} Spd:{1} Tec:{2} Stm:{3} Men:{4}", info.Power, info.Speed, info.Technique, info.Stamina, info.Mental);
		
		//計算後強化ステータス
		info = CalcRefreshAfterParameter();
		Debug.LogWarning("AfterParam Pow:{0} Spd:{1} Tec:{2} Stm:{3} Men:{4}", info.Power, info.Speed, info.Technique, info.Stamina, info.Mental);
		
		//強化度.
		Debug.LogWarning("RefreshCount:{0}", GetRefreshCount() );
		
		//年齢.
		Debug.LogWarning("NextDollAge:{0}", GetNextDollAge() );
		
		//レーティングタイプ
		Debug.LogWarning("RatingType:{0}", GetRating().Type.ToString() );
	}
	
	/// <summary>
	/// 計算前のステータス.
	/// </summary>
	/// <returns></returns>
	public cStatusInfo CalcBaseParameter() 
	{
        string dollId = ParamInfo.DollId;
        
        GameSys.Data.IDB.Impl.MstDollList data = cIDBAssessor<GameSys.Data.IDB.Impl.MstDollList>.Get(GameSys.Data.IDB.eIDBD.m_doll);
        // A missing master table and a missing doll id both give a default cStatusInfo, so callers
        // always get an object to add to.
        if (data == null) {
			return new cStatusInfo();
		}

        GameSys.Data.IDB.Impl.MstDoll dollData = data[dollId];
        if (dollData == null) {
            return new cStatusInfo();
		}
						
		return new cStatusInfo( dollData.baseStatus );
	}
	
	/// <summary>
	/// ボーナス値
	/// </summary>
	public cStatusInfo CalcBonusParameter() 
	{
		// The age bonus object serves as the accumulator, and the rating bonus is added onto it
		// before it is returned.
		cStatusInfo ret = GetRefreshCountBonusParameter();
		ret.AddStatus ( GetRatingBonusParameter());
		return ret; 
	}
	
	/// <summary>
	/// ボーナス値
	/// </summary>
	 public int CalcBonus() {
		// Only the Power component of the combined bonus is returned.
		return CalcBonusParameter().Power;
	}
	
	/// <summary>
	/// ボーナス値
	/// </summary>
	public cStatusInfo GetRatingBonusParameter() {
		int ary = GetRatingBonus(GetRating());
		// The single bonus value is passed for all seven constructor arguments, so every stat gets
		// the same amount.
		return new cStatusInfo( ary, ary, ary, ary, ary, ary, ary );
	}
	
	/// <summary>
	/// ボーナス値
	/// </summary>
	public int GetRatingBonus() {
		//レーティングボーナス
        return GetRatingBonus(GetRating());
    }
	
	public static int GetRatingBonus( cRatingInfo rating ) {
		if(rating == null) {
			return 0;
		}
		// The bonus table is read by the rating's Type as an int, so a ZERO type passes -1.
		cRatingParameterBonusData data        = cDataContainerUtl.LoadOriginalData<cRatingParameterBonusData>(null);
        //レーティングに適用されているレーティングボーナスをデータから取得.
		if( data == null ){
			return 0;
		}
        return data.GetParameterBonus((int)rating.Type);
	}

	
	
	/// <summary>
	/// バイアス値 世代差＆レーティング値.
	/// </summary>
	public cStatusInfo GetRefreshCountBonusParameter() {
		return GetRefreshCountBonusParameter(ParamInfo.DollId, GetNextDollAge());
	}
	public static cStatusInfo GetRefreshCountBonusParameter( string dollId,int nextAge ) {
        
		
		//人形のｽﾃｰﾀｽを取得.
		GameSys.Data.IDB.Impl.MstAgeDollList data = cIDBAssessor<GameSys.Data.IDB.Impl.MstAgeDollList>.Get(GameSys.Data.IDB.eIDBD.m_age_doll);
		if( data ==null ) {
			return new cStatusInfo();
		}


        // The age master key joins doll id and next age with a dot, e.g. doll id "abc" at current
        // age 2 uses "abc.3".
        string key=dollId+"."+nextAge;
        GameSys.Data.IDB.Impl.MstAgeDoll dollData = data[key];
        if (dollData == null)
        {
            return new cStatusInfo();
        }


        return new cStatusInfo(dollData.biasStatus);
    }
	
	/// <summary>
	/// バイアス値 世代差＆レーティング値.
	/// </summary>
	public int GetRefreshCountBonus() {
        return GetRefreshCountBonusParameter().Power;
    }
	
	/// <summary>
	/// Ratingを求める
	/// </summary>
	/// <returns>Dollのランク</returns>
	public cRatingInfo GetRating()
	{
		GameSys.Data.IDB.Impl.UserDollDataList data = cIDBAssessor<GameSys.Data.IDB.Impl.UserDollDataList>.Get(GameSys.Data.IDB.eIDBD.user_doll);
		int UniqueID = ParamInfo.UniqueId;
		// The user doll table is keyed by the unique id written as a decimal string.
		GameSys.Data.IDB.Impl.UserDollData	myDollData	= data[UniqueID.ToString() ];
		return new cRatingInfo( (int)myDollData.ratingPoint, myDollData.ratingHistory );
	}
	
	/// <summary>
	/// 強化度(年齢)の取得.
	/// </summary>
	/// <returns></returns>
	public int GetRefreshCount() {
		//経験年数を取得.
		return (int)ParamInfo.Age;
	}
	
	/// <summary>
	/// 次の年齢
	/// </summary>
	/// <returns></returns>
	public int GetNextDollAge() {
        return GetNextDollAge(ParamInfo);
    }


	/// <summary>
	/// 次の年齢
	/// </summary>
	/// <returns></returns>
	public static int GetNextDollAge( cMenuDollParameterInfo paramInfo ) {
        //次の年齢を取得.
        if ( paramInfo == null) {
			// Without parameter info the next age is 1, as if the current age were 0.
			return 1;
		}
        return (int)paramInfo.Age + 1;
    }
	
	/// <summary>
	/// 強化済み身体
	/// </summary>
	/// <returns></returns>
	public cStatusInfo CalcRefreshAfterParameter() 
	{
		// Adds the combined age and rating bonus and then the parts parameters onto the base
		// status object, which is what gets returned.
		cStatusInfo ret = CalcBaseParameter();
		ret.AddStatus ( CalcBonusParameter() );

		cStatusInfo wkSts = new cStatusInfo( ParamInfo.PartsParam );
		ret.AddStatus ( wkSts );
		
		return ret; 	               
    }
}
