/// <summary>
/// Shows the result dialog after a stamina recovery, picking its menu texts by this GameObject's
/// name. Jem already reflects the payment, so 40 left after paying 10 shows 50 and 40. The cost is
/// passed to two event-reporting calls. Decide is public and ends this scene in the group named by
/// the parent GameObject.
/// </summary>
public class cScrRecoverStaminaSuccess : cScene 
{
		public cScrRecoverStaminaSuccess()
		{
		}

		public void Awake()
		{
			mGUIObjectNames = new string[0];
		}
		
		public override void SceneStartNortifyMessage( IWaitListener listener )	
		{
			base.SceneStartNortifyMessage(listener);
			
			int BeforeJem = cShopBase.GetJemNum() + cShopBase.GetRecoverNeedJemNum();
			int AfterJem = cShopBase.GetJemNum();
			
			string[] messages = cMenuTextManager.GetManager().GetMenuTexts(this.gameObject.name);
			string message1 = messages[1];
			string message2 = string.Format(messages[2], BeforeJem, AfterJem);
			cScrCommon.ShowDialogOK(message1, message2, string.Empty, null, Decide);
		uint num = (uint)cShopBase.GetRecoverNeedJemNum();
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendDiamont,
		                                    "Spend Diamond",
		                                    "Vs Ticket",
		                                    TapjoyContentController.TrackRefferer,
		                                   num);
		AdtechInterface.AdtechExt(num);
		}
		
		public void Decide()
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.GetGroup(transform.parent.name), this.gameObject.name, "OnEndScene", string.Empty, false);
		}
}
