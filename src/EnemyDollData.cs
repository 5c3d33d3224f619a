#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyDollData : ScriptableObject
{
	[SerializeField]
	private int mEnemyId;

	[SerializeField]
	private string mCharacterId;

	[SerializeField]
	private string mBody;

	[SerializeField]
	private string mArms;

	[SerializeField]
	private string mLegs;

	[SerializeField]
	private string mHair;

	[SerializeField]
	private string mAcce1;

	[SerializeField]
	private string mAcce2;

	[SerializeField]
	private string[] mTimingPrecisions;

	public int EnemyId
	{
		get { return mEnemyId; }
		private set{ mEnemyId = value; }
	}

	public string CharacterId
	{
		get { return mCharacterId; }
		private set{ mCharacterId = value; }
	}

	public string Body
	{
		get { return mBody; }
		private set{ mBody = value; }
	}

	public string Arms
	{
		get { return mArms; }
		private set{ mArms = value; }
	}

	public string Legs
	{
		get { return mLegs; }
		private set{ mLegs = value; }
	}

	public string Hair
	{
		get { return mHair; }
		private set{ mHair = value; }
	}

	public string Acce1
	{
		get { return mAcce1; }
		private set{ mAcce1 = value; }
	}

	public string Acce2
	{
		get { return mAcce2; }
		private set{ mAcce2 = value; }
	}

	public string[] TimingPrecisions
	{
		get { return mTimingPrecisions; }
		private set{ mTimingPrecisions = value; }
	}

	public List<string> GetPartsIds()
	{
		List<string> partsIds = new List<string>();
		partsIds.Add( Body );
		partsIds.Add( Arms );
		partsIds.Add( Legs );
		partsIds.Add( Hair );
		partsIds.Add( Acce1 );
		partsIds.Add( Acce2 );
		return partsIds;
	}

	public List<cPartsInfo> GetPartsInfoList()
	{
		List<cPartsInfo> partsInfo = new List<cPartsInfo>();
		partsInfo.Add( MakePartsInfo( Body ) );
		partsInfo.Add( MakePartsInfo( Arms ) );
		partsInfo.Add( MakePartsInfo( Legs ) );
		partsInfo.Add( MakePartsInfo( Hair ) );
		partsInfo.Add( MakePartsInfo( Acce1 ) );
		partsInfo.Add( MakePartsInfo( Acce2 ) );
		return partsInfo;
	}

	
	private cPartsInfo MakePartsInfo( string partsId )
	{
		if ( string.IsNullOrEmpty( partsId ) ) return null;
		return new cPartsInfo( partsId );
	}
	
	private int GetPartsModelId( string partsId )
	{
		cPartsData data = cDataContainerUtl.LoadData<cPartsData>( partsId );
		if ( data == null ) return 0;
		return data.ModelId;
	}
}
