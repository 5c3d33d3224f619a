/*
 * Splits integer doll and part IDs into decimal digit fields and builds zero-padded strings,
 * directory names, texture names and bundle names from them. Two region enums map onto the same
 * region digit. A motion table gives each motion ID a follow-up motion and a fade value. Init
 * copies that table into ascending key order, and GetNext and GetFadeTime binary-search the copy,
 * so Init must run before either lookup or they read a null array. A MonoBehaviour creates one
 * character on Start and plays the first run motion.
 */
using UnityEngine;

/// <summary>
/// 人形・パーツのIDを扱うクラス
/// </summary>
public class cChrId
{
	/// <summary>
	/// Region digits that GetRegId returns, numbered as ConvertFrom numbers them.
	/// </summary>
	public static class REG_PARTSTYPE
	{
		/// <summary>
		/// Each value is the fourth digit of a six-digit part ID as GetRegId reads it; GetPartsDir,
		/// GetHeadKey and GetTexExtension branch on the same numbers as literals, so changing a
		/// value here does not change them.
		/// </summary>
		public const int HEAD_O		= 1;
		public const int BODY		= 2;
		public const int ARMS		= 3;
		public const int LEGS		= 4;
		public const int ACCE1_O	= 5;
		public const int ACCE2_O	= 6;
	}

	// 人形をIDから文字列にする。
	public static string MakeDollId(int nDollId)
	{
		// Pads to five digits, e.g. 1203 gives "01203"; PadLeft never truncates, so a six-digit ID
		// stays six characters.
		return ( "" + nDollId ).PadLeft( 5, '0' );
	}

	// 人形番号を取得する
	public static int GetDollNum( int nDollId )
	{
		// The last two decimal digits are the colour and the rest is the doll number, e.g. 1203 /
		// 100 = 12.
		return nDollId / 100;
	}

	// 人形番号を文字列で取得する
	public static string GetDollNumStr( int nDollId )
	{
		int nId = GetDollNum( nDollId );
		// e.g. 1203 gives 12, padded to "012".
		return ( "" + nId ).PadLeft( 3, '0' );
	}

	// 人形色版を取得する
	public static int GetDollCol( int nDollId )
	{
		// e.g. 1203 % 100 = 3.
		return nDollId % 100;
	}

	// 人形色版を文字列で取得する
	public static string GetDollColStr( int nDollId )
	{
		int nCol = GetDollCol( nDollId );
		// e.g. 1203 gives 3, padded to "03".
		return ( "" + nCol ).PadLeft( 2, '0' );
	}

		// パーツIDを6桁に変換する
	public static string MakePartsId( int nPartsId )
	{
		// A part ID reads as TTTRCC: three top digits, one region digit, two colour digits; e.g.
		// 12345 gives "012345".
		return ( "" + nPartsId ).PadLeft( 6, '0' );
	}

	// トップ番号を取得
	public static int GetTopId( int nPartsId )
	{
		// Drops region and colour, e.g. 123405 / 1000 = 123.
		return nPartsId / 1000;
	}

		/// <summary>
		/// e.g. 123405 gives "123", and 12345 gives 12, padded to "012".
		/// </summary>
		public static string GetTopIdStr( int nPartsId )
	{
		int nId = GetTopId( nPartsId );
		return ( "" + nId ).PadLeft( 3, '0' );
	}

	// 場所番号を取得
	public static int GetRegId( int nPartsId )
	{
		// e.g. 123405 / 100 = 1234, and 1234 % 10 = 4.
		return nPartsId / 100 % 10;
	}

	public static int GetRegId( string strPartsId6 )
	{
		// Reads the character at index 3, so it expects the padded six-character form from
		// MakePartsId; an unpadded "12345" yields 4 instead of 3. Substring throws on strings
		// shorter than four characters, and int.Parse throws on a non-digit.
		return int.Parse( strPartsId6.Substring( 3, 1 ) );
	}

	// 色版を取得
	public static int GetColNum( int nPartsId )
	{
		// e.g. 123405 % 100 = 5.
		return nPartsId % 100;
	}

	public static string GetColNumStr( int nPartsId )
	{
		int nCol = GetColNum( nPartsId );
		// e.g. 123405 gives 5, padded to "05".
		return ( "" + nCol ).PadLeft( 2, '0' );
	}

	// ディレクトリキーを取得
	public static string GetDirKey( int nPartsId )
	{
		// Keeps top and region digits together, e.g. 123405 gives "1234" and 12345 gives "0123".
		int nId = (int)( nPartsId / 100 );
		return ( "" + nId ).PadLeft( 4, '0' );
	}

	// パーツのディレクトリ名を取得
	public static string GetPartsDir( int nPartsId )
	{
		// Regions 1, 5 and 6 share one directory and 2 to 4 the other; any other digit, including
		// 0 from a five-digit ID such as 12005, returns an empty string.
		int nRegId = GetRegId( nPartsId );

		switch( nRegId )
		{
			case 1:
			case 5:
			case 6:
				return "Hairs";
			case 2:
			case 3:
			case 4:
				return "Parts";
		}

		return string.Empty;
	}

	// ヘッド文字を取得
	public static string GetHeadKey( int nPartsId )
	{
		// Uses the same grouping as GetPartsDir and supplies the prefix for MakeBundlePath.
		int nRegId = GetRegId( nPartsId );

		switch( nRegId )
		{
			case 1:
			case 5:
			case 6:
				return "ha";
			case 2:
			case 3:
			case 4:
				return "pa";
		}

		return string.Empty;
	}

	// テクスチャ拡張子を取得
	public static string GetTexExtension( int nPartsId )
	{
		// MakeTexFilename and MakeWetTexFilename do not append this extension, so callers join the
		// two themselves.
		int nRegId = GetRegId( nPartsId );

		switch( nRegId )
		{
			case 1:
			case 5:
			case 6:
				return "png";
			case 2:
			case 3:
			case 4:
				return "psd";
		}

		return string.Empty;
	}

	/// <summary>
	/// The region digit is dropped, e.g. 123405 gives "img_123x05", so IDs differing only in region
	/// share a name.
	/// </summary>
	public static string MakeTexFilename( int nPartsId )
	{
		string s1 = GetTopIdStr( nPartsId );
		string s2 = GetColNumStr( nPartsId );

		string s3 = s1 + "x" + s2;

		return "img_" + s3;
	}

	/// <summary>
	/// Same layout as MakeTexFilename with another prefix, e.g. 123405 gives "wet_123x05".
	/// </summary>
	public static string MakeWetTexFilename( int nPartsId )
	{
		string s1 = GetTopIdStr( nPartsId );
		string s2 = GetColNumStr( nPartsId );

		string s3 = s1 + "x" + s2;

		return "wet_" + s3;
	}



	// バンドルパスを作る
	public static string MakeBundlePath( int nPartsId )
	{
		// e.g. 123405 has region 4, giving "pa_123.unity3d", and 123105 gives "ha_123.unity3d"; an
		// unknown region gives "_123.unity3d" because GetHeadKey returns an empty string.
		string s1 = GetTopIdStr( nPartsId );
		string s2 = GetHeadKey( nPartsId );

		string s3 = s2 + "_" + s1;

		return s3 + ".unity3d";
	}


	/// <summary>
	/// Maps each listed dress type to its region digit 1 to 6; any other value returns 0, which the
	/// region switches above turn into empty strings.
	/// </summary>
	public static int ConvertFrom( cDressType.eDressType dressType )
	{
		int nPartsType = 0;

		switch( dressType )
		{
			case cDressType.eDressType.Hair:
				nPartsType = 1;
				break;

			case cDressType.eDressType.Body:
				nPartsType = 2;
				break;
			
			case cDressType.eDressType.Arm:
				nPartsType = 3;
				break;

			case cDressType.eDressType.Leg:
				nPartsType = 4;
				break;
			
			case cDressType.eDressType.Ribbon:
				nPartsType = 5;
				break;

			case cDressType.eDressType.Glasses:
				nPartsType = 6;
				break;
		}

		return nPartsType;
	}

	/// <summary>
	/// Uses the same 1 to 6 numbering as the other overload, so both enums yield the same digits
	/// that GetRegId reads from part IDs.
	/// </summary>
	public static int ConvertFrom( EvviNix.Game.Const.ePartsRegionType dressType )
	{
		int nPartsType = 0;
		
		switch( dressType )
		{
		case EvviNix.Game.Const.ePartsRegionType.HAIR:
			nPartsType = 1;
			break;

		case EvviNix.Game.Const.ePartsRegionType.BODY:
			nPartsType = 2;
			break;
			
		case EvviNix.Game.Const.ePartsRegionType.ARMS:
			nPartsType = 3;
			break;

		case EvviNix.Game.Const.ePartsRegionType.LEGS:
			nPartsType = 4;
			break;
			
		case EvviNix.Game.Const.ePartsRegionType.EXT1:
			nPartsType = 5;
			break;

		case EvviNix.Game.Const.ePartsRegionType.EXT2:
			nPartsType = 6;
			break;
		}
		
		return nPartsType;
	}

}


/// <summary>
/// 動作を表すクラス
/// </summary>
public class cChrMot
{
	// ======================
	// 番号定義

	public const int RUN1 		= 10;
	public const int RUN2 		= 12;
	public const int RUN3 		= 14;
	/// <summary>
	/// RUN has the same value as RUN1, so both name the same table key; 11 and 13 are the
	/// transitions lying between run levels.
	/// </summary>
	public const int RUN 		= 10;//開始(10~15)
	public const int RUN_1TO2	= 11;
	public const int RUN_2TO3	= 13;

	public const int SKILL1 	= 20;
	public const int SKILL2 	= 21;
	public const int SKILL3 	= 22;
	public const int SKILL 		= 23;
	public const int SKILL_END1 = 24;
	public const int SKILL_END2 = 25;
	public const int SKILL_END3 = 26;

	public const int BRAVE1 	= 30;
	public const int BRAVE2 	= 31;
	public const int BRAVE3 	= 32;
	public const int BRAVECHARGE= 40;
	public const int BRAVE_END1 = 50;
	public const int BRAVE_END2 = 51;
	public const int BRAVE_END3 = 52;

	public const int OVERHEAT		= 60;
	public const int OVERHEAT_END1	= 61;
	public const int OVERHEAT_END2	= 62;
	public const int OVERHEAT_END3	= 63;

	public const int OVERHEAT1		= 65;
	public const int OVERHEAT2		= 66;
	public const int OVERHEAT3		= 67;
	public const int EN_TO_GETSET	= 70;

	/// <summary>
	/// These small IDs sit below every other table key, so after sorting they come first in the
	/// search array.
	/// </summary>
	public const int RC_GETSET			= 1;	// レーサーのモーション開始。
	public const int RC_TO_READY		= 2;	// モデルをスタートゲートに配置。
	public const int RC_READY			= 3;	// (レース用)3，2，1，カウントの間のモーション。
	public const int RC_START			= 4;	// (レース用)Goの部分。
	public const int RC_FAILED			= 5;	// (レース用)下手をこいて走り出すタイミングが遅れたとき＋アイテム取得時
	public const int RC_FLYING			= 6;	// (レース用)上手く走り出したが後ろを向いているのでカメラがパンされる間のモーション。
	public const int RC_FLYING_LOOP		= 7;	// 3~6エラー時の走りだし疾走。
	public const int RC_FLYING_START	= 8;	// 単体走り出し用モーション(CharacterSelect)

	public const int RC_GOAL			= 100;	// ゴール時のモーション(設定により走り抜け/旗振り)
	public const int RC_GOAL_LOOP		= 101;	// 走り抜けループ。

	public const int RS_WIN				= 80;	// 1着でゴールした際の勝利モーション（旗を振る+ピース）
	public const int RS_WIN_LOOP		= 81;	// _ + ループ(目的地で待機中)
	public const int RS_LOSE			= 90;	// 着外でゴールした際の敗北モーション（座り込んで下を向いたまま左右に倒れる程度）
	public const int RS_LOSE_LOOP		= 91;	// _ + ループ(目的地で待機中)

	/// <summary>
	/// Each variant uses base 1000 + 100 × variant, with tens for the expression; no *_IDLE value
	/// is a table key, so GetNext on any of them returns -1.
	/// </summary>
	public const int VW_1_IDLE			= 1100;		// 通常11～
	public const int VW_1_LAUGH			= 1110;		// 笑う
	public const int VW_1_ANGRY			= 1120;		// 怒り
	public const int VW_1_SAD			= 1130;		// 悲しみ
	public const int VW_1_JOY			= 1140;		// 喜び
	public const int VW_1_SHAME			= 1150;		// 恥ずかしい

	public const int VW_2_IDLE			= 1200;		// 通常11～
	public const int VW_2_LAUGH			= 1210;		// 笑う
	public const int VW_2_ANGRY			= 1220;		// 怒り
	public const int VW_2_SAD			= 1230;		// 悲しみ
	public const int VW_2_JOY			= 1240;		// 喜び
	public const int VW_2_SHAME			= 1250;		// 恥ずかしい

	public const int VW_3_IDLE			= 1300;		// 通常11～
	public const int VW_3_LAUGH			= 1310;		// 笑う
	public const int VW_3_ANGRY			= 1320;		// 怒り
	public const int VW_3_SAD			= 1330;		// 悲しみ
	public const int VW_3_JOY			= 1340;		// 喜び
	public const int VW_3_SHAME			= 1350;		// 恥ずかしい

	public const int VW_4_IDLE			= 1400;		// 通常11～
	public const int VW_4_LAUGH			= 1410;		// 笑う
	public const int VW_4_ANGRY			= 1420;		// 怒り
	public const int VW_4_SAD			= 1430;		// 悲しみ
	public const int VW_4_JOY			= 1440;		// 喜び
	public const int VW_4_SHAME			= 1450;		// 恥ずかしい

	public const int VW_5_IDLE			= 1500;		// 通常11～
	public const int VW_5_LAUGH			= 1510;		// 笑う
	public const int VW_5_ANGRY			= 1520;		// 怒り
	public const int VW_5_SAD			= 1530;		// 悲しみ
	public const int VW_5_JOY			= 1540;		// 喜び
	public const int VW_5_SHAME			= 1550;		// 恥ずかしい

    /// <summary>
    /// Shares 1100 with VW_1_IDLE, so rows whose follow-up is SYS_WAIT resolve to the same motion
    /// ID as that idle.
    /// </summary>
    public const int SYS_WAIT = 1100;       // 待機
    public const int SYS_CLOTH = 10100;     // 装着開始
    public const int SYS_CLOTH_LOOP = 10101;// 装着待ち
    public const int SYS_CLOTH_2 = 10102;   // 装着完了
    public const int SYS_VERSIONUP = 10110;     // バージョンアップ開始
    public const int SYS_VERSIONUP_LOOP = 10111;// バージョンアップ待ち
    public const int SYS_DOLL = 10120;      // 人形切り替え開始(カットイン)
    public const int SYS_TIRED    = 10130;    // 疲労状態になる
    public const int SYS_TIRED_LOOP = 10131;  // 疲労待ち
    public const int SYS_TIRED_2  = 10132;    // 疲労からの復帰
    public const int SYS_LEVELUP    = 10140;    // レべルアップ
    public const int SYS_LEVELUP_LOOP = 10141;  // レベルアップ待ち
    public const int SYS_LEVELUP_2  = 10142;    // レベルアップ完了

	/// <summary>
	/// SYS_REBIRTH_MATERIAL is numerically above POSE and LOOP; the table can list it out of order
	/// because Init sorts rows by key.
	/// </summary>
	public const int SYS_REBIRTH_BASE = 10150;		// 玩具のベース台座(機構) 未使用
	public const int SYS_REBIRTH_MATERIAL = 10153;	// 玩具の素材台座(機構)
	public const int SYS_REBIRTH_POSE	= 10151;	// 玩具の真ん中にいる動かない人（？）。
	public const int SYS_REBIRTH_LOOP	= 10152;	// 玩具が動いている間のループ。


	public const int SYS_JUMP_OUT = 10160;	// 玩具から飛び出る。
	public const int SYS_JUMP_IN = 10161;	// 玩具に入る。

	/// <summary>
	/// SYS_GACHA_HEAD has no table row, so both lookups report not found for it.
	/// </summary>
	public const int SYS_GACHA_BODY = 10200;	// ガチャ体 初期        30fps
	public const int SYS_GACHA_ARMS = 10201;	// ガチャ体 開始        30fps
	public const int SYS_GACHA_LEGS = 10202;	// ガチャ体 開始        30fps
	public const int SYS_GACHA_HEAD = 10203;	// ガチャ頭

	public const int SYS_YARISUGI_1 = 20000;	// やりすぎ情報 

	// ======================
	// 情報配置

	public static string MakeName( int nMotId, int nVar )
	{
		// e.g. (10, 2) gives "mot_00010_2"; the ID pads to five digits and nVar is appended
		// unpadded.
		return "mot_" + ( "" + nMotId ).PadLeft( 5, '0' ) + "_" + nVar;
	}

	// 次のモーションを取得
	public static int GetNext( int keyMot )
	{
		// Binary search over the half-open range [nMin, nMax) of the sorted copy, e.g. GetNext(11)
		// returns 12.
		int nMin = 0;
		int	nMax = m_aMotionInfo.Length;

		// モーションIDを元に二分探索
		while( nMin < nMax )
		{
			// 中間点をチェック
			int nCheck = (int) Mathf.Floor( ( nMax + nMin ) / 2 );

			// Integer division already floors (nMax + nMin) / 2, so nCheck always lies inside the
			// current range.
			if( m_aMotionInfo[ nCheck ][ 0 ] == keyMot )
			{
				// A stored 0 is returned as 0, which callers can tell apart from the -1 returned
				// for a missing key.
				return m_aMotionInfo[ nCheck ][ 1 ];
			}
			else if( m_aMotionInfo[ nCheck ][ 0 ] > keyMot )
			{
				// nMax is exclusive, so the checked row itself leaves the range.
				nMax = nCheck;
			}
			else
			{
				nMin = nCheck + 1;
			}
		}

		// Reached when the key is absent, e.g. GetNext(1100) returns -1.
		return -1;
	}

	// フェードタイム取得
	public static float GetFadeTime( int keyMot )
	{
		// Same search as GetNext, but it returns the third column divided by 100, e.g. 30 gives
		// 0.3f and 0 gives 0.0f.
		int nMin = 0;
		int	nMax = m_aMotionInfo.Length;

		// モーションIDを元に二分探索
		while( nMin < nMax )
		{
			// 中間点をチェック
			int nCheck = (int) Mathf.Floor( ( nMax + nMin ) / 2 );

			// The length test runs on each midpoint before the key compare, so a row with fewer
			// than three entries anywhere on the search path returns -1 even when the key is
			// present elsewhere.
			if( m_aMotionInfo[ nCheck ].Length < 3 )
			{	// 情報がなければ固定値
				return -1.0f;
			}
			else if( m_aMotionInfo[ nCheck ][ 0 ] == keyMot )
			{
				return m_aMotionInfo[ nCheck ][ 2 ] / 100.0f;
			}
			else if( m_aMotionInfo[ nCheck ][ 0 ] > keyMot )
			{
				nMax = nCheck;
			}
			else
			{
				nMin = nCheck + 1;
			}
		}

		return -1.0f;
	}

	// モーション情報をソート
	static void Init_SortMotionInfo()
	{
		// Selection sort: each pass picks the smallest unconsumed key, copies that row into the
		// next output slot and marks it used. Equal keys come out in declaration order, since the
		// strict < keeps the earliest one. Rows are copied, so m_aMotionInfo_const keeps its
		// order.
		int i, j;

		// 定数配列の長さ
		int cLength = m_aMotionInfo_const.Length;

		// 比較変数
		int x, ix, keyMot;
		// pFlag[j] marks source rows already copied; new arrays already start false, so the loop
		// below only restates that.
		bool[] pFlag = new bool[cLength];

		// フラグ初期化
		for( i = 0; i < cLength; i++ ) {
			pFlag[i] = false;
		}

		// 情報格納配列を確保
		m_aMotionInfo = new int[cLength][];

		// ソートした回数をカウントしながら配置
		x = 0;
		for( i = 0; i < cLength; i++ )
		{
			// Keys must stay below this start value: a row whose key is not smaller is never
			// picked, so its trailing output slot stays null.
			keyMot = 99999999;
			ix = -1;

			// 未処理のもののうち、最小値を探索
			for( j = 0; j < cLength; j++ )
			{
				if( pFlag[j] == true ) {
					continue;
				}

				// インデックスを記録
				if( m_aMotionInfo_const[j][0] < keyMot )
				{
					keyMot = m_aMotionInfo_const[j][0];
					ix = j;
				}
			}

			// 探索したものを格納する
			if( ix >= 0 )
			{
				// 要素数を取得
				int size = m_aMotionInfo_const[ix].Length;
				
				// コピー先の配列を作成
				m_aMotionInfo[x] = new int[size];

				// コピー実施
				System.Array.Copy( m_aMotionInfo_const[ix], m_aMotionInfo[x], size );

				// 出力後、次の配置先に切り替える
				x++;

				// このインデックスの調査は行わない
				pFlag[ix] = true;
			}
		}
	}

	// 初期化
	public static void Init()
	{
		// 初回のみ初期化する
		if( m_aMotionInfo == null )
		{
			// Runs only while the sorted array is null, so later calls do nothing and cannot
			// rebuild the table.
			Init_SortMotionInfo();
		}
	}

	// 配置済みモーション情報
	static int[][] m_aMotionInfo = null;

	// モーション情報
	// 第一：モーションID
	// 第二：次のモーション
	// 第三：フェードタイム(ms)
	static int[][] m_aMotionInfo_const =
	{
		new int[]{		RUN1         , 0          , 30  	},
		new int[]{		RUN2         , 0          , 30  	},
		new int[]{		RUN3         , 0          , 30  	},
		new int[]{		RUN_1TO2     , RUN2    , 0  	},
		new int[]{		RUN_2TO3     , RUN3    , 0  	},
		new int[]{		SKILL1       , SKILL      , 30  	},
		new int[]{		SKILL2       , SKILL      , 30  	},
		new int[]{		SKILL3       , SKILL      , 30  	},
		new int[]{		SKILL        , 0          , 30  	},
		new int[]{		SKILL_END1   , RUN1       , 30  	},
		new int[]{		SKILL_END2   , RUN2       , 30  	},
		new int[]{		SKILL_END3   , RUN3       , 30  	},
		new int[]{		BRAVE1       , BRAVECHARGE, 30  	},
		new int[]{		BRAVE2       , BRAVECHARGE, 30  	},
		new int[]{		BRAVE3       , BRAVECHARGE, 30  	},
		new int[]{		BRAVECHARGE  , 0          , 0  	},
		new int[]{		BRAVE_END1   , RUN1       , 0  	},
		new int[]{		BRAVE_END2   , RUN2       , 0  	},
		new int[]{		BRAVE_END3   , RUN3       , 0  	},
		new int[]{		OVERHEAT	 , 0          , 30	},
		new int[]{		OVERHEAT_END1, RUN1       , 0	},
		new int[]{		OVERHEAT_END2, RUN2       , 0	},
		new int[]{		OVERHEAT_END3, RUN3       , 0	},
		new int[]{		OVERHEAT1	 , OVERHEAT   , 0	},
		new int[]{		OVERHEAT2	 , OVERHEAT   , 0	},
		new int[]{		OVERHEAT3	 , OVERHEAT   , 0	},
		// 捕まる開始
		new int[]{		EN_TO_GETSET , 0            , 0	},
		// レースのモーション。
		new int[]{		RC_GETSET    , 0            , 0	},
		new int[]{		RC_TO_READY  , RC_READY     , 0	},
		new int[]{		RC_READY     , 0            , 0	},
		new int[]{		RC_START     , RUN_1TO2     , 0	},
		new int[]{		RC_FAILED    , RUN_1TO2     , 0	},
		new int[]{		RC_FLYING    , RC_FLYING_LOOP, 30	},
		new int[]{		RC_FLYING_LOOP,	0, 30	},		// アクセルを押しっぱなし
		new int[]{		RC_FLYING_START,	RUN_1TO2, 30	},		// 単体アクセル
		// ゴールのモーション。
		new int[]{		RC_GOAL      , RC_GOAL_LOOP , 0	},
		new int[]{		RC_GOAL_LOOP , 0            , 0	},
		new int[]{		RS_WIN       , RS_WIN_LOOP	, 0	},
		new int[]{		RS_WIN_LOOP  , 0			, 0	},
		new int[]{		RS_LOSE      , RS_LOSE_LOOP	, 0	},
		new int[]{		RS_LOSE_LOOP , 0			, 0	},

		// いろいろ
		new int[]{ SYS_CLOTH			, SYS_CLOTH_LOOP	, 30	},		// 着衣
		new int[]{ SYS_CLOTH_LOOP		, 0	, 30	},		// 着衣
		new int[]{ SYS_CLOTH_2			, SYS_WAIT	, 30	},		// 着衣

		new int[]{ SYS_VERSIONUP		, SYS_VERSIONUP_LOOP	, 30	},
		new int[]{ SYS_VERSIONUP_LOOP	, 0	, 30	},
		new int[]{ SYS_TIRED			, SYS_TIRED_LOOP	, 30	},		// 疲労
		new int[]{ SYS_TIRED_LOOP		, 0	, 30	},		// 疲労
		new int[]{ SYS_TIRED_2			, SYS_WAIT		, 30	},		// 疲労
		new int[]{ SYS_LEVELUP			, SYS_LEVELUP_LOOP	, 30	},		// レベルアップ
		new int[]{ SYS_LEVELUP_LOOP		, 0	, 30	},		// レベルアップ
		new int[]{ SYS_LEVELUP_2		, SYS_WAIT	, 30	},		// レベルアップ

		new int[]{ SYS_REBIRTH_BASE		, SYS_WAIT	, 30	},		// 再生
		new int[]{ SYS_REBIRTH_MATERIAL	, SYS_WAIT	, 30	},		// 再生
		new int[]{ SYS_REBIRTH_POSE		, SYS_REBIRTH_LOOP	, 30	},		// 再生
		new int[]{ SYS_REBIRTH_LOOP		, 0	, 30	},		// 再生

		new int[]{ SYS_JUMP_OUT			, SYS_WAIT	, 30	},		// 出
		new int[]{ SYS_JUMP_IN			, SYS_WAIT	, 30	},		// 入
		new int[]{ SYS_GACHA_BODY		, 0	, 30	},	// ガチャ体 初期
		new int[]{ SYS_GACHA_ARMS		, 0	, 30	},	// ガチャ体 開始
		new int[]{ SYS_GACHA_LEGS		, 0	, 30	},	// ガチャ体 開始

		// 表情
		new int[]{ VW_1_LAUGH			,	VW_1_IDLE	,	30 },
		new int[]{ VW_1_ANGRY			,	VW_1_IDLE	,	30 },
		new int[]{ VW_1_SAD				,	VW_1_IDLE	,	30 },
		new int[]{ VW_1_JOY				,	VW_1_IDLE	,	30 },
		new int[]{ VW_1_SHAME			,	VW_1_IDLE	,	30 },

		new int[]{ VW_2_LAUGH			,	VW_2_IDLE	,	30 },
		new int[]{ VW_2_ANGRY			,	VW_2_IDLE	,	30 },
		new int[]{ VW_2_SAD				,	VW_2_IDLE	,	30 },
		new int[]{ VW_2_JOY				,	VW_2_IDLE	,	30 },
		new int[]{ VW_2_SHAME			,	VW_2_IDLE	,	30 },

		new int[]{ VW_3_LAUGH			,	VW_3_IDLE	,	30 },
		new int[]{ VW_3_ANGRY			,	VW_3_IDLE	,	30 },
		new int[]{ VW_3_SAD				,	VW_3_IDLE	,	30 },
		new int[]{ VW_3_JOY				,	VW_3_IDLE	,	30 },
		new int[]{ VW_3_SHAME			,	VW_3_IDLE	,	30 },

		new int[]{ VW_4_LAUGH			,	VW_4_IDLE	,	30 },
		new int[]{ VW_4_ANGRY			,	VW_4_IDLE	,	30 },
		new int[]{ VW_4_SAD				,	VW_4_IDLE	,	30 },
		new int[]{ VW_4_JOY				,	VW_4_IDLE	,	30 },
		new int[]{ VW_4_SHAME			,	VW_4_IDLE	,	30 },

		new int[]{ VW_5_LAUGH			,	VW_5_IDLE	,	30 },
		new int[]{ VW_5_ANGRY			,	VW_5_IDLE	,	30 },
		new int[]{ VW_5_SAD				,	VW_5_IDLE	,	30 },
		new int[]{ VW_5_JOY				,	VW_5_IDLE	,	30 },
		new int[]{ VW_5_SHAME			,	VW_5_IDLE	,	30 },

		// やりすぎ情報
		new int[]{ SYS_YARISUGI_1		, SYS_WAIT			, 30 },

	};
}


/// <summary>
/// キャラクターのテストスクリプト
/// </summary>
public class cChrTest0 : MonoBehaviour
{
	/// <summary>
	/// Holds the created character; the null check in Start keeps it from being created twice.
	/// </summary>
	cCharacter	m_chr0;		// キャラクターを保持する変数

	/// <summary>
	/// Creates a character from a default cAppear and the argument 0, then plays RUN1 at once.
	/// </summary>
	void Start()
	{
		if( m_chr0 == null )
		{
			// キャラクターの詳細設定
			cAppear app = new cAppear();

			// キャラクターを生成
			m_chr0 = cCharacter.Create( app, 0 );

			// 予定していたモーションを再生
			m_chr0.Play( cChrMot.RUN1 );
		}
	}

	/// <summary>
	/// Does nothing per frame; all setup happens in Start.
	/// </summary>
	void Update()
	{

	}
}
