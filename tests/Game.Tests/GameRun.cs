// The harness of the tests that run the game: a fresh engine and data folder, the server stand-in
// on a free loopback port, the start's boot level, the requests as the login check makes them, and
// runs of frames bounded in count and in real time.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The engine is static: every test class that runs it belongs to this collection.
	/// </summary>
	[CollectionDefinition(Name, DisableParallelization = true)]
	public class EngineCollection
	{
		public const string Name = "Engine";
	}

	public sealed class GameRun : IDisposable
	{
		const int MaxFrames = 5000;
		static readonly TimeSpan TimeLimit = TimeSpan.FromSeconds(15);

		public readonly int Port;
		readonly GameServer.Server mServer;
		readonly string mFolder;

		/// <summary>
		/// A fresh engine, data folder and process state; the server stand-in on Port when serve.
		/// </summary>
		public GameRun(bool serve = true)
		{
			Engine.Reset();
			mFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Engine.DataFolder = mFolder;
			SingletonFactory<FileManager>.releaseInstance();
			SingletonFactory<FunctionSwitchInfo>.releaseInstance();
			ServerAccess.SessionKey = string.Empty;
			DontDestroyOnLoad.mObjCreated.Clear();
			ApiModule_CheckTimeSpan.ClearKeyList();
			cSceneLoader.PoolContextList.Clear();
			nLibAccess.DateTime.AdjustUtcNow = DateTime.UtcNow;

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (serve)
			{
				mServer = new GameServer.Server(Port);
				mServer.Start();
			}
		}

		/// <summary>
		/// The users that the server stand-in keeps.
		/// </summary>
		public GameServer.ServerState ServerState
		{
			get { return mServer.State; }
		}

		public void Dispose()
		{
			Engine.Reset();
			if (mServer != null)
				mServer.Stop();
			try
			{
				Directory.Delete(mFolder, true);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Runs frames until the condition holds; false when the frame count or the time ran out.
		/// </summary>
		public static bool RunUntil(Func<bool> condition)
		{
			Stopwatch clock = Stopwatch.StartNew();
			for (int frame = 0; frame < MaxFrames && clock.Elapsed < TimeLimit; frame++)
			{
				if (Engine.RunUntil(condition, 1))
					return true;
				Thread.Sleep(1);
			}
			return condition();
		}

		/// <summary>
		/// The start's boot level, run until the data level is open.
		/// </summary>
		public void Boot()
		{
			// The UI root (the UI_2D prefab, not written: its bare object), kept across levels, for the
			// scene loader to find at its start.
			UnityEngine.Object.DontDestroyOnLoad(new GameObject(cSceneLoader.UIRootName));
			Program.LoadBootLevel(Port.ToString());
			Assert.True(RunUntil(() => Application.loadedLevelName == D.eUnityScene.data.ToString()), "the data level did not open");
		}

		/// <summary>
		/// A request wrapper as the login check makes it, on its own object.
		/// </summary>
		public static T Request<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		/// <summary>
		/// The bare object at the path under the UI root's panel (where cScene.FindUIObject looks), made
		/// with its parents under the UI root that the boot made.
		/// </summary>
		public static GameObject UIObject(string path)
		{
			Transform parent = GameObject.Find(cSceneLoader.UIRootName).transform;
			foreach (string name in ("Camera/Anchor/Panel/" + path).Split('/'))
			{
				Transform child = parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.parent = parent;
				}
				parent = child;
			}
			return parent.gameObject;
		}

		/// <summary>
		/// Runs the frames of a started request until it has ended, and says whether it succeeded.
		/// </summary>
		public static bool Finish<T>(cAPIModuleRequest<T> request) where T : ApiModuleBase
		{
			Assert.True(RunUntil(() => !request.IsWaitingRequest()), request.GetType().Name + " did not end");
			return request.IsSucceeded();
		}

		/// <summary>
		/// Authorization as the login check runs it: the account is made or found, and logged in.
		/// </summary>
		public static void Login()
		{
			cAuthorizationRequest login = Request<cAuthorizationRequest>("Authorization");
			login.AttachComponent();
			Assert.True(Finish(login), "the login failed");
		}

		/// <summary>
		/// LoadingMasterData as the login check runs it after the login.
		/// </summary>
		public static void LoadMasterData()
		{
			cLoadingMasterDataRequest master = Request<cLoadingMasterDataRequest>("LoadingMasterData");
			master.AttachComponent();
			Assert.True(Finish(master), "the master data did not load");
		}

		/// <summary>
		/// A new user as the first run makes it: the boot (once), a new account logged in, the master
		/// data, the user's game data with the doll chosen in the tutorial (CreateUserGameData, as the
		/// account fix runs it) and the user data loaded (as the login check loads it). Called again, it
		/// makes another account on the same server and leaves the client logged in to that one.
		/// With nameScreen, the name is the one that the tutorial's name screen (run there) keeps.
		/// Returns the user's id.
		/// </summary>
		public string NewUser(string name = "Tester", string dollToken = "2", Action nameScreen = null)
		{
			SystemData.CommData comm;
			if (Application.loadedLevelName != D.eUnityScene.data.ToString())
			{
				Boot();
				comm = SysDataManager.Get<SystemData.CommData>();
			}
			else
			{
				// Another install: no account, app id, password or user of its own yet.
				comm = SysDataManager.Get<SystemData.CommData>();
				comm.publicUser.userID.Val = string.Empty;
				comm.account.gameuserID.Val = string.Empty;
				comm.account.appID.Val = string.Empty;
				comm.account.password.Val = string.Empty;
			}
			Login();
			LoadMasterData();
			// What the data check leaves (its bundle controller) and does when it ends, and the menu's
			// doll manager, which the first scene makes from its prefab (not written: here its bare object).
			AssetBundleDLFromXML.getController(typeof(LoadAssetBundles_Containts));
			cMenuManager.GetManager().GameStart();
			if (GameObject.Find(cMenuDollManager.mObjName) == null)
				new GameObject(cMenuDollManager.mObjName);
			cMenuManager.GetManager().CreateMenuDollManager();
			// What the tutorial's doll choice keeps.
			comm.tutorial.dollID.Val = dollToken;
			if (nameScreen != null)
				nameScreen();
			else
				comm.tutorial.userName.Val = name;

			cUserInitializationRequest init = Request<cUserInitializationRequest>("UserInitialize");
			init.AttachComponent();
			init.ReqStart();
			Assert.True(Finish(init), "the user's game data was not made");
			cLoadingUserDataRequest user = Request<cLoadingUserDataRequest>("LoadingUserData");
			user.AttachComponent();
			Assert.True(Finish(user), "the user data did not load");
			return comm.publicUser.userID.Val;
		}
	}
}
