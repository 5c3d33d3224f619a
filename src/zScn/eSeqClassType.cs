namespace zScn
{
    /// <summary>
    /// シーケンスクラスの種類: each member is the name of a step class of this namespace, and
    /// cScenarioMan creates the step whose json "C" holds the member's value from that name.
    /// </summary>
    public enum eSeqClassType
    {
        oScnSeqEffect,
        oScnSeqDelEff,
        oScnSeqCamera,
        oScnSeqFade,
        oScnSeqQuake,
        oScnSeqBg,
        oScnSeqBgm,
        oScnSeqSe,
        oScnSeqJingle,
        oScnSeqVoice,
        oScnSeqSoundFade,
        oScnSeqCharInit,
        oScnSeqCharRace,
        oScnSeqCharMove,
        oScnSeqCharRot,
        oScnSeqCharMotion,
        oScnSeqCharFacial,
        oScnSeqCharEmotion,
        oScnSeqCharTarget,
        oScnSeqCharEyeSw,
        oScnSeqCharLook,
        oScnSeqCharDisp,
        oScnSeqCall,
        oScnSeqEnd,
    }
}
