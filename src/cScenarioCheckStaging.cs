/*
 * Holds inspector-editable staging entries, each bundling arrays of zScn scenario sequence
 * records, with mPlayStaging as an index. On start it only initializes SoundController and runs
 * its resource download as a coroutine on this component.
 */
using UnityEngine;
using System;

public class cScenarioCheckStaging : MonoBehaviour
{
	[Serializable]
    public class cStagingInfo
	{
		/// <summary>
		/// One array per zScn sequence record type, so a single entry can hold any mix of sequence
		/// records.
		/// </summary>
		public zScn.oScnSeqCharInit[] 	seqCharInit;
		public zScn.oScnSeqCharRace[]	seqCharRace;
		public zScn.oScnSeqCharDisp[]	seqCharDisp;
		public zScn.oScnSeqCharMove[]	seqCharMove;
		public zScn.oScnSeqCharRot[]	seqCharRot;
		public zScn.oScnSeqCharMotion[] seqCharMotion;
		public zScn.oScnSeqCamera[]		seqCamera;			
		public zScn.oScnSeqCharLook[]	seqCharLook;
		public zScn.oScnSeqEffect[]		seqEffect;			
		public zScn.oScnSeqDelEff[] 	seqDelEff;
		public zScn.oScnSeqBgm[]		seqBgm;				
		public zScn.oScnSeqSe[]			seqSe;				
		public zScn.oScnSeqJingle[] 	seqJingle;
		public zScn.oScnSeqVoice[]		seqVoice;			
		public zScn.oScnSeqSoundFade[]	seqSoundFade;		
		public zScn.oScnSeqEnd[] 		seqEnd;				
	}

   

    public cStagingInfo[] mStagingInfoList;
    public int mPlayStaging = 0;

    void Start()
    {
		SoundController.Instance.Init0();
		// The coroutine runs on this component, so it is tied to this object's lifetime.
		StartCoroutine( SoundController.Instance.DownloadResourse( false, false ) );
    }


    // Update is called once per frame
    void Update()
    {
    }
}
