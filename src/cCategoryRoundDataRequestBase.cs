/*
 * Generic request wrapper for CategoryRoundData modules. AttachComponent attaches the module and
 * passes it the category id. The module's loaded and retry messages become Succeeded and Retry on
 * cAPIModuleRequest. Subclasses only choose T, which decides the API that GetAPIInfo reports.
 */
using UnityEngine;

using EvviNix.Game.Const;

public class cCategoryRoundDataRequestBase<T> : cAPIModuleRequest<T>, CategoryRoundData.IMessageHandler where T : CategoryRoundData
{
	public cCategoryRoundDataRequestBase() : base()
	{}

	public void AttachComponent( string categoryId ) {
		base.AttachComponent();
		if( mLoadModule != null ) {	// ApiModuleがない場合も多い
			T module = mLoadModule;
			module.Req_CategoryID = categoryId;
		}
	}

	#region 
	#region Responce　IRoundDataLoadingSucceeded
	public void IRoundDataLoadingSucceeded()
	{
		Debug.Log("********************** ROUND LOAD SUCCESS ************************");
		Succeeded();
	}
    public void IHasNeedContinueCode(CategoryRoundData.eMode current_mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);
    }
    #endregion
    #endregion

    protected override eApiInfo GetAPIInfo()
	{
		T module = mLoadModule;		// 継承先でGetComponent<TYPE>はできないので
		return module.MstRoundApiName;
	}
}
