/// <summary>
/// ダイアログの重ね方, as the layer that cScrCommon gives a dialog: Current keeps the dialog on
/// the UI layer with the camera it already has.
/// </summary>
public static class eDialogStackType
{
	public const int Current = cLayer.UI;
}
