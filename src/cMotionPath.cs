/*
 * Loads motion and facial tables and paths for each personality, plus one shared effect path
 * table, from asset bundles. The four personality loaders differ only in the prefix and suffix
 * they pass to the general loader. The general loader builds the bundle and asset names from a
 * zero-padded personality number.
 */
using UnityEngine;

public class cMotionPath
{
	// 人格別モーションテーブルファイルのロード.

	public static oMotionPath LoadMotionTable( int nPersonality, string strPrefix, string strPostfix )
	{
		// The number is padded to at least three digits. Personality 7 gives bundle mot_007 and,
		// for LoadFacialPath, asset facial_007_path, while 1234 stays 1234.
		string psn = ( "" + nPersonality ).PadLeft( 3, '0' );

		string strBundleName = "mot_" + psn;
		string strFileName = strPrefix + "_" + psn + "_" + strPostfix;

		oMotionPath cMotionTable = null;
		FactoryAssetFromAssetBundle<oMotionPath> cTableAsset = new FactoryAssetFromAssetBundle<oMotionPath>();

		cMotionTable = cTableAsset.load( strBundleName, strFileName );

		return cMotionTable;
	}



	// 人格別モーションテーブルファイルのロード.

	public static oMotionPath LoadMotionTable( int nPersonality )
	{
		return LoadMotionTable( nPersonality, "mot", "table" );
	}



	// 人格別フェイスモーションテーブルファイルのロード.

	public static oMotionPath LoadFacialTable( int nPersonality )
	{
		return LoadMotionTable( nPersonality, "facial", "table" );
	}



	// 人格別モーションパスファイルのロード.

	public static oMotionPath LoadMotionPath( int nPersonality )
	{
		return LoadMotionTable( nPersonality, "mot", "path" );
	}



	// 人格別フェイスモーションパスファイルのロード.

	public static oMotionPath LoadFacialPath( int nPersonality )
	{
		return LoadMotionTable( nPersonality, "facial", "path" );
	}



	// エフェクトパステーブルファイルのロード.

	public static oMotionPath LoadEffectTable()
	{
		string strFileName = "EffectPathTable";
		oMotionPath cMotionTable = null;
		// This table does not depend on personality: it is one fixed asset in the Data bundle.
		string strBundleName = "Data";
		FactoryAssetFromAssetBundle<oMotionPath> cTableAsset = new FactoryAssetFromAssetBundle<oMotionPath>();

		cMotionTable = cTableAsset.load( strBundleName, strFileName );
		return cMotionTable;
	}
}
