using System.Collections;

/// <summary>
/// Page where the player picks their own unit for the chosen VS song before going on to support
/// selection.
/// </summary>
public class PlayVSUnitSelectMD : PageModule
{
	protected UnitListModule listModule;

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
			gameObject,
			transform,
			controller,
			Setting.PlayVS.LeftMenu,
			Setting.PlayVS.RightMenu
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
			gameObject,
			"setSelect",
			UnitListModule.Mode.ColPlay,
			new UnitList(controller, UnitList.Mode.Select, false),
			Setting.Common.ListView,
			Setting.UnitList.Select.Background,
			Setting.UnitList.Select.Grid,
			controller.sSequence(),
			new UnityEngine.Vector3(400f, 690f, 0f),
			contents.transform,
			controller
			);
		listModule.setShow();

		// Loads the song thumbnail and sets it as the background image. setShow then displays it
		// with setThumb.
		LoadImage L = gameObject.AddComponent<LoadImage>();
		L.init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, mResource.Instance.Background.thumbImage);
	}

	protected override void setShow()
	{
		base.setShow();

		if(mResource.MainKeyManager != null)
		{
			mResource.MainKeyManager.on(UnityEngine.KeyCode.RightArrow);
		}

		// スレッドイメージ追加と説明
		mResource.Instance.Background.setThumb();

		controller.infomationModule.set("UnitSelectVS");


		// チュートリアル
		if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("UnitSelectInPlay"))
		{
			mResource.Instance.turoailWindow.set("UnitSelectInPlay");
		}
	}

	public override void setExit()
	{
		mResource.Instance.Background.unsetThumb();
	}

	public void setSelect(string id)
	{
		if(id == null || id.Length < 1) { return; }
		selectID = id;

		// 属性一致
		if(Setting.Common.AttributionMatching >= mParams.getAttributionMatch(mResource.User.chara, mResource.Mode.get<string>("MusicID", string.Empty), true))
		{
			WindowController.Init("ErrorWindow", new ErrorWindow(
				this.gameObject,
				"setSelectConfimation",
				Localization.Get("Confimation"),
				Localization.Get("UnitAttributionConfimation"),
				new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				new mButton("no", Localization.Get("NO"), "MinusIcon")
				), WindowController.WindowOption.Show);
			return;
		}

		// 装備アリ
		if(mResource.User.chara.getEquipCount() < mResource.User.equipCount && !TutorialController.isTutorial())
		{
			WindowController.Init("ErrorWindow", new ErrorWindow(
				this.gameObject,
				"setSelectConfimation",
				Localization.Get("Confimation"),
				Localization.Get("UnitNotFull"),
				new mButton("yes", Localization.Get("YES"), "SubmitIcon"),
				new mButton("no", Localization.Get("NO"), "MinusIcon")
				), WindowController.WindowOption.Show);
			return;
		}

		setControl(ModeData.ControlMode.Select);
	}

	public void setSelectConfimation(string mode)
	{
		if(mode != "yes") { return; }

		setControl(ModeData.ControlMode.Select);
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
		if(mode == ModeData.ControlMode.None) { return; }
		if(mode == ModeData.ControlMode.Select)
		{
			// Ignores Select when no unit id has been chosen yet.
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

	public override void setCommand(mCommandManager.Command command)
	{
		if(listModule == null) { return; }
		listModule.setCommand(command);
	}

	protected override IEnumerator setInit(bool overwrite)
	{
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
