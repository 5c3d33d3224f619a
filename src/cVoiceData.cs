/*
 * Asset holding one voice's ids; eDataType lets callers fetch one of three of them by kind.
 */
using System.Xml.Serialization;

using System;

using UnityEngine;

[System.Serializable]
public class cVoiceData : ScriptableObject
{
	/// <summary>
	/// Serialized private fields, so the values persist in the asset while the properties expose
	/// them.
	/// </summary>
	[SerializeField] private int voiceId;//ボイスID
	[SerializeField] private int actorTextId;//声優文言ID
	[SerializeField] private int sampleVoice;//ステータスでのボイスファイルID
	[SerializeField] private int titleCall;
	[SerializeField] private int corporateCall;


	public int VoiceId{
		get { return voiceId; }
		set { voiceId = value; }
	}

	public int ActorTextId{
		get { return actorTextId; }
		set { actorTextId = value; }
	}

	public int SampleVoice{
		get { return sampleVoice; }
		set { sampleVoice = value; }
	}

	public int TitleCall{
		get { return titleCall; }
		set { titleCall = value; }
	}
	
	public int CorporateCall{
		get { return corporateCall; }
		set { corporateCall = value; }
	}
	
	//enum
	public enum eDataType
    {
		/// <summary>
		/// Numbering starts at 1. GetValue returns -1 for anything outside the three members,
		/// including 0.
		/// </summary>
		SampleVoice = 1,
        TitleCall,	
        CorporateCall,
	}
		
	public int GetValue(eDataType nType)
	{
		switch (nType) {
		case eDataType.SampleVoice:
			return SampleVoice;
		case eDataType.TitleCall:
			return TitleCall;
		case eDataType.CorporateCall:
			return CorporateCall;
		default:
			return -1;
		}
	}
	
}
