using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// シナリオ: a scenario Id and its steps, which all start together and each wait their own T.
    /// </summary>
    [Serializable]
    public class oScnSequences
    {
        [SerializeField] private int m_id;
        [SerializeField] private oScnSeq1[] m_seqs;

        public oScnSequences()
        {
        }

        public int Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public oScnSeq1[] Seqs
        {
            get { return this.m_seqs; }
            set { this.m_seqs = value; }
        }
    }
}
