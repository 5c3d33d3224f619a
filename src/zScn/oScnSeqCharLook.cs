using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Makes the character look at the character Target (at its bone Bone when given), or at the
    /// staging camera when Target is 0.
    /// </summary>
    [Serializable]
    public class oScnSeqCharLook : oScnSeqChar1
    {
        [SerializeField] private int m_target;
        [SerializeField] private string m_bone;

        public oScnSeqCharLook()
        {
        }

        public int Target
        {
            get { return this.m_target; }
            set { this.m_target = value; }
        }

        public string Bone
        {
            get { return this.m_bone; }
            set { this.m_bone = value; }
        }
    }
}
