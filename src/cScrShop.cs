/// <summary>
/// Derives from cParentScene and adds only an empty constructor.
/// </summary>
public class cScrShop : cParentScene 
{
	public cScrShop()
	{
	}
}
