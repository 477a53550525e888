/*
 * Builds and drives a full-screen background layer with its own camera. Initialize creates a
 * GameObject, adds this component and runs setFrame, which lays out the background texture, a
 * hidden front panel, a hidden scrolling overlay panel, a thumbnail texture and an orthographic
 * camera that draws only the Background layer. Afterwards, change and reload swap the background
 * texture, and setThumb and unsetThumb slide the thumbnail. UVSetup, Play, Stop and UVDestroy
 * show, fade and hide the overlay, while Update scrolls it each frame. Most members expect
 * setFrame to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Kayac.Lobi.SDK;
using UnityStandardAssets.ImageEffects;

public class BackgroundModule : mObject {

	public enum Mode {
		None,
		Tower,
	}
	
	protected UIPanel  		panel;
	public UITexture		background;
	protected Texture		callBackTexture;
	protected Texture		callBackThumb;
	public UnityEngine.Camera	backgroundCamera;
	public BloomOptimized	bloom;
	public UITexture		thumbImage;
	public bool 			UVAnimeStarted	= false;
	
	public UITexture		gameFront;
	public UIPanel			gameFrontPanel;
	public	UITexture		UVAnime;
	protected EffectController<MoveDirection>	effect;
	protected EffectController<Fade>			fade;
	public UIPanel			uvPanel;
	
	/// <summary>
	/// Modes for which reload keeps the current background when it is called with Mode.Tower.
	/// </summary>
	public List<ModeData.Mode>	backgroundMode	= null;

	public BackgroundModule()
	{
		List<ModeData.Mode>	buff	= new List<ModeData.Mode>();
		buff.Add(ModeData.Mode.Play_Tower_MapSelect);
		buff.Add(ModeData.Mode.Play_Tower_UnitConfimation);
		buff.Add(ModeData.Mode.Play_Tower_MusicSelect);
		buff.Add(ModeData.Mode.Play_Tower_StartMovie);
		buff.Add(ModeData.Mode.Play_Tower_UnitSelect);
		buff.Add(ModeData.Mode.Play_Tower_SupportSelect);
		buff.Add(ModeData.Mode.Play_Tower_Confimation);
		buff.Add(ModeData.Mode.Play_Tower_LevelSelect);
		buff.Add(ModeData.Mode.Play_Tower_EndMovie);
		buff.Add(ModeData.Mode.Play_Tower_ClearMovie);
		buff.Add(ModeData.Mode.GameResult);
		backgroundMode	= buff;
	}
	
	/// <summary>
	/// Before a background texture exists, setting is ignored and reading returns white.
	/// </summary>
	public Color color
	{
		set	{
			if( background == null ) {
				return ;
			}
			background.color 	= value;
		}
		get	{
			if( background == null ) {
				return Color.white;
			}
			return background.color;
		}
	}
	
	public static BackgroundModule Initialize() { 
		GameObject	obj					= new GameObject();
		BackgroundModule 	back		= obj.AddComponent<BackgroundModule>();
		back.setFrame();
		return back;
	}
	
	/// <summary>
	/// Runs once from Initialize. Fields set here, such as background and backgroundCamera, are
	/// used without null checks by change, reload, resize and the thumbnail methods.
	/// </summary>
	protected virtual void setFrame() {
		panel		= mLayout.setPanel( gameObject, Setting.Background.Design.clone );
		panel.transform.parent				= null;
		panel.widgetsAreStatic				= false;
		gameObject.layer					= mDesign.getLayer( mDesign.Layer.Background );
		transform.localScale				= mResource.Instance.uiRoot.transform.localScale;
		// Orientation picks the portrait or landscape design. The chosen fallback image is kept in
		// callBackTexture so reload can restore it.
		if( !mResource.Instance.scene.isLandscape ) {
			callBackTexture		= mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Background);
			background			= mLayout.setTexture( Setting.Background.BG.clone.set(transform).set(callBackTexture) );
		} else {
			callBackTexture		= mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Landground);
			background			= mLayout.setTexture( Setting.Background.BGLandscape.clone.set(transform).set(callBackTexture) );
		}
		gameFrontPanel	= mLayout.setPanel("GameFront",transform,Vector3.zero,Vector3.one,255);
		// The front panel sits at depth 2, above the overlay panel at depth 1. Both start inactive
		// and render only through backgroundCamera, since they are on the Background layer.
		gameFrontPanel.depth	= 2;
		if( !mResource.Instance.scene.isLandscape ) {
			gameFront		= mLayout.setTexture( Setting.Background.Front.clone.set(gameFrontPanel.transform).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.GameFront)) );
		} else {
			gameFront		= mLayout.setTexture( Setting.Background.FrontLandscape.clone.set(gameFrontPanel.transform).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.GameFrontLand)) );
		}
		gameFront.gameObject.layer	= mDesign.getLayer( mDesign.Layer.Background );
		gameFrontPanel.gameObject.layer	= mDesign.getLayer( mDesign.Layer.Background );
		gameFrontPanel.cachedGameObject.SetActive( false );
		
		uvPanel	= mLayout.setPanel("UVPanel",transform,Vector3.zero,Vector3.one,255);
		uvPanel.depth	= 1;
		uvPanel.gameObject.layer	= mDesign.getLayer( mDesign.Layer.Background );
		uvPanel.cachedGameObject.SetActive( false );
		
		UVAnime	= mLayout.setTexture( Setting.Background.UVAnime.clone.set(uvPanel.transform).set(0).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.UVAnime)) );
		UVAnime.uvRect	= Setting.Background.UVScaleY;
		fade	= EffectController<Fade>.Prewarm( gameObject, "UVFade", new Fade() );
		UVAnimeStarted	= false;
		callBackThumb	= mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music);
		thumbImage		= mLayout.setTexture( Setting.Background.Thumb.clone.set(callBackThumb).set(transform).set(false) );
	
		effect			= EffectController<MoveDirection>.Prewarm( gameObject, "ThumbMoveBack", new MoveDirection() );
		
		backgroundCamera			= gameObject.AddComponent<UnityEngine.Camera>();
		backgroundCamera.gameObject.AddComponent<LobiRecCamera>();
		backgroundCamera.clearFlags = CameraClearFlags.SolidColor ;
		// Depth -500 puts this camera before cameras with higher depth, and it clears to solid
		// black first.
		backgroundCamera.depth 		= -500f;
		backgroundCamera.orthographic		= true;
		backgroundCamera.orthographicSize	= mLayout.CurScaling;
		// The mask is cleared, then only the Background layer's bit is set. The & 31 keeps the
		// shift inside the 32-bit mask, so layer 8 gives 1 << 8 = 256.
		backgroundCamera.cullingMask		= 0;
		backgroundCamera.cullingMask		|= 1 << ( mDesign.getLayer( mDesign.Layer.Background ) & 31);
		backgroundCamera.nearClipPlane		= -2f;
		backgroundCamera.farClipPlane		= 2f;
		backgroundCamera.backgroundColor	= Color.black;
		backgroundCamera.useOcclusionCulling=true;
		
		// Bloom is only added when the rich-effect setting is on. Threshold 0.75 is the resting
		// value that UVDestroy restores.
		if( mResource.Mode.setting.richEffect ) {
			bloom	= backgroundCamera.gameObject.AddComponent<BloomOptimized>();
			bloom.fastBloomShader	= Shader.Find("Hidden/FastBloom");
			bloom.threshold		= 0.75f;
			bloom.intensity		= 1f;
			bloom.blurSize		= 3f;
			bloom.blurIterations= 1;
		}
	}
	
	/// <summary>
	/// The thumbnail appears after a 0.5 s Invoke, so unsetThumb can cancel it by name before it
	/// fires.
	/// </summary>
	public void	setThumb() {
		effect.OnPlayPause();
		Invoke("setThumbInvoke",0.5f);
	}
	
	void setThumbInvoke() {
		thumbImage.gameObject.SetActive(true);
		effect.OnPlayPause();
		effect.Play( thumbImage.cachedGameObject, thumbImage.cachedTransform, Setting.Background.AnimationTime, effect.clone.set(thumbImage.cachedTransform.localPosition,Setting.Background.ThumbPosition,mTransform.EASETYPE.BACK_OUT) );
	}
	
	public void	unsetThumb() {
		// Cancelling first stops a pending setThumbInvoke from re-showing the thumbnail after it
		// moves back to the design's start position with a quad-in ease.
		CancelInvoke("setThumbInvoke");
		effect.OnPlayPause();
		effect.Play( thumbImage.cachedGameObject, thumbImage.cachedTransform, Setting.Background.AnimationTime, effect.clone.set(thumbImage.cachedTransform.localPosition,Setting.Background.Thumb.position,mTransform.EASETYPE.QUAD_IN), EffectController.EffectOption.Disable );
	}
	
	/// <summary>
	/// This is a no-op without the overlay panel or with the Animation setting off. Alpha starts at
	/// 0 so Play's fade begins from invisible. Bloom is created here if rich effects are on but
	/// setFrame did not add it. Its threshold drops to 0.35, below the resting 0.75, while the
	/// overlay is up.
	/// </summary>
	public void	UVSetup() {
		if( uvPanel == null ) {
			return ;
		}
		if( !mResource.Mode.setting.Animation ) {
			return ;
		}
		UVAnime.alpha	= 0f;
		uvPanel.cachedGameObject.SetActive( true );
		if( mResource.Mode.setting.richEffect ) {
			if( bloom== null ) {
				bloom	= backgroundCamera.gameObject.AddComponent<BloomOptimized>();
				bloom.fastBloomShader	= Shader.Find("Hidden/FastBloom");
			}
			bloom.threshold		= 0.35f;
			bloom.threshold		= 0.35f;
			bloom.intensity		= 1f;
			bloom.blurSize		= 3f;
			bloom.blurIterations= 1;
		}
	}
	
	/// <summary>
	/// Reverses UVSetup under the same early-return checks: the overlay is hidden and the bloom
	/// threshold returns to 0.75.
	/// </summary>
	public void	UVDestroy() {
		if( uvPanel == null ) {
			return ;
		}
		if( !mResource.Mode.setting.Animation ) {
			return ;
		}
		UVAnime.alpha	= 0f;
		uvPanel .cachedGameObject.SetActive(	false );
		if( mResource.Mode.setting.richEffect ) {
			if( bloom== null ) {
				bloom	= backgroundCamera.gameObject.AddComponent<BloomOptimized>();
				bloom.fastBloomShader	= Shader.Find("Hidden/FastBloom");
			}
			bloom.threshold		= 0.75f;
			bloom.intensity		= 1f;
			bloom.blurSize		= 3f;
			bloom.blurIterations= 1;
		}
	}

	/// <summary>
	/// UVAnimeStarted makes repeat calls no-ops until Stop clears it. The fade takes the overlay
	/// from 0 to 255 with no easing.
	/// </summary>
	public void Play () {
		if( UVAnimeStarted ) {
			return ;
		}
		if( !mResource.Mode.setting.Animation ) {
			return ;
		}
		UVAnimeStarted				= true;
		fade.Play( UVAnime.cachedGameObject, UVAnime.cachedTransform, 500, fade.clone.set(UVAnime,0,255,mTransform.EASETYPE.NONE) );
	}
	
	/// <summary>
	/// Runs only while the overlay texture's own GameObject is active. The y offset grows by
	/// UVMoveY every frame, so the speed follows the frame rate. For example, 60 frames per second
	/// with UVMoveY 0.01 moves 0.6 of the height per second.
	/// </summary>
	void Update() {
		if( UVAnime == null || !UVAnime.cachedGameObject.activeSelf ) {
			return ;
		}
		mTaskManager.avoidDupFlag++;
		UVAnime.uvRect							= new Rect( UVAnime.uvRect.x, UVAnime.uvRect.y + Setting.Background.UVMoveY, UVAnime.uvRect.width, UVAnime.uvRect.height );
	}
	
	/// <summary>
	/// Acts only after Play started the overlay. The fade from 255 to 0 is skipped when the panel
	/// alpha is already 0.
	/// </summary>
	public void Stop () {
		if( !mResource.Mode.setting.Animation ) {
			return ;
		}
		if( !UVAnimeStarted ) {
			return ;
		}
		UVAnimeStarted				= false;
		if( uvPanel.alpha > 0f ) {
			fade.Play( UVAnime.cachedGameObject, UVAnime.cachedTransform, 500, fade.clone.set(UVAnime,255,0,mTransform.EASETYPE.NONE) );
		}
	}
	
	/// <summary>
	/// The orthographic size becomes the screen height divided by the given height, e.g. 1920 / 960
	/// = 2.
	/// </summary>
	public	void	resize( float height ) {
		backgroundCamera.orthographicSize	= Screen.height / height;
	}
	
	public void	reset() {
		if( background == null ) {
			return ;
		}
		panel.Refresh();
		cachedTransform.localScale				= mResource.Instance.uiRootTransform.localScale;
	}
	
	public void	resetBlack() {
		if( background == null ) {
			return ;
		}
		background.color	= Setting.Background.BG.color;
	}
	
	/// <summary>
	/// An unknown id leaves the current image as it is. Otherwise the texture cached under the id
	/// is shown and the UI root scale is reapplied.
	/// </summary>
	public void	change( string id ) {
		if( !mResource.Asset.images.ContainsKey(id) ) {
			return;
		}
		background.mainTexture	= mResource.Asset.images[id];
		cachedTransform.localScale	= mResource.Instance.uiRootTransform.localScale;
	}
	
	/// <summary>
	/// Returns early only for a non-None mode listed in backgroundMode combined with Mode.Tower.
	/// Every other call restores the fallback texture from setFrame, resets the colour and
	/// reapplies the scale.
	/// </summary>
	public void	reload( ModeData.Mode mode = ModeData.Mode.None, BackgroundModule.Mode type = BackgroundModule.Mode.None ) {
		if( mode != ModeData.Mode.None && type == BackgroundModule.Mode.Tower && backgroundMode.Contains(mode) ) {
			return ;
		}
		background.mainTexture	= callBackTexture;
		resetBlack();
		cachedTransform.localScale	= mResource.Instance.uiRootTransform.localScale;
	}
	
	public UITexture	@get {
		get	{
			return background;
		}
	}
	
	void OnDestroy() {
		StopAllCoroutines();
	}
}
