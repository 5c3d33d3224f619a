/*
 * Draws a Yarisugi id from the skills carried by the first race doll, using a level-tiered
 * probability table. The lazily created singleton loads and sorts the table from an asset bundle
 * once. The public ChooseYarisugiDemo collects the doll's skill data with a non-zero YarisugiId.
 * With two or more candidates, it hands them to the private overload, which walks the table
 * entries. Each entry covers levels from its own Level up to one below the previous entry's, and
 * rolls that entry's Rate percent. Load separately asks cScenarioManager to load one scenario.
 */
using System;
using System.Collections.Generic;
using GameSys.Data;
using GameSys.Data.IDB.Impl;
using Skill;
using UnityEngine;

/// <summary>
/// ヤリスギスキルIDを抽選するクラス
/// YarisugiProbabilityTableから抽選.
/// </summary>
public class cYarisugiProbability
{
  private static cYarisugiProbability m_instance = null;
  public static cYarisugiProbability Instance {
    get {
      // The first access creates the instance and loads the table. If loading fails, the instance
      // is still kept, with a null Table.
      if (m_instance == null) {
        m_instance = new cYarisugiProbability();
        m_instance.Init0();
      }
      return m_instance;
    }
  }

  // ---------------------------------

  private oYarisugiProbability m_table;
  public oYarisugiProbability Table {
    get {
      return m_table;
    }
  }

  // ---------------------------------

  public static string TableName() {
    return "YarisugiProbabilityTable";
  }

  private bool LoadTable() {
    oYarisugiProbability table =null;

    string assetName = TableName();
    string assetPath = "Data";

    FactoryAssetFromAssetBundle<oYarisugiProbability> factory = new FactoryAssetFromAssetBundle<oYarisugiProbability>();
    table = factory.load(assetPath, assetName);

    if (table == null) {
      return false;
    }

    // The table is sorted before it is stored, and the draw walks entries in this sorted order.
    table.Sort();
    m_table = table;
    return true;
  }

  private void Init0() {
    bool r = LoadTable();

    if (!r) {
      Debug.LogError("no-data");
      return;
    }
  }

  /// <summary>
  /// シナリオを読み込んでおく。
  /// </summary>
  public void Load(int nScnId) {
    int[] nScnIds = { nScnId };

    cScenarioManager s_man = cScenarioManager.Instance;
    s_man.LoadScenarioAll (nScnIds);
  }

  /// <summary>
  /// Levelで範囲を絞る。
  /// </summary>
  /// <returns>The by level.</returns>
  /// <param name="list0">List0.</param>
  /// <param name="nMinLv">N minimum lv.</param>
  /// <param name="nMaxLv">N max lv.</param>
  private cSkillData[] SelectByLevel(cSkillData[] list0, int nMinLv, int nMaxLv) {
    int i, maxY;
    int tgtLv;
    List<cSkillData> list1 = new List<cSkillData>();

    maxY = list0.Length;

    list1.Clear ();
    // Null entries are skipped and both bounds are inclusive. No match gives null rather than an
    // empty array, which the caller treats as an empty tier.
    for (i=0; i < maxY; i++) {
      if (list0[i] == null) {
        continue;
      }
      tgtLv = list0 [i].SkillLevel;
      if ((nMinLv <= tgtLv) && (tgtLv <= nMaxLv)) {
        list1.Add (list0 [i]);
      }
    }
    if (list1.Count <= 0) {
      return null;
    }
    return list1.ToArray ();
  }

  /// <summary>
  /// 引数のリストからランダムに値を返す
  /// </summary>
  /// <returns>The random.</returns>
  /// <param name="list0">List0.</param>
  private int ChooseRandom(cSkillData[] list0) {
    if (list0 == null) {
      return -1;
    }
    // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 1.
    return UnityEngine.Random.Range(0, list0.Length);
  }

  /// <summary>
  /// Yarisugi Demo 用.
  /// ヤリスギデモを引いた時に、次の抽選を避ける。
  /// </summary>
  private int ChooseYarisugiDemo(cSkillData[] list0) {
    int i, j, r;
    int maxY = Table.Count;
    int tgtLv, maxLv;
    cSkillData[] list1 = null;
    cSkillData[][] z = new cSkillData[maxY][];

    // The first window reaches up to this large bound, and each later window ends one below the
    // previous entry's level. For example, entry levels 5 then 3 give windows 5 to 99999999, then
    // 3 to 4.
    maxLv = 99999999;
    for (i=0; i < maxY; i++) {
      oYarisugiProbability1 a = Table.Get (i);
      tgtLv = a.Level;
      list1 = SelectByLevel (list0, tgtLv, maxLv);
      maxLv = tgtLv - 1;

      z [i] = list1;
      if (list1 == null) {
        continue;
      }

      // The roll runs from 0 to 99, so Rate 30 hits 30 times in 100 and Rate 100 always hits.
      r = UnityEngine.Random.Range(0, 100);
      if (r < a.Rate) {
        j = ChooseRandom (list1);
        if (list1 [j] == null) {
          return 0;
        }
        return list1 [j].YarisugiId;
      }
    }
    //こないはず
    for (i=maxY-1; i >= 0; i--) {
      if (z [i] == null) {
        continue;
      }
      j = ChooseRandom (z [i]);
      if (z [i] [j] == null) {
        return 0;
      }
      return z [i] [j].YarisugiId;
    }
    // Reached only when no window held any candidate.
    Debug.LogError("illegal skill-data.");
    return 0;
  }

  /// <summary>
  /// ヤリスギデモ用
  /// どうしても通常ステージに持って行くのが大変なのでスタティックっぽいかんじで書きます
  /// </summary>
  /// <param name="roundInfo">Round info.</param>
  public int ChooseYarisugiDemo(cRoundInfo roundInfo) {
    // Only the race doll at index 0 is considered.
    cRaceDollInfo raceDoll = roundInfo.GetRaceDollInfo(0);
    List<cSkillPart> list0 = raceDoll.SkillList;
    List<cSkillData> list1 = new List<cSkillData> ();

    list1.Clear ();
    foreach (cSkillPart data in list0) {
      string id = data.mSkillId;
      int lv = data.mSkillLevel;
      cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(id, lv);
      if (skillData == null) {
        continue;  //ありえないはず。
      }
      // Skills whose data has YarisugiId 0 are not candidates.
      if (skillData.YarisugiId == 0) {
        continue;  //これは、違うはず(ヤリスギフラグがたってない)
      }
      list1.Add (skillData);
    }

    Debug.Log ("---------------------------- maybe. cnt:" + list1.Count);
    foreach (cSkillData data in list1) {
      Debug.Log ("- skill:" + data.Name + "_" + data.SkillLevel);
    }

    // No candidates give 0. A single candidate returns its id directly, so the table rates never
    // apply to it.
    if (list1.Count == 0) {
      return 0;
    }
    if (list1.Count == 1) {
      int y = (int)list1 [0].YarisugiId;
      return y;
    }

    int j = ChooseYarisugiDemo (list1.ToArray ());
    return j;
  }
}
