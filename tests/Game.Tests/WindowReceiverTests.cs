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
		MenuPagesTests.NewUser();
		AnswerTaker page = BootTests.Pages().nowPage.gameObject.AddComponent<AnswerTaker>();

		WindowController.Init("ErrorWindow",
			new ErrorWindow(page.gameObject, "setRetryConfimation", "ERROR", "network related exception",
				new mButton("retry", "RETRY"), new mButton("back", "BACK")),
			WindowController.WindowOption.Show);

		// The back button sends setReturn to the window's receiver; the answer comes once the window has gone.
		MenuPagesTests.Answer("network related exception", "BACK");
		Assert.True(BootTests.Until(() => page.answer != null));

		Assert.Equal("back", page.answer);
		Assert.False(mResource.Status.chk(Setting.Flag.View.Window));
	}
}
