using UnityEngine;

/// <summary>
/// ラウンドパネル情報
/// </summary>
public class cRoundPanelInfo
{
    /// <summary>
    /// ラウンドNo
    /// </summary>
    public int RoundNo { get; protected set; }
	/// <summary>
	/// RoundNum, CourseLength, Difficulty, CourseData and NPCCombatPower are left unset by the
	/// constructor and filled in afterwards.
	/// </summary>
	public int RoundNum { get; set; }
	
	/// <summary>
	/// 予算
	/// </summary>
	public int Cost { get; protected set; }

	/// <summary>
	/// コース名
	/// </summary>
	public string CourseName { get; protected set; }
	public float CourseLength { get; set; }

	/// <summary>
	/// 難度
	/// </summary>
	public int Difficulty { get; set; }

    /// <summary>
    /// ミステリーボックスリスト
    /// </summary>
    public cMisteryBoxInfo[] BoxList { get; protected set; }

    /// <summary>
    /// コースデータ
    /// </summary>
    public cCourseData CourseData { get; set; }
    
    /// <summary>
    /// NPCステータス
    /// </summary>
    public uint NPCCombatPower { get; set; }

    /// <summary>
    /// コンストラクター
    /// </summary>
    public cRoundPanelInfo(int roundNo, int cost, string courseName, cMisteryBoxInfo[] boxList)
    {
        this.RoundNo = roundNo;
        this.Cost = cost;
        this.CourseName = courseName;
        this.BoxList = boxList;
    }
}
