/*
 * Keeps a target position as three Unity-serialized floats, each set on its own through
 * pass-through properties; GetPos packs them into a new Vector3 on each call.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Moves the character to a local position over the step's duration.
    /// </summary>
    [Serializable]
    public class oScnSeqCharMove : oScnSeqChar1
    {
        [SerializeField] private float m_posX;
        [SerializeField] private float m_posY;
        [SerializeField] private float m_posZ;

        public oScnSeqCharMove()
        {
        }

        public float PosX
        {
            get { return this.m_posX; }
            set { this.m_posX = value; }
        }

        public float PosY
        {
            get { return this.m_posY; }
            set { this.m_posY = value; }
        }

        public float PosZ
        {
            get { return this.m_posZ; }
            set { this.m_posZ = value; }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 GetPos()
        {
            // Builds a fresh Vector3 value on each call, so changing the returned vector leaves
            // the step unchanged; a step whose fields were never set gives (0, 0, 0).
            return new Vector3(this.m_posX, this.m_posY, this.m_posZ);
        }
    }
}
