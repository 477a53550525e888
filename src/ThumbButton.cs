/*
 * A thumbnail button built on ItemModule that calls a target's method when clicked. Initialize
 * creates the object, fills its fields and calls setFrame, which builds a background texture and,
 * when a target and function name are given, a touch highlight, a collider and keyboard
 * registration. Play mode also gets a start icon and label with flash and appear effects. Play,
 * Result and Item start a thumbnail download and Update polls the shared image cache by id until
 * the texture can replace the placeholder. setDisable switches the collider and colors, and reset
 * puts the placeholder back.
 */
using UnityEngine;

public class ThumbButton : ItemModule {
    /// <summary>
    /// Picks the layout branch in setFrame and whether send also calls the base send.
    /// </summary>
    public Mode mode = Mode.Play;
    /// <summary>
    /// When not null, passed as the single argument of the SendMessage calls.
    /// </summary>
    public object data = null;
    /// <summary>
    /// Key into mResource.Asset.images that Update polls, and the id handed to LoadImage.
    /// </summary>
    protected string id;
    protected string image;
    protected UnityEngine.Color color;

    public UITexture bg;
    protected UISprite icon;
    protected UISprite label;
    /// <summary>
    /// When true, the collider is left disabled and the icon, label and background use the disabled
    /// colors.
    /// </summary>
    protected bool isDisable = false;
    /// <summary>
    /// Placeholder texture chosen in setFrame; reset puts it back on bg.
    /// </summary>
    protected Texture defaultTex = null;

    /// <summary>
    /// Second flash and appear pair, on the start label, matching the icon pair held by the base
    /// class.
    /// </summary>
    protected UISprite effectFGSprite2 = null;
    protected EffectController<Flash> effectFG2 = null;

    protected UISprite appearFGSprite2 = null;
    protected EffectController<Lighting> appearFG2 = null;

    /// <summary>
    /// Starts true so Update does nothing; setFrame sets it false only when it starts a thumbnail
    /// download.
    /// </summary>
    protected bool isLoaded = true;

    public enum Mode {
        Play,
        MovieShare,
        PicShare,
        Movie,
        Result,
        Item,
        Review,
    }
    /// <summary>
    /// A disabled collider blocks the click; Play mode only messages the target, other modes also
    /// run the base send.
    /// </summary>
    public override void send() {
        if(col != null && !col.enabled) return;
        if(target == null || functionName == null) return;
        if(data == null) {
            // SendMessage without options requires a receiver, so Unity logs an error if the
            // target has no such method.
            target.SendMessage(functionName);
        } else {
            target.SendMessage(functionName, data);
        }
        if(mode != ThumbButton.Mode.Play) {
            base.send();
        }
    }

    public override void sendLong() {
        if(col != null&& !enabled) return;
        if(target == null || functionName == null) return;
        if(data == null) {
            // The long press calls the function name with "_long" appended, for example "open"
            // becomes "open_long", and a missing method is ignored.
            target.SendMessage(functionName + "_long", SendMessageOptions.DontRequireReceiver);
        } else {
            target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void clickDown() {
        // A disabled button only reapplies its disabled colors; an enabled one plays the touch
        // highlight.
        if(isDisable) {
            icon.color = label.color = Setting.ThumbButton.DisabledFGColor;
            bg.color = Setting.ThumbButton.DisabledBGColor;
        } else {
            touchFG.Play(1000L, touchFG.effect, EffectController.EffectOption.Disable);
        }
    }

    /// <summary>
    /// Only the disabled colors are reapplied on release.
    /// </summary>
    public override void clickUp() {
        if(isDisable) {
            icon.color = label.color = Setting.ThumbButton.DisabledFGColor;
            bg.color = Setting.ThumbButton.DisabledBGColor;
        }
    }

    public override void clickExec() {
        send();
    }

    /// <summary>
    /// setFrame runs last because it reads every field set here: mode, parent, position, id, image,
    /// color, isDisable, target and function name.
    /// </summary>
    public static ThumbButton Initialize(int num, GameObject target, string functionName, Mode mode, string id, string image, object data, Color color, bool isDisable, Transform transform, Vector3 position) {
        GameObject obj = new GameObject();
        ThumbButton btn = obj.AddComponent<ThumbButton>();
        btn.enabled = true;
        btn.data = data;
        btn.isDisable = isDisable;
        btn.color = color;
        btn.target = target;
        btn.functionName = functionName;
        btn.parent = transform;
        btn.position = position;
        btn.secNumber = num;
        btn.image = image;
        btn.id = id;
        btn.mode = mode;
        btn.setFrame();
        return btn;
    }

    /// <summary>
    /// Returns this so it can be chained after Initialize.
    /// </summary>
    public ThumbButton setDisable(bool isDisable) {
        this.isDisable = isDisable;
        if(isDisable) {
            if(col != null) col.enabled = false;
            // icon and label are tested separately, as Movie mode creates the icon without a label.
            if(icon != null) icon.color = Setting.ThumbButton.DisabledFGColor;
            if(label != null) label.color = Setting.ThumbButton.DisabledFGColor;
            if(bg != null) bg.color = Setting.ThumbButton.DisabledBGColor;
        } else {
            if(col != null) col.enabled = true;
            if(icon != null) icon.color = Setting.ThumbButton.NormalFGColor;
            if(label != null) label.color = Setting.ThumbButton.NormalFGColor;
            if(bg != null) bg.color = Setting.ThumbButton.NormalBGColor;
        }
        return this;
    }

    /// <summary>
    /// Uses sprites that setFrame builds only in Play mode with a target and function name. Returns
    /// early while either flash is already playing, so a repeated call does not restart it;
    /// otherwise shows both sprites and plays both flashes from time 0.
    /// </summary>
    public void setLight() {
        if(effectFGSprite != null && effectFG.isPlaying()) return;
        if(effectFGSprite2 != null && effectFG2.isPlaying()) return;
        effectFGSprite.cachedGameObject.SetActive(true);
        effectFGSprite2.cachedGameObject.SetActive(true);
        effectFG.Play(0L, effectFG.clone);
        effectFG2.Play(0L, effectFG2.clone);
    }

    /// <summary>
    /// Pauses both flashes and hides their sprites, undoing setLight.
    /// </summary>
    public void disableLight() {
        if(effectFGSprite != null) effectFG.OnPlayPause();
        if(effectFGSprite2 != null) effectFG2.OnPlayPause();
        effectFGSprite.cachedGameObject.SetActive(false);
        effectFGSprite2.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// The early return checks the flash effects rather than the appear ones, so appear does not
    /// start while a light flash is running.
    /// </summary>
    public void setAppear() {
        if(effectFGSprite != null && effectFG.isPlaying()) return;
        if(effectFGSprite2 != null && effectFG2.isPlaying()) return;
        appearFGSprite.cachedGameObject.SetActive(true);
        appearFGSprite2.cachedGameObject.SetActive(true);
        appearFG.Play(0L, appearFG.clone);
        appearFG2.Play(0L, appearFG2.clone);
    }

    /// <summary>
    /// Pauses both appear effects and hides their sprites, undoing setAppear.
    /// </summary>
    public void disableAppear() {
        if(appearFGSprite != null) appearFG.OnPlayPause();
        if(appearFGSprite2 != null) appearFG2.OnPlayPause();
        appearFGSprite.cachedGameObject.SetActive(false);
        appearFGSprite2.cachedGameObject.SetActive(false);
    }

    protected override void setFrame() {
        // Builds the language-specific label name: a base name N becomes NJP for Japanese and NEN
        // otherwise.
        string lang = Setting.ThumbButton.StartLabel.name + ((mResource.Instance.lang == mResource.Language.Japanese) ? "JP" : "EN");
        mLayout.setObject(gameObject, Setting.ThumbButton.Design.clone.set(parent).set(position));
        setNameNumber();
        // Marks window-hosted modes; Movie is handled by its own branch below.
        if(mode == Mode.MovieShare || mode == Mode.PicShare || mode == Mode.Review|| mode == Mode.Movie) isWindow = true;
        if(mode == Mode.Movie) {
            // Movie mode only shows a placeholder texture, with no download or result tint.
            defaultTex = mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Movie);
            bg = mLayout.setTexture(Setting.ThumbButton.Movie.clone.set(defaultTex).set(transform));
            if(target != null && functionName != null) {
                touchFGSprite = mLayout.setSprite(Setting.ThumbButton.Select.clone.set(new mScale(Setting.ThumbButton.Movie.scale)).set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
                touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, label + "LightEffectTouch",
                    new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, 
                    Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
                // The highlight starts at its start region with alpha 0, so it stays hidden until
                // clickDown plays it.
                touchFGSprite.drawRegion = TouchAppear.Start;
                touchFGSprite.alpha = 0f;

                // The movie icon takes its own position and scale.
                icon = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(transform).set(Setting.ThumbButton.StartIconMoviePosition).set(new mScale(Setting.ThumbButton.StartIconMovieScale)).set(isDisable? Setting.ThumbButton.DisabledFGColor : Setting.ThumbButton.NormalFGColor));
                col = mLayout.AddWidgetCollider(gameObject, Setting.ThumbButton.Movie.scale);
                // Keyboard navigation uses the collider size, so the collider has to exist first.
                if(mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                // Leaves the collider enabled only when the button is not disabled.
                if(col != null) col.enabled = false;
                if(!isDisable && col != null) col.enabled = true;
            }
        } else {
            // Portrait screens, and the Play, Item and Result modes on any screen, use the
            // standard image layout; only landscape MovieShare, PicShare and Review fall to the
            // landscape layout.
            if(!mResource.Instance.scene.isLandscape|| this.mode == Mode.Play || mode == Mode.Item || mode == Mode.Result) {
                defaultTex = mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music);
                bg = mLayout.setTexture(Setting.ThumbButton.Image.clone.set(defaultTex).set(transform));
                if(mode == Mode.Result) {
                    // Result mode tints the background with the mono color.
                    bg.color = Setting.ColorSet.Mono.b;
                }
				if(this.mode == Mode.Play || mode == Mode.Result || mode == Mode.Item) {
                    // Clearing isLoaded lets Update watch the image cache for this id. LoadImage
                    // gets the id, the music thumbnail URL, the image name twice, the image scale
                    // and the music placeholder.
                    isLoaded = false;
                    gameObject.AddComponent<LoadImage>().init(id, LoadImage.getURL(LoadImage.Type.MusicThumb), image, image, Setting.ThumbButton.Image.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
                }
                if(target != null && functionName != null) {
                    touchFGSprite = mLayout.setSprite(Setting.ThumbButton.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
                    touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, label + "LightEffectTouch", 
                        new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, 
                        Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
                    touchFGSprite.drawRegion = TouchAppear.Start;
                    touchFGSprite.alpha = 0f;
                    if(this.mode == Mode.Play) {
                        // The effect sprite and the appear sprite are both created hidden from the
                        // start icon's light design. The appear sprite also gets TouchEffectMax.
                        effectFGSprite = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(Setting.ThumbButton.StartIconLight).set(color).set(transform).set(false));
                        appearFGSprite = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(Setting.ThumbButton.StartIconLight).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                        // Each light sprite draws one depth above the value its design gives.
                        effectFGSprite.depth++;
                        appearFGSprite.depth++;

                        // The flash gets the sprite's current scale and 1.5 times that scale, so a
                        // scale of (1,1,1) is paired with (1.5,1.5,1.5).
                        effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, label + "LightEffectFG",
                            new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                        appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, label + "LightEffectAppear",
                            new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));

                        // The label light sprites use the language label name with the light
                        // suffix appended.
                        effectFGSprite2 = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(lang + Setting.ThumbButton.StartLabelLight).set(color).set(transform).set(false));
                        appearFGSprite2 = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(lang + Setting.ThumbButton.StartLabelLight).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                        effectFGSprite2.depth++;
                        appearFGSprite2.depth++;

                        effectFG2 = EffectController<Flash>.Prewarm(effectFGSprite2.gameObject, label + "LightEffectFG2",
                            new Flash(effectFGSprite2, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite2.transform.localScale, effectFGSprite2.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                        appearFG2 = EffectController<Lighting>.Prewarm(appearFGSprite2.gameObject, label + "LightEffectAppear2",
                            new Lighting(appearFGSprite2, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));

                        // The visible icon and label are made last and colored by isDisable.
                        icon = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(transform).set(isDisable? Setting.ThumbButton.DisabledFGColor : Setting.ThumbButton.NormalFGColor));
                        label = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(transform).set(lang).set(isDisable? Setting.ThumbButton.DisabledFGColor : Setting.ThumbButton.NormalFGColor));
                    }
                    col = mLayout.AddWidgetCollider(gameObject, Setting.ThumbButton.Image.scale);
                    // In portrait, every non-Movie mode registers with the main key manager; only
                    // the landscape branch sends modes to the window key manager.
                    if(mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    if(col != null) col.enabled = false;
                    if(!isDisable && col != null) col.enabled = true;
                }
            } else {
                // The landscape background; only landscape MovieShare, PicShare and Review reach
                // this branch.
                defaultTex = mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MusicLand);
                bg = mLayout.setTexture(Setting.ThumbButton.ImageLand.clone.set(defaultTex).set(transform));
                if(mode == Mode.Result) {
                    bg.color = Setting.ColorSet.Mono.b;
                }
				if(this.mode == Mode.Play || mode == Mode.Result || mode == Mode.Item) {
                    isLoaded = false;
                    gameObject.AddComponent<LoadImage>().init(id, LoadImage.getURL(LoadImage.Type.MusicThumb), image, image, Setting.ThumbButton.Image.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
                }
                if(target != null && functionName != null) {
                    touchFGSprite = mLayout.setSprite(Setting.ThumbButton.SelectLand.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
                    touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, label + "LightEffectTouch", 
                        new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, 
                        Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
                    touchFGSprite.drawRegion = TouchAppear.Start;
                    touchFGSprite.alpha = 0f;
                    if(this.mode == Mode.Play) {
                        effectFGSprite = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(Setting.ThumbButton.StartIconLight).set(color).set(transform).set(false));
                        appearFGSprite = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(Setting.ThumbButton.StartIconLight).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                        effectFGSprite.depth++;
                        appearFGSprite.depth++;

                        effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, label + "LightEffectFG",
                            new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                        appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, label + "LightEffectAppear",
                            new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));

                        effectFGSprite2 = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(lang + Setting.ThumbButton.StartLabelLight).set(color).set(transform).set(false));
                        appearFGSprite2 = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(lang + Setting.ThumbButton.StartLabelLight).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
                        effectFGSprite2.depth++;
                        appearFGSprite2.depth++;

                        effectFG2 = EffectController<Flash>.Prewarm(effectFGSprite2.gameObject, label + "LightEffectFG2",
                            new Flash(effectFGSprite2, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite2.transform.localScale, effectFGSprite2.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
                        appearFG2 = EffectController<Lighting>.Prewarm(appearFGSprite2.gameObject, label + "LightEffectAppear2",
                            new Lighting(appearFGSprite2, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));

                        icon = mLayout.setSprite(Setting.ThumbButton.StartIcon.clone.set(transform).set(isDisable? Setting.ThumbButton.DisabledFGColor : Setting.ThumbButton.NormalFGColor));
                        label = mLayout.setSprite(Setting.ThumbButton.StartLabel.clone.set(transform).set(lang).set(isDisable? Setting.ThumbButton.DisabledFGColor : Setting.ThumbButton.NormalFGColor));
                        
                    }
                    col = mLayout.AddWidgetCollider(gameObject, Setting.ThumbButton.ImageLand.scale);
                    if(mode == Mode.MovieShare || mode == Mode.PicShare || mode == Mode.Review) {
                        if(mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    } else {
                        if(mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
                    }
                    if(col != null) col.enabled = false;
                    if(!isDisable && col != null) col.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the downloaded texture appears in the shared cache under this id,
    /// then swaps it in and stops. An empty id or missing bg keeps isLoaded false, so the check
    /// repeats each frame.
    /// </summary>
    private void Update() {
        if(isLoaded) return;
        if(mode == Mode.Play || mode == Mode.Result || mode == Mode.Item) {
            if(string.IsNullOrEmpty(id) || bg == null) return;
            if(mResource.Asset.images.ContainsKey(id)) {
                isLoaded = true;
                bg.mainTexture = mResource.Asset.images[id];
            }
        }
    }

    /// <summary>
    /// Does nothing when setFrame set no background or placeholder. isLoaded is left unchanged, so
    /// a texture that has already loaded is not put back afterwards.
    /// </summary>
    public void reset() {
        if(bg == null || defaultTex == null) return;
        bg.mainTexture = defaultTex;
    }
}
