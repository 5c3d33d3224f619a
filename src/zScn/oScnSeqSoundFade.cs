using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Fades a sound out over the step's duration: Type 0 the bgm, 1 the sound effects, other the
    /// jingle.
    /// </summary>
    [Serializable]
    public class oScnSeqSoundFade : oScnSeq1
    {
        [SerializeField] private int m_type;

        public oScnSeqSoundFade()
        {
        }

        public int Type
        {
            get { return this.m_type; }
            set { this.m_type = value; }
        }
    }
}
