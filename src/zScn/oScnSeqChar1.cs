using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// A step that acts on the character registered under Who (1 left/player, 2 right).
    /// </summary>
    [Serializable]
    public class oScnSeqChar1 : oScnSeq1
    {
        [SerializeField] private int m_who;

        public oScnSeqChar1()
        {
        }

        public int Who
        {
            get { return this.m_who; }
            set { this.m_who = value; }
        }
    }
}
