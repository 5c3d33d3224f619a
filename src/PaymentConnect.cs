/*
 * Talks to the payment server in two modes: fetching the list of purchasable products, and
 * submitting a store receipt for verification. Callers register one IMessageHandler with
 * SetListener and then call RequestProductList, RequestPaymentPlatform or RetryPaymentPlatform;
 * each of these resets the retry counter and starts CoMain with the chosen mode. CoMain posts the
 * request and polls until the matching callback clears ResWait. The callbacks turn each server
 * code into an eMessageHandler value for the listener, and on DbReadFailed they restart the
 * request until RetryCount is reached. The receipt is deflated, encrypted with the session key and
 * Base64 encoded before it is sent.
 */
using UnityEngine;
using System.Collections;
using System;

public class PaymentConnect : ApiModuleBase
{
	public enum eMode
	{
		Default,
		GetPaymentProductList,  ///< 商品リスト取得
		PaymentPlatform,		///< 決済
	}
	
	public interface IMessageHandler {
		void IConnectHandling(eMode mode, eMessageHandler message, object result);
	}
	
	public enum eMessageHandler {	
		ISuccess,
		IFailed,
		IFatality,
		ITimeout,
		ICancel,
		ISomeFailed,
		IProcessed,
	}
	
	/// <summary>
	/// While no listener is registered, every notification is dropped, including errors and
	/// timeouts. In the payment path, the purchase total and tracking updates are skipped as well.
	/// </summary>
	private IMessageHandler		mListener = null;

	public PaymentConnect()
	{
	}
	
	/// <summary>
	/// Read from ConfigSelector on every access, so a changed config applies to the next
	/// comparison.
	/// </summary>
	private int RetryCount
	{
		get{return SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount;}
	}
	
	
	[Serializable]
	public class ResultPaymentProduct {
		[Serializable]
		public class ProductList {
			public string product_id; // 商品ID
			public int price; // 値段
			public string name; // 商品名
			public int item_quantity; // 用途不明
		}
		public ProductList[] productList; // 決済可能な商品リスト
	}
		
	protected override IEnumerator CoMain()
	{
		switch((eMode)Mode) {
		// Default is handled the same way as a product-list request.
		case eMode.Default:
		case eMode.GetPaymentProductList:
			{
				ResWait = true;
				ResSuccess = false;

				//APIパケット初期化
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				
				//APIパケット設定
				//商品リスト取得
				APIPacket.Delegate = new PacketBase.DelegateMethod(_GetPaymentProductList_DelegateWithData);
				APIPacket.SetParam("provider_id",2);
				//APIパケット送信
				APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.GetPaymentProductList);
				//レスポンスまで待機
				while(ResWait){
					yield return genDefaultApiResponceWaitObject();
				}
			}
			break;
			
		case eMode.PaymentPlatform:
			{
				ResWait = true;
				ResSuccess = false;

				//APIパケット初期化
				APIPacket.ClearPacket();
				APIPacket.InitPacket();
				
				//APIパケット設定
				//決済
				APIPacket.Delegate = new PacketBase.DelegateMethod(_PaymentApple_DelegateWithData);
				APIPacket.SetParam("age_type", post_age_type);
				// The retry callback rebuilds the encrypted data parameter from the current
				// session key when the packet is resent. It is detached after the wait so it
				// cannot fire for a later request on the same packet.
				APIPacket.RetryCallback = SetSessionQueryParameter;
				// Called directly once as well, so the first post also carries the data parameter.
				SetSessionQueryParameter();
				//APIパケット送信
				APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.PaymentGoogle);
				//レスポンスまで待機
				while(ResWait){
					yield return genDefaultApiResponceWaitObject();
				}
				
				APIPacket.RetryCallback = null;
			}
			break;
		}
	}
	
	void SetSessionQueryParameter()
	{
		// The old value is removed first so that the rebuilt parameter replaces it rather than
		// sitting beside it.
		APIPacket.RemoveParam("data");
		APIPacket.SetParam("data", this.CryptDataToString(ServerAccess.SessionKey));
	}
	
	string post_data;
	
	int post_age_type;		// 年齢カテゴリ

	/// <summary>
	/// Turns post_data into its wire form in three steps. The UTF-8 bytes are deflated into a
	/// 4096-byte buffer, and the first deflated_data_size bytes are encrypted in place with the
	/// session key. Only those bytes are then Base64 encoded.
	/// </summary>
	string CryptDataToString (string sessionKey)
	{
		Debug.LogError("----- data:\"" + post_data + "\"");

		byte[] utf8_data = System.Text.Encoding.UTF8.GetBytes(post_data);
		byte[] deflated_data = new byte[4096];
		
		int deflated_data_size = PluginInterface.GZDeflate(deflated_data, utf8_data, utf8_data.Length, 3);
		
		string key = sessionKey;
		PackUtility.cryptDataFromKey(true, deflated_data, 0, deflated_data_size, key, true);
		var encoded = Convert.ToBase64String(deflated_data, 0, deflated_data_size);
		
		Debug.LogError("----- encoded:\"" + encoded + "\"");

		return encoded;
	}

	///商品リスト取得レスポンス
	private void _GetPaymentProductList_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		// Null on success; otherwise it holds the error code string built for this API and result,
		// which is passed to the listener as the failure payload.
		String log_data = (result_code == EvviNix.Game.Const.eApiResultCode.Success) ? null : ApiCodeUtility.GetErrorCode(EvviNix.Game.Const.eApiInfo.GetPaymentProductList, result_code);

		switch(result_code) {
		case EvviNix.Game.Const.eApiResultCode.Success:
			if(mListener != null) {
				ResultPaymentProduct _mUserDataResult = null;
				try {
					_mUserDataResult = LitJson.JsonMapper.ToObject<ResultPaymentProduct>(result_data);
					if (_mUserDataResult != null && _mUserDataResult.productList != null)
					{
						ResultPaymentProduct.ProductList[] _tmp1 = _mUserDataResult.productList;
						// Sorts ascending by price; for example, entries priced 480 and 120
						// compare to 360, so 120 comes first.
						Array.Sort(_tmp1, (x, y) => {return x.price - y.price;});
						_mUserDataResult.productList = _tmp1;
					}
				}
				catch(Exception e) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in ResultPaymentProduct");					
				}
				// Reached even when parsing threw, in which case the listener receives ISuccess
				// with a null result.
				mListener.IConnectHandling(eMode.GetPaymentProductList, eMessageHandler.ISuccess, _mUserDataResult);
			}
			this.ResSuccess = true;
			break;
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			// リトライ
			if(++mRetry < RetryCount) {
				reqStart(this.Mode);
			} else if(mListener != null) {
				mListener.IConnectHandling(eMode.GetPaymentProductList, eMessageHandler.ITimeout, log_data);
			}
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			if(mListener != null) {
				mListener.IConnectHandling(eMode.GetPaymentProductList, eMessageHandler.ICancel, log_data);
			}
			break;
		default:
			APIPacket.currentResultDump();
			if(mListener != null) {
				mListener.IConnectHandling(eMode.GetPaymentProductList, eMessageHandler.IFailed, log_data);
			}
			break;
		}
		ResWait = false;
	}
	

	
	
	///決済更新レスポンス
	private void _PaymentApple_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
	{
		String log_data = (result_code == EvviNix.Game.Const.eApiResultCode.Success) ? null : ApiCodeUtility.GetErrorCode(EvviNix.Game.Const.eApiInfo.PaymentGoogle, result_code);

		switch(result_code) {
		case EvviNix.Game.Const.eApiResultCode.Success:
		case EvviNix.Game.Const.eApiResultCode.PaymentProcessed:
		case EvviNix.Game.Const.eApiResultCode.PaymentAppleErrors:
			if(mListener != null) {
				ResultPaymentPlatform _result = null;
				try {
					_result = LitJson.JsonMapper.ToObject<ResultPaymentPlatform>(result_data);
				}
				catch(Exception e) {
					Debug.LogException(e);
					Debug.LogError("Data parse error in ResultPaymentProduct");					
				}
				// PaymentAppleErrors maps to ISomeFailed and PaymentProcessed to IProcessed, while
				// plain Success stays ISuccess.
				var emssageType = eMessageHandler.ISuccess;
				if(result_code == EvviNix.Game.Const.eApiResultCode.PaymentAppleErrors) {
					emssageType = eMessageHandler.ISomeFailed;
				}
				if(result_code == EvviNix.Game.Const.eApiResultCode.PaymentProcessed) {
					emssageType = eMessageHandler.IProcessed;
				}
				mListener.IConnectHandling(eMode.PaymentPlatform, emssageType, _result);
				
				// AdChecker--------------------------------------------------------------
				if (_result.paymentList != null && _result.paymentList.Length > 0)
				{
					for (int i = 0 ; i < _result.paymentList.Length ; i++)
					{
						string _productId = _result.paymentList[i].product_id;
						int _price = _result.paymentList[i].price;
					
						cAgeVerifyParam.PurchaseTotalPrice += _price;
				
						if (_result.paymentList[i].result == 1)
						{
							SendPaymentLTV(_productId, _price);
						}
					}
				}
				else
				{
					// Without a list, the top-level product_id and price are used, except for
					// PaymentAppleErrors, where nothing is counted or sent.
					if (result_code != EvviNix.Game.Const.eApiResultCode.PaymentAppleErrors)
					{
						string _productId = _result.product_id;
						int _price = _result.price;
					
						cAgeVerifyParam.PurchaseTotalPrice += _price;
				
						SendPaymentLTV(_productId, _price);
					}
				}
				// -----------------------------------------------------------------------
			}
			break;
		case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
			// リトライ
			if(++mRetry < RetryCount) {
				reqStart(this.Mode);
			} else if(mListener != null) {
				mListener.IConnectHandling(eMode.PaymentPlatform, eMessageHandler.ITimeout, log_data);
			}
			break;
		// These payment errors go straight to IFatality, with no retry.
		case EvviNix.Game.Const.eApiResultCode.PaymentFailed:
		case EvviNix.Game.Const.eApiResultCode.PaymentAccessFaied:
		case EvviNix.Game.Const.eApiResultCode.PaymentInvalidResponse:
		case EvviNix.Game.Const.eApiResultCode.UnknownProductId:
		case EvviNix.Game.Const.eApiResultCode.InvalidBundleId:
		case EvviNix.Game.Const.eApiResultCode.PaymentInvalidBundleId:
		case EvviNix.Game.Const.eApiResultCode.PaymentError:
		case EvviNix.Game.Const.eApiResultCode.InvalidParam:
		case EvviNix.Game.Const.eApiResultCode.PaymentNotFoundProduct:
		case EvviNix.Game.Const.eApiResultCode.PaymentNotSupported:
		case EvviNix.Game.Const.eApiResultCode.PaymentInvalidStatus:
			if(mListener != null) {
				mListener.IConnectHandling(eMode.PaymentPlatform, eMessageHandler.IFatality, log_data);
			}
			break;
		case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
			if(mListener != null) {
				mListener.IConnectHandling(eMode.PaymentPlatform, eMessageHandler.ICancel, log_data);
			}
			break;
		default:
			APIPacket.currentResultDump();
			if(mListener != null) {
				mListener.IConnectHandling(eMode.PaymentPlatform, eMessageHandler.IFailed, log_data);
			}
			break;
		}
		ResWait = false;
	}
	
	/**
	 * 処理中か調べる
	 */
	public bool IsBusy()
	{
		return ResWait;
	}

	/**
	 * ハンドラーを登録する
	 */
	public void SetListener(IMessageHandler listener)
	{
		mListener = listener;
	}

	/**
	 * 商品リスト取得処理
	 */
	public void RequestProductList()
	{
		mRetry = 0;
		reqStart((int)eMode.GetPaymentProductList);
	}

	/**
	 * 決済更新処理
	 * @param age_type 年齢カテゴリ
	 * @param payments 識別コード
	 * @param transactionIds トランザクションID
	 */
	public void RequestPaymentPlatform(
			int age_type,
			PurchaseData[] payments,
			string transactionIds)
	{
		post_age_type = age_type;
		// Only the receipt of the first PurchaseData entry is stored and sent, and an empty array
		// throws here before any request starts.
		post_data = payments[0].Receipt;
		
		mRetry = 0;
		reqStart((int)eMode.PaymentPlatform);
	}

	/**
	* 決済更新処理をリトライする
	*/
	public void RetryPaymentPlatform()
	{
		// Resends the post_data and post_age_type left by the last RequestPaymentPlatform call,
		// with a fresh retry budget.
		mRetry = 0;
		reqStart((int)eMode.PaymentPlatform);
	}

	/**
	 * 決済成功後のLTV送信
	 */
	private void SendPaymentLTV(string productId, int price)
	{
		// The price is turned into a decimal string for the two interfaces that take text, while
		// the third still receives the int.
		var stringPrice = string.Concat(string.Empty, price);
		
		// Fox
		FoxInterface.SendLTV_BuyNanairoDiamond(productId, stringPrice);

		//adtech
		AdtechInterface.AdtechPaid(stringPrice);

		// Tapjoy
		TapjoyContentController.TrackPuchase(productId, price);
	}

	//-------------------------------------------------------------
	[Serializable]
	public class ResultPaymentPlatform {
		[Serializable]
		public class PaymentList {
			public string info;         //決済サーバー結果情報
			public string order_id;     //トランザクションID
			public string product_id;   //商品ID
			public int price;      //値段
			public int result;           //処理結果 1:成功  0:not 成功
		}
		public PaymentList[]	paymentList; //決済情報
		public string order_id;     //トランザクションID
		public int paidPoint;  //月額報酬付与数
		public string product_id;   //商品ID
		public int price;      //値段
		public int status;           //処理結果
	}

  private int mRetry;

	//-------------------------------------------------------------
}
