/*
 * Builds a road that keeps recycling a ring of maps made from asset-bundle prefabs. CreateRoad
 * makes the host object and stores the resource names, scale, x offset and map count. Start then
 * loads the prefabs and builds that many maps, each a chain of prefab instances joined at their
 * "Next_c" children, and moves half of the maps behind map 0 so the player starts mid-ring. Each
 * SetPlayerPosition call shifts the whole road by part of the player's travel. Once the player
 * passes the checkpoint ahead of the current map, it moves the rearmost map to the front and
 * advances the current index.
 */
using UnityEngine;


//---------------------------------------------------------
public class cRoadManager : MonoBehaviour {

	private string[] m_resource_name = null;
	private float m_fOffsetXpos = 0f;
	
	private Object[] m_resource = null;
	private GameObject[] m_map = null;
	private int 		m_nCurrMapIdx = 0;
	private int			m_mapCount = 2;
	private float		m_fRoadScale = 1f;
	private Vector3 	m_vecStartPos = Vector3.zero;
	/// <summary>
	/// This is the offset from the current map's position whose z the player must pass before the
	/// rearmost map is moved forward. Initialize sets it from map 0's Next_c.
	/// </summary>
	private Vector3     m_vecNextCheckPoint = Vector3.zero;

	int GetNextIndex( int nCurIdx )
	{
		int nRet = nCurIdx + 1;
		
		if( nRet >= m_mapCount )
			nRet = 0;
		
		return nRet;
	}

	/// <summary>
	/// This wraps backwards around the ring. One addition is enough while nStep is at most
	/// m_mapCount, as in the calls here (1 or m_mapCount / 2).
	/// </summary>
	int GetPrevIndex( int nCurIdx, int nStep )
	{
		int nRet = nCurIdx - nStep;
		if( nRet < 0 )
			nRet += m_mapCount;
		return nRet;
	}

	public void SetPlayerPosition( Vector3 pos0 )
	{
		if( m_map == null )
			return;
		
		if( m_map.Length <= 0 )
			return;
		
		
		Vector3 diffPos = pos0 - m_vecStartPos;
		// With scale 0.25, a player 100 units along z from the start puts the road root at z 75,
		// so the player only advances 25 units along the road.
		Vector3 diffYP =  diffPos * ( 1f - m_fRoadScale );
		Vector3 vecNextPos = new Vector3( this.gameObject.transform.position.x,
		                                 diffYP.y , 
		                                 diffYP.z );
		
		this.gameObject.transform.position = vecNextPos;


		
		int nCurIdx = m_nCurrMapIdx;
		
		GameObject objCurr = m_map[ nCurIdx ];

		Vector3 xchgPos = objCurr.transform.position + m_vecNextCheckPoint;
		
		if( xchgPos.z > pos0.z )
			return;
		
		// With 4 maps and current index 0, nPrevIdx is 2 and objCurr becomes map 1. Map 2, the
		// rearmost, is snapped onto map 1's Next_c, and then the index moves to 1.
		int nPrevIdx = GetPrevIndex( nCurIdx, m_mapCount / 2 );
			
		GameObject objPrev = m_map[ nPrevIdx ];
		objCurr = m_map[ GetPrevIndex( nPrevIdx, 1 ) ];

		Connect( objCurr, objPrev );

		m_nCurrMapIdx = GetNextIndex( nCurIdx );
	}

	GameObject CreateMapN( int nIdx )
	{
		string name = "map" + nIdx;
		GameObject obj = new GameObject( name );
		
		GameObject objPrev = null;

		GameObject objRet = obj;
		
		for( int i = 0; i < m_resource.Length; i++ )
		{
			if( m_resource[i] == null )
				continue;
			
			Object obj0 = Instantiate( m_resource[i], Vector3.zero, Quaternion.identity );
			
			if( obj0 == null )
				continue;
			
			GameObject obj1 = obj0 as GameObject;
			
			Connect( objPrev, obj1 );			
			obj1.transform.parent = obj.transform;
			
			objPrev = obj1;
			
		}
		
		if( objPrev == null )
			return obj;
		
		// The last piece's Next_c is reparented to the map root, so Connect and InverseConnect
		// find it as a direct child marking the map's end.
		Transform linkzero = objPrev.transform.Find("Next_c");
		if( linkzero != null )
		{
			objRet = linkzero.gameObject;
			objRet.transform.parent = obj.transform;
		}

		return obj;
	}


	public static cRoadManager CreateRoad( string name1, string[] aResNames,
	                                      float fScale, float fOfsX, int mapNum)
	{
		GameObject obj = new GameObject(name1);
		cRoadManager com = obj.AddComponent<cRoadManager>();
		com.m_resource_name = aResNames;
		com.m_fRoadScale = fScale;
		com.m_fOffsetXpos = fOfsX;
		com.m_mapCount = mapNum;

		return com;
	}

	
	void Connect(  GameObject map0, GameObject map1 )
	{
		if( map0 == null || map1 == null )
			return;
		
		Transform linkZero = FindTransform( map0, "Next_c" );
		
		if( linkZero == null )
			return;
		
		GameObject objRoot = linkZero.gameObject;
		
		Vector3 pos = objRoot.transform.position;
		Quaternion rot = objRoot.transform.rotation;
		
		
		map1.transform.position = pos;
		map1.transform.rotation = rot;
	}

	public Transform FindTransform( GameObject obj, string name )
	{
		if( obj == null )
			return null;
		
		return obj.transform.Find( name );
	}

	void InverseConnect( int nIdx1, int nIdx2 )
	{
		GameObject map0 = m_map[nIdx1];
		GameObject map1 = m_map[nIdx2];

		
		Transform tfZero0 = FindTransform( map0, "Next_c");
		
		if( tfZero0 == null )
			return;
		
		Transform tfZero1 = map1.transform.Find( "Next_c" );
		
		//pos diff
		Vector3 diffPos = map1.transform.localPosition - tfZero0.localPosition;
		// This places map0 so that its Next_c lands on map1's origin, joining map0 directly behind
		// map1.
		map0.transform.localPosition = diffPos;
		
		Vector3 xchgPos = ( map1.transform.position + tfZero1.position / 2f );
		
		m_vecNextCheckPoint = xchgPos;


	}


	// Use this for initialization
	void Start () 
	{
		Initialize();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnDestroy()
	{
		if( m_resource != null )
		{
			for( int j = 0; j < m_resource.Length; j++ )
				m_resource[j] = null;
			
			m_resource = null;
		}
		if( m_map != null )
		{
			for( int j = 0; j < m_map.Length; j++ )
				m_map[j] = null;
			
			m_map = null;
		}
	}

	void Initialize()
	{
		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();

		int nResNames = m_resource_name.Length;
		
		m_resource = new Object[nResNames];
		
		for( int i = 0; i < nResNames; i++ )
		{
			if( m_resource_name[i] == null )
				continue;
			
			Debug.Log( m_resource_name[i] );

			string[] arrStr = m_resource_name[i].Split( '/' );

			// Only the last two '/' segments are used, so each name needs at least one '/'. For
			// example, "a/roads/straight" loads file "straight" from bundle "roads".
			string bundle = arrStr[arrStr.Length-2];
			string file = arrStr[arrStr.Length-1];
			
			Debug.Log("--- bundle {0} : {1}", bundle, file );

			m_resource[i] = factory.load( bundle, file );
		}

		
		int nLen = m_mapCount;
		
		// With no maps, m_map stays null and SetPlayerPosition does nothing.
		if( nLen <= 0 )
			return;
		
		m_map = new GameObject[nLen];
				
		for( int i = 0; i < nLen; i++ )
		{
			m_map[i] = CreateMapN( i );
			
			m_map[i].transform.parent = this.gameObject.transform;
			
			if( i > 0 )
				Connect( m_map[i-1], m_map[i] ); 	  			
		}
		
		
		Vector3 vecStartPos = new Vector3( m_fOffsetXpos, 0f,  0f );

		this.gameObject.transform.position = vecStartPos;
		
		//inverse connect;
		nLen = m_mapCount / 2;


		int nCurr;
		nCurr = 0;
		// This walks backwards from map 0 m_mapCount / 2 times, hanging each previous map behind
		// the one just placed. With 4 maps, map 3 goes behind map 0 and map 2 behind map 3.
		for( int i = 0; i < nLen; i++ )
		{
			int nPrev = GetPrevIndex( nCurr, 1 );
			
			InverseConnect( nPrev, nCurr );
			
			nCurr = nPrev;
		}
		
		Transform tf = FindTransform( m_map[0], "Next_c" );
		
		if( tf != null )
		{
			float fStep = tf.localPosition.z;			
			// m_mapCount / 2 is integer division. With 4 maps and Next_c at local z 100, the
			// checkpoint is 2 * 100 / 2 = 100, replacing the value InverseConnect stored.
			float ch = m_mapCount / 2 * fStep / 2f;
			m_vecNextCheckPoint = new Vector3( 0, 0, ch );
		}
		
		
		
		m_nCurrMapIdx = 0;
		


	}

}
