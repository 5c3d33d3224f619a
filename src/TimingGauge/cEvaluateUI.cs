/*
 * Spawns the speed bonus effect for a timing evaluation and maps integer evaluation codes to
 * eEvaluateType. Start and Update are empty; the two useful methods are static.
 */
using UnityEngine;

namespace TimingGauge
{
    public class cEvaluateUI : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }

        public static void CreateEvaluateUI(eEvaluateType type, Vector3 pos)
        {
            Object original = Resources.Load("Prefabs/Gui/Race/UIEffects/SpeedBonus");
            GameObject trail = Object.Instantiate(original) as GameObject;
            // If the center anchor is not found, parent stays null and is passed that way to
            // TransformUtl.Reset.
            GameObject center = GameObject.Find("race(test)/Anchor(Center)");
            Transform parent = null;
            if (center != null)
            {
                parent = center.transform.FindChild("RingGaugeUI");
            }
            TransformUtl.Reset(trail.transform, parent);
            cSpeedBonusUI trails = trail.GetComponent<cSpeedBonusUI>();
            // Position and evaluation type are set after the instance is created and placed.
            trails.SetPos(pos);
            trails.EvaluateType = type;
        }

        public static eEvaluateType GetEvaluateType(int evaluate)
        {
            // Codes 0 to 3 map to Bad through Excellent. Anything else, such as -1 or 4, gives
            // None.
            switch (evaluate)
            {
                case 0: return eEvaluateType.Bad;
                case 1: return eEvaluateType.Good;
                case 2: return eEvaluateType.Great;
                case 3: return eEvaluateType.Excellent;
                default: return eEvaluateType.None;
            }
        }

    }
}
