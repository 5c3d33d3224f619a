/*
 * Decides whether a skill may activate. A cSkillCondition holds groups of Condition entries: every
 * group must pass, and a group passes when any one of its entries passes, so the groups form an
 * AND of ORs. Each Condition reads a live race value for the user's or the NPC's racer, such as
 * mileage, stamina or whether the racer is on a curve, and compares it with a fixed int. Weather
 * is different: it yields the list of the course's weather types and passes when the value is in
 * that list. The rate field is not read here; cSkill uses it for its activation roll.
 */
using Skill;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Skill
{
	[System.Serializable]
	public class cSkillCondition
	{
		public int rate;
		public float time;
		public List<ConditionGroup> cond = new List<ConditionGroup>();

		/// <summary>
		/// A full-time skill passes at once. Otherwise each group is tried in order, and the first
		/// failing group makes the result false. Having no groups at all also counts as full time.
		/// </summary>
		public bool Fulfilled(eActor actor)
		{
			if (IsFullTime (actor)) {
				return true;
			}
			foreach (ConditionGroup group in cond) 
			{
				if (!group.Fulfilled (actor)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Full time means either there are no condition groups, or at least one group tests
		/// weather and every group is currently fulfilled. A skill whose groups test only other
		/// values is never full time, even when they all pass.
		/// </summary>
		public bool IsFullTime(eActor actor)
		{
			if (cond == null || cond.Count <= 0) {
				return true;			
			}
			bool exists = cond.Exists (v => v.ExistsConditionType(Condition.eConditionType.weathertype));
			if (!exists) {
				return false;
			}
			foreach (ConditionGroup group in cond) 
			{
				if (!group.Fulfilled (actor)) {
					return false;
				}
			}
			return true;
		}
	}

	[System.Serializable]
	public class ConditionGroup
	{
		public List<Condition> group;

		/// <summary>
		/// A group with no entries passes. Otherwise the search stops at the first entry that
		/// passes.
		/// </summary>
		public bool Fulfilled(eActor actor)
		{
			if (IsNonSetCondition ()) {
				return true;
			}
			foreach (Condition cond in group) 
			{
				if (cond.Fulfilled (actor)) {
					return true;
				}
			}
			return false;
		}

		public void Dump()
		{
			foreach (Condition cond in group) {
				cond.Dump ();
			}
		}

		public bool IsNonSetCondition()
		{
			return group == null || !(group.Count > 0);
		}

		/// <summary>
		/// An empty or null group reports false, so it never marks a skill as weather based.
		/// </summary>
		public bool ExistsConditionType(Condition.eConditionType type)
		{
			if (IsNonSetCondition ()) {
				return false;
			}
			return group.Exists (v => v.Type.Equals(type));
		}
	}

	[System.Serializable]
	public class Condition
	{
		public enum eSide
		{
			none,
			self,
			opponent,
		}
		public enum eConditionType
		{
			none,
			shape,          // 直線/カーブ
			attribute,      // コース属性
			mileage,        // 走行比
			mileagemeter,		// 走行距離
			diffdistance,   // 走者間距離
			dolldistance,
			distance,       // ゴールまで
			condition,      // コンディション
			tension,        // テンション
			stamina,        // スタミナ
			weathertype,    // 天候
			evaluation,     // 評価
			lastspurt       // ラストスパート区間
		}
		public enum eCompare 
		{
			eq,
			gt,
			ge,
			lt,
			le
		}

		public eSide side;         // 条件の対象にする対象。
		public eConditionType type;     // 条件の対象にするパラメータの種類
		public eCompare comp;       // パラメータと比較する場合に必要
		public int value;	        // パラメータと比較する値

		public Condition.eSide Side
		{
			get{ return side;}
		}
		public Condition.eConditionType Type
		{
			get{ return type;}
		}
		public Condition.eCompare Comp
		{
			get{ return comp;}
		}
		public int Value
		{
			get{ return value;}
		}
		/// <summary>
		/// Returns a boxed int for most types, a List&lt;int&gt; of weather types for weathertype,
		/// and null when the racer cannot be found or the type has no reading here (none,
		/// attribute, evaluation). A null target makes the condition fail.
		/// </summary>
		private object GetTargetValue(eActor invoker)
		{
			switch (Type) {
			case eConditionType.shape:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					// A curve is 2 and a straight is 1, so a shape condition with eq and 2
					// requires a curve.
					if (doll.IsCurve ()) {
						return 2;
					}
					return 1;
				}
			case eConditionType.mileage:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					return cMapManager.GetMapMan ().GetProgressPercentageRate((int)doll.GetMileage());
				}
			case eConditionType.mileagemeter:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					return (int)doll.GetMileage();
				}
			case eConditionType.diffdistance:
			// Both types read the mileage gap between this racer and the racer on the other side,
			// truncated to int.
			case eConditionType.dolldistance:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}

					cRaceDoll oppDoll = GetDoll(invoker,GetOppSide(Side));
					if(oppDoll == null){return null;}

					return (int)(cPlayerManager.GetManager().DistMileage(doll.mSide, oppDoll.mSide));


				}
			case eConditionType.distance:
                {
                    cRaceDoll doll = GetDoll(invoker, Side);
                    if (doll == null) { return null; }
                    // Gives the distance left to the goal. For example, a goal length of 2000 and
                    // a mileage of 1450.7 give 549 after truncation.
                    return (int)(cMapManager.GetMapMan().GetMapInfo().GetGoalLength() - doll.GetMileage());
                }
			case eConditionType.condition:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					return doll.Physical;
				}
			case eConditionType.tension:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					return doll.Tension;
				}
			case eConditionType.stamina:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					return doll.GetVitalPercent();
				}
			case eConditionType.weathertype:
				{
					return cMapManager.GetMapMan().GetMapInfo().WeatherList.Select(v => v.WeatherType).ToList();
				}
			case eConditionType.evaluation:
				{
					break;
				}
			case eConditionType.lastspurt:
				{
					cRaceDoll doll = GetDoll(invoker,Side);
					if(doll == null){return null;}
					float goalDistance = doll.GetMileage();
					// Yields 1 inside the last spurt stretch and 0 outside it, so a condition
					// needs eq with 1 to require the stretch.
					bool attr = cMapManager.GetMapMan ().InRangeAttribute (cCourseAttributeData.eCourseAttribute.LastSpurt, goalDistance);
					return attr ? 1 : 0;
				}
			}
			return null;
		}



		/// <summary>
		/// Maps the relative side to a player slot. Self is slot 0 when the invoker is the user and
		/// slot 1 otherwise, and opponent is the reverse. Side none, or no player manager, gives
		/// null.
		/// </summary>
		private cRaceDoll GetDoll(eActor invoker, Condition.eSide side)
		{
			cPlayerManager manager = cPlayerManager.GetManager ();
			if (manager == null) {
				return null;
			}
			if (side.Equals (eSide.self)) {
                if (invoker.Equals(eActor.user))
                {
                    return manager.GetPlayer(0);    // 0:プレイヤー
                }
                return manager.GetPlayer(1);    // 1:NPC
			}

			if (side.Equals (eSide.opponent)) {
                if (!invoker.Equals(eActor.user))
                {
                    return manager.GetPlayer(0);    // 0:プレイヤー
                }
                return manager.GetPlayer(1);    // 1:NPC
            }

			return null;
		}

		private Condition.eSide GetOppSide(Condition.eSide baseSide)
		{
			if (baseSide.Equals (eSide.self)) {
				return eSide.opponent;
			}
			if (baseSide.Equals (eSide.opponent)) {
				return eSide.self;
			}
			return eSide.none;
		}
		
		private object GetValue()
		{
			//通常の符号
			{
				return this.value;
			}
		}
		
		/// <summary>
		/// A list target ignores comp and passes when the list contains value. Otherwise the
		/// ordered comparisons unbox both sides as int, so the target must be boxed as an int. eq
		/// compares the boxed objects, which are equal only when both hold the same type and the
		/// same number.
		/// </summary>
		public bool Fulfilled(eActor invoker)
		{
			object target = GetTargetValue (invoker);
			if (target == null) {
				return false;
			}
			
			object value = GetValue ();
			if (value == null) {
				return false;
			}

			if (target.GetType().IsGenericType) {
                List<int> targets = (List<int>)target;
                return targets.Exists(num => num == (int)value);
            }
			switch (comp) 
			{
				case eCompare.eq:
				{
					return target.Equals(value);
				}
				case eCompare.gt:
				{
					return (int)target > (int)value;
				}
				case eCompare.ge:
				{
					return (int)target >= (int)value;
				}
				case eCompare.lt:
				{
					return (int)target < (int)value;
				}
				case eCompare.le:
				{
					return (int)target <= (int)value;
				}
				default:
				{
					return false;
				}
			}
		}

		public void Dump()
		{
			Debug.Log ("side={0} type={1} comp={2} value={3}", Side, Type, Comp, Value);
		}
	}
}
