/*
 * Wraps GetGachaPrizeList: AttachComponent passes it the gacha id, and a success stores the
 * received GachaDetailInfo, readable through the property, before completing with Succeeded(null).
 * A continue code passes the mode to Retry.
 */
using EvviNix.Game.Const;

public class cGetGachaPrizeListReqest : cAPIModuleRequest<GetGachaPrizeList>, ApiModuleBase.IMessageHandlerBase, GetGachaPrizeList.IMessageHandler
{
    private GetGachaPrizeList.GachaDetailInfo mGachaDetailInfo;

    public GetGachaPrizeList.GachaDetailInfo GachaDetailInfo { get { return this.mGachaDetailInfo; }}

	public void AttachComponent(uint gachaId)
	{
		base.AttachComponent();
		if (this.mLoadModule != null) {
			this.mLoadModule.Req_GachaId = gachaId;
		}
    }
    
    public void IGetGachaPrizeListSucceeded(GetGachaPrizeList.GachaDetailInfo info)
    {
        Debug.Log("********************** GETGACHAPRIZELIST SUCCEEDED ************************");
        // Stored before Succeeded runs, so the GachaDetailInfo property already holds the data
        // once the request reports completion.
        this.mGachaDetailInfo = info;
        GetGachaPrizeListSucceeded();
    }
	
	public void IHasNeedContinueCode(GetGachaPrizeList.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY "+ current_mode  +"  ************************");
		Retry((int)current_mode);
	}

    private void GetGachaPrizeListSucceeded()
    {
        Succeeded(null);
    }
    
	protected override eApiInfo GetAPIInfo()
	{
        return eApiInfo.GetGachaPrizeList;
	}
}
