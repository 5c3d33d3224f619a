/*
 * Turns a doll's vital status into a maximum Vital and scales performance by how much vital
 * remains. Adjust, GetPercent and GetVitalEmotionId all measure the current vital against
 * MaxVital, so SetMaxVital should run first. The remaining percent is then looked up in one of two
 * serialized PartitionLists: one for the performance rate, one for an emotion id.
 */
using UnityEngine;
using System;
using Partition;

namespace Race
{
    [Serializable]
    public class AdjustVitalPerformance
    {
        [SerializeField]
        float mAdjustVital;
        //基礎体力未調整値
        [SerializeField]
        float mBaseVital;
        //体力ステータス＝未調整値
        [SerializeField]
        float mVitalSlope;
        //現在体力値[%]＝体力減退[%]
        [SerializeField]
        PartitionList mRestVitalAdjustPercent;
        [SerializeField]
        PartitionList mVitalEmotionList = new PartitionList();

        public StatusEffect ReduceVitalPerSec;

        public AdjustVitalPerformance() { }

        public Vital MaxVital { get; private set; }

        public void SetMaxVital(int status)
        {
            MaxVital = Calculate(status);
        }

        public void SortPartitions()
        {
            mRestVitalAdjustPercent.SortDesc();

            mVitalEmotionList.SortDesc();
        }

        public Vital Calculate(int status)
        {
            // For example, base 500, slope 2, status 300 and adjust 1.2 give (500 + 600) * 1.2 =
            // 1320, used as both the current and the maximum of the new Vital.
            float val = (mBaseVital + status * mVitalSlope) * mAdjustVital;
            return new Vital(val, val);
        }

        /// <summary>
        /// 体力による性能低下を調整する
        /// </summary>
        /// <param name="currentVital">現在の体力</param>
        /// <param name="type">ステータス効果の種類</param>
        public float Adjust(Vital currentVital, eStatusEffectType type)
        {
            // Reads MaxVital directly, so SetMaxVital must run first. Ceiling rounds up: 45.3 of
            // 100 gives 46, and any vital above zero gives at least 1.
            int persent = Mathf.CeilToInt((currentVital.Val / MaxVital.Val)*100);
            persent = Mathf.Max(0, persent);
            float v = mRestVitalAdjustPercent.Find(persent).Value;
            // The looked-up percentage is pulled toward 100 by the effect status read as a
            // percent: v = 80 with status 50 gives 100 - 20 * 0.5 = 90, status 0 gives 100, and
            // status 100 keeps 80.
            v = 100f - ((100f - v) * ReduceVitalPerSec.GetStatus(type) *0.01f);

            return Mathf.Max(0f, v);
        }

        public int GetVitalEmotionId(Vital current)
        {
            if (current == null) return 0;
            // A missing or zero maximum returns 0 before the division below.
            if (MaxVital == null || MaxVital.Val == 0f)
                return 0;
            int percent = GetPercent(current);
            return mVitalEmotionList.Find(percent).Value;
        }

        public int GetPercent(Vital current)
        {
            if (current == null) return 0;
            if (MaxVital == null || MaxVital.Val == 0f)
                return 0;
            return Mathf.CeilToInt((current.Val / MaxVital.Val) * 100f);
        }
    }
}
