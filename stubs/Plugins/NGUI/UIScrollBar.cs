// Replaces NGUI's UIScrollBar: the slider that shows where a scroll view stands.
using UnityEngine;

public class UIScrollBar : UISlider
{
}
