/*
 * Loads scenario, event and banner data. LoadScenario reads a JSON text asset from an asset
 * bundle, and DecodeJsonScenario turns it into a sequence array. Each sequence object is built by
 * reflection from a class name taken from the enum stored in the element's "C" field.
 * LoadEventData loads a typed asset directly, and LoadEventBannerTable searches a stored table for
 * an event id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using LitJson;


//---------------------------------------------------------
// Scenario.
//---------------------------------------------------------

public static class
cScenarioMan
{
    // ==========================================================================
    public static System.Type GetType(string typeName)
    {
        // Type.GetType resolves a name without assembly qualification only in the calling assembly
        // and the core library, so every loaded assembly is searched next. The first match wins,
        // and null means none has it.
        var type = System.Type.GetType(typeName);
        if (type != null) return type;

        foreach (var a in System.AppDomain.CurrentDomain.GetAssemblies()) {
            type = a.GetType(typeName);
            if (type != null)
                return type;
        }

        return null;
    }

	// ==========================================================================
	private static zScn.oScnSequences
	DecodeJsonScenario( string strJson )
	{
		zScn.oScnSequences scenario = new zScn.oScnSequences();
		zScn.oScnSeq1 Seq = null;
		List<zScn.oScnSeq1> SeqList = new List<zScn.oScnSeq1>();
		//
		// パースを開始する
		//

		// Json デコード
		JsonData j = JsonMapper.ToObject(strJson);

		// ヘッダーの確保
		scenario.Id		= (int)j["Id"];

		// シーケンス配列の準備
		JsonData jsons01 = j["Seqs"];
		int num0 = jsons01.Count;
		for( int index0 = 0; index0 < num0; ++index0 )
		{
			JsonData js = jsons01[index0];
				// The numeric "C" value is cast to the enum, and its member name follows "zScn."
				// to form the class name. A value with no member prints as a number, the lookup
				// fails and the sequence is skipped.
				zScn.eSeqClassType c0 = ( zScn.eSeqClassType )( int )js["C"];
	
			string classname = "zScn."+ c0.ToString();
			System.Type tType = GetType( classname );
	
			if( tType != null )
			{
				Seq = (zScn.oScnSeq1)Activator.CreateInstance( tType );
			}
			else
			{
				Debug.LogError( "null:"+ classname );
				continue;
			}

			// Sequences whose type lookup failed are skipped above, so tType is set here.
			System.Reflection.PropertyInfo[] pi = tType.GetProperties();
			if( pi == null )
			{
				Debug.LogError( "err:" + classname );
			}
			else
			{
				// Each public property is filled from the JSON key of the same name. Any exception
				// while reading or setting one is logged and the loop moves on, leaving that
				// property at its default.
				foreach( PropertyInfo p in pi )
				{
					try
					{
						PropertyInfo pt = tType.GetProperty( p.Name );
	
						if( js[p.Name] == null )
						{
							Debug.LogWarning( "no-property:" + p.Name );
							continue;
						}

						// Only int, string, float and the enum type are copied, and properties of
						// any other type keep their constructed value.
						switch( pt.PropertyType.Name )
						{
						case "Int32"    :
							pt.SetValue( Seq, ( int )js[p.Name], null );
							break;
						case "String"   :
							pt.SetValue( Seq, ( string )js[p.Name], null );
							break;
						case "Single"   :
							// LitJson stores JSON numbers with a fraction as double and whole numbers
							// as int or long, so the value is unboxed by its stored kind before narrowing to float.
							pt.SetValue( Seq, js[p.Name].IsDouble ? ( float )( double )js[p.Name] : js[p.Name].IsLong ? ( float )( long )js[p.Name] : ( float )( int )js[p.Name], null );
							break;
							// enum も int の型でキャストすれば変換できるみたい
						case "eSeqClassType":
							pt.SetValue( Seq, ( zScn.eSeqClassType )( int )js[p.Name], null );
							break;
						default         :
	
							break;
						}
					}
					catch( Exception e )
					{
						Debug.LogError( e.ToString() );
					}
				}
			}
			// Each sequence whose class was found is added to the list.
			SeqList.Add( Seq );
		}
		// Sequences keep the JSON order, minus those whose class could not be found.
		scenario.Seqs= SeqList.ToArray();

		return( scenario );
	}
	// ==========================================================================
	public static zScn.oScnSequences
	LoadScenario( int nScnId )
	{
		Debug.Log( "LoadScenario : " + nScnId );

		// Id 0 means no scenario and returns null without touching any bundle.
		if( nScnId == 0 )
		{
			return( null );
		}
		TextAsset obj01 = null;
		
		string bundleName = cFilename.MakeBundleName_Scenario( nScnId );
		string fileName = cFilename.MakeFilename_Scenario( nScnId ) + ".json";
		
		FactoryAssetFromAssetBundle<TextAsset>
		loader = new FactoryAssetFromAssetBundle<TextAsset>();
		obj01 = loader.load( bundleName, fileName );
		
		string strJson = ( obj01 != null )? obj01.text: string.Empty;
		
		// A missing asset becomes an empty string, so missing, empty and whitespace-only text all
		// log an error and return null.
		if( strJson == null || strJson.Trim() == string.Empty )
		{
			Debug.LogError( "no json-data. scenario-id:" + nScnId );
			return( null );
		}
		
		return( DecodeJsonScenario( strJson ) );
	}
	// ==========================================================================
	public static zScn.oScnEvent
	LoadEventData( int nEvtId )
	{
		Debug.Log( "LoadEventData : " + nEvtId );

		zScn.oScnEvent eventData = null;

		string bundleName = cFilename.MakeBundleName_EventData( nEvtId );
		string fileName = cFilename.MakeFilename_EventData( nEvtId );

		FactoryAssetFromAssetBundle<zScn.oScnEvent>
		loader = new FactoryAssetFromAssetBundle<zScn.oScnEvent>();
		eventData = loader.load( bundleName, fileName );

		return( eventData );
	}
	// ==========================================================================
	public static oEventBannerTable1
	LoadEventBannerTable( int nEvtId )
	{
		oEventBannerTable io = cDataContainerUtl.LoadOriginalData<oEventBannerTable>( "EventBannerTable" );
		if( io == null )
		{
			return( null );
		}
		if( io.Table == null )
		{
			return( null );
		}
		// The first entry whose EventId equals nEvtId is returned, and a missing table or no match
		// gives null.
		for( int c0 = 0; c0 < io.Table.Length; c0++ )
		{
			if( io.Table[c0].EventId == nEvtId )
			{
				return( io.Table[c0] );
			}
		}
		return( null );
	}
}
