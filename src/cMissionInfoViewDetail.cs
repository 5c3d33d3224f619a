/*
 * Shows a mission's total round count and total round cost as text on two NGUI labels assigned in
 * the inspector. SetMissionInfo feeds both setters from a cMissionInfoDetail, and each setter does
 * nothing when its object or its UILabel is missing.
 */
using UnityEngine;
//
// ミッション情報を表示する
//
public class cMissionInfoViewDetail : MonoBehaviour 
{
    public GameObject mTotalRoundNumObject;
    public GameObject mTotalRoundCostObject;
    
    /// <summary>
    /// A null info leaves both labels as they were.
    /// </summary>
    public void SetMissionInfo(cMissionInfoDetail info)
    {
        if (info == null)
        {
            return; 
        }

        SetTotalRoundNum(info.TotalRoundCount);
        SetTotalRoundCost(info.TotalRoundCost);

    }

    public void SetTotalRoundNum(int roundNum)
    {
        if (mTotalRoundNumObject == null)
        {
            return;
        }

        UILabel label = mTotalRoundNumObject.GetComponent<UILabel>();
        if (null == label)
        {
            return;
        }
        label.text = roundNum.ToString();


    }

    public void SetTotalRoundCost(int roundCost)
    {
        if (mTotalRoundCostObject == null)
        {
            return;
        }

        UILabel label = mTotalRoundCostObject.GetComponent<UILabel>();
        if (null == label)
        {
            return;
        }
        label.text = roundCost.ToString();
    }

  
}
