/*
 * Applies skill effects to race dolls. ParamEffectList holds a set of ParamEffects for one actor
 * and passes each call on to every effect. ParamEffect.Act picks the target dolls from the player
 * manager by Side and actor, and scales the effect by the doll's resistance when the actor is
 * none. The private Act then turns the active data's plus and mul, together with any accumulated
 * revision, into speed, status, weather, skill or parts boosts chosen by ActualType. SKL-type
 * effects add revisions to other skills' SkillEffects lists through AddRevision, and Reset or
 * ResetRevision clears them.
 */
using System;
using System.Collections.Generic;

using GameSys.Data.IDB.Impl;

using UnityEngine;

using Game = EvviNix.Game;

namespace ParamEffect
{
	[Serializable]
	public class ParamEffectList
	{
		[SerializeField]
		public List<ParamEffect> EffectList = new List<ParamEffect>();
		/// <summary>
		/// Fixed at construction and passed to every effect's Act, where it decides whether player
		/// 0 or player 1 counts as self.
		/// </summary>
		private Skill.eActor Actor;

		public ParamEffectList(Skill.eActor actor)
		{
			this.Actor = actor;
		}
		
		public void Add(ParamEffect effect)
		{
			if (effect == null)
			{
				return;
			}

			EffectList.Add(effect);
		}

		/// <summary>
		/// Revisions accumulate across calls: two calls with plus 5 leave plusRevision at 10 on
		/// each effect until ResetRevision runs.
		/// </summary>
		public void AddRevision(float plus, float mul)
		{
			EffectList.ForEach(
					(ParamEffect v) => { v.AddRevision(plus, mul); } 
			);
		}
		
		public void Dump()
		{
			foreach (ParamEffect effect in EffectList) {
				effect.Dump();
			}
		}
		
		public void Act()
		{
			EffectList.ForEach(
				(ParamEffect eff) => { eff.Act(this.Actor); } 
			);
		}
		
		/// <summary>
		/// True when at least one effect has a positive Value. An empty list, or one with only zero
		/// or negative values, gives false.
		/// </summary>
		public bool IsPlusEffect()
		{
			if (EffectList.Exists(
				(ParamEffect v) => { return v.Value > 0f; } )
			)
			{
				return true;
			}
			
			return false;
		}
		
		public void Reset()
		{
			EffectList.ForEach(
				(ParamEffect eff) => { eff.Reset(); } 
			);
		}
		
		public void ResetRevision()
		{
			EffectList.ForEach(
				(ParamEffect eff) => { eff.ResetRevision(); } 
			);
		}
		
		public bool IsSkillActualType()
		{
			return EffectList.Exists(
				(ParamEffect v) => { return v.IsSkillActutalType(); } 
			);
		}
	}

	[Serializable]
	public class ParamEffect
	{
		[SerializeField]
		private int id;
		/// <summary>
		/// Has no SerializeField, so unlike id it is left out of Unity serialization and is set
		/// only through the constructor.
		/// </summary>
		private float val;
		[SerializeField]
		private Game.Const.eSkillActualType actualType;
		/// <summary>
		/// Act does nothing unless this is a SkillActual_Active. The STM, SKL and PRT cases also
		/// need their own subclass.
		/// </summary>
		public SkillActualData ActualData;
		[SerializeField]
		private Game.Const.eSkillTargetSide side;
		[SerializeField]
		private Game.Const.eSkillSetting setting;
		private float Timer;
		/// <summary>
		/// Set once Act has applied the effect and cleared by Reset. The STM heal case reads it so
		/// healing happens only once.
		/// </summary>
		private bool Playing;
		
		/// <summary>
		/// Added to the active data's plus and mul before the adjust percentage is applied.
		/// </summary>
		[SerializeField]
		private float plusRevision;
		[SerializeField]
		private float mulRevision;

		public ParamEffect() {}
		
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name='_type'>
		/// _type.
		/// </param>
		/// <param name='_value'>
		/// 入力用パーセンテージ
		/// </param>
		public ParamEffect(int id, Game.Const.eSkillActualType _type, float _value, Game.Const.eSkillTargetSide side, Game.Const.eSkillSetting setting)
		{
			this.Id = id;
			this.ActualType = _type;
			this.Value = _value;
			this.Side = side;
			this.Setting = setting;

			this.Timer = 0f;
		}

		public int Id
		{
			get {
				return this.id;
			}

			private set {
				this.id = value;
			}
		}

		public float Value
		{
			get {
				return this.val;
			}

			private set {
				this.val = value;
			}
		}

		public Game.Const.eSkillActualType ActualType
		{
			get {
				return this.actualType;
			}

			set {
				this.actualType = value;
			}
		}

		public Game.Const.eSkillTargetSide Side
		{
			get {
				return this.side;
			}
			
			private set {
				this.side = value;
			}
		}

		public Game.Const.eSkillSetting Setting
		{
			get {
				return this.setting;
			}
			
			private set {
				this.setting = value;
			}
		}
		
		public void Reset()
		{
			this.Timer = 0f;
			this.Playing = false;
			ResetRevision();
		}
		
		/// <summary>
		/// Returns a new effect with the summed Value: Value 10 plus 5 gives 15. ActualData, the
		/// revisions and Playing are not carried over, so the result applies nothing in Act until
		/// ActualData is assigned.
		/// </summary>
		public ParamEffect Add(float _value)
		{
			return new ParamEffect(Id, ActualType, Value + _value, Side, Setting);
		}

		public void AddRevision(float plus, float mul)
		{
			this.plusRevision += plus;
			this.mulRevision += mul;
		}

		public void ResetRevision()
		{
			this.plusRevision = 0f;
			this.mulRevision = 0f;
		}

		#region override
		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="ParamEffect"/>.
		/// </summary>
		/// <param name='obj'>
		/// The <see cref="System.Object"/> to compare with the current <see cref="ParamEffect"/>.
		/// </param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="ParamEffect"/>;
		/// otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(System.Object obj)
		{
			if (obj == null)
			{
				return false;
			}
			
			ParamEffect eff = obj as ParamEffect;
			if (eff == null)
			{
				return false;
			}
			
			// Only ActualType is compared, so effects that differ in Id, Value or Side count as
			// equal. This affects Contains, IndexOf and Remove on EffectList.
			return this.ActualType == eff.ActualType;
		}

		public bool Equals(ParamEffect effect)
		{
			if (effect == null)
			{
				return false;
			}

			return this.ActualType == effect.ActualType;
		}
		#endregion
		
		public void Dump()
		{
			return;
		}

		public bool IsSkillActutalType()
		{
			switch (this.ActualType)
			{
			case Game.Const.eSkillActualType.SKL:
			case Game.Const.eSkillActualType.SKLA:
			case Game.Const.eSkillActualType.SKLS:
			case Game.Const.eSkillActualType.SKLT:
			case Game.Const.eSkillActualType.SKLP:
			case Game.Const.eSkillActualType.SKLR:
			case Game.Const.eSkillActualType.SKLH:
			case Game.Const.eSkillActualType.SKLG:
				return true;
			}
			
			return false;
		}

		public void Act(Skill.eActor actor)
		{
			List<cRaceDoll> dolls = new List<cRaceDoll>();
			cRaceDoll doll = null;
			// True only for the npc actor. Self then maps to player 1 and opponent to player 0,
			// and the mapping is reversed otherwise. Any other Side leaves the list empty, and
			// nothing is applied.
			bool oppnent = actor.Equals(Skill.eActor.npc);
			switch (this.Side)
			{
			case Game.Const.eSkillTargetSide.self:
				doll = cPlayerManager.GetManager().GetPlayer(oppnent ? 1 : 0);
				dolls.Add(doll);
				break;

			case Game.Const.eSkillTargetSide.opponent:
				doll = cPlayerManager.GetManager().GetPlayer(oppnent ? 0 : 1);
				dolls.Add(doll);
				break;

			case Game.Const.eSkillTargetSide.both:
				doll = cPlayerManager.GetManager().GetPlayer(0);
				dolls.Add(doll);
				doll = cPlayerManager.GetManager().GetPlayer(1);
				dolls.Add(doll);
				break;
			}
			
			bool wasPlaying = this.Playing;
			dolls.ForEach(
					(cRaceDoll v) => 
					{
						// Only when the actor is none does resistance reduce the effect:
						// resistance 30 gives 70 percent, and 130 is clamped to 100, which gives
						// 0. Other actors apply the full 100.
						float adjustPercent = 100f;
						if (actor.Equals(Skill.eActor.none))
						{
							adjustPercent = v.ResistParameter(this.Id);
							adjustPercent = 100f - Mathf.Clamp(adjustPercent, 0f, 100f);
						}
						// Playing is restored before each doll, so with Side both the second doll
						// sees the same state as the first. Without this, the first doll's Act
						// would set Playing and the STM heal would skip the second doll.
						this.Playing = wasPlaying;
						Act(v, adjustPercent);
					} 
			);
		}

		private void Act(cRaceDoll doll, float adjustPercent)
		{
			if (this.ActualData == null || !(this.ActualData is SkillActual_Active))
			{
				return;
			}
			SkillActual_Active actualData = this.ActualData as SkillActual_Active;
			// Example: plus 10, plusRevision 5 and adjustPercent 70 give 15 × 70 × 0.01 = 10.5.
			// The same formula produces mul.
			float plus = (float)((actualData.plus + this.plusRevision) * adjustPercent * 0.01f);		// トータル+%
			float mul = (float)((actualData.mul + this.mulRevision) * adjustPercent * 0.01f);		// トータル+%
			switch (this.ActualType)
			{
			case Game.Const.eSkillActualType.SPD:
				doll.mMaxSpeedParameter.Add(new Race.Parameter(plus, mul));
				break;
				
			case Game.Const.eSkillActualType.ACL:
				doll.mAccelParameter.Add(new Race.Parameter(plus, mul));
				break;

			case Game.Const.eSkillActualType.STM:
				SkillActualData_STM stmActualData = this.ActualData as SkillActualData_STM;
				if (stmActualData == null)
				{
					return;
				}
				// Once this effect has been applied, a healing STM returns here without touching
				// vital. Note that RecoverVital takes mul first, then plus.
				if (stmActualData.bheal && this.Playing)
				{
					// スキル使用後レース1回のみスタミナ回復
					return;
				}
				if (doll.CanChangeVital()) {
					doll.RecoverVital(mul, plus); // 値を％で増減する
				}
				break;

			case Game.Const.eSkillActualType.CRV:
				// Only plus is converted from km/h to m/s. mul is passed unchanged.
				doll.mCurveParamter.Add(new Race.Parameter(UnitConversion.KPHToMPS(plus), mul));
				break;

			// Each STS case casts plus and mul to int, which truncates toward zero: 10.5 becomes
			// 10 and -0.9 becomes 0.
			case Game.Const.eSkillActualType.STSA:
				// 加算
				doll.StatusPlusRevision.AddStatus((int)plus, 0, 0, 0, 0, 0, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus((int)mul, 0, 0, 0, 0, 0, 0);
				break;
				
			case Game.Const.eSkillActualType.STSS:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, (int)plus, 0, 0, 0, 0, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, (int)mul, 0, 0, 0, 0, 0);
				break;
				
			case Game.Const.eSkillActualType.STST:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, 0, (int)plus, 0, 0, 0, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, 0, (int)mul, 0, 0, 0, 0);
				break;
				
			case Game.Const.eSkillActualType.STSP:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, 0, 0, (int)plus, 0, 0, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, 0, 0, (int)mul, 0, 0, 0);
				break;
				
			case Game.Const.eSkillActualType.STSR:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, 0, 0, 0, (int)plus, 0, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, 0, 0, 0, (int)mul, 0, 0);
				break;
				
			case Game.Const.eSkillActualType.STSH:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, 0, 0, 0, 0, (int)plus, 0);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, 0, 0, 0, 0, (int)mul, 0);
				break;
				
			case Game.Const.eSkillActualType.STSG:
				// 加算
				doll.StatusPlusRevision.AddStatus(0, 0, 0, 0, 0, 0, (int)plus);
				// 乗算
				doll.StatusMulRevision.AddStatus(0, 0, 0, 0, 0, 0, (int)mul);
				break;
				
			// Each RES kind passes its own fixed index to WeatherRevisionList, along with the
			// scaled plus and mul.
			case Game.Const.eSkillActualType.RESR:
				doll.WeatherRevisionList.Add(2, plus, mul);
				break;
				
			case Game.Const.eSkillActualType.RESS:
				doll.WeatherRevisionList.Add(3, plus, mul);
				break;
				
			case Game.Const.eSkillActualType.RESD:
				doll.WeatherRevisionList.Add(4, plus, mul);
				break;
				
			case Game.Const.eSkillActualType.RESW:
				doll.WeatherRevisionList.Add(5, plus, mul);
				break;
				
			case Game.Const.eSkillActualType.RESH:
				doll.WeatherRevisionList.Add(6, plus, mul);
				break;
				
			case Game.Const.eSkillActualType.SKL:
				SkillActualData_SKL sklActualData = this.ActualData as SkillActualData_SKL;
				if (sklActualData == null) {
					break;
				}
				// Every skill the doll holds whose TypeList contains any configured type gets the
				// revision. The inner break keeps a skill from being revised twice when several
				// types match. The raw plus and mul are used, without this effect's revision or
				// adjustPercent.
				if (sklActualData.type == null || sklActualData.type.Length <= 0) {
					break;
				}
				List<Skill.cSkill> list = doll.PossessionSkillList.SkillList;
				foreach (Skill.cSkill skill in list)
				{
					foreach (string t in sklActualData.type) {
						if (skill.TypeList.Exists(t)) {
							skill.SkillEffects.AddRevision((float)actualData.plus, (float)actualData.mul);
							break;
						}
					}
				}
				break;

			case Game.Const.eSkillActualType.SKLA:
			case Game.Const.eSkillActualType.SKLS:
			case Game.Const.eSkillActualType.SKLT:
			case Game.Const.eSkillActualType.SKLP:
			case Game.Const.eSkillActualType.SKLR:
			case Game.Const.eSkillActualType.SKLH:
			case Game.Const.eSkillActualType.SKLG:
				// The lettered variants revise only skills whose TypeList contains the single
				// letter from GetTypeName.
				string typeName = this.GetTypeName(this.ActualType);
				if (string.IsNullOrEmpty(typeName))
				{
					break;
				}
				doll.PossessionSkillList.SkillList.ForEach(
					(Skill.cSkill v) =>
					{
						if (v.TypeList.Exists(typeName)) {
							v.SkillEffects.AddRevision((float)actualData.plus, (float)actualData.mul);
						}
					}
				);
				break;
				
			case Game.Const.eSkillActualType.PRT:
				SkillActualData_PRT prtActualData = this.ActualData as SkillActualData_PRT;
				if (prtActualData == null) {
					break;
				}
				if (prtActualData.type == null || prtActualData.type.Length <= 0) {
					break;
				}
				// ステータスを必要ブースト分増やす
				cRaceDollStatusInfo prtParam = CalcPartsParameterRevision(doll.mSide, prtActualData.type, (float)actualData.plus, (float)actualData.mul);
				doll.StatusPlusRevision.AddStatus(prtParam);
				break;
				
			case Game.Const.eSkillActualType.PRTA:
			case Game.Const.eSkillActualType.PRTS:
			case Game.Const.eSkillActualType.PRTT:
			case Game.Const.eSkillActualType.PRTP:
			case Game.Const.eSkillActualType.PRTR:
			case Game.Const.eSkillActualType.PRTH:
			case Game.Const.eSkillActualType.PRTG:
				// ステータスを必要ブースト分増やす
				cRaceDollStatusInfo prtTypeParam = CalcPartsParameterRevision(doll.mSide, this.ActualType, (float)actualData.plus, (float)actualData.mul);
				doll.StatusPlusRevision.AddStatus(prtTypeParam);
				break;
			}
			// Reached after any break above. The early returns (non-active data, missing STM data,
			// heal already used) leave Playing unchanged.
			this.Playing = true;
		}

		/// <summary>
		/// 特技タイプから種別名を取り出す
		/// </summary>
		/// <returns>
		/// 種別名
		/// </returns>
		/// <param name='type'>
		/// type.
		/// </param>
		private string GetTypeName(Game.Const.eSkillActualType type)
		{
			// Types outside the SKL and PRT lettered variants stay empty, which both callers treat
			// as nothing to apply.
			string name = string.Empty;
			switch (type)
			{
			case Game.Const.eSkillActualType.SKLA:
			case Game.Const.eSkillActualType.PRTA:
				name = "a";
				break;
				
			case Game.Const.eSkillActualType.SKLS:
			case Game.Const.eSkillActualType.PRTS:
				name = "s";
				break;
				
			case Game.Const.eSkillActualType.SKLT:
			case Game.Const.eSkillActualType.PRTT:
				name = "t";
				break;
				
			case Game.Const.eSkillActualType.SKLP:
			case Game.Const.eSkillActualType.PRTP:
				name = "p";
				break;
				
			case Game.Const.eSkillActualType.SKLR:
			case Game.Const.eSkillActualType.PRTR:
				name = "r";
				break;
				
			case Game.Const.eSkillActualType.SKLH:
			case Game.Const.eSkillActualType.PRTH:
				name = "h";
				break;
				
			case Game.Const.eSkillActualType.SKLG:
			case Game.Const.eSkillActualType.PRTG:
				name = "g";
				break;
			}
			return name;
		}
		
		/// <summary>
		/// Sums boosts over the equipped parts of the given player side whose typeJson lists the
		/// type letter. Each part's seven stats go through MulStatus with mul/100 (mul 20 becomes
		/// 0.2), then the truncated plus is added to every stat (plus 3.9 adds 3). Missing player
		/// info or equipment gives an all-zero status.
		/// </summary>
		private cRaceDollStatusInfo CalcPartsParameterRevision(int side, Game.Const.eSkillActualType type, float plus, float mul)
		{
			string typeName = this.GetTypeName(type);
			if (string.IsNullOrEmpty(typeName))
			{
				return new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			}
			cRaceDollInfo info = cPlayerManager.GetManager().GetPlayerInfo(side);
			if (info == null || info.EquipInfo == null)
			{
				return new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			}
			List<cPartsInfo> partsInfo = info.EquipInfo.InfoList;
			cRaceDollStatusInfo statusInfo = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			foreach (cPartsInfo pt in partsInfo)
			{
				if (pt == null) {
					continue;
				}
				if (pt.Master == null)
				{
					continue;
				}
				// Each part's typeJson is parsed again on every call.
				ParameterTypeList ptypeList = new ParameterTypeList(pt.Master.typeJson);
				if (!ptypeList.Exists(typeName))
				{
					continue;
				}
				cRaceDollStatusInfo effectStatus = new cRaceDollStatusInfo((int)pt.Power, (int)pt.Speed, (int)pt.Technique, (int)pt.Stamina, (int)pt.Mental, (int)pt.Heat, (int)pt.GaugeSpeed);

				// 乗算
				effectStatus.MulStatus(mul * 0.01f);
				// 加算
				effectStatus.AddStatus((int)plus, (int)plus, (int)plus, (int)plus, (int)plus, (int)plus, (int)plus);

				statusInfo.AddStatus(effectStatus);
			}

			return statusInfo;
		}

		/// <summary>
		/// Same sum as the single-type overload, but a part counts once when any of the names
		/// matches. The break stops a part from being added once per matching name.
		/// </summary>
		private cRaceDollStatusInfo CalcPartsParameterRevision(int side, string[] typeNames, float plus, float mul)
		{
			if (typeNames == null || typeNames.Length <= 0) {
				return new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			}
			cRaceDollInfo info = cPlayerManager.GetManager().GetPlayerInfo(side);
			if (info == null || info.EquipInfo == null)
			{
				return new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			}
			List<cPartsInfo> partsInfo = info.EquipInfo.InfoList;
			cRaceDollStatusInfo statusInfo = new cRaceDollStatusInfo(0, 0, 0, 0, 0, 0, 0);
			foreach (cPartsInfo pt in partsInfo)
			{
				if (pt == null) {
					continue;
				}
				if (pt.Master == null)
				{
					continue;
				}
				ParameterTypeList ptypeList = new ParameterTypeList(pt.Master.typeJson);
				foreach (string t in typeNames) {
					if (ptypeList.Exists(t))
					{
						cRaceDollStatusInfo effectStatus = new cRaceDollStatusInfo((int)pt.Power, (int)pt.Speed, (int)pt.Technique, (int)pt.Stamina, (int)pt.Mental, (int)pt.Heat, (int)pt.GaugeSpeed);
						
						// 乗算
						effectStatus.MulStatus(mul * 0.01f);
						// 加算
						effectStatus.AddStatus((int)plus, (int)plus, (int)plus, (int)plus, (int)plus, (int)plus, (int)plus);
						
						statusInfo.AddStatus(effectStatus);
						break;
					}
				}
			}
			
			return statusInfo;
		}
	}
}
