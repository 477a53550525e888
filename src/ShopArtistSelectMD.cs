/*
 * Shows a scrolling list of music artists in the shop, sorted by name. Picking one carries the
 * shop flags forward and opens music selection for that artist. setInit builds artistList from the
 * fixed artist table. setFrame creates the list and applies the disable flags passed in by the
 * mode store, and setContents fills the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopArtistSelectMD : PageModule {

	#region ObscuredVariables
	protected List<string> artistList;
	protected ScrollListModule menuList;
	#endregion

	#region initialize
	public ShopArtistSelectMD () : base() {}

	#region Initialize
	protected override void initData() {
		base.initData(
			"ShopArtistSelect",
			"IShopArtistSelect",
			Localization.Get("ShopArtistSelectPage"),
			string.Empty,
			false,
			ModeData.Mode.Shop,
			false,
			false,
			true,
			false,
			false
		);
	}

	protected override void setFrame() {
		base.setFrame();
		controller.infomationModule.sub(pageName);
		controlModule = ControlModule.Initialize(this.gameObject, transform, controller, Setting.ShopArtistSelect.LeftMenu, Setting.ShopArtistSelect.RightMenu);
		menuList = ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.ArtistList,
			this.gameObject,
			"setSelect",
			Setting.Common.ScrollView,
			contents.transform,
			new Vector3(400.0f, 640.0f, 0.0f),
			controller
		);
		// A positive "PushDisableMode" cancels push handling on this page. A positive
		// "DisableMode" turns off the footer while keeping back and scout enabled.
		if (mResource.Mode.get<int>("PushDisableMode", 0) > 0) {
			controller.nowPage.isPushCancel = true;
		}
		if (mResource.Mode.get<int>("DisableMode", 0) > 0) {
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack = false;
			controller.nowPage.disableScout = false;
		}
	}

	protected override void setContents() {
		base.setContents();
		menuList.add(artistList);
		menuList.setShow(true);
	}

	protected override void setShow() {
		base.setShow();
		controller.infomationModule.set("ShopArtistSelect");
		// The artist-select hint appears only after the shop hint has been seen, and only once.
		if (
			!TutorialController.isTutorial() &&
			mResource.User.isTutorial("ShopInShop") &&
			!mResource.User.isTutorial("ArtistSelectInShop")
		) {
			mResource.Instance.turoailWindow.set("ArtistSelectInShop");
		}
	}

	public void setSelect(string id) {
		// The shop and disable flags are passed on to the music-select page before it loads, so
		// they keep applying there.
		mResource.Mode.transfer("ShopMode");
		mResource.Mode.transfer("DisableMode");
		mResource.Mode.transfer("PushDisableMode");
		mResource.Mode.set("ArtistData", id);
		controller.loadModule(ModeData.Mode.Shop_MusicSelect);
	}

	public override void setControl(ModeData.ControlMode mode) {
		if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) return;
		if (mode == ModeData.ControlMode.Null) return;

		// Back is the only control this page responds to.
		if (mode == ModeData.ControlMode.Back) {
			controller.backModule();
		}
	}

	protected override IEnumerator setInit(bool overwrite) {
		try {
			artistList = new List<string>();
			foreach (FixedSetting.Artist tmp in Setting.Artist.Data.Values) {
				// Unavailable artists are kept only in test or demo mode; non-music artists are
				// always dropped.
				if (!tmp.artist.isAvailable && !mResource.Instance.scene.TestMode && !mResource.Instance.scene.DemoMode) {
					continue;
				}
				if (tmp.artist.type != FixedSetting.Artist.Type.Music) {
					continue;
				}
				// In Japanese, an artist is added when any of the artist's own music allows
				// overseas play.
				if (mResource.Instance.lang == mResource.Language.Japanese) {
					bool add = false;
					foreach (FixedSetting.Music m in Setting.Music.Data.Values) {
						if (m.music.enableOverSea && m.music.artistID == tmp.ID) add = true;
					}
					if (add) artistList.Add(tmp.ID);
				} else {
					artistList.Add(tmp.ID);
				}
			}
			// The ordering is by the artist's display name, using string CompareTo.
			artistList.Sort(delegate(string a, string b) {
				return Setting.Artist.Data[a].text.name.CompareTo(Setting.Artist.Data[b].text.name);
			});
			setInitEndProcess();
		} catch (System.Exception e){
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		if (!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
	#endregion
	#endregion
}
