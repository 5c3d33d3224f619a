/*
 * Holds a current vital amount against a fixed maximum and raises callbacks when a change crosses
 * a threshold. Only Add fires DecreaseStatus, OverHeated and OverHeatCanceled; the constructor and
 * SetVital change the value without callbacks. Decrease routes through Add, so it shares the same
 * checks.
 */
using UnityEngine;
using System;

namespace Race
{
    [Serializable]
    public class Vital
    {
        [SerializeField]
        float val;
        [SerializeField]
        float maxVital;

        #region constructor , operation
        public Vital(float _vital, float _maxVital)
        {
            SetVital(_vital);
            maxVital = _maxVital;
        }
        public float Val
        {
            get { return val; }
        }
        public float MaxVital
        {
            get { return maxVital; }
        }
        public Action DecreaseStatus { get; set; }
        public Action OverHeated { get; set; }
        public Action OverHeatCanceled { get; set; }
        #endregion

        public void SetVital(float _val){
            val = Mathf.Max(0f, _val);
        }

        /// <summary>
        /// 大きさvalをvitalに加算し、スキルによる各ステータス減退処理を行う
        /// </summary>
        /// <param name="_val">正が上昇、負が減少</param>
        public Vital Add(float _val)
        {
            // Both previous values are captured before the change, so the checks below fire only
            // on a crossing, not on every call made while past a threshold.
            bool prevIsOver = Empty();
            float prevVital = val;
            // The value is clamped at zero, so a drain larger than the remaining vital is simply
            // lost.
            float v = Mathf.Max(0f, val + _val);
            val = v;
            // With max 100, going from 35 to 25 crosses 0.3 and fires DecreaseStatus once; a later
            // drop from 25 to 10 does not fire it again.
            if( GetRate(prevVital) > 0.3f && GetRate(Val) <= 0.3f ){
                if(DecreaseStatus != null)DecreaseStatus();
            }
            if( prevIsOver == false && Empty() == true){
                if(OverHeated != null)OverHeated();
            }
            // Any positive Add from zero ends the empty state; for example, 0 + 5 fires
            // OverHeatCanceled.
            if( prevIsOver == true && Empty() == false){
                if(OverHeatCanceled != null)OverHeatCanceled();
            }
            return this;
        }

        /// <summary>
        /// 大きさvalを体力から減少し、スキルによる各ステータス減退処理を行う
        /// </summary>
        /// <param name="_val">正が減少</param>
        public Vital Decrease(float _val)
        {
            Add(-_val);
            return this;
        }

        public bool IsExhausted()
        {
            return val <= 0f;
        }

        public float GetRate()
        {
            return GetRate(Val);
        }

        public float GetRate(float vital)
        {
            // A zero maximum yields rate 0, so the 0.3 crossing in Add can never fire for such a
            // Vital.
            if (maxVital == 0f)
                return 0f;
            float v = vital / maxVital;
            return Mathf.Clamp01(v);
        }

        public bool Empty()
        {
            return val <= 0f;
        }
    }
}
