/*
 * Holds twelve unsigned stat values, seven status values followed by five resistances, and lets
 * callers fill them from several kinds of record. The values can be copied from another instance,
 * compared, replaced from a part record at a given level, or increased by another instance or a
 * material's bonuses. Fields are written only through constructors and these methods, while the
 * public properties only read them. A source that is missing usually leaves the values as they
 * were instead of failing.
 */
using UnityEngine;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cPartsParam{

	/// <summary>
	/// The seven status values run from m_power through m_gaugespeed and the five resistances from
	/// m_resist_heat through m_resist_wind; the constructors and methods handle them as these two
	/// groups.
	/// </summary>
	private uint m_power;
	public uint power{
		get{return m_power;}
	}

	private uint m_speed;
	public uint speed{
		get{return m_speed;}
	}
	
	private uint m_technique;
	public uint technique{
		get{return m_technique;}
	}

	private uint m_stamina;
	public uint stamina{
		get{return m_stamina;}
	}

	private uint m_mental;
	public uint mental{
		get{return m_mental;}
	}

	private uint m_heat;
	public uint heat{
		get{return m_heat;}
	}

	private uint m_gaugespeed;
	public uint gaugespeed{
		get{return m_gaugespeed;}
	}

	private uint m_resist_heat;
	public uint resistHeat{
		get{return m_resist_heat;}
	}

	private uint m_resist_rain;
	public uint resistRain{
		get{return m_resist_rain;}
	}

	private uint m_resist_snow;
	public uint resistSnow{
		get{return m_resist_snow;}
	}

	private uint m_resist_desert;
	public uint resistDesert{
		get{return m_resist_desert;}
	}

	private uint m_resist_wind;
	public uint resistWind{
		get{return m_resist_wind;}
	}

	/// <summary>
	/// Starts with all twelve values at zero.
	/// </summary>
	public cPartsParam(){
		Clear();
	}

	/// <summary>
	/// Sets five stats and zeroes heat and gauge speed; the resistances keep their default of zero.
	/// </summary>
	public cPartsParam( uint pow, uint spd, uint tec, uint stm, uint men ){
		m_power = pow;
		m_speed = spd;
		m_technique = tec;
		m_stamina = stm;
		m_mental = men;
		m_heat = 0;
		m_gaugespeed = 0;
	}

	/// <summary>
	/// With a null status the constructor returns early and every value stays zero. Otherwise the
	/// seven status values are cast from status members to uint, and the resistances stay zero.
	/// </summary>
	public cPartsParam( cStatusInfo status, cResistInfo resist ){

		if( status == null ){
		    return;
		}

		m_power		= (uint)status.Power;
		m_speed		= (uint)status.Speed;
		m_technique	= (uint)status.Technique;
		m_stamina	= (uint)status.Stamina;
		m_mental	= (uint)status.Mental;
		m_heat		= (uint)status.Heat;
		m_gaugespeed= (uint)status.GaugeSpeed;
    }

	/// <summary>
	/// A null master record logs an error and leaves all values at zero.
	/// </summary>
	public cPartsParam( MstDoll md0 ){

		if( md0 == null ){
		    Debug.LogError( "MstDoll is null!" );
		    return;
		}
		
		m_power		= md0.GetPower();
		m_speed		= md0.GetSpeed();
		m_technique	= md0.GetTechnique();
		m_stamina	= md0.GetStamina();
		m_mental	= md0.GetMental();
		m_heat		= md0.GetHeat();
		m_gaugespeed= md0.GetGaugeSpeed();

		m_resist_heat = md0.GetResistHeat();
		m_resist_rain = md0.GetResistRain();
		m_resist_snow = md0.GetResistSnow();
		m_resist_desert = md0.GetResistDesert();
		m_resist_wind = md0.GetResistWind();
	}

	/// <summary>
	/// Takes the Base variants of the seven status values plus the five resistances; udd0 must not
	/// be null, since its members are read directly.
	/// </summary>
	public cPartsParam( UserDollData udd0 ){
		m_power		= udd0.PowerBase;
		m_speed		= udd0.SpeedBase;
		m_technique	= udd0.TechniqueBase;
		m_stamina	= udd0.StaminaBase;
		m_mental	= udd0.MentalBase;
		m_heat		= udd0.HeatBase;
		m_gaugespeed= udd0.GaugeSpeedBase;

		m_resist_heat		= udd0.ResistHeat;
		m_resist_rain		= udd0.ResistRain;
		m_resist_snow		= udd0.ResistSnow;
		m_resist_desert		= udd0.ResistDesert;
		m_resist_wind		= udd0.ResistWind;

	}
	public cPartsParam (cPartsParam src0 ){
		CopyFrom( src0 );
	}
	
	/// <summary>
	/// Overwrites all twelve values; src0 must not be null.
	/// </summary>
	public void CopyFrom( cPartsParam src0 ){
		m_power = src0.m_power;
		m_speed = src0.m_speed;
		m_technique = src0.m_technique;
		m_stamina = src0.m_stamina;
		m_mental = src0.m_mental;
		m_heat = src0.m_heat;
		m_gaugespeed = src0.m_gaugespeed;
		m_resist_heat = src0.m_resist_heat;
		m_resist_rain = src0.m_resist_rain;
		m_resist_snow = src0.m_resist_snow;
		m_resist_desert = src0.m_resist_desert;
		m_resist_wind = src0.m_resist_wind;

	}

	/// <summary>
	/// Returns true only when all twelve values match. Every comparison runs even after a mismatch,
	/// and src0 must not be null.
	/// </summary>
	public bool Equals( cPartsParam src0 ){
		bool ret = true;
		if( m_power != src0.m_power ){ 
            ret = false; 
        }
		if( m_speed != src0.m_speed ){
            ret = false;
        }
		if( m_technique != src0.m_technique ){ 
            ret = false;
        }
		if( m_stamina != src0.m_stamina ){ 
            ret = false; 
        }
		if( m_mental != src0.m_mental ){ 
            ret = false;
        }
		if( m_heat != src0.m_heat ){ 
            ret = false; 
        }
		if( m_gaugespeed != src0.m_gaugespeed ){
            ret = false;
        }
		if( m_resist_heat != src0.m_resist_heat ){ 
            ret = false; 
        }
		if( m_resist_rain != src0.m_resist_rain ){ 
            ret = false; 
        }
		if( m_resist_snow != src0.m_resist_snow ){ 
            ret = false;
        }
		if( m_resist_desert != src0.m_resist_desert ){ 
            ret = false; 
        }
		if( m_resist_wind != src0.m_resist_wind ){ 
            ret = false; 
        }
		return ret;
	}
	
	private void Clear(){
		m_power = 0;
		m_speed = 0;
		m_technique = 0;
		m_stamina = 0;
		m_mental = 0;
		m_heat = 0;
		m_gaugespeed = 0;
		m_resist_heat = 0;
		m_resist_rain = 0;
		m_resist_snow = 0;
		m_resist_desert = 0;
		m_resist_wind = 0;
	}

	/// <summary>
	/// Replaces all twelve values with those the part record returns for nLevel.
	/// </summary>
	public void BaseParam( MstParts parts0, uint nLevel ){
		m_power		= parts0.GetPower( nLevel );
		m_speed		= parts0.GetSpeed( nLevel );
		m_technique	= parts0.GetTechnique( nLevel );
		m_stamina	= parts0.GetStamina( nLevel );
		m_mental	= parts0.GetMental( nLevel );
		m_heat		= parts0.GetHeat( nLevel );
		m_gaugespeed= parts0.GetGaugeSpeed( nLevel );

		m_resist_heat = parts0.GetResistHeat( nLevel );
		m_resist_rain = parts0.GetResistRain( nLevel );
		m_resist_snow = parts0.GetResistSnow( nLevel );
		m_resist_desert = parts0.GetResistDesert( nLevel );
		m_resist_wind = parts0.GetResistWind( nLevel );
	}

	/// <summary>
	/// A material number of 0 leaves the values unchanged.
	/// </summary>
	public void AddMaterial1( uint nMatNum ){
		if( nMatNum == 0 ){
			return;
		}

		// The material table is keyed by the number as text, so 12 looks up record "12".
		string rec = string.Empty + nMatNum;

		MstMaterialList mtlist = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_material] as MstMaterialList;

		MstMaterial mst = mtlist[rec];

		// An unknown key leaves the values unchanged.
		if( mst == null ){ return; }

		// Only the seven status values gain bonuses; the resistances are untouched.
		m_power			+= mst.powBonus;
		m_speed			+= mst.spdBonus;
		m_technique		+= mst.radBonus;
		m_stamina		+= mst.stmBonus;
		m_mental		+= mst.decBonus;
		m_heat			+= mst.heaBonus;
		m_gaugespeed	+= mst.cutBonus;
	}

	/// <summary>
	/// A null source is ignored. The sums use unchecked uint arithmetic by default, so a total past
	/// uint.MaxValue wraps around.
	/// </summary>
	public void Add( cPartsParam src0 ){
		if( src0 == null ){ return; }
		m_power += src0.m_power;
		m_speed += src0.m_speed;
		m_technique += src0.m_technique;
		m_stamina += src0.m_stamina;
		m_mental += src0.m_mental;
		m_heat += src0.m_heat;
		m_gaugespeed += src0.m_gaugespeed;

		m_resist_heat += src0.m_resist_heat;
		m_resist_rain += src0.m_resist_rain;
		m_resist_snow += src0.m_resist_snow;
		m_resist_desert += src0.m_resist_desert;
		m_resist_wind += src0.m_resist_wind;
	}
}
