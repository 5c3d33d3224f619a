/*
 * Sends shop purchase requests through its own PacketBase component and turns result codes into
 * listener callbacks. Post accepts one request at a time: it refuses while mMode is set, copies
 * the query into packet parameters, posts the API that matches the mode, and records the mode and
 * query. Result runs as the packet delegate. It clears state, then either re-posts the same mode
 * and query on DbReadFailed or TsmTransactionResultUnknown while retries remain, or reports to
 * mListener. The static ShowError and ShowRetry turn a failure kind into a dialog built from
 * cMenuTextManager texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;



public class ShopConnect : MonoBehaviour
{
	public interface IMessageHandler
	{
		void IConnectSuccess(object result);
		void IConnectFailed(eMessageHandler message, string errorcode);
	}
	
	/// <summary>
	/// These are the failure kinds passed to IConnectFailed and read by ShowError. Result never
	/// sends ISuccess; success goes through IConnectSuccess.
	/// </summary>
	public enum eMessageHandler
	{
		ISuccess,
		IFailed,
		ITimeout,
		ICancel,
		INotEnoughTheVirtualcoin,
		IExpandInventoryLimitOver,
		IExtendsDashEffectLimitOver,
		IInvalidParam,
		INotNeedDollRecovery,
		IUserDollHolderLimitError,
		IGameCoinLimitOver,
	}
	
	/// <summary>
	/// Values start at 1, which leaves 0 free to mean that no request is in flight.
	/// </summary>
	public enum eMode
	{
		BuyExpandInventory = 1,
		BuyBaseDoll,
		BuyUserStaminaRecovery,
		BuyDashEffect,
		BuyGameContinue,
		BuyCoin,
	}
	
	private const eMode eModeInvalid = (eMode)0;
	/// <summary>
	/// Loaded in Awake from the communication config. It is the number of re-posts allowed after
	/// retryable failures, so a value of 0 means no retry.
	/// </summary>
	private int				CONFIG_RETRY_COUNT;
	
	private PacketBase		mPacket;
	private IMessageHandler	mListener;
	private eMode			mMode;
	/// <summary>
	/// Counts re-posts already made for the current request. Clear zeroes it, and Result restores
	/// it after a retry.
	/// </summary>
	private int				mRetry;
	/// <summary>
	/// Kept so that a retry can resend the same parameters. Clear does not reset it.
	/// </summary>
	private Dictionary<string, object>	mQuery;
	

	/// <summary>
	/// Together with mTraceResult, this feeds ApiCodeUtility.GetErrorCode to build the error code
	/// string shown to users.
	/// </summary>
	private eApiInfo     mTraceApi;
	private eApiResultCode mTraceResult;
	

    ///----------------------------------------------------------------------------------
    /**
    *   初期化.
    */
	
    private void Awake()
    {
		CONFIG_RETRY_COUNT = SingletonBehaviour<ConfigSelector>.Instance.Comm.InternalFailedRetryCount;
		
		// Each ShopConnect adds its own PacketBase to its GameObject and uses it for all of its
		// requests.
		mPacket = gameObject.AddComponent<PacketBase>();
		
		// This must follow AddComponent because Clear uses mPacket.
		Clear();
    }

    ///----------------------------------------------------------------------------------
    /**
    *   内部状態を初期化.
    */
	private void Clear()
	{
		mPacket.ClearPacket();
		// Detaching the delegate means a finished packet no longer calls Result until Post assigns
		// it again.
		mPacket.Delegate = null;
		// Returning to the invalid mode is what lets Post accept a new request.
		mMode = eModeInvalid;
		mRetry = 0;

	}
	
	
    ///----------------------------------------------------------------------------------
    /**
    *   結果が返ってきた時に呼ばれる
    *
    * @param[in] resultCode : 結果コード
    */
	private void Result(eApiResultCode resultCode, string result_data)
	{
		mTraceResult = resultCode;
		
		// Stays null on success. Otherwise it is built from the traced API and result.
		string code = null;
		if (resultCode != eApiResultCode.Success)
		{
			code = ApiCodeUtility.GetErrorCode(mTraceApi, mTraceResult);
		}
		
		// Mode, retry count and query are copied before Clear, because Clear resets the first two
		// and a retry needs all three.
		eMode	mode = mMode;
		int		retry = mRetry;
		Dictionary<string, object> query = mQuery;
		// Clear runs before dispatch so that both a retry and any Post made from a listener
		// callback find mMode invalid.
		Clear();
		
		switch(resultCode)
		{
			case eApiResultCode.Success:
				if (mListener != null)
				{
					mListener.IConnectSuccess(result_data);
				}
			break;
			
			case eApiResultCode.DbReadFailed:
			case eApiResultCode.TsmTransactionResultUnknown:
				// With CONFIG_RETRY_COUNT 2, the first failure (retry 0) re-posts and sets mRetry
				// to 1, and the second (retry 1) re-posts and sets it to 2. The third failure
				// fails 2 < 2 and reports ITimeout, so the request is sent at most three times.
				if (retry < CONFIG_RETRY_COUNT)
				{
					// mRetry is assigned after Post because Clear zeroed it and Post does not
					// touch it.
					if (Post(mode, query))
					{
						// The parameters of the first request are passed again, so a retry
						// posts the same query.
						mRetry = retry + 1;
					}
					else
					{
                        mListener.IConnectFailed(eMessageHandler.IFailed, code);
                    }
                }
                else if (mListener != null)
                {
                    // Retries are used up, so the failure is reported as a timeout together with
                    // the error code.
                    mListener.IConnectFailed(eMessageHandler.ITimeout, code);
                }
                break;

            case eApiResultCode.NotEnoughTheVirtualcoin:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.INotEnoughTheVirtualcoin, code);
                }
                break;

            case eApiResultCode.ExpandInventoryLimitOver:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.IExpandInventoryLimitOver, code);
                }
                break;

            case eApiResultCode.ExtendsDashEffectLimitOver:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.IExtendsDashEffectLimitOver, code);
                }
                break;

            case eApiResultCode.InvalidParam:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.IInvalidParam, code);
                }
                break;

            // Both "recovery not needed" codes, for stamina and for doll, are reported as
            // INotNeedDollRecovery.
            case eApiResultCode.NotNeedUserStaminaRecovery:
            case eApiResultCode.NotNeedDollRecovery:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.INotNeedDollRecovery, code);
                }
                break;

            case eApiResultCode.UserDollHolderLimitError:
            {
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.IUserDollHolderLimitError, code);
                }
                break;
            }

            case eApiResultCode.CommConnectionCanceledByUser:
            {
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.ICancel, code);
                }
                break;
            }
            
            case eApiResultCode.LimitOverTheGamecoin:
            {
				if (mListener != null)
				{
					mListener.IConnectFailed(eMessageHandler.IGameCoinLimitOver, code);
				}
                break;
            }

            // Any code not listed above is reported as a generic failure.
            default:
				if (mListener != null)
				{
                    mListener.IConnectFailed(eMessageHandler.IFailed, code);
                }
                break;
        }
    }
	
	
    ///----------------------------------------------------------------------------------
    /**
    *   リスナー登録.
    */
	public void SetListener(IMessageHandler listener)
	{
		// Null is allowed, and result branches check it before calling.
		mListener = listener;
	}
	
	
    ///----------------------------------------------------------------------------------
    /**
    *   通信を発行します.
    */
	public bool Post(eMode api, Dictionary<string, object> query = null)
	{
		// Returns false without changing any state while a request is pending.
		if (mMode != eModeInvalid)
		{
			return false;
		}
		
		
		mPacket.InitPacket();
		// Clear set the delegate to null, so it is reattached for every request.
		mPacket.Delegate = Result;
		if(query != null)
		{
			// パラメータセット
			foreach(KeyValuePair<string, object> p in query)
			{
				// Each value is sent as its ToString() text, so query values must not be null.
				mPacket.SetParam(p.Key, p.Value.ToString());
			}
		}
        
		// The trace is reset first, so a mode that posts nothing reports UnknownAPI in error
		// codes.
		mTraceApi = eApiInfo.UnknownAPI;
		mTraceResult = eApiResultCode.Unknown;

		// Maps each mode to its server API and records that API for error codes. BuyCoin posts
		// BuyMerchandiseItem.
		if (api==eMode.BuyExpandInventory)
		{
			mPacket.post(eApiInfo.BuyExpandInventory);
			mTraceApi = eApiInfo.BuyExpandInventory;
		}
		else if (api == eMode.BuyBaseDoll)
		{
		}
		else if (api == eMode.BuyUserStaminaRecovery)
		{
			mPacket.post(eApiInfo.BuyUserStaminaRecovery);
			mTraceApi = eApiInfo.BuyUserStaminaRecovery;
		}
		else if (api == eMode.BuyDashEffect)
		{
		}
		else if (api == eMode.BuyGameContinue)
		{
			mPacket.post(eApiInfo.BuyGameContinue);
			mTraceApi = eApiInfo.BuyGameContinue;
		}
		else if (api == eMode.BuyCoin)
		{
			mPacket.post(eApiInfo.BuyMerchandiseItem);
			mTraceApi = eApiInfo.BuyMerchandiseItem;
		}

		// mMode and mQuery are set only after posting. A non-invalid mMode keeps Post refusing
		// until Result calls Clear.
		mMode = api;
		mQuery = query;
			
		return true;
	}
	
	
    ///----------------------------------------------------------------------------------
    /**
    *   エラーを表示.
    */
	public static bool ShowError(eMessageHandler message, string errorcode, Action decideCallback, Action cancelCallback, params object[] text_args)
	{
		// Stays null for ICancel and ISuccess, so ShowError shows nothing for them and returns
		// false.
		string keyname = null;
		
		switch(message)
		{
			case eMessageHandler.IFailed:
			case eMessageHandler.ITimeout:
				keyname = "ConfirmAbandonConnect";
			break;
			
			case eMessageHandler.IInvalidParam:
				keyname = "ConnectError";
			break;
			
			case eMessageHandler.INotEnoughTheVirtualcoin:
				keyname = "GemShortError";
			break;
			
			case eMessageHandler.IExpandInventoryLimitOver:
				keyname = "ExtendBoxError";
			break;
			
			case eMessageHandler.IExtendsDashEffectLimitOver:
				keyname = "RoundDashBoostError";
			break;
			
			case eMessageHandler.INotNeedDollRecovery:
				keyname = "RoundRecoverStaminaError";
			break;

            case eMessageHandler.IUserDollHolderLimitError:
                keyname = "BuyDollError";
                break;

            case eMessageHandler.IGameCoinLimitOver:
                keyname = "BuyMerchandiseError";
                break;
        }
		
        if (!string.IsNullOrEmpty(keyname))
        {
            cMenuTextManager manager = cMenuTextManager.GetManager();

            if (manager == null)
            {
                return false;
            }

            // Index 1 of the returned array is used as the title and index 2 as the message body.
            string[] params_str = manager.GetMenuTexts(keyname);

            string disp_title = params_str[1], disp_message;

            if (text_args != null)
            {
                // With no extra arguments, params still gives a non-null empty array, so Format
                // runs anyway and any placeholder in the text would throw.
                disp_message = string.Format(params_str[2], text_args);
            }
            else
            {
                disp_message = params_str[2];
            }

            // The error code goes on its own line after the message for every kind except a
            // virtual coin shortage.
            if (message != eMessageHandler.INotEnoughTheVirtualcoin &&
                !string.IsNullOrEmpty(errorcode))
            {
                disp_message += "\n" + errorcode;
            }

            switch (message)
            {
                case eMessageHandler.IFailed:
                case eMessageHandler.ITimeout:
                {
                    // If a Yes/No dialog is already open, this returns false instead of stacking a
                    // second one. The same rule applies to OK dialogs below.
                    if (cScrCommon.IsActiveDialogYesNo())
                    {
                        return false;
                    }
                    cScrDialogYesNo dialog = cScrCommon.ShowErrorDialogYesNo(disp_title, disp_message, string.Empty, null, decideCallback);
                    dialog.SetSceneEndCancelCallback(cancelCallback);
                    break;
                }

                case eMessageHandler.INotEnoughTheVirtualcoin:
                {
                    if (cScrCommon.IsActiveDialogYesNo())
                    {
                        return false;
                    }
                    cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(
                        disp_title,
                        disp_message, 
                        string.Empty, 
                        null,
                        decideCallback, 
                        13,
                        null);
                    dialog.SetSceneEndCancelCallback(cancelCallback);
                    break;
                }

                // These kinds get an OK-only dialog, so cancelCallback is not used for them.
                case eMessageHandler.IExpandInventoryLimitOver:
                case eMessageHandler.IExtendsDashEffectLimitOver:
                case eMessageHandler.IGameCoinLimitOver:
                case eMessageHandler.IInvalidParam:
                case eMessageHandler.INotNeedDollRecovery:
                case eMessageHandler.IUserDollHolderLimitError:
                {
                    if (cScrCommon.IsActiveDialogOK())
                    {
                        return false;
                    }
                    cScrCommon.ShowDialogOK(disp_title, disp_message, string.Empty, null, decideCallback);
                    break;
                }
            }

            // True means a dialog was opened for this failure.
            return true;
        }
		return false;
	}

    /// <summary>
    /// Shows a fixed retry-or-abandon dialog. It returns false when a Yes/No dialog is already open
    /// or the text manager is missing.
    /// </summary>
    public static bool ShowRetry(Action decideCallback, Action cancelCallback)
    {
        if (cScrCommon.IsActiveDialogYesNo())
        {
            return false;
        }
        cMenuTextManager manager = cMenuTextManager.GetManager();

        if (manager == null)
        {
            return false;
        }

        string[] params_str = manager.GetMenuTexts("ConfirmAbandon2");

        cScrDialogYesNo dialog = cScrCommon.ShowErrorDialogYesNo(
            params_str[1],
            params_str[2],
            string.Empty, null, decideCallback);

        dialog.SetSceneEndCancelCallback(cancelCallback);

        return true;
    }
}
