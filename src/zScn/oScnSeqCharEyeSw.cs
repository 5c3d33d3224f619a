using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Switches the character's eye (Eye) and head (Neck) tracking on (nonzero) or off (0).
    /// </summary>
    [Serializable]
    public class oScnSeqCharEyeSw : oScnSeqChar1
    {
        [SerializeField] private int m_eye;
        [SerializeField] private int m_neck;

        public oScnSeqCharEyeSw()
        {
        }

        public int Eye
        {
            get { return this.m_eye; }
            set { this.m_eye = value; }
        }

        public int Neck
        {
            get { return this.m_neck; }
            set { this.m_neck = value; }
        }
    }
}
