using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// イベント情報: the event EvtId plays its Scenes in order, lifts the eye-catch at the scene
    /// index Hides and ends with the choices Selects (none when empty).
    /// </summary>
    [Serializable]
    public class oScnEvent : ScriptableObject
    {
        [SerializeField] private int m_eventId;
        [SerializeField] private oScnScene[] m_scenes;
        [SerializeField] private int m_hides;
        [SerializeField] private oScnOption[] m_selects;

        public int EvtId
        {
            get { return this.m_eventId; }
            set { this.m_eventId = value; }
        }

        public oScnScene[] Scenes
        {
            get { return this.m_scenes; }
            set { this.m_scenes = value; }
        }

        public int Hides
        {
            get { return this.m_hides; }
            set { this.m_hides = value; }
        }

        public oScnOption[] Selects
        {
            get { return this.m_selects; }
            set { this.m_selects = value; }
        }
    }
}
