/*
 * Keeps target euler angles as three Unity-serialized floats, each set on its own through
 * pass-through properties; GetRot packs them into a new Vector3 on each call.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Turns the character to local euler angles over the step's duration.
    /// </summary>
    [Serializable]
    public class oScnSeqCharRot : oScnSeqChar1
    {
        [SerializeField] private float m_rotX;
        [SerializeField] private float m_rotY;
        [SerializeField] private float m_rotZ;

        public oScnSeqCharRot()
        {
        }

        public float RotX
        {
            get { return this.m_rotX; }
            set { this.m_rotX = value; }
        }

        public float RotY
        {
            get { return this.m_rotY; }
            set { this.m_rotY = value; }
        }

        public float RotZ
        {
            get { return this.m_rotZ; }
            set { this.m_rotZ = value; }
        }

        /// <summary>
        /// 回転(オイラー角)
        /// </summary>
        public Vector3 GetRot()
        {
            // Returns the raw angles with no wrapping, so 370 stays 370 rather than becoming 10; a
            // step whose fields were never set gives (0, 0, 0).
            return new Vector3(this.m_rotX, this.m_rotY, this.m_rotZ);
        }
    }
}
