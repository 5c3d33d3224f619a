using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Plays the motion MotId/VarNum; a nonzero Wait waits for the end of the character's move,
    /// a nonzero NoF plays it without its facial motion.
    /// </summary>
    [Serializable]
    public class oScnSeqCharMotion : oScnSeqChar1
    {
        [SerializeField] private int m_motId;
        [SerializeField] private int m_varNum;
        [SerializeField] private int m_wait;
        [SerializeField] private int m_noFacial;

        public oScnSeqCharMotion()
        {
        }

        public int MotId
        {
            get { return this.m_motId; }
            set { this.m_motId = value; }
        }

        public int VarNum
        {
            get { return this.m_varNum; }
            set { this.m_varNum = value; }
        }

        public int Wait
        {
            get { return this.m_wait; }
            set { this.m_wait = value; }
        }

        public int NoF
        {
            get { return this.m_noFacial; }
            set { this.m_noFacial = value; }
        }
    }
}
