// Tests of the engine stand-in's own rules (stubs/UnityEngine) that the game's jobs rest on: the frame loop's order,
// coroutines, messages by name, Destroy, Instantiate and level loads.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class EngineTests
	{
		public class Recorder : MonoBehaviour
		{
			public static List<string> sCalls = new List<string>();
			public Recorder other;

			void Awake() { sCalls.Add("Awake"); }
			void OnEnable() { sCalls.Add("OnEnable"); }
			void Start() { sCalls.Add("Start@" + Time.frameCount); }
			void Update() { sCalls.Add("Update@" + Time.frameCount); }
			void LateUpdate() { sCalls.Add("LateUpdate@" + Time.frameCount); }
			void OnDisable() { sCalls.Add("OnDisable"); }
			void OnDestroy() { sCalls.Add("OnDestroy"); }

			void OnResult(string text) { sCalls.Add("OnResult:" + text); }

			IEnumerator co_Wait(float seconds)
			{
				yield return new WaitForSeconds(seconds);
				sCalls.Add("waited@" + Time.frameCount);
			}
		}

		static Recorder NewRecorder(string name)
		{
			Engine.Reset();
			Recorder.sCalls.Clear();
			return new GameObject(name).AddComponent<Recorder>();
		}

		[Fact]
		public void AwakeAtOnceThenStartBeforeFirstUpdateThenLateUpdate()
		{
			NewRecorder("a");
			Assert.Equal(new[] { "Awake", "OnEnable" }, Recorder.sCalls);

			Engine.Run(2);

			Assert.Equal(new[] { "Awake", "OnEnable", "Start@1", "Update@1", "LateUpdate@1", "Update@2", "LateUpdate@2" }, Recorder.sCalls);
		}

		[Fact]
		public void CoroutineByNameWaitsForSecondsAndStopsByName()
		{
			Recorder r = NewRecorder("a");
			Engine.FrameSeconds = 0.1f;

			r.StartCoroutine("co_Wait", 0.25f);
			Engine.Run(3);
			Assert.Contains("waited@3", Recorder.sCalls);

			r.StartCoroutine("co_Wait", 0.25f);
			r.StopCoroutine("co_Wait");
			Engine.Run(5);
			Assert.Single(Recorder.sCalls.FindAll(c => c.StartsWith("waited")));
		}

		[Fact]
		public void SendMessageReachesPrivateMethodAndDestroyWaitsForEndOfFrame()
		{
			Recorder r = NewRecorder("a");

			r.gameObject.SendMessage("OnResult", "ok", SendMessageOptions.RequireReceiver);
			Assert.Contains("OnResult:ok", Recorder.sCalls);

			Object.Destroy(r.gameObject);
			Assert.True(r != null);
			Assert.Same(r.gameObject, GameObject.Find("a"));
			Engine.Step();
			Assert.True(r == null);
			Assert.Null(GameObject.Find("a"));
			Assert.Equal(new[] { "OnDisable", "OnDestroy" }, Recorder.sCalls.GetRange(Recorder.sCalls.Count - 2, 2));
		}

		[Fact]
		public void InstantiateCopiesChildrenAndPointsReferencesAtTheCopies()
		{
			Recorder r = NewRecorder("root");
			GameObject child = new GameObject("child");
			child.transform.parent = r.transform;
			r.other = child.AddComponent<Recorder>();

			GameObject copy = (GameObject)Object.Instantiate(r.gameObject);

			Recorder copied = copy.GetComponent<Recorder>();
			Assert.Equal("root(Clone)", copy.name);
			Assert.NotSame(r.other, copied.other);
			Assert.Same(copy.transform.Find("child").GetComponent<Recorder>(), copied.other);
		}

		[Fact]
		public void LoadLevelReplacesObjectsButThoseKeptOnLoad()
		{
			Recorder kept = NewRecorder("kept");
			Object.DontDestroyOnLoad(kept.gameObject);
			new GameObject("old");
			Engine.LevelNames = new[] { "title", "menu" };
			Engine.LevelBuilder = name => new GameObject("built-" + name);

			Application.LoadLevel(1);
			Engine.Step();

			Assert.Equal("menu", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("built-menu"));
			Assert.Null(GameObject.Find("old"));
			Assert.True(kept != null);
		}
	}
}
