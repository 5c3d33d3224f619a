/// <summary>
/// Shows the result dialog after a closet extension. Counts already include the purchase, so the
/// before values are rebuilt. Capacity 60 after adding 10 and 90 jem after paying 10 give 50, 60,
/// 100 and 90. The jem cost is also passed to two event-reporting calls, and OK ends this scene in
/// the Shop group.
/// </summary>
public class cScrExtendBoxSuccess : cScene 
{
		public cScrExtendBoxSuccess()
		{
		}

		public void Awake()
		{
			mGUIObjectNames = new string[0];
		}
		
		public override void SceneStartNortifyMessage( IWaitListener listener )	
		{
			base.SceneStartNortifyMessage(listener);
			
			int CurrentNum = cShopBase.GetExtendNum() - cShopBase.GetExtendAddNum();
			int NextNum = cShopBase.GetExtendNum();
			int BeforeJem = cShopBase.GetJemNum() + cShopBase.GetExtendNeedJemNum();
			int AfterJem = cShopBase.GetJemNum();
			
			string[] messages = cMenuTextManager.GetManager().GetMenuTexts("ExtendBoxSuccess");
			string message1 = messages[1];
			string message2 = string.Format(messages[2], CurrentNum, NextNum, BeforeJem, AfterJem);
			cScrCommon.ShowDialogOK(message1, message2, string.Empty, null, Decide);
		uint num = (uint)cShopBase.GetExtendNeedJemNum();
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendDiamont,
		                                    "Spend Diamond",
		                                    "Closet",
		                                    TapjoyContentController.TrackRefferer,
		                                   num);
		AdtechInterface.AdtechExt(num);
		}
		
		private void Decide()
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "ExtendBoxSuccess", "OnEndScene", string.Empty, false);
		}
}
