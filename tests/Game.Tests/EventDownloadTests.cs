// The asset download: the data check (cScrDataDownloadCheck and DataDownloadController over
// AssetBundleDLFromXML) against the server stand-in's bundle host, and the loader's failed download.
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class EventDownloadTests
	{
		// The data level's check, once its scene is open, reads the list, finds its six bundles new,
		// downloads and caches them, reports the download finished and hands on to the menu level;
		// the menu's later check finds nothing new.
		[Fact]
		public void DataCheckDownloadsTheNewBundlesAndASecondCheckFindsNone()
		{
			using (GameRun run = new GameRun())
			{
				cScrDataDownloadCheck check = BootToTheCheckScene(run);

				check.SceneStartNortifyMessage(null);

				Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "menu"), "the check did not hand on");
				Assert.True(DataDownloadController.Instance.IsDownloadFinish());
				Assert.Equal(6, AssetBundleDLFromXML.getAssets().Count);
				foreach (string name in AssetBundleDLFromXML.getAssets().Keys)
				{
					string cache = AssetBundleCacheIO.cacheFilePath(LoaderSetting_Method.getApiPath(name, LoaderSetting.pathType.AssetBundleFromWWW));
					Assert.True(File.Exists(cache), name + " was not cached");
				}
				Assert.True(AssetBundleDLFromXML.instance.table("Scenario_20010").Contains("scenario_2001001.json"));
				int need = -1;
				LocationEntityBase<BackGroundFrame>.getInstance().CheckNeedDownload(n => need = n);
				Assert.True(GameRun.RunUntil(() => need >= 0), "the second check did not end");
				Assert.Equal(0, need);
			}
		}

		// A bundle that the list names and the host doesn't have: the download fails (404), the
		// loader keeps the error and waits for the retry of its error dialog; nothing is cached.
		[Fact]
		public void BundleTheHostDoesNotHaveFailsAndWaitsForTheRetry()
		{
			using (GameRun run = new GameRun())
			{
				BootToTheCheckScene(run);
				int need = -1;
				LocationEntityBase<BackGroundFrame>.getInstance().CheckNeedDownload(n => need = n);
				Assert.True(GameRun.RunUntil(() => need >= 0), "the list was not read");
				AssetBundleDLFromXML dl = AssetBundleDLFromXML.instance;
				XmlElement item = new XmlDocument().CreateElement("item");
				item.SetAttribute("value", "Scenario_99999");
				AssetBundleDLFromXML.getAssets()["Scenario_99999"] = new ABundleHundler().Set(dl.getStreamLoader(), item, null);
				bool loaded = false;

				AssetBundleDLFromXML.LoadFromKeys(new string[] { "Scenario_99999" }, () => loaded = true, false);

				LoadAssetBundles_Containts loader = null;
				Assert.True(GameRun.RunUntil(() => (loader = dl.GetComponent<LoadAssetBundles_Containts>()) != null && loader.error != null), "the download did not fail");
				Assert.False(Engine.RunUntil(() => loaded, 30));
				Assert.False(loader.isLoaded());
				Assert.Null(dl.table("Scenario_99999"));
				Assert.False(File.Exists(AssetBundleCacheIO.cacheFilePath(loader.path)));
			}
		}

		/// <summary>
		/// The boot up to the data level, where the data check waits for its scene; then that scene.
		/// </summary>
		internal static cScrDataDownloadCheck BootToTheCheckScene(GameRun run)
		{
			ForgetTheLoader();
			run.Boot();
			return OpenCheckScene();
		}

		/// <summary>
		/// A new user (its doll chosen by the token), then the data check, then the user data loaded
		/// again as the login check loads it, now with the data of the downloaded bundles (the start
		/// checks before the login; GameRun logs in at the data level).
		/// </summary>
		internal static void NewUserAfterTheCheck(GameRun run, string dollToken)
		{
			ForgetTheLoader();
			run.NewUser("Tester", dollToken);
			OpenCheckScene().SceneStartNortifyMessage(null);
			Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "menu"), "the data check did not end");
			// The menu level's doll manager (its prefab not written: its bare object).
			new GameObject(cMenuDollManager.mObjName);
			cMenuManager.GetManager().CreateMenuDollManager();
			cLoadingUserDataRequest user = GameRun.Request<cLoadingUserDataRequest>("LoadingUserData");
			user.AttachComponent();
			Assert.True(GameRun.Finish(user), "the user data did not load");
		}

		/// <summary>
		/// The bundle loader's instance of an earlier run's engine is gone with it.
		/// </summary>
		internal static void ForgetTheLoader()
		{
			typeof(AssetBundleDLFromXML).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>
		/// The data check's scene and the download view as the Common group's prefab (not written)
		/// holds them: their bare objects, the view's panels, labels and bar as its start finds them.
		/// </summary>
		internal static cScrDataDownloadCheck OpenCheckScene()
		{
			Transform common = new GameObject("Common").transform;
			common.parent = GameObject.Find(cSceneLoader.SceneRootObjectName).transform;
			GameObject view = new GameObject("DataDownload");
			view.transform.parent = common;
			cScrDataDownload download = view.AddComponent<cScrDataDownload>();
			foreach (string panel in new string[] { "mRootReady", "mRootDownload" })
				SetField(download, panel, new GameObject(panel));
			foreach (string label in new string[] { "mDownloadNum", "mDownloadCount" })
				SetField(download, label, new GameObject(label).AddComponent<UILabel>());
			SetField(download, "mProgressBar", new GameObject("mProgressBar").AddComponent<UISprite>());
			GameObject check = new GameObject(cScrDataDownloadCheck.mAttachObjectName);
			check.transform.parent = common;
			return check.AddComponent<cScrDataDownloadCheck>();
		}

		static void SetField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}
	}
}
