using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// One step of a scenario: its class C, the time T after play at which it acts and its
    /// duration D. Every step class derives from it; cScenarioMan fills a step's properties from
    /// the scenario json by their names.
    /// </summary>
    [Serializable]
    public class oScnSeq1
    {
        [SerializeField] private eSeqClassType m_class;
        [SerializeField] private float m_time;
        [SerializeField] private float m_duration;

        public oScnSeq1()
        {
        }

        public eSeqClassType C
        {
            get { return this.m_class; }
            set { this.m_class = value; }
        }

        public float T
        {
            get { return this.m_time; }
            set { this.m_time = value; }
        }

        public float D
        {
            get { return this.m_duration; }
            set { this.m_duration = value; }
        }
    }
}
