/*
 * Serializable step data for spawning an effect: a string effect id, the unique id, the target
 * code and bone, the sync and loop switches, a random pause range, and a local offset and euler
 * rotation. Every field is a Unity-serialized private behind a pass-through property with no
 * checks. GetPos and GetRot pack the offset and the rotation into new Vector3 values.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Spawns the effect Id under the unique id Uid at the character Where (0 the staging camera,
    /// below 0 none), at its bone Bone when given; SyncPos/SyncRot follow the target, a nonzero
    /// Loop spawns again after a random pause between RMin and RMax seconds.
    /// </summary>
    [Serializable]
    public class oScnSeqEffect : oScnSeq1
    {
        /// <summary>
        /// A string, unlike the int ids of the sound and jingle steps; it is null when it was never
        /// set, and nothing here checks it.
        /// </summary>
        [SerializeField] private string m_id;
        [SerializeField] private int m_uid;
        [SerializeField] private int m_where;
        [SerializeField] private string m_bone;
        [SerializeField] private int m_syncPos;
        [SerializeField] private int m_syncRot;
        /// <summary>
        /// Stored as an int, not a bool, so the serialized value keeps any number; any nonzero
        /// value counts as on.
        /// </summary>
        [SerializeField] private int m_loop;
        /// <summary>
        /// RMin and RMax are neither ordered nor clamped here, so a step with RMin 2 and RMax 1 is
        /// stored exactly as given.
        /// </summary>
        [SerializeField] private float m_randomMin;
        [SerializeField] private float m_randomMax;
        /// <summary>
        /// Offset fields read only through GetPos; the rotation fields below are read through
        /// GetRot.
        /// </summary>
        [SerializeField] private float m_posX;
        [SerializeField] private float m_posY;
        [SerializeField] private float m_posZ;
        [SerializeField] private float m_rotX;
        [SerializeField] private float m_rotY;
        [SerializeField] private float m_rotZ;

        public oScnSeqEffect()
        {
        }

        public string Id
        {
            get { return this.m_id; }
            set { this.m_id = value; }
        }

        public int Uid
        {
            get { return this.m_uid; }
            set { this.m_uid = value; }
        }

        public int Where
        {
            get { return this.m_where; }
            set { this.m_where = value; }
        }

        public string Bone
        {
            get { return this.m_bone; }
            set { this.m_bone = value; }
        }

        public int SyncPos
        {
            get { return this.m_syncPos; }
            set { this.m_syncPos = value; }
        }

        public int SyncRot
        {
            get { return this.m_syncRot; }
            set { this.m_syncRot = value; }
        }

        public int Loop
        {
            get { return this.m_loop; }
            set { this.m_loop = value; }
        }

        public float RMin
        {
            get { return this.m_randomMin; }
            set { this.m_randomMin = value; }
        }

        public float RMax
        {
            get { return this.m_randomMax; }
            set { this.m_randomMax = value; }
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
            // A new Vector3 from the three offset fields on each call; for example, PosX 0, PosY
            // 1.5 and PosZ 0 give (0, 1.5, 0).
            return new Vector3(this.m_posX, this.m_posY, this.m_posZ);
        }

        /// <summary>
        /// 回転(オイラー角)
        /// </summary>
        public Vector3 GetRot()
        {
            // The three rotation fields as given, with no wrapping into any range; a step whose
            // fields were never set gives (0, 0, 0).
            return new Vector3(this.m_rotX, this.m_rotY, this.m_rotZ);
        }
    }
}
