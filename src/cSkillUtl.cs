/*
 * Turns skill effect JSON into SkillActualData objects and reads skill master data.
 * DeserializeActualList is the public entry point. DeserializeActualDataList picks a concrete
 * SkillActualData subclass by eSkillActualType; for COMB it recurses into each nested payload and
 * flattens the results into one list. DeserializeActualData does the JSON mapping, stamps the
 * exact type and runs ValidationData. The table helpers fetch an MstSkill by name and level, pull
 * the event point from its EVT entries, turn that point into a star count, and build text lookups
 * through cTextBase.
 */
using System;
using System.Collections.Generic;
using GameSys.Data.IDB;
using EvviNix.Game;
using GameSys.Data.IDB.Impl;
using LitJson;
public class cSkillUtl
{

    #region For Json

    // スキルアクチュアルデータの配列を取得
    private static List<SkillActualData> DeserializeActualDataList(EvviNix.Game.Const.eSkillActualType actualType, string payload)
    {
        // A null or empty payload yields an empty list, never null.
        if (string.IsNullOrEmpty(payload))
        {
            return new List<SkillActualData>();
        }
        List<SkillActualData> datas = new List<SkillActualData>();
        SkillActualData data = null;

        switch (actualType)
        {
            case EvviNix.Game.Const.eSkillActualType.COMB:
                // A COMB payload is a JSON object whose keys are eSkillActualType member names and
                // whose values are JSON strings for that type. For example, a DSH key whose value
                // is an object string yields one SkillActualData_DSH. Enum.Parse throws on a key
                // that is not a member name.
                Dictionary<string, string> rootObj = JsonMapper.ToObject<Dictionary<string, string>>(payload);
                foreach (var kvp in rootObj)
                {
                    var accessaryActualType = (EvviNix.Game.Const.eSkillActualType)Enum.Parse(typeof(EvviNix.Game.Const.eSkillActualType), kvp.Key);
                    var accessaryDatas = DeserializeActualDataList(accessaryActualType, kvp.Value);
                    datas.AddRange(accessaryDatas);
                }
                break;

            case EvviNix.Game.Const.eSkillActualType.DSH:
                data = DeserializeActualData<SkillActualData_DSH>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.COL:
                data = DeserializeActualData<SkillActualData_COL>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.ACL:
                data = DeserializeActualData<SkillActualData_ACL>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.SPD:
                data = DeserializeActualData<SkillActualData_SPD>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.STM:
                data = DeserializeActualData<SkillActualData_STM>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.CRV:
                data = DeserializeActualData<SkillActualData_CRV>(actualType, payload);
                break;

            // Several actual types share one data class; the exact type survives only through the
            // ActualType set in DeserializeActualData.
            case EvviNix.Game.Const.eSkillActualType.STSA:
            case EvviNix.Game.Const.eSkillActualType.STSS:
            case EvviNix.Game.Const.eSkillActualType.STST:
            case EvviNix.Game.Const.eSkillActualType.STSP:
            case EvviNix.Game.Const.eSkillActualType.STSR:
            case EvviNix.Game.Const.eSkillActualType.STSH:
            case EvviNix.Game.Const.eSkillActualType.STSG:
                data = DeserializeActualData<SkillActualData_STS>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.RESR:
            case EvviNix.Game.Const.eSkillActualType.RESS:
            case EvviNix.Game.Const.eSkillActualType.RESD:
            case EvviNix.Game.Const.eSkillActualType.RESW:
            case EvviNix.Game.Const.eSkillActualType.RESH:
                data = DeserializeActualData<SkillActualData_RES>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.SKL:
                data = DeserializeActualData<SkillActualData_SKL>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.SKLA:
            case EvviNix.Game.Const.eSkillActualType.SKLS:
            case EvviNix.Game.Const.eSkillActualType.SKLT:
            case EvviNix.Game.Const.eSkillActualType.SKLP:
            case EvviNix.Game.Const.eSkillActualType.SKLR:
            case EvviNix.Game.Const.eSkillActualType.SKLH:
            case EvviNix.Game.Const.eSkillActualType.SKLG:
                data = DeserializeActualData<SkillActualData_SKL>(actualType, payload);
                break;

            case EvviNix.Game.Const.eSkillActualType.PRT:
                data = DeserializeActualData<SkillActualData_PRT>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.PRTA:
            case EvviNix.Game.Const.eSkillActualType.PRTS:
            case EvviNix.Game.Const.eSkillActualType.PRTT:
            case EvviNix.Game.Const.eSkillActualType.PRTP:
            case EvviNix.Game.Const.eSkillActualType.PRTR:
            case EvviNix.Game.Const.eSkillActualType.PRTH:
            case EvviNix.Game.Const.eSkillActualType.PRTG:
                data = DeserializeActualData<SkillActualData_PRT>(actualType, payload);
                break;

            case EvviNix.Game.Const.eSkillActualType.EXP:
                data = DeserializeActualData<SkillActualData_EXP>(actualType, payload);
                break;

            case EvviNix.Game.Const.eSkillActualType.LOT:
                data = DeserializeActualData<SkillActualData_LOT>(actualType, payload);
                break;
            case EvviNix.Game.Const.eSkillActualType.EVT:
                data = DeserializeActualData<SkillActualData_EVT>(actualType, payload);
                break;
        }
        // Types not listed in the switch, and JSON that maps to null, leave data null and add
        // nothing.
        if (data != null)
        {
            datas.Add(data);
        }
        return datas;
    }

    // スキルアクチュアルデータを取得
    private static SkillActualData DeserializeActualData<T>(EvviNix.Game.Const.eSkillActualType actualType, string payload) where T : SkillActualData
    {
        // LitJson maps the payload's fields onto T's members; the cast lets one method serve every
        // subclass.
        var data = (SkillActualData)JsonMapper.ToObject<T>(payload);
        if (data == null)
        {
            return null;
        }
        // Set after mapping, because the type comes from the caller and not from the payload.
        data.ActualType = actualType;
        data.ValidationData();
        return data;
    }

    // スキルアクチュアルデータ一覧をJSON文字列から取得
    public static List<SkillActualData> DeserializeActualList(EvviNix.Game.Const.eSkillActualType actualType, string payload)
    {
        if (string.IsNullOrEmpty(payload))
        {
            return new List<SkillActualData>();
        }

        return DeserializeActualDataList(actualType, payload);
    }

    #endregion For Json

    #region Skill Table

    // スキルマスターデータを取得
    public static MstSkill GetMstSkill(string strSkl, uint nLevel)
    {
        MstSkillList mstSkl = IDBManager.Instance[eIDBD.m_skill] as MstSkillList;
        // Master entries are keyed as name.level, e.g. skill abc at level 3 is looked up as abc.3.
        MstSkill res = mstSkl[string.Format("{0}.{1}", strSkl, nLevel)];
        if (res == null) return null;
        return res;
    }

    // トリガーイベントポイント取得
    public static int GetTrigEffectPoint(string strSkl, uint nSklLv)
    {
        MstSkill mst = cSkillUtl.GetMstSkill(strSkl, nSklLv);
        if (mst == null) return 0;

        // Returns the pnt of the first EVT entry whose SkillType is Event. A missing skill, or no
        // such entry, gives 0.
        List<SkillActualData> lActual = mst.actualList;
        foreach (var item in lActual)
        {
            var data = item as SkillActualData_EVT;
            if (data == null) continue;

            if (data.SkillType != EvviNix.Game.Const.eSkillType.Event) continue;
            return data.pnt;
        }

            return 0;
    }
    
    // トリガーイベントポイント取得からトリガーイベント星の数を取得する
    public static int GetTrigEffectStar(int nPnt)
    {
        // The star count comes entirely from cSkillStar.GetStar.
        return cSkillStar.GetStar(nPnt);
    }

    // トリガーイベント星の数を取得する
    public static int GetTrigEffectStar(string strSkl, uint nSklLv)
    {
        int nPnt = cSkillUtl.GetTrigEffectPoint(strSkl, nSklLv);
        // Goes through the point lookup, so a missing skill or event entry passes 0 to the star
        // conversion.
        return GetTrigEffectStar(nPnt);
    }

    // トリガーイベント効果の表示名を取得する
    public static string GetTriggerEffectName(string strCtg, uint nPnt)
    {
        // cTextBase.get splits the id at dots, so this reads file trigger_effect_name with key
        // category_point. For example, category abc and point 2 give key abc_2. A missing entry
        // returns an empty string.
        string strWord = "trigger_effect_name." + strCtg + "_" + nPnt;
        return cTextBase.get(strWord);
    }

    // スキルタイプ一覧から対象名を生成
    public static string GetSkillTypeName(MstSkill mst0)
    {
        // A null master gives an empty name; otherwise the name comes from
        // ParameterTypeList.GetTypeName.
        if (mst0 == null) return string.Empty;
        ParameterTypeList tlst = mst0.TypeList;
        return tlst.GetTypeName();
    }
    #endregion
}
