/*
 * Shows the detail page for one equipment item, loaded in setInit from the URI held in the
 * "EquipmentData" mode value, with a 3D image, particle effect, detail module and illustrator
 * credit. Popup windows are opened through WindowController with this gameObject and a method
 * name, and each button calls back into the method of that name here. The fusion browsing methods
 * chain such windows, and the fusion fields record IDs so each Return callback can reopen the
 * previous window. Removing an ability or deleting the item runs as a coroutine on
 * mResource.Thread.load with input disabled, then hands off to an end coroutine on
 * mResource.Thread.main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatusDetailMD : PageModule
{
  /// <summary>
  /// The item being shown. setInit assigns it, and setSkillRemoveProcess replaces it with the
  /// rebuilt item so charaDetail and later windows see the remaining abilities.
  /// </summary>
  public EquipmentData data;
  /// <summary>
  /// URIs of the equipment on mResource.User.chara, rebuilt by each setInit.
  /// </summary>
  public List<string> setList;

  public Charactor3DImage chara3DImage;
  public CharactorDetailModule charaDetail;
  /// <summary>
  /// Ability ID chosen in setSelect, or null for an empty slot; setSkillChange, setSkillRemove and
  /// setSkillRemoveEnd read it.
  /// </summary>
  public string selectSkillData;

  /// <summary>
  /// Character last opened from a fusion window; the skill Return callbacks reopen it by its ID.
  /// </summary>
  protected EquipmentData fusionSelectData;
  /// <summary>
  /// Ability ID last opened from a fusion character or tuner window.
  /// </summary>
  protected string fusionSelectSkillData;
  /// <summary>
  /// Fusion entry ID from setFusionDetail, reopened by setFusionCharaReturn.
  /// </summary>
  protected string fusionData;
  /// <summary>
  /// Tuner ID from setFusionTuner, reopened by setFusionCharaTunerSkillReturn.
  /// </summary>
  protected string fusionSelectTuner;

  /// <summary>
  /// Registers the page under ModeData.Mode.Status with a localized title. PageModule interprets
  /// the positional flags and the empty mDefine arrays.
  /// </summary>
  protected override void initData()
  {
    base.initData
    (
      "StatusDetail",
      "IStatus",
      Localization.Get("StatusDetailPage"),
      string.Empty, false,
      ModeData.Mode.Status,
      false, false, true, false, false,
      new mDefine[0], new mDefine[0]
    );
  }

  /// <summary>
  /// Returns false and queues an "InvalidData" error when no equipment URI is in the mode data. The
  /// "Removed" flag, which setRemoveEnd sets after a deletion, queues a destroyed-data error but
  /// still falls through to the base check.
  /// </summary>
  protected override bool chkInit()
  {
    if (string.IsNullOrEmpty(mResource.Mode.get<string>("EquipmentData", string.Empty)))
    {
      mResource.Thread.frameTask = Error("InvalidData");
      return false;
    }

    if (mResource.Mode.isGetNow("Removed"))
      mResource.Thread.frameTask = Error(Localization.Get("ThisDataHasDestroid"));

    return base.chkInit();
  }

  /// <summary>
  /// Clears the info sub text, builds the side menus, and loads tower data if it is not already
  /// set. Removal and deletion later read mResource.Tower.charaData.
  /// </summary>
  protected override void setFrame()
  {
    base.setFrame();

    controller.infomationModule.sub(string.Empty);

    controlModule = ControlModule.Initialize
    (
      gameObject,
      transform, controller,
      Setting.StatusDetail.LeftMenu,
      Setting.StatusDetail.RightMenu
    );

    if (!mResource.Tower.isSet())
      mResource.Tower = TowerData.loadData();
  }

  /// <summary>
  /// Needs data to be set, because it reads data.name and data.attribution.
  /// </summary>
  protected override void setContents()
  {
    base.setContents();

    controller.infomationModule.sub(data.name);

    // The particle path indexes AttName by the attribution enum cast to int, so attribution 2
    // picks AttName[2]. setEnd rebuilds the same mDefine to clear it, so the two must stay in
    // step.
    mResource.Component.loadParticle
    (new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[((int)data.attribution)], Setting.Common.Effect.ParticleName));

    // The particle is fetched by name right after it is loaded and passed to the single-mode 3D
    // image at (400, 640, 0).
    chara3DImage = Charactor3DImage.Initialize(0, mResource.Component.getParticle(Setting.Common.Effect.ParticleName),
                                               data, Charactor3DImage.Mode.Single, transform, new Vector3(400, 640, 0));

    // The detail module calls "setSelect" when an ability slot is tapped and "setFusionList" for
    // fusion, both on this gameObject.
    charaDetail = CharactorDetailModule.Initialize
    (
      gameObject, "setSelect", "setFusionList",
      data,
      contents.transform, new Vector3(400, 640, 0)
    );

  }

  /// <summary>
  /// Shows the 3D image and the illustrator credit when the equipment's publisherID has an Artist
  /// entry.
  /// </summary>
  protected override void setShow()
  {
    base.setShow();

    if (chara3DImage != null)
      chara3DImage.setShow();

    if (Setting.Equipment.Data.ContainsKey(data.ID) && Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[data.ID].equipment.publisherID))
      controller.infomationModule.set
      (
        "Illustration", new string[] {Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].text.name}
      );

    // A link button is wired to setArtist only in portrait and only when the artist has a
    // non-empty url. The return skips the plain artist() call below, which is used in every other
    // case.
    if (!mResource.Instance.scene.isLandscape)
      if (Setting.Equipment.Data.ContainsKey(data.ID))
        if (Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[data.ID].equipment.publisherID))
          if (!string.IsNullOrEmpty(Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].artist.url))
          {
            controller.infomationModule.artist(gameObject, "setArtist");
            return;
          }

    controller.infomationModule.artist();
  }

  /// <summary>
  /// Ends the 3D image when the page exits.
  /// </summary>
  public override void setExit()
  {
    base.setExit();

    if (chara3DImage != null)
      chara3DImage.setEnd();
  }

  /// <summary>
  /// data is null when setInit failed before assigning it, and then no particle is cleared.
  /// </summary>
  protected override void setEnd()
  {
    base.setEnd();

    // Uses the same path as setContents so that the loaded particle is the one cleared.
    if (data != null)
      mResource.Component.clearParticle(new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[((int)data.attribution)], Setting.Common.Effect.ParticleName));
  }

  /// <summary>
  /// An empty id does nothing. In the list window, closing goes to setFusionListReturn, a fusion
  /// entry goes to setFusionDetail, and a character goes to setFusionCharaList.
  /// </summary>
  public void setFusionList(string id)
  {
    if(string.IsNullOrEmpty(id))
      return;

    WindowController.Init
    ("FusionList", new FusionListWindow
     (
      gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id,
      new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// Records the id so setFusionCharaReturn can reopen this window. Back leads to setFusionReturn,
  /// which reopens the list for data.ID.
  /// </summary>
  public void setFusionDetail(string id)
  {
    fusionData = id;

    WindowController.Init
    ("FusionDetail", new FusionInfomationWindow
     (
      gameObject, "setFusionReturn", "setFusionChara",
      "setFusionTuner", id, mResource.Mode.get<string>("EquipmentData", string.Empty),
      new mButton("close", Localization.Get("Back"), "BackIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// Records the tuner ID so returning from a tuner skill reopens this window. Back goes to
  /// setFusionCharaReturn, which reopens the fusion detail.
  /// </summary>
  public void setFusionTuner(string id)
  {
    fusionSelectTuner = id;

    WindowController.Init
    ("FusionDetail", new TunerInfomationWindow
     (
      gameObject, "setFusionCharaReturn",
      "setFusionCharaTunerSkill", id, 0, false,
      new mButton("close", Localization.Get("Back"), "BackIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// Builds an EquipmentData from the id with both numbers 0 for display. Back returns to the
  /// fusion detail, and skills go to setFusionCharaSkill.
  /// </summary>
  public void setFusionChara(string id)
  {
    fusionSelectData = new EquipmentData(id, 0, 0);

    WindowController.Init
    ("CharactorInfomation", new CharactorInfomationWindow
     (
      gameObject, "setFusionCharaReturn",
      "setFusionCharaSkill", null, fusionSelectData,
      new mButton("close", Localization.Get("Back"), "BackIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// The same as setFusionChara, except that it is reached from the list. Back returns to the list
  /// and skills go to setFusionCharaListSkill.
  /// </summary>
  public void setFusionCharaList(string id)
  {
    fusionSelectData = new EquipmentData(id, 0, 0);

    WindowController.Init
    ("CharactorInfomation", new CharactorInfomationWindow
     (
      gameObject, "setFusionListCharaReturn",
      "setFusionCharaListSkill", null, fusionSelectData,
      new mButton("close", Localization.Get("Back"), "BackIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// The three skill handlers differ only in their return callback, so Back lands on the window
  /// that opened them. An empty id shows the "AbilityNewSet" notice, and an id missing from
  /// Setting.Ability.Data opens nothing.
  /// </summary>
  public void setFusionCharaTunerSkill(string id)
  {
    fusionSelectSkillData = id;

    if(string.IsNullOrEmpty(id))
      WindowController.Init
      ("InfomationWindow", new InfomationWindow
       (
        gameObject, "setFusionCharaTunerSkillReturn",
        Localization.Get("Infomation"),
        Localization.Get("AbilityNewSet"),
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);
    else if(Setting.Ability.Data.ContainsKey(id))
      WindowController.Init
      ("CharactorInfomation", new SkillInfomationWindow
       (
        gameObject, "setFusionCharaTunerSkillReturn",
        id, 0, false,
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);

  }

  public void setFusionCharaSkill(string id)
  {
    fusionSelectSkillData = id;

    if(string.IsNullOrEmpty(id))
      WindowController.Init
      ("InfomationWindow", new InfomationWindow
       (
        gameObject, "setFusionCharaSkillReturn",
        Localization.Get("Infomation"),
        Localization.Get("AbilityNewSet"),
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);
    else if(Setting.Ability.Data.ContainsKey(id))
      WindowController.Init
      ("CharactorInfomation", new SkillInfomationWindow
       (
        gameObject, "setFusionCharaSkillReturn",
        id, 0, false,
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);

  }

  public void setFusionCharaListSkill(string id)
  {
    fusionSelectSkillData = id;

    if(string.IsNullOrEmpty(id))
      WindowController.Init
      ("InfomationWindow", new InfomationWindow
       (
        gameObject, "setFusionCharaListSkillReturn",
        Localization.Get("Infomation"),
        Localization.Get("AbilityNewSet"),
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);
    else if(Setting.Ability.Data.ContainsKey(id))
      WindowController.Init
      ("CharactorInfomation", new SkillInfomationWindow
       (
        gameObject, "setFusionCharaListSkillReturn",
        id, 0, false,
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// Reopens the fusion character from its stored ID. For example, list → character → skill → Back
  /// reopens the character, and a second Back reopens the list.
  /// </summary>
  public void setFusionCharaSkillReturn(string mode)
  {
    setFusionChara(fusionSelectData.ID);
  }

  /// <summary>
  /// Reopens the tuner recorded in fusionSelectTuner.
  /// </summary>
  public void setFusionCharaTunerSkillReturn(string mode)
  {
    setFusionTuner(fusionSelectTuner);
  }

  /// <summary>
  /// Reopens the fusion detail recorded in fusionData.
  /// </summary>
  public void setFusionCharaReturn(string mode)
  {
    setFusionDetail(fusionData);
  }

  /// <summary>
  /// Reopens the character that was reached from the list.
  /// </summary>
  public void setFusionCharaListSkillReturn(string mode)
  {
    setFusionCharaList(fusionSelectData.ID);
  }

  /// <summary>
  /// Reopens the fusion list for the page's own item.
  /// </summary>
  public void setFusionListCharaReturn(string mode)
  {
    setFusionList(data.ID);
  }

  /// <summary>
  /// Closing the fusion list ends the chain, so nothing is reopened.
  /// </summary>
  public void setFusionListReturn(string mode)
  {

  }

  /// <summary>
  /// Back from the fusion detail reopens the list for the page's own item.
  /// </summary>
  public void setFusionReturn(string mode)
  {
    setFusionList(data.ID);
  }

  /// <summary>
  /// An empty id means an empty ability slot. The AbilityData mode value is cleared so the select
  /// page adds an ability rather than replacing one.
  /// </summary>
  public void setSelect(string id)
  {
    if(string.IsNullOrEmpty(id))
    {
      selectSkillData = null;
      mResource.Mode.delNow("AbilityData");
      mResource.Mode.transfer("EquipmentData");
      // The group ID and attribution, as an int, go along to Status_AbilitySelect.
      mResource.Mode.set("EquipmentGroupID", data.groupID);
      mResource.Mode.set("EquipmentAttribution", (int)data.attribution);
      controller.loadModule(ModeData.Mode.Status_AbilitySelect);
    }
    else if(Setting.Ability.Data.ContainsKey(id))
    {
      selectSkillData = id;

      // The slot index comes from "AbilityNumber" (-1 when absent). Change, remove and close all
      // report to setSkillAction.
      WindowController.Init
      ("CharactorInfomation", new SkillInfomationWindow
       (
        gameObject, "setSkillAction",
        id, mResource.Mode.now<int>("AbilityNumber", -1), false,
        new mButton("change", Localization.Get("Exchange")),
        new mButton("remove", Localization.Get("RemoveSkill")),
        new mButton("close", Localization.Get("CLOSE"))
       ), WindowController.WindowOption.Show);

    }

  }

  /// <summary>
  /// "close" and any other mode do nothing.
  /// </summary>
  public void setSkillAction(string mode)
  {
    if(mode == "change")
      setSkillChange();
    else if(mode == "remove")
      setSkillRemove();
  }

  /// <summary>
  /// Unlike the empty-slot path in setSelect, this passes the chosen ability as AbilityData.
  /// </summary>
  public void setSkillChange()
  {
    mResource.Mode.set("AbilityData", selectSkillData);
    mResource.Mode.transfer("EquipmentData");
    mResource.Mode.set("EquipmentGroupID", data.groupID);
    mResource.Mode.set("EquipmentAttribution", (int)data.attribution);
    controller.loadModule(ModeData.Mode.Status_AbilitySelect);
  }

  /// <summary>
  /// Removal costs one prizm, checked against charge plus free. For example, 0 + 0 - 1 = -1 opens
  /// the purchase window, while 0 + 1 - 1 = 0 proceeds.
  /// </summary>
  public void setSkillRemoveConfimation(string mode)
  {
    if(mode != "submit") return;

    if(mResource.User.prizm_charge + mResource.User.prizm_free - 1 < 0)
      WindowController.Init
      ("ItemWindow", new PrizmWindow
       (
        gameObject, "boughtPrizm",
        Localization.Get("PrizmList"),
        Localization.Get("PrizmEmpty"),
        new mButton("close", Localization.Get("CANCEL")),
        new mButton("bought", Localization.Get("BOUGHT"))
       ), WindowController.WindowOption.Show);
    else
    {
      // Offline, it shows a load error before any state is locked.
      if (Application.internetReachability == NetworkReachability.NotReachable)
      {
        mResource.Thread.main = loadError("network related exception");
        return;
      }

      // Blocks interruption and input before the save starts. setSkillRemoveEnd releases them.
      isCantInterrupt = true;
      mResource.Instance.Disable(true);
      mResource.Thread.load = setSkillRemoveProcess(1, 0);
    }
  }

  /// <summary>
  /// Any mode except "close" shows a notice whose callback is setSkillRemove, so the removal
  /// confirmation opens again.
  /// </summary>
  public void boughtPrizm(string mode)
  {
    if (mode != "close")
      WindowController.Init
      ("InfomationWindow", new InfomationWindow
       (
        gameObject, "setSkillRemove",
        Localization.Get("Infomation"),
        Localization.Get("PrizmBought"),
        new mButton("close", Localization.Get("Back"), "BackIcon")
       ), WindowController.WindowOption.Show);
  }

  /// <summary>
  /// Reads Setting.Ability.Data[selectSkillData], so setSelect must have chosen a known ability
  /// first.
  /// </summary>
  public void setSkillRemove()
  {
    WindowController.Init
    ("AbilitySetWindow", new PayPrizmWindow
     (
      gameObject, "setSkillRemoveConfimation",
      Localization.Get("Confimation"),
      string.Format(Localization.Get("SkillRemoveConfimation"), Setting.Ability.Data[selectSkillData].text.name),
      new mButton("submit", Localization.Get("RemoveSkill"), "SubmitIcon"),
      new mButton("cancel", Localization.Get("CANCEL"), "CloseIcon")
     ), WindowController.WindowOption.Show);

  }

  /// <summary>
  /// Refreshes the user and fetches the item. If the item is in mResource.User.chara, it is rebuilt
  /// with that number, otherwise with 0. The ability at "AbilityNumber" is dropped, and abilities
  /// are recomputed and saved. Any exception, including a -1 index in RemoveAt, reverts the user
  /// and shows the error.
  /// </summary>
  IEnumerator setSkillRemoveProcess(int reducePrizm, int reduceRemover)
  {
    try
    {
      mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

      KiiWrapperObject obj = EquipmentData.getObject(data.URI, KiiWrapper.SaveLevel.UnSaveAndKeep);
      // A local dictionary mapping URI to number. Dictionary.Add throws on a duplicate URI, which
      // lands in the catch.
      Dictionary<string, int> setList = new Dictionary<string, int>();

      foreach (EquipmentData tmp in mResource.User.chara.equipment)
        setList.Add(tmp.URI, tmp.number);

      if (setList.ContainsKey(data.URI))
      {
        EquipmentData tmp = new EquipmentData(obj, setList[data.URI]);
        tmp.abilityOrigin.RemoveAt(mResource.Mode.now<int>("AbilityNumber", -1));
        tmp.updateAbilityData();
        tmp.Update(KiiWrapper.SaveLevel.Save);
        data = tmp;

        // Each non-empty character entry holding this URI gets its copies rebuilt from obj,
        // keeping each slot's number.
        for (int i = 0; i < mResource.User.charaData.Count; i++)
        {
          if (mResource.User.charaData[i] == null || mResource.User.charaData[i].equipment == null || mResource.User.charaData[i].equipment.Count < 1)
            continue;

          bool isSet = false;

          for (int j = 0; j < mResource.User.charaData[i].equipment.Count; j++)
          {
            if (tmp.URI == mResource.User.charaData[i].equipment[j].URI)
            {
              mResource.User.charaData[i].equipment[j] = new EquipmentData(obj, mResource.User.charaData[i].equipment[j].number);
              isSet = true;
            }
          }

          if (isSet == true)
          {
            KiiWrapperObject charaObject = mResource.User.charaData[i].data;
            // Keys are 1-based, so index 0 writes "Equipment1". The string goes to both the user
            // meta and the character object.
            string key = "Equipment" + (i + 1);
            object value = EquipmentData.GetEquipment2String(mResource.User.charaData[i].equipment);
            mResource.User.meta["Equipment" + (i + 1)] = value;
            charaObject[key] = value;

            mResource.User.charaData[i].Update();
          }
        }

        // Tower copies change only in memory here. setSkillRemoveEnd saves them with saveData.
        if (mResource.Tower.isSet())
        {
          for (int i = 0; i < mResource.Tower.charaData.Count; i++)
          {
            bool isSet = false;

            for (int j = 0; j < mResource.Tower.charaData[i].equipment.Count; j++)
              if (tmp.URI == mResource.Tower.charaData[i].equipment[j].URI)
              {
                isSet = true;
                mResource.Tower.charaData[i].equipment[j] = new EquipmentData(obj, mResource.Tower.charaData[i].equipment[j].number);
              }

            if (isSet == true)
              mResource.Tower.chara.data["Equipment" + (i + 1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[i].equipment);
          }
        }

        int charge = 0;
        // Spends reducePrizm, records the payment time as Unix UTC, and lowers abilityRemove by
        // reduceRemover.
        if (reducePrizm > 0 || reduceRemover > 0)
        {
          charge = mResource.User.redPrizm(reducePrizm);
          mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
          mResource.User.abilityRemove = mResource.User.abilityRemove - reduceRemover;
        }

        mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
      }
      else
      {
        // The same steps as the branch above, but the item is built with number 0 because it is
        // not in mResource.User.chara.
        EquipmentData tmp = new EquipmentData(obj, 0);
        tmp.abilityOrigin.RemoveAt(mResource.Mode.now<int>("AbilityNumber", -1));
        tmp.updateAbilityData();
        tmp.Update(KiiWrapper.SaveLevel.Save);
        data = tmp;

        for (int i = 0; i < mResource.User.charaData.Count; i++)
        {
          if (mResource.User.charaData[i] == null || mResource.User.charaData[i].equipment == null || mResource.User.charaData[i].equipment.Count < 1)
            continue;

          bool isSet = false;

          for (int j = 0; j < mResource.User.charaData[i].equipment.Count; j++)
          {
            if (tmp.URI == mResource.User.charaData[i].equipment[j].URI)
            {
              mResource.User.charaData[i].equipment[j] = new EquipmentData(obj, mResource.User.charaData[i].equipment[j].number);
              isSet = true;
            }
          }

          if (isSet == true)
          {
            KiiWrapperObject charaObject = mResource.User.charaData[i].data;
            string key = "Equipment" + (i + 1);
            object value = EquipmentData.GetEquipment2String(mResource.User.charaData[i].equipment);
            mResource.User.meta["Equipment" + (i + 1)] = value;
            charaObject[key] = value;

            mResource.User.charaData[i].Update();
          }
        }

        if (mResource.Tower.isSet())
        {
          for (int i = 0; i < mResource.Tower.charaData.Count; i++)
          {
            bool isSet = false;

            for (int j = 0; j < mResource.Tower.charaData[i].equipment.Count; j++)
              if (tmp.URI == mResource.Tower.charaData[i].equipment[j].URI)
              {
                isSet = true;
                mResource.Tower.charaData[i].equipment[j] = new EquipmentData(obj, mResource.Tower.charaData[i].equipment[j].number);
              }

            if (isSet == true)
              mResource.Tower.chara.data["Equipment" + (i + 1)] = EquipmentData.GetEquipment2String(mResource.Tower.charaData[i].equipment);
          }
        }

        int charge = 0;
        if (reducePrizm > 0 || reduceRemover > 0)
        {
          charge = mResource.User.redPrizm(reducePrizm);
          mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);
          mResource.User.abilityRemove = mResource.User.abilityRemove - reduceRemover;
        }

        mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
      }
    }
    catch (System.Exception e)
    {
      Debug.Log(e.Message);
      // Reburt is called before the error is queued, so the user state rolls back from the partial
      // changes.
      mResource.User.Reburt();
      Debug.Log(e.StackTrace);
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }

    // Stops without queueing the end step when isExist() is false or an error has been flagged.
    if (!isExist())
      yield break;

    if (!isError)
      mResource.Thread.main = setSkillRemoveEnd();
  }

  /// <summary>
  /// Saves the tower, refreshes the detail module with the new data, and unlocks interruption and
  /// input. It then shows the removed ability's name with a muted open sound, since the removal
  /// sound is already playing.
  /// </summary>
  public IEnumerator setSkillRemoveEnd()
  {
    if (mResource.Tower.isSet())
      mResource.Tower.saveData();

    charaDetail.setUpdate(data);

    isCantInterrupt = false;
    mResource.Audio.audioPlay(controller.sRemove());
    mResource.Instance.Enable(false);

    WindowController.Init
    ("InfomationWindow", new InfomationWindow
     (
      gameObject, "setSkillRemoveEndConfimation",
      Localization.Get("Infomation"),
      string.Format(Localization.Get("SkillRemoved"), Setting.Ability.Data[selectSkillData].text.name),
      new mButton("close", Localization.Get("CLOSE"))
     ), WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show);

    yield break;
  }

  /// <summary>
  /// Closing the removal notice needs no further action.
  /// </summary>
  public void setSkillRemoveEndConfimation(string mode)
  {

  }

  /// <summary>
  /// Reached only through the link setShow wires up after it has found a non-empty url.
  /// </summary>
  public void setArtist()
  {
    Application.OpenURL(Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].artist.url);
  }

  /// <summary>
  /// Ignores input during animation or while control is disabled. Remove asks for confirmation
  /// through setRemoveConfimation, and Back returns to the previous module.
  /// </summary>
  public override void setControl(ModeData.ControlMode mode)
  {
    if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
      return;

    if(mode == ModeData.ControlMode.None) return;

    if (mode == ModeData.ControlMode.Remove)
      WindowController.Init
      ("RemoveConfimation", new ErrorWindow
       (
        gameObject, "setRemoveConfimation",
        Localization.Get("Confimation"),
        string.Format(Localization.Get("MemberRemoveConfimation"), data.name),
        new mButton("submit", Localization.Get("UnitRemove"), "SubmitIcon"),
        new mButton("cancel", Localization.Get("CANCEL"), "MinusIcon")
       ), WindowController.WindowOption.Show);

    if (mode == ModeData.ControlMode.Back)
      controller.backModule();
  }

  /// <summary>
  /// Refuses deletion while the item is in any user character's equipment, in a tower character's
  /// equipment when the tower is loaded, or is a favourite. Checks run in that order, so an
  /// equipped favourite reports MemberIsUseUnit.
  /// </summary>
  public void setRemoveConfimation(string mode)
  {
    if (mode != "submit") return;

    foreach (CharaData cdata in mResource.User.charaData)
      if (cdata != null && cdata.equipment != null)
      foreach (EquipmentData eData in cdata.equipment)
        if (eData.URI == data.URI)
        {
          WindowController.Init
          ("RemoveError", new ErrorWindow
           (
            gameObject, "close",
            Localization.Get("ERROR"),
            string.Format(Localization.Get("MemberIsUseUnit"), data.name),
            new mButton("close", Localization.Get("CLOSE"))
           ), WindowController.WindowOption.Show);
          return;
        }

    if (mResource.Tower.isSet())
      foreach (CharaData cdata in mResource.Tower.charaData)
        foreach (EquipmentData eData in cdata.equipment)
          if (eData.URI == data.URI)
          {
            WindowController.Init
            ("RemoveError", new ErrorWindow
             (
              gameObject, "close",
              Localization.Get("ERROR"),
              string.Format(Localization.Get("MemberIsUseTowerUnit"), data.name),
              new mButton("close", Localization.Get("CLOSE"))
             ), WindowController.WindowOption.Show);
            return;
          }

    if(data.isFav)
    {
      WindowController.Init
      ("RemoveError", new ErrorWindow
       (
        gameObject, "close",
        Localization.Get("ERROR"),
        string.Format(Localization.Get("MemberIsLocked"), data.name),
        new mButton("close", Localization.Get("CLOSE"))
       ), WindowController.WindowOption.Show);
      return;
    }

    if (Application.internetReachability == NetworkReachability.NotReachable)
    {
      mResource.Thread.main = loadError("network related exception");
      return;
    }

    // The same lock sequence as ability removal. setRemoveEnd releases it.
    isCantInterrupt = true;
    mResource.Instance.Disable(true);
    mResource.Thread.load = setRemoveProcess();

  }

  /// <summary>
  /// Drops the cached "ScoutEquipmentListCount" entry and the saved character list scroll position,
  /// then deletes the item from the user's equipment bucket. Unlike ability removal, a failure here
  /// does not revert the user.
  /// </summary>
  public IEnumerator setRemoveProcess()
  {
    try
    {
      if (mResource.Asset.data.ContainsKey("ScoutEquipmentListCount"))
        mResource.Asset.data.Remove("ScoutEquipmentListCount");

      ScrollListModule.deletePosition(ScrollListModule.Type.CharaList);

      KiiWrapperObject obj = KiiWrapperObject.CreateByUri(EquipmentData.getURI(data.URI), KiiWrapper.SaveLevel.UnSaveAndKeep);

      obj.Delete(Setting.Bucket.User.EquipmentList);
    }
    catch (System.Exception e)
    {
      Debug.Log(e.StackTrace);
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }

    if (!isExist())
      yield break;

    if (!isError)
      mResource.Thread.main = setRemoveEnd();
  }

  public IEnumerator setRemoveEnd()
  {
    // Sets the "Removed" flag, which chkInit tests, so re-entering this page for the deleted item
    // reports an error.
    mResource.Mode.set("Removed", 1);
    isCantInterrupt = false;
    mResource.Audio.audioPlay(controller.sRemove());
    mResource.Instance.Enable(false);

    WindowController.Init
    ("InfomationWindow", new InfomationWindow
     (
      gameObject, "setRemoveEndConfimation",
      Localization.Get("Infomation"),
      string.Format(Localization.Get("MemberRemoved"), data.name),
      new mButton("close", Localization.Get("CLOSE"))
     ), WindowController.WindowOption.SoundMute, WindowController.WindowOption.Show);

    yield break;
  }

  /// <summary>
  /// Leaves the page once the deletion notice is closed.
  /// </summary>
  public void setRemoveEndConfimation(string mode)
  {
    controller.backModule(1);
  }

  /// <summary>
  /// Records the URIs in the current character's equipment, then loads the item from the
  /// "EquipmentData" URI with number 1. The foreach variable shadows the field, hence this.data. On
  /// failure data stays null and an error is queued.
  /// </summary>
  protected override IEnumerator setInit(bool overwrite)
  {
    try
    {
      setList = new List<string>();
      foreach (EquipmentData data in mResource.User.chara.equipment)
        setList.Add(data.URI);

      KiiWrapperObject obj = KiiWrapperObject.CreateByUri(EquipmentData.getURI(mResource.Mode.get<string>("EquipmentData", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
      this.data = new EquipmentData(obj, 1);

      setInitEndProcess();
    }
    catch (System.Exception e)
    {
      mResource.Thread.main = Error(Localization.Get(e.Message));
      yield break;
    }

    if (!isError)
      mResource.Thread.main = setInitEnd(overwrite);
  }
}
