/*
 * Defines a serializable record of one carried skill (part, id, level and possession type) with a
 * copying Clone. Also defines SelectInfo, a read-only bundle of arguments for choosing a skill:
 * the skill list, the currently selected key, the callback to run on decision, and a scenario
 * limit.
 */
using LitJson;

namespace Skill
{
    [System.Serializable]
    public class cSkillPart
    {
        public eSkillPart mSkillPart;         // パーツ.
        public string mSkillId;               // スキルID.
        public int mSkillLevel;               // スキルLv.
        public PossessionSkillList.eSkillType mPossessionType;

        public cSkillPart()
        {
        }

        /// <summary>
        /// Copies all four fields into a new instance, so later edits to the copy leave this record
        /// unchanged.
        /// </summary>
        public cSkillPart Clone()
        {
            return new cSkillPart()
            {
                mSkillPart = mSkillPart,
                mSkillId = mSkillId,
                mSkillLevel = mSkillLevel,
                mPossessionType = mPossessionType,
            };
        }
    }

    public class SelectInfo
    {
        public SelectInfo(BringingSkillList list, cSkillKey selectKey, System.Action<cSkillKey, cSkillKey> callback, int scenarioMax = -1)
        {
            SkillList = list;
            SelectSkillKey = selectKey;
            DecideCallback = callback;
            // ScenarioMax is -1 when the caller omits the argument.
            ScenarioMax = scenarioMax;
        }

        public BringingSkillList SkillList { get; private set; }
        public cSkillKey SelectSkillKey { get; private set; }
        public System.Action<cSkillKey, cSkillKey> DecideCallback { get; private set; }
        public int ScenarioMax { get; private set; }
    }
}
