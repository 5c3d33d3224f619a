/*
 * Turns Unity scene objects (transform trees, meshes, skinned renderers, animation curves, audio
 * sources, bounds) and game records (parts, skills, dolls, gacha results, missions, stamp sheets)
 * into indented text lines for debugging. Every finished line goes through Log(string). Log(int,
 * string) adds four spaces per indent level through MakeIndent. The many Dump overloads are chosen
 * by argument type and call one another for nested objects, usually one level deeper. Several of
 * them cast to a base type first so the inherited fields print before the derived ones. The static
 * helpers open an instance with Create, dump into it and then call Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using zScn;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cDbgLog {
    public cDbgLog() {
    }

    /// <summary>
    /// Every other method in the class hands its finished line to this overload, so this is the one
    /// place where output leaves the class.
    /// </summary>
    public void Log(string str1) {
    }

    //----

    public void DumpTree(Transform trs0, int nIndent) {
        // Each level of depth adds four spaces. A child at depth 2, for example, gets 8 spaces
        // before its "+- name" line.
        string strIndent = string.Empty.PadLeft(nIndent*4);
        Log(strIndent + "+- " + trs0.name);
        // Enumerating a Transform yields its direct children, so the recursion is depth-first: a
        // child's whole subtree prints before its next sibling.
        foreach (Transform t in trs0) {
            DumpTree(t, nIndent+1);
        }
    }

    //----

    private int GetColumns(int nValue) {
        // Counts the characters of the number's decimal text. For example, 250 gives 3 and -7
        // gives 2, because the minus sign is counted.
        return (string.Empty + nValue).Length;
    }

    /// <summary>
    /// Prints pData as a table with disp_w values per row. Each value is right-aligned to nClms
    /// characters. Each row is labelled with the index of its first value. A dashed rule goes above
    /// and below the rows. disp_w must be positive: zero makes the row-count division throw.
    /// </summary>
    public void Dump(int[] pData, int disp_w, int radix, int nClms, int nIndent) {
        int i, j, idx;
        string strIndent, strLeft, str2, str3, str4;
        string[] pm = new string[disp_w];

        int nLen  = pData.Length;
        int nClm1 = GetColumns(nLen);
        // Rounds up so a partly filled last row still gets printed. For example, 10 values at 4
        // per row give (10+3)/4 = 3 rows, and an empty array gives 0 rows, so only the header and
        // rules appear.
        int nZeilen = (nLen + (disp_w-1)) / disp_w;
        // Unlike the other dumps, this indent is nIndent raw spaces, not four spaces per level.
        strIndent = string.Empty.PadLeft(nIndent);
        // The blank label has the same width as the row labels, so the "+n" headers sit above the
        // value columns.
        strLeft = string.Empty.PadLeft(nClm1) + " : ";
        for (i = 0; i < disp_w; i++) {
            pm[i] = ("+" + i).PadLeft(nClms);
        }
        str2 = strLeft + string.Join(", ", pm);
        Log(strIndent + str2);
        // The rule is built from the header's length, so it spans exactly the width of the header
        // line.
        str3 = string.Empty.PadLeft(str2.Length, '-');
        Log(strIndent + str3);
        idx = 0;
        for (j = 0; j < nZeilen; j++) {
            // The label is the running index of the row's first value, padded to the digit count
            // of the array length. For example, with 10 values the labels are " 0", " 4" and " 8".
            strLeft = (string.Empty + idx).PadLeft(nClm1) + " : ";

            for (i = 0; i < disp_w; i++) {
                pm[i] = (string.Empty + pData[idx]).PadLeft(nClms);
                idx++;
                // break skips the loop's own increment, so i is bumped here to count the value
                // just written. For 10 values at 4 per row, the last row writes indices 8 and 9,
                // leaves with i = 2, and joins two cells.
                if (idx >= nLen) { i++; break; }
            }

            // Only the first i cells are joined. This leaves out the stale entries from the
            // previous row that are still in pm after a short last row.
            str4 = strLeft + string.Join(", ", pm, 0, i);
            Log(strIndent + str4);
        }
        Log(strIndent + str3);
    }

    //----

    private string GetMeshTopology(MeshTopology nTopo) {
        // Maps the five MeshTopology values to their names. Any other value yields "error" rather
        // than throwing.
        string strTopo = string.Empty;
        switch (nTopo) {
        case MeshTopology.Triangles:
            strTopo = "Triangles";
            break;
        case MeshTopology.Quads:
            strTopo = "Quads";
            break;
        case MeshTopology.Lines:
            strTopo = "Lines";
            break;
        case MeshTopology.LineStrip:
            strTopo = "LineStrip";
            break;
        case MeshTopology.Points:
            strTopo = "Points";
            break;
        default:
            strTopo = "error";
            break;
        }
        return strTopo;
    }

    public void Dump(SkinnedMeshRenderer ren0, int nIndent) {
        string strIndent = string.Empty.PadLeft(nIndent*4);
        Log(strIndent + "----- SkinnedMeshRenderer:" + ren0.name);

        // The shared mesh is listed one level deeper than the renderer header.
        DumpMesh(ren0.sharedMesh, nIndent+1);

        Log(strIndent + " - bones");
        // Lists each bone Transform by name in the order the renderer's bone array holds them.
        foreach (Transform t in ren0.bones) {
            Log(strIndent + "   - " + t.name);
        }
    }

    /// <summary>
    /// Logs the vertex and submesh counts, then a table with one row per submesh. Each row shows
    /// the topology, the index count from GetIndices, the array length from GetTriangles and the
    /// triangle count. A final row gives the column totals.
    /// </summary>
    public void DumpMesh(Mesh mesh0, int nIndent) {
        int i, nSubMesh, n1, n2, n3;
        int[] idxAry, triAry, lenIdx, lenTri, numPol;
        string str1, str2, str3, str4, str5, str6;
        string strIndent = string.Empty.PadLeft(nIndent*4);

        Log(strIndent + " - vertexCount : " + mesh0.vertexCount);

        nSubMesh = mesh0.subMeshCount;
        Log(strIndent + " - subMeshCount : " + nSubMesh);

        Log(strIndent + "SubMesh");
        Log(strIndent + " idx :  topology GetIndices GetTriangles triangles");
        n1 = 0;
        n2 = 0;
        n3 = 0;
        // The per-submesh arrays keep each length for the row. n1, n2 and n3 accumulate the totals
        // printed after the loop.
        lenIdx = new int[nSubMesh];
        lenTri = new int[nSubMesh];
        numPol = new int[nSubMesh];
        for (i = 0; i < nSubMesh; i++) {
            str1 = (string.Empty + i).PadLeft(3) + " : ";
            str2 = GetMeshTopology(mesh0.GetTopology(i)).PadLeft(9);
            idxAry = mesh0.GetIndices(i);
            lenIdx[i] = idxAry.Length;    // インデックスバッファ数
            str3 = (string.Empty + lenIdx[i]).PadLeft(10);
            n1 += lenIdx[i];
            triAry = mesh0.GetTriangles(i);
            lenTri[i] = triAry.Length;    // トライアングルバッファ数
            str4 = (string.Empty + lenTri[i]).PadLeft(12);
            n2 += lenTri[i];
            // Three indices make one triangle. For example, a triangle array of length 36 gives 12
            // polygons. Integer division drops any remainder.
            numPol[i] = lenTri[i] / 3;    // ポリゴン数
            str5 = (string.Empty + numPol[i]).PadLeft(9);
            n3 += numPol[i];

            str6 = " " + str1 + str2 + " " + str3 + " " + str4 + " " + str5;
            Log(strIndent + str6);
        }
        str3 = (string.Empty + n1).PadLeft(10);
        str4 = (string.Empty + n2).PadLeft(12);
        str5 = (string.Empty + n3).PadLeft(9);
        // The label is 17 characters, the same as a data row's leading space, index column,
        // topology column and separator. This keeps the totals under their columns.
        str6 = "           total " + str3 + " " + str4 + " " + str5;
        Log(strIndent + str6);
    }
    /// <summary>
    /// Shorthand for dumping a mesh with no indent.
    /// </summary>
    public void DumpMesh(Mesh mesh0) {
        DumpMesh(mesh0, 0);
    }

    public void Dump(Keyframe key0, int nIndent) {
        string strIndent = string.Empty.PadLeft(nIndent*4);

        // Each field is padded on the right to a fixed width, so successive keyframes line up in
        // columns unless a value's text runs past its width.
        string str1 = (" val:" + key0.value).PadRight(20);
        string str2 = (" tim:" + key0.time).PadRight(16);
        string str3 = (" tan:" + key0.tangentMode).PadRight(12);
        string str4 = (" in:" + key0.inTangent).PadRight(18);
        string str5 = (" out:" + key0.outTangent).PadRight(18);
        string str6 = str1 + str2 + str3 + str4 + str5;
        Log(strIndent + str6);
    }

    public void Dump(AnimationCurve crv0, int nIndent) {
        string strIndent = string.Empty.PadLeft(nIndent*4);
        Log(strIndent + " --- curve");
        // Walks the keys through the curve indexer in key order, one line per key, one level below
        // the "curve" header.
        int i, nFrames = crv0.length;
        for (i = 0; i < nFrames; i++) {
            Dump(crv0[i], nIndent+1);
        }
    }

    //----

    static private string MakeIndent(int nIndent) {
        // Four spaces per level, the same rule DumpTree and the renderer dumps apply inline.
        string strIndent = string.Empty.PadLeft(nIndent*4);
        return strIndent;
    }

    /// <summary>
    /// Prefixes a line with MakeIndent's spaces; most record dumps log through this overload.
    /// </summary>
    public void Log(int nIndent, string str1) {
        string strIndent = MakeIndent(nIndent);
        Log(strIndent + str1);
    }

    public void Dump (int nIndent, cItemInfo info0) {
    }
    public void Dump(int nIndent, ItemContainer data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- ItemContainer");
        nIndent  ++;
    }

    public void Dump (int nIndent, MstParts info0) {
        if (info0 == null) {
            // The null marker is logged with no indentation, whatever nIndent is.
            Log("MstParts:null.");
            return;
        }
        Log(nIndent, "---- MstParts:" + info0.id);
        // The field lines sit one level below the "MstParts" header.
        nIndent  ++;
        Log(nIndent, "- id              : " + info0.id             );
        Log(nIndent, "- manageNo        : " + info0.manageNo       );
        Log(nIndent, "- regionType      : " + info0.regionType     );
        Log(nIndent, "- rarity          : " + info0.rarity         );
        Log(nIndent, "- lvMapClass      : " + info0.lvMapClass     );
        Log(nIndent, "- levelLimit      : " + info0.levelLimit     );
        Log(nIndent, "- lvExpandedLimit : " + info0.lvExpandedLimit);
        Log(nIndent, "- natureSkillId   : " + info0.natureSkillId  );
        Log(nIndent, "- natureSkillLv   : " + info0.natureSkillLv  );
        Log(nIndent, "- skillLvLimit    : " + info0.skillLvLimit   );
        Log(nIndent, "- natureSkillId_2 : " + info0.natureSkillId_2);
        Log(nIndent, "- natureSkillLv_2 : " + info0.natureSkillLv_2);
        Log(nIndent, "- skillLvLimit_2  : " + info0.skillLvLimit_2 );
        Log(nIndent, "- natureSkillId_3 : " + info0.natureSkillId_3);
        Log(nIndent, "- natureSkillLv_3 : " + info0.natureSkillLv_3);
        Log(nIndent, "- skillLvLimit_3  : " + info0.skillLvLimit_3 );
        Log(nIndent, "- compositeExp    : " + info0.compositeExp   );
        Log(nIndent, "- salesPrice      : " + info0.salesPrice     );
        Log(nIndent, "- baseParamsJson  : " + info0.baseParamsJson );
        Log(nIndent, "- growParamsJson  : " + info0.growParamsJson );
        Log(nIndent, "- baseResistJson  : " + info0.baseResistJson );
        Log(nIndent, "- growResistJson  : " + info0.growResistJson );
        Log(nIndent, "- baseStatus      : " + info0.baseStatus     );
        Log(nIndent, "- growStatus      : " + info0.growStatus     );
        Log(nIndent, "- baseResist      : " + info0.baseResist     );
        Log(nIndent, "- growResist      : " + info0.growResist     );
        Log(nIndent, "- typeJson        : " + info0.typeJson       );
    }
    public void Dump(int nIndent, cPartsInfo info0) {
        if (info0 == null) {
            Log("cPartsInfo:null.");
            return;
        }
        // The header indent is taken before nIndent is raised, so the header prints at the
        // caller's level and the fields one level below it.
        string strIndent = MakeIndent(nIndent);
        nIndent  ++;
        Log(strIndent + "--- cPartsInfo:" + info0.ToString());
        Log(nIndent, " - Name    :" + info0.Name);
        Log(nIndent, " - ItemType:" + info0.ItemType);
        Log(nIndent, " - ItemId  :" + info0.ItemId);
        Log(nIndent, " - SlotNo  :" + info0.SlotNo);
        Log(nIndent, " - ItemNo  :" + info0.ItemNo);
        // When the client data is absent, a marker line is logged in place of its WetTex value.
        if (info0.ClData == null) {
            Log(nIndent, " - .ClData(cPartsData):null");
        } else {
            Log(nIndent, " - WetTex  :" + info0.ClData.WetTex);
        }
        Log(nIndent, " - Level   :" + info0.Level );
        Log(nIndent, " - Exp     :" + info0.Exp );

        Log(nIndent, " - Skill1 id:" + info0.SkillId   + " level:" + info0.SkillLevel );
        Log(nIndent, " - Skill2 id:" + info0.SkillId2  + " level:" + info0.SkillLevel2);
        Log(nIndent, " - Skill3 id:" + info0.SkillId3  + " level:" + info0.SkillLevel3);

        Log(nIndent, " - flags:");
        Log(nIndent, "  - [i]undisp      :" + info0.isUndisp      ());
        Log(nIndent, "  - [i]notSelected :" + info0.isNotSelected ());
        Log(nIndent, "  - [i]disabled    :" + info0.isDisabled    ());
        Log(nIndent, "  - [i]normal      :" + info0.isNormal      ());
        Log(nIndent, "  - [i]selected    :" + info0.isSelected    ());
        Log(nIndent, "  - [p]equip       :" + info0.isEquipped    ());
        Log(nIndent, "  - [p]used        :" + info0.isUsed        ());
        Log(nIndent, "  - [p]tryOn       :" + info0.isTryOned     ());
        Log(nIndent, "  - [p]BreakLimit  :" + info0.isBreakLimit  ());
        Log(nIndent, "  - [p]SkillLevelUp:" + info0.isSkillLevelUp());

        // The master record is dumped through the MstParts overload at the field level.
        MstParts m1 = info0.Master;
        Dump(nIndent, m1);

        // Fetches the skill master table from the IDB manager singleton. Because of "as", smdl is
        // null if that entry is not an MstSkillList.
        MstSkillList smdl = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_skill] as MstSkillList;

        {
            // Each of the three nature-skill slots is looked up only when its id has
            // non-whitespace text. Each slot pairs with the matching SkillLevel, SkillLevel2 or
            // SkillLevel3 on the parts info.
            if (cStringUtl.IsNullOrWhiteSpace(m1.natureSkillId) == false) {
                var lv  = info0.SkillLevel;
                // The lookup key is the skill id, a dot, and the level. For example, id "abc" at
                // level 2 gives "abc.2".
                var id  = m1.natureSkillId + "." + lv;
                var masterData = smdl[id];
                // The skill entries are logged at a fixed indent of 1, whatever the parts info's
                // own indent was.
                Dump(1, masterData);
            }
            if (cStringUtl.IsNullOrWhiteSpace(m1.natureSkillId_2) == false) {
                var lv  = info0.SkillLevel2;
                var id  = m1.natureSkillId_2 + "." + lv;
                var masterData = smdl[id];
                Dump(1, masterData);
            }
            if (cStringUtl.IsNullOrWhiteSpace(m1.natureSkillId_3) == false) {
                var lv  = info0.SkillLevel3;
                var id  = m1.natureSkillId_3 + "." + lv;
                var masterData = smdl[id];
                Dump(1, masterData);
            }
        }
    }
    public void Dump (int nIndent, cMenuDollEquipInfo info0) {
        string strIndent = MakeIndent(nIndent);
        // Walks the equip slots by index. A null slot gets a one-line marker; any other slot is
        // labelled and then passed on to the Dump overload for its element type.
        var arr = info0.Info;
        int i, n = arr.Length;
        for (i = 0; i < n; i++) {
            if (arr[i] == null) {
                Log(
                    strIndent + "idx[" + i + "] : null");
            } else {
                Log(
                    strIndent + "idx[" + i + "]");
                Dump(nIndent, arr[i]);
            }
        }
    }

    /// <summary>
    /// Dumps the equip info of the main doll from the doll manager, one level deeper than nIndent,
    /// between Create and Close.
    /// </summary>
    static public void DumpEquips(int nIndent=0) {
        ++nIndent;
        cDbgLog d0 = Create("c:\\temp\\dbg_ui_140617_001.txt");
        var doll8   = cMenuDollManager.GetManager().GetMainDoll();
        var info008 = doll8.ParamInfo.EquipInfo;
        d0.Dump (nIndent, info008);
        d0.Close();
        d0 = null;
    }

    static public void DumpItems(cPartsInfo[] items0, string strPath) {
        cDbgLog d0 = Create(strPath);
        var n1 = items0.Length;
        // Logs the count header at level 0; each item follows at level 1 through the cPartsInfo
        // overload, which logs its own null marker.
        d0.Log(0, "----- items. count:" + n1);
        for (int i = 0; i < n1; i++) {
            d0.Dump(1, items0[i]);
        }
        d0.Close();
        d0 = null;
    }
    static public void DumpItems(List<cPartsInfo> items0, string strPath) {
        // Copies the list to an array so the array overload does the work.
        var arr = items0.ToArray();
        DumpItems(arr, strPath);
    }

    public void Dump(int nIndent, cStatusInfo stat0) {
        string strIndent = MakeIndent(nIndent);
        nIndent  ++;
        // A null record logs one marker line at the caller's indent. The fields below are written
        // with strIndent plus a " - " prefix rather than a deeper indent level.
        if (stat0 == null) {
            Log(strIndent + "cStatusInfo:null");
            return;
        }
        Log(strIndent + "cStatusInfo");
        Log(strIndent + " - Power      : " + stat0.Power     );
        Log(strIndent + " - Speed      : " + stat0.Speed     );
        Log(strIndent + " - Technique  : " + stat0.Technique );
        Log(strIndent + " - Stamina    : " + stat0.Stamina   );
        Log(strIndent + " - Mental     : " + stat0.Mental    );
        Log(strIndent + " - Heat       : " + stat0.Heat      );
        Log(strIndent + " - GaugeSpeed : " + stat0.GaugeSpeed);
    }
    public void Dump(int nIndent, cDollInfo info0) {
        string strIndent = MakeIndent(nIndent);
        nIndent  ++;
        if (info0 == null) {
            Log(strIndent + "cDollInfo:null");
            return;
        }
        Log(strIndent + "cDollInfo");
        Log(strIndent + " - doll_id     : " + info0.doll_id);
        Log(strIndent + " - face        : " + info0.face);
        Log(strIndent + " - personality : " + info0.personality);
        Log(strIndent + " - voice       : " + info0.voice);
        Log(strIndent + " - height      : " + info0.height);
        Log(strIndent + " - bust        : " + info0.bust);
        Log(strIndent + " - maker       : " + info0.maker);
    }
    public void Dump(int nIndent, cAppear apr0) {
        string strIndent = MakeIndent(nIndent);
        nIndent  ++;
        if (apr0 == null) {
            Log(strIndent + "cAppear:null");
            return;
        }
        Log(strIndent + "cAppear");
        Log(strIndent + " - unique : " + apr0.m_unique_id);
        Log(strIndent + " - doll   : " + apr0.m_doll);
        Log(strIndent + " - body   : " + apr0.m_body);
        Log(strIndent + " - arms   : " + apr0.m_arms);
        Log(strIndent + " - legs   : " + apr0.m_legs);
        Log(strIndent + " - hair   : " + apr0.m_hair);
        Log(strIndent + " - acce1  : " + apr0.m_acce1);
        Log(strIndent + " - acce2  : " + apr0.m_acce2);
        Log(strIndent + " - person : " + apr0.m_personality);
        Log(strIndent + " - face   : " + apr0.m_face);
        Log(strIndent + " - voice  : " + apr0.m_voice);
        Log(strIndent + " - trail  : " + apr0.m_trail);
    }
    public void Dump(int nIndent, GameSys.Data.IDB.Impl.UserDollData dat0) {
        string strIndent = MakeIndent(nIndent);
        ++ nIndent;
        // No null check here, so dat0 must be non-null. The slots are logged in two groups,
        // parameter equips and then visual equips.
        Log(strIndent + "UserDollData");
        Log(strIndent + " - dollName     : " + dat0.dollName           );
        Log(strIndent + " - userId       : " + dat0.userId             );
        Log(strIndent + " - dollPid      : " + dat0.dollPid            );
        Log(strIndent + " - nameNo       : " + dat0.nameNo             );
        Log(strIndent + " - dollNo       : " + dat0.dollNo             );
        Log(strIndent + " - dollId       : " + dat0.dollId             );
        Log(strIndent + " --- ParameterEquips"                         );
        Log(strIndent + " - bodyPartsSlot     : " + dat0.bodyPartsSlot    );
        Log(strIndent + " - armPartsSlot      : " + dat0.armPartsSlot     );
        Log(strIndent + " - legPartsSlot      : " + dat0.legPartsSlot     );
        Log(strIndent + " - hairPartsSlot     : " + dat0.hairPartsSlot    );
        Log(strIndent + " - extendPartsSlot_1 : " + dat0.extendPartsSlot_1);
        Log(strIndent + " - extendPartsSlot_2 : " + dat0.extendPartsSlot_2);
        Log(strIndent + " --- VisualEquips"                           );
        Log(strIndent + " - bodyOverSlot      : " + dat0.bodyOverSlot     );
        Log(strIndent + " - armOverSlot       : " + dat0.armOverSlot      );
        Log(strIndent + " - legOverSlot       : " + dat0.legOverSlot      );
        Log(strIndent + " - hairOverSlot      : " + dat0.hairOverSlot     );
        Log(strIndent + " - extendOverSlot_1  : " + dat0.extendOverSlot_1 );
        Log(strIndent + " - extendOverSlot_2  : " + dat0.extendOverSlot_2 );
    }

    static public void DumpItems(int nIndent, List<cItemInfo> items) {
        ++nIndent;
        // Each item goes to the cItemInfo overload, between Create and Close.
        cDbgLog d0 = Create("c:\\temp\\dbg_ui_140617_002.txt");
        foreach (var item in items) {
            d0.Dump (nIndent, item);
        }
        d0.Close();
        d0 = null;
    }

    private void Dump(
        int nIndent,
        GachaMain.ResultPrize rp0) {

        string strIndent = MakeIndent(nIndent);
        ++ nIndent;

        string[] strAry = new string[4];

        strAry[0] = "itemId:" + rp0.itemId;
        strAry[1] = "itemType:" + rp0.itemType;
        strAry[2] = "present:" + rp0.toPresent;
        strAry[3] = "new:" + rp0.newFlag;

        // All four fields share one line, separated by spaces, after the "ResultPrize" label.
        Log(strIndent + "ResultPrize : " + string.Join(" ", strAry));
    }

    private void Dump(
        int nIndent,
        GachaMain.ExtraPrize ep0) {

        string strIndent = MakeIndent(nIndent);
        ++ nIndent;

        string[] strAry = new string[3];

        strAry[0] = "itemId:" + ep0.itemId;
        strAry[1] = "itemType:" + ep0.itemType;
        strAry[2] = "count:" + ep0.count;

        // Same single-line layout as ResultPrize, with a count in place of the two flags.
        Log(strIndent + "ExtraPrize : " + string.Join(" ", strAry));
    }

    private void Dump(
        int nIndent,
        GachaMain.GachaResult gr0) {

        // A null result is reported to the Unity console with Debug.LogError rather than through
        // Log.
        if (gr0 == null) {
            Debug.LogError("no-result.");
            return;
        }
        int i;
        int nGr, nEx;

        string strIndent = MakeIndent(nIndent);
        ++ nIndent;

        // A null array counts as zero entries, so its loop is skipped. For example, three main
        // prizes and no extra array give "gr:3 ex:0".
        nGr = (gr0.gachaResult==null) ? 0 : gr0.gachaResult.Length;
        nEx = (gr0.extraResult==null) ? 0 : gr0.extraResult.Length;
        string str1 = "GachaMain.GachaResult: gr:"+nGr+" ex:"+nEx;
        Log(strIndent + str1);

        // The main and extra prize lists are logged as two sections one level deeper, each headed
        // by its count.
        Log(nIndent, "--- main-items cnt:" + nGr);
        for (i = 0; i < nGr; i++) {
            Dump(nIndent, gr0.gachaResult[i]);
        }
        Log(nIndent, "--- extra-items cnt:" + nEx);
        for (i = 0; i < nEx; i ++) {
            Dump(nIndent, gr0.extraResult[i]);
        }
    }

    private void Dump(
        int nIndent,
        cGachaResultInfo res0) {

        string strIndent = MakeIndent(nIndent);
        nIndent  ++;

        string str1 = " demo-type:" + res0.ActType;
        string str2 = " demo-atlas:" + res0.DemoAtlas;
        string str3 = " gacha-cost:" + res0.Cost;
        // The demo type, atlas and cost share the header line. The nested gacha result follows one
        // level deeper.
        Log(strIndent + "cGachaResultInfo :" + str1 + str2 + str3);

        Dump(nIndent, res0.GachaResult);
    }

    static public void Dump(
        cGachaResultInfo res0, string strPath) {

        // Writes the whole result tree starting at level 0, between Create and Close.
        cDbgLog d0 = Create(strPath);
        d0.Dump(0, res0);
        d0.Close();
        d0 = null;
    }


    public void Dump(int nIndent, oFileInfo files0) {
        string strIndent = MakeIndent(nIndent);
        nIndent ++;

        int i, count = files0.Count;
        // The index column is one wider than the digit count of Count. For example, 120 files give
        // width 4, so index 7 prints as "   7". Ids are padded to 8.
        int nWidth = (string.Empty + count).Length + 1;
        for (i = 0; i < count; i++) {
            var f0 = files0.Get(i);
            string id1 = (string.Empty + i   ).PadLeft(nWidth);
            string id2 = (string.Empty + f0.Id).PadLeft( 8   );

            Log(strIndent + " " + id1 + " : " + id2 + " " + f0.Name);
        }
        // A blank line closes the listing.
        Log(string.Empty);
    }


    //-----

    public void Dump(int nIndent, AudioSource as0) {
        // Logs one level deeper than the caller asked. Reading clip.name requires the source to
        // have a clip assigned.
        nIndent ++;
        string str0 = "AudioSource : " + as0.name;
        Log(nIndent, str0);
        str0 = " - clip : " + as0.clip.name + " playing:" + as0.isPlaying;
        Log(nIndent, str0);
    }

    public void DumpEffect(int nIndent, GameObject obj0) {
        // Logs only the object's name, with no indent.
        Log("--- " + obj0.name);
    }

    public void DumpSeq(int nIndent, oScnSeq1 seq0) {
        nIndent ++;

        string str0;
        PropertyInfo p0 = null;
        object val = null;
        var s0_type = seq0.GetType();

        Log(nIndent, "--- " + s0_type.Name);
        nIndent ++;

        // Reads every public property of the sequence's runtime type by reflection. The output
        // therefore follows the actual subclass and lists each property as "name : value".
        PropertyInfo[] nPropList = s0_type.GetProperties();
        foreach(PropertyInfo pi in nPropList) {
            str0 = pi.Name;
            p0 = s0_type.GetProperty(str0);
            // The value is read back by name and converted to the property's declared type before
            // its text is logged.
            val = Convert.ChangeType(p0.GetValue(seq0, null), p0.PropertyType);
            Log(nIndent, string.Empty + str0 + " : " + val);
        }
    }

    public void DumpScn(int nIndent, oScnSequences scn0) {
        nIndent ++;
        // The header is logged without indentation. The event id and each sequence appear deeper,
        // and DumpSeq adds one more level of its own.
        Log("--- " + scn0.GetType().Name);
        Log(nIndent, "event-id : " + scn0.Id);
        foreach(var seq in scn0.Seqs) {
            DumpSeq(nIndent, seq);
        }
    }

    //==== skill ====

    public void Dump(int nIndent, cSkillData skdt0) {
        if (skdt0 == null) {
            return;
        }

        // The id, level and yarisugi id share one line.
        string str0
            = "- id:"      + skdt0.SkillId
            + " - Lv:"     + skdt0.SkillLevel
            + " - ya:"     + skdt0.YarisugiId
            ;
        Log(nIndent, str0);
    }
    public void Dump(int nIndent, SkillActualData info0) {
        if (info0 == null) {
            Log(nIndent, "---- SkillActualData:null.");
            return;
        }
        Log(nIndent, "---- SkillActualData:");
        nIndent  ++;
        Log(nIndent, "- SkillType     : " + info0.SkillType);
        Log(nIndent, "- ActualType    : " + info0.ActualType);
    }
    public void Dump(int nIndent, SkillActual_Active info0) {
        if (info0 == null) {
            Log(nIndent, "---- SkillActual_Active:null.");
            return;
        }
        Log(nIndent, "---- SkillActual_Active:");
        nIndent  ++;
        // The cast picks the SkillActualData overload at compile time. Without it the call would
        // bind to this same overload and recurse.
        Dump(nIndent, (SkillActualData)info0);
        Log(nIndent, "- recastTimeF    : " + info0.recastTimeF);
        Log(nIndent, "- effectiveTimeF : " + info0.effectiveTimeF);
        Log(nIndent, "- skillTiming    : " + info0.skillTiming);
        Log(nIndent, "- RecastTime     : " + info0.RecastTime);
        Log(nIndent, "- EffectiveTime  : " + info0.EffectiveTime);
        Log(nIndent, "- target         : " + info0.target);
        Log(nIndent, "- side           : " + info0.side);
        Log(nIndent, "- setting        : " + info0.setting);
        Log(nIndent, "- plus           : " + info0.plus);
        Log(nIndent, "- mul            : " + info0.mul);
    }
    public void Dump(int nIndent, SkillActual_Passive info0) {
        if (info0 == null) {
            Log(nIndent, "---- SkillActual_Passive:null.");
            return;
        }
        Log(nIndent, "---- SkillActual_Passive:");
        nIndent  ++;
        // Same base-type cast as for the active variant. Only the inherited fields are logged.
        Dump(nIndent, (SkillActualData)info0);
    }
    public void Dump(int nIndent, SkillActual_Event info0) {
        if (info0 == null) {
            Log(nIndent, "---- SkillActual_Event:null.");
            return;
        }
        Log(nIndent, "---- SkillActual_Event:");
        nIndent  ++;
        // Same base-type cast as for the active variant. Only the inherited fields are logged.
        Dump(nIndent, (SkillActualData)info0);
    }

    public void Dump(int nIndent, MstSkill info0) {
        if (info0 == null) {
            Log(nIndent, "---- MstSkill:null.");
            return;
        }
        Log(nIndent, "---- MstSkill:"+info0.id);
        nIndent  ++;

        Log(nIndent, "- id              : " + info0.id);
        Log(nIndent, "- level           : " + info0.level);
        Log(nIndent, "- attributeType   : " + info0.attributeType);
        Log(nIndent, "- actualType      : " + info0.actualType);
        Log(nIndent, "- payload         : " + info0.payload);
        Log(nIndent, "- ratio           : " + info0.ratio);
        // Logs the list object's own text first, then each entry one level deeper.
        Log(nIndent, "- actualList      : " + info0.actualList);
        if (info0.actualList != null) {
            nIndent  ++;
            foreach (var actual in info0.actualList) {
                // Each entry is tested against the three actual-data types in turn; an entry of
                // none of these types prints nothing.
                if (actual is SkillActual_Active) {
                    Dump(nIndent, actual as SkillActual_Active);
                }
                if (actual is SkillActual_Passive) {
                    Dump(nIndent, actual as SkillActual_Passive);
                }
                if (actual is SkillActual_Event) {
                    Dump(nIndent, actual as SkillActual_Event);
                }
            }
        }
    }

    public void Dump(int nIndent, cLevelInfo lvdt0) {
        if (lvdt0 == null) {
            return;
        }
        Log(nIndent, "---");
        nIndent  ++;

        string str0 = "- Level:" + lvdt0.Level;
        Log(nIndent, str0);
        str0 = "- LevelMax:" + lvdt0.LevelMax;
        Log(nIndent, str0);
        str0 = "- Exp:" + lvdt0.Exp;
        Log(nIndent, str0);
        str0 = "- NextExp:" + lvdt0.NextExp;
        Log(nIndent, str0);
        str0 = "- NextNeedExp:" + lvdt0.NextNeedExp;
        Log(nIndent, str0);
    }

    private string ConvertFaceRegion(int nReg) {
        // Maps the region numbers 1 to 6 to names. Any other value, including 0, stays "---".
        string str0 = "---";
        switch (nReg) {
            case 1 :
                str0 = "faceRegEyebrowR";
                break;
            case 2 :
                str0 = "faceRegEyebrowL";
                break;
            case 3 :
                // The names are padded to one width, so the expression column that follows in the
                // facial dump lines up.
                str0 = "faceRegEyeR    ";
                break;
            case 4 :
                str0 = "faceRegEyeL    ";
                break;
            case 5 :
                str0 = "faceRegMouth   ";
                break;
            case 6 :
                str0 = "faceRegMAX     ";
                break;
        }
        return str0;
    }
    private string ConvertFaceExpression(int nFex) {
        // Maps the expression numbers 0 to 25 to names padded to 14 characters. Numbers outside
        // that range show "---".
        string str0 = "---";
        switch (nFex) {
            case 0 :
                str0 = "fexNone       ";
                break;
            case 1 :
                str0 = "fexNormal     ";
                break;
            case 2 :
                str0 = "fexDelight    ";
                break;
            case 3 :
                str0 = "fexAngry      ";
                break;
            case 4 :
                str0 = "fexSadness    ";
                break;
            case 5 :
                str0 = "fexRunning    ";
                break;
            case 6 :
                str0 = "fexOverheat   ";
                break;
            case 7 :
                str0 = "fexSurprise   ";
                break;
            case 8 :
                str0 = "fexJito       ";
                break;
            case 9 :
                str0 = "fexDelight2   ";
                break;
            case 10 :
                str0 = "fexFrustration";
                break;
            case 11 :
                str0 = "fexSurprise2  ";
                break;
            case 12 :
                str0 = "fexAngry2     ";
                break;
            case 13 :
                str0 = "fexBitter     ";
                break;
            case 14 :
                str0 = "fexTear       ";
                break;
            case 15 :
                str0 = "fexShock      ";
                break;
            case 16 :
                str0 = "fexPinch      ";
                break;
            case 17 :
                str0 = "fexProudly    ";
                break;
            case 18 :
                str0 = "fexGleeful    ";
                break;
            case 19 :
                str0 = "fexDrain      ";
                break;
            case 20 :
                str0 = "Dazed         ";
                break;
            case 21 :
                str0 = "Ext01         ";
                break;
            case 22 :
                str0 = "Ext02         ";
                break;
            case 23 :
                str0 = "Ext03         ";
                break;
            case 24 :
                str0 = "Ext04         ";
                break;
            case 25 :
                str0 = "Ext05         ";
                break;
        }
        return str0;
    }
    private string ConvertFaceState(int nStat) {
        // Maps 0 to 2 to the state names, padded to 13 characters. Any other value shows "---".
        string str0 = "---";
        switch (nStat) {
            case 0 :
                str0 = "faceStatNone ";
                break;
            case 1 :
                str0 = "faceStatOpen ";
                break;
            case 2 :
                str0 = "faceStatClose";
                break;
        }
        return str0;
    }

    public void Dump (int nIndent, oChrMotionState save0) {
        if (save0 == null) {
            return;
        }
        Log(nIndent, "--- oChrMotionState");
        nIndent  ++;

        string str0 = "- MotId :" + save0.MotId;
        Log(nIndent, str0);
        str0 = "- VarNum:" + save0.VarNum;
        Log(nIndent, str0);
        str0 = "- Time  :" + save0.Time;
        Log(nIndent, str0);
    }

    public void Dump (int nIndent, oChrFacialState save0) {
        if (save0 == null) {
            return;
        }
        Log(nIndent, "--- oChrFacialState");
        nIndent  ++;

        // The cast logs the inherited motion fields first through the oChrMotionState overload.
        Dump(nIndent, (oChrMotionState)save0);
        {
            // Expr sets the loop length, and Stat and Wght are read at the same index, so both
            // must be at least as long as Expr.
            int i, nSize = save0.Expr.Length;
            for (i = 0; i < nSize; i ++) {
                // The loop index itself is passed as the region number. Entry 0 therefore shows
                // "---", and entry 1 shows the first region name.
                var strReg  = " - reg:"    + ConvertFaceRegion(i);
                var strExpr = " - expr:"   + ConvertFaceExpression(save0.Expr[i]);
                var strStat = " - stat:"   + ConvertFaceState(save0.Stat[i]);
                var strWg = " - weight : " + save0.Wght[i];
                Log(nIndent+1, strReg + strExpr + strStat + strWg);
            }
        }
        Log(nIndent, "EnableEye :" + save0.EnableEye);
        Log(nIndent, "MoveEye   :" + save0.MoveEye);
        Log(nIndent, "MoveHead  :" + save0.MoveHead);
        // Only whether a target is set is logged, as true or false.
        Log(nIndent, "EyeTarget :" + (save0.EyeTarget != null));
    }


    public void Dump(int nIndent, SkillActualData_EVT dat0) {
        if (dat0 == null) {
            return;
        }
        // The entry line prints one level below the indent it was given.
        nIndent  ++;

        string str0
            = "ctg:" + dat0.ctg
            + " pnt:" + dat0.pnt
            ;

        Log(nIndent, str0);
    }

    public void Dump(int nIndent, cSkillActualData_EVT_Tally tally0) {
        if (tally0 == null) {
            return;
        }
        nIndent  ++;

        Log(nIndent, "----- cSkillActualData_EVT_Tally.List");
        var lst = tally0.List;
        {
            // Null entries in List are skipped. Non-null ones go to the SkillActualData_EVT
            // overload, which adds its own extra level.
            int i, n = lst.Count;
            for (i = 0; i < n; i++) {
                if (lst[i] == null) {
                    continue;
                }
                Dump(nIndent, lst[i]);
            }
        }
        Log(nIndent, "----- cSkillActualData_EVT_Tally.Sorted");
        // Sorted is walked the same way after List, so an entry held in both prints twice.
        var arr = tally0.Sorted;
        {
            int i, n = arr.Length;
            for (i = 0; i < n; i++) {
                if (arr[i] == null) {
                    continue;
                }
                Dump(nIndent, arr[i]);
            }
        }
    }


    public void Dump(int nIndent, cStatusRankTable1 tbl0) {
        if (tbl0 == null) {
            return;
        }
        nIndent  ++;

        Log(nIndent, "cStatusRankTable1");
        // Logs one line per table entry, with the key as rank and the value as threshold, in the
        // table's enumeration order.
        foreach (var kv in tbl0.Table) {
            string strRank = kv.Key.ToString();
            string strTH   = kv.Value.ToString();
            string strLog = " - rank:" + strRank + " threshold:" + strTH;
            Log(nIndent, strLog);
        }
    }

    public void Dump(int nIndent, MstGacha dat0) {
        if (dat0 == null) {
            return;
        }
        // The header reads "GachaList" although the record is a single MstGacha. The fields follow
        // one level deeper.
        Log(nIndent, "----- GachaList");
        nIndent  ++;

        Log(nIndent, "gachaId  : " + dat0.gachaId);
        Log(nIndent, "name     : " + dat0.name);
        Log(nIndent, "groupId  : " + dat0.groupId);
        Log(nIndent, "type     : " + dat0.type);
        Log(nIndent, "costType : " + dat0.costType);
        Log(nIndent, "cost     : " + dat0.cost);
        Log(nIndent, "itemType : " + dat0.itemType.ToString());
        Log(nIndent, "itemId   : " + dat0.itemId);
        Log(nIndent, "dischargeNumber : " + dat0.dischargeNumber);
        Log(nIndent, "baseAssetId     : " + dat0.baseAssetId);
        Log(nIndent, "webviewSpaceId  : " + dat0.webviewSpaceId);
        Log(nIndent, "dayViewFlg     : " + dat0.dayViewFlg);
        Log(nIndent, "countViewFlg   : " + dat0.countViewFlg);
        Log(nIndent, "remainingCount : " + dat0.remainingCount);
        Log(nIndent, "startDate : " + dat0.startDate.Parse().ToString());
        Log(nIndent, "endDate   : " + dat0.endDate.Parse().ToString());
    }




    public void Dump(int nIndent, cIncentive data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- cIncentive");
        nIndent  ++;

        Log(nIndent, "Achievement  : " + data0.Achievement);
        // The item is passed on to the Dump overload for its type, one level below the achievement
        // line.
        Dump(nIndent, data0.Item);
    }

    public void Dump(int nIndent, cMisteryBoxInfo data0) {
    }

    public void Dump(int nIndent, cCourseData data0) {
    }

    public void Dump(int nIndent, cRoundPanelInfo data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- cRoundPanelInfo");
        nIndent  ++;

        Log(nIndent, "RoundNo        : " + data0.RoundNo       );
        Log(nIndent, "RoundNum       : " + data0.RoundNum      );
        Log(nIndent, "Cost           : " + data0.Cost          );
        Log(nIndent, "CourseName     : " + data0.CourseName    );
        Log(nIndent, "CourseLength   : " + data0.CourseLength  );
        Log(nIndent, "Difficulty     : " + data0.Difficulty    );
        Log(nIndent, "NPCCombatPower : " + data0.NPCCombatPower);

        {
            // BoxList must be non-null. Each entry is numbered. A null entry gets ":null" appended
            // to its label and is still passed on, leaving its handling to the receiving overload.
            int i, nCount = data0.BoxList.Length;
            Log(nIndent, "BoxList [ count:" + nCount + " ]");
            for (i = 0; i < nCount; i ++) {
                var box0 = data0.BoxList[i];
                Log(nIndent, " - [" + i + "]" + ((box0!=null) ? string.Empty : ":null"));
                Dump(nIndent+1, box0);
            }
        }

        {
            // The course data is dumped at the field level, after the box list.
            Dump(nIndent, data0.CourseData);
        }
    }

    public void Dump(int nIndent, cMissionInfo data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- cMissionInfo");
        nIndent  ++;

        Log(nIndent, "MissionId       : " + data0.MissionId      );
        Log(nIndent, "MissionNo       : " + data0.MissionNo      );
        Log(nIndent, "MissionName     : " + data0.MissionName    );
        Log(nIndent, "BoxCompleteRate : " + data0.BoxCompleteRate);
        Log(nIndent, "RoundCount      : " + data0.RoundCount     );

        Log(nIndent, "RoundCost       : " + data0.RoundCost      );
        Log(nIndent, "TurnCost        : " + data0.TurnCost       );
        Log(nIndent, "ProgressType    : " + data0.ProgressType.ToString());
        Log(nIndent, "WinRatingPoint  : " + data0.WinRatingPoint );
        Log(nIndent, "Rank            : " + data0.Rank           );
        Log(nIndent, "ProperRank      : " + data0.ProperRank     );

        // Each nested object gets a label at the field level and is dumped one level below it. For
        // the incentive and round overloads, a null object leaves only the label, because they
        // return silently.
        Log(nIndent, " - MissionClearIncentive :");
        Dump(nIndent+1, data0.MissionClearIncentive); // cIncentive
        Log(nIndent, " - DropCompleteIncentive :");
        Dump(nIndent+1, data0.DropCompleteIncentive); // cIncentive
        Log(nIndent, " - RoundInfo :");
        Dump(nIndent+1, data0.RoundInfo); // cRoundPanelInfo
        Log(nIndent, " - StampPrev :");
        Dump(nIndent+1, data0.StampPrev);
    }

    public void Dump(int nIndent, oMissionStampPreviewInfo1 data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- oMissionStampPreviewInfo1");
        nIndent  ++;

        Log(nIndent, "isMulti : " + data0.isMulti);
        Log(nIndent, "Index   : " + data0.Index  );
        // Item1 must be non-null, since its reward json is read directly.
        Log(nIndent, "json    : " + data0.Item1.json_reward);
    }

    public void Dump(int nIndent, oMissionStampPreviewInfo data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- oMissionStampPreviewInfo");
        nIndent  ++;

        int n = data0.Items.Count;
        // The category id and the number of entries share one line. Each entry then follows, keyed
        // by mission number.
        Log(nIndent, "categoryId : " + data0.CtgId + " - count : " + n);
        foreach (var kv in data0.Items) {
            var key = kv.Key;
            var val = kv.Value;
            Log(nIndent, "- key(mission_no) : " + key);
            Dump(nIndent, val);
        }
    }

    public void Dump(int nIndent, oMissionStampPreviewInfoList data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- oMissionStampPreviewInfoList");
        nIndent  ++;
    }

    public void Dump(int nIndent, GetMissionStampPreviewInfo.CurrentMinimumStampdata data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- stamp");
        nIndent  ++;

        Log(nIndent, "next_stamp_num : " + data0.next_stamp_num);
        Log(nIndent, "json_reward    : " + data0.json_reward);
    }

    public void Dump(
        int nIndent,
        GetMissionStampPreviewInfo.GetMissionStampPreviewInfoResult data0) {
    }

    public void Dump(
        int nIndent,
        GetCompeStampSheet.StampPrizeInfo data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- item");
        nIndent  ++;

        // The "index" label shows the stamp number.
        Log(nIndent, "index          : " + data0.stamp_num   );
        Log(nIndent, "order          : " + data0.order       );
        Log(nIndent, "payload_type   : " + data0.payload_type);
        Log(nIndent, "reward_payload : " + data0.reward_payload);
    }

    public void Dump(
        int nIndent,
        oStampSheetData1 data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- block");
        nIndent  ++;

        Log(nIndent, "IndexNumber : " + data0.Index);
        Log(nIndent, "ItemCount   : " + data0.Count);

        // Count drives the loop over Sorted, so Sorted must hold at least Count entries.
        int i, n = data0.Count;
        var nAry = data0.Sorted;
        for(i = 0; i < n; i ++) {
            Dump(nIndent, nAry[i]);
        }
    }

    public void Dump(int nIndent, oStampSheetData data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- StampSheet");
        nIndent  ++;

        Log(nIndent, "SheetId   : " + data0.SheetId);
        Log(nIndent, "DataCount : " + data0.Stamps.Count);

        // Each stamp block in the dictionary is dumped through the oStampSheetData1 overload at
        // the field level.
        foreach(var d in data0.Stamps) {
            Dump(nIndent, d.Value);
        }
    }

    public void Dump(int nIndent, MstMission data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- MstMission");
        nIndent  ++;

        Log(nIndent, "categoryId            : " + data0.categoryId);
        Log(nIndent, "missionNo             : " + data0.missionNo);
        Log(nIndent, "order                 : " + data0.order);

        Log(nIndent, "firstRewardType       : " + data0.firstRewardType.ToString());
        Log(nIndent, "firstRewardId         : " + data0.firstRewardId);
        Log(nIndent, "compRewardType        : " + data0.compRewardType.ToString());
        Log(nIndent, "compRewardId          : " + data0.compRewardId);

        Log(nIndent, "cost                  : " + data0.cost);
        Log(nIndent, "life_time_fluctuation : " + data0.life_time_fluctuation);
        Log(nIndent, "useTurn               : " + data0.useTurn);
        Log(nIndent, "costPhysical          : " + data0.costPhysical);
        Log(nIndent, "missionWinGameCoin    : " + data0.missionWinGameCoin);
        Log(nIndent, "missionLoseGameCoin   : " + data0.missionLoseGameCoin);
        Log(nIndent, "missionWinGamePoint   : " + data0.missionWinGamePoint);
        Log(nIndent, "missionWinRatingPoint : " + data0.missionWinRatingPoint);
        Log(nIndent, "properRank            : " + data0.properRank);
        Log(nIndent, "stampSheetId          : " + data0.stampSheetId);
        Log(nIndent, "hidden                : " + data0.hidden);
        Log(nIndent, "manageNo              : " + data0.manageNo);
        Log(nIndent, "missionId             : " + data0.missionId);
    }

    public void Dump(int nIndent, MstCompeMission data0) {
        if (data0 == null) {
            return;
        }
        Log(nIndent, "--- MstCompeMission");
        nIndent  ++;

        // The cast prints the inherited MstMission fields first, one level deeper, under their own
        // header. The competition fields follow at this level.
        Dump(nIndent, (MstMission)data0);

        Log(nIndent, "rivalType         : " + data0.rivalType);
        Log(nIndent, "npcGroupId        : " + data0.npcGroupId);
        Log(nIndent, "npcRatio          : " + data0.npcRatio);
        Log(nIndent, "rankingControl    : " + data0.rankingControl);
        Log(nIndent, "courceCondition   : " + data0.courceCondition);
        Log(nIndent, "levelCondition    : " + data0.levelCondition);
        Log(nIndent, "judgeCondition    : " + data0.judgeCondition);
        Log(nIndent, "acquirePoint      : " + data0.acquirePoint);
        Log(nIndent, "baseDrop          : " + data0.baseDrop);
        Log(nIndent, "dropLotGroupid    : " + data0.dropLotGroupid);
        Log(nIndent, "baseTimeFrom      : " + data0.baseTimeFrom);
        Log(nIndent, "baseTimeTo        : " + data0.baseTimeTo);
        Log(nIndent, "timeClearGroupId  : " + data0.timeClearGroupId);
        Log(nIndent, "acquireLevelType  : " + data0.acquireLevelType);
        Log(nIndent, "acquireLevelPoint : " + data0.acquireLevelPoint);
        Log(nIndent, "dropLevelType     : " + data0.dropLevelType);
        Log(nIndent, "dropLevelPoint    : " + data0.dropLevelPoint);
        Log(nIndent, "courceId          : " + data0.courceId);
        Log(nIndent, "stampSheetId      : " + data0.stampSheetId);
        // Both point lists are read with ToString, so they must be non-null.
        Log(nIndent, "acquireLevelPointList : " + data0.acquireLevelPointList.ToString());
        Log(nIndent, "dropLevelPointList    : " + data0.dropLevelPointList.ToString());

        Log(nIndent, "scheduledBeginDate    : " + data0.scheduledBeginDate.ToString());
        Log(nIndent, "scheduledEndDate      : " + data0.scheduledEndDate.ToString());
        Log(nIndent, "scheduledBeginTime    : " + data0.scheduledBeginTime);
        Log(nIndent, "scheduledEndTime      : " + data0.scheduledEndTime);

        // The first line shows the list object's text. The second shows only a null marker. The
        // entries follow only when the list exists.
        Log(nIndent, "conditionList : " + data0.conditionList);
        Log(nIndent, "conditionList : " + ((data0.conditionList!=null) ? string.Empty : "null"));
        if (data0.conditionList != null) {
            foreach (var kv in data0.conditionList) {
                Log(nIndent, " - key:" + kv.Key + " - value:" + kv.Value);
            }
        }
    }


    /// <summary>
    /// A Bounds is a struct, so there is no null case. The caption, if given, starts the line
    /// before min, max and size.
    /// </summary>
    public void Dump(int nIndent, Bounds data0, string strCap="") {
        string str1 = " - min:" + data0.min.ToString();
        string str2 = " - max:" + data0.max.ToString();
        string str3 = " - size:" + data0.size.ToString();
        Log(nIndent, strCap + str1 + str2 + str3);
    }

    // ---- skill ---

    public void Dump(int nIndent, cSkillInfo info0) {
        if (info0 == null) {
            return;
        }
        Log(nIndent, "--- cSkillInfo");
        nIndent  ++;

        // The master skill goes to the MstSkill overload. The ownership and selection flags follow
        // one level deeper.
        Dump(nIndent, info0.Master);
        Log(nIndent, " - flags    : ");
        Log(nIndent + 1, " - Have     : " + info0.isHave());
        Log(nIndent + 1, " - Selected : " + info0.isSelected());
        Log(nIndent + 1, " - Used     : " + info0.isUsed());
    }

    /// <summary>
    /// Builds a new logger for the static helpers, each of which pairs it with Close once its dump
    /// is finished.
    /// </summary>
    public static cDbgLog Create(string strPath) {
        cDbgLog d0 = new cDbgLog();
        return d0;
    }

    public void Close() {
        return;
    }
}
