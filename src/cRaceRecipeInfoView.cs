using UnityEngine;

/// <summary>
/// レースレシピの表示: the title and text of the "RaceRecipe" menu text.
/// </summary>
public class cRaceRecipeInfoView : MonoBehaviour
{
	private string mTitleName	= "cmn_font(title)";
	private string mBodyName	= "cmn_font(body)";

	public void SetInfo()
	{
		cMenuTextManager textManager = cMenuTextManager.GetManager();
		if (textManager == null)
		{
			return;
		}
		// Entry 1 is the title and entry 2 the text, as for the other menu texts.
		string[] texts = textManager.GetMenuTexts("RaceRecipe");
		if (texts == null || texts.Length <= 2)
		{
			return;
		}
		cNguiUtl.SetLabel(transform.FindChild(mTitleName), texts[1]);
		cNguiUtl.SetLabel(transform.FindChild(mBodyName), texts[2]);
	}
}
