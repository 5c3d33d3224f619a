using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Plays the bgm Id, looped when Loop is nonzero.
    /// </summary>
    [Serializable]
    public class oScnSeqBgm : oScnSeq1
    {
        [SerializeField] private int m_id;
        [SerializeField] private int m_loop;

        public oScnSeqBgm()
        {
        }

        public int Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public int Loop
        {
            get { return this.m_loop; }
            set { this.m_loop = value; }
        }
    }
}
