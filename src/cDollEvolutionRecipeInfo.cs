/// <summary>
/// 進化レシピ情報.
/// </summary>
public class cDollEvolutionRecipeInfo
{
	// ******** ******** ******** ******** 

	public cDollEvolutionRecipeInfo
	(
		uint	recipeNo,
		string	resutlDollId,
		string	baseDollId,
		cMaterialInfo[] materials,
		int		price
	)
	{
		// All five values are stored as given, and the class has no setters.
		this.mRecipeNo = recipeNo;
		this.mResultDollId = resutlDollId;
		this.mBaseDollId = baseDollId;
		// The materials array is a reference, so edits made by the caller later appear through
		// Materials.
		this.mMaterials = materials;
		this.mPrice = price;
	}

	// ******** ******** ******** ******** 
	// public.

	public uint RecipeNo { get { return this.mRecipeNo; } }
	public string ResultDollId { get { return this.mResultDollId; } }
	public string BaseDollId { get { return this.mBaseDollId; } }
	/// <summary>
	/// Hands out the stored array, so element changes by a reader affect this recipe too.
	/// </summary>
	public cMaterialInfo[] Materials { get { return this.mMaterials; } }
	public int Price { get { return this.mPrice; } }
	
	// ******** ******** ******** ******** 

	private uint mRecipeNo;
	private string mResultDollId;
	private string mBaseDollId;
	private cMaterialInfo[] mMaterials;
	private int mPrice;
}
