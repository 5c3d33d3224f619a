/*
 * Serializable asset holding an id plus EffectJson and SeJson strings; its setters are public, so
 * any code can change these values at runtime.
 */
using UnityEngine;

public class cWeatherGroupData : ScriptableObject
{
	[SerializeField] private string id;
	[SerializeField] private string	effectJson;
	[SerializeField] private string seJson;

	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			this.id = value;
		}
	}

	public string EffectJson
	{
		get
		{
			return effectJson;
		}
		set
		{
			this.effectJson = value;
		}
	}

	public string SeJson
	{
		get
		{
			return seJson;
		}
		set
		{
			this.seJson = value;
		}
	}
}
