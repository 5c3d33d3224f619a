/*
 * Tracks which scenes are currently waiting, each at most once. Enter adds a scene, Exit removes
 * it, and TaskCount reports how many remain. Enter ignores duplicates and Exit ignores unknown
 * scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitListener : IWaitListener
{
    public int TaskCount
    {
        get
        {
            return task_list.Count;
        }
    }

    List<cSceneBase> task_list = new List<cSceneBase>();

    public void Enter(cSceneBase _this)
    {
        // すでに登録済みの場合は何もしない
        if (task_list.Contains(_this) == true)
        {
            return;
        }

        task_list.Add(_this);
    }

    public void Exit(cSceneBase _this)
    {
        if (task_list.Contains(_this) == true)
        {
            task_list.Remove(_this);
        }
    }

    public void Clear()
    {
        task_list.Clear();
    }
}
