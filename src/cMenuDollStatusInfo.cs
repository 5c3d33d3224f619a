/// <summary>
/// メニュー内人形関連ステータス情報
/// </summary>
public class cMenuDollStatusInfo : cStatusInfo
{
	// 好感度ランク
	private int			mFavorabilityRating;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="pow">パワー</param>
	/// <param name="spd">スピード</param>
	/// <param name="tec">テクニック</param>
	/// <param name="stm">スタミナ</param>
	/// <param name="men">メンタル</param>
	/// <param name="hea">ヘッド</param>
	/// <param name="gau">ガッツ</param>
	/// <param name="fav">好感度ランク</param>
	public cMenuDollStatusInfo(int pow, int spd, int tec, int stm, int men, int hea, int gau, int fav = 0) : base(pow, spd, tec, stm, men, hea, gau)
	{
		mFavorabilityRating = fav;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="param">パラメータ</param>
	/// <param name="fav">ふぃーりんぐ意レベル</param>
	public cMenuDollStatusInfo(cPartsParam param, int fav) : base(param)
	{
		mFavorabilityRating = fav;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="statusInfo">ステータス情報</param>
	/// <param name="fav">好感度ランク</param>
	public cMenuDollStatusInfo(cStatusInfo statusInfo, int fav) : base(statusInfo)
	{
		mFavorabilityRating = fav;
	}

	/// <summary>
	/// プロパティ:FavorRate
	/// LevelInfoのgetter
	/// </summary>
	public int FavorRate
	{
		// Returns the raw favorability value. FavorabilityRating gives the 1 to 5 rank derived
		// from it.
		get {
			// 2017.11.1 親愛度にポイントで推移
			// 好感度ランクは整数で返す
			return mFavorabilityRating;
		}
	}
	
	/// <summary>
	// プロパティ: FavorabilityRating
	// 好感度ランクのgetter
	/// </summary>
	public int FavorabilityRating
	{
		get
		{
			// Maps the raw favorability value to a rank from 1 to 5. For example, 25 gives 1, 26
			// gives 2, 130 gives 3, 131 gives 4 and 176 or more gives 5. Values of 0 or below also
			// give 1.
			int level = 1;
			if (mFavorabilityRating >= 176)
			{
				level = 5;
			}
			else if (mFavorabilityRating >= 131)
			{
				level = 4;
			}
			else if (mFavorabilityRating >= 71)
			{
				level = 3;
			}
			else if (mFavorabilityRating >= 26)
			{
				level = 2;
			}
			else
			{
				level = 1;
			}
			return level;
		}
	}

}
