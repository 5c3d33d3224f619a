/*
 * Turns a dress growth-class string into a cDressLevelMap. The string picks one of three
 * hard-coded coefficient rows. The built map is cached per class string in a static dictionary.
 * GetLevelMap0 creates that dictionary lazily and checks it before building, so MakeLevelMap
 * relies on being reached only through GetLevelMap0.
 */
using System.Collections.Generic;
using UnityEngine;

public class cDressCompositionLevel
	{
	// DBにglwだけが入っていたので、3段階はここに直書きにします。
	private static float[][] c_kNum = {
	new float[3] {1.5f, 1.0585f, 5f},
		new float[3] {2.0f, 1.0590f, 10f},
		new float[3] {2.5f, 1.0595f, 15f}
	};

	/// <summary>
	/// ドレス編成レベルマップを生成する
	/// </summary>
	/// <returns>ドレス編成レベルマップ</returns>
	/// <param name="type0">ドレスのタイプ(MstParts.lvMapClass)</param>
	private static cDressLevelMap MakeLevelMap( string type0 )
	{
		// Any string other than the three cases keeps index 1, the Grw02 coefficients, but is
		// cached under its own key.
		int type = 1;
		switch (type0)
			{
			case "Grw01": type = 0; break;
			case "Grw02": type = 1; break;
			case "Grw03": type = 2; break;
			}
		if( c_kNum.Length <= type )
			{
			Debug.LogError("illegal DressType."+type0);
			}
		
		float k1 = c_kNum[type][0];
		float k2 = c_kNum[type][1];
		float k3 = c_kNum[type][2];

		cDressLevelMap map = new cDressLevelMap( k1, k2, k3 );
		
		// Dictionary.Add throws on a duplicate key. GetLevelMap0 checks ContainsKey before calling
		// here.
		m_cache.Add( type0, map );

		return map;
	}

	private static Dictionary<string, cDressLevelMap> m_cache = null;
	
	public static cDressLevelMap GetLevelMap0( string type0 )
	{
		if( m_cache == null )
			{
			m_cache = new Dictionary<string, cDressLevelMap>();
			}
		
		//パラメータのクラスが無い場合、デフォルト値の
		if( cStringUtl.IsNullOrWhiteSpace( type0 ) )
			{
			Debug.LogError( "no MstParts.lvMapClass" );
			// A null or blank class falls back to Grw02, after the error is logged.
			type0 = "Grw02";
			}
		
		if( m_cache.ContainsKey( type0 ) )
			{
			return m_cache[type0];
			}

		return MakeLevelMap( type0 );
	}

	public static Dictionary<string, uint> GetLevelMap( string type0 )
	{
		cDressLevelMap map = GetLevelMap0( type0 );
		// Returns the map's table keyed by level string, e.g. "2" through "107".
		return map == null ? null : map.LevelMap; 
	}
}
