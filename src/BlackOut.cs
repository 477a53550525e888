/*
 * Dims the screen under a given parent with a tiled sprite on its own panel, which starts inactive
 * at alpha 0. The panel fades in through show and out through hidden. Rebuild replaces the
 * instance held in mResource.Black with a fresh one under the same parent.
 */
using UnityEngine;

public class BlackOut : mObject {

	private UIPanel		panel;
	private	Transform	parent;
	public	bool		isShow;
	private int			count;
	private UISprite	sprite;
	private EffectController<Fade>		fade;
	
	public static BlackOut Initialize( Transform transform ) { 
		GameObject		obj		= new GameObject();
		BlackOut 		back	= obj.AddComponent<BlackOut>();
		back.parent				= transform;
		back.isShow				= false;
		back.setFrame();
		return back;
	}
	
	protected virtual void setFrame() {
		panel		= mLayout.setPanel( gameObject, Setting.BlackOut.Design.clone.set(parent).set(false) );
		if( mUtil.iOS7Check() ) {
			cachedTransform.localPosition			+= Setting.Main.AdjustiOS7Vector();
		}
		if( mResource.Instance.scene.isLandscape ) {
			sprite	= mLayout.setSprite( Setting.BlackOut.BackgroundLand.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled) );
		} else {
			sprite	= mLayout.setSprite( Setting.BlackOut.Background.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled) );
		}
		panel.alpha	= 0f;
		fade	= EffectController<Fade>.Prewarm( gameObject, "BlackOutFade", new Fade(panel,0,255,mTransform.EASETYPE.NONE) ); 
		isShow	= false;
		count	= 0;
		panel.cachedGameObject.SetActive(false);
	}
	
	public void	show() {
		show(false);
	}
	public void	show(bool isWindow) {
		// count rises on every call, even when already shown. Only a call while hidden starts the
		// fade, from the current alpha to 255; for example, 0.4 becomes a start of 102.
		count++;
		if( isShow ) {
			return ;	
		}
		isShow	= true;
		if( isWindow ) {
			sprite.alpha = 0.9f;
		} else {
			sprite.alpha = Setting.BlackOut.Background.color.a;
		}
		panel.cachedGameObject.SetActive(true);
		fade.OnPlayPause();
		fade.Play( 150, fade.clone.set(panel,(int)(panel.alpha*255f),255,mTransform.EASETYPE.NONE) );
	}
	
	/// <summary>
	/// Fades out from the current alpha to 0 on every call, whatever count is after being lowered.
	/// </summary>
	public void	hidden( bool strong=false ) {
		count		= mUtil.low(count-1,0);
		isShow		= false;
		fade.OnPlayPause();
		fade.Play( 150, fade.clone.set(panel,(int)(panel.alpha*255f),0,mTransform.EASETYPE.NONE), EffectController.EffectOption.Disable );
	}
	
	public	static	BlackOut	Rebuild() {
		Transform		trans	= mResource.Black.parent;
		Destroy( mResource.Black.gameObject );
		return Initialize(trans);
	}
}
