/*
 * Lets the player choose one of their own units for VS play before picking a support. setContents
 * builds the unit list, whose taps call setSelect, and loads the song's thumbnail into the
 * background. setSelect may ask for confirmation when the attribution match with the song is low
 * or equipment is not full, and both confirmations come back through setSelectConfimation.
 * Selecting runs setControl, which carries the song and opponent values forward and loads the
 * support-select page; Back returns to the previous page.
 */
using System.Collections;

public class PlayVSUnitSelectMD : PageModule
{
	protected UnitListModule listModule;

	/// <summary>
	/// ID from the last list tap; setControl will not advance while it is empty.
	/// </summary>
	protected string selectID;

	protected int myRating;

	protected override void initData()
	{
		base.initData(
			"PlayVSUnitSelect",
			"IVS",
			Localization.Get("PlayUnitSelectPage"),
			Localization.Get("VSMode"),
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			false,
			false,
			new mDefine[] {},
			new mDefine[] {}
			);
	}

	// 事前チェック
	protected override bool chkInit()
	{
		// The song ID is required, as setContents looks the song up in Setting.Music.Data by it.
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty)))
		{
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}

		return base.chkInit();
	}

	protected override void setFrame()
	{
		base.setFrame();

		// 左右に情報を追加
		controller.infomationModule.sub(pageName);

		// メニュー追加
		controlModule = ControlModule.Initialize(
			UIParent: gameObject,
			Parent: transform,
			Manager: controller,
			LeftMenu: Setting.PlayVS.LeftMenu,
			RightMenu: Setting.PlayVS.RightMenu
			);
	}

	// コンテンツ作成
	protected override void setContents()
	{
		base.setContents();

		/*********
		 *  UI   *
		 *********/
		// 選択可能なキャラ一覧
		listModule = UnitListModule.Initialize(
			UIParent: gameObject,
			UIMethod: "setSelect",
			Type: UnitListModule.Mode.ColPlay,
			List: new UnitList(controller, UnitList.Mode.Select, false),
			View: Setting.Common.ListView,
			Background: Setting.UnitList.Select.Background,
			Grid: Setting.UnitList.Select.Grid,
			Sequence: controller.sSequence(),
			Position: new UnityEngine.Vector3(400f, 690f, 0f),
			Parent: contents.transform,
			Manager: controller
			);
		listModule.setShow();

		// The song's thumbnail is loaded under the song's ID with an alternative music image
		// passed in, and SetLoadedImage places it into the background's thumbnail image, which
		// setShow then displays.
		LoadImage L = gameObject.AddComponent<LoadImage>();
		L.init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, mResource.Instance.Background.thumbImage);
	}

	protected override void setShow()
	{
		base.setShow();

		if(mResource.MainKeyManager != null)
		{
			// Enables the right-arrow key on the main key manager when one exists.
			mResource.MainKeyManager.on(UnityEngine.KeyCode.RightArrow);
		}

		// スレッドイメージ追加と説明
		mResource.Instance.Background.setThumb();

		controller.infomationModule.set("UnitSelectVS");


		// チュートリアル
		if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("UnitSelectInPlay"))
		{
			// The unit-select tutorial opens only during the play tutorial and until this step is
			// recorded.
			mResource.Instance.turoailWindow.set("UnitSelectInPlay");
		}
	}

	public override void setExit()
	{
		mResource.Instance.Background.unsetThumb();
	}

	public void setSelect(string id)
	{
		// Empty IDs are ignored. A low attribution match is checked first: when
		// AttributionMatching is at least the match score, a yes/no window asks and the equipment
		// check is skipped; otherwise an unfilled equipment set outside the tutorial asks the same
		// way. With neither, selection proceeds at once.
		if(id == null || id.Length < 1) { return; }
		selectID = id;

		// 属性一致
		if(Setting.Common.AttributionMatching >= mParams.getAttributionMatch(mResource.User.chara, mResource.Mode.get<string>("MusicID", string.Empty), true))
		{
			WindowController.Init("ErrorWindow", new ErrorWindow(
				parent:		this.gameObject,
				Method:		"setSelectConfimation",
				Title:		Localization.Get("Confimation"),
				Text:		Localization.Get("UnitAttributionConfimation"),
				Submit:		new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				Close:		new mButton("no", Localization.Get("NO"), "MinusIcon")
				), WindowController.WindowOption.Show);
			return;
		}

		// 装備アリ
		if(mResource.User.chara.getEquipCount() < mResource.User.equipCount && !TutorialController.isTutorial())
		{
			WindowController.Init("ErrorWindow", new ErrorWindow(
				parent:		this.gameObject,
				Method:		"setSelectConfimation",
				Title:		Localization.Get("Confimation"),
				Text:		Localization.Get("UnitNotFull"),
				Submit:		new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				Close:		new mButton("no", Localization.Get("NO"), "MinusIcon")
				), WindowController.WindowOption.Show);
			return;
		}

		setControl(ModeData.ControlMode.Select);
	}

	public void setSelectConfimation(string mode)
	{
		// Only the yes answer proceeds to setControl.
		if(mode != "yes") { return; }

		setControl(ModeData.ControlMode.Select);
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
		if(mode == ModeData.ControlMode.None) { return; }
		if(mode == ModeData.ControlMode.Select)
		{
			// Select needs a stored ID; MusicID is among the carried values, and the
			// support-select page checks it in its own chkInit.
			if(selectID == null || selectID.Length < 1) { return; }

			// データを保存
			mResource.Mode.transfer("MusicID");
			mResource.Mode.transfer("MusicBaught");
			mResource.Mode.transfer("VSUserID");
			mResource.Mode.transfer("VSUserType");
			mResource.Mode.transfer("VSUserIsDummy");
			mResource.Mode.transfer("VSUserRanking");
			mResource.Mode.transfer("VSUserPartyPoint");
			mResource.Mode.transfer("VSUserExp");

			controller.loadModule(ModeData.Mode.Play_VS_SupportSelect);
		}
		if(mode == ModeData.ControlMode.Back) { controller.backModule(); }
	}

	/// <summary>
	/// Forwards key commands to the unit list once it exists.
	/// </summary>
	public override void setCommand(mCommandManager.Command command)
	{
		if(listModule == null) { return; }
		listModule.setCommand(command);
	}

	protected override IEnumerator setInit(bool overwrite)
	{
		// Nothing to load here: the page goes straight to setInitEnd unless an error was flagged.
		try
		{
			setInitEndProcess();
		}
		catch(System.Exception Exception)
		{
			UnityEngine.Debug.Log(Exception.StackTrace);
			mResource.Thread.main = Error(Localization.Get(Exception.Message));
			yield break;
		}

		if(!isError)
		{
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
