/*
 * Runs the jem purchase screen as a small state machine: SceneUpdate calls the current
 * InternalTask every frame, and SetTask swaps the task and resets mCounter, the step counter that
 * each task uses. On start TaskFirst asks InAppPurchaseManager whether purchasing is enabled or an
 * incomplete transaction is waiting, and otherwise moves to TaskLoadProducts. TaskLoadProducts
 * fetches the product list through PaymentConnect, loads those ids into the manager, and hands
 * over to TaskSelectProducts, which builds one panel per product. A panel button calls Purchase;
 * the manager's paymentInfo notification then forwards the payment to the server, and the server
 * reply arrives in IConnectHandling. IConnectHandling fills the product arrays or queues order ids
 * and sets mConnectEnd, which the polling tasks wait for; TaskConsume or TaskAlready then consume
 * each queued id before a final dialog closes the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class cScrPurchaseScreenJem : cScene, PaymentConnect.IMessageHandler, IPaymentNotification
{
	/// <summary>
	/// Codes passed to defaultErrorInfo; only DisablePurchase and PurchaseNotificationError select
	/// their own dialog, and every other value, NotError included, shows the generic error dialog.
	/// </summary>
	public enum DefaultErrorDialogKind
	{
		NotError = 0,
		DisablePurchase = -1,
		Timeout = -2,
		ParameterError = -3,
		PurchaseNotificationError = -4,
	};


	/// <summary>
	/// Phase_WaitInput is both the idle step of TaskSelectProducts and a tween group:
	/// SetActiveScrollWindow plays group 100 when showing the list and group 101 when hiding it.
	/// </summary>
	private const int		Phase_Init			= 0;
	private const int		Phase_WaitInput		= 100;

	/// <summary>
	/// When true, IConnectHandling passes every reply to IConnectHandlingOffline, which fills fixed
	/// product data and a fixed payment result instead of reading the server result.
	/// </summary>
	private readonly bool	OFFLINE_MODE		= false;
	/// <summary>
	/// When true, opening the list hides the button at index 1 of mPurchaseScreenJemButtonList.
	/// </summary>
	private readonly bool	MENTE_FLAG			= false;

	/// <summary>
	/// Holds the GUI object names from boot until scene start, while mGUIObjectNames is null.
	/// </summary>
	public string[]			mGUI				= null;
	public cButtonEvent[]	mPurchaseScreenJemButtonList;
	public string			mRootObjectName;
	private cScrollInfoView	mScrollInfoView		= null;

	private cUserDataManager	mUserDataManager	= null;
	/// <summary>
	/// Jem count taken just before a purchase or resume; DialogInAppSuccess shows it next to the
	/// current count.
	/// </summary>
	private int					mBeforePurchaseUserJem;

	/// <summary>
	/// Parallel arrays: the same index describes one product in all four, and FindProductsIndex
	/// maps a product id to that index.
	/// </summary>
	private string[]	mProductIds			= null;
	private int[]		mProductPrices		= null;
	private string[]	mProductNames		= null;
	private int[]		mProductQuantities	= null;

	private string		mPurchaseId			= null;
	private string		mPurchaseName		= null;
	private int			mPurchasePrice;
	private int			mPurchaseQuantity;

	/// <summary>
	/// Payment data and transaction ids from the last paymentInfo; offline mode reuses mPaymentIds
	/// as the single order id to consume.
	/// </summary>
	private PurchaseData[]				mPaymentData		= null;
	private string						mPaymentIds			= null;
	/// <summary>
	/// Order ids from the last payment reply, drained one per idle frame by TaskConsume or
	/// TaskAlready.
	/// </summary>
	private Queue<string>				mResultIds			= null;
	private int							mResultPoint		= 0;

	/// <summary>
	/// Set once product panels are shown; DialogInAppCancel uses it to choose between returning to
	/// selection and reloading the list.
	/// </summary>
	private bool		mIsLoadProduct		= false;

	/// <summary>
	/// Last busy state seen on the manager, so the connect service mode is switched only when that
	/// state changes.
	/// </summary>
	private bool		mIsBusy				= false;

	PaymentConnect				mConnect			= null;
	/// <summary>
	/// Reply handshake: the requesting code clears mConnectEnd, IConnectHandling stores the message
	/// and error text and then sets it, and the waiting task reads them.
	/// </summary>
	private PaymentConnect.eMessageHandler	mConnectMessage;
	private string				mConnectError		= null;
	private bool				mConnectEnd			= false;

	//==========================================================

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		AdtechInterface.AdtechShopOpen();
		// The name list is parked in mGUI and restored in SceneStartNortifyMessage; the list UI
		// itself is created later by SetActiveScrollWindow.
		this.DestroyUIList();
		this.mGUI	= this.mGUIObjectNames;
		this.mGUIObjectNames	= null;
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		this.mGUIObjectNames	= this.mGUI;
		base.SceneStartNortifyMessage(listener);

		// Each button is found by root object name plus button name; SetActiveScrollWindow repeats
		// this registration after it creates the UI.
		foreach(cButtonEvent evt in this.mPurchaseScreenJemButtonList)
		{
			cButtonUtl.AddButtonEvent(this.mRootObjectName + evt.buttonName, this, evt.methodName);
		}

		this.mUserDataManager	= cUserDataManager.GetManager();

		// Reuses a PaymentConnect already on this object or adds one, and makes this scene the
		// receiver of its replies.
		this.mConnect			= this.gameObject.GetComponent<PaymentConnect>();
		if(this.mConnect == null){
			this.mConnect		= this.gameObject.AddComponent<PaymentConnect>();
		}
		this.mConnect.SetListener(this);

		this.mIsBusy			= false;

		this.mIsLoadProduct		= false;
		this.mPurchaseId		= null;

		this.mScrollInfoView	= null;

		// Starts the task chain; nothing else happens until SceneUpdate runs TaskFirst.
		SetTask(TaskFirst);
		return;
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		// Detaches from the manager so its notifications stop reaching this scene, and restores
		// Automatic mode in case a busy period left it ManualON.
		SingletonBehaviour<InAppPurchaseManager>.Instance.ResetListener(null);
		SetActiveScrollWindow(false);
		SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
		
		// Keeps the connect service in ManualON while the manager is busy and Automatic when idle;
		// the current task runs after this switch.
		bool busy = SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy();
		if(mIsBusy != busy){
			mIsBusy = busy;
			if(mIsBusy){
				SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);
			}else{
				SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
			}
		}

		if(mTask != null){
			mTask();
		}
	}


	//==========================================================
	private delegate void InternalTask();
	/// <summary>
	/// Current step function called once per frame; null means the screen waits for a dialog or
	/// button callback.
	/// </summary>
	private InternalTask mTask		= null;
	private int			 mCounter	= 0;

	/// <summary>
	/// Every task change restarts at step 0. Steps set to -1 stay idle until a dialog callback
	/// writes a new step.
	/// </summary>
	private void SetTask(InternalTask task)
	{
		this.mTask			= task;
		this.mCounter		= 0;
	}

	/// <summary>
	/// Waits for the manager to be idle, then branches three ways; only the two enabled branches
	/// register this scene as the manager's listener.
	/// </summary>
	private void TaskFirst()
	{
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy()){
			return;
		}

		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsEnable())
		{
			if(SingletonBehaviour<InAppPurchaseManager>.Instance.HaveIncomplete()){
				SetActiveScrollWindow(false);
				SingletonBehaviour<InAppPurchaseManager>.Instance.ResetListener(this);

				DialogInAppResume();
				SetTask(null);
			}else{
				SetActiveScrollWindow(false);
				SingletonBehaviour<InAppPurchaseManager>.Instance.ResetListener(this);
				SetTask(TaskLoadProducts);
			}
		}
		else
		{
			SetActiveScrollWindow(false);
			SingletonBehaviour<InAppPurchaseManager>.Instance.ResetListener(null);

			DialogInAppDisable();
			SetTask(null);
		}
	}
	private void TaskResumeTransaction()
	{
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy()){
			return;
		}

		// Records the jem count before finishing so the success dialog can show before and after
		// values.
		mBeforePurchaseUserJem	= mUserDataManager != null ? mUserDataManager.GetJem() : 0;

		// On failure the error dialog is shown only while a task is still set, and
		// defaultErrorInfo then clears it.
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.FinishIncomplete()){
											SetTask(null);
		}else if(this.mTask != null){		defaultErrorInfo(SingletonBehaviour<InAppPurchaseManager>.Instance, 0);
		}
	}
	/// <summary>
	/// Steps: 0 sends the list request, 1 waits for the reply, 2 asks whether to abandon, 3 loads
	/// the ids into the manager, 4 moves to selection, and -1 waits for a dialog. Example: an
	/// IFailed reply opens the retry dialog; Yes sets step 0 so the request is sent again next
	/// frame, while the cancel path sets step 2.
	/// </summary>
	private void TaskLoadProducts()
	{
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy()){
			return;
		}
		//============================================
		if(mCounter == 0){
			mConnect.RequestProductList();
			mConnectEnd = false;
			++mCounter;
			return;
		}
		else if(mCounter == 1){
			if(mConnectEnd){
				if(mConnectMessage == PaymentConnect.eMessageHandler.ISuccess){
					mCounter = 3;	// Success
				}else if(mConnectMessage == PaymentConnect.eMessageHandler.ICancel){
					mCounter = 2;	// Cancel
				}else{
					// If the dialog cannot open because one is already showing or there is no text
					// manager, the step stays 1 and the dialog is tried again next frame.
					bool open = DialogErrorRetry(
							mConnectError,
							() => {
								mCounter	= 0;	// Retry
							},
							() => {
								mCounter = 2;		// Cancel Abandon
							});
					if(open){
						mCounter = -1;
					}
				}
			}else{
				return;
			}
		}
		else if(mCounter == 2){
			bool open = DialogConfirmAbandon(
					() => {
						SetTask(TaskBackTitle);		// Abandon
					},
					() => {
						mCounter = 0;	// Retry
					});
			if(open){
				mCounter = -1;
			}
		}
		else if(mCounter == 3){
			// Failure goes to defaultErrorInfo, which shows the error dialog and clears the task.
			if(SingletonBehaviour<InAppPurchaseManager>.Instance.LoadProducts(mProductIds)){
										++mCounter;
			}else{						defaultErrorInfo(SingletonBehaviour<InAppPurchaseManager>.Instance, 0);
				return;
			}
		}
		else if(mCounter == 4){
										SetTask(TaskSelectProducts);
		}
		else{
			return;
		}
		return;
	}
	/// <summary>
	/// Step 0 shows the list and creates its UI if absent, step 1 fills the panels on the next
	/// frame, and the task then idles at Phase_WaitInput; purchases start from panel buttons.
	/// </summary>
	private void TaskSelectProducts()
	{
		switch(mCounter)
		{
			case 0:
			{
				this.mIsLoadProduct	= true;
				SetActiveScrollWindow(true);
				++mCounter;
				break;
			}
			case 1:
			{
				SetScrollProducts(mProductIds);
				mCounter	= Phase_WaitInput;
				break;
			}
			case Phase_WaitInput:
			default:
				break;
		}
		return;
	}
	/// <summary>
	/// Waits for the server reply to a payment request. A usable reply switches to TaskConsume or
	/// TaskAlready inside IConnectHandling before mConnectEnd is set, so only cancel and failure
	/// replies are handled here: cancel goes to the abort dialog and any other message to the retry
	/// dialog.
	/// </summary>
	private void TaskPurchase()
	{
		switch(mCounter)
		{
			case 0:
			{
				if(this.mConnectEnd)
				{
					if(mConnectMessage == PaymentConnect.eMessageHandler.ICancel){
						mCounter = 1;	// Cancel
					}else{
						bool open = DialogPurchaseErrorRetry(
								mConnectError,
								() => {
									mCounter = 2;		// Retry
								},
								() => {
									mCounter = 1;		// Abandon
								});
						if(open){
							mCounter = -1;
						}
					}
				}
				break;
			}
			case 1:
			{
				bool open = DialogPurchaseAbort(
					() => {
						SetTask(TaskBackTitle);		// Abandon
					});
				if(open){
					mCounter = -1;
				}
				break;
			}
			case 2:
			{
				// Resends the payment request and returns to waiting at step 0.
				mConnect.RetryPaymentPlatform();	// Retry
				mConnectEnd = false;
				mCounter = 0;
				break;
			}
		}
		return;
	}
	private void TaskConsume()
	{
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy()){
			return;
		}

		// One order id is consumed per call, and each call first waits for the manager to be idle;
		// when the queue is empty the completion dialog is shown.
		if(mResultIds != null && mResultIds.Count > 0)
		{
			string id	= mResultIds.Dequeue();
			SingletonBehaviour<InAppPurchaseManager>.Instance.ConsumeProduct(id);
		}
		else
		{
										DialogInAppSuccess();
										SetTask(null);
		}
		return;
	}
	private void TaskAlready()
	{
		if(SingletonBehaviour<InAppPurchaseManager>.Instance.IsBusy()){
			return;
		}

		// Same draining as TaskConsume, ending with the already-processed dialog instead.
		if(mResultIds != null && mResultIds.Count > 0)
		{
			string id	= mResultIds.Dequeue();
			SingletonBehaviour<InAppPurchaseManager>.Instance.ConsumeProduct(id);
		}
		else
		{
										DialogInAppAlready();
										SetTask(null);
		}
		return;
	}
	private void TaskCancel()
	{
		// TaskCancel and TaskBackTitle both destroy the list, end this scene and send back-key
		// messages to the Shop, Training and Doll groups.
		DestroyUIList();
		Cancel();
										SetTask(null);
	}
	private void TaskBackTitle()
	{
		DestroyUIList();
		Cancel();
										SetTask(null);
	}

	//==========================================================
	public void processing(InAppPurchaseManager manager, bool paymenting)
	{
	}
	public void paymentInfo(InAppPurchaseManager manager, PurchaseData[] payments, string transactionIds)
	{
		// A null payment array is ignored and the current task is left running.
		if(payments == null){
			return;
		}

		mPaymentData		= payments;
		mPaymentIds			= transactionIds;
// サーバーへ課金依頼
		mConnect.RequestPaymentPlatform(cAgeVerifyParam.PurchaseAgeType, payments, transactionIds);
		mConnectEnd			= false;
		SetTask(TaskPurchase);
		return;
	}
	public bool defaultErrorInfo(InAppPurchaseManager manager, int errorcode)
	{
		// Always clears the task and returns true. Only the notification error's dialog leaves the
		// list open when dismissed; the others close the screen through TaskCancel.
		if(errorcode == (int)DefaultErrorDialogKind.DisablePurchase){
			DialogInAppDisable();
		}else if(errorcode == (int)DefaultErrorDialogKind.PurchaseNotificationError){
			DialogInAppErrorNotCloseJemList();
		}else{
			DialogInAppError();
		}
										SetTask(null);
		return true;
	}
	public bool lastErrorInfo(InAppPurchaseManager manager, string[] lastErrorMessages, string[] lastErrorInvalidProductIds)
	{
		// Null arrays log as empty strings; entries are joined with " - ".
		string errMsg		= (lastErrorMessages != null) ? string.Join(" - ", lastErrorMessages) : string.Empty;
		string productIds	= (lastErrorInvalidProductIds != null) ? string.Join(" - ", lastErrorInvalidProductIds) : string.Empty;
		Debug.LogError("PurchaseError :: errMsg : " + errMsg + " :: productIds : " + productIds);

		DialogInAppError();
										SetTask(null);
		return true;
	}
	public bool lastCancelInfo(InAppPurchaseManager manager)
	{
		// Cancelled and deferred results show the same cancel dialog.
		DialogInAppCancel();
										SetTask(null);
		return true;
	}
	public bool lastDeferredInfo(InAppPurchaseManager manager)
	{
		DialogInAppCancel();
										SetTask(null);
		return true;
	}


	//============================================
	public void IConnectHandling(PaymentConnect.eMode mode, PaymentConnect.eMessageHandler message, object result)
	{
		// In offline mode the real reply is never inspected.
		if(OFFLINE_MODE){
			IConnectHandlingOffline(mode, message, result);
			return;
		}

		// Product list reply: all four arrays are replaced together. A null entry leaves its index
		// at default values and turns the message into IFailed, as do an empty list and a success
		// reply without a list.
		if(mode == PaymentConnect.eMode.GetPaymentProductList){
			var tempResult = result as PaymentConnect.ResultPaymentProduct;
			if(tempResult != null && tempResult.productList != null){
				int listCount		= tempResult.productList.Length;
				if(listCount > 0){
					mProductIds = new string[listCount];
					mProductPrices = new int[listCount];
					mProductNames = new string[listCount];
					mProductQuantities = new int[listCount];

					for(int n = 0; n < listCount; n++){
						var tempList = tempResult.productList[n];
						if(tempList != null){
							mProductIds[n] = tempList.product_id;
							mProductPrices[n] = tempList.price;
							mProductNames[n] = tempList.name;
							mProductQuantities[n] = tempList.item_quantity;
						}else{
							message = PaymentConnect.eMessageHandler.IFailed;
						}
					}
				}else{
					message		= PaymentConnect.eMessageHandler.IFailed;
				}
			}else{
				if(message == PaymentConnect.eMessageHandler.ISuccess){
					message		= PaymentConnect.eMessageHandler.IFailed;
				}
			}
		}
		else if(mode == PaymentConnect.eMode.PaymentPlatform){
			// Payment reply. With a paymentList, an entry with empty info counts as a new
			// purchase, "payment_processed" counts as already processed, and any other info is
			// skipped. Example: infos "", "payment_processed" and another text queue the first two
			// order ids, and consume wins, so TaskConsume runs.
			var tempResult = result as PaymentConnect.ResultPaymentPlatform;
			if(tempResult != null){
				mResultIds		= new Queue<string>();
				mResultPoint	= 0;
				bool consume	= false;
				bool already	= false;
				if(tempResult.paymentList != null){
					foreach(var t in tempResult.paymentList){
						bool alreadyProcessed = (t.info == "payment_processed");
						if(!string.IsNullOrEmpty(t.info) && !alreadyProcessed){
							continue;
						}
						if(alreadyProcessed){
							already		= true;
						}else{
							consume		= true;
						}
						mResultIds.Enqueue(t.order_id);
					}
				}else if(!string.IsNullOrEmpty(tempResult.order_id)){
					if(message == PaymentConnect.eMessageHandler.ISuccess){
						consume		= true;
					}else if(message == PaymentConnect.eMessageHandler.IProcessed){
						already		= true;
					}
					mResultIds.Enqueue(tempResult.order_id);
				}
				if(consume){
					mResultPoint	= tempResult.paidPoint;

					SetTask(TaskConsume);
				}else if(already){
					SetTask(TaskAlready);
				}else{
					// Nothing usable was queued, so a success message is reported as a failure.
					if(message == PaymentConnect.eMessageHandler.ISuccess){
						message		= PaymentConnect.eMessageHandler.IFailed;
					}
				}
			}else{
				if(message == PaymentConnect.eMessageHandler.ISuccess){
					message		= PaymentConnect.eMessageHandler.IFailed;
				}
			}
		}

		mConnectMessage = message;
		// Only a string result becomes error text; the error dialogs append it to their body.
		mConnectError = result as string;
		this.mConnectEnd = true;
	}

	/// <summary>
	/// Offline replies: the list request gets six fixed products, and a payment gets one result
	/// that queues mPaymentIds with a point of 99, or mPurchaseQuantity when nonzero. The message
	/// is always reported as ISuccess.
	/// </summary>
	private void IConnectHandlingOffline(PaymentConnect.eMode mode, PaymentConnect.eMessageHandler message, object result){
		if (mode == PaymentConnect.eMode.GetPaymentProductList) {
			mProductIds = new string[]{
				"22386ecf63f7fca73c3fccf725d9f470",
				"39cd5d837499743cbc1864d4caba4170",
				"db8d0a46113214bd619cf6431588a2f0",
				"ad52d482c298f0172ca01edcea71d016",
				"689e07afcb151780e4fe2370224d01a2",
				"ea54d377083e04f8cb1ff5317d7c18d3",
			};
			mProductPrices = new int[]{
				100,
				500,
				900,
				1800,
				3400,
				5000,
			};
			mProductNames = new string[]{
				"1",
				"6",
				"12",
				"25",
				"52",
				"85",
			};
			mProductQuantities = new int[]{
				1,
				6,
				12,
				25,
				52,
				85,
			};
		} else if (mode == PaymentConnect.eMode.PaymentPlatform) {
			mResultIds		= new Queue<string>();
			mResultIds.Enqueue(mPaymentIds);
			mResultPoint	= 99;
			if (mPurchaseQuantity != 0) {
				mResultPoint = mPurchaseQuantity;
			}
			SetTask(TaskConsume);
		}
		//UI更新用
		mConnectMessage = PaymentConnect.eMessageHandler.ISuccess;
		mConnectError = null;
		this.mConnectEnd = true;
	}
	private int FindProductsIndex(string productid)
	{
		// Linear search; returns -1 when the id is absent or no list has been loaded.
		if(mProductIds != null){
			for(int i = 0; i < mProductIds.Length; ++i){
				if(mProductIds[i] == productid){
					return i;
				}
			}
		}
		return -1;
	}
	// 年齢制限
	private bool CheckPurchasePrice(string productid)
	{
		// An empty or unknown id fails the age check.
		if(string.IsNullOrEmpty(productid)){
			return false;
		}

		int index	= FindProductsIndex(productid);
		if(index == -1){
			return false;
		}

		// A maximum of -1 means no limit. Example: maximum 5000, total spent 4600, price 500 gives
		// 5100, which is over the limit, so the purchase is refused; reaching exactly the maximum
		// is allowed.
		if(cAgeVerifyParam.PurchaseLimitMax != -1 &&
		   cAgeVerifyParam.PurchaseLimitMax < (cAgeVerifyParam.PurchaseTotalPrice + mProductPrices[index])){
//							購入できない
			return false;
		}
		return true;
	}

	//============================================
	// スクロールウィンドウ取得
	private cScrollInfoView GetScrollInfoView()
	{
		// Cached after the first lookup; returns null while the list UI does not exist.
		if(mScrollInfoView != null){
			return mScrollInfoView;
		}
		GameObject ui = FindUIObject(mGUIObjectNames[0]);
		if(ui == null){
			return null;
		}

		mScrollInfoView	= ui.GetComponentInChildren<cScrollInfoView>();
		if(mScrollInfoView != null){
			return mScrollInfoView;
		}

		// With no cScrollInfoView present, one is added to the UIScrollView's object, and dragging
		// is turned off when the content fits.
		UIScrollView scrollView	= ui.GetComponentInChildren<UIScrollView>();
		scrollView.disableDragIfFits			= true;
		this.mScrollInfoView	= scrollView.gameObject.AddComponent<cScrollInfoView>();
		return this.mScrollInfoView;
	}

	//============================================
	// スクロール表示スイッチ
	private void SetActiveScrollWindow(bool active)
	{
		// スクロールウィンドウ取得
		GameObject ui = FindUIObject(mGUIObjectNames[0]);

		// スクロールウィンドウ生成
		if(active && ui == null){
			// The UI is created only when showing and absent, so its buttons are registered again
			// here; hiding only plays tweens and never destroys the UI.
			this.CreateUIList();
			this.ChangeUIListActive(true);

			// ボタン追加
			foreach(cButtonEvent evt in this.mPurchaseScreenJemButtonList)
			{
				cButtonUtl.AddButtonEvent(this.mRootObjectName + evt.buttonName, this, evt.methodName);
			}
			ui = FindUIObject(mGUIObjectNames[0]);
		}

		// スクロールウィンドウ表示・非表示
		if(ui != null)
		{
			// Adds cButtonExpand to any button missing it; OnBackButton later searches for these
			// components.
			UIButton[] buttons	= ui.GetComponentsInChildren<UIButton>();

			UIButton button	= null;
			for(int i = 0; i < buttons.Length; i++)
			{
				button			= buttons[i];
				cButtonExpand tmp	= button.GetComponent<cButtonExpand>();
				if(tmp == null){
					button.gameObject.AddComponent<cButtonExpand>();
				}
			}

			// アニメーション設定
			UITweener[] anims	= ui.GetComponentsInChildren<UITweener>();
			for(int i = 0; i < anims.Length; i++)
			{
				UITweener anim	= anims[i];
				// Show plays group Phase_WaitInput from the start and hide plays group
				// Phase_WaitInput+1.
				if((active && anim.tweenGroup == Phase_WaitInput) || (!active && anim.tweenGroup == Phase_WaitInput+1))
				{
					anim.ResetToBeginning();
					anim.PlayForward();
				}
			}
		}
		// 効果音
		if(active){
			SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);

			if(MENTE_FLAG)
			{
				ChangeUIActive(this.mRootObjectName + this.mPurchaseScreenJemButtonList[1].buttonName, !MENTE_FLAG);
			}
		}
		return;
	}

	//============================================
	// スクロール表示切替（課金パネル設定・表示）
	private void SetScrollProducts(string[] productids, bool testmode=false)
	{
		// スクロールウィンドウ取得
		cScrollInfoView	scrollView		= GetScrollInfoView();
		// Nothing is built while the list UI does not exist.
		if(scrollView == null){
			return;
		}

		// Scroll object 0 is the template panel; every other object is deleted by repeatedly
		// removing index 1 until none is left.
		GameObject	scrollObj			= scrollView.GetScrollObject(0);
		GameObject	delObj				= null;

		while((null != (delObj = scrollView.GetScrollObject(1))))
		{
			scrollView.DeleteScrollObject(delObj);
		}

		string panel_name				= "jem_panel";

		scrollObj.name					= "0000" + panel_name;
		GameObject	newObj				= null;

		//============================================
		if(productids != null && productids.Length > 0){
			// The template shows the first product, and each further id gets a clone whose name
			// swaps the template's "0000" name for plain panel_name. Example: three ids give the
			// template plus two clones.
			SetProduct(scrollObj, productids[0], testmode);

			for(int i = 1; i < productids.Length; ++i){
				newObj					= (GameObject)GameObject.Instantiate(scrollObj);
				newObj.name				= newObj.name.Replace(scrollObj.name, panel_name);
				SetProduct(newObj, productids[i], testmode);
				scrollView.AddScrollObject(newObj, true);
			}

			scrollView.RePosition();
		}

		//============================================
		scrollView.InitScrollViewPosion();
	}

	// 課金パネル項目の設定
	private void SetProduct(GameObject obj, string productid, bool testmode=false)
	{
		if(productid != null)
		{
			// An unknown id hides the panel but still prepares its button and cPurchaseJem
			// component.
			int index			= FindProductsIndex(productid);
			obj.SetActive(true);
			if(index == -1){
				obj.SetActive(false);
			}


			GameObject link		= cGameObjectUtl.FindInChildren(obj, "Sprite (cmn_textbutton01)01");
			if(link){
				UIButton button	= link.GetComponent<UIButton>();
				if(button != null){
					cButtonExpand tmp	= button.GetComponent<cButtonExpand>();
					if(tmp == null){
						button.gameObject.AddComponent<cButtonExpand>();
					}

					button.defaultColor			= Color.white;
					button.UpdateColor(true);
				}
			}

			cPurchaseJem	jem		= obj.GetComponent<cPurchaseJem>();
			if(jem == null){
				jem					= obj.AddComponent<cPurchaseJem>();
			}

			if(!testmode && index != -1){
				// Fills the panel only for a known id outside test mode; the label text key is
				// built from the quantity, so quantity 12 uses "shop.JemName_12", and the panel's
				// button is wired to Purchase.
				jem.SetProduct(mProductIds[index], cText.get("shop.JemName_"+mProductQuantities[index]), mProductNames[index], cStringUtl.Price(mProductPrices[index]));
				jem.SetButtonEvent(Purchase);
			}
		}
		else
		{
			obj.SetActive(false);
		}

		obj.transform.localPosition	= Vector3.zero;
	}

	//============================================
	// ダイアログ系宣言
	private bool _dialogok(string label, object[] parameter, string error, System.Action decideCallback)
	{
		// Returns false without showing anything if an OK dialog is already open or no text
		// manager exists; callers that poll then try again on a later frame. Text index 1 is the
		// title and index 2 the body, which is formatted with the parameters and gets any error
		// text appended on a new line.
		if(cScrCommon.IsActiveDialogOK()){
			return false;
		}
		cMenuTextManager	manager	= cMenuTextManager.GetManager();
		if(manager == null){
			return false;
		}
		string[] texts				= manager.GetMenuTexts(label);
		string title				= texts[1];
		string body					= texts[2];
		if(parameter != null){ body = string.Format(body, parameter); }
		if(!string.IsNullOrEmpty(error)){ body += "\n" + error; }
		cScrCommon.ShowDialogOK(title, body, string.Empty, null, decideCallback);
		return true;
	}
	/// <summary>
	/// Same rules as _dialogok for yes/no dialogs; cancelCallback is attached as the dialog's
	/// scene-end cancel callback.
	/// </summary>
	private bool _dialogyesno(string label, object[] parameter, string error, System.Action decideCallback, System.Action cancelCallback)
	{
		if(cScrCommon.IsActiveDialogYesNo()){
			return false;
		}
		cMenuTextManager	manager	= cMenuTextManager.GetManager();
		if(manager == null){
			return false;
		}
		string[] texts				= manager.GetMenuTexts(label);
		string title				= texts[1];
		string body					= texts[2];
		if(parameter != null){ body = string.Format(body, parameter); }
		if(!string.IsNullOrEmpty(error)){ body += "\n" + error; }
		cScrDialogYesNo yesno		= cScrCommon.ShowDialogYesNo(title, body, string.Empty, null, decideCallback);
		yesno.SetSceneEndCancelCallback(cancelCallback);
		return true;
	}
	// プラットフォーム課金が使用できない
	private void DialogInAppDisable()
	{
		_dialogok("InAppPurchaseDisable", null, null,
			() => {
				SetTask(TaskCancel);
			});
	}
	// プラットフォーム側のエラー
	private void DialogInAppError()
	{
		_dialogok("InAppPurchaseError", null, null,
			() => {
				SetTask(TaskCancel);
			});
	}
	// プラットフォーム側のエラー
	private void DialogInAppErrorNotCloseJemList()
	{
		// Dismissing this dialog leaves the list open, and panel buttons can still call Purchase.
		_dialogok("InAppPurchaseError", null, null,
			() => {
				// リストを閉じない
			});
	}
	// プラットフォーム側のキャンセル
	private void DialogInAppNotBuy()
	{
		_dialogok("InAppPurchaseNotBuy", null, null,
			() => {
				SetTask(TaskCancel);
			});
	}
	// Jem 処理済み
	private void DialogInAppAlready()
	{
		_dialogok("InAppPurchaseAlready", null, null,
			() => {
				SetTask(TaskCancel);
			});
	}
	// 未処理トランザクションを処理する
	private void DialogInAppResume()
	{
		// OK starts TaskResumeTransaction, which finishes the incomplete transaction.
		_dialogok("InAppPurchaseResume", null, null,
			() => {
				SetTask(TaskResumeTransaction);
			});
	}
	// 商品情報がキャンセルで返ってきた
	private void DialogInAppCancel()
	{
		_dialogok("InAppPurchaseCancel", null, null,
			() => {
				// Returns to product selection if panels were already shown, otherwise reloads the
				// list.
				if(this.mIsLoadProduct){
					SetTask(TaskSelectProducts);
				}else{
					SetTask(TaskLoadProducts);
				}
			});

	}
	// 購入完了
	private void DialogInAppSuccess()
	{
		// Passes the jem count before the purchase and the current count as format arguments.
		_dialogok("InAppPurchaseComplete", new object[]{ mBeforePurchaseUserJem, mUserDataManager.GetJem() }, null,
			() => {
				SetTask(TaskCancel);	// ジェムリストを閉じる
			});
	}

	// 年齢判定で最大購入数に到達した挿入用
	private bool DialogPurchaseLimit(System.Action decideCallback)
	{
		// Passes the total already spent as the format argument.
		return _dialogok("AgePurchaseLimit", new object[]{ cAgeVerifyParam.PurchaseTotalPrice }, null, decideCallback);
	}
	// 購入情報が取得できなかった
	private bool DialogPurchaseErrorRetry(string error, System.Action decideCallback, System.Action cancelCallback)
	{
		return _dialogyesno("InAppPurchaseNotBuyError", null, error, decideCallback, cancelCallback);
	}
	// 購入処理を中断するか
	private bool DialogPurchaseAbort(System.Action decideCallback)
	{
		return _dialogok("AboutProcessingPurchase", null, null, decideCallback);
	}

	private bool DialogErrorOK(string error, System.Action decideCallback)
	{
		return _dialogok("ConnectError", null, error, decideCallback);
	}
	private bool DialogErrorRetry(string error, System.Action decideCallback, System.Action cancelCallback)
	{
		return _dialogyesno("ConfirmAbandonConnect", null, error, decideCallback, cancelCallback);
	}
	// 終了するか
	private bool DialogConfirmAbandon(System.Action decideCallback, System.Action cancelCallback)
	{
		return _dialogyesno("ConfirmAbandon2", null, null, decideCallback, cancelCallback);
	}

	//==========================================================
	// ボタンイベント
	private void Purchase(string productid)
	{
		// The id is remembered before any check; when no user data manager exists the lookup and
		// unknown-id return are skipped.
		mPurchaseId			= productid;

		if(mUserDataManager != null){
			int index		= FindProductsIndex(productid);
			if(index == -1){
				return;
			}

			// Current jems plus the product's quantity, for example 30 owned plus 12 gives 42;
			// offline mode uses this as the result point.
			mPurchaseQuantity	= mUserDataManager.GetJem() + mProductQuantities[index];
			mPurchaseName		= mProductNames[index];
			mPurchasePrice		= mProductPrices[index];

			mBeforePurchaseUserJem	= mUserDataManager != null ? mUserDataManager.GetJem() : 0;
		}

		// On the limit, the list is hidden while the dialog is open and reopened on OK; if the
		// dialog cannot open, the list stays as it was.
		if(!CheckPurchasePrice(mPurchaseId)){
			// 現在の購入合計では、これ以上アイテムが買えない
			bool open		= DialogPurchaseLimit(
				() => {
					SetActiveScrollWindow(true);
				}
			);
			if(open){
				mPurchaseId		= null;
				SetActiveScrollWindow(false);
			}
			return;
		}

		GameObject obj = new GameObject("NotificationPurchaseStart");
		cNotificationPurchaseStartRequest script = obj.AddComponent<cNotificationPurchaseStartRequest>();
		script.AttachComponent(mPurchaseId);
		// The parse-error callback only sets a flag, which this callback reads to choose between
		// the notification error and the platform purchase.
		script.SucceededCallback = () => {
			if(script.IsJsonParseError){
				//通信エラー
				defaultErrorInfo(SingletonBehaviour<InAppPurchaseManager>.Instance, (int)DefaultErrorDialogKind.PurchaseNotificationError);
			}
			else{
				// 購入情報の申請
				if(SingletonBehaviour<InAppPurchaseManager>.Instance.PurchaseProduct(this.mPurchaseId)){
					// Cleared once the platform accepts the request; the purchase then continues
					// through the paymentInfo notification.
					this.mPurchaseId	= null;
				}else{
					defaultErrorInfo(SingletonBehaviour<InAppPurchaseManager>.Instance, (int)DefaultErrorDialogKind.NotError);
				}
			}
		};
		script.JsonParseErrorCallback = () => {
			script.IsJsonParseError = true;
		};
		script.ServerErrorCallback = () => {
			//サーバがエラー
			defaultErrorInfo(SingletonBehaviour<InAppPurchaseManager>.Instance, (int)DefaultErrorDialogKind.PurchaseNotificationError);
		};
		script.IsJsonParseError = false;
		script.ReqStart();
	}

	// キャンセル
	private void Cancel()
	{
		// Also reached by name through SendMessage in OnBackButton.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, ("PurchaseScreenJem"), false);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, true);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true);
	}
	// 決済リンク
	private void SettlementFunds()
	{
		// Hides the list while the settlement notice is open and shows it again when the notice
		// closes.
		cMenuTextManager	manager	= cMenuTextManager.GetManager();
		if(manager == null){
			return;
		}
		cMenuTextManager.cCommonDialogInfo	info	= manager.GetSettlementFundsText();
		if(info == null){
			return;
		}
		SetActiveScrollWindow(false);
		cScrCommon.ShowDialogNotice(info.Title, info.Body, string.Empty, null,
			() => {
				SetActiveScrollWindow(true);
			});
		cScrCommon.SetDialogNoticeFontSize(30, 24, 20);
	}

	/// <summary>
	/// Back is handled only in the Main state and is ignored while any TweenScale under the root is
	/// enabled. Otherwise it plays the sound of the first cButtonExpand whose situation is not
	/// Decide and closes the screen through Cancel.
	/// </summary>
	protected override void OnBackButton()
	{
		// 初期化後
		if(m_state == eState.Main)
		{
			// ルートオブジェクト
			if(m_root == null && mGUIObjectNames != null && mGUIObjectNames.Length > 0){
				InitRoot(mGUIObjectNames[0]);
			}
			if(m_root != null){
				TweenScale[] scale		= m_root.GetComponentsInChildren<TweenScale>();
				if(scale != null){
					foreach(TweenScale ts in scale){
						if(ts.enabled){
							return;
						}
					}
				}
				cButtonExpand[] buttons	= m_root.GetComponentsInChildren<cButtonExpand>();
				if(buttons != null){
					foreach(cButtonExpand button in buttons){
						if(button.Situation != SoundController.SfxSituation.Decide){
							button.SendMessage("PlaySE");
							break;
						}
					}
				}
				SendMessage("Cancel");
			}
		}
	}
}
