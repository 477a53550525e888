/*
 * Runs the shop top page, a menu whose entries either open other shop pages or open windows for
 * buying prizm and restoring stamina. Restoring stamina runs through a chain of callbacks:
 * setSelect opens the stamina window, and setStamina checks for full stamina and for prizm. It
 * then either opens the purchase window or starts setPrizm on the load thread. setPrizm spends one
 * prizm and fills stamina. setPrizmUpdate finishes on the main thread with the sound, the status
 * display and a notice. From the purchase window, boughtPrizm leads through returnBaught back to
 * the stamina window.
 */
using System;
using System.Collections;
using KiiCorp.Cloud.Storage;
using System.Collections.Generic;
using UnityEngine;

public class ShopMD : PageModule {

	#region ObscuredVariables
	protected ScrollListModule menuList;
	#endregion

	#region initialize
	public ShopMD () : base() {}

	#region Initialize
	protected override void initData() {
		base.initData(
			"Shop",
			"IShop",
			Localization.Get("ShopPage"),
			null,
			true,
			ModeData.Mode.Shop,
			true,
			false,
			false
		);
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, transform, controller, Setting.Shop.LeftMenu, Setting.Shop.RightMenu);
		menuList = ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.Menu,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			contents.transform,
			new Vector3(400.0f, 640.0f, 0.0f),
			controller
		);
		// A null mode list is passed with the menu entries, and the smart-pass build gets its own
		// entry list.
		List<ModeData.Mode> b = null;
		if (mResource.Instance.scene.isSmartPath) {
			menuList.add(
				Setting.Shop.MenuListSmartPass,
				b
			);
		} else {
			menuList.add(
				Setting.Shop.MenuList,
				b
			);
		}
		menuList.setShow(true);

		if (!mResource.User.isAllowMode(ModeData.Mode.Shop)) {
			mResource.User.setAllowMode(ModeData.Mode.Shop);
		}
		if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100) {
			controller.footerModule.setAllEnable();
		}
	}

	protected override void setContents() {
		base.setContents();
	}

	protected override void setShow() {
		base.setShow();
		controller.infomationModule.set("Shop");
		// The shop hint is shown once, outside tutorials, and not in the smart-pass build.
		if (
			!TutorialController.isTutorial() &&
			!mResource.Instance.scene.isSmartPath &&
			!mResource.User.isTutorial("ShopInShop")
			) {
			mResource.Instance.turoailWindow.set("ShopInShop");
		}
	}

	public override void setExit() {
		base.setExit();
	}

	/// <summary>
	/// Two entries open windows here and do not change page; every other mode is loaded as a page.
	/// </summary>
	public void setSelect(ModeData.Mode mode) {
		if (mode == ModeData.Mode.Shop_StaminaResume) {
			WindowController.Init(
				"StaminaResume",
				new PayPrizmWindow(
					this.gameObject,
					"setStamina",
					Localization.Get("Infomation"),
					Localization.Get("StaminaResume"),
					new mButton(
						"resume",
						Localization.Get("CURE"),
						"CureIcon"
					),
					new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
				),
				WindowController.WindowOption.Show
			);
		} else if (mode == ModeData.Mode.Shop_PrizmResume) {
			WindowController.Init(
				"ItemWindow",
				new PrizmWindow(
					this.gameObject,
					"boughtPrizmSolo",
					Localization.Get("PrizmList"),
					Localization.Get("PrizmResume"),
					new mButton("close", Localization.Get("CANCEL")),
					new mButton("bought", Localization.Get("BOUGHT"))
				),
				WindowController.WindowOption.Show
			);
		} else {
			controller.loadModule(mode);
		}
	}

	public void setStamina(string mode) {
		if (mode == "resume") {
			// The prizm check needs at least one prizm in total: with 0 charged and 0 free, 0 + 0
			// - 1 = -1, so the purchase window opens instead.
			if (mResource.User.stamina >= mResource.User.maxStamina) {
				WindowController.Init(
					"InputError",
					new ErrorWindow(
						this.gameObject,
						"close",
						Localization.Get("ERROR"),
						Localization.Get("StaminaIsMax"),
						new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
					),
					WindowController.WindowOption.Show
				);
			} else if (mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0) {
				WindowController.Init(
					"ItemWindow",
					new PrizmWindow(
						this.gameObject,
						"boughtPrizm",
						Localization.Get("PrizmList"),
						Localization.Get("PrizmEmpty"),
						new mButton("close", Localization.Get("CANCEL")),
						new mButton("bought", Localization.Get("BOUGHT"))
					),
					WindowController.WindowOption.Show
				);
			} else {
				// Interruption and input are blocked until setPrizmUpdate re-enables them.
				isCantInterrupt = true;
				mResource.Instance.Disable(true);
				mResource.Thread.load = setPrizm();
			}
		}
	}

	/// <summary>
	/// Any result other than "close" confirms the purchase, and its notice returns to the stamina
	/// window by way of returnBaught.
	/// </summary>
	public void boughtPrizm(string mode) {
		if (mode != "close") {
			WindowController.Init(
				"InfomationWindow",
				new InfomationWindow(
					this.gameObject,
					"returnBaught",
					Localization.Get("Infomation"),
					Localization.Get("PrizmBought"),
					new mButton("close", Localization.Get("Back"), "BackIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void boughtPrizmSolo(string mode) {
		if (mode != "close") {
			WindowController.Init(
				"InfomationWindow",
				new InfomationWindow(
					this.gameObject,
					"returnBaughtSolo",
					Localization.Get("Infomation"),
					Localization.Get("PrizmBought"),
					new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
				),
				WindowController.WindowOption.Show
			);
		}
	}

	public void returnBaught(string mode) {
		setSelect(ModeData.Mode.Shop_StaminaResume);
	}

	public void returnBaughtSolo(string mode) {
	}

	/// <summary>
	/// Refreshes the user before spending one prizm, then sets stamina to the maximum and records
	/// the payment time. If anything fails, the user data is rolled back with Reburt and an error
	/// is shown.
	/// </summary>
	protected IEnumerator setPrizm() {
		try {
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			int charge = mResource.User.redPrizm(1);
			mResource.User.stamina = mResource.User.maxStamina;
			mResource.User.lastPaid = mUtil.DateTime2UnixTime(DateTime.UtcNow);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		} catch (Exception e) {
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// If the page no longer exists, the update is skipped.
		if (!isExist ()) yield break;
		if (!isError) mResource.Thread.main = setPrizmUpdate();
	}

	protected IEnumerator setPrizmUpdate() {
		isCantInterrupt = false;
		// Reports the stamina purchase to the ad module, then shows the new prizm total, free plus
		// charged.
		mResource.Ad.set(new Dictionary<string, object>() {
			{"StaminaPaid", 1}
		});
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());
		controller.statusModule.setPrizm(
			mResource.User.prizm_free + mResource.User.prizm_charge
		);
		WindowController.Init(
			"InfomationWindow",
			new InfomationWindow(
				this.gameObject,
				"close",
				Localization.Get("Infomation"),
				Localization.Get("StaminaCured"),
				new mButton("close", Localization.Get("CLOSE"))
			),
			WindowController.WindowOption.Show
		);
		yield return null;
	}

	/// <summary>
	/// No data is needed, so initialization ends at once.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		} catch (Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}

	#endregion
	#endregion
}
