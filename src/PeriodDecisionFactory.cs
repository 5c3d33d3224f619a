/*
 * Builds a PeriodDecisionConjunction from a mission category, mission attribute or training master
 * record, pairing the record's begin and end dates with its PDList filters. A null begin becomes
 * DateTime.MinValue and a null end becomes DateTime.MaxValue, so a missing bound leaves that side
 * open.
 */
using GameSys.Data.IDB.Impl;

public class PeriodDecisionFactory
{
    public PeriodDecisionFactory()
    {
    }

    public PeriodDecisionConjunction WithMissionCategory(MstMissionCategory val)
    {
        var begin = val.scheduledBeginDate == null ? System.DateTime.MinValue : val.scheduledBeginDate.Parse();
        var end = val.scheduledEndDate == null ? System.DateTime.MaxValue : val.scheduledEndDate.Parse();

        // The record's PDList object is passed by reference, so later changes to it also affect
        // the returned conjunction.
        var pd = new PeriodDecisionConjunction(begin, end, val.PDList);
        return pd;
    }

    public PeriodDecisionConjunction WithMissionAttribute(MstMissionAttribute val)
    {
        var begin = val.scheduledBeginDate == null ? System.DateTime.MinValue : val.scheduledBeginDate.Parse();
        var end = val.scheduledEndDate == null ? System.DateTime.MaxValue : val.scheduledEndDate.Parse();

        var pd = new PeriodDecisionConjunction(begin, end, val.PDList);
        return pd;
    }


    #region 訓練パターン処理変更
    public PeriodDecisionConjunction WithTraining(MstTraining val)
    {
        // Training records use openedAt and closedAt in place of the scheduled dates.
        var begin = val.openedAt == null ? System.DateTime.MinValue : val.openedAt.Parse();
        var end = val.closedAt == null ? System.DateTime.MaxValue : val.closedAt.Parse();

        var pd = new PeriodDecisionConjunction(begin, end, val.PDList);
        return pd;
    }

    #endregion
}
