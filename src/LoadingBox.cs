/*
 * Shows a loading overlay with an animated icon, a lit title, a progress bar, random tips and a
 * back hint. Initialize creates the component and setFrame builds every widget hidden. show stores
 * the label and key, optionally raises the blackout, and then opens at once or after
 * Setting.LoadingBox.WaitTime through showInvoke. With a key, updateBar scales the bar each frame
 * from mResource.Progress. While shown, Update toggles the back hint from the assigned
 * controllers, a long press runs their back action, and hidden closes and resets everything.
 */
using System;
using UnityEngine;
using Setting;
using Color = UnityEngine.Color;
using System.Collections;
using System.Collections.Generic;

public class LoadingBox:mObject{
	
	/// <summary>
	/// Keys appended to "TIPS_" for localization; TipsSP is used when isSmartPath is set and lacks
	/// the BuyMusic entries.
	/// </summary>
	private List<string> Tips = new List<string>(new string[]{
		"Gold",
		"Prizm",
		"Unit",
		"VSMode",
		"VSMode2",
		"FreePlay",
		"FreePlay2",
		"BuyMusic",
		"BuyMusic2",
		"LowFrameMode",
		"AnimationOff",
	});
	
	private List<string> TipsSP = new List<string>(new string[]{
		"Gold",
		"Prizm",
		"Unit",
		"VSMode",
		"VSMode2",
		"FreePlay",
		"FreePlay2",
		"LowFrameMode",
		"AnimationOff",
	});
	
	private UIPanel panel;
	private UISprite barFG;
	private string title;
	private UILabel label;
	private string key;
	private Transform parent;
	/// <summary>
	/// True from showInvoke until hidden; gates Update, tips, long press and the updateBar loop.
	/// </summary>
	public bool isShow;
	
	private EffectController<Lighting> subjectLight;
	public UIPanel tipsPanel;
	public UILabel tipsLabel;
	public EffectController<Scale> tipsEffect;
	
	public UILabel clickLabel;
	public EffectController<OnOff> clickEffect;
	/// <summary>
	/// True while the back hint is displayed; a long press acts only when it is set.
	/// </summary>
	public bool isClickEnable;
	
	/// <summary>
	/// Any of the three controllers may be assigned; each is checked independently.
	/// </summary>
	public GameController gameController;
	
	public PageController pageController;
	public TitleController titleController;
	
	/// <summary>
	/// parent is stored before setFrame because the layout parents the panel under it.
	/// </summary>
	public static LoadingBox Initialize(Transform transform){
		GameObject obj = new GameObject();
		LoadingBox lb = obj.AddComponent<LoadingBox>();
		lb.parent = transform;
		lb.isShow = false;
		lb.setFrame();
		return lb;
	}
	
	protected virtual void setFrame(){
		panel = mLayout.setPanel(gameObject ,Setting.LoadingBox.Design.clone.set(parent).set(false));
		if(mResource.Instance.scene.isLandscape){
			panel.transform.localPosition = mLayout.align(Setting.LoadingBox.LandscapePosition);
		}
		
		if(mUtil.iOS7Check()){
			gameObject.transform.localPosition += Setting.Main.AdjustiOS7Vector();
		}

		mLayout.setSpriteAnimation(Setting.LoadingBox.LoadingIcon.clone.set(panel.transform) ,10 ,Setting.LoadingBox.LoadingIcon.name , true);
		label = mLayout.setLabelWidth(1.0f ,Setting.LoadingBox.Subject ,mLayout.setLabel(Setting.LoadingBox.Subject.clone.set(Localization.Get("NowLoading")).set(panel.transform)));
		
		mLayout.setSprite(Setting.LoadingBox.BarBG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		barFG = mLayout.setSprite(Setting.LoadingBox.BarFG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		 
		UILabel label2 = mLayout.setLabelWidth(1.0f ,Setting.LoadingBox.Subject ,mLayout.setLabel(Setting.LoadingBox.Subject.clone.set(Common.Effect.LightEffectColor).set(Localization.Get("NowLoading")).set(panel.transform)));
		subjectLight = EffectController<Lighting>.Prewarm(label2.gameObject, "LoadingLight", new Lighting(label2, Common.Effect.LightEffectSize, Common.Effect.LightEffectOnTime, Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_INOUT));
		
		if(!mResource.Instance.scene.isLandscape){
			tipsPanel = mLayout.setPanel(Setting.LoadingBox.Tips.Design.clone.set(panel.transform).set(false));
		}else{
			tipsPanel =  mLayout.setPanel(Setting.LoadingBox.Tips.DesignLandscape.clone.set(panel.transform).set(false));
		}
		// The tips panel gets fixed depth 605 and zero scale; tipsEffect scales it from zero to
		// one when tips runs.
		tipsPanel.depth = 605;
		
		tipsPanel.transform.localScale = Vector3.zero;
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.LoadingBox.Tips.Background.clone.set(tipsPanel.transform)));
		tipsLabel = mLayout.setLabel(Setting.LoadingBox.Tips.Label.clone.set((label != null)).set(tipsPanel.transform));
		tipsEffect = EffectController<Scale>.Prewarm(tipsPanel.gameObject, "InfomationAppear", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));
		
		isClickEnable = false;
		
		if(mResource.Instance.scene.Landscape == SceneController.LandscapeMode.SmartTVBox){
			clickLabel = mLayout.setLabel(Setting.LoadingBox.ClickLabel.clone.set(Localization.Get("ClickBackSTB")).set(Setting.LoadingBox.LandscapeClickLabelPos).set(transform).set(false));
		}else{
			clickLabel = mLayout.setLabel(Setting.LoadingBox.ClickLabel.clone.set(Localization.Get("ClickBack")).set(transform).set(false));
		}
		clickEffect = EffectController<OnOff>.Prewarm(clickLabel.gameObject, "ClickNextEffect", new OnOff(clickLabel, 2000, 1, 255, 0, OnOff.OnOffType.SOFT ,mTransform.EASETYPE.NONE));
		// A large collider lets this object receive the OnPress and OnDrag events below.
		mLayout.AddWidgetCollider(gameObject, new Vector3(1280, 1280, 1), new Vector3(0, -transform.localPosition.y, -100));
		
		isShow = false;
		panel.gameObject.SetActive(false);
		// Bar fill is the x scale: 0 is empty, 1 is full.
		barFG.cachedTransform.localScale = new Vector3(0 ,1 ,1);
	}
	
	/// <summary>
	/// A press schedules LongPressInvoke after LongPressTime; a release or any drag cancels it, so
	/// only a held, still touch reaches it.
	/// </summary>
	void OnPress(bool isDown){
		if(!enabled){
			return;
		}
		mControl.touch(isDown);
		
		if(isDown){
			Invoke("LongPressInvoke",Setting.Main.LongPressTime);
		}else{
			if(IsInvoking("LongPressInvoke")){
				CancelInvoke("LongPressInvoke");
			}
		}
		mControl.drag(isDown);
	}
	
	void OnDrag(Vector2 delta){
		mControl.drag(delta);
		if(IsInvoking("LongPressInvoke")){
			CancelInvoke("LongPressInvoke");
		}
	}
	
	/// <summary>
	/// Page and title controllers get their long back action, while the game controller gets plain
	/// keyDownBack.
	/// </summary>
	public void LongPressInvoke(){
		if(!isShow){
			return;
		}
		if (pageController != null) {
			if (pageController.gameObject != null) {
				if (isClickEnable && pageController.isEnableKeyDownBack()) {
					pageController.setKeyDownBack_long();
				}
			}
		}
		if (titleController != null) {
			if (titleController.gameObject != null) {
				if (isClickEnable && titleController.isEnableKeyDownBack()) {
					titleController.setKeyDownBack_long();
				}
			}
		}
		if (gameController != null) {
			if (gameController.gameObject != null) {
				if (isClickEnable && gameController.isEnableKeyDownBack()) {
					gameController.keyDownBack();
				}
			}
		}
	}
	
	/// <summary>
	/// Calls are ignored while shown or with an empty label, and a pending delayed open is
	/// replaced. Without show3D the box opens after WaitTime, and a hidden call in between cancels
	/// it so the box never appears.
	/// </summary>
	public void show(string label ,string key ,bool show3D ,bool showProgress = true){

		if(isShow){
			return;
		}
		
		if(string.IsNullOrEmpty(label)){
			return;
		}
		
		if (IsInvoking("showInvoke")) {
			CancelInvoke("showInvoke");
		}
		
		this.key = key;
		title = label;
		if(showProgress){
			mResource.Black.show();
		}
		if(show3D){
			showInvoke();
		}else{
			Invoke ("showInvoke", Setting.LoadingBox.WaitTime);
		}
	}
	
	private void showInvoke(){
		isShow = true;
		// With no key the panel opens without progress tracking.
		if(!string.IsNullOrEmpty(key)){
			if (!panel.cachedGameObject.activeSelf) {
				panel.cachedGameObject.SetActive(true);
			}
			barFG.cachedTransform.localScale = new Vector3(0 ,1 ,1);
			subjectLight.Play(0L ,subjectLight.effect);
			// The key is registered before updateBar starts because updateBar exits at once for an
			// unknown key.
			mResource.Progress.set(key);
			mResource.Thread.coroutine = updateBar(key);
		}else{
			if (!panel.cachedGameObject.activeSelf) {
				panel.cachedGameObject.SetActive(true);
			}
			subjectLight.Play(0L ,subjectLight.effect);
		}
	}
	
	public void show(string label){
		show(label ,null);
	}
	
	public void show(string label ,string key){
		show(label ,key ,false ,true);
	}
	
	/// <summary>
	/// Restarts the bar for a new key while the box stays open; updateBar still stops once the box
	/// is hidden.
	/// </summary>
	public void progress(string key){
		barFG.cachedTransform.localScale = new Vector3(0 ,1 ,1);
		mResource.Progress.set(key);
		mResource.Thread.coroutine = updateBar(key);
	}
	
	private void showClickLabel(){
		if (isClickEnable) {
			return;
		}
		isClickEnable = true;
		if (!clickLabel.cachedGameObject.activeSelf) {
			clickLabel.cachedGameObject.SetActive(true);
		}
		// The blink effect is started only if not already playing.
		if (!clickEffect.isPlaying()) {
			clickEffect.Play(0L ,clickEffect.clone ,EffectController.TimeResource.Time);
		}
	}
	
	private void unshowClickLabel(){
		if (!isClickEnable) {
			return;
		}
		isClickEnable = false;

		clickEffect.OnPlayPause();
		if (clickLabel.cachedGameObject.activeSelf) {
			clickLabel.cachedGameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// While shown, an open window outside a game process closes the box and the blackout.
	/// </summary>
	private void Update(){
		if(!isShow){
			return;
		}
		if (mResource.Status.chk(Flag.View.Window)) {
			if(!mResource.Status.chk(Flag.Process.GameProcess)){
				hidden(false,true);
			}
		}

		if (pageController != null) {
			if (pageController.gameObject != null) {
				// The hint shows when a controller allows back and hides when it stops allowing
				// it; later controllers checked in the same frame can reverse an earlier one.
				if (!isClickEnable && pageController.isEnableKeyDownBack()) {
					if (!clickLabel.cachedGameObject.activeSelf) {
						showClickLabel();
					}
				} else 
				if (isClickEnable && !pageController.isEnableKeyDownBack()) {
					if (clickLabel.cachedGameObject.activeSelf) {
						unshowClickLabel();
					}
				}
			}
		}
		if (titleController != null) {
			if (titleController.gameObject != null) {
				if (!isClickEnable && titleController.isEnableKeyDownBack()) {
					if (!clickLabel.cachedGameObject.activeSelf) {
						showClickLabel();
					}
				} else 
				if (isClickEnable && !titleController.isEnableKeyDownBack()) {
					if (clickLabel.cachedGameObject.activeSelf) {
						unshowClickLabel();
					}
				}
			}
		}
		if (gameController != null) {
			if (gameController.gameObject != null) {
				if (!isClickEnable && gameController.isEnableKeyDownBack()) {
					if (!clickLabel.cachedGameObject.activeSelf) {
						showClickLabel();
					}
				} else 
				if (isClickEnable && !gameController.isEnableKeyDownBack()) {
					if (clickLabel.cachedGameObject.activeSelf) {
						unshowClickLabel();
					}
				}
			}
		}
	}
	
	public void tips(){
		if(!isShow){
			return;
		}
		if(!mResource.Instance.scene.isSmartPath) {
			// A random key from the list matching the scene mode picks the localized tip text.
			int index = mResource.Random.range(0 ,Tips.Count);
			tipsLabel.text = Localization.Get("TIPS_"+Tips[index]);
		} else {
			int index = mResource.Random.range (0 ,TipsSP.Count);
			tipsLabel.text = Localization.Get("TIPS_"+TipsSP[index]);
		}
		if (!tipsPanel.cachedGameObject.activeSelf) {
			tipsPanel.cachedGameObject.SetActive(true);
		}
		tipsEffect.Play(200L ,tipsEffect.clone);

		// Alpha goes to 1 shortly after the scale-in starts; hidden sets it back to 0.99.
		Invoke("tipsInvoke" ,0.01f);
	}
	
	public void tipsInvoke() {
		tipsPanel.alpha = 1f;
	}
	
	/// <summary>
	/// showHeader decides whether the blackout is hidden, passing destroy through. destroy also
	/// forces cleanup when the box is not shown.
	/// </summary>
	public void hidden(bool destroy = false, bool showHeader = true) {
		if(showHeader){
			mResource.Black.hidden(destroy);
		}
		
		if(IsInvoking("showInvoke")){
			CancelInvoke("showInvoke");
		}
		
		// The blackout is hidden before this check, and destroy forces cleanup even when not shown.
		if (!isShow && !destroy) {
			return;
		}
		
		isShow = false;
		
		
		unshowClickLabel();
		
		if(panel.cachedGameObject.activeSelf){
			panel.cachedGameObject.SetActive(false);
		}
		
		if(tipsPanel.cachedGameObject.activeSelf){
			tipsPanel.cachedGameObject.SetActive(false);
		}
		
		// Alpha and scale are reset so the next tips call replays the scale-in.
		tipsPanel.alpha = 0.99f;
		tipsPanel.cachedTransform.localScale = Vector3.zero;
		
		barFG.cachedTransform.localScale = new Vector3(0 ,1 ,1);
	}
	
	/// <summary>
	/// The key is re-checked after each yield, so the bar is never set from a key removed that
	/// frame. The loop ends when the object is destroyed, hidden or the key is gone.
	/// </summary>
	public IEnumerator updateBar(string key){
		if(!mResource.Progress.chk(key)){
			yield break;
		}
		while(!Destroid && isShow && mResource.Progress.chk(key)){
			yield return null;
			if(!mResource.Progress.chk(key)){
				continue;
			}
			if(barFG != null){
				barFG.cachedTransform.localScale = new Vector3(mResource.Progress.get(key) ,1 ,1);
			}
		}
	}
	
	/// <summary>
	/// The current mResource.Loading object is destroyed and a fresh box is built under the same
	/// parent; the new instance is only returned, not stored here.
	/// </summary>
	public static LoadingBox Rebuild(){
		Transform trans = mResource.Loading.parent;
		Destroy(mResource.Loading.gameObject);
		return LoadingBox.Initialize(trans);
	}
}
