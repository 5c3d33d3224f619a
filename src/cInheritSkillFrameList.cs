/*
 * Answers age and frame-count lookups over the frame list from cInheritSkillFrameData, relying on
 * list order: FrameNum maps an age to frames, MinAge maps frames back to an age, and Times builds
 * on MinAge.
 */
using System.Collections.Generic;
using System.Linq;

public class cInheritSkillFrameList
{
	private List<cInheritSkillFrame> SkillFrames;

	public cInheritSkillFrameList()
	{
		cInheritSkillFrameData datas = cDataContainerUtl.LoadOriginalData<cInheritSkillFrameData>();
		// If loading returns null, SkillFrames stays null.
		if(datas!=null)
		{
			SkillFrames = datas.Frames;
		}
	}

	/// <summary>
	/// 与えられた年齢に対する表示時間を取得
	/// </summary>
	/// <returns>フレーム数</returns>
	/// <param name="age">年齢.</param>
	public int FrameNum(int age)
	{
		// Takes the last entry at or below age; with GeAge 0, 10, 20, age 15 picks the 10 entry.
		cInheritSkillFrame frame = SkillFrames.FindLast( v => age >= v.GeAge );
		if(frame == null){return 0;}
		return frame.FrameNum;

	}

	/// <summary>
	/// 与えられた表示時間に当てはまる最小の年齢
	/// </summary>
	/// <returns>年齢.</returns>
	/// <param name="frame">フレーム数.</param>
	public int MinAge(int frame)
	{
		// First entry whose FrameNum is at least frame; if there is none, the result is
		// int.MaxValue.
		cInheritSkillFrame f = SkillFrames.Find( v => frame <= v.FrameNum );
		if(f == null){ return int.MaxValue;}
		return f.GeAge;
	}

	/// <summary>
	/// あと何回表示されるか
	/// </summary>
	/// <returns>表示回数</returns>
	/// <param name="age">現在の年齢</param>
	/// <param name="frame">現在表示しているフレーム数.</param>
	public int Times(int age,int frame)
	{
		int minAge = MinAge(frame);
		if(minAge <= age)
		{
			return 0;
		}
		// E.g. MinAge 12 at age 10 returns 2.
		return minAge - age;
	}

	/// <summary>
	/// リスト内の最大フレーム数
	/// </summary>
	/// <returns>表示回数</returns>
	public int MaxFrameNum ()
	{
		cInheritSkillFrame f = SkillFrames.LastOrDefault();
		if(f == null)
		{
			return int.MaxValue;
		}
		else
		{
			return f.FrameNum;
		}
	}
}
