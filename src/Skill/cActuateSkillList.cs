/*
 * Runs skill activation for a race tick by tick over a list of SkillInfo entries, each pairing a
 * cSkill with its actor and its activation flags. UpdateSkillEffect resets both players'
 * parameters, reapplies initial effects, reopens lots, and stops skills that have ended. It then
 * picks the skills whose conditions hold, and keeps only the highest level per actor and group
 * unless the group allows duplicates. Winners of the lottery go to co_ActSkill, which sets
 * bSuccess after a pausable delay and then fires CallbackActEffect. Full-time and weather skills
 * skip that delay and take effect at once.
 */
using Skill;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Skill
{
	[Serializable]
	public class cActuateSkillList
	{
		/// <summary>
		/// Group data cache keyed by group id. A null load result is also stored, so a missing
		/// group is looked up only once and then keeps reading as null.
		/// </summary>
		private Dictionary<int, cSkillGroupData> SkillGroupList = new Dictionary<int, cSkillGroupData> ();

		[SerializeField]
		public List<SkillInfo> SkillList;

		public Action<List<cSkill>, bool> CallbackActEffect;


		public cActuateSkillList()
		{
			SkillList = new List<SkillInfo> ();
		}

		/// <summary>
		/// The Select is an identity projection; ordering is by Speed, highest first, and
		/// OrderByDescending is stable, so equal speeds keep their current order.
		/// </summary>
		public void OrderBySpeedDesc()
		{
			SkillList = 
				SkillList.Select ( v => { return v; } )
				.OrderByDescending ( val => val.Skill.Speed )
				.ToList ();
		}

		/// <summary>
		/// Duplicates are judged by cSkill.Equals, and the actor is copied from the skill when it
		/// is added.
		/// </summary>
		public void Add( cSkill skill )
		{
			if ( SkillList.Exists ( val => val.Skill.Equals ( skill ) ) ) return;

            SkillList.Add(new SkillInfo
            {
                Skill = skill,
                Actor = skill.Actor
            });
		}

		public void Remove( cSkill skill )
		{
			SkillList.RemoveAll ( val => val.Skill.Equals ( skill ) );
		}

		private void ResetDrewLots()
		{
			// Only active skills whose condition no longer holds are reopened for a draw. A skill
			// whose condition still holds stays marked as drawn, so it does not draw again every
			// tick.
			SkillList
				.Where  ( v => v.bActive && !v.Skill.Fulfilled() )
				.ToList ()
				.ForEach( v => { v.ResetDrewLots(); } );
		}

		private void EndUnsatisfiedSkill()
		{
			// ToList takes a snapshot before Stop changes the entries' flags.
			SkillList
				.Where  ( v => v.CheckFinishedSkill() )
				.ToList ()
				.ForEach( v => { v.Stop(); } );
		}

		//手持ちのスキルを一通り所得可能状況にする
		public void ActiveAll()
		{
			// Active calls Stop on each entry, so this also ends any running effect and clears
			// timers.
			SkillList.ForEach ( v => { v.Active(); } );
		}

		//手持ちのスキルを一通り所得不可能状況にする
		public void InActiveAll()
		{
			SkillList.ForEach ( v => { v.InActive(); } );
		}

		//ゲーム開始時に発動する常時効果スキルを発動する
		public void ActFullTimeSkills()
		{
			// These take effect at once on a winning draw, without the coroutine delay used in
			// UpdateSkillEffect.
			SkillList
				.Where ( v => !v.Actor.Equals( eActor.none ) && v.Skill.IsFullTime() )
				.ToList ()
				.ForEach ( v => { if ( v.Start () ) v.bSuccess = true; } );
		}

		//発動時初期化スキル実行
		private void InitSkillParamEffect()
		{
			SkillList.ForEach ( v => 
								{ 
									// Runs on every entry whatever its flags, right after the
									// players' parameters are reset, so parameter effects are
									// rebuilt from scratch each tick.
									v.Skill.InitParamEffect ();
								} 
							  );
		}

		//ゲーム開始時に発動する天候効果系を発動する
		public void ActWeatherSkills()
		{
			// Entries whose actor is none are the ones treated as weather effects here.
			SkillList
				.Where ( v => v.Actor.Equals( eActor.none ) )
				.ToList ()
				.ForEach ( v => { if ( v.Start () ) v.bSuccess = true; } );
		}

		//スキル効果発動
		public void ActSkillEffects( float timer )
		{
			SkillList
				.Where( v => v.bSuccess )
				.ToList()
				.ForEach ( v =>
						{
							// The timer advances before effects apply. Because parameters were
							// reset earlier in the same tick, every running effect is applied
							// again each tick.
							v.Update( timer );
                            v.Skill.SkillEffects.Act();
						}
						);
		}

		//グループが同じスキルのうち、より上位の物が実行可能状態か
		private bool CanActuateSkillByGroup( cSkill skill )
		{
			return !SkillList.Exists ( v => { return v.bSuccess && v.Actor.Equals ( skill.Actor ) && v.Skill.GroupId.Equals( skill.GroupId ) && v.Skill.Level >= skill.Level; } );
		}

		private List<SkillInfo> GetActuatableSkillList()
		{
			var skills = new List<SkillInfo>();

			return skills;
		}

		//やりすぎ世界Idを使えるか
		private bool CheckScenarioCondition( cSkill skill, int scenarioId )
		{
			// Allowed when there is no data, when YarisugiId is 0, or when the actor is not the
			// user. A user skill with a nonzero id passes only if the id equals scenarioId, e.g.
			// id 3 passes in round 3 and fails in round 2.
			cSkillData data = cPlayerManager.GetSkillFromCache( skill.Id, skill.Level );

			if ( data == null ) return true;

			if ( data.YarisugiId == 0 ) return true;

			if ( !skill.Actor.Equals( eActor.user) ) return true;

			if ( data.YarisugiId == scenarioId ) return true;

			return false;
		}

		public void UpdateSkillEffect( float timer )
		{
			// Both player slots are reset first, and the steps below depend on this order: initial
			// effects and then ActSkillEffects write onto fresh parameters.
			cPlayerManager.GetManager().GetPlayer( 0 ).ResetParamater ();
			cPlayerManager.GetManager().GetPlayer( 1 ).ResetParamater ();

			InitSkillParamEffect();

			//抽選リセット
			ResetDrewLots();

			//条件を満たさなくなったスキルを停止する
			EndUnsatisfiedSkill();

			//所得条件を満たすスキル
			List<SkillInfo> skillsCanActuate = 
				SkillList
				.Where  ( v => v.bActive && v.Skill.Fulfilled() && !v.bDrewLots && !v.Skill.IsMaximum( v.DrewLotsCount ) && CheckScenarioCondition( v.Skill, cRound.GetManager().mYarisugiId ) )
				.ToList ()
				;

			//所得中のスキルリスト
			var activatingSkills = SkillList.Where( v => v.bSuccess ).ToList();
            // A running skill with an actor is stopped when a candidate with the same actor and
            // group has a higher level, unless the group allows duplicates. A missing group record
            // counts as allowing them.
            foreach ( var skillInfo in activatingSkills )
            {
                //レース中に発動したスキルでNone以外
                if ( skillInfo.Actor == eActor.none ) continue;

                //既に発動されているスキルでグループが同じ、かつ、レベルが低い物は発動しない
                foreach( var activated in skillsCanActuate )
                {
                    if ( skillInfo.Actor != activated.Actor ) continue;
                    if ( activated.Actor == eActor.none ) continue;

					if ( skillInfo.Skill.GroupId != activated.Skill.GroupId ) continue;

					cSkillGroupData g = 
						GetSkillGroupData( skillInfo.Skill.GroupId );
					bool b = ( g != null ) ? g.Duplicate : true;
					if ( b ) continue;

                    //より上位の物がある場合は発動するものをキャンセル
                    if ( skillInfo.Skill.Level < activated.Skill.Level )
                    {
                        skillInfo.Stop();
                    }
                }
            }

			//発動済みのスキルでグループが同じ、かつスキルレベルの低い物は取り消す
			Dictionary<string, List<SkillInfo>> dict = new Dictionary<string, List<SkillInfo>>();
			// Candidates are bucketed by a key built from the actor name and the group id. The
			// group id is read back below as the token after the underscore.
			skillsCanActuate.ForEach( 
				v => 
					{
						var key = string.Format( "{0}_{1}", ((eActor)v.Actor).ToString(), v.Skill.GroupId );
						if ( !dict.ContainsKey( key ) )
						{
							dict[ key ] = new List<SkillInfo>();
						}
						dict[ key ].Add( v );
					} 
			);
			var newSkillList = new List<SkillInfo>();
			foreach ( var d in dict )
			{
				var tokens = d.Key.Split ( '_' );
				cSkillGroupData g = 
					GetSkillGroupData( int.Parse( tokens[1] ) );
				bool b = ( g != null ) ? g.Duplicate : true;
				if ( b )
				{
					newSkillList.AddRange( d.Value );
				}
				else
				{
					//レベルの高い物だけを新リストに入れ込む
					SkillInfo activateSkill = null;
					foreach( var v in d.Value )
					{
						// The -1 seed lets the first entry win. Equal levels don't replace the
						// current pick, so for levels 2, 3, 3 the first level-3 entry is kept.
						int newLv = ( activateSkill == null ) ? -1 : activateSkill.Skill.Level;
						if ( newLv < v.Skill.Level )
						{
							activateSkill = v;
						}
					}
					if ( activateSkill != null ) newSkillList.Add( activateSkill );
				}
			}

			//先に所得抽選を行う
			var willActivateSkills = new List<SkillInfo>();

			newSkillList.ForEach
					( 
						info => 
							{
								// Start marks the entry as drawn whether it wins or not. bSuccess
								// is set only later, by the coroutine.
								if ( info.Start() ) 
									willActivateSkills.Add( info );
							}
					 );

            //開始スキルがあった場合にコルーチンを呼ぶ
            if ( willActivateSkills.Count > 0 )
                cRound.GetManager().CallCoroutine( co_ActSkill( willActivateSkills, 0.5f) );

			//非抽選スキルのタイマー更新
			ActSkillEffects( timer );
		}

        /// <summary>
        /// Counts Time.deltaTime once per fixed step until waitTime is reached. While paused it
        /// only waits, so paused time is not counted.
        /// </summary>
        private IEnumerator co_ActSkill(List<SkillInfo> skills, float waitTime)
        {
            float time = 0;
            while ( time < waitTime )
            {
                while( cRound.GetManager().IsPaused() )
                {
                    yield return new WaitForFixedUpdate();
                }
                time += Time.deltaTime;

                yield return new WaitForFixedUpdate();
            }

            // From here on, ActSkillEffects picks these skills up in the following ticks.
            skills.ForEach( v => v.bSuccess = true );

            while ( cRound.GetManager().IsPaused() )
			{
				yield return new WaitForFixedUpdate();
			}

			//インタラプトチェック
			SkillInfo demoSkill = 
				skills.Find ( v => v.bSuccess && !v.Actor.Equals( eActor.none ) && SingletonBehaviour<cInterruptRace>.Instance.Demo ( v.Skill.Id, v.Skill.Level ) );

			//インタラプトチェックを行った場合はポーズ状態が終了するまで待機
			if ( demoSkill != null )
			{
				while ( cRound.GetManager().IsPaused() )
				{
					yield return new WaitForFixedUpdate();
				}
			}


			// An entry stopped during the wait has bSuccess cleared and is left out. Only
			// inherit-type skills with an actor get a callout, and user skills also need
			// YarisugiId of 0 or less.
			var list = 
				skills
				.Where ( v => v.bSuccess && !v.Actor.Equals( eActor.none ) && ( !v.Actor.Equals( eActor.user ) || v.Skill.YarisugiId <= 0 ) && v.Skill.PossessionType.Equals( PossessionSkillList.eSkillType.Inherit ) ) //末脚と天候系、囲い込みを除外
				.Select ( v => v.Skill ).ToList ()
				;

			//フキダシ演出発動コールバック
			if ( CallbackActEffect != null )
				CallbackActEffect.Invoke( list, true );
        }

		private cSkillGroupData GetSkillGroupData( int key )
		{
			if ( SkillGroupList.ContainsKey( key ) )
				return SkillGroupList[ key ];

			// Called only on a cache miss, so the data container is read once per group id.
			var skillGroupData = cDataContainerUtl.LoadData<cSkillGroupData> ( key );

			SkillGroupList[ key ] = skillGroupData;

			return skillGroupData;
		}
	}

	/// <summary>
	/// Runtime state for one skill. bActive means it may be drawn, and bDrewLots blocks a second
	/// draw until reset. DrewLotsCount counts wins and is passed to IsMaximum. bSuccess means the
	/// effect is running, and Timer is its accumulated run time.
	/// </summary>
	[Serializable]
	public class SkillInfo
	{
		public cSkill Skill;

		public eActor Actor;

		public bool bActive;

		public bool bDrewLots;

		public int DrewLotsCount;

		public bool bSuccess;

		public float Timer;

		public SkillInfo()
		{
		}

		public void Active()
		{
			bActive = true;
			Stop ();
		}

		public void InActive()
		{
			bActive = false;
			Stop ();
		}

		public bool Start()
		{
			// The timer is cleared and the entry is marked as drawn whether or not the draw wins;
			// only a win increases DrewLotsCount.
			Timer = 0;
			bDrewLots = true;
			bool b = Skill.CheckLots ();
			if ( b )
			{
				++DrewLotsCount;
			}
			return b;
		}

		public void ResetDrewLots()
		{
			bDrewLots = false;
		}

		public void Stop()
		{
			// Also resets the skill itself, so any entry that is deactivated or finished clears
			// its skill state.
			bSuccess = false;
			Timer = 0;
			Skill.Reset();
		}

		//継続時間変更に伴い、タイムだけではなく回数もみれるように
		public bool CheckFinishedSkill()
		{
			// Only running, active entries can finish. A condition time of zero or less means the
			// skill lasts as long as its condition holds; otherwise it ends once Timer reaches
			// that time, e.g. with time 5 it ends when Timer is 5 or more.
			if ( !bActive )                  return false;
			if ( !bSuccess )                 return false;

			if ( Skill.Condition.time <= 0 ) return !Skill.Fulfilled ();

			return bSuccess && Timer >= Skill.Condition.time;
		}

		public void Update( float timer )
		{
			// Adds the passed value as it is; UpdateSkillEffect passes its own timer argument.
			Timer += timer;
		}
	}
}
