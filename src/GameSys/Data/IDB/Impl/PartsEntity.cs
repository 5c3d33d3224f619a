/*
 * Holds one owned equipment part: its levels, three skill levels, the EXP put into it and five
 * merged-material slots, on top of the entity number from ItemEntityBase. An instance is created
 * empty, filled from a master record by initWithMasterPartsData, or copied with CopyFrom.
 * UserPartsEntities merges server payloads into it field by field through the _partialActions and
 * _partialGroups tables.
 */
using System;
using System.Collections.Generic;
using LitJson;


namespace GameSys.Data.IDB.Impl {
	[Serializable]
	public sealed class PartsEntity : ItemEntityBase {

		/// <summary>
		/// パーツレベル
		/// </summary>
		public uint level;

		/// <summary>
		/// パーツ拡張レベル
		/// </summary>
		public uint lvExpanded;

		/// <summary>
		/// パーツスキルレベル
		/// </summary>
		public uint skillLv;

		/// <summary>
		/// パーツスキルレベル
		/// </summary>
		public uint skillLv_2;

		/// <summary>
		/// パーツスキルレベル
		/// </summary>
		public uint skillLv_3;

		/// <summary>
		/// 本装備へ振り込んだEXPトータル値
		/// 本装備強化画面の　次レベルまであと?? EXPから算出して使う
		/// 分解しない限り値が減ることはありません。
		/// </summary>
		public uint devotedExp;

		/// <summary>
		/// マージした装備
		/// </summary>
		public uint mergedMaterial_1;

		/// <summary>
		/// マージした装備
		/// </summary>
		public uint mergedMaterial_2;

		/// <summary>
		/// マージした装備
		/// </summary>
		public uint mergedMaterial_3;

		/// <summary>
		/// マージした装備
		/// </summary>
		public uint mergedMaterial_4;

		/// <summary>
		/// マージした装備
		/// </summary>
		public uint mergedMaterial_5;


		/// <summary>
		/// UserPartsEntities.applyPartialUpdate runs the action for each name its group lists, so a
		/// group name that is missing here makes the indexer throw KeyNotFoundException.
		/// </summary>
		protected internal static Dictionary<string, Action<PartsEntity, PartsEntity>> _partialActions =
			new Dictionary<string, Action<PartsEntity, PartsEntity>> () {
			{ "entityNo", (entry, val) => { entry.entityNo = val.entityNo; } },
			{ "level", (entry, val) => { entry.level = val.level; } },
			{ "lvExpanded", (entry, val) => { entry.lvExpanded = val.lvExpanded; } },
			{ "skillLv", (entry, val) => { entry.skillLv = val.skillLv; } },
			{ "skillLv_2", (entry, val) => { entry.skillLv_2 = val.skillLv_2; } },
			{ "skillLv_3", (entry, val) => { entry.skillLv_3 = val.skillLv_3; } },
			{ "devotedExp", (entry, val) => { entry.devotedExp = val.devotedExp; } },
			{ "mergedMaterial_1", (entry, val) => { entry.mergedMaterial_1 = val.mergedMaterial_1; } },
			{ "mergedMaterial_2", (entry, val) => { entry.mergedMaterial_2 = val.mergedMaterial_2; } },
			{ "mergedMaterial_3", (entry, val) => { entry.mergedMaterial_3 = val.mergedMaterial_3; } },
			{ "mergedMaterial_4", (entry, val) => { entry.mergedMaterial_4 = val.mergedMaterial_4; } },
			{ "mergedMaterial_5", (entry, val) => { entry.mergedMaterial_5 = val.mergedMaterial_5; } }
		};
		/// <summary>
		/// The "all" group includes entityNo, so a new entity created by a partial update takes its
		/// key from the payload before it is registered.
		/// </summary>
		protected internal static Dictionary<string, List<string>> _partialGroups =
			new Dictionary<string, List<string>> () {
			{ "all", new List<string>(){ "entityNo", "level", "lvExpanded", "skillLv", "skillLv_2", "skillLv_3", "devotedExp", "mergedMaterial_1", "mergedMaterial_2", "mergedMaterial_3", "mergedMaterial_4", "mergedMaterial_5" }
			},
		};

		public PartsEntity () : base() { }
		public PartsEntity(uint entity_no) : base(entity_no){ }
		/// <summary>
		/// base() still runs first, so a null src0 leaves an entity with entityNo 0 and every field
		/// 0.
		/// </summary>
		public PartsEntity (PartsEntity src0)
		{
			this.CopyFrom (src0);
		}


		
		/// <summary>
		/// Sets up a newly obtained part: level 1, no expansion, skill levels from the master's
		/// nature skill levels, no devoted EXP and all five material slots 0. entityNo is left as
		/// it was, so it has to be set through the constructor.
		/// </summary>
		public void initWithMasterPartsData(MstParts m_data)
		{
			//装備固有
			this.level = 1;
			this.lvExpanded = 0;
			this.skillLv = m_data.natureSkillLv;
			this.skillLv_2 = m_data.natureSkillLv_2;
			this.skillLv_3 = m_data.natureSkillLv_3;
			
			this.devotedExp = 0;
			
			//インストでは「素材無し」
			this.mergedMaterial_1 = 0;
			this.mergedMaterial_2 = 0;
			this.mergedMaterial_3 = 0;
			this.mergedMaterial_4 = 0;
			this.mergedMaterial_5 = 0;
		}

		/// <summary>
		/// Slots are counted from 1: for example 3 returns mergedMaterial_3, while 0, 6 or a
		/// negative index return 0, which is also the value an empty slot holds after
		/// initWithMasterPartsData.
		/// </summary>
		public uint GetMaterial( int nIdx )
		{
			switch( nIdx )
			{
			case 1: return this.mergedMaterial_1;
			case 2: return this.mergedMaterial_2;
			case 3: return this.mergedMaterial_3;
			case 4: return this.mergedMaterial_4;
			case 5: return this.mergedMaterial_5;
			}

			return 0;
		}


		/// <summary>
		/// A null source leaves this unchanged.
		/// </summary>
		public void CopyFrom (PartsEntity src0)
		{
			if( src0 == null ) { return; }
			
			// ItemEntityBase.CopyFrom reads src0 without a check, so the null guard above must
			// stay ahead of this call.
			base.CopyFrom (src0);
			
			this.level = src0.level;
			this.lvExpanded = src0.lvExpanded;
			this.skillLv = src0.skillLv;
			this.skillLv_2 = src0.skillLv_2;
			this.skillLv_3 = src0.skillLv_3;
			this.devotedExp = src0.devotedExp;
			this.mergedMaterial_1 = src0.mergedMaterial_1;
			this.mergedMaterial_2 = src0.mergedMaterial_2;
			this.mergedMaterial_3 = src0.mergedMaterial_3;
			this.mergedMaterial_4 = src0.mergedMaterial_4;
			this.mergedMaterial_5 = src0.mergedMaterial_5;
		}

		/// <summary>
		/// Compares level, lvExpanded, the three skill levels and the five material slots; every
		/// check runs, and any mismatch makes the result false.
		/// </summary>
		public bool Equals( PartsEntity src0 )
		{
			bool isSame = true;
			if( this.level != src0.level ) { isSame = false; }
			if( this.lvExpanded != src0.lvExpanded ) { isSame = false; }
			if( this.skillLv != src0.skillLv ) { isSame = false; }
			if( this.skillLv_2 != src0.skillLv_2 ) { isSame = false; }
			if( this.skillLv_3 != src0.skillLv_3 ) { isSame = false; }
			if( this.mergedMaterial_1 != src0.mergedMaterial_1 ) { isSame = false; }
			if( this.mergedMaterial_2 != src0.mergedMaterial_2 ) { isSame = false; }
			if( this.mergedMaterial_3 != src0.mergedMaterial_3 ) { isSame = false; }
			if( this.mergedMaterial_4 != src0.mergedMaterial_4 ) { isSame = false; }
			if( this.mergedMaterial_5 != src0.mergedMaterial_5 ) { isSame = false; }
			return isSame;
		}			
	}
}
