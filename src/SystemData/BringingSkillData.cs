/*
 * Holds skill loadouts and saves them. BringingSkillList is one doll's list of up to six skill
 * keys, with add, remove and swap matched by id and level. PossessionSkillList gathers a doll's
 * awake and inherit skills into typed entries, chosen by a bit-flag type. TmpSkillData is a save
 * record with two chunks: a flat list of per-doll lists, and a dictionary of such lists keyed by
 * stored slot number. Its static helpers find or create a doll's list, or replace it and save
 * through SysDataManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Skill;
using SystemData;

#region BringingSkillList
[System.Serializable]
public class BringingSkillList : IEnumerable
{
	/// <summary>
	/// Add refuses new keys once Count reaches this; replacing through the indexer or a found Swap
	/// keeps the count unchanged.
	/// </summary>
	public const int MAX = 6;

	public uint DollPid;

	public List<Skill.cSkillKey> Keys;

	public BringingSkillList( uint _dollPid )
	{
		DollPid = _dollPid;
		Keys = new List<Skill.cSkillKey> ();
	}

	public bool Exists( string _id, uint _level )
	{
		// Both id and level must match, so the same id at another level counts as a different
		// entry.
		return Keys.Exists ( v => { return v.id.Equals ( _id ) && v.lv == _level; } );
	}

	public bool CanAdd( Skill.cSkillKey key )
	{
		// The key itself is not examined; only the current count decides.
		if ( IsMax () ) return false;

		return true;
	}

	private bool IsMax()
	{
		//待機リストがMAXを超えている
		return Keys.Count >= MAX;
	}

	public Skill.cSkillKey this[ int index ]
	{
		get { return Keys[ index ]; }

		set { Keys[ index ] = value; }
	}

	public void Add( Skill.cSkillKey key )
	{
		// Null keys and keys past MAX are dropped silently; duplicate keys are not rejected.
		if ( key == null ) return;
		if ( !CanAdd(key) ) return;

		Keys.Add( key );
	}

	public void Remove( Skill.cSkillKey key )
	{
		if ( key == null ) return;

		// Only the first entry matching id and level is removed.
		var index = Keys.FindIndex ( v => { return v.id.Equals( key.id ) && v.lv == key.lv; } );

		if ( index < 0 ) return;

		Keys.RemoveAt ( index );
	}

	public void Swap( Skill.cSkillKey src, Skill.cSkillKey dest )
	{
		if ( dest == null )
		{
			Remove ( src );
			return;
		}

		if ( src == null )
		{
			Add 	 ( dest );
			return;
		}

		// Replacing at the found index keeps the list order. If src is not found, this falls back
		// to Add, which does nothing when the list already holds six keys.
		var index = Keys.FindIndex ( v => { return v.id.Equals( src.id ) && v.lv == src.lv; } );

		if ( index < 0 ) 
		{
			Add ( dest );
			return;
		}
		else
		{
			Keys[ index ] = dest;
		}
	}

	public void Clear()
	{
		Keys.Clear ();
	}

	public int Count
	{
		get { return Keys.Count; }
	}

	public IEnumerator GetEnumerator()
	{
		return Keys.GetEnumerator();
	}

	//手持ちスキルのデータを取得
	public List<cSkillData> GetSkillDataList()
	{
		var list = new List<cSkillData>();
		Keys.ForEach ( v => 
						{
							// Keys with no data are skipped, so the result can be shorter than
							// Keys.
							cSkillData data = cDataContainerUtl.LoadData<cSkillData>( v.id, v.lv );
							if ( data != null ) list.Add ( data );
						} 
					 );
		return list;
	}

	//やりすぎ世界の件数を取得
	public int GetScenarioCount()
	{
		// Reloads all skill data on each call and counts the entries with YarisugiId above zero.
		return GetSkillDataList().Where( v => { return v.YarisugiId > 0; } ).Count();
	}

	public void Dump()
	{
		foreach ( var v in Keys )
		{
			Debug.LogWarning( "id:{0} lv:{1}", v.id, v.lv );
		}
	}
}
#endregion

#region PossessionSkill

/// <summary>
/// Unlike BringingSkillList it has no size cap and no duplicate check.
/// </summary>
public class PossessionSkillList : IEnumerable
{
    List<PossessionSkill> Skills = new List<PossessionSkill>();

    /// <summary>
    /// Values are bit flags, so kinds can be combined. All sets the low eight bits and so selects
    /// both Awake and Inherit.
    /// </summary>
    public enum eSkillType
    {
        None = 0,

        Awake   = 1 << 0,
        Inherit = 1 << 1,

        All = 0xFF
    }

    public PossessionSkillList() { }

    public PossessionSkillList( cMenuDollParameterInfo info, eSkillType type = PossessionSkillList.eSkillType.All )
    {
        Dictionary<string, cSkillKey> awakeSkillList = null;
        Dictionary<string, cSkillKey> inheritSkillList = null;

        // A kind not selected stays null, which AddList skips; for example, type Inherit loads
        // only info.InheritSkillList.
        if ( ( type & PossessionSkillList.eSkillType.Awake ) > 0 )
        {
            awakeSkillList = info.AwakeSkillList;
        }

        if ( ( type & PossessionSkillList.eSkillType.Inherit ) > 0 )
        {
            inheritSkillList = info.InheritSkillList;
        }

        AddList( awakeSkillList, inheritSkillList );
    }

    public PossessionSkillList( Dictionary<string, cSkillKey> awakeSkillList, Dictionary<string, cSkillKey> inheritSkillList )
    {
        AddList( awakeSkillList, inheritSkillList );
    }

    /// <summary>
    /// Awake entries are added before inherit entries. Only each value's id and lv are used; the
    /// dictionary keys are ignored.
    /// </summary>
    public void AddList( Dictionary<string, cSkillKey> awakeSkillList, Dictionary<string, cSkillKey> inheritSkillList )
    {
        if ( awakeSkillList != null )
        {
            foreach ( var item in awakeSkillList )
            {
                Add( new AwakeSkill( item.Value.id, item.Value.lv ) );
            }
        }
        if ( inheritSkillList != null )
        {
            foreach ( var item in inheritSkillList )
            {
                Add( new InheritSkill( item.Value.id, item.Value.lv ) );
            }
        }
    }

    public PossessionSkill this[ int index ]
    {
        get { return Skills[ index ]; }

        set { Skills[ index ] = value; }
    }

    public void Add( PossessionSkill skill )
    {
        Skills.Add( skill );
    }

    public void Remove( PossessionSkill skill )
    {
        // PossessionSkill and its subclasses do not override Equals, so this removes by reference,
        // not by id and level.
        Skills.Remove( skill );
    }

    /// <summary>
    /// デバッグ用
    /// </summary>
    public void Dump()
    {
        Skills.ForEach( v => v.Dump() );
    }

    public bool Exists( string id, uint level )
    {
        return Skills.Exists( v => v.Id.Equals( id ) && v.Level == level );
    }

    public int Count
    {
        get { return Skills.Count; }
    }

    public IEnumerator GetEnumerator()
    {
        return Skills.GetEnumerator();
    }
}

/// <summary>
/// Subclass constructors set Type to their eSkillType value cast to int; the base constructor
/// leaves it at 0.
/// </summary>
public abstract class PossessionSkill
{
    public PossessionSkill( string id, uint level ) { Id = id; Level = level; }

    public string Id { get; protected set; }

    public uint Level { get; protected set; }

    public int Type { get; protected set; }

    /// <summary>
    /// デバッグ用
    /// </summary>
    public void Dump()
    {
        Debug.Log( "[PossessionSkill] Id:{0} Level:{1}", Id, Level );
    }
}

/// <summary>
/// アウェイクスキル
/// </summary>
public class AwakeSkill : PossessionSkill
{
    public AwakeSkill( string id, uint level ) : base( id, level ) { Type = (int)PossessionSkillList.eSkillType.Awake; }
}

/// <summary>
/// 継承スキル
/// </summary>
public class InheritSkill : PossessionSkill
{
    public InheritSkill( string id, uint level ) : base( id, level ) { Type = (int)PossessionSkillList.eSkillType.Inherit; }
}
#endregion

#region tmpSave

namespace SystemData
{
	/// <summary>
	/// The chunk enumerator and the setter enumerator both list Skills first and StoredSkills
	/// second, and these two orders must stay matched.
	/// </summary>
	public class TmpSkillData : BaseData
	{
		public TmpSkillData() { Initialize(); }

		public SkillList Skills	{ get; private set; }
		public StoredSkillList StoredSkills{ get; private set; }

		public override string SaveName           { get { return "SKLD"; } }
		public override SecureSaveData.eTargetDir SaveTargetDir { get { return SecureSaveData.eTargetDir.Document; } }
		public override string DataFormatVersion  { get { return "1.0.0"; } }

		protected override IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator( string version )
		{
			yield return Skills;
			yield return StoredSkills;
		}

		protected override IEnumerable<Action<object>> GetChunkDataSetterEnumrator( string version )
		{
            yield return data => { Skills = (SkillList)data; };
            yield return data => { StoredSkills = (StoredSkillList)data; };
        }

		protected override bool PreSaveProc() { return true; }

		protected override bool PostLoadProc( string loaded_version ) { return true; }

		public void Initialize()
		{
			// The constructor calls this; it replaces both chunks with new empty ones.
			Skills = new SkillList ( null, null );
            StoredSkills = new StoredSkillList( null, null );
		}

		#region Can delete
		public static void SaveSkill( BringingSkillList skills )
		{
			// Any list saved before for the same doll is replaced by the given instance itself,
			// and then the record is saved.
			SysDataManager.Get<TmpSkillData>().Skills.SkillKeys.Val.RemoveAll ( v => { return v.DollPid == skills.DollPid; } );
			SysDataManager.Get<TmpSkillData> ().Skills.SkillKeys.Val.Add ( skills );

			SysDataManager.SaveAt<TmpSkillData> ();
		}

		/// <summary>
		/// Find-or-create: a new empty list is added to the in-memory data but not saved here.
		/// </summary>
		public static BringingSkillList FindByDollPid( uint _dollPid )
		{
			Debug.LogWarning( "FindByDollPid:{0}", _dollPid );

			List<BringingSkillList> skillList = SysDataManager.Get<TmpSkillData> ().Skills.SkillKeys.Val;
			BringingSkillList list = skillList.Find ( v => { return v.DollPid == _dollPid; } );

			if ( list == null )
			{
				list = new BringingSkillList ( _dollPid );
				skillList.Add ( list );
			}

			return list;
		}

        /// <summary>
        /// Removes the doll's list from that slot and saves. The slot entry stays in the dictionary
        /// even when its list becomes empty.
        /// </summary>
        public static void RemoveStoredSkill(uint dollPid, uint storedNo)
		{
            List<BringingSkillList> list = GetStoredSkillList(dollPid, storedNo);

            list.RemoveAll(v => { return v.DollPid == dollPid; });

            SysDataManager.SaveAt<TmpSkillData>();
		}

		public static void SaveStoredSkill( BringingSkillList skills, uint storedNo )
		{
            // GetStoredSkillList creates the slot if it is missing, so saving to a new slot number
            // works without setup.
            List<BringingSkillList> list = GetStoredSkillList(skills.DollPid, storedNo);

			list.RemoveAll ( v => { return v.DollPid == skills.DollPid; } );
            list.Add(skills);

			SysDataManager.SaveAt<TmpSkillData> ();
		}

		/// <summary>
		/// Same find-or-create as FindByDollPid, scoped to one stored slot, and likewise not saved.
		/// </summary>
		public static BringingSkillList FindByStoredDollPid( uint _dollPid, uint storedNo )
		{
            Debug.LogWarning("FindByStoredDollPid:{0}:{1}", _dollPid, storedNo);

            List<BringingSkillList> storedSkillList = GetStoredSkillList(_dollPid, storedNo);

            BringingSkillList list = storedSkillList.Find(v => { return v.DollPid == _dollPid; });

			if ( list == null )
			{
                list = new BringingSkillList(_dollPid);
                storedSkillList.Add(list);
			}

			return list;
		}

        private static List<BringingSkillList> GetStoredSkillList(uint dollPid, uint storedNo)
        {
            // A null StoredSkills chunk is replaced by a new one set on the record, and a missing
            // slot gets a new list. Callers always get a list that is already held in the data.
            StoredSkillList skillList = SysDataManager.Get<TmpSkillData>().StoredSkills;

            List<BringingSkillList> list = null;

            if (skillList == null)
            {
                skillList = new StoredSkillList(null, null);
                SysDataManager.Get<TmpSkillData>().StoredSkills = skillList;
            }

            if (skillList.SkillKeys.Val.ContainsKey(storedNo) )
            {
                list = skillList.SkillKeys.Val[storedNo];
            }
            else
            {
                list = new List<BringingSkillList>();
                skillList.SkillKeys.Val.Add(storedNo, list);
            }
            return list;
        }
        #endregion
    }
    [Serializable]
    public sealed class SkillList : PropertyChunk
    {
        /// <summary>
        /// One BringingSkillList per doll is kept by the save helpers, which remove by DollPid
        /// before adding.
        /// </summary>
        public NotificatableProperty<List<BringingSkillList>> SkillKeys;

		public SkillList(
                AccessNoticeDelegate common_set_delegate = null,
                AccessNoticeDelegate common_get_delegate = null )
        {
			SkillKeys = new NotificatableProperty<List<BringingSkillList>> ( new List<BringingSkillList> (), common_set_delegate, common_get_delegate );
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return SkillKeys;
        }
    }

    [Serializable]
    public sealed class StoredSkillList : PropertyChunk
    {
        /// <summary>
        /// Keyed by stored slot number; each slot holds per-doll lists in the same form as
        /// SkillList.
        /// </summary>
        public NotificatableProperty<Dictionary<uint, List<BringingSkillList>>> SkillKeys;

        public StoredSkillList(
                AccessNoticeDelegate common_set_delegate = null,
                AccessNoticeDelegate common_get_delegate = null )
        {
            SkillKeys = new NotificatableProperty<Dictionary<uint, List<BringingSkillList>>>(new Dictionary<uint, List<BringingSkillList>>(), common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return SkillKeys;
        }
    }
}
#endregion
