/*
 * Prepares the UserInitialization module with the doll token from the tutorial settings and the
 * user's name, then maps its messages: success goes to Succeeded, and INeedGetUserData asks for
 * Retry(1).
 */
using UnityEngine;

using EvviNix.Game.Const;

using GameSys.Data;

public class cUserInitializationRequest : cAPIModuleRequest<UserInitialization>, UserInitialization.IMessageHandler
{
		//
		//  メソッド  AttachComponent に設定ロジックを書く
		//
		public cUserInitializationRequest()
	{
	}
	public override void AttachComponent()
	{
				base.AttachComponent();

				if (mLoadModule != null)
				{
						mLoadModule.Req_DollToken = this.GetSelectedDollToken();
                        mLoadModule.Req_UserName = this.GetUserName();
                }
	}

	public void IInitializeSucceeded()
	{
		Debug.Log( "********************** INITIALIZE SUCCEEDED ************************" );
		InitializeSucceeded();
	}

	public void INeedGetUserData()
	{
		Debug.Log( "********************** NEED GET USERDATA ************************" );
		// 1 is the value of UserInitialization.eMode.RetryGetUserCommonData.
		Retry(1);
	}
	//
	//  内部メソッド
	//

	private void InitializeSucceeded()
	{
		Succeeded();
	}
		//
		//  基底メソッド
		//
		protected override eApiInfo GetAPIInfo()
		{
				return eApiInfo.CreateUserGameData;
		}

	private UserInitialization.eDollToken GetSelectedDollToken()
	{
		// 設定情報から.
		var CommDataCur = SysDataManager.Get<SystemData.CommData>();
		int dollId = 0;
		// A missing or non-numeric dollID falls back to 0, which is DollA; a number outside the
		// enum, such as 9, is cast unchanged.
		if (!int.TryParse(CommDataCur.tutorial.dollID.Val, out dollId))
		{
			dollId = 0;
		}
		var token = (UserInitialization.eDollToken) dollId;
		return token;
	}

    private string GetUserName()
    {
        string name = cUserDataManager.GetManager().GetUserName();

        if (string.IsNullOrEmpty(name))
        {
            // An empty or null name is replaced by the text looked up under this key.
            name = cText.get("default_name_text.Master");
        }

        return name;
    }
}
