// The race: its rules that need no scene object, run as the race's classes call them.
// The race level's own objects (Round, RoundInfo, the paths, the RaceDoll and Timing prefabs) are not
// written, nor are the data bundle's assets (the parts' models, the skills' and weathers' rows): a test
// gives the prefab's serialized values and an asset's fields as the engine would load them.
using System.Collections.Generic;
using System.Reflection;
using Race;
using Skill;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class RaceTests
	{
		// A serialized field as the prefab or the asset holds it.
		static void Set(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		// The user's doll (doll03 wearing the four starter parts, with the data bundle's character data and
		// parts rows) made a race doll as the round's screens make it (UserRaceDollInfo) and handed to a racer
		// as cPlayerManager.CreateRaceDoll does: its name, its looks (the parts' models), its status and resists
		// from the doll and its parts; at full condition and its tension the racer's status is set by the
		// prefab's tension table, and its max speed and rain resist come from the prefab's status effects and
		// weather resist.
		[Fact]
		public void RacerParametersComeFromTheDollItsPartsItsConditionAndTheWeather()
		{
			using (GameRun run = new GameRun())
			{
				EventDownloadTests.NewUserAfterTheCheck(run, "2");
				UserRaceDollInfo info = new UserRaceDollInfo(cMenuDollManager.GetManager().GetMainDoll().ParamInfo);
				Assert.Equal("Doll Three", info.Name);
				Assert.Equal(new int[] { 1001, 2001, 3001, 4001 }, new int[] { info.mAppear.m_body, info.mAppear.m_arms, info.mAppear.m_legs, info.mAppear.m_hair });
				Assert.Equal(100, info.Physical);
				Assert.Equal(50, info.Tension);

				cRaceDoll doll = new GameObject("RaceDoll1").AddComponent<cRaceDoll>();
				Set(doll, "mTensionStatusPercent", new cRaceDollStatusInfo(80, 80, 80, 80, 80, 80, 80));
				Set(doll, "mTensionMin", 40);
				StatusEffectList effects = new StatusEffectList();
				effects.Add(new KeyValueStatusEffect { Type = eStatusType.Speed, StatusEffect = new StatusEffect { MaxSpeedPercent = 50 }, WeatherResistPercent = new cResistInfo(0, 20, 0, 0, 0) });
				Set(doll, "mStatusEffectList", effects);
				StatusAdjustment rain = new StatusAdjustment();
				Set(rain, "mId", 2);
				Set(rain, "mAdjust", 1f);
				Set(rain, "mStatusSlope", 1f);
				StatusAdjustmentList resist = new StatusAdjustmentList();
				Set(resist, "AdjustmentList", new List<StatusAdjustment> { rain });
				Set(doll, "mWeatherResist", resist);

				doll.SetSide(0);
				doll.SetAutomatic(info.mbCPU);
				doll.StatusInfo = info.CalcTensionStatus(info.GetStatusInfo(info.Physical), doll.TensionStatusPercent, doll.TensionMin, info.Tension);
				doll.ResistInfo = info.ResistInfo;

				// Speed 90 of doll03 and 15 of its parts; no cut at full condition (3% when tired, at 62), then 83%
				// for the tension.
				Assert.Equal(105, info.StatusInfo.Speed);
				Assert.Equal(102, info.GetStatusInfo(62).Speed);
				Assert.Equal(87, doll.StatusInfo.Speed);
				Assert.Equal(43, doll.CalcTotalStatus(eStatusEffectType.MaxSpeed));
				// Rain resist 5 of doll03 and 2 of its dress, and a fifth of the speed.
				Assert.Equal(24f, doll.ResistParameter(2));
			}
		}

		// A racer's vital as cRaceDoll.Start makes it from an endurance of 50 with the prefab's
		// performance table (full speed above 30% of the vital, 40% below, half of that loss felt by
		// the max speed); run down to a fifth, it tells of its low stamina and loses 30% of its speed.
		[Fact]
		public void SpentRacerLosesMaxSpeed()
		{
			AdjustVitalPerformance performance = new AdjustVitalPerformance { ReduceVitalPerSec = new StatusEffect { MaxSpeedPercent = 50 } };
			Set(performance, "mAdjustVital", 1f);
			Set(performance, "mBaseVital", 100f);
			Set(performance, "mVitalSlope", 1f);
			Partition.PartitionList rest = new Partition.PartitionList();
			rest.Add(new Partition.Partition { Level = 0, Value = 40 });
			rest.Add(new Partition.Partition { Level = 30, Value = 100 });
			Set(performance, "mRestVitalAdjustPercent", rest);

			Vital vital = performance.Calculate(50);
			bool low = false;
			vital.DecreaseStatus += () => low = true;
			performance.SetMaxVital(50);
			performance.SortPartitions();
			Assert.Equal(100f, performance.Adjust(vital, eStatusEffectType.MaxSpeed));

			vital.Decrease(120f);
			Assert.True(low);
			Assert.Equal(70f, performance.Adjust(vital, eStatusEffectType.MaxSpeed));
		}

		// A skill whose condition is a rainy course, added as cRaceDoll.RegisterSkill hands it to the
		// round's skill check, counts as held all race and fires at the countdown
		// (cRound.StandbyActiveSkill), its balloon shown for the user; on a sunny course it does not.
		[Theory]
		[InlineData(2, true)]
		[InlineData(1, false)]
		public void SkillOfARainyCourseFiresOnlyInTheRain(int weatherType, bool fires)
		{
			using (GameRun run = new GameRun(false))
			{
				cWeatherData weather = ScriptableObject.CreateInstance<cWeatherData>();
				Set(weather, "weatherType", weatherType);
				cMapManager map = new GameObject("Cource").AddComponent<cMapManager>();
				Set(map, "mMapInfo", new cMapInfo { WeatherList = new List<cWeatherData> { weather } });

				new GameObject("RaceDollManager").AddComponent<cPlayerManager>();
				cSkillCheckBehaviour check = new GameObject("Round").AddComponent<cSkillCheckBehaviour>();
				Set(check, "GameSkillList", new cActuateSkillList());
				cPlayerManager.AddSkillCache(ScriptableObject.CreateInstance<cSkillData>(), "SK901", 1);
				cSkill skill = new cSkill
				{
					Id = "SK901",
					Level = 1,
					Actor = eActor.user,
					PossessionType = PossessionSkillList.eSkillType.Inherit,
					Condition = LitJson.JsonMapper.ToObject<cSkillCondition>("{\"rate\":100,\"cond\":[{\"group\":[{\"type\":11,\"value\":2}]}]}"),
				};
				check.AddSkill(skill);
				List<cSkill> shown = new List<cSkill>();
				check.SkillEffectsEventHandler = (skills, effect) => shown.AddRange(skills);

				check.ActiveAll();
				check.ActWeatherSkills();
				check.ActFullTimeSkills();

				Assert.Equal(fires, shown.Contains(skill));
			}
		}

		// The start dash as cRaceDoll.CreateBoost makes it for a dash time of 1.5 s: a 2 s boost that
		// peaks at 1.5 s, where it gives its whole acceleration and calls its peak.
		[Fact]
		public void StartDashPeaksAtItsDashTime()
		{
			bool peaked = false;
			cBoost dash = new cBoost(eBoostType.StartDash, 10f, 2f, 1.5f / 2f, null, () => peaked = true);

			dash.Elapsed(0.75f);
			Assert.Equal(5f, dash.CalculateBoostSpeed(), 3);
			dash.Elapsed(0.75f);
			Assert.True(peaked);
			Assert.Equal(10f, dash.CalculateBoostSpeed(), 3);
		}

		// An effect that the race's effect manager makes from an effect info (its prefab not written: the
		// object given as the engine would load it) sits on its target at the info's offset, and lives
		// for the info's limit of a second.
		[Fact]
		public void EffectStaysOnItsTargetForItsLimit()
		{
			using (GameRun run = new GameRun(false))
			{
				cEffectManager manager = new GameObject("EffectManager").AddComponent<cEffectManager>();
				manager.mResources = new List<cEffectManager.cResourceInfo> { new cEffectManager.cResourceInfo { mEffectId = 3, mResourcePath = "ef_goal" } };
				Engine.Step();
				manager.mResources[0].mResourceObj = new GameObject("ef_goal");
				GameObject target = new GameObject("RaceDoll1");
				target.transform.position = new Vector3(1f, 2f, 3f);

				GameObject effect = manager.CreateEffect(new cEffectInfo { mEffectId = 3, mLimitedTime = 1f, mTargetObj = target, mOffsetPos = new Vector3(0f, 1f, 0f) });
				float start = Time.time;
				Engine.Step();

				Assert.True(effect != null, "the effect was gone on its first frame");
				Assert.True(effect.transform.position == new Vector3(1f, 3f, 3f));
				Assert.True(GameRun.RunUntil(() => effect == null));
				Assert.True(Time.time - start >= 1f);
			}
		}
	}
}
