/*
 * Sets up an event button through the base SetEventButtonInfo, always passing true as its flag.
 */
using UnityEngine;

public class cProgressEventButtonInfoView : cEventButtonInfoView
{
    public void SetProgressEventButtonInfo(cEventButtonInfo info)
    {
        SetEventButtonInfo(info, true);
    }
}
