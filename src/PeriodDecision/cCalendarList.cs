/*
 * Bundles the three time bases, real date-time, game turn and doll turn, each wrapped as a
 * cCalendarBase and looked up by ePeriodDecisionType, so each filter type is tested against its
 * own calendar.
 */
using System.Collections.Generic;

namespace PeriodDecision
{
    public class cCalendarList
    {
        Dictionary<ePeriodDecisionType, cCalendarBase> Dict = new Dictionary<ePeriodDecisionType, cCalendarBase>();

        public cCalendarList(System.DateTime utcTime, cGameTurnInfo gturn, cDollTurnInfo dturn)
        {
            this.Dict[ePeriodDecisionType.DateTime] = new cCalendarDateTime(utcTime);
            this.Dict[ePeriodDecisionType.GameTime] = new cCalendarGameTurn(gturn);
            this.Dict[ePeriodDecisionType.DollTime] = new cCalendarDollTurn(dturn);
        }

        public cCalendarBase this[ePeriodDecisionType type]
        {
            get
            {
                return this.Dict[type];
            }
            // A setter may replace an entry, even with null; cPeriodDecisionList treats a null
            // calendar as passing its filters.
            set
            {
                this.Dict[type] = value;
            }
        }

    }
}
