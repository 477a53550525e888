/*
 * Base class for full-screen NGUI "movie" sequences. setFrame builds a panel, a blackout sprite
 * with a collider, a subject label with a lighting copy, fade effects and, optionally, a 3D
 * camera, then hides the panel and disables the component. Play shows the panel, fades it in and
 * runs the TimeLine coroutine, while PlayOneShot shows it at once and calls OneShot; subclasses
 * override both. The component's enabled flag is the input gate: subclasses call inStartProcess to
 * turn it on, after which a press on the collider or Escape turns it off and runs Exit. Exit fades
 * the panel out and destroys the object, and OnDestroy then releases the particle resources named
 * by pName.
 */
using UnityEngine;
using System.Collections;

public class MovieController : Controller{

    public PageController pageController;
    public GameController gameController;
    public WindowController windowController;

    [HideInInspector]
    public UIPanel panel;
    [HideInInspector]
    public UISprite black;
    [HideInInspector]
    public UISprite white;
    UILabel label;
    [HideInInspector]
    public BoxCollider col;

    /// <summary>
    /// Set true by Play and PlayOneShot and reset only in OnDestroy, so it stays true while Exit is
    /// fading out.
    /// </summary>
    public bool isPlaying = false;

    protected Camera backgroundCamera;
    protected UIViewport uiViewPort;
    public UnityStandardAssets.ImageEffects.BloomOptimized bloom;

    /// <summary>
    /// OnDestroy builds the particle resource path from this name and skips the cleanup when it is
    /// null or empty.
    /// </summary>
    protected string pName;

    protected UIPanel particlePanel;
    protected GameObject particle;
    public GameObject particleEmitter;
    public EffectController<Fade> whiteFade;
    public EffectController<Fade> fadeIn;
    public EffectController<Fade> fadeOut;
    public EffectController<Fade> fadeOut2;

    EffectController<Lighting> subjectLight;

    protected Transform parent;

    /// <summary>
    /// Builds a plain movie with no particle name and no 3D camera. The parent field is never
    /// assigned here, so the panel layout receives a null this.parent, and the white sprite goes
    /// under the movie's own transform.
    /// </summary>
    public static MovieController Initialize(){
        GameObject init = new GameObject();
        MovieController movie = init.AddComponent<MovieController> ();
        movie.setFrame (null, string.Empty, movie.transform, false);
        return movie;
    }

    /// <summary>
    /// The parent parameter hides the field: the panel uses the field this.parent, while the white
    /// sprite uses the parameter. Subclasses must therefore set the field before calling this.
    /// </summary>
    protected virtual void setFrame(string name, string label, Transform parent, bool use3D){
        pName = name;

        panel = mLayout.setPanel(this.gameObject, Setting.Movie.Design.clone.set(this.parent).set(0));

        black = mLayout.setSprite(Setting.Tutorial.BlackOut.clone.set(UIBasicSprite.Type.Tiled).set(this.transform).set(false));

        col = mLayout.AddWidgetCollider(this.gameObject, Setting.Tutorial.BlackOut.scale, Vector3.zero, true);

        // Portrait and landscape use different Subject settings, and both show the text passed in
        // as label.
        if(!mResource.Instance.scene.isLandscape){
            this.label = mLayout.setLabelWidth(Setting.Movie.Subject, mLayout.setLabel(Setting.Movie.Subject.clone.set(label).set(this.transform)));
        }else{
            this.label = mLayout.setLabelWidth(Setting.Movie.SubjectLandscape, mLayout.setLabel(Setting.Movie.SubjectLandscape.clone.set(label).set(this.transform)));
        }

        // Stays hidden until Play or PlayOneShot activates it.
        panel.gameObject.SetActive(false);
            
        Color lightColor = Setting.Common.Effect.LightEffectColor;

        fadeIn = EffectController<Fade>.Prewarm(this.gameObject, "MovieFadeIn", new Fade());
        fadeOut = EffectController<Fade>.Prewarm(this.gameObject, "MovieFadeOut", new Fade());
        fadeOut2 = EffectController<Fade>.Prewarm(this.gameObject, "MovieFadeOut2", new Fade());

        // A second copy of the subject label, tinted with LightEffectColor, is the target that
        // subjectLight animates; Play and PlayOneShot start it with delay 0.
        UILabel lightLabel = mLayout.setLabelWidth(Setting.Movie.Subject, mLayout.setLabel(Setting.Movie.Subject.clone.set(lightColor).set(label).set(this.transform)));
        subjectLight = EffectController<Lighting>.Prewarm(lightLabel.gameObject, "LoadingLight", new Lighting(lightLabel, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_INOUT));

        // With use3D, a camera on this object that never clears the screen draws only layer 8, and
        // the UIViewport limits it to the rectangle between two anchor objects placed for the
        // current orientation.
        if(use3D){
            backgroundCamera = this.gameObject.AddComponent<Camera>();
            backgroundCamera.clearFlags = CameraClearFlags.Nothing;
            backgroundCamera.cullingMask = 0;
            backgroundCamera.cullingMask |= 1 << 8;
            backgroundCamera.fieldOfView = 60f;
            backgroundCamera.nearClipPlane = 0.03f;
            backgroundCamera.farClipPlane = 500f;
            backgroundCamera.useOcclusionCulling = true;

            uiViewPort = this.gameObject.AddComponent<UIViewport>();
            if(!mResource.Instance.scene.isLandscape){
                uiViewPort.topLeft = mLayout.setObject(Setting.Movie.TopLeft.clone.set(this.transform)).transform;
                uiViewPort.bottomRight = mLayout.setObject(Setting.Movie.RightBottom.clone.set(this.transform)).transform;
            }else{
                uiViewPort.topLeft = mLayout.setObject(Setting.Movie.TopLeftLandscape.clone.set(this.transform)).transform;
                uiViewPort.bottomRight = mLayout.setObject(Setting.Movie.RightBottomLandscape.clone.set(this.transform)).transform;
            }
        }

        white = mLayout.setSprite(Setting.Movie.WhiteOut.clone.set(UIBasicSprite.Type.Tiled).set(parent).set(0));
        // Prewarmed as a Manual fade of the white sprite from 0 to 255; nothing in this class
        // plays it.
        whiteFade = EffectController<Fade>.Prewarm(this.gameObject, "MovieFadeInWhite", new Fade(white, 0, 255, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });

        // Nothing in this class assigns particle, so particlePanel is set only when a subclass has
        // set particle before this runs.
        if(particle != null){
            particlePanel = particle.GetComponent<UIPanel>();
        }

        // Leaves Update, OnPress and Escape inactive until inStartProcess enables the component.
        this.enabled = false;
    }

    /// <summary>
    /// Input stays off during the fade-in; the TimeLine override decides when to call
    /// inStartProcess.
    /// </summary>
    public virtual void Play(){
        
        isPlaying = true;
        this.enabled = false;

        if(!panel.cachedGameObject.activeSelf){
            panel.cachedGameObject.SetActive (true);
        }
        
        fadeIn.Play(this.cachedGameObject, this.cachedTransform, Setting.Movie.FadeAnimationTime, fadeIn.clone.set (panel, 0, 255, mTransform.EASETYPE.NONE));
        
        subjectLight.Play(0, subjectLight.clone);

        StartCoroutine(TimeLine());
    }

    /// <summary>
    /// The base timeline only waits one frame.
    /// </summary>
    public virtual IEnumerator TimeLine(){
        yield return null;
    }
        
    public virtual void OneShot(){
        
    }
    
    /// <summary>
    /// Instant variant: the panel goes straight to alpha 1 with no fade-in, and OneShot supplies
    /// the content.
    /// </summary>
    public virtual void PlayOneShot(){
        isPlaying = true;
        this.enabled = false;

        if(!panel.cachedGameObject.activeSelf){
            panel.cachedGameObject.SetActive (true);
        }

        panel.alpha = 1f;

        subjectLight.Play(0, subjectLight.clone);

        OneShot();
    }

    /// <summary>
    /// NGUI delivers OnPress to objects with a collider, which col provides. Disabling before Exit
    /// starts makes a second press do nothing.
    /// </summary>
    void OnPress(bool isDown){
        if(!this.enabled){
            return;
        }
        if(isDown) {
            this.enabled = false;
            StartCoroutine(Exit());
        }
    }

    /// <summary>
    /// Unity calls Update only on an enabled component, so Escape is checked only after
    /// inStartProcess.
    /// </summary>
    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            keyDownBack();
        }
    }

    void keyDownBack(){
        if(!this.enabled){
            return;
        }

        this.enabled = false;
        StartCoroutine(Exit());
    }

    protected virtual void inStartProcess(){
        this.enabled = true;
    }
    protected virtual void inEndProcess(){

    }

    /// <summary>
    /// Starts Exit even when input is disabled, because it skips the enabled check.
    /// </summary>
    public virtual void stop(){
        this.enabled = false;
        StartCoroutine(Exit());
    }

    /// <summary>
    /// When both particle and particlePanel exist, both panels fade out together and the loop stops
    /// as soon as either effect reports it has no next frame. Close then destroys the object.
    /// </summary>
    public virtual IEnumerator Exit(){
        this.enabled = false;

        inEndProcess();

        if(particleEmitter != null){
            particleEmitter.SetActive(false);
        }

        if(particle != null && particlePanel != null){
            fadeOut.Play(this.cachedGameObject, this.cachedTransform, Setting.Movie.FadeAnimationTime, fadeOut.clone.set (panel, 255, 0, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });
            fadeOut2.Play(this.cachedGameObject, this.cachedTransform, Setting.Movie.FadeAnimationTime, fadeOut.clone.set (particlePanel, 255, 0, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });

            while(fadeOut.next && fadeOut2.next) {
                yield return null;
            }
        }else{
            fadeOut.Play(this.cachedGameObject, this.cachedTransform, Setting.Movie.FadeAnimationTime, fadeOut.clone.set (panel, 255, 0, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{ EffectController.EffectOption.Manual });

            while(fadeOut.next) {
                yield return null;
            }
        }
        Close();
    }

    public void Close(){
        if(this.gameObject == null){
            return;
        }
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Destroying the object ends Exit and any timeline, and also removes the particle object. It
    /// then clears the particle resource at ParticlePath + pName and unloads unused assets.
    /// </summary>
    void OnDestroy(){
        StopAllCoroutines();
        isPlaying = false;
        this.enabled = true;
        if(particle != null){
            Destroy(particle);
        }

        if(string.IsNullOrEmpty(pName)){
            return;
        }

        mResource.Component.clearParticle(
            new mDefine[]{ new mDefine("Particle", Setting.Movie.ParticlePath + pName, Setting.Movie.ParticleName) }
        );

        Resources.UnloadUnusedAssets();
    }
}
