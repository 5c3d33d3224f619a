/*
 * Holds per-situation lists of doll motions, set up as serialized fields, and plays the matching
 * motion on a race doll. TargetType doubles as a player slot: player (1) and enemy (2) minus one
 * give slots 0 and 1. StoreDramaMotion resolves random variations by writing them back into the
 * motions, so it belongs at entry, before PlayDramaAnimation uses them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ドラマシチュエーション
/// </summary>
public class cDramaSituation : MonoBehaviour
{
	/// <summary>ドラマシチュエーション種類</summary>
	public enum cDramaType
	{
		Entry		= 0,		///< エントリー中
		Win			= 1,		///< 勝った
		Lose		= 2,		///< 負けた

		DeadHeat	= 120,		///< 同着
		Goal		= 100,		///< ゴールした
		Start		= 110,		///< スタート開始
		CurveEntry	= 200,		///< 走行中にコーナー進入
		CurveExit	= 201,		///< 走行中にコーナーを抜けた

	}

	/// <summary>ターゲット</summary>
	public enum TargetType
	{
		extra	= 0,	///< 予備（不明）
		player	= 1,	///< プレーヤー
		enemy	= 2,	///< 相手選手
	}

	/// <summary>
	/// 人形モーション
	/// </summary>
	[System.Serializable]
	public class cDollMotion
	{
		public TargetType	mMotionPlayer;				///< モーションプレイヤー
		public int			mMotionId;					///< モーションID
		public int			mVariationId;				///< バリエーションID

		public string		mEyeTargetObjectName;		///< Eye用ターゲットオブジェクト名
		public string		mLookTargetObjectName;		///< Look用ターゲットオブジェクト名
		public TargetType	mTraceObj;					///< ターゲットオブジェクト（player, enemyのみ）

		/// <summary>
		/// 比較
		/// </summary>
		/// <returns>true:指定と一致, false:指定と一致しない</returns>
		/// <param name="type">ターゲット</param>
		/// <param name="variationId">バリエーションID</param>
		public bool Compare( TargetType type, int variationId )
		{
			// extra acts as a wildcard for the player field while the variation must match
			// exactly: Compare(extra, 2) matches any motion with variation 2, Compare(enemy, 2)
			// only the enemy's.
			if( type != TargetType.extra && mMotionPlayer != type )
			{
				return false;
			}
			if( mVariationId != variationId )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// モーションの保存
		/// </summary>
		public void Store()
		{
			// extra has no doll slot, since it would map to index -1.
			if( mMotionPlayer.Equals( TargetType.extra ) )
			{
				return;
			}

			cRaceDoll doll = cPlayerManager.GetManager().GetPlayer( (int)mMotionPlayer-1 );

			cCharacter chara = doll.GetCharacter();
			if( chara == null )
			{
				return;
			}

			// A negative variation means pick one at random; Random.Range with ints excludes the
			// upper bound, so a motion with 4 variations gets 0 to 3. The result is written back,
			// so later calls keep the same choice.
			if( 0 > mVariationId )
			{
				// ランダム検索
				int num = 0;
				num = chara.GetVariationMax( mMotionId );
				mVariationId = Random.Range( 0, num );
			}
		}
	};

	/// <summary>
	/// シチュエーション指定
	/// </summary>
	[System.Serializable]
	public class cSituationInfo
	{
		public string						mDramaName;
		public cDramaType					mDramaType;				///< ドラマ種類
		public List<cDollMotion>			mDollMotionList;		///< モーションリスト

		/// <summary>
		/// モーション保存
		/// </summary>
		public void StoreMotion()
		{
			if( mDollMotionList == null )
			{
				return;
			}

			foreach( cDollMotion motion in mDollMotionList )
			{
				motion.Store();
			}
		}

		/// <summary>
		/// モーション検索
		/// </summary>
		/// <param name="target">検索ターゲット</param>
		/// <returns>モーション情報、見つからなかった場合はnullが返る</returns>
		public cDollMotion FindDollMotion( TargetType target )
		{
			if( mDollMotionList == null )
			{
				return null;
			}

			foreach( cDollMotion motion in mDollMotionList )
			{
				// Exact match on the target with no wildcard, returning the first motion in list
				// order regardless of its variation.
				if( motion.mMotionPlayer.Equals( target ) )
				{
					return motion;
				}
			}

			return null;
		}

		/// <summary>モーション検索（インデックス）</summary>
		/// <param name="type">検索するタイプ</param>
		/// <param name="variationId">バリエーションID</param>
		/// <returns>モーション情報が格納されているインデックス</returns>
		public int SearchMotion( TargetType type, int variationId )
		{
			// Returns the index of the first entry passing Compare, or -1 when there is no list or
			// no match.
			if( mDollMotionList == null )
			{
				return -1;
			}

			for( int i = 0; i < mDollMotionList.Count; i++ )
			{
				if( mDollMotionList[i].Compare( type, variationId ) )
				{
					return i;
				}
			}

			return -1;
		}
	};

	/// <summary>
	/// カメラに渡すメッセージ
	/// </summary>
	public class cCameraMessage
	{
		public GameObject	mCameraObject;			///< カメラオブジェクト
		public string		mCameraName;			///< カメラ名
		public int			mFinishedAnimationIndex;	///< アニメーションの開始（終了）が完了したインデックス

	}

	/// <summary>
	/// Searched in list order by FindSituation, so the first entry of a drama type wins over later
	/// duplicates.
	/// </summary>
	public List<cSituationInfo> mSituationList = new List<cSituationInfo>();	///< シチュエーションリスト




	/// <summary>
	/// ターゲットタイプ変換
	/// </summary>
	/// <param name="type">タイプ</param>
	public static TargetType ConvertTargetType( string type )
	{
		if( type == null )
		{
			return TargetType.extra;
		}

		// Compares against the enum member names, case-sensitive: "player" and "enemy" map to
		// their members, and any other string, including "extra", gives extra.
		if( type.Equals( TargetType.player.ToString() ) )
		{
			return TargetType.player;
		}
		else
		if( type.Equals( TargetType.enemy.ToString() ) )
		{
			return TargetType.enemy;
		}

		return TargetType.extra;
	}

	/// <summary>
	/// ドラマアニメーション再生
	/// </summary>
	/// <param name="target">ターゲットタイプ</param>
	/// <param name="dramaType">シチュエーション</param>
	public void PlayDramaAnimation( TargetType target, cDramaType dramaType )
	{
		cSituationInfo situation = FindSituation( dramaType );
		if( situation == null )
		{
			return;
		}

		cDollMotion motion = situation.FindDollMotion( target );
		if( motion == null )
		{
			return;
		}

		// Subtracting one picks the slot: player gives 0, enemy gives 1.
		cRaceDoll racedoll = cPlayerManager.GetManager().GetPlayer( (int)target-1);
		if( racedoll == null )
		{
			return;
		}
		
		cPlayerAnimation anim = racedoll.gameObject.GetComponent<cPlayerAnimation>();
		if( anim == null )
		{
			return;
		}

		// ドラマアニメーション再生
		anim.PlayAnimation( motion.mMotionId, motion.mVariationId );
	}


	/// <summary>
	/// ドラマのモーションを保存する（エントリー時に実行してください）
	/// </summary>
	public void StoreDramaMotion()
	{
		if( mSituationList == null )
		{
			return;
		}

		foreach( cSituationInfo situation in mSituationList )
		{
			situation.StoreMotion();
		}
	}

	/// <summary>
	/// シチュエーション検索
	/// </summary>
	/// <param name="dramaType">ドラマ種類</param>
	/// <returns>ドラマ情報</returns>
	public cSituationInfo FindSituation( cDramaType dramaType )
	{
		foreach( cSituationInfo situation in mSituationList )
		{
			// Enum Equals compares the underlying values, so Goal matches only an entry whose type
			// is 100.
			if( situation.mDramaType.Equals( dramaType ) )
			{
				return situation;
			}
		}

		return null;
	}

}
