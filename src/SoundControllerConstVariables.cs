/*
 * Enums and serializable group classes used by SoundController and its situation container. Each
 * group pairs one situation with the resource ids that can play for it; SoundController picks one
 * at random or by index. Jingle groups hold ResourceData entries instead of plain ints. eGroup
 * selects the channel for the id-based Play, Stop, SetPitch and SetVolume calls. Unity stores enum
 * fields as their integer values, so reordering members without explicit values changes which
 * situation existing data refers to.
 */
using System;

public partial class SoundController
{
	public enum BGMSituation
	{
		System,
		RoundNormal,
		RoundFinal,
		Viewer,
		Effect,
		
		Title,
		CourseSelect,
		RoundReady,
		RoundReadyFinal,
		Silent,

		Gacha,
		Result_End,
		Result_Continue,
	}
	
	/// <summary>
	/// mSitutation is the key the container matches on; mResourceId lists the ids that can play for
	/// it.
	/// </summary>
	[Serializable]
	public class BGMGroup
	{
		public BGMSituation mSitutation;
		public int[] mResourceId;
	}

	
	public enum JingleSituation
	{
		Win,
		Lose,
		MissionClear,
		LevelUpDoll,
		PowerUpDress,
		
		LoginBonus,
		TenseiDoll,
		Eighting,
		Zero4,
		GachaItem,
		
		Evaluate,	//表彰台
		GachaItem1,
		GachaItem2,
		GachaItem3,
	}
	
	[Serializable]
	public class ResourceData
	{
		/// <summary>
		/// The id passed to the jingle player and stocker.
		/// </summary>
		public int mResourceId;
		public int mMaxVariation;//このサウンドが持ってる亜種の数(いまのところJINGLEでのみ使用している)
	}

	[Serializable]
	public class JingleGroup
	{
		public JingleSituation mSitutation;
		public ResourceData[] mResource;
	}
	
	public enum SfxSituation
	{
		Loading,
		CheerCall,
		BraveCharge,
		Item,
		Start,
		StartDash,
		Goal,
		CountDown3,
		CountDown2,
		CountDown1,
		CountDownGO,
		Decide,
		Cancel,
		Back,
		OpenDialog,
		CloseDialog,
		DressLevelUp,
		DressAddExp,
		GouseiSeikou,
		Gacha_Jem,
		Gacha_CloseDoor,
		Gacha_Decide,
		Gacha_Slide,
		Gacha_SpotLight,
		Gacha_Shake,
		Gacha_Flash,
		ItemDrop,
		ItemOpen,
		Training,
		RaceResult,
		Evaluate,
		SkillEffect,
		Weather,
		Combo,
		LoginBonus,
		StartComic,
		ItemSale,
		Scroll,
	}
	
	[Serializable]
	public class SfxGroup
	{
		public SfxSituation mSitutation;
		public int[] mResourceId;
	}
	
	/// <summary>
	/// Values are explicit so they stay stable as serialized data; the skill entries start at 50,
	/// leaving a gap after Overtake.
	/// </summary>
	public enum VoiceSituation
	{
		Entry = 0,
		Ready = 1,
		Start = 2,
		Run1 = 3,
		Run2 = 4,
		Run3 = 5,
		Goal = 6,
		Win = 7,
		Lose =8,
		OverHeat = 9,
		Skill = 10,
		Continue = 11,
		MissionClear = 12,
		GameStart = 13,
		LoginBonus = 14,
		Menu = 15,
		DressUp = 16,
		Buy = 17,
		Selected = 18,
		Empty = 19,
		Call = 20,
		Eighting = 21,
		Zero4 = 22,
		Overtake = 23,
		
		SkillSpeedUp	= 50, //速度アップ
		SkillTemperature = 51,//体温調整
		SkillSupport = 52,	  //サポーターズ
	}

	[Serializable]
	public class VoiceGroup
	{
		public VoiceSituation mSitutation;
		public int[] mResourceId;
	}

	/// <summary>
	/// There is no member for voice, so voices play only through the PlayVoice methods.
	/// </summary>
	public enum eGroup
	{
		BGM,
		Jingle,
		Se,
	}
}
