/*
 * Plain serializable data classes that hold the timing gauge settings. They cover pointer count
 * and spacing, targets whose partitions map position ranges to an evaluation type, timing
 * patterns, bonuses per evaluation and per combo level, tap effects, and icon resources. Marking
 * them [System.Serializable] lets Unity store them in serialized fields and show them in the
 * inspector. None of them contains gauge logic except ExistsCombinationBonus.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimingGauge
{
	[System.Serializable]
	public class cPointerInfo
	{
		public int    PointerNum;		//ポインタ個数
		public float IntervalPos;	//ポインタの間隔
	}

	[System.Serializable]
	public class cTargetInfo
	{
		public eTargetType TargetType;	//目標のタイプ
		public float       BasePos;		//目標の起点
		/// <summary>
		/// Each partition gives a min/max range and the evaluation it yields. cTimingTarget.InRange
		/// picks the partition with the larger TimingType when several ranges contain the pointer.
		/// </summary>
		public cPartition[] Partitions;	//分割情報
	}

	[System.Serializable]
	public class cTargetData
	{
		public int          Id;
		public eTargetType   TargetType;
		public cPartition[] Partitions;
	}


	[System.Serializable]
	public class cTargetList 
	{
		public List<cTargetInfo> TargetInfoList;
	}


	[System.Serializable]
	public class cTimingPatternInfo
	{
		public eTimingPatternType PatternType;		//パターンの種類

		public ePointerType PointerType;			//ポインターの種類（0.ノーマル 1.スピード）
		/// <summary>
		/// Defaults to 1, so a pattern left unedited still outputs one pointer.
		/// </summary>
		public int PointerNum = 1;					//ポインター出力数

		public float        PointerIntervalAngle;		//ポインタ間の角度(UP)
		public float PointerSpeedRatePercent;	//ポインターの移動速度の変化割合(%)(両矢印、固定は必要)
		public int          TargetIndex;
	}

	[ System.Serializable ]
	public class cEvaluateInfo
	{
		public string         PointerName;
		public eEvaluateType   Evaluation;
	}

	//コンボレベル毎の情報
	[System.Serializable]
	public class cCombinationInfo
	{
		public int Level;
		public double AddAccelBonusPercent;
		public double AddMaxSpeedPercent;
		public Race.Parameter	RecoverStamina;
		public int SeId;
		
		/// <summary>
		/// コンボ演出を行うかどうか
		/// </summary>
		/// <returns></returns>
		public bool ExistsCombinationBonus()
		{
			// Only AddAccelBonusPercent decides the result: any non-zero value, including a
			// negative one, returns true. Speed, stamina and SeId are ignored here.
			return !(AddAccelBonusPercent == 0);
		}
	}
	
	[System.Serializable]
	public class cEvaluateBonusInfo
	{
		public eEvaluateType EvaluateType;				//評価の種類
		public float AddAccelBonusPercent;			// ボーナス% X, Speed += (X * Speed)% 勝つになるに10% 増える
		public float AddAccelBonusLimitedTime;		// ボーナス時間
		public bool  EnabledAddComboAccelBonus;			// 演出を出すかどうか
		public float AddTimingSpeedPercent;		//加算するタイミングゲージのスピード（評価度：パーフェクト）
		public bool  EnabledAddTecBonus;				//テクニックボーナス加算
		public bool  EnabledAddComboCount;				//タイミングコンボ数+1
		public bool  EnabledResetComboCount;				//タイミングコンボ削除
		public float RecoverStaminaPercent;		//スタミナを回復する量 A * (max_stamina / 100%)
	}

	[System.Serializable]
	public class cTapEffectBase
	{
		public eEvaluateType Evaluate;		// 評価が行われたタイミング
		public int  Id;		// エフェクトのID
		public float DelayFrame;	// 表示用
		/// <summary>
		/// With the default 0, the effect counts as the normal one for every combo count.
		/// </summary>
		public int geComboCount; //指定コンボカウント数以上で出る演出（デフォルト0を指定すると通常演出）
	}

	[System.Serializable]
	public class cTapEffect : cTapEffectBase
	{
		public Vector3 OfsPos;		//表示する位置情報
		public bool  Loop;		//表示用
		/// <summary>
		/// Defaults to one unit, so an effect gets a limit even when none is set.
		/// </summary>
		public float LimitedTime = 1; //表示用
		
	}

	[System.Serializable]
	public class IconInfo
	{
		public int              Id;
		public string ResourcePath;
		/// <summary>
		/// Hidden from the inspector, so only ResourcePath is edited there.
		/// </summary>
		[HideInInspector]public Object ResourceObj;
	}

}
