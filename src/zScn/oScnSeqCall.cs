using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Plays the scenario Id inside this step.
    /// </summary>
    [Serializable]
    public class oScnSeqCall : oScnSeq1
    {
        [SerializeField] private int m_id;

        public oScnSeqCall()
        {
        }

        public int Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }
    }
}
