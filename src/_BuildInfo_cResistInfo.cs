/*
 * Holds five integer resistance values for heat, rain, snow, desert and wind. The values can be
 * set from raw numbers, from a cPartsParam, or copied from another cResistInfo, and summed per
 * component or into one total. Every constructor routes through the matching SetResist overload.
 * ResistContainer is the JSON shape with the short fields h, r, s, d, w; LitJson fills it, and
 * GetResistInfo turns it into a cResistInfo in that same order.
 */
using System;
using UnityEngine;

[Serializable]
public class cResistInfo
{
	/// <summary>
	/// These private fields carry SerializeField so Unity serializes them while the class itself
	/// exposes only read-only properties.
	/// </summary>
	[SerializeField]
	private	int		mHeat;
	[SerializeField]
	private	int		mRain;
	[SerializeField]
	private	int		mSnow;
	[SerializeField]
	private	int		mDesert;
	[SerializeField]
	private	int		mWind;

	public cResistInfo( int hea, int rai, int sno, int des, int win )
	{
		SetResist( hea, rai, sno, des, win );
	}

	public cResistInfo( cPartsParam param )
	{
		SetResist( param );
	}
	
	public cResistInfo( cResistInfo src0 )
	{
		SetResist( src0 );
	}

	/// <summary>
	/// 加算する.
	/// </summary>
	/// <param name="src0">Src0.</param>
	public void AddResist( cResistInfo src0 )
	{
		// Adds component by component into this instance and leaves src0 as it was, e.g.
		// (1,2,3,4,5) plus (10,0,0,0,1) becomes (11,2,3,4,6).
		mHeat	+= src0.Heat;
		mRain	+= src0.Rain;
		mSnow	+= src0.Snow;
		mDesert	+= src0.Desert;
		mWind	+= src0.Wind;
	}

	/// <summary>
	/// 耐性ステータスを設定する.
	/// </summary>
	/// <param name="hea">暑さ.</param>
	/// <param name="rai">雨.</param>
	/// <param name="sno">雪.</param>
	/// <param name="des">砂.</param>
	/// <param name="win">風.</param>
	public void SetResist( int hea, int rai, int sno, int des, int win )
	{
		mHeat		= hea;
		mRain		= rai;
		mSnow		= sno;
		mDesert		= des;
		mWind		= win;
	}
	
	/// <summary>
	/// 耐性ステータスを設定する.
	/// </summary>
	/// <param name="src0">Src0.</param>
	public void SetResist( cResistInfo src0 )
	{
		mHeat		= src0.Heat;
		mRain		= src0.Rain;
		mSnow		= src0.Snow;
		mDesert		= src0.Desert;
		mWind		= src0.Wind;
	}

	/// <summary>
	/// パーツ耐性
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void SetResist( cPartsParam param )
	{
		// With a null param nothing is assigned, so a newly constructed instance keeps all five
		// values at zero and an existing one keeps its old values.
		if ( param != null ) {
			mHeat	= (int)param.resistHeat;
			mRain	= (int)param.resistRain;
			mSnow	= (int)param.resistSnow;
			mDesert	= (int)param.resistDesert;
			mWind	= (int)param.resistWind;
		}
	}
	
	/// <summary>
	/// 耐性合計値を取得.
	/// </summary>
	/// <returns></returns>
	public int GetTotalParam() {
		// Sums the five values through the properties, e.g. (1,2,3,4,5) gives 15.
		int total = 0;
		total += Heat;
		total += Rain;
		total += Snow;
		total += Desert;
		total += Wind;		
		return total;
	}
	
	/// <summary>
	/// 暑さの耐性を取得する.
	/// </summary>
	public int Heat {
		get {
			return mHeat;
		}
	}
	
	/// <summary>
	/// 雨の耐性を取得する.
	/// </summary>
	public int Rain {
		get {
			return mRain;
		}
	}
	
	/// <summary>
	/// 雪の耐性を取得する.
	/// </summary>
	public int Snow {
		get {
			return mSnow;
		}
	}
	
	/// <summary>
	/// 砂の耐性を取得する.
	/// </summary>
	public int Desert {
		get {
			return mDesert;
		}
	}
	
	/// <summary>
	/// 風の耐性を取得する.
	/// </summary>
	public int Wind {
		get {
			return mWind;
		}
	}
}

[Serializable]
public class ResistContainer
{
    public int h, r, s, d, w;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public ResistContainer()
	{
	}

	public static ResistContainer DeserializeResistContainer(string json) {
		ResistContainer rcon = null;
		// A null string skips the parser and yields a container whose five fields are all zero.
		if( json == null ) {
			rcon = new ResistContainer();
		}else {
			rcon = LitJson.JsonMapper.ToObject<ResistContainer>(json);
		}
		return rcon;
    }

    public cResistInfo GetResistInfo() {
        // The mapping is positional, matching the constructor's parameter order: h is heat, r
        // rain, s snow, d desert, w wind.
        return new cResistInfo( h,r,s,d,w );
    }
}
