/*
 * Holds one training unlock condition row. Its unique key joins the training id and the condition
 * type name with a dot, for example "12." followed by the type name.
 */
using System;
using UnityEngine;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
  /// <summary>	IDB詳細実装.	</summary>
  [System.Serializable]
  public class MstTrainingUnlock : ISKLEntry
  {
    public uint trainingId;
    //--------------------------condition
    public eTrainingConditionType conditionType;
    public string conditionValue;  // 使いやすいように string で.
    public string conditionText;

    public MstTrainingUnlock()
    {
    }

    //~~~~~~~~ ISKLEntry

    public string GetUniqueKey()
    {
      return trainingId.ToString() + "." + conditionType.ToString();
    }
  };
}
