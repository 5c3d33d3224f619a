/// <summary>
/// Tween groups of the scale tweens on screen items.
/// </summary>
public class uTweenScaleItem
{
	public enum TWEEN_SCALE_ITEM
	{
		SCREEN_CENTER		// 画面中央の座標補正 (the tweens' default group)
	}
}
