/*
 * Runs a native in-app purchase plugin as a small per-frame state machine. Each public entry point
 * checks that purchases are possible, that its argument is valid and that nothing is busy, then
 * installs one InternalTask. Update calls that task every frame until it sets itself to null.
 * IsBusy stays true while a task is set or the plugin reports work, so only one operation runs at
 * a time. Tasks poll plugin flags and report results to the IPaymentNotification listener through
 * the Listener methods. When the listener returns true, the task usually ends and the matching
 * plugin flag is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchaseManager : SingletonBehaviour<InAppPurchaseManager> {

	/// <summary>
	/// Decoded from Base64 and transformed with cryptDataFromKey in AwakeImpl before it reaches the
	/// plugin.
	/// </summary>
	private const string PUBLIC_KEY = "ENCRYPTED_LICENSE_KEY_PLACEHOLDER";

private string[]	m_LoadProductIds;
private int			m_LoadProductIndex;
private Dictionary<string, ProductData>	m_Products;

private IPaymentNotification	m_PaymentInterface;
private bool					m_PaymentDismiss;

private delegate void InternalTask();
/// <summary>
/// m_Task is the step run by Update; m_Counter is that task's sub-state, reset to 0 by SetTask.
/// </summary>
private InternalTask m_Task;
private int m_Counter;

	#region Singleton
	protected override void AwakeImpl() {
		// The key is transformed in place over its whole length, re-encoded and handed to the
		// Android setup before SetupInAppPurchaseManager is called.
		byte[]	bSrc = System.Convert.FromBase64String(PUBLIC_KEY);
		PackUtility.cryptDataFromKey( false, bSrc, 0, bSrc.Length, "CRYPT_KEY_PLACEHOLDER", true);
		PluginInterface.SetupParam_Android(System.Convert.ToBase64String( bSrc));
		PluginInterface.SetupInAppPurchaseManager();// このタイミングで呼ぶ

		m_Products = new Dictionary<string, ProductData>();
		m_PaymentInterface = null;

		m_Task = null;
	}
	protected override void DestroyImpl() {
		PluginInterface.ReleaseInAppPurchaseManager(); // このタイミングで呼ぶ
		
		m_Products = null;
		m_PaymentInterface = null;
		m_PaymentDismiss = false;
		
		m_Task = null;
	}
	#endregion //#region Singleton


	private void Update() {
		if ( m_Task != null ) {
			// Each task either advances m_Counter between frames or ends itself with
			// SetTask(null).
			m_Task();
		}
	}

	#region メソッド
	/// <summary>
	/// Clears the flags left by an earlier operation so they are not reported as results of the new
	/// one.
	/// </summary>
	private void ClearLastNotify() {
		m_PaymentDismiss = false;
		PluginInterface.ClearPurchaseLastError();
		PluginInterface.ClearPurchaseLastCancel();
		PluginInterface.ClearPurchaseLastDeferred();
	}
	private void SetTask( InternalTask task ) {
		m_Task = task;
		m_Counter = 0;
	}
	#endregion //#region メソッド

	#region タスク
	/// <summary>
	/// Counter 0 requests details, 1 waits and then reads prices, 2 advances, and -1 ends the task.
	/// Step 1 leaves m_LoadProductIndex at the array length, so step 2 always moves on to -1.
	/// </summary>
	private void TaskLoadProducts() {
		if ( m_Counter == 0 ) {
			ClearLastNotify();
			if ( PluginInterface.RequestProductDetails( m_LoadProductIds ) ) {
				m_Counter = 1;
			}
			
			if ( m_Counter != 1 ) {
				// A refused request is reported as a parameter error (-3), and counter -1 ends the
				// task on the next frame.
				ListenerDefaultErrorParameter();
				m_Counter = -1;
			}
		} else
		if ( m_Counter == 1 ) {
			ListenerProcessing();
			if ( PluginInterface.IsPurchaseProcessing() ) {
				return;
			}
			m_LoadProductIndex = 0;
			while ( m_LoadProductIndex < m_LoadProductIds.Length ) {
				int	price = PluginInterface.GetTestProductPrice( m_LoadProductIds[m_LoadProductIndex] );
				// Negative prices are skipped. For ids {"a","b"} with prices 120 and -1,
				// m_Products holds only "a" with Price "120".
				if ( 0 <= price ) {
					ProductData	data = new ProductData();
					data.Price = price.ToString();
					data.Label = null;
					m_Products[m_LoadProductIds[m_LoadProductIndex]] = data;
				}
				m_LoadProductIndex ++;
			}
			m_Counter = 2;	// この場合は通信が入らないので…
		} else
		if ( m_Counter == 2 ) {
			ListenerProcessing();
			m_LoadProductIndex ++;
			
			if ( m_LoadProductIndex < m_LoadProductIds.Length ) {
				m_Counter = 0;
			} else {
				m_Counter = -1;
			}
		} else
		if ( m_Counter == -1 ) {
			SetTask( null );
		}
	}
	private void TaskPurchaseProduct() {
		// The first frame only clears old notifications. Later checks run in a fixed order:
		// success, deferred, cancel, then error, and the first one that reports ends the frame.
		if ( m_Counter == 0 ) {
			ClearLastNotify();
			m_Counter = 1;
		}
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return;
		}
		if ( PluginInterface.IsPurchaseProcessing() ) {
			ListenerProcessing();
			return;
		}
		if ( ListenerPaymentInfo() ) { // 成功のリスナー
			return;
		}
		if ( ListenerLastDeferredInfo() ) {
			return;
		}
		if ( ListenerLastCancelInfo() ) {
			return;
		}
		if ( ListenerLastErrorInfo() ) {
			return;
		}
		// With no outcome, a disable error (-1) is reported every frame, and the task stops once
		// the plugin is idle.
		ListenerDefaultErrorDisable();
		if ( !PluginInterface.IsPurchaseProcessing() && !PluginInterface.IsPaymenting() ) {
			SetTask(null);
		}
	}
	private void TaskFinishIncomplete() {
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return;
		}
		// While incomplete transactions exist, only a success result is relayed; otherwise
		// deferred and error results are checked before the task ends.
		if ( HaveIncomplete() ) { // インコンプリートリクエストの結果は成功リスナーのみ相手にする…
			ListenerProcessing();
			if ( ListenerPaymentInfo() ) { // 成功のリスナー
				return;
			}
		}
		if ( ListenerLastDeferredInfo() ) {
			return;
		}
		if ( ListenerLastErrorInfo() ) {
			return;
		}
		ListenerDefaultErrorDisable();
		SetTask( null );
	}
	#endregion //#region タスク

	#region リスナー
	private void ListenerProcessing() {
		if ( m_PaymentInterface == null ) { return; }
		if ( IsBusy() ) {
			// The second argument tells the listener whether a payment is in progress, as opposed
			// to other plugin processing.
			m_PaymentInterface.processing( this, PluginInterface.IsPaymenting() );
		}
	}
	private bool ListenerPaymentInfo() {
		if ( m_PaymentInterface == null ) { return false; }
		// Purchases are only reported while the plugin holds transactions. The array stays null
		// when the receipt list is empty, and the task ends whatever the listener does.
		if ( HaveIncomplete() ) {
			int	count = PluginInterface.GetReceiptListSize();
			PurchaseData[]	purchases = null;
			if ( 0 < count ) {
				purchases = new PurchaseData[count];
				for ( int i = 0; i < count; i ++ ) {
					purchases[i] = new PurchaseData();
					purchases[i].TransactionID = PluginInterface.GetReceiptListAtIndex_TransactionId( i );
					purchases[i].Receipt = PluginInterface.GetReceiptListAtIndex_ReceiptStr( i );
					Debug.Log( "receipt:\""+purchases[i].Receipt+"\"" );
				}
			}
			m_PaymentInterface.paymentInfo( this, purchases, PluginInterface.GetTransactionIds() );
			SetTask( null );
			return true;
		}
		return false;
	}
	private void ListenerDefaultErrorDisable() {
		if ( m_PaymentInterface == null ) { return; }
		m_PaymentDismiss = true;
		// Error codes passed here: -1 unavailable or no result, -2 timeout, -3 bad parameter. If
		// the listener returns false, m_PaymentDismiss stays true and the task keeps running.
		if ( m_PaymentInterface.defaultErrorInfo( this, -1 ) ) {
			m_PaymentDismiss = false;
			SetTask( null );
		}
	}
	private void ListenerDefaultErrorTimeout() {
		if ( m_PaymentInterface == null ) { return; }
		m_PaymentDismiss = true;
		if ( m_PaymentInterface.defaultErrorInfo( this, -2 ) ) {
			m_PaymentDismiss = false;
			SetTask( null );
		}
	}
	private bool ListenerDefaultErrorParameter() {
		if ( m_PaymentInterface == null ) { return false; }
		m_PaymentDismiss = true;
		if ( m_PaymentInterface.defaultErrorInfo( this, -3 ) ) {
			m_PaymentDismiss = false;
			SetTask( null );
			return true;
		}
		return false;
	}
	private bool ListenerLastDeferredInfo() {
		if ( m_PaymentInterface == null ) { return false; }
		if ( PluginInterface.IsPurchaseLastDeferred() ) { // 遅延情報確認
			if (m_PaymentInterface.lastDeferredInfo(this)) {
				PluginInterface.ClearPurchaseLastDeferred();
				SetTask( null );
				return true;
			}
		}
		return false;
	}
	private bool ListenerLastErrorInfo() {
		if ( m_PaymentInterface == null ) { return false; }
		if ( PluginInterface.IsPurchaseLastError() ) {
			// エラー判定区
			m_PaymentDismiss = true;
			int size = PluginInterface.GetLastErrorTransactionListSize();
			string[] transactions = null;
			if ( 0 < size ) {
				transactions = new string[size];
				for ( int i = 0; i < size; i ++ ) {
					transactions[i] = PluginInterface.GetLastErrorTransactionListAtIndex( i );
				}
			}
			size = PluginInterface.GetLastInvalidProductListSize();
			string[] invalids = null;
			if ( 0 < size ) {
				invalids = new string[size];
				for ( int i = 0; i < size; i ++ ) {
					invalids[i] = PluginInterface.GetLastInvalidProductListAtIndex( i );
				}
			}
			if ( m_PaymentInterface.lastErrorInfo( this, transactions, invalids ) ) {
				m_PaymentDismiss = false;
				PluginInterface.ClearPurchaseLastError();
			}
			SetTask( null );
			return true;
		}
		return false;
	}
	private bool ListenerLastCancelInfo() {
		if ( m_PaymentInterface == null ) { return false; }
		if ( PluginInterface.IsPurchaseLastCancel() ) {
			m_PaymentDismiss = true;
			if ( m_PaymentInterface.lastCancelInfo( this ) ) {
				m_PaymentDismiss = false;
				PluginInterface.ClearPurchaseLastCancel();
				SetTask( null );
				return true;
			}
		}
		return false;
	}
	#endregion //#region リスナー

#region 外部への窓口
	public bool IsEnable() {
		return PluginInterface.CanMakePurchases();
	}
	public bool IsBusy() {
		// True even without a task while the plugin itself is processing or paying.
		return m_Task != null || PluginInterface.IsPurchaseProcessing() || PluginInterface.IsPaymenting();
	}
	public bool IsDismiss() {
		return m_PaymentDismiss;
	}
	public bool HaveIncomplete() {
		return 0 < PluginInterface.GetTransactionCount();
	}

	/// <summary>
	/// Calling it with no argument detaches the listener, after which all Listener methods do
	/// nothing.
	/// </summary>
	public bool ResetListener( IPaymentNotification listener = null ) {
		m_PaymentInterface = listener;
		return true;
	}
	public Dictionary<string, ProductData> GetProducts() {
		return m_Products;
	}

	public bool LoadProducts( string[] productids ) {
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return false;
		}
		if ( productids == null ) {
			ListenerDefaultErrorParameter();
			return false;
		}
		if ( IsBusy() ) {
			return false;
		}
		// Earlier results are cleared; GetProducts returns this same dictionary, so callers see it
		// fill as the task runs.
		m_LoadProductIds = productids;
		m_LoadProductIndex = 0;
		m_Products.Clear();
		SetTask( new InternalTask( TaskLoadProducts ) );

		return true;
	}
	public bool PurchaseProduct( string productid ) {
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return false;
		}
		if ( string.IsNullOrEmpty( productid ) ) {
			ListenerDefaultErrorParameter();
			return false;
		}
		if ( IsBusy() ) {
			return false;
		}
		// The task is installed before the request is made. The request's result is returned, but
		// the task stays installed either way.
		SetTask( new InternalTask( TaskPurchaseProduct ) );

		PluginInterface.SetPurchaseTestMode( false );
		return PluginInterface.RequestProductData ( productid );
	}
	public bool ConsumeProduct( string transactionid ) {
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return false;
		}
		if ( string.IsNullOrEmpty( transactionid ) ) {
			ListenerDefaultErrorParameter();
			return false;
		}
		if ( IsBusy() ) {
			return false;
		}
		// Consuming needs no polling task; the plugin's result is returned directly.
		return PluginInterface.FinishTransaction( transactionid );
	}
	public bool FinishIncomplete() {
		if ( !IsEnable() ) {
			ListenerDefaultErrorDisable();
			return false;
		}
		// Having nothing to finish is reported as a parameter error.
		if ( !HaveIncomplete() ) {
			ListenerDefaultErrorParameter();
			return false;
		}
		if ( IsBusy() ) {
			return false;
		}
		SetTask( new InternalTask( TaskFinishIncomplete ) );
		return true;
	}
#endregion //#region 外部への窓口
}
