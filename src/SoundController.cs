/*
 * A singleton component that routes all game audio through four players: background music,
 * jingles, sound effects and character voices. Start runs Init0, which builds the players, loads
 * the bundled extra BGM and SE stockers from Resources and applies the saved option volumes.
 * DownloadResourse must then run to create the bundle-backed BGM, jingle and SE stockers and to
 * load the container that maps situations to resource ids; the situation-based methods return
 * silently while that container is null. Clips are looked up in a stocker first and loaded on a
 * miss, then handed to the matching player. Voice stockers are kept per voice id in m_voices and
 * reference-counted through CreateVoice and DeleteVoice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SoundController : MonoBehaviour
{
    private static SoundController instance;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; this stays null when no
    /// SoundController exists in the loaded scenes.
    /// </summary>
    public static SoundController Instance
    {
    	get 
    	{
    		if(instance == null)
    		{
    			instance = (SoundController) FindObjectOfType(typeof(SoundController));
    		}
    		return instance;
		}
	}

	/// <summary>
	/// Maps BGM, jingle, SFX and voice situations to resource id lists. It is null until
	/// DownloadResourse finishes loading it, and every situation-based method checks it first
	/// except PreloadRaceSe and PreloadVoice(int, VoiceSituation[]).
	/// </summary>
	SoundGroupContainer mGroupContainer = null;

	//--------------------
	// BGM,Jingle data
	private cSoundStocker m_exbgm = null;

	//--------------------
	// SE data
	private cSoundStocker m_exse = null;

	/// <summary>
	/// Created in Init2nd, so PlayBgm, PlayJingle and PlaySe dereference these only after
	/// DownloadResourse has run; for BGM and SE the extra stockers from Init0 are consulted first.
	/// </summary>
	private cSoundStocker m_bgm = null;
	private cSoundStocker m_jingle = null;
	private cSoundStocker m_se = null;

	// data stock
	private Dictionary<int, cSoundStocker> m_voices = null;

	/// <summary>
	/// All four players are created in Init0; Update dereferences the BGM and voice players each
	/// frame.
	/// </summary>
	private cSoundPlayer m_playBgm = null;
	private cSoundPlayer m_playSe = null;
	private cSoundPlayer m_playJingle = null;
	private cSoundPlayer2 m_playVoice = null;
	/// <summary>
	/// Stays -1 until PlayBgm finds a clip, and is updated only after playback is requested, so a
	/// failed lookup leaves the previous id.
	/// </summary>
	private int m_nCurrBgm = -1;

	public int CurrBgm { get { return m_nCurrBgm;} }

	/// <summary>
	/// Read only in Init0 as each player's MaxVoices, so later changes do not reach players that
	/// already exist.
	/// </summary>
	private int maxBGM = 1;
	private int maxJingle = 2;
	public int maxSfx = 5;
	private int maxVoice = 1;

	/// <summary>
	/// Copied into each player's VolumeRate in Init0; the option volumes from LoadOptionVolume are
	/// set separately through SetVolume.
	/// </summary>
	public float volumeBgm = 0.6f;
	public float volumeJingle = 0.6f;
	public float volumeSfx = 0.8f;
	public float volumeVoice = 1.0f;

	/// <summary>
	/// The same rate is given to all four players in Init0.
	/// </summary>
	public float duckingRate = 0.5f;

	public bool Playable = true;

	/// <summary>
	/// Set true in Awake; while true, Update calls DestroyAudioSource(false) on every frame, and
	/// OnApplicationPause turns it off for the duration of a pause.
	/// </summary>
	public bool EnabledAutoDestroy
	{
		get;
		set;
	}

	public bool EnabledDuck
	{
		get;
		set;
	}

	/// <summary>
	/// Loads the SoundGroupContainer asset named "SoundGroupContainer" from the "Data" asset bundle
	/// through the generic bundle factory.
	/// </summary>
	SoundGroupContainer LoadGrp()
	{
		SoundGroupContainer Grp = null;
		FactoryAssetFromAssetBundle<SoundGroupContainer> grp_data = new FactoryAssetFromAssetBundle<SoundGroupContainer>();
		Grp = grp_data.load("Data", "SoundGroupContainer");
		return Grp;
	}

	/// <summary>
	/// Builds the BGM, jingle and SE stockers before loading the situation container, then yields
	/// one frame. Run it as a coroutine after Start; neither parameter is read here.
	/// </summary>
	public	IEnumerator  DownloadResourse( bool isRaceScene=false , bool forceUpdate=false )
	{
		Init2nd();
		mGroupContainer=LoadGrp();
		yield return null;
	}

	void Awake()
	{
		EnabledAutoDestroy = true;
		EnabledDuck = false;
	}

	void Start()
	{
		Init0();
	}

	/// <summary>
	/// Ducking is recomputed every frame from whether the voice player is playing, so BGM ducks
	/// while a voice plays and recovers once it ends, with no explicit call.
	/// </summary>
	void Update()
	{
		bool bDuck = m_playVoice.isPlaying( null );
		m_playBgm.SetDucking( bDuck );

		if( EnabledAutoDestroy )
		{
			DestroyAudioSource();
		}
	}

	void OnDestroy()
	{
		DestroyAudioSource();
	}

	/// <summary>
	/// Each player is null-checked, so this can run from OnDestroy or Update even if Init0 never
	/// created the players.
	/// </summary>
	public void DestroyAudioSource()
	{
		if( m_playBgm != null )
		{
			m_playBgm.DestroyAudioSource( false );
		}
		if( m_playSe != null )
		{
			m_playSe.DestroyAudioSource( false );
		}
		if( m_playJingle != null )
		{
			m_playJingle.DestroyAudioSource( false );
		}
		if( m_playVoice != null )
		{
			m_playVoice.DestroyAudioSource( false );
		}
	}

	public void Play( SoundInfo sound )
	{
		if( sound == null )
			return;
		Play( sound.Group , sound.Id , sound.Loop );
	}

	/// <summary>
	/// An id of 0 or less means no sound and is ignored; voices have no eGroup member and cannot be
	/// reached here.
	/// </summary>
	public void Play( eGroup grp , int id , bool bLoop = true )
	{
		if( id <= 0 )
			return;
		switch( grp )
		{
		case eGroup.BGM		: PlayBgm( id , bLoop )	; break;
		case eGroup.Jingle	: PlayJingle( id , bLoop ); break;
		case eGroup.Se		: PlaySe( id , bLoop )	; break;
		}
	}
	
	public void   Stop( SoundInfo sound )
	{
		if( sound == null )
			return;
		Stop( sound.Group , sound.Id );
	}
	
	/// <summary>
	/// For BGM and jingles the id only passes the guard: the whole channel is stopped. For SE only
	/// that id is stopped.
	/// </summary>
	public void Stop( eGroup grp , int id )
	{
		if( id <= 0 )
			return;
		switch( grp )
		{
		case eGroup.BGM		: StopBGM()		; break;
		case eGroup.Jingle	: StopJingle()	; break;
		case eGroup.Se		: StopSe(id)	; break;
		}
	}
        
	/// <summary>
	/// The pitch from SoundInfo is applied only when ChangeablePitch is set; SetVolume(SoundInfo)
	/// applies the same rule with ChangeableVolume.
	/// </summary>
	public void SetPitch( SoundInfo sound )
	{
		if( sound == null )
			return;
		if( sound.Id <= 0 )
			return;
		if( sound.ChangeablePitch == false )
			return;
		SetPitch( sound.Group , sound.Id , sound.Pitch );
	}
	
	public void SetPitch( eGroup grp , int id , float pitch )
	{
		if( id <= 0 )
			return;
		switch( grp )
		{
		case eGroup.BGM		: m_playBgm.SetPitch( id , pitch )		; break;
		case eGroup.Jingle	: m_playJingle.SetPitch( id , pitch )	; break;
		case eGroup.Se		: m_playSe.SetPitch( id , pitch )		; break;
		}
	}

	public void SetVolume( SoundInfo sound )
	{
		if( sound == null )
			return;
		if( sound.Id <= 0 )
			return;
		if( sound.ChangeableVolume == false )
			return;
		SetVolume( sound.Group , sound.Id , sound.Volume );
	}
	
	public void SetVolume( eGroup grp , int id , float volume )
	{
		if( id <= 0 )
			return;
		switch( grp )
		{
		case eGroup.BGM		: m_playBgm.SetVolume( id , volume )	; break;
		case eGroup.Jingle	: m_playJingle.SetVolume( id , volume )	; break;
		case eGroup.Se		: m_playSe.SetVolume( id , volume )		; break;
		}
	}
	
	//---------------------------------------------------------
	// for chara voice
	public AudioSource PlayVoice( cCharacter chara , VoiceSituation situation  )
	{
		return PlayVoice( chara , situation , -1 );
	}
	/// <summary>
	/// An idx of -1 picks a random line from the situation's list. If the container is missing,
	/// this returns null before a voice id is looked up.
	/// </summary>
	public AudioSource PlayVoice( cCharacter chara , VoiceSituation situation , int idx )
	{
		if( chara == null )
			{
				return null;
			}
		
		if( mGroupContainer == null )
			return null;

		int id = FindVoiceId( situation , idx );
		
		return PlayVoice( chara , id );
    }

    /// <summary>
    /// Returns 0 when the container is missing, the list is empty, or idx is past the end. A
    /// negative idx becomes Random.Range(0, Length), and the integer form excludes the maximum.
    /// With three ids and idx -1 the pick is 0, 1 or 2; idx 5 returns 0.
    /// </summary>
    public int FindVoiceId( VoiceSituation situation , int idx )
    {
		if( mGroupContainer == null ) return 0;
		
		int[] idAry = mGroupContainer.FindVoiceResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 )
			return 0;
		
		if( idx < 0 )
		{
			idx = UnityEngine.Random.Range( 0 , idAry.Length );
		}
		
		if( idAry.Length <= idx )
			return 0;
		
		return idAry[ idx ];
	}


	/// <summary>
	/// The clip comes from the character; PlayVoice(AudioClip) returns null when the voice player
	/// has not been created yet.
	/// </summary>
	public AudioSource PlayVoice( cCharacter chara, int id )
	{
		AudioClip clip0 = chara.GetVoice( id );
		return PlayVoice(clip0);
	}

	
	AudioSource PlayVoice(AudioClip clip0)
	{
		if(m_playVoice==null)
		{
			return null;
		}

		return m_playVoice.Play(clip0);
	}

	/// <summary>
	/// Update makes this same check with a null source to decide ducking.
	/// </summary>
	public bool IsPlayingVoice( AudioSource src0=null )
	{
		return m_playVoice.isPlaying( src0 );
	}

	public bool IsPlayingSe( int nSeId=0 )
	{
		return m_playSe.isPlaying( nSeId );
	}
	
	/// <summary>
	/// Stops every id listed for the situation, not just one variant.
	/// </summary>
	public void StopSFX( SfxSituation situation )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 )
			return;
		
		foreach( int id in idAry )
		{
			m_playSe.Stop( id );
		}
	}

	/// <summary>
	/// The range check runs before a negative idx is replaced by a random index, so -1 passes the
	/// check and then stops one randomly chosen id.
	/// </summary>
	public void StopSFX( SfxSituation situation , int idx )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx < 0 )
		{
			idx = UnityEngine.Random.Range( 0 , idAry.Length );
		}
		
		int id = idAry[ idx ];
		m_playSe.Stop( id );
	}
	
	public void StopSe( int seId )
	{
		m_playSe.Stop( seId );
	}
	
	/// <summary>
	/// An idx of -1 applies the volume to every id for the situation; any other idx below the list
	/// length applies it to that one entry. With two ids, idx 1 sets only the second and idx 2
	/// changes nothing.
	/// </summary>
	public void SetVolumeBGM( BGMSituation situation , float fVolume , int idx = -1)
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindBGMResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx == -1 )
		{
			foreach( int id in idAry )
			{
				m_playBgm.SetVolume( id , fVolume );
			}
		}
		else
		{
			m_playBgm.SetVolume( idAry[ idx ] , fVolume );
		}
	}
	
	public void SetVolumeSFX( SfxSituation situation , float fVolume , int idx = -1 )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx == -1 )
		{
			foreach( int id in idAry )
			{
				m_playSe.SetVolume( id , fVolume );
			}
		}
		else
		{
			m_playSe.SetVolume( idAry[ idx ] , fVolume );
		}
	}
	
	/// <summary>
	/// Jingle lists hold ResourceData entries rather than plain ints, so the id is read from
	/// mResourceId.
	/// </summary>
	public void SetVolumeJingle( JingleSituation situation , float fVolume , int idx = -1 )
	{
		if( mGroupContainer == null ) return;

		ResourceData[] idAry = mGroupContainer.FindJingleResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx == -1 )
		{
			foreach( ResourceData idData in idAry )
			{
				m_playJingle.SetVolume( idData.mResourceId , fVolume );
			}
		}
		else
		{
			m_playJingle.SetVolume( idAry[ idx ].mResourceId , fVolume );
		}
	}
	
	public void SetPitchSFX( SfxSituation situation , float fPitch , int idx = -1 )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx == -1 )
		{
			foreach( int id in idAry )
			{
				m_playSe.SetPitch( id , fPitch );
			}
		}
		else
		{
			m_playSe.SetPitch( idAry[ idx ] , fPitch );
		}
	}
	
	public void SetVolumeSe( int seId , float fVolume )
	{
		m_playSe.SetVolume( seId , fVolume );
	}
	
	public void SetPitchSe( int seId , float fPitch )
	{
		m_playSe.SetPitch( seId , fPitch );
	}
	
	public void SetPitchJingle( JingleSituation situation , float fPitch , int idx = -1 )
	{
		if( mGroupContainer == null ) return;

		ResourceData[] idAry = mGroupContainer.FindJingleResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx == -1 )
		{
			foreach( ResourceData idData in idAry )
			{
				m_playJingle.SetPitch( idData.mResourceId , fPitch );
			}
		}
		else
		{
			m_playJingle.SetPitch( idAry[ idx ].mResourceId , fPitch );
		}
	}

    /// <summary>
    /// While the application is paused, Update's per-frame DestroyAudioSource is switched off;
    /// resuming switches it back on.
    /// </summary>
    void OnApplicationPause( bool bPause )
    {
		Debug.Log( "SoundController - OnApplicationPause:" + bPause );
		Instance.EnabledAutoDestroy = !bPause;
	}

	/// <summary>
	/// Called from Start. Each player takes its volume rate, voice limit and ducking rate from the
	/// public fields; the 1.0 volume set here is replaced by LoadOptionVolume below.
	/// </summary>
	public void Init0()
	{
		//----------------
		// BGM
		m_playBgm = new cSoundPlayer();
		m_playBgm.VolumeRate = volumeBgm;
        m_playBgm.SetVolume(1.0f);
        m_playBgm.Name = "playBgm";
		m_playBgm.MaxVoices = maxBGM;
		// Only the BGM player has SkipSameSw on; the SE and jingle players have it off, and the
		// voice player does not set it.
		m_playBgm.SkipSameSw = true;
		m_playBgm.DuckRate = duckingRate;

		//----------------
		// Se
		m_playSe = new cSoundPlayer();
		m_playSe.VolumeRate = volumeSfx;
        m_playSe.SetVolume(1.0f);
        m_playSe.Name = "playSe";
		m_playSe.MaxVoices = maxSfx;
		m_playSe.SkipSameSw = false;
		m_playSe.DuckRate = duckingRate;

		//----------------
		// Jingle
		m_playJingle = new cSoundPlayer();
		m_playJingle.VolumeRate = volumeJingle;
        m_playJingle.SetVolume(1.0f);
        m_playJingle.Name = "playJingle";
		m_playJingle.MaxVoices = maxJingle;
		m_playJingle.SkipSameSw = false;
		m_playJingle.DuckRate = duckingRate;

		//----------------
		// Voice
		m_playVoice = new cSoundPlayer2();
		m_playVoice.VolumeRate = volumeVoice;
        m_playVoice.SetVolume(1.0f);
        m_playVoice.Name = "playVoice";
		m_playVoice.MaxVoices = maxVoice;
		m_playVoice.DuckRate = duckingRate;

		// load sound setting
		LoadOptionVolume();
		//----------------
		// info for EX BGM/Se

		string strName;
		string strBasePath;
		string strPath;
		oVoiceSamples vs;
		{
			strName = "exsnd_bgm";
			strBasePath = "Prefabs/ExSounds";
			// Gives "Prefabs/ExSounds/exsnd_bgm_data" here and "Prefabs/ExSounds/exsnd_se_data"
			// below, loaded from Resources rather than from an asset bundle.
			strPath = strBasePath + "/" + strName + "_data";
			vs = Resources.Load(strPath,typeof(oVoiceSamples)) as oVoiceSamples;
			m_exbgm = new cSoundStocker( vs , true , false );
		}

		{
			strName = "exsnd_se";
			strBasePath = "Prefabs/ExSounds";
			strPath = strBasePath + "/" + strName + "_data";
			vs = Resources.Load(strPath,typeof(oVoiceSamples)) as oVoiceSamples;
			m_exse = new cSoundStocker( vs , true , false );
		}

		// Created only here, so CreateVoice, GetVoice and the voice preloads dereference it only
		// after Start has run.
		m_voices = new Dictionary<int,cSoundStocker>();
	}

	/// <summary>
	/// Each stocker's bundle name matches its file-info name. Caching is off for BGM and on for SE;
	/// the jingle stocker keeps the setting it was constructed with.
	/// </summary>
	private void Init2nd()
	{
		string strPath;
		oFileInfo info = null;

		strPath = "snd_bgm";
		info = oFileInfo.Load( strPath , 0 );
		m_bgm = new cSoundStocker( info , 0 );
		m_bgm.BundleName = strPath;
		m_bgm.CacheSw = false;

		strPath = "snd_jingle";
		info = oFileInfo.Load( strPath , 0 );
		m_jingle = new cSoundStocker( info , 0 );
		m_jingle.BundleName = strPath;

		strPath = "snd_se";
		info = oFileInfo.Load( strPath , 0 );
		m_se = new cSoundStocker( info , 0 );
		m_se.BundleName = strPath;
		m_se.CacheSw = true;
	}

	//---------------------------
	// VOICE create/delete
	
	public void CreateVoice( int nVoiceId )
	{
		// Voice id 0 is ignored. A voice already in m_voices only gains a reference, so each
		// CreateVoice needs a matching DeleteVoice.
		if( nVoiceId == 0 ) return;
		
		cSoundStocker vc0 = GetVoiceCache( nVoiceId );
		if( vc0 != null ) {
			vc0.RefUp();
		}
		else {
			vc0 = cSoundStocker.CreateVoice( nVoiceId );
			// PadLeft pads to at least three digits but never truncates: 7 gives "voice_007" and
			// 1234 gives "voice_1234".
			vc0.BundleName = "voice_" + (string.Empty + nVoiceId ).PadLeft(3,'0');
			m_voices.Add( nVoiceId , vc0 );
		}
	}
	
	private cSoundStocker GetVoiceCache( int nVoiceId )
	{
		if( m_voices.ContainsKey( nVoiceId ) == false ) {
			return null;
		}
		return m_voices[ nVoiceId ];
	}
	
	/// <summary>
	/// Returns null unless CreateVoice registered the voice; a line not held in the stocker is
	/// loaded on demand.
	/// </summary>
	public AudioClip GetVoice( int nVoiceId , int nLineId )
	{
		AudioClip clip0 = null;
		cSoundStocker vc0 = GetVoiceCache( nVoiceId );
		if( vc0 == null ) {
			return null;
		}
		if( vc0.hasData( nLineId ) ) {
			clip0 = vc0.Get( nLineId );
		}
		else {
			clip0 = vc0.LoadClip( nLineId );
		}
		
		return clip0;
	}
	
	/// <summary>
	/// The stocker's cache is cleared on every call, but the entry leaves m_voices only when
	/// RefDown returns 0 or less. If RefDown returns 1 the voice stays registered; if it returns 0
	/// it is removed, and a missing id does nothing.
	/// </summary>
	public void DeleteVoice( int nVoiceId )
	{
		bool bNoRef = false;
		
		bNoRef = true; // develop only
		
		cSoundStocker vc0 = GetVoiceCache( nVoiceId );
		
		if( vc0 == null )
		{
			bNoRef = false;
		}
		else {
			if( vc0.RefDown() > 0 ){
				bNoRef = false;
			}
			vc0.ClearCache(true);
			if( bNoRef ){
				m_voices.Remove( nVoiceId );
			}
		}
	}

	//---------------------------------------------------------
	// SE preload
	
	private string GetFilename( string strPath )
	{
			string strName;
			string strFilename;

			// Keeps the last '/' segment and cuts it at the first dot: "a/b/TitleCall_info.asset"
			// gives "TitleCall_info", and "x.y.z" gives "x".
			string[] ary = strPath.Split( '/' );
			strName = ary[ ary.Length -1 ];
			string[] strExt = strName.Split('.');
			
			strFilename = strExt[0];
			
			return strFilename;
	}

	/// <summary>
	/// The directory and extension are stripped so that the asset is loaded from the bundle by its
	/// bare name.
	/// </summary>
	private oFileInfo LoadFileInfo( string strBundle , string strFile )
	{
		oFileInfo ret = null;

		string strName = GetFilename( strFile );

		FactoryAssetFromAssetBundle<oFileInfo> grp_data = new FactoryAssetFromAssetBundle<oFileInfo>(); 
		ret = grp_data.load(strBundle,strName);

		return ret;
	}
	
	/// <summary>
	/// Uses the same name stripping as LoadFileInfo, but loads an AudioClip.
	/// </summary>
	private AudioClip LoadSoundFile( string strBundle , string strPath )
	{
		AudioClip clip0 = null;

		string strName = GetFilename( strPath );

		FactoryAssetFromAssetBundle<AudioClip> grp_data = new FactoryAssetFromAssetBundle<AudioClip>(); 
		clip0 = grp_data.load(strBundle,strName);

		return clip0;
	}
	
	private void PreloadSe( int nSeId )
	{
		m_se.LoadClip( nSeId );
	}
	
	/// <summary>
	/// Zero ids are skipped; each other id is loaded into the SE stocker.
	/// </summary>
	public void PreloadSe(int[] aSeIds )
	{
		for( int i = 0; i < aSeIds.Length ; ++i )
		{
			if( aSeIds[ i ] == 0 )
				continue;
			PreloadSe( aSeIds[i] );
		}
	}
	
	/// <summary>
	/// Collects the distinct SE ids of every SFX group whose situation is in the list below, adds
	/// the tap sounds listed by the timing controller on the Resources prefab, and preloads them
	/// all. mGroupContainer is dereferenced without a null check, so DownloadResourse must have
	/// finished first.
	/// </summary>
	public void PreloadRaceSe()
	{
		int j;
		int max;
		List<int> list = new List<int>();
		list.Clear();
		
		SfxSituation[] types = new SfxSituation[]{
			SfxSituation.CheerCall,
			SfxSituation.BraveCharge,
			SfxSituation.Item,
			SfxSituation.Start,
			SfxSituation.StartDash,
			SfxSituation.Goal,
			SfxSituation.CountDown3,
			SfxSituation.CountDown2,
			SfxSituation.CountDown1,
			SfxSituation.CountDownGO,
			SfxSituation.Combo,
		};
		
		foreach( SfxSituation type in types )
		{
			foreach(SfxGroup grp in mGroupContainer.mSfxGroup )
			{
				if( grp.mSitutation != type )
					continue;
				for( max = grp.mResourceId.Length , j = 0 ; j < max; ++j)
				{
					int id = grp.mResourceId[ j ];
					// The Contains check keeps each id once, in first-seen order, even when
					// several groups share an id.
					if( list.Contains( id ) )
						continue;
					list.Add( id );
				}
			}
		}
		
		{
			const string bundleName = "Prefabs/Mission/Timing";
			GameObject obj = Resources.Load( bundleName , typeof(GameObject) ) as GameObject;
			TimingGauge.cTimingController ctrl = obj.GetComponent<TimingGauge.cTimingController>(); 
			var tapSfxList = ctrl.TapSfxList;
			if( tapSfxList != null )
			{
				foreach( var data in tapSfxList )
				{
					int id = data.Id;
					
					if( list.Contains( id ) )
						continue;
					list.Add( id );
				}
			}
			
			list.Add(92);
			
			{
				int[] aSeIds = list.ToArray();
				
				PreloadSe( aSeIds );
			}
		}
	}

	private void PreloadJingle( int nJingleId )
	{
		m_jingle.LoadClip( nJingleId );
	}
	
	/// <summary>
	/// Unlike PreloadSe, zero ids are passed through to the stocker.
	/// </summary>
	public void PreloadJingle(int[] aJingleIds )
	{
		for( int i = 0; i < aJingleIds.Length; ++i )
		{
			PreloadJingle( aJingleIds[ i ] );
		}
	}
	
	/// <summary>
	/// Does nothing for voice 0 or for a voice that CreateVoice has not registered.
	/// </summary>
	private void PreloadVoice( int nVoiceId , int[] nLineIds )
	{
		if( nVoiceId == 0 ) return;
		
		if( m_voices.ContainsKey( nVoiceId ) == false ) {
			return;
		}
		
		int i, l;
		cSoundStocker vc0 = m_voices[ nVoiceId ];
		if( vc0 == null ) {
			return;
		}
		
		for( l = nLineIds.Length , i = 0 ; i < l ; ++i ) {
			vc0.Preload( nLineIds[i] );
		}
	}

	//---------------------------
	// preload voice by situation

	private void CollectVoice( List<int> listVoice , VoiceSituation vs0 )
	{
		// Appends the situation's ids that the list does not already hold, keeping first-seen
		// order: lists [3,5] and [5,8] give [3,5,8].
		int i, l;
		int[] aVoiceIds = null;
		
		aVoiceIds = mGroupContainer.FindVoiceResourceIdList( vs0 );
		
		if( aVoiceIds == null ) {
			return;
		}
		
		for( l = aVoiceIds.Length , i = 0 ; i < l ; ++i ) {
			int temp = aVoiceIds[i];
			if( listVoice.Contains( temp ) ) {
				continue;
			}
			listVoice.Add( temp );
		}
	}
	
	private int[] CollectVoice( VoiceSituation[] vsAry0 )
	{
		int i, l;
		List<int> listVoice = new List<int>();
		listVoice.Clear();
		
		for( l = vsAry0.Length , i = 0 ; i < l ; ++i ) {
			CollectVoice( listVoice , vsAry0[i] );
		}
		return listVoice.ToArray();
	}
	
	/// <summary>
	/// Uses mGroupContainer without a null check, and preloads only when nVoiceId is already
	/// registered.
	/// </summary>
	public void PreloadVoice( int nVoiceId , VoiceSituation[] vsAry0 )
	{
		int[] ary = CollectVoice( vsAry0 );
		PreloadVoice( nVoiceId , ary );
	}
	//---------------------------

	public void PlayBgm( int nBgmId , bool bLoop = true )
	{
		// The extra BGM stocker takes precedence; otherwise the bundle stocker's cached clip is
		// used, or the clip is loaded. When nothing is found, playback and CurrBgm are left as
		// they were.
		AudioClip clip0 = null;

		if( m_exbgm.hasData(nBgmId) )
		{
			clip0 = m_exbgm.Get(nBgmId);
		}
		else
		{
			clip0 = m_bgm.Get(nBgmId);
			if( clip0 == null ) {
				clip0 = m_bgm.LoadClip(nBgmId);
			}
		}
		
		if( clip0 == null )
			return;
		
		m_playBgm.Play( clip0 , nBgmId , bLoop , true );
		m_nCurrBgm = nBgmId;
	}
	
	/// <summary>
	/// Jingles have no extra stocker; a clip missing from the cache is loaded, and the result goes
	/// to the player without a null check.
	/// </summary>
	public void PlayJingle( int nJingleId , bool bLoop = false )
	{
		AudioClip clip0 = null;
		
		if( m_jingle.hasData( nJingleId ) )
		{
			clip0 = m_jingle.Get( nJingleId );
		}
		
		if(clip0==null)
		{
			clip0 = m_jingle.LoadClip( nJingleId );
		}
		m_playJingle.Play( clip0 , nJingleId , bLoop , true ); 
	}
	
	/// <summary>
	/// The extra SE stocker is tried first; the empty branch keeps its clip. The last argument to
	/// Play is false here, while BGM and jingles pass true.
	/// </summary>
	public void PlaySe( int nSeId , bool bLoop = false )
	{
		AudioClip clip0 = null;

		clip0 = m_exse.Get(nSeId);
		
		if( clip0 != null )
		{
		}
		else
		{
			clip0 = m_se.Get(nSeId);
			if( clip0 == null )
			{
				clip0 = m_se.LoadClip(nSeId);
			}
		}
		
		if( clip0 == null )
			return;
		
		m_playSe.Play( clip0 , nSeId , bLoop , false );
	}
	
	/// <summary>
	/// Returns null when the voice was not registered through CreateVoice or the line has no clip.
	/// </summary>
	public AudioSource PlayVoice( int nVoiceId , int nLineId )
	{
		AudioClip clip0 = GetVoice( nVoiceId , nLineId );
		
		if(clip0!=null)
		{
			return PlayVoice( clip0 );
		}
		return null;
	}
	
	/// <summary>
	/// Uses whichever stocker m_voices enumerates first, so it is meant for when exactly one voice
	/// is registered; with none, LINQ First throws InvalidOperationException.
	/// </summary>
	public void PlayVoice( int nLineId )
	{
		cSoundStocker vc0 = m_voices.Values.First();
		AudioClip clip0 = vc0.LoadClip(nLineId);
		
		if(clip0!=null)
		{
			PlayVoice( clip0 );
		}
	}
	
	//---------------------------
	//----- from pack0
	
	private AudioSource PlayFromVoicePack( string strPack , int nVoiceId=0 )
	{
		// The info asset "<pack>_info.asset" is loaded from the voice-pack bundle as
		// "<pack>_info". A nonzero id is looked up in it; 0 picks a random entry, and an empty
		// pick gives an empty name. Returns null when no clip loads.
		string strPath;
		string strBundle;
		string strName;
		oFileInfo info0 = null;
		AudioClip clip0 = null;
		
		strBundle = cFilename.VoicePacks();
		strName = strPack + "_info.asset";
		strPath = strName;
		info0 = LoadFileInfo( strBundle , strPath );
		if( nVoiceId != 0 ) {
			strPath = info0.SearchById(nVoiceId);
		}
		else {
			int rnd = UnityEngine.Random.Range(0, info0.Count);
			oFileInfo1 f0 = info0.Get(rnd);
			strPath = ( f0 == null )? string.Empty : f0.Name;
		}
		
		clip0 = LoadSoundFile( strBundle , strPath );
		if( clip0 == null ) {
			return null;
		}
		
		return PlayVoice(clip0);
	}
	
	/// <summary>
	/// The pack name is the enum member's name, so TitleCall reads "TitleCall_info".
	/// </summary>
	public AudioSource TitleCall( int nVoiceId=0 )
	{
		string strPack = cVoiceData.eDataType.TitleCall.ToString();
		return PlayFromVoicePack(strPack , nVoiceId);
	}
	
	public void CorporateCall( int nVoiceId=0 )
	{
		string strPack = cVoiceData.eDataType.CorporateCall.ToString();
		PlayFromVoicePack(strPack , nVoiceId);
	}
	
	public void SampleVoice( int nVoiceId=0 )
	{
		string strPack = cVoiceData.eDataType.SampleVoice.ToString();
		PlayFromVoicePack(strPack , nVoiceId);
	}

	/// <summary>
	/// Same walk as DestroyAudioSource, but each player gets true instead of false.
	/// </summary>
	public void DeleteResource()
	{
		if( m_playBgm != null )
		{
			m_playBgm.DestroyAudioSource(true);
		}
		if( m_playSe != null )
		{
			m_playSe.DestroyAudioSource(true);
		}
		if( m_playJingle != null )
		{
			m_playJingle.DestroyAudioSource(true);
		}
		if( m_playVoice != null )
		{
			m_playVoice.DestroyAudioSource(true);
		}
	}

	/// <summary>
	/// Clears the players' caches first and then the bundle and voice stockers; the extra BGM and
	/// SE stockers from Init0 are not cleared.
	/// </summary>
	public void ClearCache( bool bForced = false )
	{
		// player
		if( m_playBgm != null )
		{
			m_playBgm.ClearCache(bForced);
		}
		if( m_playSe != null )
		{
			m_playSe.ClearCache(bForced);
		}
		if( m_playJingle != null )
		{
			m_playJingle.ClearCache(bForced);
		}
		if( m_playVoice != null )
		{
			m_playVoice.ClearCache(bForced);
		}

		// stocker
		if( m_bgm != null )
		{
			m_bgm.ClearCache(bForced);
		}
		if( m_se != null )
		{
			m_se.ClearCache(bForced);
		}
		if( m_jingle != null )
		{
			m_jingle.ClearCache(bForced);
		}
		if( m_voices != null )
		{
			foreach( var range in m_voices)
			{
				range.Value.ClearCache(bForced);
			}
		}
	}

	/// <summary>
	/// Keys are copied to an array first, because removing entries while enumerating m_voices.Keys
	/// would throw. Reference counts are ignored and every voice is dropped.
	/// </summary>
	public void DeleteVoice()
	{
		int i, l;
		int[] keys;
		
		m_playVoice.ClearCache( true );
		
		keys = m_voices.Keys.ToArray();
		for( l = keys.Length , i = 0 ; i < l ; ++i ) {
			m_voices[ keys[i] ].ClearCache( true );
			m_voices.Remove( keys[i] );
		}
	}
	
	/// <summary>
	/// Always picks a random entry; there is no index parameter as there is for jingles and SFX.
	/// </summary>
	public void PlayBgm( BGMSituation situation , bool bLoop = true )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindBGMResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 )
			return;
		
		int idx = UnityEngine.Random.Range( 0 , idAry.Length );
		int id = idAry[ idx ];
		
		PlayBgm( id , bLoop );
	}
	
	/// <summary>
	/// A negative idx picks at random after the range check; jingles started here never loop.
	/// </summary>
	public void PlayJingle( JingleSituation situation , int idx = -1 )
	{
		if( mGroupContainer == null ) return;

		ResourceData[] idAry = mGroupContainer.FindJingleResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx < 0 )
		{
			idx = UnityEngine.Random.Range( 0 , idAry.Length );
		}
		
		int id = idAry[ idx ].mResourceId;
		
		PlayJingle( id , false );
	}

	/// <summary>
	/// Delegates with idx -1, so one random variant of the situation plays.
	/// </summary>
	public void PlaySfx( SfxSituation situation , bool bLoop = false )
	{
		PlaySfx( situation , -1 , bLoop );
	}

	public void PlaySfx( SfxSituation situation , int idx , bool bLoop = false )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null || idAry.Length <= 0 || idAry.Length <= idx )
			return;
		
		if( idx < 0 )
		{
			idx = UnityEngine.Random.Range( 0 , idAry.Length );
		}

		int id = idAry[ idx ];

		PlaySe( id , bLoop );
	}
	
	/// <summary>
	/// Stops all four channels, voice included.
	/// </summary>
	public void StopSound()
	{
		Debug.Log( "StopSound" );
		StopBGM();
		StopJingle();
		StopSFX();
		StopVoice();
	}
	
	public void StopBGM()
	{
		m_playBgm.Stop( 0 );
	}
	
	public void StopJingle()
	{
		m_playJingle.Stop( 0 );
	}
	
	public void StopSFX()
	{
		m_playSe.Stop( 0 );
	}
	
	public void StopVoice()
	{
		m_playVoice.Stop( null );
	}
	
	// fadeout
	public void FadeOutSound( )
	{
		// Voice is not faded; only BGM, jingle and SE fade over one second each.
		Debug.Log( "FadeOutSound" );
		FadeOutBGM( 1.0f );
		FadeOutJingle( 1.0f );
		FadeOutSE( 1.0f );
	}
	
	public void FadeOutBGM( float duration=1.0f )
	{
		m_playBgm.FadeOut( duration );
	}
	
	public void FadeOutJingle( float duration=1.0f )
	{
		m_playJingle.FadeOut( duration );
	}
	
	public void FadeOutSE( float duration=1.0f )
	{
		m_playSe.FadeOut( duration );
	}

	public void FadeOutSE( int seId , float duration=1.0f )
	{
		m_playSe.FadeOut( seId , duration );
	}
	
	/// <summary>
	/// Fades every id listed for the situation; a null list does nothing, and an empty one fades
	/// nothing.
	/// </summary>
	public void FadeOutSE( SfxSituation situation , float duration=1.0f )
	{
		if( mGroupContainer == null ) return;

		int[] idAry = mGroupContainer.FindSfxResourceIdList( situation );
		if( idAry == null )
			return;
		foreach( int id in idAry )
		{
			m_playSe.FadeOut( id , duration );
		}
	}
	
	// pause
	public void PauseSound( bool bPause )
	{
		// Pauses or resumes all four channels with the same flag.
		PauseBGM( bPause );
		PauseJingle( bPause );
		PauseSFX( bPause );
		PauseVoice( bPause );
	}
	
	public void PauseBGM( bool bPause )
	{
		m_playBgm.Pause( bPause );
	}
	
	public void PauseJingle( bool bPause )
	{
		m_playJingle.Pause( bPause );
	}
	
	public void PauseSFX( bool bPause )
	{
		m_playSe.Pause( bPause );
	}
	
	public void PauseVoice( bool bPause )
	{
		m_playVoice.Pause( bPause );
	}
	
	// set volume
	public void SetBgmVolume( float fVol )
	{
		m_playBgm.SetVolume( fVol );
	}
	
	public void SetJingleVolume( float fVol )
	{
		m_playJingle.SetVolume( fVol );
	}
	
	public void SetSfxVolume( float fVol )
	{
		m_playSe.SetVolume( fVol );
	}
	
	public void SetVoiceVolume( float fVol )
	{
		m_playVoice.SetVolume( fVol );
	}

	/// <summary>
	/// System data is loaded before the option values are read. The jingle volume uses the BGM
	/// setting, since there is no separate jingle option.
	/// </summary>
	private void LoadOptionVolume()
	{
		SysDataManager.LoadAt<SystemData.CommData>();
		float bgm   = cScrOption.GetSettingValue( cScrOption.eOptionType.BGM );
		float se    = cScrOption.GetSettingValue( cScrOption.eOptionType.SE );
		float voice = cScrOption.GetSettingValue( cScrOption.eOptionType.VOICE );
		SetBgmVolume( bgm );
		SetJingleVolume( bgm );
		SetSfxVolume( se );
		SetVoiceVolume( voice );
	}
}
