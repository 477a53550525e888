using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WindowReceiverTests
{
	/// <summary>
	/// A page that opened a window and waits for its answer.
	/// </summary>
	public class AnswerTaker : MonoBehaviour
	{
		public string answer;
		public void setRetryConfimation(string mode) { answer = mode; }
	}

	[Fact]
	public void TheButtonPressedInAWindowReachesTheCallerAfterTheWindowCloses()
	{
		EngineLoop.Reset();
		GameObject host = new GameObject("mResource");
		host.SetActive(false);
		mResource.Instance = host.AddComponent<mResource>();
		mResource.Instance.scene = host.AddComponent<SceneController>();
		mResource.Instance.root = mResource.Instance.parent = new GameObject("Panel").transform;
		mResource.Instance.windowList = new List<WindowController>();
		mResource.Status = new mStatus();
		mResource.Mode = new ModeData(ModeData.Mode.Play);
		AnswerTaker page = new GameObject("Page").AddComponent<AnswerTaker>();

		WindowController window = WindowController.Init("ErrorWindow",
			new ErrorWindow(page.gameObject, "setRetryConfimation", "ERROR", "network related exception",
				new mButton("retry", "RETRY"), new mButton("back", "BACK")),
			WindowController.WindowOption.Show, WindowController.WindowOption.SoundMute, WindowController.WindowOption.NoneBlackOUT);
		Assert.True(EngineLoop.RunUntil(() => mResource.Status.chk(Setting.Flag.Control.EnableWindow), 600));

		// The back button sends setReturn to the window's receiver.
		window.window.receiver.gameObject.SendMessage("setReturn");
		Assert.True(EngineLoop.RunUntil(() => page.answer != null, 600));

		Assert.Equal("back", page.answer);
		Assert.False(mResource.Status.chk(Setting.Flag.View.Window));
	}
}
