/*
 * Scenario step holding a camera motion id and variation number plus a position and Euler rotation
 * as six separate floats. cScenarioMan can set each value through its property by name, and GetPos
 * and GetRot rebuild the vectors.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Places the staging camera and plays the camera motion MotId/VarNum (0: none).
    /// </summary>
    [Serializable]
    public class oScnSeqCamera : oScnSeq1
    {
        [SerializeField] private int m_motId;
        [SerializeField] private int m_varNum;
        /// <summary>
        /// The position and rotation are kept as single floats, so each axis has its own named
        /// property for the json to fill.
        /// </summary>
        [SerializeField] private float m_posX;
        [SerializeField] private float m_posY;
        [SerializeField] private float m_posZ;
        [SerializeField] private float m_rotX;
        [SerializeField] private float m_rotY;
        [SerializeField] private float m_rotZ;

        public oScnSeqCamera()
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
        /// 位置
        /// </summary>
        public Vector3 GetPos()
        {
            // A new Vector3 is built on each call, so setting PosX later does not change a vector
            // returned earlier.
            return new Vector3(this.m_posX, this.m_posY, this.m_posZ);
        }

        /// <summary>
        /// 回転(オイラー角)
        /// </summary>
        public Vector3 GetRot()
        {
            // Degrees around X, Y and Z as stored, with no wrapping here, so 370 stays 370.
            return new Vector3(this.m_rotX, this.m_rotY, this.m_rotZ);
        }
    }
}
