/*
 * Returns the tween list saved in temporary storage under "groupTweens", or null when nothing is
 * saved or the stored value is not a List<UITweener>.
 */
using UnityEngine;
using System.Collections.Generic;

public class cTweenGroup : MonoBehaviour {
	public const int SCENE_START	= 100;
	public const int SCENE_END		= 101;
	public const int SCENE_PROGRESS	= 200;
	
	//静的に保存しているTween一覧を取得.
	public static List<UITweener> GetGroups()
	{
		object storage = SingletonFactory<cTemporaryStorage>.getInstance().Load("groupTweens");
		return storage as List<UITweener>;
	}
}
