using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Fades the screen: Type 0 black, 1 white, other the eye-catch; Dir 0 in, other out.
    /// </summary>
    [Serializable]
    public class oScnSeqFade : oScnSeq1
    {
        [SerializeField] private int m_type;
        [SerializeField] private int m_dir;

        public oScnSeqFade()
        {
        }

        public int Type
        {
            get { return this.m_type; }
            set { this.m_type = value; }
        }

        public int Dir
        {
            get { return this.m_dir; }
            set { this.m_dir = value; }
        }
    }
}
