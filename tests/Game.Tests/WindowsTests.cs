using Xunit;
using static MenuPagesTests;

/// <summary>
/// What the pop-up windows do for the jobs that open them, through the program as it
/// joins them (MenuPagesTests has the new user and the taps).
/// </summary>
[Collection("Engine")]
public class WindowsTests
{
	/// <summary>
	/// A window holds the screen: while the stamina window of the Shop is open a tap on the footer moves no page; once
	/// it is closed the same tap does.
	/// </summary>
	[Fact]
	public void WhileAWindowIsOpenThePageBehindTakesNoTaps()
	{
		NewUser();
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("StaminaShop");
		Assert.True(BootTests.Until(() => Windows().Contains("StaminaResume") && mResource.Status.chk(Setting.Flag.Control.EnableWindow)), Windows());
		Tap("UnitPage");
		BootTests.Until(() => false, 60);
		Assert.IsType<ShopMD>(BootTests.Pages().nowPage);

		Answer("StaminaResume", "CLOSE");
		Tap("UnitPage");
		Shown<StatusMD>();
	}

	/// <summary>
	/// An error a page shows when its work fails leaves the page usable: the stamina refill refused (stamina full)
	/// answers with an error window, and after CLOSE nothing was spent and the page takes taps again.
	/// </summary>
	[Fact]
	public void AnErrorWindowOfARefusedActionSpendsNothingAndGivesThePageBack()
	{
		NewUser();
		mResource.User.prizm_free = 3;
		mResource.User.stamina = mResource.User.maxStamina; // the tutorial's battle spent some
		mResource.User.Update();
		Tap("ShopPage");
		Shown<ShopMD>();
		Tap("StaminaShop");
		Answer("StaminaResume", "CURE");
		Answer("StaminaIsMax", "CLOSE");
		Assert.Equal(3, mResource.User.prizm_free);
		Shown<ShopMD>();
		Tap("UnitPage");
		Shown<StatusMD>();
	}
}
