/*
 * Draws weather IDs from situation JSON by weighted lottery and turns weather IDs into loaded
 * weather records, weather skills and a situation ID. Records are loaded through
 * cDataContainerUtl.LoadData, so results depend on what that loader holds.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Skill;

public class cWeather {

	/// <summary>
	/// 抽選（天候のIDを返す）
	/// </summary>
	/// <returns>The lots.</returns>
	/// <param name="situationJson">Situation json.</param>
	public List<int> DrawLots( string situationJson )
	{
		if( string.IsNullOrEmpty( situationJson ) ) { return new List<int>(); }

		cSituationData[] situationDatas = JsonMapper.ToObject<cSituationData[]>( situationJson );
		if( situationDatas == null ) { return new List<int>(); }

		// With rates 30 and 70 the total is 100, and the integer draw is 0 to 99.
		int totalRate = situationDatas.Select( v => v.rate ).Sum();
		int randomRate = UnityEngine.Random.Range( 0, totalRate );

		Debug.Log( "Weather.DrawLots TotalRate:{0} RandomRate:{1}",
		            totalRate, randomRate );

		// Running sums select an entry: a draw of 45 passes the first entry (30) and stops at the
		// second (100 > 45).
		int stackRate = 0;
		foreach( var situationData in situationDatas )
		{
			stackRate += situationData.rate;
			if( stackRate > randomRate )
			{
				situationData.id.ToList().ForEach( id => { Debug.Log( id ); } );
				return situationData.id.ToList();
			}
		}

		// Reached when the total rate is 0, because a sum of 0 never exceeds the draw of 0.
		return new List<int>();
	}

	/// <summary>
	/// Situationに関わる全天候リストを返す
	/// </summary>
	/// <returns>The all weather list.</returns>
	/// <param name="situationJson">Situation json.</param>
	public List<cWeatherData> GetAllWeatherList( string situationJson )
	{
		// Unlike DrawLots, the string is parsed with no empty-string check.
		cSituationData[] situationDatas = JsonMapper.ToObject<cSituationData[]>( situationJson );
		if( situationDatas == null ) { return new List<cWeatherData>(); }

		var list = new List<cWeatherData>();
		foreach( var situationData in situationDatas )
		{
			foreach( var id in situationData.id )
			{
				var data = cDataContainerUtl.LoadData<cWeatherData>( id );
				if( data != null )
				{
					list.Add( data );
				}
			}
		}

		// Duplicates are removed as cWeatherData's equality judges them.
		return list.Distinct().ToList();
	}

	public List<cSkill> GetSkillList( List<int> weatherIds )
	{
		Debug.Log( "GetSkillList" );
		var list = new List<cSkill>();
		foreach( var id in weatherIds )
		{
			Debug.Log( "LoadData Id:{0}", id );
			var data = cDataContainerUtl.LoadData<cWeatherData>( id );
			// IDs with no record or no skill are skipped, so the result can be shorter than the
			// input.
			if( data == null ) { continue; }

			Debug.Log( "CreateSkill" );
			var factory = new cSkillFactory();
			var skill = factory.CreateByWeather( data.WeatherType, eActor.none, 100, data.ActualType, data.ParamEffectJson );
			if( skill == null ) { continue; }

			Debug.Log( "AddSkill" );
			list.Add( skill );
		}

		return list;
	}

	public List<cWeatherData> GetWeatherList( List<int> weatherIds )
	{
		var list = new List<cWeatherData>();

		// Each loaded result is added unchecked, so the list matches the IDs in length and order.
		weatherIds.ForEach( id => 
			list.Add( cDataContainerUtl.LoadData<cWeatherData>( id ) )
			);
		
		return list;
	}

	public int GetSituationId( List<cWeatherData> weathers )
	{
		// Returns the first weather with a positive situation ID, or 0 when none has one.
		var data = weathers.Find( v => v.SituationId > 0 );
		if( data == null ) { return 0; }
		return data.SituationId;
	}
}
