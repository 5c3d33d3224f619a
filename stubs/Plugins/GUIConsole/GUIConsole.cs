// Stand-in for the on-screen log console: it keeps whether it is shown and draws nothing.
using UnityEngine;

public class GUIConsole : MonoBehaviour
{
	public enum LogFilter
	{
		Log,
		Warning,
		Error,
		All,
	}

	public bool isShow { get; private set; }

	public void Show()
	{
		isShow = true;
	}

	public void Hide()
	{
		isShow = false;
	}
}
