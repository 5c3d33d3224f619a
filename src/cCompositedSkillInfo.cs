/// <summary>
/// コンポジットシステムの情報.
/// </summary>
public class cCompositedSkillInfo {

	/// <summary>
	/// The argument is stored as SkillId and defaults to an empty string.
	/// </summary>
	public cCompositedSkillInfo( string strCtg = "" ) {
		this.SkillId = strCtg;
		this.Name = string.Empty;
		// Levels and stars all start at zero. Nothing checks After against Before, or stars
		// against MaxStar.
		this.BeforeLevel = 0;
		this.AfterLevel = 0;
		this.BeforeStar = 0;
		this.AfterStar = 0;
		this.MaxStar = 0;
		// Rarity starts at -1, not 0.
		this.Rarity = -1;
	}
	
	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// スキルIDを返す.
	/// </summary>
	/// <value>The identifier.</value>
	public string SkillId { get; set; }

	/// <summary>
	/// スキル名を返す.
	/// </summary>
	/// <value>The identifier.</value>
	public string Name { get; set; }

	/// <summary>
	/// 素材前スキルレベルを返す.
	/// </summary>
	/// <value>The before level.</value>
	public int BeforeLevel { get; set; }

	/// <summary>
	/// 素材後スキルレベルを返す.
	/// </summary>
	/// <value>The before level.</value>
	public int AfterLevel { get; set; }

	/// <summary>
	/// 素材前星数を返す.
	/// </summary>
	/// <value>The before star.</value>
	public int BeforeStar { get; set; }

	/// <summary>
	/// 素材後星数を返す.
	/// </summary>
	/// <value>The before star.</value>
	public int AfterStar { get; set; }

	/// <summary>
	/// 星最大ＭＡＸを返す.
	/// </summary>
	/// <value>The max star.</value>
	public int MaxStar { get; set; }

	/// <summary>
	/// レアリティを返す.
	/// </summary>
	/// <value>The rarity.</value>
	public int Rarity { get; set; }
}
