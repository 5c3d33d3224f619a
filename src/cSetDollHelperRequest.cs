/*
 * Sends a doll helper choice, made of a helper id, a doll pid and a helper point value, through
 * SetDollHelper and reports the result through the base request flow. Both success messages end in
 * Succeeded, one with a SetDollHelperResult and the empty one with null, and a need-continue
 * message retries in its mode.
 */
using UnityEngine;

using EvviNix.Game.Const;

public class cSetDollHelperRequest : cAPIModuleRequest<SetDollHelper>, SetDollHelper.IMessageHandler
{

	public cSetDollHelperRequest()
    {
	}

    /// <summary>
    /// The three arguments are set only when base.AttachComponent() has produced mLoadModule.
    /// </summary>
    public void AttachComponent(string helperId, uint dollPid, int helperPoint)
    {
        base.AttachComponent();

        if (mLoadModule != null) {
        	mLoadModule.Req_HelperId = helperId;
        	mLoadModule.Req_DollPid = dollPid;
        	mLoadModule.Req_HelperPoint = helperPoint;
        }
    }

    //--- IMessageHandler ---
    public void ISetDollHelperSucceeded( SetDollHelper.SetDollHelperResult helper_result )
    {
        Debug.Log("********************** SETDOLLHELPER SUCCEEDED ************************");

        Succeeded(helper_result);
    }

    public void ISetDollHelperEmptySucceeded()
    {
        Debug.Log("********************** SETDOLLHELPEREMPTY SUCCEEDED ************************");

        // An empty success passes null, so code that reads the result must accept null here.
        Succeeded(null);
    }

    public void IHasNeedContinueCode( SetDollHelper.eMode current_mode )
    {
        Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");

        // The mode is passed to Retry as its int value.
        Retry((int) current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.SetDollHelper;
    }
}
