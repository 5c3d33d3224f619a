/*
 * Serializable choice entry holding a text ID and an event ID in private serialized fields, with
 * TxtId and EvtId properties that read and write them unchecked.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// 選択肢情報
    /// </summary>
    [Serializable]
    public class oScnOption
    {
        [SerializeField] private int m_textId;
        [SerializeField] private int m_eventId;

        public oScnOption()
        {
        }

        public int TxtId
        {
            get { return this.m_textId; }
            set { this.m_textId = value; }
        }

        public int EvtId
        {
            get { return this.m_eventId; }
            set { this.m_eventId = value; }
        }
    }
}
