/*
 * Holds a serialized list of status adjustment entries and turns an integer status into an
 * adjusted float. A caller looks an entry up by id with FindById, then calls Calculate on the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Race
{
    [System.Serializable]
    public class StatusAdjustmentList
    {
        [SerializeField]
        List<StatusAdjustment> AdjustmentList;

        public StatusAdjustmentList()
        {
        }

        public StatusAdjustment FindById(int id)
        {
            StatusAdjustment adjustment = AdjustmentList.Find(v => v.Id == id);
            // When no entry has the id, a freshly constructed entry is returned instead of null.
            // Its fields are all zero, so its Calculate always yields 0.
            if (adjustment == null)
            {
                return new StatusAdjustment();
            }
            return adjustment;
        }
    }


    [System.Serializable]
    public class StatusAdjustment
    {
        [SerializeField]
        private int        mId;
        [SerializeField]
        private float      mAdjust;
        /// <summary>
        /// ステータスに依らない項
        /// </summary>
        [SerializeField]
        private float      mBaseStatus;
        /// <summary>
        /// ステータスに比例する項
        /// </summary>
        [SerializeField]
        private float      mStatusSlope;

        public StatusAdjustment()
        {
        }

        public int  Id 
        {
            get {
                return mId;
            }
        }

        public float Calculate(int status)
        {
            // Linear in status, then scaled by mAdjust. For example, base 10, slope 0.5, status
            // 100 and adjust 1.2 give (10 + 50) * 1.2 = 72.
            return (mBaseStatus + mStatusSlope * status) * mAdjust;
        }
    }

}
