using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Plays the voice Id of the character Who; a nonzero Forced plays it by speaker id without
    /// a character object.
    /// </summary>
    [Serializable]
    public class oScnSeqVoice : oScnSeqChar1
    {
        [SerializeField] private int m_id;
        [SerializeField] private int m_forced;

        public oScnSeqVoice()
        {
        }

        public int Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public int Forced
        {
            get { return this.m_forced; }
            set { this.m_forced = value; }
        }
    }
}
