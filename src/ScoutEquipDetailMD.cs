/*
 * Shows the detail page for one equipment item whose ID the previous page stored in the mode value
 * "EquipmentData". setInit builds the item from that ID. setContents then loads an attribute
 * particle, a 3D image and a detail module, and setEnd releases the same particle. The detail
 * module calls back into setSelect and setFusionList by name. Those open a chain of fusion, tuner,
 * character and skill windows. Each forward handler stores the ID it opened, so the matching
 * Return handler can rebuild the window the user came from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoutEquipDetailMD : PageModule
{
    public EquipmentData data;
    public List<string> setList;
    /// <summary>
    /// The next four fields remember the last opened fusion, character, skill and tuner IDs, so
    /// Back buttons can reopen the window the user came from.
    /// </summary>
    protected EquipmentData fusionSelectData;
    protected string fusionSelectSkillData;
    protected string fusionData;
    protected string fusionSelectTuner;

    public ScoutEquipDetailMD()
    {

    }

    //初期処理
    protected override void initData() { base.initData("ScoutEquipDetail", "IStatus",
        Localization.Get("ScoutEquipDetailPage"), string.Empty, false, ModeData.Mode.Scout, false, false, true, false, false); }

    //表示Object準備
    protected override bool chkInit()
    {
        // Without a stored ID there is nothing to build, so an error task is queued and base
        // initialisation is skipped.
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("EquipmentData", string.Empty))) { mResource.Thread.frameTask = Error("InvalidData"); return (false); }
        return (base.chkInit());
    }

    //Frame表示
    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(string.Empty);
        // Reuses the list page's left and right menu settings, so both pages show the same control
        // menus.
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ScoutEquipList.LeftMenu, Setting.ScoutEquipList.RightMenu);
    }

    //画面切替直後の処理
    public Charactor3DImage chara3DImage;
    public CharactorDetailModule charaDetail;
    protected override void setContents()
    {
        base.setContents();
        controller.infomationModule.sub(data.name);
        // The particle path is picked by indexing AttName with the item's attribution enum. setEnd
        // must clear a mDefine built the same way, so change both together.
        mResource.Component.loadParticle(new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)data.attribution], Setting.Common.Effect.ParticleName));
        chara3DImage = Charactor3DImage.Initialize(0, mResource.Component.getParticle(Setting.Common.Effect.ParticleName), data, Charactor3DImage.Mode.Single, transform, new Vector3(400f, 640f, 0f));
        // The string arguments are handler names on this object. The detail module invokes
        // setSelect and setFusionList with an ID.
        charaDetail = CharactorDetailModule.Initialize(gameObject, "setSelect", "setFusionList", data, contents.transform, new Vector3(400f, 640f, 0f));
    }

    //Contents表示
    protected override void setShow()
    {
        base.setShow();
        if (chara3DImage != null) { chara3DImage.setShow(); }
        // Looks the artist up only when both table entries exist; otherwise the name is left empty.
        controller.infomationModule.set("Illustration", (Setting.Equipment.Data.ContainsKey(data.ID) && Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[data.ID].equipment.publisherID)) ? Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].text.name : string.Empty);
        // The artist button is wired to setArtist only when the whole lookup chain resolves and a
        // URL is present. Otherwise it is shown without a handler.
        if (Setting.Equipment.Data.ContainsKey(data.ID) && Setting.Artist.Data.ContainsKey(Setting.Equipment.Data[data.ID].equipment.publisherID) && !string.IsNullOrEmpty(Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].artist.url)) { controller.infomationModule.artist(gameObject, "setArtist"); }
        else { controller.infomationModule.artist(); }
    }

    public override void setExit()
    {
        base.setExit();
        if (chara3DImage != null) { chara3DImage.setEnd(); }
    }

    //Contents解除
    protected override void setEnd()
    {
        base.setEnd();
        mResource.Component.clearParticle(new mDefine("Particle", Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)data.attribution], Setting.Common.Effect.ParticleName));
    }

    /// <summary>
    /// Only reachable through the button wired in setShow, which already checked that every key in
    /// this chain exists.
    /// </summary>
    public void setArtist() { Application.OpenURL(Setting.Artist.Data[Setting.Equipment.Data[data.ID].equipment.publisherID].artist.url); }
    /// <summary>
    /// An empty ID opens nothing. The list window calls back into setFusionDetail or
    /// setFusionCharaList.
    /// </summary>
    public void setFusionList(string id) { if (string.IsNullOrEmpty(id)) { return; } WindowController.Init("FusionList", new FusionListWindow(gameObject, "setFusionListReturn", "setFusionDetail", "setFusionCharaList", id, new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show); }
    /// <summary>
    /// Stores the fusion ID so setFusionCharaReturn can rebuild this window after a character or
    /// tuner window is closed. Back from here goes to setFusionReturn, which reopens the list.
    /// </summary>
    public void setFusionDetail(string id) { fusionData = id; WindowController.Init("FusionDetail", new FusionInfomationWindow(gameObject, "setFusionReturn", "setFusionChara", "setFusionTuner", id, mResource.Mode.get<string>("EquipmentData", string.Empty), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    /// <summary>
    /// Remembers the tuner ID for setFusionCharaTunerSkillReturn. Back returns to the fusion detail
    /// through setFusionCharaReturn.
    /// </summary>
    public void setFusionTuner(string id) { fusionSelectTuner = id; WindowController.Init("FusionDetail", new TunerInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaTunerSkill", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    /// <summary>
    /// Creates a fresh EquipmentData with both numeric arguments zero and keeps it, so
    /// setFusionCharaSkillReturn can reopen this window by its ID.
    /// </summary>
    public void setFusionChara(string id) { fusionSelectData = new EquipmentData(id, 0, 0); WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionCharaReturn", "setFusionCharaSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    /// <summary>
    /// Same window as setFusionChara, but its Back and skill callbacks route to the list-side
    /// handlers, so closing it returns to the fusion list instead of the fusion detail.
    /// </summary>
    public void setFusionCharaList(string id) { fusionSelectData = new EquipmentData(id, 0, 0); WindowController.Init("CharactorInfomation", new CharactorInfomationWindow(gameObject, "setFusionListCharaReturn", "setFusionCharaListSkill", null, fusionSelectData, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }

    public void setFusionCharaTunerSkill(string id) {
        // An empty ID shows the "AbilityNewSet" notice. A known ability opens its skill window. A
        // non-empty ID missing from Ability.Data opens nothing, though the ID is still stored.
        fusionSelectSkillData = id; if (string.IsNullOrEmpty(id)) { WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
        else if (Setting.Ability.Data.ContainsKey(id)) { WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaTunerSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    }
    public void setFusionCharaSkill(string id)
    {
        fusionSelectSkillData = id; if (string.IsNullOrEmpty(id)) { WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
        else if (Setting.Ability.Data.ContainsKey(id)) { WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    }
    public void setFusionCharaListSkill(string id)
    {
        fusionSelectSkillData = id; if (string.IsNullOrEmpty(id)) { WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "setFusionCharaListSkillReturn", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
        else if (Setting.Ability.Data.ContainsKey(id)) { WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "setFusionCharaListSkillReturn", id, 0, false, new mButton("close", Localization.Get("Back"), "BackIcon")), WindowController.WindowOption.Show); }
    }

    /// <summary>
    /// Each Return handler reopens the previous window from the ID saved by the forward handler.
    /// For example, closing a skill window opened from setFusionChara reopens that character
    /// window.
    /// </summary>
    public void setFusionCharaSkillReturn(string mode) { setFusionChara(fusionSelectData.ID); }
    public void setFusionCharaTunerSkillReturn(string mode) { setFusionTuner(fusionSelectTuner); }

    /// <summary>
    /// Relies on fusionData having been set by setFusionDetail before any character or tuner window
    /// was opened.
    /// </summary>
    public void setFusionCharaReturn(string mode) { setFusionDetail(fusionData); }
    public void setFusionCharaListSkillReturn(string mode) { setFusionCharaList(fusionSelectData.ID); }

    /// <summary>
    /// Both list-level returns reopen the fusion list for the page's own item.
    /// </summary>
    public void setFusionListCharaReturn(string mode) { setFusionList(data.ID); }
    public void setFusionListReturn(string mode)
    {
    }

    public void setFusionReturn(string mode) { setFusionList(data.ID); }
    /// <summary>
    /// Same empty, known and unknown handling as the fusion skill handlers, but the window simply
    /// closes. The ability slot comes from the mode value "AbilityNumber", or -1 when it is absent.
    /// </summary>
    public void setSelect(string id) { if (string.IsNullOrEmpty(id)) { WindowController.Init("InfomationWindow", new InfomationWindow(gameObject, "close", Localization.Get("Infomation"), Localization.Get("AbilityNewSet"), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show); } else if (Setting.Ability.Data.ContainsKey(id)) { WindowController.Init("CharactorInfomation", new SkillInfomationWindow(gameObject, "close", id, mResource.Mode.now<int>("AbilityNumber", -1), false, new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show); } }

    //操作
    public override void setControl(ModeData.ControlMode mode)
    {
        // Input is ignored while an animation runs or while the control-enable flag is off.
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
        if (mode == ModeData.ControlMode.None) { return; }
        if (mode == ModeData.ControlMode.Back) { controller.backModule(); }
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            // Any exception here is reported by localising its message as a key and starting the
            // error task instead of finishing initialisation.
            data = new EquipmentData(mResource.Mode.get<string>("EquipmentData", string.Empty), 0, 0);
            setInitEndProcess();
        }
        catch (System.Exception e) { mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
        // The final init step is queued only when setInitEndProcess left no error set.
        if (!isError) { mResource.Thread.main = setInitEnd(overwrite); }
        yield break;
    }
}
