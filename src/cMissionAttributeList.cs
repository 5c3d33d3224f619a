/*
 * Builds the list of bonus attributes that currently apply to one mission, and decides whether a
 * mission is open from its OPEN and CLOSE attribute records. The constructor reads the mission
 * attribute master table from IDBManager once, and every method works on that cached table. Each
 * period check builds a calendar from the adjusted UTC clock, a game turn taken from
 * cUserDataManager and the main doll's turn info, and asks the record's period decision whether
 * that calendar falls inside it. GetAttributeList filters records by mission id and period, drops
 * records that an active record overwrites, and turns the rest into info objects whose bonus comes
 * from a fixed multiplier table.
 */
using System;
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using PeriodDecision;

public class cMissionAttributeList
{
    /// <summary>
    /// Null when the IDB entry is missing or is not a MstMissionAttributeList; both public entry
    /// points return early in that case.
    /// </summary>
    private MstMissionAttributeList mstMissionAttributeList;
    public cMissionAttributeList()
    {
        object obj = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_mission_attribute];
        mstMissionAttributeList = (obj as MstMissionAttributeList);
    }

    /// <summary>
    /// Three passes: keep records for this id whose period holds now, collect the overwriteNo of
    /// each survivor, then remove survivors whose no is in that set. For example, active records no
    /// 5 (overwriteNo 0) and no 7 (overwriteNo 5) leave only 7. Only active records can hide
    /// others, so an expired record 7 does not hide record 5.
    /// </summary>
    public List<cMissionAttributeInfo> GetAttributeList(string id)
    {
        List<cMissionAttributeInfo> list = new List<cMissionAttributeInfo>();
        if (id == null) {
            return list;
        }
        if (mstMissionAttributeList == null) {
            return list;
        }
        // One timestamp is read for the whole loop, so every record is judged against the same
        // instant.
        DateTime adjustUtcNow = nLibAccess.DateTime.AdjustUtcNow;
        List<MstMissionAttribute> list2 = new List<MstMissionAttribute>();
        foreach (MstMissionAttribute current in mstMissionAttributeList) {
            if (!EqualMissionId(current, id)) {
                continue;
            }
            // -1 selects the current game turn rather than a weekday turn.
            if (!IsOpening(current, adjustUtcNow, -1)) {
                continue;
            }
            list2.Add(current);
        }
        List<uint> deleteAttributeNoList = new List<uint>();
        foreach (MstMissionAttribute current2 in list2) {
            // An overwriteNo of 0 means the record replaces nothing.
            if (current2.overwriteNo == 0u) {
                continue;
            }
            deleteAttributeNoList.Add(current2.overwriteNo);
        }
        list2.RemoveAll((MstMissionAttribute val) => (deleteAttributeNoList.Exists((uint v) => v == val.no)));
        foreach (MstMissionAttribute current3 in list2) {
            // MakeAttributeInfo checks the period again with a fresh clock and can return null,
            // which is skipped.
            cMissionAttributeInfo cMissionAttributeInfo = MakeAttributeInfo(current3);
            if (cMissionAttributeInfo == null) {
                continue;
            }
            list.Add(cMissionAttributeInfo);
        }
        return list;
    }

    /// <summary>
    /// The record's actualData parameter picks a multiplier, and the record's period is checked
    /// again against the current turn before an info object is built. A null record or a period
    /// that does not hold gives null.
    /// </summary>
    private cMissionAttributeInfo MakeAttributeInfo(MstMissionAttribute mstAttribute)
    {
        if (mstAttribute == null) {
            return null;
        }
        EvviNix.Game.Const.eMissionAttributeType attributeType = mstAttribute.type;
        int attributeParameter = GetAttributeParameter(mstAttribute);
        float attributePercentParameter = GetAttributePercentParameter(attributeType, attributeParameter);
        PeriodDecisionFactory periodDecisionFactory = new PeriodDecisionFactory();
        PeriodDecisionConjunction decision = periodDecisionFactory.WithMissionAttribute(mstAttribute);
        cDollTurnInfo turnInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo;
        cGameTurnInfo gameNowTurn = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
        if (!decision.IsInside(new PeriodDecision.cCalendarList(nLibAccess.DateTime.AdjustUtcNow, gameNowTurn, turnInfo))) {
            return null;
        }
        return new cMissionAttributeInfo(mstAttribute.type, attributePercentParameter, System.DateTime.Now);
    }

    /// <summary>
    /// Rows are picked by attribute type and columns by the record's parameter. For example, B_EXP
    /// with parameter 1 gives row 0, column 1, which is 2. B_ENG has only column 0, so any
    /// parameter other than 0 gives 0. Types without a row, such as OPEN and CLOSE, leave num at -1
    /// and give 0, as does any parameter outside the row.
    /// </summary>
    private float GetAttributePercentParameter(EvviNix.Game.Const.eMissionAttributeType attributeType, int param)
    {
        float[][] array = new float[][] {
            new float[] {
                1.5f,
                2f,
                3f
            },
            new float[] {
                1.5f,
                2f,
                3f
            },
            new float[] {
                0.5f
            },
            new float[] {
                1.5f,
                2f
            }
        };
        int num = -1;
        EvviNix.Game.Const.eMissionAttributeType eMissionAttributeType = attributeType;
        switch (eMissionAttributeType) {
        case EvviNix.Game.Const.eMissionAttributeType.B_EXP:
            num = 0;
            break;
        case EvviNix.Game.Const.eMissionAttributeType.B_GCN:
            num = 1;
            break;
        case EvviNix.Game.Const.eMissionAttributeType.B_ENG:
            num = 2;
            break;
        case EvviNix.Game.Const.eMissionAttributeType.B_LOT:
            num = 3;
            break;
        }
        if (num < 0 || num >= array.Length) {
            return 0f;
        }
        if (param < 0 || param >= array[num].Length) {
            return 0f;
        }
        return array[num][param];
    }


    /// <summary>
    /// Reads the p value from whichever of the four concrete actualData types the record holds; any
    /// other type, or no data, gives 0. The result is used as a column index in the multiplier
    /// table.
    /// </summary>
    private int GetAttributeParameter(MstMissionAttribute mstAttribute)
    {
        if (mstAttribute == null) {
            return 0;
        }
        MissionAttrActualData actualData = mstAttribute.actualData;
        if (actualData == null) {
            return 0;
        }
        int result = 0;
        if (actualData is MissionAttrActualData_EngReduction) {
            result = ((MissionAttrActualData_EngReduction)actualData).p;
        }
        else {
            if (actualData is MissionAttrActualData_ExpBoost) {
                result = ((MissionAttrActualData_ExpBoost)actualData).p;
            }
            else {
                if (actualData is MissionAttrActualData_GcnBoost) {
                    result = ((MissionAttrActualData_GcnBoost)actualData).p;
                }
                else {
                    if (actualData is MissionAttrActualData_LotBoost) {
                        result = ((MissionAttrActualData_LotBoost)actualData).p;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// A null record, or one without a period decision, counts as open. A negative nextDayOfWeek
    /// uses the current game turn, and any value of zero or more uses the Saturday turn.
    /// </summary>
    public bool IsOpening(MstMissionAttribute mstAttribute, System.DateTime utcNow, int nextDayOfWeek)
    {
        if (mstAttribute == null) {
            return true;
        }
        PeriodDecisionFactory periodDecisionFactory = new PeriodDecisionFactory();
        PeriodDecisionConjunction periodDecisionConjunction = periodDecisionFactory.WithMissionAttribute(mstAttribute);
        if (periodDecisionConjunction == null) {
            return true;
        }
        cDollTurnInfo turnInfo = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.TurnInfo;
        cGameTurnInfo gameTurnInfo = null;
        if (nextDayOfWeek < 0) {
            gameTurnInfo = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
        }
        else {
            gameTurnInfo = new cGameTurnInfo(cUserDataManager.GetManager().GetGameDateTimeInfoDayOfWeekTurn(DayOfWeek.Saturday));
        }
        return periodDecisionConjunction.IsInside(new PeriodDecision.cCalendarList(utcNow, gameTurnInfo, turnInfo));
    }
    /// <summary>
    /// Records are scanned in table order for this id. The first OPEN record whose period holds
    /// returns true, and the first CLOSE record whose period holds returns false, so an active
    /// CLOSE listed before an active OPEN closes the mission. With no such record the result is
    /// false, but a missing table gives true.
    /// </summary>
    public bool IsOpening(string id, System.DateTime now, int nextDayOfWeek)
    {
        if (mstMissionAttributeList == null) {
            return true;
        }
        foreach (MstMissionAttribute current in mstMissionAttributeList) {
            if (!EqualMissionId(current, id)) {
                continue;
            }
            // Logs every record that matches the id, before its type is checked.
            Debug.Log("Attribute no[{0}] type[{1}]", new object[]
            {
                current.no,
                current.type.ToString()
            });
            if (current.type.Equals(EvviNix.Game.Const.eMissionAttributeType.OPEN) && this.IsOpening(current, now, nextDayOfWeek)) {
                return true;
            }
            if (current.type.Equals(EvviNix.Game.Const.eMissionAttributeType.CLOSE) && this.IsOpening(current, now, nextDayOfWeek)) {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// String equality by value, so a null id matches only records whose missionId is also null.
    /// </summary>
    private bool EqualMissionId(MstMissionAttribute attribute, string id)
    {
        return attribute.missionId == id;
    }
}
