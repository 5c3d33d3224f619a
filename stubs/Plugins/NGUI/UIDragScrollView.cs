// Replaces NGUI's UIDragScrollView: the scroll view that presses, drags and wheel turns on its object would move; none come, so it keeps it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
