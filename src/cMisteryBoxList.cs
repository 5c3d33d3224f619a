/*
 * Ordered list of drop boxes that rejects nulls, with counting and filtering by box type and drop
 * type. The parameterless GetBoxList hands out the internal list itself, so changes made by a
 * caller affect this object. The filtered overloads return new lists built by FindAll.
 */
using System;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ミッション完了ボックスの表示管理情報
/// </summary>
public class cMisteryBoxList
{
    // ドロップ報酬一覧
    private List<cMisteryBoxInfo> mMisteryBoxList = new List<cMisteryBoxInfo>();

    public cMisteryBoxList()
    {
    }

    /// <summary>
    /// ドロップ報酬一覧情報を作成する
    /// </summary>
    public void Add(cMisteryBoxInfo info)
    {
        if (info == null) {return;}
        mMisteryBoxList.Add(info);
    }

    /// <summary>
    /// ドロップ報酬一覧情報から種類毎の報酬数を算出
    /// </summary>
    public int CountIf(int boxType, eRoundDropType dropType = eRoundDropType.RoundDrop)
    {
        int num = 0;
        
        foreach (cMisteryBoxInfo box in mMisteryBoxList)
        {
            // boxType is compared as an int: 2 counts Gold boxes, and -1 counts boxes whose rarity
            // maps to None.
            if (((int)(box.GetBoxType())) != boxType) { continue; } // そのドロップレアリティでない
            if (!box.DropType.Equals(dropType)) { continue; } // そのドロップタイプでない
            num++;
        }

        return num;
    }

    /// <summary>
    /// ドロップ報酬リスト情報を取得する
    /// </summary>
    public List<cMisteryBoxInfo> GetBoxList()
    {
        return mMisteryBoxList;
    }

    /// <summary>
    /// 指定したレアリティのドロップ情報を取得する
    /// </summary>
    public List<cMisteryBoxInfo> GetBoxList(cMisteryBoxInfo.BoxType boxType)
    {
        // 卵で抽出
        return mMisteryBoxList.FindAll(delegate(cMisteryBoxInfo box) {
            return box.GetBoxType().Equals(boxType);
        });
    }

    /// <summary>
    /// 指定したドロップタイプの報酬一覧を取得する
    /// </summary>
    public List<cMisteryBoxInfo> GetBoxList(eRoundDropType dropType)
    {
        // ドロップタイプで抽出
        return mMisteryBoxList.FindAll(delegate(cMisteryBoxInfo box) {
            return box.DropType.Equals(dropType);
        });
    }
}
