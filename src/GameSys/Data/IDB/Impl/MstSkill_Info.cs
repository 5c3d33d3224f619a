/*
 * Concrete skill payload classes, each adding one or two tuning fields to its branch base. Active
 * ones inherit timing, target, plus and mul, and their recast and effective times in seconds.
 * Passive and event ones carry only their own fields.
 */
using UnityEngine;
using System;
using LitJson;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	#region アクティブスキルの実装

	/// <summary>
	/// スキルコマンド
	/// </summary>
	[Serializable]
	public class SkillActualData_DSH: SkillActual_Active
	{
		/// <summary>
		/// Separate from the inherited plus and mul values.
		/// </summary>
		public double spdBonus;
	}

	[Serializable]
	public class SkillActualData_COL: SkillActual_Active
	{
		public double radBonus;
	}
	
	/// <summary>
	/// 攻撃スキル
	/// </summary>
	[Serializable]
	public class SkillActualData_ACL: SkillActual_Active
	{
		public double powBonus;
	}
	
	/// <summary>
	/// スピードスキル
	/// </summary>
	[Serializable]
	public class SkillActualData_SPD: SkillActual_Active
	{
		public double spdBonus;
	}

	/// <summary>
	/// スタミナスキル
	/// </summary>
	[Serializable]
	public class SkillActualData_STM: SkillActual_Active
	{
		public double stmBonus;

		public bool bheal;
	}

	/// <summary>
	/// 会心スキル
	/// </summary>
	[Serializable]
	public class SkillActualData_CRV: SkillActual_Active
	{
		public double crvBonus;
	}

	/// <summary>
	/// 外見パーツ（ステータス差分）
	/// </summary>
	[Serializable]
	public class SkillActualData_STS: SkillActual_Active
	{
		public eSkillAttributeType attr;
	}

	#endregion

	#region パッシブスキルの実装

	/// <summary>
	/// 経験確率低下
	/// </summary>
	[Serializable]
	public class SkillActualData_EXP: SkillActual_Passive
	{
		/// <summary>
		/// Passive payloads have no recast or effective times, since those live only on
		/// SkillActual_Active.
		/// </summary>
		public double expRate;
	}

	/// <summary>
	/// 完凸率低下
	/// </summary>
	[Serializable]
	public class SkillActualData_LOT: SkillActual_Passive
	{
		public double lotRate;
	}

	#endregion

	#region イベントスキルの実装

	/// <summary>
	/// 回復スキル
	/// </summary>
	[Serializable]
	public class SkillActualData_RES: SkillActual_Active
	{
	}


	/// <summary>
	/// 習得スキルによって変化する
	/// </summary>
	[Serializable]
	public class SkillActualData_SKL: SkillActual_Active
	{
		/// <summary>
		/// SKL, PRT and RES all derive from SkillActual_Active. Despite sitting under the event
		/// heading, their SkillType reports Active; only EVT reports Event.
		/// </summary>
		public string[] type;
	}

	/// <summary>
	/// パーツ特性によって変化する
	/// </summary>
	[Serializable]
	public class SkillActualData_PRT: SkillActual_Active
	{
		public string[] type;
	}

	/// <summary>
	/// イベントで獲得できるポイントが変化する
	/// </summary>
	[Serializable]
	public class SkillActualData_EVT: SkillActual_Event
	{
		public string ctg;
		public int pnt;
	}

	#endregion
}
