/// <summary>
/// ドール作成情報.
/// </summary>
public class cDollCreateInfo {

	// ******** ******** ******** ******** 
	
	/// <summary>
	/// 情報を設定する.
	/// </summary>
	public cDollCreateInfo( cMenuDollStatusInfo statusInfo, cDollCreateRecipeInfo dollRecipe ) {
		// Pairs a status info with its creation recipe. Both are stored as given, and nulls are
		// accepted.
		this.mStatusInfo = statusInfo;
		this.mDollRecipe = dollRecipe;
	}

	// ******** ******** ******** ******** 
	// public.

	/// <summary>
	/// ステータス情報を返す.
	/// </summary>
	/// <value>The status info.</value>
	public cMenuDollStatusInfo StatusInfo { get { return this.mStatusInfo; } }

	/// <summary>
	/// レシピを返す.
	/// </summary>
	/// <value>The doll recipe.</value>
	public cDollCreateRecipeInfo DollRecipe { get { return this.mDollRecipe; } }

	// ******** ******** ******** ******** 

	private cMenuDollStatusInfo mStatusInfo;
	private cDollCreateRecipeInfo mDollRecipe;
}
