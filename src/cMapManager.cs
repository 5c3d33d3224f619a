/*
 * Builds and runs one race course scene: CreateMap takes a cMapInfo and assembles near and middle
 * scrolling backgrounds, a looping curve section placed high above the course, goal, sky, extra
 * gimmicks, weather effects and weather skills, all parented under this object. Each frame Update
 * reads player 0 from cPlayerManager, feeds its straight-line position to both road managers,
 * keeps the sky on the player, and stops the round once mileage passes the goal end. Most queries
 * read mMapInfo, so CreateMap must run before them. Goal and start line are later found again by
 * object name for effects and visibility.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;
using Object = UnityEngine.Object;

//-------------------- 地面の管理 --------------------//

public class cMapManager : MonoBehaviour {
	
    public const float				toMeter = 1.0f;
	
	/// <summary>
	/// Assigned by CreateMap; the goal-length helpers, attribute queries and prefab lookups all
	/// read it.
	/// </summary>
	[SerializeField]
	private cMapInfo		mMapInfo;


	/// <summary>
	/// Near and middle background scrollers built in CreateMap; SetPosition skips either while it
	/// is null.
	/// </summary>
	private	cRoadManager	m_near ;
	private	cRoadManager	m_middle ;
	/// <summary>
	/// Static, so every instance shares one round; Start looks it up only while it is still null.
	/// </summary>
	private	static cRound	m_game;
	
		
	public const float cTightRaceDist			= 1.5f;
	public const float cTightRaceCloseLimit		= 2.0f;

	/// <summary>
	/// Lateral x offset shared by the goal, start line, sky, gimmicks and both road managers, so
	/// they line up on one lane.
	/// </summary>
	public const float cCourceOfsX = -0.8f;

	/// <summary>
	/// Serialized skills plus those added from the weather in CreateMap; the combined list is
	/// handed to the round's skill checker.
	/// </summary>
	[SerializeField]
	private Skill.cSkillList SkillList = new Skill.cSkillList();
	
	private List<GameObject> WeatherEffects = new List<GameObject>();
	
	/// <summary>
	/// Gates CheckPlayerPosition; while false, positions are forwarded to the road managers.
	/// </summary>
	private	bool	m_boolGoal = false;
	/// <summary>
	/// Latch so that CheckChangeCamera stops the round and switches the camera once, not every
	/// frame after the goal.
	/// </summary>
	private bool	m_boolGoalStop = false;
	
	private GameObject startLineEffect;
	private GameObject goalEffect;
	
    public float GetGoalDemoCamera() {
		return mMapInfo.GetGoalLength() + 3.0f;
	}
    public float GetGoalCameraLength() {
		return mMapInfo.GetGoalLength() - 60.0f;
	}
	public float GetGoalTightRaceDist() {
		return 10.0f;
	}
    /// <summary>
    /// Ninety percent of the goal length; a 1000 m goal gives 900.
    /// </summary>
    public float GetGoalTightRaceCamera() {
		return mMapInfo.GetGoalLength() - (mMapInfo.GetGoalLength() * 0.1f);
	}
    public float GetGoalEndLength() {
		return mMapInfo.GetGoalLength() + 10.0f;
	}
	
	public float GetProgressRate(float length)
	{
		return length / mMapInfo.GetGoalLength();
	}
	
	/// <summary>
	/// Rounded to the nearest whole percent; length 456 of a 1000 goal gives 45.6, which rounds to
	/// 46.
	/// </summary>
	public int GetProgressPercentageRate(float length)
	{ 
		return Mathf.RoundToInt(length / mMapInfo.GetGoalLength() * 100);
	}

	public void Finished() {
		ChangeCamera(cRound.RoundCameraType.Race);
		m_game.StartGoalDemo();
	}

	public cMapInfo GetMapInfo() {
		return mMapInfo;
	}
	
    /// <summary>
    /// Always returns 0; its only effect is forwarding the position while the goal flag is unset.
    /// </summary>
    public	int		CheckPlayerPosition(Vector3 pos0) {
		if(!m_boolGoal ) {
        	SetPosition(pos0);
		}
        return	0;
	}
	
	private int CheckChangeCamera(float mileage) {
		// Fires when mileage passes goal length plus 10; with a 1000 m goal, the first frame above
		// 1010 stops the round.
		if ( !m_boolGoalStop && mileage > GetGoalEndLength() ) {
            m_boolGoalStop = true;
            m_game.Stop();
			ChangeCamera(cRound.RoundCameraType.Race);
        }
        return	0;
	}
	

 	private void ChangeCamera(cRound.RoundCameraType type ) {
        GameObject round = GameObject.Find("Round");
        if (round != null) {
			// Sends the camera type as an int to Round and all its children; DontRequireReceiver
			// avoids an error when no component handles SelectCamera.
			round.BroadcastMessage("SelectCamera", (int)type, SendMessageOptions.DontRequireReceiver);
        }
	}

	//---------------------------------------------
	// ゴールの初期化
	//---------------------------------------------
	private	void	InitGoal() {
 		// Goal sits on the lane offset at z equal to the goal length, so course distance maps
 		// directly to z.
 		Vector3 pos0	= new Vector3(cCourceOfsX, 0.0f , mMapInfo.GetGoalLength());
 		GameObject	go		= CreateMapObject("g",1,pos0);
		if(go == null)	return ;
        go.name = "Goal";
 		go.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
 		go.transform.parent		= this.transform;

        // Empty child named GoalCamera at the goal's origin, so it follows the goal object.
        GameObject cam = new GameObject();
        cam.transform.parent = go.transform;
        cam.transform.localPosition = new Vector3(0,0,0);
        cam.name = "GoalCamera";
	}
	
	public void CreateGoalEffect(bool bGoal) {
		if (mMapInfo == null) {
			return;
		}
		// The goal uses effect 16 and the non-goal case 15, the same id the start line uses.
		int effectId = bGoal ? 16 : 15; //ゴールエフェクトを変更
		cRaceEffect manager = cRaceEffect.GetEffectManager();
		GameObject goalObject = GameObject.Find("Goal");
        if (goalObject == null) {
            return;
        }
		Transform effectJoint = goalObject.transform.Find("model_01/joint1");
		Vector3 effectPos = effectJoint.position;
		// Keeps the joint's height but forces x onto the lane and z onto the goal line.
		effectPos.x = cCourceOfsX;
		effectPos.z = mMapInfo.GetGoalLength();
		goalEffect = manager.CreateEffect(effectId, effectPos, -1.0f);
	}
	
	//---------------------------------------------
	// スタートラインの初期化
	//---------------------------------------------
	public void InitStartLine() {
		// Start line is lowered by 0.5 and placed just past the origin; it uses the same "g"
		// prefab index 1 as the goal.
		Vector3 pos0	= new Vector3(cCourceOfsX, -0.5f , 0.9f);
		GameObject	go		= CreateMapObject("g",1,pos0);
		if(go == null)	return ;
        go.name = "StartLine";
 		go.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
 		go.transform.parent		= this.transform;
	}
	
	public void CreateStartLineEffect () {
		cRaceEffect manager = cRaceEffect.GetEffectManager();
		GameObject startObject = GameObject.Find("StartLine");
		if (startObject == null) {
			return;
		}
		Transform effectJoint = startObject.transform.Find("model_01/joint1");
		Vector3 effectPos = effectJoint.position;
		startLineEffect = manager.CreateEffect(15, effectPos, -1.0f);
	}

	//---------------------------------------------
	// ゴールまでの空を初期化
	//---------------------------------------------
	private void InitSky() {
		Vector3 pos0	= new Vector3(cCourceOfsX, 0.0f , 0.0f);

		GameObject	go		= CreateMapObject("f",1,pos0);
		if(go == null)	return ;
		// Puts the sky and all its children on layer 8 through cUtl.SetLayerRec.
		cUtl.SetLayerRec(go,8);
        go.name = "Sky";
 		go.transform.parent		= this.transform;
	}

    //---------------------------------------------
    // その他ギミックの初期化
    //---------------------------------------------
	private	void	InitOtherGimmick() {
		// Loads "o" prefabs 1 through 9 in order and stops at the first one that fails, so
		// gimmicks after a gap in numbering are never created.
		for (int i = 1; i < 10; i++)
		{
			Vector3 pos0	= new Vector3(cCourceOfsX, 0.0f , 0.0f);
			
			GameObject	go		= CreateMapObject("o",i,pos0);
            if (go == null)
            {
				return;
            }
            go.name = "Other";
            go.transform.parent = transform;
		}
	}

    public Object LoadMapResource(string prefabPath) {
        Object resource;
        FactoryAssetFromAssetBundle<GameObject> fact = new FactoryAssetFromAssetBundle<GameObject>();
        // Takes the last two path segments as bundle and item, e.g.
        // "Prefabs/BG/BG_001_01/bg_001_n_01" gives bundle "BG_001_01" and item "bg_001_n_01"; the
        // path needs at least one '/'.
        string[] splitPath = prefabPath.Split('/');

        string bundleName = splitPath[splitPath.Length-2];
        string itemName = splitPath[splitPath.Length-1];
        
        Debug.Log("--- bundle {0} : {1}", bundleName, itemName);
        resource = fact.load(bundleName, itemName);
        return resource;
   }

	/// <summary>
	/// Returns null when there is no map info, the resource fails to load, or instantiation fails;
	/// callers set name and parent afterward.
	/// </summary>
	private	GameObject	CreateMapObject(string prefix, int index , Vector3 pos) {
        if (mMapInfo == null)
        {
			return null;
		}
		string	body	= cMapUtl.GetMapPrefabPath(mMapInfo.GetMapId(), mMapInfo.GetSituationId(), prefix, index);
        Object		res		= LoadMapResource(body);
		if(res == null)	return null ;

        // Instantiated at a world position with no rotation and no parent.
        Object	obj		= Instantiate	(res, pos, Quaternion.identity) ;
        if (obj == null)	return null;
        
		GameObject	go		= obj as GameObject;
		return go;
	}

	public	static cMapManager	GetMapMan() {
		GameObject	root;
		// The manager is expected on the scene object named "Cource"; returns null when that
		// object is absent.
		root = GameObject.Find("Cource");
		if(root == null) {
			return null ;
		}
		return root.GetComponent<cMapManager>();
	}

	void Start () {
    	if (m_game == null)	{
        	m_game = GameObject.Find("Round").GetComponent<cRound>();
        }
	}
	
	void Update () {
		cPlayerManager manager = cPlayerManager.GetManager();
		if (manager == null) {
			return;
		}
        // Only the player in slot 0 drives scrolling, sky and goal checks.
        cRaceDoll player = manager.GetPlayer(0);
		if (player != null) {
	        CheckPlayerPosition(player.GetStraightPos());
	        // The sky follows the player only while running or after the goal, so it stays put
	        // before the start.
	        if (player.isRunning() || player.IsGoal()) {
		    	SetSkyPosition(player);
	        }

			CheckChangeCamera(player.GetMileage());
			
		}
	}
	
	public void SetSkyPosition(cRaceDoll doll) {
		if (doll == null) {
			return;
		}
        GameObject sky = GameObject.Find("Sky");
		if ( sky != null ) {
			sky.transform.position = doll.transform.position;
		}
	}
	
	void OnDestroy() {
		goalEffect = null;
		startLineEffect = null;
	}
	
		
	//---------------------------------------------
	// マップ生成
	//---------------------------------------------
	public	void	CreateMap(cMapInfo info)
	{
		mMapInfo = info;
		int mapId = 0;
		int situationId = 0;
		if (mMapInfo != null) {
			mapId = mMapInfo.GetMapId();
			situationId = mMapInfo.GetSituationId();
		}
		Debug.Log("CreateMap BgId:{0} SituationId:{1}", mapId, situationId);

		string[] prefabPathList;
		string prefabPath;
		
		//---------------------------
		// 近景
		//---------------------------
		prefabPath = cMapUtl.GetMapPrefabPath(mapId ,situationId, "n", 1);
		prefabPathList = new string[]{ prefabPath };
		// Piece count for the near background, from the prefab's Next_c marker; see CalcBGNum.
		int num = CalcBGNum(prefabPathList[0], info.GetGoalLength(), 3.0f);
		m_near		= cRoadManager.CreateRoad ("map_near", prefabPathList ,1.0f , cCourceOfsX , num );
		m_near.transform.parent = this.transform;

		//---------------------------
		// 中景
		//---------------------------
		prefabPath = cMapUtl.GetMapPrefabPath(mapId , situationId, "m", 1);
		prefabPathList = new string[]{ prefabPath };
		num = CalcBGNum(prefabPathList[0], info.GetGoalLength(), 3.0f);
		// Same as the near layer but with 0.8 instead of 1.0 as the third argument.
		m_middle	= cRoadManager.CreateRoad (	"map_middle",
												prefabPathList ,
												0.8f , cCourceOfsX , num );
		m_middle.transform.parent = this.transform;
		// The curve section is built before the goal, sky and gimmicks; all end up as children of
		// this object.
		CreateCurve(mapId, situationId);
		
		//---------------------------
		// ゴール初期化
		//---------------------------
		InitGoal();
		//---------------------------
		// 空生成
		//---------------------------
		InitSky();
		//---------------------------
		// その他ギミック
		//---------------------------
		InitOtherGimmick();
		
		List<int> weatherIdList = GetWeatherIdList();
		WeatherEffects = CreateWeatherEffects(weatherIdList);
		// Each time the active camera changes, the weather effects are re-targeted to it.
		GameObject.Find("Round/Camera").GetComponent<cCameraSelect>().ChangedCameraCallback += TraceWeatherEffect;

		cWeather weather = new cWeather();
		var skillList = weather.GetSkillList(weatherIdList);
		// Weather skills are appended to the serialized list, then every skill in it goes to the
		// round's cSkillCheckBehaviour.
		skillList.ForEach(SkillList.AddSkill);
		GameObject gameObject = GameObject.Find("Round");
		cSkillCheckBehaviour behaviour = gameObject.GetComponent<cSkillCheckBehaviour>();
		SkillList.SkillList.ForEach(behaviour.AddSkill);

		// The impact checker is optional; when present, it receives the course attribute list.
		cImpactMapChecker impactMapChecker = this.gameObject.GetComponent<cImpactMapChecker>();
		if (impactMapChecker != null) {
			impactMapChecker.AttributeList = mMapInfo.mCourseAttributeList;
		}
	}

	private List<int> GetWeatherIdList() {
		List<cWeatherData> weatherList = mMapInfo.WeatherList;
		return weatherList.Select(v => v.Id).ToList();
	}
	
	/// <summary>
	/// Joins ids with underscores in list order, e.g. [3, 7] becomes "3_7"; this string is the data
	/// key for the weather group.
	/// </summary>
	private string MakeWeatherGroupKey(List<int> weatherIds) {
		string result = string.Empty;
		for (int i = 0; i < weatherIds.Count; i++) {
			if (i > 0) {
				result += "_";
			}
			result += weatherIds[i];
		}
		return result;
	}

	private List<GameObject> CreateWeatherEffects(List<int> weatherIds) {
		string weatherGroupKey = MakeWeatherGroupKey(weatherIds);
		cWeatherGroupData weatherGroup = cDataContainerUtl.LoadData<cWeatherGroupData>(weatherGroupKey);
		if (weatherGroup == null) {
			return new List<GameObject>();
		}
		if (string.IsNullOrEmpty(weatherGroup.EffectJson)) {
			return new List<GameObject>();
		}
		List<GameObject> effectList = new List<GameObject>();
		// EffectJson holds a JSON array of effect resource paths; paths that yield no effect are
		// skipped.
		string[] resourcePathArray = JsonMapper.ToObject<string[]>(weatherGroup.EffectJson);
		foreach (string resourcePath in resourcePathArray) {
			GameObject effect = cEffectMan.Instance.GetEffect(resourcePath);
			if (effect == null) {
				continue;
			}
			// Adds cEffectSource only when missing, so a reused effect object does not get a
			// second one.
			cEffectSource source = cGameObjectUtl.AddComponentOnce<cEffectSource>(effect);
			source.SetLimitedTime( -1.0f );		// 永遠に生きる
			effectList.Add(effect);
		}
		return effectList;		
	}
	
	private void TraceWeatherEffect(Camera cam) {
		if (cam == null) {
			return;
		}
		// Each weather effect tracks the camera object and copies its rotation; effects come from
		// CreateWeatherEffects, which ensures a cEffectSource on each.
		WeatherEffects.ForEach(v => 
		{
			cEffectSource source = v.GetComponent<cEffectSource>();
			source.SetTarget( cam.gameObject );
			source.SetSyncRotate(true);
		});
	}
	
	public void PlayWeatherSe() {
		string weatherGroupKey = MakeWeatherGroupKey(GetWeatherIdList());
		cWeatherGroupData weatherGroup = cDataContainerUtl.LoadData<cWeatherGroupData>(weatherGroupKey);
		if (weatherGroup == null) {
			return;
		}
		if (string.IsNullOrEmpty(weatherGroup.SeJson)) {
			return;
		}
		// SeJson is a JSON array of sound ids; each is set to volume 0.6 and then played with true
		// as the second argument.
		int[] seIdArray = JsonMapper.ToObject<int[]>(weatherGroup.SeJson);
		foreach (int seId in seIdArray) {
			SoundController.Instance.SetVolumeSe(seId, 0.6f);
			SoundController.Instance.PlaySe(seId, true);
		}
	}
	
	private	void CreateCurve(int mapId, int situationId) {
		GameObject parent = new GameObject("curve");
		parent.transform.parent = this.transform;
		GameObject tracer = CreateCurvePath();
		tracer.transform.parent = parent.transform;
		CreateCurveCameraObject(tracer);
 		// The curve section lives at y 10000, well above the straight course, and matches the
 		// tracer height in CreateCurvePath.
 		Vector3 pos0 = new Vector3(0.0f, 10000.0f , 0.0f);
		
		string prefab = MakeMapPrefabPath(mapId, situationId, "n", 2);
		// Twelve near pieces at 30° steps and five middle pieces at 72° steps each cover the full
		// 360° ring.
		CreateCurveMap(parent, prefab , pos0 , 12, 30.0f );
		
		prefab = MakeMapPrefabPath(mapId, situationId, "m", 2);
		CreateCurveMap(parent, prefab , pos0 , 5, 72.0f );
	}
	
	private	void	CreateCurveCameraObject(GameObject tracer) {
		// View 1 sits at 20% of the curve distance and looks back to its start; view 3 sits at the
		// end and looks at 80%.
		CreateCurveCameraObject(tracer, 1, 0.2f, 0.0f);
		CreateCurveCameraObject(tracer, 3, 1.0f, 0.8f );
	}

	private	void	CreateCurveCameraObject(GameObject tracer, int index, float viewProgress, float targetProgress) {
		// Uses only the first Curve attribute; with none, no markers are made.
		cCourseAttributeData course = FindAttibuteData(cCourseAttributeData.eCourseAttribute.Curve);
		if ( course == null ) {
			return;
		}
		TracePath tracePath = tracer.GetComponent<TracePath>();
		float distance = course.end - course.start;
		// With a curve from 100 to 150, distance is 50, so view 1 is placed 10 along the path and
		// its target at 0.
		Vector3 cameraPosition = tracePath.GetPositionByLength(distance * viewProgress);
		Vector3 targetPosition = tracePath.GetPositionByLength(distance * targetProgress);
		// Markers are created at the scene root, not under the tracer or this object.
		GameObject camObject = new GameObject("cam_view" + index);
		camObject.transform.position = cameraPosition;
		GameObject targetObject = new GameObject("cam_target" + index);
		targetObject.transform.position = targetPosition;
	}

	public GameObject CreateCurvePath() {
		Vector3 offset = new Vector3(0.0f, 10000.0f , 0.0f);
		GameObject tracer = new GameObject("tracer");
		TracePath tracePath = tracer.AddComponent<TracePath>();
		// Start point is 25.8 from the y axis, so the path is a circle of that radius at height
		// 10000.
		tracer.transform.localPosition = offset + new Vector3(0.0f, 0.0f , 25.8f);
		List<Vector3> path = new List<Vector3>();
		// Each step rotates the tracer 1° about the world up axis through the origin; 360 steps
		// give a full ring, and the last point lands back on the start.
		for(int i = 0 ; i < 360 ; ++i) {
			tracer.transform.RotateAround(Vector3.zero, Vector3.up, 1.0f);
			path.Add(tracer.transform.position);
		}
		tracePath.SetPath( path.ToArray() );
		tracePath.Loop = true;
		tracePath.LookForward = true;
		return tracer;
	}
	
	public GameObject CreateStraightPath() {
		GameObject tracer = new GameObject("tracer");
		TracePath tracePath = tracer.AddComponent<TracePath>();
		tracer.transform.localPosition = Vector3.zero;
		List<Vector3> path = new List<Vector3>();
		path.Add(Vector3.zero);
		// Five points at 0, 1, 2, 3 and 4 goal lengths along z, followed one way only since Loop
		// is false.
		path.Add(new Vector3(0.0f, 0.0f, mMapInfo.GetGoalLength()));
		path.Add(new Vector3(0.0f, 0.0f, mMapInfo.GetGoalLength() * 2));
		path.Add(new Vector3(0.0f, 0.0f, mMapInfo.GetGoalLength() * 3));
		path.Add(new Vector3(0.0f, 0.0f, mMapInfo.GetGoalLength() * 4));
		tracePath.SetPath( path.ToArray() );
		tracePath.Loop = false;
		tracePath.LookForward = true;
		return tracer;
	}
	
	private void CreateCurveMap(GameObject root,string resourcePath , Vector3 ofsPos , int num , float spaceAngle) {
		Object res	= LoadMapResource(resourcePath);
		if(res == null)	return ;
		GameObject mapRoot = new GameObject("map");
		
		for(int i = 0 ; i < num ; ++i) {
			// Each piece is placed at the origin with its own yaw, so the set forms a ring around
			// the local origin.
			GameObject	mapObject		= Instantiate	(res, Vector3.zero, Quaternion.AngleAxis(spaceAngle * i, Vector3.up)) as GameObject;
			mapObject.transform.parent = mapRoot.transform;
		}
		// The ring root is moved before parenting, so ofsPos is a world position.
		mapRoot.transform.position = ofsPos;
		mapRoot.transform.parent = root.transform;
	}
	
	private string MakeMapPrefabRoot(int mapId, int situationId) {
		string root = "Prefabs/BG/";
		// Map id padded to three digits and situation to two, e.g. 1 and 1 give "BG_001_01".
		string dir	= "BG_" + mapId.ToString("000") + "_" + situationId.ToString("00");
		return	root + dir + "/";
	}
	
	public string MakeMapPrefabPath(int mapId, int situationId , string mapTypePrefix)
	{
		// "Prefabs/BG/BG_001_01/bg_001_n_"
		string head = MakeMapPrefabRoot(mapId, situationId);
		// Returns the path up to the trailing underscore; the overload below appends a two-digit
		// index.
		string body = head +  "bg_" + mapId.ToString("000") + "_" + mapTypePrefix + "_";
		return	body;
	}
	public string MakeMapPrefabPath(int mapId, int situationId , string mapTypePrefix , int index)
	{
		   return   MakeMapPrefabPath(mapId, situationId, mapTypePrefix)
			 + index.ToString("00") ;
	}
	
	public void RemoveAll() {
		int	count = this.transform.childCount;

		// Destroy is deferred to the end of the frame, so childCount and GetChild indices stay
		// valid during the loop.
		for (int i = 0; i < count; i++) {
			Transform child = transform.GetChild(i);
			if(child == null )	continue;
			Destroy(child.gameObject);
		}
	}
	
	public void RemoveChild(string strParentName)	{
		Transform	mapRoot	= this.transform.Find(strParentName);
		if(mapRoot == null)	return;

		int	count = mapRoot.childCount;

		// Clears only the children of the named child; the named object itself is kept.
		for (int i = 0; i < count; i++) {
			Transform child = mapRoot.GetChild(i);
			if(child == null )	continue;
			Destroy(child.gameObject);
		}
		
	}
	
	public	void		MoveCource(Vector3 ofsPos) {
		// Shifts the whole course, including every child built by CreateMap.
		transform.position += ofsPos;
	}
	
	
	public	void	SetPosition(Vector3 pos0) {
    	if(m_near != null ) {
	        m_near.SetPlayerPosition(pos0);
    	}
    	if(m_middle != null ) {
	        m_middle.SetPlayerPosition(pos0);
    	}
	}
	
	
    // 必要なBG数を算出
	private int CalcBGNum(string prefabPath,float goalLength,float extBGNum) {
        Object res		= LoadMapResource(prefabPath);
        if(res == null)	return 0 ;

        GameObject prefab = res as GameObject;
        Transform next_c = prefab.transform.Find("Next_c");

		if(next_c == null)	return 0 ;
        if ( next_c.position.z == 0.0f ) {
            return 0 ;
        }

		// The truncating cast applies before doubling: Next_c at z 20 gives (15 + 3) × 2 = 36, and
		// at z 40 gives (7.5 + 3) truncated to 10, then 20. goalLength does not enter this
		// formula.
		int calcNum = (int)(300.0f / next_c.position.z + extBGNum )*2 ;
		return	calcNum ;
	}
	
	public	void	VisibleStartLine(bool visible)
	{
		GameObject startObject = GameObject.Find("StartLine");
		if (startObject == null) {
			return;
		}
		Debug.Log("VisibleStartLine");
		// Only direct children's renderers are toggled; deeper descendants keep their current
		// state.
		for (int i = 0; i < startObject.transform.childCount; i++) {
			Transform trans = startObject.transform.GetChild(i);
			if (trans == null) {
				continue;
			}
			if (trans.gameObject.renderer == null) {
				continue;
			}
			trans.gameObject.renderer.enabled = visible;
		}
		// The start line effect exists only after CreateStartLineEffect has run; otherwise only
		// the renderers change.
		if (startLineEffect != null) {
			cEffectSource source = startLineEffect.GetComponent<cEffectSource>();
			if( source != null) {
				source.Visible(visible);
			}
			Debug.Log("startline effect");
		}
	}
	
	public	void	VisibleGoal(bool visible)
	{
		GameObject goalObject = GameObject.Find("Goal");
		if (goalObject == null) {
			return;
		}
		for (int i = 0; i < goalObject.transform.childCount; i++) {
			Transform trans = goalObject.transform.GetChild(i);
			if (trans == null) {
				continue;
			}
			if (trans.gameObject.renderer == null) {
				continue;
			}
			trans.gameObject.renderer.enabled = visible;
		}
		if (goalEffect != null) {
			cEffectSource source = goalEffect.GetComponent<cEffectSource>();
			if( source != null) {
				source.Visible(visible);
			}
		}
	}

	public bool ExistCurveMap() {
		cCourseAttributeData[] array = mMapInfo.mCourseAttributeList;
		if ( array == null ) {
			return false;
		}
		
		// True when any course attribute is of type Curve; a missing list counts as no curve.
		if( Array.Exists(array, val => val.type.Equals(cCourseAttributeData.eCourseAttribute.Curve)) ) {
			return true;
		}
		return false;
	}
	
	public cCourseAttributeData FindAttibuteData(cCourseAttributeData.eCourseAttribute attribute) {
		cCourseAttributeData[] array = mMapInfo.mCourseAttributeList;
		if ( array == null ) {
			return null;
		}
		// Returns the first matching attribute, or null when none matches.
		return Array.Find(array, val => val.type.Equals(attribute));
	}
	
	public bool InRangeAttribute(cCourseAttributeData.eCourseAttribute attribute, float mileage) { 
		cCourseAttributeData[] array = mMapInfo.mCourseAttributeList;
		if ( array == null ) {
			return false;
		}
		// Both ends are inclusive: a range 100 to 200 matches mileage 100 and 200 alike.
		bool result = array.ToList().Exists(val => 
			(val.type.Equals(attribute) && val.start <= mileage && mileage <= val.end)
			);
		return result;
	}
	
	public void SkillAction(Func<Skill.cSkill, bool> predicate, Action<Skill.cSkill> action) {
	 	// ToList snapshots the filtered skills, so the action may change SkillList without
	 	// breaking enumeration.
	 	SkillList.SkillList.Where(predicate).ToList().ForEach(action);
	}
	
	public void SetActiveImpactMapChecker(bool bActive) {
		cImpactMapChecker imapctMapChecker = this.gameObject.GetComponent<cImpactMapChecker>();
		// Expects a cImpactMapChecker on this object, unlike CreateMap, which checks for it.
		imapctMapChecker.enabled = bActive;		
	}
	
	public void ShowCourse() {
		// Toggles the course parts by child name; the Goal object is not part of this set.
		TransformUtl.SetActiveChild(this.transform, "map_near", true);
		TransformUtl.SetActiveChild(this.transform, "map_middle", true);
		TransformUtl.SetActiveChild(this.transform, "curve", true);
		TransformUtl.SetActiveChild(this.transform, "Sky", true);
		TransformUtl.SetActiveChild(this.transform, "StartLine", true);
	}
	
	public void HideCourse() {
		TransformUtl.SetActiveChild(this.transform, "map_near", false);
		TransformUtl.SetActiveChild(this.transform, "map_middle", false);
		TransformUtl.SetActiveChild(this.transform, "curve", false);
		TransformUtl.SetActiveChild(this.transform, "Sky", false);
		TransformUtl.SetActiveChild(this.transform, "StartLine", false);
	}
}
