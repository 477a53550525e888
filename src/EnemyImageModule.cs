/*
 * Builds and drives the on-screen portrait of one enemy. Initialize creates a GameObject, attaches
 * this component, stores the controller, parent and index, and lays out the panel through
 * setFrame. setContents must run after that to create the image, motion effect and seal icon, and
 * it sets Started. setSeal tints the image from the enemy's seal status. startSeal marks the seal
 * in score data and queues startSealProcess as the game task, which may exchange charges or clear
 * the seal and then plays the seal icon animation.
 */
using UnityEngine;
using System.Collections;

public class EnemyImageModule : mObject
{
	/// <summary>
	/// Declared with new, so it hides the base member; setFrame passes this value into the panel
	/// design clone.
	/// </summary>
	public new string ModuleName = "EnemyImageModule";
	public GameController controller;
	public Transform parent;
	public UIPanel panel;
	public UITexture charaImage;
	public GameObject unityChan;
	public Animator unityChanAnimator;
	public GameMotionEffect motionEffect;
	public GameMotionEffect[] motionEffects;
	public Transform unityChanTransform;
	public UIPanel imagePanel;
	public UITexture[] images;
	public UIPanel black;

    /// <summary>
    /// True only while setSeal finds an active Seal status; the image is tinted with SealColor at
    /// those times.
    /// </summary>
    public bool sealFlag = false;
    public UISprite sealObj;
    public EffectController<Scale> sealEffect;
    /// <summary>
    /// A negative value selects mResource.Game.enemy, while 0 or more indexes
    /// mResource.Game.enemies; it is also shifted by one to index the Position tables.
    /// </summary>
    public int number;


	/// <summary>
	/// Only the frame is built here, so callers must still call setContents before the image, seal
	/// icon or motion effect exist.
	/// </summary>
	public static EnemyImageModule Initialize(int number, Transform transform,GameController controller){
		var e = new GameObject();
		var m = e.AddComponent<EnemyImageModule>();
		m.controller = controller;
		m.parent = transform;
		m.number = number;
		m.setFrame();
		return m;
	}
	public virtual void setFrame(){
		// Portrait and landscape read separate Setting tables for design, position, angle and
		// scale; only landscape adds a Black backing panel.
		if(!mResource.Instance.scene.isLandscape){
			panel = mLayout.setPanel(gameObject,Setting.Game.EnemyImage.Design.clone.set(ModuleName).set(parent));

			// The +1 offset lets number -1 use slot 0: for example, -1 reads Position[0] and 2
			// reads Position[3].
			panel.transform.localPosition = Setting.Game.EnemyImage.Position[number+1];
			panel.transform.localEulerAngles = Setting.Game.EnemyImage.Angle;
			panel.transform.localScale = Setting.Game.EnemyImage.Scale;

		}else{
			panel = mLayout.setPanel(gameObject, Setting.Game.EnemyImageLandscape.Design.clone.set(ModuleName).set(parent));
			// The Black panel is a child of this panel with sortingOrder 5, and it copies the
			// panel's layer onto itself.
			black = mLayout.setPanel("Black", panel.transform, 0, 255);
			black.sortingOrder = 5;
			black.gameObject.layer = panel.gameObject.layer;
			mLayout.setSprite(Setting.Game.EnemyImageLandscape.Black.clone.set(black.transform));
			panel.transform.localPosition = Setting.Game.EnemyImageLandscape.Position[number+1];
			panel.transform.localEulerAngles = Setting.Game.EnemyImageLandscape.Angle;
			panel.transform.localScale = Setting.Game.EnemyImageLandscape.Scale;
		}
	}
	/// <summary>
	/// Reads panel, so setFrame has to run first. Both orientations build the texture from the
	/// portrait LargeImage design and differ only in scale and in the seal icon's target size.
	/// </summary>
	public virtual void setContents(){
		if(!mResource.Instance.scene.isLandscape){
			// With number -1 the largeImage index comes from mResource.Game.enemy; with number 1
			// it comes from enemies[1]. The index then selects an entry in mResource.Asset.images.
			charaImage = mLayout.setTexture(Setting.Game.EnemyImage.Image.LargeImage.clone.set(transform).set(number<0 ?mResource.Asset.images[mResource.Game.enemy.largeImage]:mResource.Asset.images[mResource.Game.enemies[number].largeImage]));
			charaImage.transform.localScale = Setting.Game.EnemyImage.Image.Scale;
			motionEffect = GameMotionEffect.Initialize(charaImage.gameObject,charaImage,charaImage.transform,controller);
			// The seal icon starts hidden, and its effect is prewarmed to grow from zero to one
			// with back-out easing; startSealProcess later shows it and plays it.
			sealObj = mLayout.setSprite(Setting.Game.EnemyImage.Seal.Icon.clone.set(transform).set(false));
			sealEffect= EffectController<Scale>.Prewarm (sealObj.gameObject, "SealEffectEnemy", new Scale (Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));
		}else{
			charaImage = mLayout.setTexture(Setting.Game.EnemyImage.Image.LargeImage.clone.set(transform).set(number<0 ?mResource.Asset.images[mResource.Game.enemy.largeImage]:mResource.Asset.images[mResource.Game.enemies[number].largeImage]));
			charaImage.transform.localScale = Setting.Game.EnemyImageLandscape.Image.Scale;

			motionEffect = GameMotionEffect.Initialize(charaImage.gameObject,charaImage,charaImage.transform,controller);
			sealObj = mLayout.setSprite(Setting.Game.EnemyImageLandscape.Seal.Icon.clone.set(transform).set(false));
			// In landscape the effect grows to ScaleLabel instead of one, and the icon's resting
			// scale is set to ScaleLabel as well.
			sealEffect= EffectController<Scale>.Prewarm (sealObj.gameObject, "SealEffectEnemy", new Scale (Vector3.zero, Setting.Game.EnemyImageLandscape.ScaleLabel, mTransform.EASETYPE.BACK_OUT));
			sealObj.transform.localScale = Setting.Game.EnemyImageLandscape.ScaleLabel;
		}
		panel.sortingOrder = -10;
		Started = true;
	}
	/// <summary>
	/// Each part is checked for null first, so a part that has not been built is skipped.
	/// </summary>
	public virtual void setShow(){
		if(motionEffect != null) motionEffect.setShow();
		if(unityChanAnimator != null){
			unityChanAnimator.SetFloat("Speed", 2.0f);
			unityChanAnimator.SetTrigger("Start");
		}
	}
	public void setDamage(bool flag){
	}
	public void setSpecial(bool flag){
	}
	/// <summary>
	/// n is not read; the result is whatever motionEffect holds, which is null until setContents
	/// has run.
	/// </summary>
	public GameMotionEffect getMotionEffect(int n){
		if(motionEffect != null)
		   return motionEffect;
		return null;
	}

	void OnDestroy(){
	}

    public void setSeal()
    {
        // In Practice, PracticeTutorial and Adjust modes the image is never tinted.
        if (mResource.Game.mode == GameData.GameMode.Practice ||
            mResource.Game.mode == GameData.GameMode.PracticeTutorial||
            mResource.Game.mode == GameData.GameMode.Adjust)
        {
            return;
        }
        // charaImage is null until setContents runs, so calls made before that leave sealFlag
        // unchanged.
        if(charaImage == null)
        {
            return;
        }
        // Reads the Seal slot of mResource.Game.enemy for every number. A null slot counts as not
        // sealed and resets the color to white.
        if (mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal] != null && mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            sealFlag = true;
            charaImage.color = Setting.GameCommon.SealColor;
        }
        else
        {
            sealFlag = false;
            charaImage.color = Color.white;
        }
    }
    /// <summary>
    /// n indexes score.mdata for the move. The seal flag is recorded in that entry before the
    /// coroutine is assigned to gameTask, which replaces any task already held there.
    /// </summary>
    public void startSeal(int n, int k, bool isSpecial)
    {
        if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
        {
            return;
        }
        if (sealObj == null)
        {
            return;
        }
        if (number < 0)
        {
            mResource.Game.enemy.score.mdata[n].data.enemy.seal = true;
        }
        else
        {
            mResource.Game.enemies[number].score.mdata[n].data.enemy.seal = true;
        }

        if (isSpecial)
            mResource.Thread.gameTask = startSealProcess(n, k, isSpecial);
        else
            mResource.Thread.gameTask = startSealProcess(n, k, isSpecial);
    }
	public IEnumerator startSealProcess(int n, int k = -1, bool isSpecial = false)
	{
		// Waits one frame before doing any work.
		yield return null;
        // Applies only to non-special seals. It walks the equipment list for the attribution of
        // entry n, and for each charge that isGet reports as present and whose value answers
        // forSeal, it calls exchange.
        if (isSpecial == false)
        {
            if (number < 0)
            {
                for (int l = 0; l < (number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution].Count; l++)
                {
                    if ((number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution][l].charge.isGet())
                    {
                        if ((number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution][l].charge.get().forSeal())
                            (number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemy.score.mdata[n].attribution][l].charge.exchange();
                    }
                }
            }
            else
            {
                for (int l = 0; l < (number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemies[number].score.mdata[n].attribution].Count; l++)
                {
                    if ((number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemies[number].score.mdata[n].attribution][l].charge.isGet())
                    {
                        if ((number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemies[number].score.mdata[n].attribution][l].charge.get().forSeal())
                            (number < 0 ? mResource.Game.enemy : mResource.Game.enemies[number]).equipmentAttList[(int)mResource.Game.enemies[number].score.mdata[n].attribution][l].charge.exchange();
                    }
                }
            }
        }

        // When the network has not calculated this enemy's ID and move, the decision comes from
        // the freeEffect in fullScore. Otherwise checkSeal decides. Either way a release unsets
        // Seal, records SealFree, and queues the statusFree task.
        if (number < 0)
        {
            if (!mResource.Game.network.isCalc(mResource.Game.enemy.ID, n, false))
            {
                // The lookup chains the move's itemFullNum into fullScore.mdata, then the enemy's
                // networkNum into net.
                if (mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].freeEffect == mParams.StatusEffect.SealFree)
                {
                    // On this path the seal is cleared on enemy, as on the other paths.
                    mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].unset();
                    mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus = mParams.StatusEffect.SealFree;
                    mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusFree;
                }

            }
            else if (GameStatusEffectModule.checkSeal())
            {
                mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].unset();
                mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus = mParams.StatusEffect.SealFree;
                mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.statusFree;
            }

        }
        else
        {
            if (!mResource.Game.network.isCalc(mResource.Game.enemies[number].ID, n, false))
            {
                if (mResource.Game.fullScore.mdata[mResource.Game.enemies[number].score.mdata[n].itemFullNum].net[mResource.Game.enemies[number].networkNum].freeEffect == mParams.StatusEffect.SealFree)
                {
                    mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].unset();
                    mResource.Game.enemies[number].score.mdata[n].data.enemy.freeStatus = mParams.StatusEffect.SealFree;
                    mResource.Thread.gameTask = mResource.Game.enemies[number].score.mdata[n].func.enemy.statusFree;
                }

            }
            else if (GameStatusEffectModule.checkSeal())
            {
                mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].unset();
                mResource.Game.enemies[number].score.mdata[n].data.enemy.freeStatus = mParams.StatusEffect.SealFree;
                mResource.Thread.gameTask = mResource.Game.enemies[number].score.mdata[n].func.enemy.statusFree;
            }
        }
        // If the effect is already playing, this returns before playing the sound or restarting
        // the animation.
        if (sealEffect.isPlaying())
            yield break;

        // The sound is started only when it is not already playing, so it does not restart.
        if (!controller.audio.Seal.isPlaying)
        {
            controller.audio.Seal.Play();
        }
        // The icon was created inactive, so it is activated before Play; the Disable option is
        // passed to Play.
        sealObj.cachedGameObject.SetActive(true);
        sealEffect.Play(Setting.Game.Footer.Seal.AnimationTime, sealEffect.clone, EffectController.EffectOption.Disable);

	}
	
	/// <summary>
	/// Yields one frame and does nothing else.
	/// </summary>
	public IEnumerator TextTest(){
		yield return null;
	}
}
