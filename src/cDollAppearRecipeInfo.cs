/// <summary>
/// 出現レシピ情報.
/// </summary>
public class cDollAppearRecipeInfo
{
	// ******** ******** ******** ******** 

	public cDollAppearRecipeInfo
	(
		uint	recipeNo,
		string	resutlDollId,
		string[]	baseDollIds,
		cMaterialInfo[] materials,
		int		price
	)
	{
		// The constructor assigns the five values without checks, so null ids or arrays are stored
		// as they are.
		this.mRecipeNo = recipeNo;
		this.mResultDollId = resutlDollId;
		// Arrays are stored by reference, so later changes the caller makes to baseDollIds or
		// materials show through the properties.
		this.mBaseDollIds = baseDollIds;
		this.mMaterials = materials;
		this.mPrice = price;
	}

	// ******** ******** ******** ******** 
	// public.

	public uint RecipeNo { get { return this.mRecipeNo; } }
	public string ResultDollId { get { return this.mResultDollId; } }
	/// <summary>
	/// Returns the stored array itself, and unlike the create and evolution recipes it holds
	/// several base dolls.
	/// </summary>
	public string[] BaseDollIds { get { return this.mBaseDollIds; } }
	public cMaterialInfo[] Materials { get { return this.mMaterials; } }
	public int Price { get { return this.mPrice; } }
	
	// ******** ******** ******** ******** 

	private uint mRecipeNo;
	private string mResultDollId;
	private string[] mBaseDollIds;
	private cMaterialInfo[] mMaterials;
	private int mPrice;
}
