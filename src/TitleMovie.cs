/*
 * Title screen built on MovieController. Initialize stores the parent and the TitleController,
 * then setFrame lays out the background, a scrolling texture, the title pieces, a character, a
 * speech balloon, a take-over button and a version label for the current orientation. It parks the
 * animated pieces off-screen or at zero scale, prewarms their effects and then calls
 * base.setFrame. Play runs TimeLine, which starts the music, animates the pieces in sequence and
 * enables input partway through; PlayOneShot runs OneShot, which jumps straight to the final
 * state. Input needs both the enabled flag and the shared Control.Enable status flag. A tap or
 * Escape (Exit) and the button (setRegister) clear that flag and hand off to the controller with
 * "start" or "register".
 */
using UnityEngine;
using System.Collections;

public class TitleMovie : MovieController {
    /// <summary>
    /// Receives the hand-off through setStart and autoResetMode.
    /// </summary>
    public TitleController controller;

    [HideInInspector]
    public UISprite bg;
    public GameObject content;
    [HideInInspector]
    public UISprite title;
    /// <summary>
    /// Passed to base.setFrame as pName, so OnDestroy clears the particle resource at ParticlePath
    /// + "None".
    /// </summary>
    protected string ParticleName = "None";
    [HideInInspector]
    public UISprite titleUp;
    [HideInInspector]
    public UISprite titleDown;
    [HideInInspector]
    public UISprite CharaBottom;

    [HideInInspector]
    public UISprite Fukidashi;
    [HideInInspector]
    public UILabel FukidashiLabel;

    [HideInInspector]
    public UILabel version;

    [HideInInspector]
    public GenericButton button;

    [HideInInspector]
    public UITexture UVAnime;

    protected EffectController<Fade> fade;
    /// <summary>
    /// Built in setFrame on the title pieces. e0107 is the only one not marked Manual, and it is
    /// always played last with delay 0.
    /// </summary>
    protected EffectController<Scale> e0101;
    protected EffectController<Scale> e0102;
    protected EffectController<MoveDirection> e0103;
    protected EffectController<MoveDirection> e0104;
    protected EffectController<MoveDirection> e0105;
    protected EffectController<Scale> e0106;
    protected EffectController<JumpAppear> e0107;
    protected EffectController<Scale> e0108;

    protected WaitForSeconds wait;

    /// <summary>
    /// Exists only in landscape; it is null in portrait, hence the null checks before it is shown.
    /// </summary>
    protected KeyLabelBoxModule keylabelBox;

    /// <summary>
    /// parent must be set before setFrame, because base.setFrame builds the panel under the field
    /// this.parent.
    /// </summary>
    public static TitleMovie Initialize(TitleController controller, Transform parent){
        GameObject init = new GameObject();
        TitleMovie movie = init.AddComponent<TitleMovie>();
        movie.parent = parent;
        movie.controller = controller;
        movie.setFrame ();
        return movie;
    }

    protected void setFrame(){
        if(!mResource.Instance.scene.isLandscape){
            black = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite (Setting.TitleMovie.Black.clone.set(this.transform)));
            bg = mLayout.setSprite (Setting.TitleMovie.BG.clone.set (this.transform).set(false));
        }else{
            black = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite (Setting.TitleMovie.BlackLand.clone.set(this.transform)));
            bg = mLayout.setSprite (Setting.TitleMovie.BGLandscape.clone.set (this.transform).set(false));
        }
        
        if(!mResource.Instance.scene.isLandscape){
            // The texture shows a quarter of its width (uvRect width 0.25); FixedUpdate shifts x
            // every step to scroll it.
            UVAnime = mLayout.setTexture (Setting.TitleMovie.Title.Portrate.Background.clone.set (this.transform).set (mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Speed)));
            UVAnime.uvRect = new Rect(0, 0, 0.25f, 1);

            title = mLayout.setSprite (Setting.TitleMovie.Title.Portrate.Text.clone.set (this.transform));
            // For English the sprite name gets "EN" appended, so a setting named "Up" would load
            // "UpEN".
            titleUp = mLayout.setSprite (Setting.TitleMovie.Title.Portrate.Up.clone.set (this.transform).set (mResource.Instance.lang == mResource.Language.English ? Setting.TitleMovie.Title.Portrate.Up.name + "EN" : Setting.TitleMovie.Title.Portrate.Up.name));
            titleDown = mLayout.setSprite (Setting.TitleMovie.Title.Portrate.Down.clone.set (this.transform).set (mResource.Instance.lang == mResource.Language.English ? Setting.TitleMovie.Title.Portrate.Down.name + "EN" : Setting.TitleMovie.Title.Portrate.Down.name));
        }else{
            UVAnime = mLayout.setTexture (Setting.TitleMovie.Title.Landscape.Background.clone.set (this.transform).set (mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Speed)));
            UVAnime.uvRect = new Rect(0, 0, 0.25f, 1);
            title = mLayout.setSprite (Setting.TitleMovie.Title.Landscape.Text.clone.set (this.transform));
            titleUp = mLayout.setSprite (Setting.TitleMovie.Title.Landscape.Up.clone.set (this.transform).set (mResource.Instance.lang == mResource.Language.English ? Setting.TitleMovie.Title.Landscape.Up.name + "EN" : Setting.TitleMovie.Title.Landscape.Up.name));
            titleDown = mLayout.setSprite (Setting.TitleMovie.Title.Landscape.Down.clone.set (this.transform).set (mResource.Instance.lang == mResource.Language.English ? Setting.TitleMovie.Title.Landscape.Down.name + "EN" : Setting.TitleMovie.Title.Landscape.Down.name));
        }

        if(!mResource.Instance.scene.isLandscape){
            CharaBottom = mLayout.setSprite (Setting.TitleMovie.Chara.Portrate.Icon.clone.set (this.transform));

            Fukidashi = mLayout.setSprite (Setting.TitleMovie.Chara.Portrate.Fukidashi.clone.set (this.transform));
            FukidashiLabel = mLayout.setLabel (Setting.TitleMovie.Chara.Portrate.Text.clone.set (Fukidashi.gameObject.transform).set (Localization.Get("TouchToStart")));
            FukidashiLabel.transform.localEulerAngles = Setting.TitleMovie.Chara.Portrate.Angle;
        }else{
            CharaBottom = mLayout.setSprite (Setting.TitleMovie.Chara.Landscape.Icon.clone.set (this.transform));

            Fukidashi = mLayout.setSprite (Setting.TitleMovie.Chara.Landscape.Fukidashi.clone.set (this.transform));
            // A smart TV box uses its own prompt text key, TouchToStartSTB.
            if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox){
                FukidashiLabel = mLayout.setLabel (Setting.TitleMovie.Chara.Landscape.Text.clone.set (Fukidashi.gameObject.transform).set (Localization.Get("TouchToStartSTB")));
            }else{
                FukidashiLabel = mLayout.setLabel (Setting.TitleMovie.Chara.Landscape.Text.clone.set (Fukidashi.gameObject.transform).set (Localization.Get("TouchToStart")));
            }
            FukidashiLabel.transform.localEulerAngles = Setting.TitleMovie.Chara.Landscape.Angle;
        }

        if(!mResource.Instance.scene.isLandscape){
            // The button is handed this object and the method name setRegister, at a fixed
            // position for each orientation.
            button = GenericButton.Initialize(0, this.gameObject, "setRegister", null, Localization.Get("TakeOver"), null, GenericButton.Mode.TakeOver, Setting.ColorSet.Green.c, false, this.transform, new Vector3(-300, 540, -5f));
            version = mLayout.setLabel(Setting.TitleMovie.Other.Version.clone.set(this.transform).set("Ver. " + mResource.Instance.scene.AppVersionID).set(false));
        }else{
            button = GenericButton.Initialize(0, this.gameObject, "setRegister", null, Localization.Get("TakeOver"), null, GenericButton.Mode.TakeOver, Setting.ColorSet.Green.c, false, this.transform, new Vector3(550, 310, -5f));
            version = mLayout.setLabel(Setting.TitleMovie.Other.VersionLandscape.clone.set(this.transform).set("Ver. " + mResource.Instance.scene.AppVersionID).set(false));
            // Hidden until the background is shown by TimeLine or OneShot.
            keylabelBox = KeyLabelBoxModule.Initialize (Localization.Get ("Button_Menu"), KeyLabelBoxModule.Mode.Mini, this.transform, new Vector3 (950, 435, 0f));
            keylabelBox.gameObject.SetActive (false);
        }
            
        // These offsets match the start points of e0103, e0104 and e0105. For example, titleUp
        // starts at positionNormalize + (1280, 0, 0) and e0103 moves it back to positionNormalize,
        // so this assumes the layout placed each piece at its positionNormalize.
        titleUp.transform.localPosition += new Vector3(1280, 0,0);
        titleDown.transform.localPosition -= new Vector3(1280, 0,0);
        CharaBottom.transform.localPosition += new Vector3 (0, -500, 0);
        
        // Zero scale hides these until e0101, e0102, e0106 and e0108 scale them up to one.
        title.transform.localScale = UVAnime.transform.localScale = Fukidashi.transform.localScale = button.transform.localScale = Vector3.zero;
        e0101 = EffectController<Scale>.Prewarm(title.gameObject, "VSScale", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
        // Starts at zero width and full height, so the background opens horizontally.
        e0102 = EffectController<Scale>.Prewarm(UVAnime.gameObject, "VSBGScale", new Scale(new Vector3(0, 1, 1), Vector3.one, mTransform.EASETYPE.QUAD_IN), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
        if(!mResource.Instance.scene.isLandscape){
            e0103 = EffectController<MoveDirection>.Prewarm(titleUp.gameObject, "Move01", new MoveDirection(Setting.TitleMovie.Title.Portrate.Up.positionNormalize + new Vector3(1280, 0, 0), Setting.TitleMovie.Title.Portrate.Up.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0104 = EffectController<MoveDirection>.Prewarm(titleDown.gameObject, "Move02", new MoveDirection(Setting.TitleMovie.Title.Portrate.Down.positionNormalize - new Vector3(1280, 0, 0), Setting.TitleMovie.Title.Portrate.Down.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0105 = EffectController<MoveDirection>.Prewarm(CharaBottom.gameObject, "Move04", new MoveDirection(Setting.TitleMovie.Chara.Portrate.Icon.positionNormalize + new Vector3(0, -500, 0), Setting.TitleMovie.Chara.Portrate.Icon.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0107 = EffectController<JumpAppear>.Prewarm(Fukidashi.gameObject, "EEffect", new JumpAppear(Setting.TitleMovie.Chara.Portrate.Fukidashi.positionNormalize, Setting.MusicInfo.EventPanel.Jump, 4, 500, 1000, mTransform.EASETYPE.QUINT_OUT, mTransform.EASETYPE.QUINT_IN));
        }else{
            e0103 = EffectController<MoveDirection>.Prewarm(titleUp.gameObject, "Move01", new MoveDirection(Setting.TitleMovie.Title.Landscape.Up.positionNormalize + new Vector3(1280, 0, 0), Setting.TitleMovie.Title.Landscape.Up.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0104 = EffectController<MoveDirection>.Prewarm(titleDown.gameObject, "Move02", new MoveDirection(Setting.TitleMovie.Title.Landscape.Down.positionNormalize - new Vector3(1280, 0, 0), Setting.TitleMovie.Title.Landscape.Down.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0105 = EffectController<MoveDirection>.Prewarm(CharaBottom.gameObject, "Move04", new MoveDirection(Setting.TitleMovie.Chara.Landscape.Icon.positionNormalize + new Vector3(0, -500, 0), Setting.TitleMovie.Chara.Landscape.Icon.positionNormalize, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            e0107 = EffectController<JumpAppear>.Prewarm(Fukidashi.gameObject, "EEffect", new JumpAppear(Setting.TitleMovie.Chara.Landscape.Fukidashi.positionNormalize, Setting.MusicInfo.EventPanel.Jump, 4, 500, 1000, mTransform.EASETYPE.QUINT_OUT, mTransform.EASETYPE.QUINT_IN));
        }
        // e0106 and e0108 share the name "VSScale5" but sit on different objects.
        e0106 = EffectController<Scale>.Prewarm(Fukidashi.gameObject, "VSScale5", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
        e0108 = EffectController<Scale>.Prewarm(button.gameObject, "VSScale5", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });

        // Runs after the title layout, so the panel, collider, label and fades are created last.
        base.setFrame (ParticleName, string.Empty, this.transform, false);
        // Sets the tempo from the main BGM entry for mode None before the volume is applied and
        // before wait is computed.
        mResource.Tempo.value = Setting.Sound.BGMTempo[Setting.Sound.BGMInit[ModeData.Mode.None]["main"]];
        mResource.Audio.setAudioVolume();

        // The panel only exists after base.setFrame has run.
        panel.depth = 300;

        // Converts 480 ticks to seconds with Tick2Time after the tempo above has been set.
        wait = new WaitForSeconds(mResource.Time.Tick2Time(480));
    }
    /// <summary>
    /// Shortcut path: it starts the clock and the BGM, opens input at once and snaps every piece to
    /// its final scale and position. Only the balloon's jump effect is still played.
    /// </summary>
    public override void OneShot(){
        mResource.Time.start ();
        StartCoroutine (mResource.Audio.bgmPlay (Setting.Sound.BGMInit [ModeData.Mode.None] ["main"], Setting.Sound.BGMInit [ModeData.Mode.None] ["intro"], 0));
        inStartProcess();
        mResource.Status.set(Setting.Flag.Control.Enable);
        bg.cachedGameObject.SetActive(true);
        version.cachedGameObject.SetActive(true);
        if(keylabelBox != null){
            keylabelBox.cachedGameObject.SetActive(true);
        }

        title.transform.localScale = UVAnime.transform.localScale = Vector3.one;
        if(!mResource.Instance.scene.isLandscape){
            titleUp.transform.localPosition = Setting.TitleMovie.Title.Portrate.Up.positionNormalize;
            titleDown.transform.localPosition = Setting.TitleMovie.Title.Portrate.Down.positionNormalize;
            CharaBottom.transform.localPosition = Setting.TitleMovie.Chara.Portrate.Icon.positionNormalize;
        }else{
            titleUp.transform.localPosition = Setting.TitleMovie.Title.Landscape.Up.positionNormalize;
            titleDown.transform.localPosition = Setting.TitleMovie.Title.Landscape.Down.positionNormalize;
            CharaBottom.transform.localPosition = Setting.TitleMovie.Chara.Landscape.Icon.positionNormalize;
        }
        Fukidashi.transform.localScale = button.transform.localScale = Vector3.one;

        e0107.Play(0, e0107.clone);
    }
    /// <summary>
    /// After 1 s it starts the clock and the BGM, and after another 1.3 s it plays e0101 to e0104
    /// one after another. Each loop waits until the current effect has no next frame.
    /// </summary>
    public override IEnumerator TimeLine(){
        yield return new WaitForSeconds (1f);
        mResource.Time.start ();
        StartCoroutine (mResource.Audio.bgmPlay (Setting.Sound.BGMInit [ModeData.Mode.None] ["main"], Setting.Sound.BGMInit [ModeData.Mode.None] ["intro"], 0));

        yield return new WaitForSeconds (1.3f);

        e0101.Play (300, e0101.clone);
        while(e0101.next) {
            yield return null;
        }

        e0102.Play (300, e0102.clone);
        while(e0102.next) {
            yield return null;
        }

        // Input opens here, before the title pieces slide in, so a tap during the rest of the
        // sequence already runs Exit.
        inStartProcess();
        mResource.Status.set(Setting.Flag.Control.Enable);

        e0103.Play (500, e0103.clone);
        while(e0103.next) {
            yield return null;
        }

        e0104.Play (500, e0104.clone);
        while(e0104.next) {
            yield return null;
        }

        mResource.Audio.audioPlay ("Title");

        // White cover: it waits one frame, shows the white sprite at full alpha for three frames,
        // then shows the background, version and key label under it. After three more frames it
        // hides the white sprite.
        yield return null;
        white.alpha = 1f;
        white.cachedGameObject.SetActive(true);
        yield return null;
        yield return null;
        yield return null;
        bg.cachedGameObject.SetActive(true);
        version.cachedGameObject.SetActive(true);
        if(keylabelBox != null){
            keylabelBox.cachedGameObject.SetActive(true);
        }
        yield return null;
        yield return null;
        yield return null;
        white.cachedGameObject.SetActive(false);

        e0105.Play (400, e0105.clone);
        while(e0105.next) {
            yield return null;
        }

        e0106.Play (400, e0106.clone);
        e0108.Play (400, e0108.clone);

        // These effects are Manual, so c() steps each of them every frame. The loop ends when
        // either one's chk() turns false.
        while(e0106.chk() && e0108.chk()){
            e0106.c ();
            e0108.c ();
            yield return null;
        }

        e0107.Play(0, e0107.clone);
    }

    /// <summary>
    /// Unity calls FixedUpdate only while the component is enabled, so scrolling starts at
    /// inStartProcess and stops when setRegister disables the component. If Control.Enable is off
    /// while a network controller exists and Photon is connected and in a room, the flag is turned
    /// back on here.
    /// </summary>
    void FixedUpdate(){
        if (UVAnime == null) {
            return;
        }
    
        if (!mResource.Status.chk (Setting.Flag.Control.Enable) && mResource.NetworkController != null && PhotonNetwork.connected && PhotonNetwork.inRoom) {
            mResource.Status.set (Setting.Flag.Control.Enable);
        }
    
        // Moves only x by UVMoveX on each fixed step, keeping y, width and height.
        UVAnime.uvRect = new Rect (UVAnime.uvRect.x + Setting.Common.Repeatile.UVMoveX, UVAnime.uvRect.y, UVAnime.uvRect.width, UVAnime.uvRect.height);
    }

    /// <summary>
    /// Re-opens input after a hand-off: it enables the component, hides the loading display and
    /// sets Control.Enable.
    /// </summary>
    public void setEnable(){
        this.enabled = true;
        mResource.Loading.hidden (false, true);
        mResource.Status.set(Setting.Flag.Control.Enable);
    }

    /// <summary>
    /// Clearing Control.Enable before the hand-off makes repeated button presses trigger it only
    /// once.
    /// </summary>
    public void setRegister(){
        if(!mResource.Status.chk(Setting.Flag.Control.Enable)){
            return;
        }
        
        this.enabled = false;
        mResource.Status.unset(Setting.Flag.Control.Enable);

        controller.setStart ("register");
    }

    /// <summary>
    /// Same gating as setRegister, but asks the controller for autoResetMode instead.
    /// </summary>
    public void setRegister_long(){
        if (!mResource.Status.chk (Setting.Flag.Control.Enable)) {
            return;
        }

        this.enabled = false;
        mResource.Status.unset (Setting.Flag.Control.Enable);
        
        controller.autoResetMode ();
    }

    /// <summary>
    /// Replaces the base fade-and-destroy: the object stays alive, and only the first call while
    /// Control.Enable is set hands off with "start". Base OnPress and keyDownBack reach this.
    /// </summary>
    public override IEnumerator Exit(){
        if(!mResource.Status.chk(Setting.Flag.Control.Enable)){
            yield break;
        }
        mResource.Status.unset(Setting.Flag.Control.Enable);
        controller.setStart ("start");
        
        yield return null;
    }
}
