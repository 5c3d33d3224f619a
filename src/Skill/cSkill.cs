/*
 * Models one racer's skill: its id and level, its activation condition, its cap and speed, and the
 * parameter effects it carries. cSkillList builds skills through cSkillFactory and leaves out any
 * that could not be created. During a race a caller asks Fulfilled or IsFullTime, rolls CheckLots,
 * and compares a count it keeps itself against IsMaximum. AddActEffect then plays the visual and
 * sound effects listed in the cached skill data for the same id and level, and Reset takes them
 * off the racer again. Effect lists are read from the cache again on every call and are not kept
 * on the skill.
 */
using Skill;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Skill
{
	[System.Serializable]
	public class cSkillKey
	{
		public string id;
		public uint lv;
		/// <summary>
		/// Joins id and level with a dot. For example, id "fire" and lv 2 give "fire.2", and a null
		/// id gives ".2".
		/// </summary>
		public string UniqueKey
		{
			get
			{
				return string.Empty + id + "." + lv;
			}
		}
	}

	[System.Serializable]
	public class cSkillList
	{
		public List<cSkill> SkillList;
		public cSkillList()
		{
			SkillList = new List<cSkill>();
		}

		public void AddSkill(eActor actor,eSkillPart skillPart, string skillId, int skillLevel,PossessionSkillList.eSkillType possessionType)
		{
			cSkillFactory factory = new cSkillFactory();
			// The factory may return null, which the overload below ignores, so a skill that
			// cannot be built is left out without any error.
			AddSkill(factory.Create(actor,skillPart,skillId,skillLevel,possessionType));
		}
		public void AddSkill(cSkill skill)
		{
			if (skill == null) {
				return;
			}
			SkillList.Add (skill);
		}
	}

	[System.Serializable]
	public class cSkill
	{
		[SerializeField]
		private string id = null;
		[SerializeField]
		private int level = 0;
		[SerializeField]
		private int groupId = 0;
		[SerializeField]
		private EvviNix.Game.Const.eSkillType skillType;
	    [SerializeField]
		private eActor actor = eActor.none;
		[SerializeField]
		private eSkillPart skillPart;
		[SerializeField]
		private cSkillCondition condition;
		[SerializeField]
		private int cap = 0;
		[SerializeField]
		private int speed = 0;
		[SerializeField]
		private int yarisugiId = 0;

		public ParamEffect.ParamEffectList SkillEffects;
		public ParameterTypeList TypeList;
		private PossessionSkillList.eSkillType possessionType;

		public cSkill()
		{
			this.Condition = new cSkillCondition();
			SkillEffects = new ParamEffect.ParamEffectList(Actor);
		}

		public string Id
		{
			set { id = value;}
			get { return id; }
		}
		public int Level
		{
			set { level = value;}
			get { return level; }
		}
		public int GroupId
		{
			set { groupId = value;}
			get { return groupId; }
		}
		public EvviNix.Game.Const.eSkillType SkillType 
		{
			get { return skillType; }
			set { skillType = value; }
		}
		public eActor Actor
		{
			set { actor = value;}
			get { return actor; }
		}

		public eSkillPart SkillPart
		{
			set { skillPart = value;}
			get { return skillPart; }
		}
		public cSkillCondition Condition
		{
			set { condition = value;}
			get { return condition; }
		}
		public int Cap
		{
			set { cap = value;}
			get { return cap; }
		}
		public int Speed
		{
			set { speed = value;}
			get { return speed; }
		}
		public int YarisugiId
		{
			set { yarisugiId = value; }
			get { return yarisugiId; }
		}
		public PossessionSkillList.eSkillType PossessionType
		{
			set { possessionType = value; }
			get { return possessionType; }
		}

		/// <summary>
		/// True when the condition holds for this skill's own actor. See cSkillCondition for how
		/// the groups combine.
		/// </summary>
		public bool Fulfilled()
		{
			return this.Condition.Fulfilled(Actor);
		}

		// 発動抽選
		public bool CheckLots()
		{
			// Random.Range with int bounds returns 0 to 99, so rate works as a percentage. Rate 30
			// succeeds for rolls 0 to 29, which is 30 in 100. Rate 100 or more always succeeds,
			// and 0 or less never does.
			int roulette = UnityEngine.Random.Range(0,100);		
			return this.Condition.rate > roulette;
		}

		public bool IsFullTime()
		{
			return this.Condition.IsFullTime (Actor);
		}

		/// <summary>
		/// A Cap of zero or less means no limit. Otherwise the limit is reached once the caller's
		/// count equals Cap; for example, Cap 3 reports maximum at cnt 3.
		/// </summary>
		public bool IsMaximum(int cnt)
		{
			if (Cap <= 0) {
				return false;
			}
			return cnt >= Cap;
		}

		/// <summary>
		/// Clears the parameter effects first, then removes from the racer every effect named in
		/// the act effect list.
		/// </summary>
		public void Reset()
		{
			SkillEffects.Reset ();
			RemoveActEffect ();
		}

		public void InitParamEffect()
		{
			SkillEffects.ResetRevision();
		}

		/// <summary>
		/// Each act effect entry is a comma separated "path,seId,delayFrame". The player slot is 0
		/// for the user and 1 for any other actor.
		/// </summary>
		public void AddActEffect(){
			List<string> effectNames = GetActEffectList ();
			int index = Actor.Equals(eActor.user) ? 0 : 1;
			cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(index);
			cRound manager = cRound.GetManager();
			foreach (string effectName in effectNames) {
				string []split = effectName.Split (new char[]{','});
				string path = null;
				var seId = 0;
				var delayframe = 0;
				if (split.Length > 0) {
					path = split [0];
				}
				// A missing or unparsable field leaves the value at 0, which means no sound and no
				// delay.
				if (split.Length > 1 && int.TryParse (split [1], out seId)) {
				}
				if (split.Length > 2 && int.TryParse (split [2], out delayframe)) {
				}
				// Without a round manager there is nothing to run the coroutine on, so that effect
				// is skipped.
				if (manager != null) {
					manager.CallCoroutine (co_AddActEffect(doll, path, seId, delayframe));
				}
				
			}
		}

		/// <summary>
		/// Yields once per frame until delayFrame frames have passed; a delay of 0 or less does not
		/// wait at all.
		/// </summary>
		private IEnumerator co_AddActEffect(cRaceDoll doll, string effectName, int seId, int delayFrame)
		{
			int frame = 0;
			while (frame < delayFrame) {
				frame++;
				yield return null;
			}
			// エフェクト出力前に、スキル発動条件を満たしているか確認する
			if (!Fulfilled ()) {
				yield break;
			}
			if (!string.IsNullOrEmpty (effectName)) {
				doll.AddEffect (UMA.eParentNodeName.skill, effectName);
			}
			// Only a positive seId plays a sound effect.
			if (seId > 0)
				SoundController.Instance.PlaySe (seId);
		}

		/// <summary>
		/// Removes by the path field alone, which is the same name AddActEffect attached to the
		/// racer.
		/// </summary>
		private void RemoveActEffect()
		{
			List<string> effectNames = GetActEffectList ();
			int index = Actor.Equals(eActor.user) ? 0 : 1;
			cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(index);
			foreach (string effectName in effectNames) {
				string []split = effectName.Split (new char[]{','});
				if (split.Length > 0) {
					doll.RemoveEffect(split [0]);
				}
			}
		}

		/// <summary>
		/// ActEffectNames holds a JSON array of strings, parsed with LitJson. Missing data, an
		/// empty string or an empty array each give an empty list rather than null.
		/// </summary>
		private List<string> GetActEffectList()
		{
			cSkillData data = cPlayerManager.GetSkillFromCache(Id,Level);
			if (data == null) {
				return new List<string> ();
			}
			if (string.IsNullOrEmpty (data.ActEffectNames)) {
				return new List<string> ();
			}
			string[] actEffectNames = LitJson.JsonMapper.ToObject<string[]> (data.ActEffectNames);
			if (actEffectNames == null || actEffectNames.Length <= 0) {
				return new List<string>();
			}
			return new List<string>(actEffectNames);
		}

		/// <summary>
		/// Parses the same way as GetActEffectList, but keeps only the path before the first comma
		/// of each entry.
		/// </summary>
		public List<string> GetActEffectNames()
		{
			cSkillData data = cPlayerManager.GetSkillFromCache(Id,Level);
			if (data == null) {
				return new List<string> ();
			}
			if (string.IsNullOrEmpty (data.ActEffectNames)) {
				return new List<string> ();
			}
			string[] actEffectNames = LitJson.JsonMapper.ToObject<string[]> (data.ActEffectNames);
			if (actEffectNames == null || actEffectNames.Length <= 0) {
				return new List<string>();
			}
			List<string> filter = new List<string> ();
			foreach (string name in actEffectNames) {
				string[] split = name.Split (new char[]{ ',' });
				if (split.Length > 0) {
					filter.Add (split [0]);
				}
			}
			return filter;
		}

		/// <summary>
		/// Unlike ActEffectNames, EffectName is a plain comma separated string, not JSON. Each
		/// piece is returned as is, including the empty pieces that doubled commas produce.
		/// </summary>
		public List<string> GetEffectNames()
		{
			cSkillData data = cPlayerManager.GetSkillFromCache(Id,Level);
			if (data == null) {
				return new List<string> ();
			}
			if (string.IsNullOrEmpty (data.EffectName)) {
				return new List<string> ();
			}
			string[] actEffectNames = data.EffectName.Split (new char[]{ ',' });
			if (actEffectNames == null || actEffectNames.Length <= 0) {
				return new List<string>();
			}

			List<string> exist = new List<string> ();
			foreach (string name in actEffectNames) {
				exist.Add (name);
			}
			return exist;
		}
	}

}
