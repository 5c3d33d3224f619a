using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Shows the background Id of the kind Type (cBg.Type); SubId is the time of day of an event
    /// background.
    /// </summary>
    [Serializable]
    public class oScnSeqBg : oScnSeq1
    {
        [SerializeField] private int m_type;
        [SerializeField] private int m_id;
        [SerializeField] private int m_subId;

        public oScnSeqBg()
        {
        }

        public int Type
        {
            get { return this.m_type; }
            set { this.m_type = value; }
        }

        public int Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public int SubId
        {
            get { return this.m_subId; }
            set { this.m_subId = value; }
        }
    }
}
