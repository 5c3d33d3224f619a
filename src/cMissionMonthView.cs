/*
 * Monthly-edition subclass of cMissionInfoView with no members of its own.
 */
using UnityEngine;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;


// 
// 月刊版専用の設定.
// 
public class cMissionMonthView : cMissionInfoView
{
    public cMissionMonthView()
    {
    }
}
