/*
 * Keeps the device idle timer disabled while any caller id holds a request, and calls the plugin
 * only when the set of ids goes from empty to non-empty or back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 共通ユーティリティ.
/// </summary>
public class CommonUtility
{
    private static Dictionary<string, int> IdleTimerDisabledMap = new Dictionary<string, int>();

    public static void IdleTimerDisabledWithId(string id, bool disabled)
    {
        // Example: A disables (plugin told true), B disables (no call), A enables (one id left, no
        // call), B enables (empty, plugin told false). Repeated requests for the same id change
        // nothing.
        if(IdleTimerDisabledMap.ContainsKey(id))
        {
            if(!disabled)
            {
                IdleTimerDisabledMap.Remove(id);
                if(IdleTimerDisabledMap.Count == 0)
                {
					PluginInterface.IdleTimerDisabled(false);
                }
            }
        }
        else
        {
            if(disabled)
            {
                if(IdleTimerDisabledMap.Count == 0)
                {
					PluginInterface.IdleTimerDisabled(true);
                }
                IdleTimerDisabledMap.Add(id, 0);
            }
        }
    }
   
	public static void ClearAllIdleTimerDisabled()
	{
		IdleTimerDisabledMap.Clear();

	    PluginInterface.IdleTimerDisabled(false);
	}
}
