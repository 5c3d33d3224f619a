// Replaces NGUI's UIDraggablePanel: the scroll view under its older name.
using UnityEngine;

public class UIDraggablePanel : UIScrollView
{
}
