// Tests of the NGUI replacement (stubs/Plugins/NGUI) as the game's screens use it, driven by the engine stand-in's frame loop.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class NguiTests
	{
		public class ClickReceiver : MonoBehaviour
		{
			public int clicks;
			public UIButton sender;

			void OnOkButton()
			{
				clicks++;
				sender = UIButton.current;
			}
		}

		[Fact]
		public void ButtonClickReachesTargetMethodThroughEventDelegate()
		{
			Engine.Reset();
			GameObject buttonObj = new GameObject("button");
			UIButton button = buttonObj.AddComponent<UIButton>();
			ClickReceiver receiver = new GameObject("screen").AddComponent<ClickReceiver>();

			EventDelegate.Add(button.onClick, new EventDelegate(receiver, "OnOkButton"));
			EventDelegate.Add(button.onClick, new EventDelegate(receiver, "OnOkButton"));
			Engine.Run(1);
			buttonObj.SendMessage("OnClick");

			Assert.Single(button.onClick);
			Assert.Equal(1, receiver.clicks);
			Assert.Same(button, receiver.sender);
			Assert.Null(UIButton.current);

			button.isEnabled = false;
			buttonObj.SendMessage("OnClick");
			Assert.Equal(1, receiver.clicks);
		}

		[Fact]
		public void TweenReachesItsEndAfterItsDurationAndRunsOnFinished()
		{
			Engine.Reset();
			Engine.FrameSeconds = 0.25f;
			GameObject go = new GameObject("tween");
			TweenPosition tween = go.AddComponent<TweenPosition>();
			tween.from = Vector3.zero;
			tween.to = new Vector3(8f, 0f, 0f);
			tween.duration = 1f;
			UITweener finishedBy = null;
			EventDelegate.Add(tween.onFinished, () => finishedBy = UITweener.current);

			tween.ResetToBeginning();
			tween.PlayForward();
			Engine.Run(3);
			Assert.Equal(6f, go.transform.localPosition.x, 3);
			Assert.Null(finishedBy);
			Assert.True(tween.enabled);

			Engine.Run(1);
			Assert.Equal(8f, go.transform.localPosition.x, 3);
			Assert.Same(tween, finishedBy);
			Assert.True(tween.is_finished);
			Assert.False(tween.enabled);
		}

		[Fact]
		public void GridOrdersItsActiveChildrenByNameOnReposition()
		{
			Engine.Reset();
			GameObject gridObj = new GameObject("grid");
			UIGrid grid = gridObj.AddComponent<UIGrid>();
			grid.cellWidth = 100f;
			grid.cellHeight = 50f;
			grid.maxPerLine = 2;
			string[] names = { "item03", "item01", "hidden", "item02" };
			foreach (string name in names)
				new GameObject(name).transform.parent = gridObj.transform;
			GameObject hidden = gridObj.transform.Find("hidden").gameObject;
			hidden.SetActive(false);
			hidden.transform.localPosition = new Vector3(7f, 7f, 0f);

			grid.Reposition();

			Assert.Equal(new[] { "item01", "item02", "item03" }, grid.GetChildList().ConvertAll(t => t.name).ToArray());
			Assert.Equal(new Vector3(0f, 0f, 0f), gridObj.transform.Find("item01").localPosition);
			Assert.Equal(new Vector3(100f, 0f, 0f), gridObj.transform.Find("item02").localPosition);
			Assert.Equal(new Vector3(0f, -50f, 0f), gridObj.transform.Find("item03").localPosition);
			Assert.Equal(new Vector3(7f, 7f, 0f), hidden.transform.localPosition);
		}
	}
}
