using UnityEngine;
using System;

/// <summary>
/// 調教の一時データ("Data"バンドルの tmpRareTrainData)
/// </summary>
[Serializable]
public class oTmpTrainData : ScriptableObject
{
}
