/*
 * Runs a NotificationPurchaseStart module and turns its messages into outcomes. Success calls
 * Succeeded, parse and server errors call optional delegates, and a network error shows an OK
 * dialog keyed ConnectError. AttachComponent attaches the module through the base class and then
 * passes it the product id.
 */
using EvviNix.Game.Const;
using GameSys.Data;

public class cNotificationPurchaseStartRequest : cAPIModuleRequest<NotificationPurchaseStart>, ApiModuleBase.IMessageHandlerBase, NotificationPurchaseStart.IMessageHandler
{
    public delegate void JsonParseErrorDelegate();
    public delegate void ServerErrorDelegate();

    public bool IsJsonParseError { get; set; }

    ///----------------------------------------------------------------------------------
    // 供給側がメッセージを受け取るコンポーネントのアタッチ.
    ///----------------------------------------------------------------------------------
    public void AttachComponent(string productId)
    {
        // デフォルトアタッチ.
        base.AttachComponent();

        // If the base attach produced no module, the product id is dropped.
        if (mLoadModule != null)
        {
            mLoadModule.ProductId = productId;
        }
    }

    public JsonParseErrorDelegate JsonParseErrorCallback { get; set; }
    public ServerErrorDelegate ServerErrorCallback { get; set; }

    public void INoticePurcaseStartSucceeded()
    {
        Succeeded();
    }

    public void IJsonParseError()
    {
        // Both callbacks are optional, and nothing happens when one is unset.
        if (JsonParseErrorCallback != null)
        {
            JsonParseErrorCallback();
        }
    }

    public void IServerError()
    {
        if (ServerErrorCallback != null)
        {
            ServerErrorCallback();
        }
    }

    public void ICommNetworkError(eApiResultCode err_code)
    {
        // Builds an OK dialog from the ConnectError texts, tagged with this request's API and the
        // network error code.
        SetDialog(new ErrorDialogInfo
        (
            eDialogType.OK,
            "ConnectError",
            GetAPIInfo(),
            err_code
        ));
    }

    // 該当APIのAPIInfoを返す.
    protected override eApiInfo GetAPIInfo()
    {
        // PaymentTransaction is also the API that NotificationPurchaseStart posts to.
        return eApiInfo.PaymentTransaction;
    }
}
