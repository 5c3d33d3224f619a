/*
 * Serializable step data holding MotId and VarNum in Unity-serialized private fields, read and
 * written through pass-through properties without checks.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Plays the facial motion MotId/VarNum on the character.
    /// </summary>
    [Serializable]
    public class oScnSeqCharFacial : oScnSeqChar1
    {
        [SerializeField] private int m_motId;
        /// <summary>
        /// Stored independently of m_motId; no pairing between the two values is enforced here.
        /// </summary>
        [SerializeField] private int m_varNum;

        public oScnSeqCharFacial()
        {
        }

        public int MotId
        {
            get { return this.m_motId; }
            set { this.m_motId = value; }
        }

        public int VarNum
        {
            get { return this.m_varNum; }
            set { this.m_varNum = value; }
        }
    }
}
