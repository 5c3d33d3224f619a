/*
 * Base for shop purchase scenes. A subclass fills a Setting through Hint, adds query parameters,
 * shows a yes/no product dialog, and a ShopConnect component posts the purchase. Every dialog
 * button and connection callback only stores an InternalTask in mTask. SceneUpdate runs that task
 * on a later frame, so scene changes and new dialogs happen from the update loop. A task that
 * cannot act yet, because a dialog is still open, queues itself again. Success ends the current
 * scene, starts the next one and calls BuyProcess. Failures lead to error or retry dialogs whose
 * buttons queue the next task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class cShopBase : cScene, ShopConnect.IMessageHandler
{
	public class Setting
	{
		public cSceneGroup.Group CurrentGroup;
		public string CurrentScene;
		public cSceneGroup.Group NextGroup;
		public string NextScene;
		public ShopConnect.eMode ShopMode;
	}

	private delegate void InternalTask();

	/// <summary>
	/// Filled once by Hint on the first scene start and kept for later starts.
	/// </summary>
	private cShopBase.Setting mSetting;

	/// <summary>
	/// Gem count captured when the gem purchase scene opens. It is compared afterwards to tell
	/// whether anything was bought.
	/// </summary>
	private int mGems;

	/// <summary>
	/// Created at scene start and destroyed with its GameObject at scene end.
	/// </summary>
	private ShopConnect mPacket;

	/// <summary>
	/// Replaced with an empty dictionary at every scene start. Parameters must therefore be added
	/// after that, as from BuyProduct, which runs last there.
	/// </summary>
	private Dictionary<string, object> mQueryParamters;

	private ShopConnect.eMessageHandler mMessage;

	private string mErrCode;

	/// <summary>
	/// A single slot: a newer assignment replaces a task that has not run yet.
	/// </summary>
	private cShopBase.InternalTask mTask;

	protected int m_nCostNum;

	protected int m_nItemNum;

	protected string m_strCostName = string.Empty;

	protected string m_strCostUnit = string.Empty;

	protected string m_strItemName = string.Empty;

	protected string m_strItemVerb = string.Empty;

	protected string m_strTitle = string.Empty;

	protected string m_strMessage = string.Empty;

	protected cShopBase()
	{
	}

	protected void AddQueryParameter(string key, object value)
	{
		// A repeated key overwrites the earlier value.
		this.mQueryParamters[key] = value;
	}

	protected bool ShowProductDialog(string scene, params object[] args)
	{
		return this.ShowProductDialogExt(scene, string.Empty, args);
	}

	protected bool ShowProductDialogExt(string scene, string item, params object[] args)
	{
		// Returns false without showing anything while another yes/no dialog is up.
		if (cScrCommon.IsActiveDialogYesNo())
		{
			return false;
		}
		cMenuTextManager manager = cMenuTextManager.GetManager();
		if (manager == null)
		{
			return false;
		}
		// Entry 1 is formatted with item and entry 2 with args, so the array needs at least three
		// entries. For example, an entry "Buy {0}?" with item "Boost" gives "Buy Boost?".
		string[] menuTexts = manager.GetMenuTexts(scene);
		string message = (!string.IsNullOrEmpty(item)) ? string.Format(menuTexts[1], item) : menuTexts[1];
		string text = (args != null) ? string.Format(menuTexts[2], args) : menuTexts[2];
		// The yes button queues the purchase post through Decide. The cancel callback below queues
		// TaskCancel.
		cScrDialogYesNo cScrDialogYesNo = cScrCommon.ShowDialogYesNo(message, text, string.Empty, null, new System.Action(this.Decide), 13, null);
		cScrDialogYesNo.SetSceneEndCancelCallback(new System.Action(this.Cancel));
		return true;
	}

	protected bool ShowErrorDialog(ShopConnect.eMessageHandler message)
	{
		// Returns false for any message not listed, which makes TaskConnectError queue itself
		// again on the next frame.
		switch (message)
		{
		case ShopConnect.eMessageHandler.IFailed:
		case ShopConnect.eMessageHandler.ITimeout:
			return ShopConnect.ShowError(message, this.mErrCode, new System.Action(this.ConnectRetry), new System.Action(this.ConnectCancel), new object[0]);
		case ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin:
			return ShopConnect.ShowError(message, this.mErrCode, new System.Action(this.BuyJem), new System.Action(this.Cancel), new object[]
			{
				Mathf.Abs(this.CheckEnoughJem())
			});
		case ShopConnect.eMessageHandler.IExpandInventoryLimitOver:
        case ShopConnect.eMessageHandler.IExtendsDashEffectLimitOver:
		case ShopConnect.eMessageHandler.IInvalidParam:
		case ShopConnect.eMessageHandler.INotNeedDollRecovery:
		case ShopConnect.eMessageHandler.IUserDollHolderLimitError:
		case ShopConnect.eMessageHandler.IGameCoinLimitOver:
			// Limit and parameter errors offer only Cancel, with no retry.
			return ShopConnect.ShowError(message, this.mErrCode, new System.Action(this.Cancel), null, new object[0]);
		}
		return false;
	}

	public static int GetJemNum()
	{
		return cUserDataManager.GetManager().GetJem();
	}

	public static int GetBaseDollNum()
	{
		return cUserDataManager.GetManager().GetBaseDoll();
	}

	/// <summary>
	/// Fixed prices: a base doll costs 5 gems for 1 doll, and an inventory extend costs 1 gem for 5
	/// slots.
	/// </summary>
	public static int GetBaseDollNeedJemNum()
	{
		return 5;
	}

	public static int GetBaseDollAddNum()
	{
		return 1;
	}

	public static int GetExtendNum()
	{
		return cUserDataManager.GetManager().GetInventoryLimit();
	}

	public static bool IsExtendLimitOver()
	{
		return cUserDataManager.GetManager().IsInvExtendLimitOver();
	}

	public static int GetExtendNeedJemNum()
	{
		return 1;
	}

	public static int GetExtendAddNum()
	{
		return 5;
	}

	public static int GetRecoverNeedJemNum()
	{
		return 1;
	}

	public static int GetBoostNum()
	{
		return cUserDataManager.GetManager().GetDashBoost();
	}

	public static int GetBoostMaxNum()
	{
		return cUserDataManager.GetManager().GetDashBoostMax();
	}

	public static int GetBoostNeedJemNum()
	{
		return 1;
	}

	public static int GetBoostAddNum()
	{
		return 1;
	}

	public static int GetContinueNum()
	{
		cMissionInfoCache cMissionInfoCache = cMissionManager.LoadMissionCache();
		// No mission cache counts as zero continues.
		if (cMissionInfoCache == null)
		{
			return 0;
		}
		return cMissionInfoCache.ContinueCount;
	}

	public static int GetContinueNeedJemNum()
	{
		return 1;
	}

	public static int GetCoinNum()
	{
		return cUserDataManager.GetManager().GetCrystal();
	}

	protected abstract void Hint(cShopBase.Setting setting);

	protected abstract int CheckEnoughJem();

	protected abstract bool CheckBuy();

	protected abstract void BuyProduct();

	protected abstract void BuyProcess();

	private void Awake()
	{
        this.mGUIObjectNames = new string[0];
	}

	/// <summary>
	/// Order matters. The packet and setting are prepared first, then the query parameters and last
	/// result are reset, and BuyProduct runs last against that fresh state.
	/// </summary>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		if (this.mPacket == null)
		{
			GameObject gameObject = new GameObject("Shop");
			this.mPacket = gameObject.AddComponent<ShopConnect>();
			// The listener receives IConnectSuccess or IConnectFailed when the post finishes.
			this.mPacket.SetListener(this);
		}
		if (this.mSetting == null)
		{
			this.mSetting = new cShopBase.Setting();
			this.Hint(this.mSetting);
		}
		this.mQueryParamters = new Dictionary<string, object>();
		this.mMessage = ShopConnect.eMessageHandler.ISuccess;
		this.mErrCode = null;
		this.BuyProduct();
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
		if (this.mPacket != null)
		{
			UnityEngine.Object.Destroy(this.mPacket.gameObject);
			this.mPacket = null;
		}
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
		if (this.mTask != null)
		{
			// Cleared before the call so a task can queue its successor, or itself, without that
			// being wiped.
			cShopBase.InternalTask internalTask = this.mTask;
			this.mTask = null;
			internalTask();
		}
	}

	private void TaskDecide()
	{
		this.mPacket.Post(this.mSetting.ShopMode, this.mQueryParamters);
	}

	private void TaskCancel()
	{
		// Closes the shop scene and sends back-key messages to the Training and Doll groups.
		cSceneLoader.GetMan().EndScene(this.mSetting.CurrentGroup, this.mSetting.CurrentScene, "OnEndScene", string.Empty, false);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
	}

	private void TaskBuyJem()
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "AgeVerification", false);
		// Snapshot taken after starting the age check, before any gem purchase can finish. Polling
		// begins on the next update.
		this.mGems = cShopBase.GetJemNum();
		this.mTask = new cShopBase.InternalTask(this.TaskBuyJemWait);
	}

	private void TaskBuyJemWait()
	{
		// Keeps waiting while the purchase scenes or any dialog remain open.
		if (cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Shop, "AgeVerification") || cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, "PurchaseScreenJem") || cScrCommon.IsActiveDialogYesNo() || cScrCommon.IsActiveDialogOK())
		{
			this.mTask = new cShopBase.InternalTask(this.TaskBuyJemWait);
			return;
		}
		// An unchanged gem count means nothing was bought, so the shop closes. Otherwise the
		// purchase restarts through BuyProduct.
		if (this.mGems == cShopBase.GetJemNum())
		{
			cSceneLoader.GetMan().EndScene(this.mSetting.CurrentGroup, this.mSetting.CurrentScene, "OnEndScene", string.Empty, false);
		}
		else
		{
			this.BuyProduct();
		}
	}

	private void TaskConnectSuccess()
	{
		cSceneLoader.GetMan().EndScene(this.mSetting.CurrentGroup, this.mSetting.CurrentScene, false);
		cSceneLoader.GetMan().StartScene(this.mSetting.NextGroup, this.mSetting.NextScene, false);
		// BuyProcess runs after the next scene has been started.
		this.BuyProcess();
	}

	private void TaskConnectError()
	{
		if (!this.ShowErrorDialog(this.mMessage))
		{
			this.mTask = new cShopBase.InternalTask(this.TaskConnectError);
			return;
		}
	}

	private void TaskConnectCancel()
	{
		// ShowRetry returning false means the prompt could not open yet, so it is retried next
		// frame.
		if (!ShopConnect.ShowRetry(new System.Action(this.ConnectTerminate), new System.Action(this.ConnectRetry)))
		{
			this.mTask = new cShopBase.InternalTask(this.TaskConnectCancel);
		}
	}

	private void TaskConnectTerminate()
	{
		cSceneLoader.GetMan().EndScene(this.mSetting.CurrentGroup, this.mSetting.CurrentScene, "OnEndScene", string.Empty, false);
	}

	public void IConnectSuccess(object result)
	{
		this.mTask = new cShopBase.InternalTask(this.TaskConnectSuccess);
		this.mMessage = ShopConnect.eMessageHandler.ISuccess;
		this.mErrCode = null;
		cScrNavigation.ChangeFooterButtonDisableFlag(false);
	}

	public void IConnectFailed(ShopConnect.eMessageHandler message, string errorcode)
	{
        // A user cancel leads to the retry-or-terminate prompt instead of an error dialog.
        if (message == ShopConnect.eMessageHandler.ICancel)
        {
            this.mTask = new cShopBase.InternalTask(this.TaskConnectCancel);
        }
        else
        {
            this.mTask = new cShopBase.InternalTask(this.TaskConnectError);
        }
		this.mMessage = message;
		this.mErrCode = errorcode;
		// Re-enables the footer buttons that Decide or ConnectRetry disabled for the post.
		cScrNavigation.ChangeFooterButtonDisableFlag(false);
	}

	protected void Decide()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskDecide);
		// Footer buttons stay disabled until one of the connection callbacks re-enables them.
		cScrNavigation.ChangeFooterButtonDisableFlag(true);
	}

	protected void Cancel()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskCancel);
	}

	protected void BuyJem()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskBuyJem);
	}

	protected void ConnectRetry()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskDecide);
		cScrNavigation.ChangeFooterButtonDisableFlag(true);
	}

	protected void ConnectCancel()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskConnectCancel);
	}

	protected void ConnectTerminate()
	{
		this.mTask = new cShopBase.InternalTask(this.TaskConnectTerminate);
	}

	protected string ReplaceKeyword(string strBase)
	{
		// Placeholders are replaced in a fixed order. For example, "Spend [costNum] [costUnit]"
		// with 5 and "gems" becomes "Spend 5 gems".
		string text = strBase;
		string text2 = text.Replace("[costName]", this.m_strCostName);
		text = text2.Replace("[costUnit]", this.m_strCostUnit);
		text2 = text.Replace("[costNum]", string.Empty + this.m_nCostNum);
		text = text2.Replace("[itemName]", this.m_strItemName);
		text2 = text.Replace("[itemNum]", string.Empty + this.m_nItemNum);
		text = text2.Replace("[itemVerb]", this.m_strItemVerb);
		return text;
	}
}
