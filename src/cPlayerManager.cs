/*
 * Keeps the two racers of a race in a list, builds each one from a prefab along with its straight
 * and curve paths, and answers lookups about them by index. Other code reaches the component
 * through GetManager, which finds it by its scene object name. Skill data loaded by id and level
 * goes into a static cache shared by every instance. Skill effects advance each physics step while
 * the round reports a running race.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPlayerManager : MonoBehaviour {
	private cRound Round;

	//ドール用クラス
	[System.Serializable]
	public class cRacerInfo{
		public GameObject mObj;
		public cRaceDoll mDoll;
		public cPlayerAnimation mAnim;
		public cRaceDollInfo mDollInfo;

		~cRacerInfo(){
			mObj = null;
			mDoll = null;
			mAnim = null;
			mDollInfo = null;
		}
	}
	/// <summary>
	/// Keyed by skill id and level joined with an underscore. Being static, entries outlive any one
	/// manager until OnDestroy clears them.
	/// </summary>
	private static Dictionary<string, cSkillData> skillCacheDictionary = new Dictionary<string, cSkillData>();

	/// <summary>
	/// Filled only by CreateRaceDoll, in call order. List position, not the side passed in, decides
	/// which index a racer answers to.
	/// </summary>
	private List<cRacerInfo> mRacer = new List<cRacerInfo>();
	public const int cPlayerUser = 0;
	public const int cPlayerCom  = 1;

	/// <summary>
	/// ドール情報の取得
	/// </summary>
	/// <returns>ドール情報</returns>
	/// <param name="nIdx">プレイヤー</param>
	public cRaceDoll GetPlayer( int nIdx ){
		if( mRacer == null ){ return null; }
		// The count check runs before the mask. A negative index passes it and is then masked to 0
		// or 1, while an index at or beyond the count is rejected.
		if( mRacer.Count <= 0 || mRacer.Count <= nIdx ){ return null; }
		if( mRacer[ nIdx & 1 ] == null ){ return null; }
		return mRacer[ nIdx & 1 ].mDoll;
	}

	/// <summary>
	/// 相手の情報の取得
	/// </summary>
	/// <returns>ドール情報</returns>
	/// <param name="nIdx">プレイヤー</param>
	public cRaceDoll GetOppPlayer( int nIdx ){
		// Bitwise complement flips the low bit. For example, 0 becomes -1, which masks to 1, and 1
		// becomes -2, which masks to 0, so each side gets the other.
		return GetPlayer( ~nIdx );
	}
	
	/// <summary>
	/// ドール情報の取得
	/// </summary>
	/// <returns>ドール情報</returns>
	/// <param name="nIdx">プレイヤー</param>
	public cRaceDollInfo GetPlayerInfo( int nIdx ){
		if( mRacer == null ){ return null; }
		if( mRacer.Count <= 0 || mRacer.Count <= nIdx ){ return null; }
		if( mRacer[ nIdx & 1 ] == null ){ return null; }
		return mRacer[ nIdx & 1 ].mDollInfo;
	}
	
	/// <summary>
	/// レーシング情報の取得
	/// </summary>
	/// <returns>レーシング情報</returns>
	/// <param name="nIdx">プレイヤー</param>
	public cRacerInfo GetRacerInfo( int nIdx ){
		if( mRacer == null ){ return null; }
		if( mRacer.Count <= 0 || mRacer.Count <= nIdx ){ return null; }
		if( mRacer[ nIdx & 1 ] == null ){ return null; }
		return mRacer[ nIdx & 1 ];
	}

	public static cPlayerManager GetManager(){
		GameObject obj = GameObject.Find( "RaceDollManager" );
		if( obj == null ){ return null; }
		cPlayerManager man = obj.GetComponent<cPlayerManager>();
		return man;
	}

	// Use this for initialization
	void Start () {
		Initialize();
		Round = cRound.GetManager();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate () {

		//スキル処理
		if(Round && Round.IsRunningRace() && Round.mGameTimer.DeltaTime != 0)
		{
			// Runs only once Start has found the round, while the race is running and the game
			// timer has advanced. A zero delta skips the update.
			Round.GetComponent<cSkillCheckBehaviour>().UpdateSkillEffect(Round.mGameTimer.DeltaTime);
		}
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	void OnDestroy(){
		if( mRacer != null ){
			mRacer.Clear();
			mRacer = null;
		}

		if( skillCacheDictionary != null ){
			skillCacheDictionary.Clear();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(){
	}

	public static cSkillData GetSkillFromCache(string skillId, int skillLevel)
	{
		// For example, id "a" at level 3 gives the key "a_3". AddSkillCache builds the same form,
		// so the two must change together.
		string skillKey = skillId + "_" + skillLevel;
		if (skillCacheDictionary.ContainsKey(skillKey))
		{
			return skillCacheDictionary[skillKey];
		}
		else
		{
			cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(new object[]{skillId, skillLevel});
			// A failed load is not cached, so a missing skill is loaded again on every call.
			if (skillData != null)
			{
				AddSkillCache(skillData, skillId, skillLevel);
				return skillData;
			}
		}
		return null;
	}

	public static void AddSkillCache(cSkillData skillData, string skillId, int skillLevel)
	{
		string skillKey = skillId + "_" + skillLevel;
		skillCacheDictionary[skillKey] = skillData;
	}

	/// <summary>
	/// ドールの作成
	/// </summary>
	/// <param name="side">side</param>
	public cRacerInfo CreateRaceDoll( int side, cRaceDollInfo dollInfo ){
		// With no doll info, the racer defaults to computer control and a null appearance.
		bool aIsCpu = true;
		cAppear aAppear = null;
		if( dollInfo != null ){
			aIsCpu = dollInfo.mbCPU;
			aAppear = dollInfo.mAppear;
		}

		cRacerInfo info = new cRacerInfo();

		//ドールの作成
		UnityEngine.Object prefab = Resources.Load("Prefabs/Mission/RaceDoll") as Object;
		GameObject gobj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		gobj.name = "RaceDoll" + (side+1);
		gobj.transform.parent = transform;
		//RaceDollコンポーネントの取得
		cRaceDoll doll = gobj.GetComponent<cRaceDoll>();
		// Never assigned, so mAnim on the returned record stays null.
		cPlayerAnimation anim = null;

		//真っ直ぐの道のロード
			//道のパスの生成
		GameObject straight = cMapManager.GetMapMan().CreateStraightPath ();
		straight.name = "Straight" + (side+1);
		straight.transform.parent = transform;
		// The doll is first parented to the manager and then moved under its straight path, so it
		// ends up a child of that path.
		gobj.transform.parent = straight.transform;
		//曲道パスの生成

		GameObject curve = cMapManager.GetMapMan ().CreateCurvePath ();
		curve.name = "Curve" + (side+1);
		curve.transform.parent = transform;

		Debug.Log(doll);
		if( doll != null ){
			doll.SetSide( side );
			doll.SetAutomatic( aIsCpu );
			// dollInfo may be null, as the code above allows; its values are applied only when
			// present.
			if( dollInfo != null ){
				doll.StatusInfo = dollInfo.CalcTensionStatus( dollInfo.GetStatusInfo(dollInfo.Physical), doll.TensionStatusPercent, doll.TensionMin, dollInfo.Tension);
				doll.ResistInfo = dollInfo.ResistInfo;
	
				doll.Tension = dollInfo.Tension;
				doll.Physical = dollInfo.Physical;
			}
			doll.LoadTimingPrefab();
			doll.LoadModel( aAppear );
			doll.SetPosition( GetOffsetPosition( side ) );
		}
		
		info.mObj = gobj;
		info.mDoll = doll;
		info.mAnim = anim;
		info.mDollInfo = dollInfo;
		// Appending here is what makes the racer reachable through GetPlayer and the other index
		// lookups.
		mRacer.Add( info );
		
		return info;
	}

	//人モデルの位置取得
	public Vector3 GetOffsetPosition (int side )
	{
		float[] aPosZ = new float[]{ 0f, -1.6f };	//てきとー
		// Side 0 sits at x 0 and side 1 at x -1.6. Any other side falls outside the array and
		// throws.
		return new Vector3( aPosZ[side] * 1.0f, 0f, 0f );
	}

	//接近チェック
	public bool CheckTightDistance( float dist )
	{
		cRaceDoll user = GetPlayer( 0 );
		cRaceDoll com = GetPlayer( 1 );
		Vector3 wPlayer = user.transform.position;
		Vector3 wOpponent = com.transform.position;
		// Only the z axis is compared, and a gap exactly equal to dist counts as not close.
		if( Mathf.Abs( wPlayer.z - wOpponent.z ) < dist ){
			return true;
		}
		return false;
	}

	//走行距離の差を取る
	//return.... doll1 - doll2
	public float DistMileage( int doll1, int doll2 )
	{
		cRaceDoll RaceDoll1 = GetPlayer ( doll1 );
		cRaceDoll RaceDoll2 = GetPlayer ( doll2 );
		// A missing doll counts as zero mileage, so the result is then the other doll's mileage
		// alone, negated when doll1 is the missing one.
		float doll1Mileage = (RaceDoll1 == null) ? 0f : RaceDoll1.GetMileage();
		float doll2Mileage = (RaceDoll2 == null) ? 0f : RaceDoll2.GetMileage();
		return doll1Mileage - doll2Mileage;
	}
	//ユーザーかどうか
	//side で判断してます
	public bool IsUser( cRaceDoll doll ){
		if ( doll == null ) { return false; }

		return (doll.mSide == cPlayerManager.cPlayerUser);
	}
	public void Pause( bool paused ){
		// Goes through GetManager rather than this instance, so it acts on the manager found by
		// the scene name.
		cRaceDoll user = cPlayerManager.GetManager().GetPlayer( cPlayerUser );
		user.GetCharacter().PausePhysics( paused );
		user = cPlayerManager.GetManager().GetPlayer( cPlayerCom );
		user.GetCharacter().PausePhysics( paused );
	}

}
