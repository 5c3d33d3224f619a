using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Shows (nonzero Disp) or hides (0) the character.
    /// </summary>
    [Serializable]
    public class oScnSeqCharDisp : oScnSeqChar1
    {
        [SerializeField] private int m_disp;

        public oScnSeqCharDisp()
        {
        }

        public int Disp
        {
            get { return this.m_disp; }
            set { this.m_disp = value; }
        }
    }
}
