// The user area's jobs: the name, the account transfer, the daily sequence, the login bonus, serial codes,
// the review reward and the options, each through its wrapper as its screen or manager makes it.
using System.IO;
using System.Linq;
using System.Reflection;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class UserTests
	{
		// The name typed and cScrUserNameRegist's own request, as its shutdown starts it after its OK.
		static cUserRenameRequest RegistName(string name)
		{
			GameObject field = GameRun.UIObject("Common/common05/Anchor(center)/center_scale/cmn_window01/cmn_input");
			(field.GetComponent<UIInput>() ?? field.AddComponent<UIInput>()).value = name;
			RunScreen<cScrUserNameRegist>(cSceneGroup.Group.Common, "UserNameRegist", "co_UserNameRegist", new WaitListener());
			return (cUserRenameRequest)Object.FindObjectOfType(typeof(cUserRenameRequest));
		}

		// The tutorial's name, on a provisional account: the screen's request checks it and its
		// success keeps it, and the account fix makes the user with it. Then, the account fixed,
		// the same screen makes a new name the user's.
		[Fact]
		public void NameScreenNamesTheNewUserAndRenamesIt()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser(nameScreen: delegate()
				{
					RegistName("Named");
					Assert.True(GameRun.RunUntil(() => SysDataManager.Get<SystemData.CommData>().tutorial.userName.Val == "Named"), "the name was not kept");
				});
				Assert.Equal("Named", ((UserCommonData)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data]).userName);

				RegistName("Renamed");

				Assert.True(GameRun.RunUntil(() => cUserDataManager.GetManager().GetUserName() == "Renamed"), "the name did not change");
				Assert.Equal("Renamed", ((UserCommonData)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data]).userName);
			}
		}

		// A name of spaces only passes the screen's own check; the server refuses it and the
		// screen's only-space callback (its error dialog) runs through, the name unchanged.
		[Fact]
		public void NameOfSpacesIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("Tester");
				bool onlySpace = false;
				cUserRenameRequest script = RegistName("   ");
				System.Action screenError = script.NicknameIsOnlySpaceCallback;
				script.NicknameIsOnlySpaceCallback = delegate() { screenError(); onlySpace = true; };

				Assert.True(GameRun.RunUntil(() => onlySpace), "the only-space callback did not run through");
				Assert.Equal("Tester", cUserDataManager.GetManager().GetUserName());
			}
		}

		// A screen's own request coroutine, run on a bare screen object under its group's.
		static void RunScreen<T>(cSceneGroup.Group group, string scene, string coroutine, object value = null) where T : cScene
		{
			GameObject screen = new GameObject(scene);
			screen.transform.parent = new GameObject(group.ToString()).transform;
			screen.AddComponent<T>().StartCoroutine(coroutine, value);
		}

		// cScrTransferBeforePre's own request: the transfer id and code kept as the screen keeps them.
		static SystemData.Comm.TakeoverInfo StartTakeover()
		{
			SystemData.Comm.TakeoverInfo takeover = SysDataManager.Get<SystemData.CommData>().takeover;
			RunScreen<cScrTransferBeforePre>(cSceneGroup.Group.Home, "TransferBeforePre", "co_StartTakeover");
			Assert.True(GameRun.RunUntil(() => takeover.pass.Val != string.Empty), "no transfer code was kept");
			return takeover;
		}

		// cScrTransferAfter as it runs on the bare objects of its prefab (its two inputs under the UI root):
		// the id and code typed, its Decide button, and the scene's shutdown, which runs co_ExeEndTakeover
		// (login, EndTakeover, login, master data, user data) to its end.
		static void TransferAfter(string uid, string code)
		{
			const string window = "Home/transfer04/Anchor(center)/center_scale/cmn_window01/";
			UIInput id = GameRun.UIObject(window + "cmn_input01").AddComponent<UIInput>();
			UIInput pass = GameRun.UIObject(window + "cmn_input02").AddComponent<UIInput>();
			GameObject screen = new GameObject("TransferAfter");
			screen.transform.parent = new GameObject(cSceneGroup.Group.Home.ToString()).transform;
			WaitListener listener = new WaitListener();
			screen.AddComponent<cScrTransferAfter>().SceneStartNortifyMessage(listener);
			id.value = uid;
			pass.value = code;

			screen.SendMessage("Decide");
			screen.SendMessage("ListenSceneShutdownWaitMessage", listener);
			Assert.True(GameRun.RunUntil(() => listener.TaskCount == 0), "the takeover did not end");
		}

		// The id and code that the first install got move another install (with a user of its
		// own) to the first account: it logs in there with its own password, and the user data
		// load brings that account's user (the public user id kept again, so the account is fixed),
		// its wallet (a gem paid for a box extension there) and its dolls.
		[Fact]
		public void TakeoverMovesAnotherInstallToTheAccount()
		{
			using (GameRun run = new GameRun())
			{
				string first = run.NewUser("First", "2");
				cScrExtendBox box = new GameObject("ExtendBox").AddComponent<cScrExtendBox>();
				box.SendMessage("SceneStartNortifyMessage", new WaitListener());
				box.SendMessage("Decide");
				Assert.True(GameRun.RunUntil(() => cUserDataManager.GetManager().GetJem() == 19), "the box extension was not paid");
				SystemData.Comm.TakeoverInfo takeover = StartTakeover();
				Assert.NotNull(takeover.GetExpirationDateTime());
				string uid = takeover.userID.Val, code = takeover.pass.Val;
				run.NewUser("Second", "0");
				takeover.userID.Val = takeover.pass.Val = string.Empty;		// another install has issued none

				TransferAfter(uid, code);

				Assert.Equal("100001", SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val);
				Assert.Equal(first, ((UserCommonData)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data]).userId);
				Assert.Equal("First", cUserDataManager.GetManager().GetUserName());
				Assert.Equal(first, SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val);
				Assert.True(cUserDataManager.GetManager().IsFixedAccount());
				Assert.Equal(19, cUserDataManager.GetManager().GetJem());
				Assert.Equal("doll03", ((UserDollDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll]).Single().dollId);
			}
		}

		// A wrong code is refused with TakeoverDataNotFound; the install keeps its own account.
		[Fact]
		public void TakeoverWithAWrongCodeIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser("First");
				string uid = StartTakeover().userID.Val;
				run.NewUser("Second");

				// As cScrTransferAfter's co_EndTakeover makes it.
				cEndTakeoverRequest script = GameRun.Request<cEndTakeoverRequest>("EndTakeover");
				script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
				script.AttachComponent(uid, "wrong");
				script.ReqStart();

				Assert.True(GameRun.RunUntil(() => script.State == cEndTakeoverRequest.StateTakeoverDataNotFound));
				Assert.Equal("100002", SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val);
			}
		}

		// The new day that cSequenceManager finds in the user's sequence runs through its three
		// screens' requests: the day advances (the game turn, each doll's turn and life), and the
		// sequence goes on to the trigger check, the scenarios and its end.
		[Fact]
		public void NewDayRunsThroughTheSequence()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cSequenceManager sequence = SingletonBehaviour<cSequenceManager>.Instance;
				Assert.True(sequence.CheckUserSequence(EvviNix.Game.Const.eUserSequenceType.UPDATE_DAY));

				RunScreen<cScrBrandNewDay>(cSceneGroup.Group.Common, "BrandNewDay", "co_BrandNewDay");
				Assert.True(GameRun.RunUntil(() => sequence.CheckUserSequence(EvviNix.Game.Const.eUserSequenceType.CHECK_TRIGGER)), "no trigger check followed");
				Assert.Equal(1, cUserDataManager.GetManager().GetGameDateTimeInfoNowTurn());
				UserDollData doll = ((UserDollDataList)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll]).Single();
				Assert.Equal(1, new cDollTurnInfo(doll.AgeLiveTime).Turn);
				Assert.Equal(119u, doll.LifetimeLeft);

				RunScreen<cScrCheckTrigger>(cSceneGroup.Group.Common, "CheckTrigger", "co_CheckTrigger");
				Assert.True(GameRun.RunUntil(() => sequence.CheckUserSequence(EvviNix.Game.Const.eUserSequenceType.EXECUTE_SCENARIO)), "no scenarios followed");
				RunScreen<cScrExecuteScenario>(cSceneGroup.Group.Event, "ExecuteScenario", "co_ExecuteScenario");
				Assert.True(GameRun.RunUntil(() => !sequence.CheckSequence(cSceneLoader.GetContext())), "the sequence did not end");
			}
		}

		// The present box as cScrMenu's co_RequestPresentList loads it (past its half-hour memory):
		// the presents of the given message.
		internal static int Presents(string message)
		{
			ApiModule_CheckTimeSpan.ClearKeyList();
			cGetPresentBoxDataRequest request = GameRun.Request<cGetPresentBoxDataRequest>("present_request_object");
			request.AttachComponent();
			request.ReqStart();
			Assert.True(GameRun.Finish(request));
			return ((UserPresentPacketList)SingletonBehaviour<IDBManager>.Instance[eIDBD.arc_present]).Count(p => p.param == message);
		}

		// cScrMenu's login bonus step: the checker, run until it has finished.
		static void CheckLoginBonus()
		{
			cLoginBonusCheck check = new GameObject("LoginBonusCheck").AddComponent<cLoginBonusCheck>();
			check.Init();
			Assert.True(GameRun.RunUntil(() => check.mbFinishLoginBonus), "the login bonus check did not finish");
		}

		// The menu's check gets the day's normal and event stamps, the event's kept last for its
		// screen; checked again the same day (the app restarted, so its five-minute memory is
		// gone) the server gives none of either. Each prize came to the present box once.
		[Fact]
		public void LoginBonusIsGivenOnceADay()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();

				CheckLoginBonus();
				GetLoginBonus.LoginBonusInfo info = (storage.Load("LoginBonus") as cGetLoginBonus).LoginBonusResult;
				Assert.Equal(2u, info.bonusId);
				Assert.Equal(1u, info.now_stamp_number);
				Assert.Equal(2u, info.next_stamp_number);

				storage.Remove("LoginBonus");
				ApiModule_CheckTimeSpan.ClearKeyList();
				CheckLoginBonus();
				Assert.Null(storage.Load("LoginBonus"));
				Assert.Equal(1, Presents("ログインボーナス"));
				Assert.Equal(1, Presents("イベントログインボーナス"));
			}
		}

		// As cScrSerialCode's co_SerialCodeCheck makes it, for the campaign that the list gave.
		static cSerialCodeRequest SerialCode(string campaign, string code)
		{
			cSerialCodeRequest script = GameRun.Request<cSerialCodeRequest>("SerialCode");
			script.AttachComponent(campaign, code);
			script.ReqStart();
			return script;
		}

		// The list screen's request gives the running campaign, and a code of it is taken: its
		// reward comes to the present box.
		[Fact]
		public void SerialCodeOfTheListedCampaignIsTaken()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				cGetSerialCodeCampaignListRequest list = GameRun.Request<cGetSerialCodeCampaignListRequest>("GetSerialCodeList");
				list.AttachComponent();
				list.ReqStart();
				Assert.True(GameRun.Finish(list));
				GetSerialCodeCampaignList.SerialCodeInfo campaign = (list.ResponseInfo as GetSerialCodeCampaignList.SerialCodeInfo[]).Single();
				Assert.Equal(2099, campaign.expirationDate.Parse().Year);

				Assert.True(GameRun.Finish(SerialCode(campaign.campainCode, "SERIAL000001")));
				Assert.Equal(1, Presents(campaign.campainName));
			}
		}

		// A code taken before is refused as used, a code the campaign doesn't have as an error.
		[Fact]
		public void UsedOrUnknownSerialCodeIsRefused()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				Assert.True(GameRun.Finish(SerialCode("CP001", "SERIAL000001")));

				cSerialCodeRequest used = SerialCode("CP001", "SERIAL000001");
				Assert.True(GameRun.RunUntil(() => used.State == cSerialCodeRequest.StateSerialCodeUsed));
				cSerialCodeRequest unknown = SerialCode("CP001", "NOSUCHCODE01");
				Assert.True(GameRun.RunUntil(() => unknown.State == cSerialCodeRequest.StateSerialCodeError));
			}
		}

		// The code of a launch link is sent as cScrMenu sends it and kept as sent; it was taken, so
		// entered again it is refused as used.
		[Fact]
		public void LaunchLinkSerialCodeIsTaken()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				PluginInterface.TestLaunchSerialCode = "SERIAL000002";
				try
				{
					SingletonBehaviour<cSequenceManager>.Instance.StartCoroutine(cAutoSerialCode.co_AutoSerialCode(() => {}, () => {}));
					Assert.True(GameRun.RunUntil(() => cAutoSerialCode.SentSerialCode == "SERIAL000002"), "the code was not sent");
				}
				finally
				{
					PluginInterface.TestLaunchSerialCode = null;
				}

				cSerialCodeRequest again = SerialCode("CP001", "SERIAL000002");
				Assert.True(GameRun.RunUntil(() => again.State == cSerialCodeRequest.StateSerialCodeUsed));
			}
		}

		// The review prompt's yes: cScrMenu's own request of the reward, whose success marks the
		// prompt as done for good; the reward comes to the present box, and once only, as a
		// second request (another install) shows.
		[Fact]
		public void ReviewRewardMarksTheReviewDone()
		{
			using (GameRun run = new GameRun())
			{
				run.NewUser();
				GameObject menu = new GameObject("Menu");
				menu.transform.parent = new GameObject(cSceneGroup.Group.Home.ToString()).transform;
				menu.AddComponent<cScrMenu>().SendMessage("RequestReviewDiamondAPI");

				Assert.True(GameRun.RunUntil(() => SecureSaveData.fileExists("rvpu", SecureSaveData.eTargetDir.Document)), "the review was not marked done");
				cGetReviewReward again = GameRun.Request<cGetReviewReward>("GetReviewReward");
				again.AttachComponent();
				again.ReqStart();
				Assert.True(GameRun.Finish(again));
				Assert.Equal(1, Presents("レビュー報酬"));
			}
		}

		// The option screen's sliders (wired to cOptionSoundVolume as its prefab wires them) and its
		// yes: the volumes are kept in OptionInfo and read back after the save data is loaded again.
		[Fact]
		public void OptionVolumesAreKeptAcrossARestart()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				new GameObject("SoundController").AddComponent<SoundController>();
				GameObject screen = new GameObject("Option");
				screen.transform.parent = new GameObject(cSceneGroup.Group.Home.ToString()).transform;
				cScrOption option = screen.AddComponent<cScrOption>();
				cOptionSoundVolume volume = screen.AddComponent<cOptionSoundVolume>();
				string[] changes = { "ChangeBgm", "ChangeSe", "ChangeVoice", null };
				float[] values = { 0.3f, 0.5f, 0f, 0f };
				for (int i = 0; i < 4; i++)
				{
					option.mSliderList[i] = new cScrOption.cSliderObj();
					option.mSliderList[i].slider = new GameObject("UISlider").AddComponent<UISlider>();
					if (changes[i] != null)
						option.mSliderList[i].slider.onChange.Add(new EventDelegate(volume, changes[i]));
				}
				Engine.Step();
				for (int i = 0; i < 4; i++)
					option.mSliderList[i].slider.value = values[i];

				option.SendMessage("PressYes");
				Assert.Equal(0, SysDataManager.Load());

				Assert.Equal(0.3f, cScrOption.GetSettingValue(cScrOption.eOptionType.BGM));
				Assert.Equal(0.5f, cScrOption.GetSettingValue(cScrOption.eOptionType.SE));
				Assert.Equal(0f, cScrOption.GetSettingValue(cScrOption.eOptionType.VOICE));
				Assert.Equal(0f, cScrOption.GetSettingValue(cScrOption.eOptionType.PUSH));
			}
		}

		// A develop build's client log: what the logger writes goes to the server stand-in, and the
		// log file is flushed once the server has taken it.
		[Fact]
		public void ClientLogReachesTheServer()
		{
			using (GameRun run = new GameRun())
			{
				run.Boot();
				DebugCommConfig_Develop develop = new DebugCommConfig_Develop();
				typeof(DebugCommConfig_Develop).GetField("enabledSendClientLog", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(develop, true);
				SingletonBehaviour<ConfigSelector>.Instance.Debug = develop;

				EvviNix.Logger.Write(EvviNix.Game.Const.eLoggerType.LOGIN, "user", 1);
				string file = Directory.GetFiles(Application.persistentDataPath, "*.log", SearchOption.AllDirectories).Single();
				SingletonBehaviour<EvviNix.Logger>.Instance.SendLog();

				Assert.True(GameRun.RunUntil(() => !File.Exists(file)), "the log was not taken");
			}
		}
	}
}
