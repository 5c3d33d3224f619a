/*
 * Serializable record for one weather entry: ids, a name, type and icon numbers, an effect name,
 * an eSkillActualType and a ParamEffectJson string. Anyone can read these values, but they can be
 * set only inside the class.
 */
using UnityEngine;
using EvviNix.Game.Const;

public class cWeatherData : ScriptableObject 
{
	/// <summary>
	/// The int fields have explicit 0 defaults, while the strings have none.
	/// </summary>
	[SerializeField] private int id = 0;
	[SerializeField] private int situationId = 0;
	[SerializeField] private string name;
	[SerializeField] private int weatherType = 0;
	[SerializeField] private int icon = 0;
	[SerializeField] private string effectName;
	/// <summary>
	/// No initializer, so it holds the enum's zero value unless serialized.
	/// </summary>
	[SerializeField] private eSkillActualType actualType;
	/// <summary>
	/// Returned as is, with no parsing or validation in this class.
	/// </summary>
	[SerializeField] private string paramEffectJson;

	public int Id
	{
		get
		{
			return this.id;
		}
		private set
		{
			this.id = value;
		}
	}

	public int SituationId
	{
		get
		{
			return this.situationId;
		}
		private set
		{
			this.situationId = value;
		}
	}

	public string Name
	{
		get
		{
			return this.name;
		}
		private set
		{
			this.name = value;
		}
	}

	public int WeatherType
	{
		get
		{
			return this.weatherType;
		}
		private set
		{
			this.weatherType = value;
		}
	}

	public int Icon
	{
		get
		{
			return this.icon;
		}
		private set
		{
			this.icon = value;
		}
	}

	public string EffectName
	{
		get
		{
			return this.effectName;
		}
		private set
		{
			this.effectName = value;
		}
	}

	public eSkillActualType ActualType
	{
		get
		{
			return this.actualType;
		}
		private set
		{
			this.actualType = value;
		}
	}

	public string ParamEffectJson
	{
		get
		{
			return this.paramEffectJson;
		}
		private set
		{
			this.paramEffectJson = value;
		}
	}
}
