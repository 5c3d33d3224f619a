using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Shakes the staging camera by Width for the step's duration.
    /// </summary>
    [Serializable]
    public class oScnSeqQuake : oScnSeq1
    {
        [SerializeField] private int m_width;

        public oScnSeqQuake()
        {
        }

        public int Width
        {
            get { return this.m_width; }
            set { this.m_width = value; }
        }
    }
}
