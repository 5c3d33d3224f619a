using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// cInheritSkillFrameList reads these rows in list order, as ascending GeAge and ascending
/// FrameNum.
/// </summary>
[System.Serializable]
public class cInheritSkillFrameData : ScriptableObject
{
	// スキルとフレーム情報
	[SerializeField] private List<cInheritSkillFrame> SkillFrames;

	/// <summary>
	/// フレームリスト
	/// </summary>
	public List<cInheritSkillFrame> Frames{ get{return SkillFrames;}}
}

/// <summary>
/// One row: from age GeAge upward, display lasts FrameNum frames.
/// </summary>
[System.Serializable]
public class cInheritSkillFrame
{
	// 適用年齢
	[SerializeField] private int geAge;
	// 表示時間(フレーム数)
	[SerializeField] private int frameNum;

	/// <summary>
	/// 適用年齢
	/// </summary>
	public int GeAge{ get{return geAge;}}

	/// <summary>
	/// 表示時間(フレーム数)
	/// </summary>
	public int FrameNum { get{return frameNum;}}


}
