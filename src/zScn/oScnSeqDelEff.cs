using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Deletes the effect spawned under the unique id Uid.
    /// </summary>
    [Serializable]
    public class oScnSeqDelEff : oScnSeq1
    {
        [SerializeField] private int m_uid;

        public oScnSeqDelEff()
        {
        }

        public int Uid
        {
            get { return this.m_uid; }
            set { this.m_uid = value; }
        }
    }
}
