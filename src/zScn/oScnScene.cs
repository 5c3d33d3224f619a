/*
 * Serializable record for one scenario line: a character ID, a balloon ID, a text ID, a scenario
 * ID and a NoKey value, each in a private serialized field behind a read/write property. The
 * parameterless constructor leaves all five at zero, and the setters store any int without
 * validation.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// シナリオ1行の情報
    /// </summary>
    [Serializable]
    public class oScnScene
    {
        [SerializeField] private int m_charId;
        [SerializeField] private int m_balloonId;
        [SerializeField] private int m_textId;
        [SerializeField] private int m_scnId;
        [SerializeField] private int m_noKey;

        public oScnScene()
        {
        }

        public int ChrId
        {
            get { return this.m_charId; }
            set { this.m_charId = value; }
        }

        public int BalId
        {
            get { return this.m_balloonId; }
            set { this.m_balloonId = value; }
        }

        public int TxtId
        {
            get { return this.m_textId; }
            set { this.m_textId = value; }
        }

        public int ScnId
        {
            get { return this.m_scnId; }
            set { this.m_scnId = value; }
        }

        public int NoKey
        {
            get { return this.m_noKey; }
            set { this.m_noKey = value; }
        }
    }
}
