/// <summary>
/// ドール作成レシピ情報.
/// </summary>
public class cDollCreateRecipeInfo
{
	// ******** ******** ******** ******** 

	public cDollCreateRecipeInfo
	(
		uint	recipeNo,
		string	resutlDollId,
		string	baseDollId,
		cMaterialInfo[] materials,
		int		price
	)
	{
		// All five values are stored unchecked, and no member changes them after construction.
		this.mRecipeNo = recipeNo;
		this.mResultDollId = resutlDollId;
		this.mBaseDollId = baseDollId;
		// The materials array is kept by reference, so edits made by the caller after construction
		// show through Materials.
		this.mMaterials = materials;
		this.mPrice = price;
	}

	// ******** ******** ******** ******** 
	// public.

	public uint RecipeNo { get { return this.mRecipeNo; } }
	public string ResultDollId { get { return this.mResultDollId; } }
	public string BaseDollId { get { return this.mBaseDollId; } }
	/// <summary>
	/// Returns the stored array itself, so changing its elements changes this recipe.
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
