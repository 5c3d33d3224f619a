/// <summary>
/// GUIの階層: the index of a layer in a scene's mGUIObjectNames; the window is the first.
/// </summary>
public enum eGUIDepth
{
	Window,
}
