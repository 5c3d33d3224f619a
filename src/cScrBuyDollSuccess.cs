/// <summary>
/// Shows the result dialog after a doll count purchase has gone through. The stored counts already
/// include the purchase, so the before values are rebuilt. For example, with 5 dolls after adding 1
/// and 90 jem after spending 10, the text gets 4, 5, 100 and 90. Pressing OK ends this scene in the
/// Shop group.
/// </summary>
public class cScrBuyDollSuccess : cScene 
{
		public cScrBuyDollSuccess()
		{
		}

		public void Awake()
		{
			mGUIObjectNames = new string[0];
		}
		
		public override void SceneStartNortifyMessage( IWaitListener listener )	
		{
			base.SceneStartNortifyMessage(listener);
			
			int CurrentNum = cShopBase.GetBaseDollNum() - cShopBase.GetBaseDollAddNum();
			int NextNum = cShopBase.GetBaseDollNum();
			int BeforeJem = cShopBase.GetJemNum() + cShopBase.GetBaseDollNeedJemNum();
			int AfterJem = cShopBase.GetJemNum();
			
			string[] messages = cMenuTextManager.GetManager().GetMenuTexts("BuyDollSuccess");
			string message1 = messages[1];
			string message2 = string.Format(messages[2], CurrentNum, NextNum, BeforeJem, AfterJem);
			cScrCommon.ShowDialogOK(message1, message2, string.Empty, null, Decide);
		}
		
		private void Decide()
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "BuyDollSuccess", false);
		}
}
