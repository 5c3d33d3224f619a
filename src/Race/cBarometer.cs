//---------------------------------------------------------------
//! @file   cBarometer.cs
//! @brief  ドールのスキル・スタミナ・位置状態を表すバロメータ
//---------------------------------------------------------------

using UnityEngine;

using System.Collections.Generic;
using System.Linq;

namespace Race
{
	/// <summary>
	/// バロメータ単体のデータ型。
	/// </summary>
	public class cBarometer
	{
		/// <summary>
		/// Type picks which branch of Satisfied tests the doll; a type with no case there never
		/// counts as satisfied.
		/// </summary>
		public eBarometerType	Type;		// バロメータ種別
		/// <summary>
		/// Compared by cBarometerList.SelectList; the list's own table says what groups 1 and 2
		/// mean on screen.
		/// </summary>
		public int				GroupId;	// グループ識別
		public string			Explain;	// 説明文章
		public string			IconName;	// アイコン名（Nguiアトラスのスプライト名）
		/// <summary>
		/// The cBarometerList constructor sorts by this value, highest first, so it sets selection
		/// order.
		/// </summary>
		public int				Priority;	// 優先度（数値大きいほど高い）
		public Color			PanelColor;	// バナーの背景色

		/// <summary>
		/// 発生条件を満たしているか（EventCheck）
		/// </summary>
		public bool Satisfied()
		{
			// Only player index 0 is tested, so every condition refers to that doll; with no doll,
			// no barometer is ever satisfied.
			cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(0);
			if(doll == null)
			{
				return false;
			}
					
			switch(Type)
			{
				case eBarometerType.Curve:
					return doll.IsCurve();
			
				// The stamina thresholds overlap. At a rate of 0.05, RestVital2 and RestVital3
				// both hold. At a rate of 0, all three hold, and Priority decides which one comes
				// first.
				case eBarometerType.RestVital1:
					return doll.GetVitalRate() <= 0f;
				case eBarometerType.RestVital2:
					return doll.GetVitalRate() <= 0.1f;
				case eBarometerType.RestVital3:
					return doll.GetVitalRate() <= 0.2f;
					
				case eBarometerType.StartDash:
					return doll.BoostManager.ExistBoost(eBoostType.StartDash);

				case eBarometerType.LastSpurt:
					// True while the doll's mileage lies inside a LastSpurt attribute range of the
					// current map.
					return cMapManager.GetMapMan().InRangeAttribute(cCourseAttributeData.eCourseAttribute.LastSpurt, doll.GetMileage());
					
					
				default:
					break;
			}
			return false;
		}
		
		public void Dump()
		{
			Debug.Log("Type[{0}] Explain[{1}] IconName[{2}] Priority[{3}]", Type, Explain, IconName, Priority);
		}
	}
	
	/// <summary>
	/// バロメータリスト
	/// ここのリストにバロメータを追加すると自動選定で選択候補に入る
	/// </summary>
	public class cBarometerList
	{
		private List<cBarometer> BarometerList = new List<cBarometer>()
		{
			// ーーーーーーーーーーーーーーーーーーーーーーーーーー
			// 表示番号を変更したいときはPriorityの値で調整する(数値大きいほど高い)
			// 細かい発生条件はSatisfied関数にあります
			// -GroupId
			// 1:上位のみ出現(パネル　風アニメ アイコン表示)
			// 2:上位のみ出現(パネル　ボード流れるのみ アイコン無)
			// -ーーーーーーーーーーーーーーーーーーーーーーーーーー
			new cBarometer(){ Type = eBarometerType.Curve, GroupId = 2,
				Explain = "カーブ突入", IconName = "para_03_ico", Priority = 1 },

			new cBarometer(){ Type = eBarometerType.StartDash, GroupId = 1,
				Explain = "スタートダッシュ", IconName = "para_01_ico", Priority = 3 },

			new cBarometer(){ Type = eBarometerType.RestVital1, GroupId = 2,
				Explain = "スタミナ切れ", IconName = "para_04_ico", Priority = 6 },
				
			new cBarometer(){ Type = eBarometerType.RestVital2, GroupId = 2,
				Explain = "さらにスタミナ低下", IconName = "para_04_ico", Priority = 5 },
				
			new cBarometer(){ Type = eBarometerType.RestVital3, GroupId = 2,
				Explain = "スタミナ低下", IconName = "para_04_ico", Priority = 4 },

			new cBarometer(){ Type = eBarometerType.LastSpurt, GroupId = 1,
				Explain = "ラストスパート", IconName = string.Empty, Priority = 10 }
		
			// ーーーーーーーーーーーーーーーーーーーーーーーーーー			
		};

		/// <summary>
		/// バロメータリストの生成（優先順に並び替え）
		/// </summary>
		public cBarometerList()
		{
			// Sorts in descending order (b minus a), e.g. LastSpurt 10, RestVital1 6, RestVital2
			// 5. List.Sort is not stable, so entries with equal Priority may end up in any order.
			BarometerList.Sort((a, b) => b.Priority - a.Priority);
		}
		
		
		#region 選定
		
		/// <summary>
		/// 選定する。
		/// </summary>
		public cBarometer Select()
		{			
			// Gives the first satisfied entry in priority order, or null if none holds. The query
			// is lazy, so Satisfied runs only until a match is found.
			return BarometerList.Select(val => val)
					.Where(advice => advice.Satisfied())
					.FirstOrDefault();
        }
        
        /// <summary>
        /// 複数バロメータが同時発生した場合 > バロメータリスト
        /// グループIDを指定し、一致させる
        /// </summary>
        /// <param name='groupId'>
        /// Group identifier.
        /// </param>
        public List<cBarometer> SelectList(int groupId)
        {
        	// Because && short-circuits, Satisfied runs only for entries in the requested group.
        	// The result keeps priority order and is an empty list when nothing matches.
        	var ret = BarometerList.Select(val => val)
					      .Where(advice => advice.GroupId == groupId &&
						         advice.Satisfied());
			
			return ret.ToList();
        }

		
		#endregion
	}
}
