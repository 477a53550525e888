/*
 * Shows the unit-selection page for single-player Col play and hands the chosen unit on to support
 * selection. The page needs a MusicID in the mode data: chkInit rejects the page without it, and
 * setContents uses it to load the song thumbnail. A pick from the unit list arrives in setSelect,
 * which may ask for confirmation first. setControl then copies the shared mode values forward and
 * loads the next page. Update watches the network room each frame, and while the player is in a
 * room it guards navigation and blocks going back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using KiiCorp.Cloud.Storage;

public class PlayColSingleUnitSelectMD : PageModule
{
  /// <summary>
  /// Created in setContents and named "setSelect" as its selection callback; setCommand does
  /// nothing while it is still null.
  /// </summary>
  protected UnitListModule listModule;
  /// <summary>
  /// Unit ID from the latest pick; a Select command is ignored until this holds a non-empty value.
  /// </summary>
  protected string selectID;
  protected int myRating = 0;

  protected override void initData ()
  {
    initData("PlayColSingleUnitSelect", "ICol", Localization.Get("PlayUnitSelectPage"), Localization.Get("ColMode"), false,
      ModeData.Mode.Play, false, false, false, false, false,
      new mDefine[] {},
      new mDefine[] {
    });
  }
  
  protected override bool chkInit()
  {
    // With no MusicID the page cannot work, so an error task is queued and the base checks are
    // skipped.
    if (string.IsNullOrEmpty(mResource.Mode.get<string>("MusicID", string.Empty))) {
      mResource.Thread.frameTask = Error("InvalidData");
      return false;
    } else {
      return base.chkInit();
    }
  }

  protected override void setFrame ()
  {
    base.setFrame();

    controller.infomationModule.sub(pageName);
    controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.PlayVS.LeftMenu, Setting.PlayVS.RightMenu);
    controller.footerModule.setAllEnable();
    // While in a network room, both the Back control and the page's back and scout actions are
    // turned off, which keeps the player from leaving a room session by the normal back path.
    if (mResource.NetworkController.InRoom) {
      controlModule.setState(ModeData.ControlMode.Back, false);
      controller.nowPage.disableBack = true;
      controller.nowPage.disableScout = true;
    } else {
      controlModule.setState(ModeData.ControlMode.Back, true);
      controller.nowPage.disableBack = false;
      controller.nowPage.disableScout = false;
    }
  }

  protected override void setContents ()
  {
    base.setContents();
    
    listModule = UnitListModule.Initialize(gameObject, 
                                           "setSelect", 
                                           UnitListModule.Mode.ColPlay,

                                           new UnitList(controller, UnitList.Mode.Select, false),
                                           Setting.Common.ListView,
                                           Setting.UnitList.Select.Background,
                                           Setting.UnitList.Select.Grid,
                                           controller.sSequence(),
                                           new Vector3(400, 690, 0), 
                                           contents.transform,
                                           controller);
#region 画像の読み込み
    // The same MusicID entry supplies the image ID and the thumbnail names; SetLoadedImage below
    // uses that ID to place the loaded image on the background thumbnail.
    gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID, 
                                              LoadImage.getURL(LoadImage.Type.MusicThumb), 
                                              Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, 
                                              Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].music.thumb, 
                                              Setting.CharactorIcon.Chara.scale,
                                              null,
                                              mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
#endregion
    gameObject.AddComponent<SetLoadedImage>().init(Setting.Music.Data[mResource.Mode.get<string>("MusicID", string.Empty)].ID,
                                                   mResource.Instance.Background.thumbImage);
    listModule.setShow();

  }

  protected override void setShow ()
  {
    base.setShow();

    if (mResource.MainKeyManager != null) {
      mResource.MainKeyManager.on(KeyCode.RightArrow);
    }
    // setExit undoes this when the page is left.
    mResource.Instance.Background.setThumb();
    controller.infomationModule.set("UnitSelectVS");
  }

  public override void setExit (){
    mResource.Instance.Background.unsetThumb();
  }

  public void setSelect (string id)
  {
    // Null or empty IDs from the list are ignored, so the last valid selectID stays in place.
    if (id == null || id.Length < 1) {
      return;
    }
    selectID = id;

    // If the match score is at or below the setting (for example, 40 against a setting of 50), an
    // attribution warning is shown. This check comes first, so only this warning appears when the
    // team is also not full. Either window sends its answer to setSelectConfimation.
    if (Setting.Common.AttributionMatching >= mParams.getAttributionMatch(mResource.User.chara, mResource.Mode.get<string>("MusicID", string.Empty), true)) {
      WindowController.Init("ErrorWindow",
         new ErrorWindow(gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitAttributionConfimation"),
            new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")),
                            WindowController.WindowOption.Show);
    } else if (mResource.User.chara.getEquipCount() < mResource.User.equipCount && !TutorialController.isTutorial()) {
      WindowController.Init("ErrorWindow",
         new ErrorWindow(gameObject, "setSelectConfimation", Localization.Get("Confimation"), Localization.Get("UnitNotFull"),
            new mButton("yes", Localization.Get("YES"), "SubmitIcon"), new mButton("no", Localization.Get("NO"), "MinusIcon")),
                            WindowController.WindowOption.Show);
    } else {
      setControl(ModeData.ControlMode.Select);
    }
  }

  public void setSelectConfimation (string mode)
  {
    // Only a "yes" answer goes on to the Select control; any other button just closes the window.
    if (mode != "yes") {
      return;
    }
    setControl(ModeData.ControlMode.Select);
  }

  public override void setControl (ModeData.ControlMode mode)
  {
    // Commands are dropped during animations or while control is disabled.
    if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) {
      return;
    }
    if (mode == ModeData.ControlMode.None) {
      return;
    }

    if (mode == ModeData.ControlMode.Select) {
      if (selectID == null || selectID.Length < 1) {
        return;
      }
      // These mode values are copied forward so the support-select page, loaded next, still sees
      // the match and song settings.
      mResource.Mode.transfer("MediaID");
      mResource.Mode.transfer("VSUserPhone");
      mResource.Mode.transfer("MusicID");
      mResource.Mode.transfer("MusicBaught");
      mResource.Mode.transfer("VSUserID");
      mResource.Mode.transfer("VSUserURI");
      mResource.Mode.transfer("VSUserType");
      mResource.Mode.transfer("VSUserIsDummy");
      mResource.Mode.transfer("VSUserIsLocal");
      mResource.Mode.transfer("VSUserPartyPoint");
      mResource.Mode.transfer("VSUserExp");
      mResource.Mode.transfer("ColUnUseNetwork");
      mResource.Mode.transfer("ColInvited");
      mResource.Mode.transfer("ColFamousUser");
      controller.loadModule(ModeData.Mode.Play_Col_Single_SupportSelect);
    }

    if (mode == ModeData.ControlMode.Back) {
      controller.backModule();
    }
  }

  public override void setCommand (mCommandManager.Command command)
  {
    if (listModule == null) {
      return;
    }
    listModule.setCommand(command);
  }

  /// <summary>
  /// Runs the end-of-init work and, unless an error was flagged, queues setInitEnd on the main
  /// thread; an exception is logged and turned into an error screen instead.
  /// </summary>
  protected override IEnumerator setInit (bool overwrite){
    try {
      setInitEndProcess();
    } catch (Exception e) {
      UnityEngine.Debug.Log(e.StackTrace);
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }
    if (!isError) {
      mResource.Thread.main = setInitEnd(overwrite);
    }
  }

  public override bool keyDownBackFook ()
  {
    // While connected to a room, going back is refused with an error window, and returning true
    // reports that the key was handled.
    if (isConnected) {
      WindowController.Init("BackError", 
        new ErrorWindow(gameObject, 
                        "close", 
                        Localization.Get("ERROR"), 
                        Localization.Get("ConnectBackError"), 
                        new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), 
        WindowController.WindowOption.Show);
      return true;
    }
    // When the page was reached from music confirmation, back skips two pages, returning past that
    // confirmation page.
    if ((mResource.Mode.pastMode.Count > 0) &&
        (mResource.Mode.pastMode.Peek() == ModeData.Mode.Play_Col_Single_MusicConfimation)) {
      // 対戦時
      mResource.Audio.audioPlay(controller.sClickMain());
      controller.backModule(2);
      return true;
    }
    return base.keyDownBackFook();
  }

  /// <summary>
  /// Holds the room state as of the last frame, so Update acts only when the state changes.
  /// </summary>
  protected bool isConnected = false;
  void Update ()
  {
    if ((mResource.NetworkController == null)) {
      return;
    }

    if (isConnected) {
      // Leaving the room turns off the move check that was set up when the room was entered.
      if (!mResource.NetworkController.InRoom) {
        // 離脱
        isConnected = false;
        DisableMoveCheck();
      }
      return;
    }

    // On the first frame in a room, the exit-confirmation text and this list of modes are passed
    // to EnableMoveCheck. If the page opens already inside a room, this runs on its first Update.
    if (!isConnected && mResource.NetworkController.InRoom) {
      // 入った
      isConnected = true;
      List<ModeData.Mode> navigateList = new List<ModeData.Mode>(){
        ModeData.Mode.Play_Col_Session_UnitSelect,
        ModeData.Mode.Play_Col_Session_LevelSelect,
        ModeData.Mode.Play_Col_Session_Confimation,
        ModeData.Mode.Play_Col_Session_SupportSelect,
        ModeData.Mode.Play_Col_Session_MusicSelect,
        ModeData.Mode.Play_Col_Session_MusicConfimation,
        ModeData.Mode.Play_Col_Single_UnitSelect,
        ModeData.Mode.Play_Col_Single_LevelSelect,
        ModeData.Mode.Play_Col_Single_Confimation,
        ModeData.Mode.Play_Col_Single_SupportSelect,
        ModeData.Mode.Play_Col_Single_MusicSelect,
        ModeData.Mode.Play_Col_Single_MusicConfimation,
        ModeData.Mode.Shop_MusicSelect,
        ModeData.Mode.Shop_ArtistSelect,
        ModeData.Mode.Other_Music,
        ModeData.Mode.Other_MusicRanking,
        ModeData.Mode.Other_MusicScoreRanking,
      };
      EnableMoveCheck(Localization.Get("ColNetworkExitConfimation"), navigateList);
    }
  }

  public override void setMoveCheckInterupt ()
  {
    base.setMoveCheckInterupt ();
    // Confirming the move-check interrupt also disconnects from the network.
    mResource.NetworkController.Disconnect(true, true);
  }
}
