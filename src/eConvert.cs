/// <summary>
/// テキスト表の並び: entry 0 is the key of the text, then its title and its body.
/// </summary>
public enum eConvert
{
	title	= 1,
	body,
}
