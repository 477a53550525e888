/*
 * Shows and updates the status effects of both combatants in a battle, and computes element
 * modifiers for damage. Setup runs in three steps: setFrame allocates arrays and loads particle
 * prefabs, setContents builds the icon slots, paralysis particles and dazzle overlays, and setShow
 * builds the key lists and starts one coroutine per side. Each coroutine pass scans the effect
 * data in key order, packs active effects into icon slots, expires effects whose time has passed,
 * and keeps the paralysis, seal and dazzle visuals in step. When given a record index n, it also
 * applies slip damage once, plays a floating label and gauge animation, and hands off to the next
 * task. The static helpers serve damage code: reflect checks, target swaps, modified damage, and
 * paralysis or seal rolls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fields below are shared state between the setup methods and the two update coroutines. Setup
/// must finish before either coroutine reads the slots, flags or key arrays.
/// </summary>
public class GameStatusEffectModule : mObject
{
	/// <summary>
	/// Used as the name of the panel that setFrame creates under the parent transform.
	/// </summary>
	public string ModuleName = "GameStatusEffectModule" ;

	/// <summary>
	/// The controller supplies the footer, team members, enemy image, score module, GUI gauges and
	/// audio sources that the update passes drive. The parent transform is only used as the panel's
	/// parent.
	/// </summary>
	public GameController	controller;
	public Transform		parent;
	public UIPanel			panel;

	/// <summary>
	/// One slot per on-screen icon, Setting.Game.StatusEffect.Count per side. Active effects are
	/// packed into these slots in key order, so a slot's effect can change from one pass to the
	/// next.
	/// </summary>
	public StatusEffectStructure[] myIcon;
	public StatusEffectStructure[] enemyIcon;

	/// <summary>
	/// The order of these arrays is the scan order of the update passes, so it also decides which
	/// effects win the limited icon slots. setShow fills them with values 0 through 64 in ascending
	/// order.
	/// </summary>
	public mParams.StatusEffect[] meKeys;
	public mParams.StatusEffect[] enemyKeys;
	
	/// <summary>
	/// Indexed by the integer value of a status effect. A flag is true when that effect was seen
	/// active and not expired during the current pass. The cleanup loops use it to hide stale
	/// duplicate slots.
	/// </summary>
	public bool[] meFlags;
	public bool[] enemyFlags;

	/// <summary>
	/// Per-attribute index into a ring of damage labels. Only index 0 is filled and read (atr = 0),
	/// and it is advanced before each use.
	/// </summary>
	public int[] damageAnimationSeq;
	/// <summary>
	/// A jagged array: the first index is the attribute row, and the second is a ring of reusable
	/// label and animation pairs of size DamageAnimation.Count.
	/// </summary>
	public SlipDamageAnimation[][] damageAnimation;
	/// <summary>
	/// The update passes use index 0 for a positive slip total and index 1 for a negative one.
	/// </summary>
	public Color[] damageAnimationColor;

	/// <summary>
	/// Passed as the last scale argument to the HP gauge animations. It is Vector3.one in the
	/// practice and adjust modes and Setting.GameCommon.BigScale otherwise.
	/// </summary>
	public Vector3 bigScale;

	/// <summary>
	/// The paralysis particles and their gauge bars for each side. They are created only outside
	/// the practice and adjust modes, so they stay null there, which is why stop and the sync code
	/// check for null.
	/// </summary>
	public GameObject paraObjEnemy;
	public GameObject paraObjEnemyGage;
	public GameObject paraObj;
	public GameObject paraObjGage;
	public GameObject sealObj;
	public GameObject sealObjEnemy;

	/// <summary>
	/// The player's dazzle overlay is a SpriteRenderer on the 3D scoreboard, with a child sub
	/// overlay. The enemy overlay is a UISprite on the enemy image.
	/// </summary>
	public SpriteRenderer dazzleObjMe;
	public SpriteRenderer dazzleMeSub;
	public UISprite dazzleObjEnemy;

	/// <summary>
	/// These flags guard setDazzle and unsetDazzle, so a fade starts only on a real change between
	/// on and off.
	/// </summary>
	public bool dazzleActiveMe;
	public bool dazzleActiveEnemy;

	/// <summary>
	/// Colour-fade controllers created in setContents. setDazzle and unsetDazzle reuse them with
	/// new start and end colours.
	/// </summary>
	public EffectController<ColorChange> dazzleObjEffectMe;
	public EffectController<ColorChange> dazzleObjEffectMeSub;
	public EffectController<ColorChange> dazzleObjEffectEnemy;

	public float time;

	/// <summary>
	/// Creates a fresh GameObject carrying this component and runs setFrame. setContents and
	/// setShow are not called here; they must follow in that order, because setContents fills
	/// arrays that setFrame allocates and setShow starts coroutines that read those slots.
	/// </summary>
	public static GameStatusEffectModule Initialize( Transform transform, GameController controller )
	{
		GameStatusEffectModule m = new GameObject().AddComponent<GameStatusEffectModule>();
		m.controller = controller;
		m.parent = transform;
		m.setFrame();
		return m;
	}
	/// <summary>
	/// First setup step. It allocates the flag arrays and the icon and damage-label arrays, builds
	/// the panel, and registers the paralysis particle prefabs that setContents later fetches by
	/// name.
	/// </summary>
	public virtual void setFrame()
	{
		// The size of 65 lets any status effect value from 0 to 64 be used directly as an index.
		meFlags = new bool[65];
		enemyFlags = new bool[65];
		for( int i=0; i<=64; ++i )
		{
			meFlags[i] = false;
			enemyFlags[i] = false;
		}

		// The panel depth of 6 sets its draw order relative to other NGUI panels.
		panel = mLayout.setPanel( gameObject, Setting.GameCommon.Controller.clone.set( ModuleName ).set( parent ) );
		panel.depth = 6;

		// Four particle definitions are registered: a bar for each side, the footer effect and the
		// enemy effect. The names here must match the getParticle calls in setContents and the
		// clearParticle calls in OnDestroy, or the fetch or the cleanup misses.
		mResource.Component.loadParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameBar, Setting.Game.StatusEffect.Paralysis.NameBar + "Me")
		);
		mResource.Component.loadParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameBar, Setting.Game.StatusEffect.Paralysis.NameBar + "Enemy")
		);
		mResource.Component.loadParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameFooter, Setting.Game.StatusEffect.Paralysis.NameFooter)
		);
		mResource.Component.loadParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameEnemy, Setting.Game.StatusEffect.Paralysis.NameEnemy)
		);

		// Only the arrays are created here. The slot structs stay default until setContents builds
		// them.
		myIcon = new StatusEffectStructure[Setting.Game.StatusEffect.Count];
		enemyIcon = new StatusEffectStructure[Setting.Game.StatusEffect.Count];

		// Seven attribute rows are allocated, but only row 0 gets labels in the loop below,
		// matching the atr = 0 used by both update passes.
		damageAnimationSeq = new int[7];
		damageAnimation = new SlipDamageAnimation[7][];
		damageAnimationColor = mUtil.setAttributionColor(Setting.Game.StatusEffect.DamageAnimation.Anime.color.a,true);

		// This loop runs for j = 0 only. It builds DamageAnimation.Count labels, each paired with
		// a CureAnimation controller.
		for( int j = 0; j <= 0; ++j )
		{
			damageAnimationSeq[j] = 0;
			damageAnimation[j] = new SlipDamageAnimation[Setting.Game.StatusEffect.DamageAnimation.Count];
			for( int i = 0; i < Setting.Game.StatusEffect.DamageAnimation.Count; ++i )
			{
				UILabel label = mLayout.setLabel( Setting.Game.StatusEffect.DamageAnimation.Anime.clone.set(transform).set( mDesign.Dimention.Two ) );
				// The Manual option means the animation does not advance on its own. The playback
				// loops in the update passes step it with c() each frame until chk() reports it
				// finished.
				EffectController<CureAnimation> anime = EffectController<CureAnimation>.Prewarm( label.gameObject,"SkillDamageAnimation_" + i,new CureAnimation( label,Setting.Game.StatusEffect.DamageAnimation.AnimationMove,Setting.Game.StatusEffect.DamageAnimation.JumpOffeset,mTransform.EASETYPE.QUAD_OUT),EffectController.EffectOption.Manual,EffectController.EffectOption.NeverSleep );
				// The label starts with colour index 0 and is switched to index 0 or 1 each time
				// it is played. Its light is disabled until playback.
				label.color = damageAnimationColor[j];
				mUtil.disableLight( label );
				damageAnimation[j][i] = new SlipDamageAnimation( label,anime );
			}
		}

		// In the practice, practice-tutorial and adjust modes the gauges animate at unit scale.
		if( mResource.Game.mode == GameData.GameMode.Practice
		||  mResource.Game.mode == GameData.GameMode.PracticeTutorial
		||	mResource.Game.mode == GameData.GameMode.Adjust )
		{
			bigScale = Vector3.one;
		}
		else
		{
			bigScale = Setting.GameCommon.BigScale;
		}
	}
	/// <summary>
	/// Second setup step; it needs setFrame to have allocated myIcon and enemyIcon. It builds the
	/// icon slots for both sides, then, outside the practice and adjust modes, the paralysis
	/// particles and the dazzle overlays with their fade controllers.
	/// </summary>
	public virtual void setContents()
	{
		for( int i=0; i<Setting.Game.StatusEffect.Count; ++i )
		{
			GameObject obj = null;

			// Each slot sits at a base position plus i times a grid step, with separate values for
			// portrait and landscape. For example, slot 2 is placed at MyPosition + 2 * MyGrid.
			if( !mResource.Instance.scene.isLandscape )
			{
				obj = mLayout.setObject( Setting.Game.StatusEffect.Design.clone.set( Setting.Game.StatusEffect.MyPosition + ( Setting.Game.StatusEffect.MyGrid * i ) ).set( transform ) );
			}
			else
			{
				obj = mLayout.setObject( Setting.Game.StatusEffect.Design.clone.set( Setting.Game.StatusEffect.MyPositionLandscape + ( Setting.Game.StatusEffect.MyGridLandscape * i ) ).set( transform ) );
			}

			UISprite sprite = mLayout.setSprite( Setting.Game.StatusEffect.Icon.clone.set( obj.transform ) );
			// The OnOff effect blinks the icon. The update passes start it when an effect nears
			// its end and pause it otherwise.
			EffectController<OnOff> effect = EffectController<OnOff>.Prewarm( sprite.gameObject, "MyStatusEffect" + i, new OnOff( sprite, Setting.Game.StatusEffect.Duration ), EffectController.EffectOption.NeverSleep );
			UILabel label = mLayout.setLabel( Setting.Game.StatusEffect.Label.clone.set( obj.transform ) );
			// The count label is squeezed to 75% width and left with heavy rendering off;
			// textChange turns it on when there is a count to show.
			label.transform.localScale = new Vector3( 0.75f, 1.0f, 1.0f );
			mUtil.disableHeavy( label );
			myIcon[i] = new StatusEffectStructure( obj, sprite, label, effect );
		}
		for( int i=0; i<Setting.Game.StatusEffect.Count; ++i )
		{
			GameObject obj = null;

			if( !mResource.Instance.scene.isLandscape )
			{
				obj = mLayout.setObject( Setting.Game.StatusEffect.Design.clone.set( Setting.Game.StatusEffect.EnemyPosition + ( Setting.Game.StatusEffect.EnemyGrid * i ) ).set( transform ) );
			}
			else
			{
				obj = mLayout.setObject( Setting.Game.StatusEffect.Design.clone.set( Setting.Game.StatusEffect.EnemyPositionLandscape + ( Setting.Game.StatusEffect.EnemyGridLandscape * i ) ).set( transform ) );
			}

			UISprite sprite = mLayout.setSprite( Setting.Game.StatusEffect.Icon.clone.set( obj.transform ) );
			EffectController<OnOff> effect = EffectController<OnOff>.Prewarm( sprite.gameObject, "EnemyStatusEffect" + i, new OnOff( sprite, Setting.Game.StatusEffect.Duration ), EffectController.EffectOption.NeverSleep );
			UILabel label = mLayout.setLabel( Setting.Game.StatusEffect.Label.clone.set( obj.transform ) );
			label.transform.localScale = new Vector3( 0.75f, 1.0f, 1.0f );
			mUtil.disableHeavy( label );
			enemyIcon[i] = new StatusEffectStructure( obj, sprite, label, effect );
		}

		// Paralysis and dazzle objects exist only in these modes. Other methods reach them only
		// through paths that these modes enable.
		if (mResource.Game.mode != GameData.GameMode.Practice
		&&  mResource.Game.mode != GameData.GameMode.PracticeTutorial
		&&  mResource.Game.mode != GameData.GameMode.Adjust)
		{
			if (!mResource.Instance.scene.isLandscape)
			{
				// Each particle is created inactive with the final set(false). The enemy particle
				// is parented to the enemy character image and the others to this module.
				this.paraObj = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameFooter), Setting.Game.StatusEffect.Paralysis.Design.clone.set(Setting.Game.StatusEffect.Paralysis.MePos).set(transform).set(false));
				this.paraObjGage = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameBar + "Me"), Setting.Game.StatusEffect.Paralysis.Design.clone.set(transform).set(Setting.Game.StatusEffect.Paralysis.BarMePos).set(false));
				this.paraObjEnemy = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameEnemy), Setting.Game.StatusEffect.Paralysis.Design.clone.set((Transform)this.controller.enemyImage.charaImage.transform).set(Setting.Game.StatusEffect.Paralysis.EnemyPos).set(false));
				this.paraObjEnemyGage = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameBar + "Enemy"), Setting.Game.StatusEffect.Paralysis.Design.clone.set(transform).set(false).set(Setting.Game.StatusEffect.Paralysis.BarEnemyPos));
			}
			else
			{
				this.paraObj = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameFooter, Setting.Game.StatusEffect.Paralysis.LandscapeScaleEnemy), Setting.Game.StatusEffect.Paralysis.Design.clone.set(Setting.Game.StatusEffect.Paralysis.MePosLandscape).set(transform).set(false));
				this.paraObjGage = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameBar + "Me"), Setting.Game.StatusEffect.Paralysis.Design.clone.set(transform).set(Setting.Game.StatusEffect.Paralysis.BarMePosLandscape).set(false));
				this.paraObjEnemy = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameEnemy, Setting.Game.StatusEffect.Paralysis.LandscapeScaleEnemy), Setting.Game.StatusEffect.Paralysis.Design.clone.set((Transform)this.controller.enemyImage.charaImage.transform).set(Setting.Game.StatusEffect.Paralysis.EnemyPos).set(false));
                // In landscape, the enemy paralysis particle gets an explicit local scale after
                // creation, replacing the one set up by the layout call.
                this.paraObjEnemy.transform.localScale = Setting.Game.StatusEffect.Paralysis.LandscapeSizeEnemy;
				this.paraObjEnemyGage = mLayout.setObject(mResource.Component.getParticle(Setting.Game.StatusEffect.Paralysis.NameBar + "Enemy"), Setting.Game.StatusEffect.Paralysis.Design.clone.set(transform).set(false).set(Setting.Game.StatusEffect.Paralysis.BarEnemyPosLandscape));
			}

			if( mResource.Instance.scene.isLandscape )
			{
				// The player overlay goes onto the scoreboard in the 3D layer, and the sub overlay
				// is its child. Both share one atlas sprite.
				dazzleObjMe = mLayout.set2D( Setting.Game.StatusEffect.DazzleMeLandscape.clone.set( controller.threeD.scoreBoard.transform ).set( mDesign.Layer.ThreeD ).set( false ) );
				dazzleMeSub = mLayout.set2D( Setting.Game.StatusEffect.DazzleMeSubLandscape.clone.set( dazzleObjMe.transform ) );
				dazzleObjEnemy = mLayout.setSpriteAttribute( mLayout.SpriteType.None, mLayout.setSprite( Setting.Game.StatusEffect.DazzleEnemyLandscape.clone.set( controller.enemyImage.transform ).set( false ) ) );
				dazzleMeSub.sprite = dazzleObjMe.sprite = mAtlas.Get( Setting.Game.StatusEffect.DazzleMe.resource, Setting.Game.StatusEffect.DazzleMe.name );
				// Both player overlays get sorting order 32000 so the SpriteRenderers draw above
				// most other sprites sharing their sorting layer.
				int order = 32000;
				dazzleMeSub.sortingOrder = order;
				dazzleObjMe.sortingOrder = order;
			}
			else
			{
				dazzleObjMe = mLayout.set2D( Setting.Game.StatusEffect.DazzleMe.clone.set( controller.threeD.scoreBoard.transform ).set( mDesign.Layer.ThreeD ).set( false ) );
				dazzleMeSub = mLayout.set2D( Setting.Game.StatusEffect.DazzleMeSub.clone.set( dazzleObjMe.transform ) );
				dazzleMeSub.sprite = dazzleObjMe.sprite = mAtlas.Get( Setting.Game.StatusEffect.DazzleMe.resource, Setting.Game.StatusEffect.DazzleMe.name );
				// In portrait, the enemy overlay is tiled over the character image. In landscape,
				// it is a plain sprite on the whole enemy image.
				dazzleObjEnemy = mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile, mLayout.setSprite( Setting.Game.StatusEffect.DazzleEnemy.clone.set( controller.enemyImage.charaImage.transform ).set( false ) ) );
				int order = 32000;
				dazzleMeSub.sortingOrder = order;
				dazzleObjMe.sortingOrder = order;
			}
			// All overlays start off and at DazzleStartColor, which is where unsetDazzle also
			// fades them back to.
			dazzleActiveMe = false;
			dazzleActiveEnemy = false;
			dazzleObjMe.color = Setting.Game.StatusEffect.DazzleStartColor;
			dazzleObjEnemy.color = Setting.Game.StatusEffect.DazzleStartColor;
			if( dazzleMeSub != null )
			{
				dazzleMeSub.color = Setting.Game.StatusEffect.DazzleStartColor;
			}
			// Each controller is prewarmed with a fade from the start colour to that overlay's own
			// target colour. setDazzle replaces the colours when it plays.
			dazzleObjEffectMe = EffectController<ColorChange>.Prewarm( dazzleObjMe.gameObject, "DazzleObjMe", new ColorChange( dazzleObjMe, Setting.Game.StatusEffect.DazzleStartColor, Setting.Game.StatusEffect.DazzleMe.color, mTransform.EASETYPE.NONE ) );
			if( dazzleMeSub != null )
			{
				dazzleObjEffectMeSub = EffectController<ColorChange>.Prewarm( dazzleMeSub.gameObject, "DazzleObjMeSub", new ColorChange( dazzleMeSub, Setting.Game.StatusEffect.DazzleStartColor, Setting.Game.StatusEffect.DazzleMeSub.color, mTransform.EASETYPE.NONE ) );
			}
			dazzleObjEffectEnemy = EffectController<ColorChange>.Prewarm( dazzleObjEnemy.cachedGameObject, "DazzleObjEnemy", new ColorChange( dazzleObjEnemy, Setting.Game.StatusEffect.DazzleStartColor, Setting.Game.StatusEffect.DazzleEnemy.color, mTransform.EASETYPE.NONE ) );
		}
	}
	/// <summary>
	/// Third setup step. It marks the module as started, builds the key scan lists, and starts the
	/// per-side update coroutines. Outside the practice and adjust modes, both sides are scanned;
	/// otherwise only meKeys is built.
	/// </summary>
	public virtual void setShow()
	{
		Started = true;
		// The keys are built in ascending order 0 to 64, so icons fill in effect-value order.
		meKeys = new mParams.StatusEffect[65];
		for( int i=0; i<=64; ++i )
		{
			meKeys[i] = (mParams.StatusEffect)i;
		}
		foreach( mParams.StatusEffect key in meKeys )
		{
			meFlags[(int)key] = false;
		}
		// enemyKeys is built only outside the practice and adjust modes, so updateProcessEnemy
		// depends on setShow having run in one of those other modes.
		if (mResource.Game.mode != GameData.GameMode.Practice &&
			mResource.Game.mode != GameData.GameMode.PracticeTutorial &&
			mResource.Game.mode != GameData.GameMode.Adjust)
		{
			enemyKeys = new mParams.StatusEffect[65];
			for (int i = 0; i <= 64; ++i)
			{
				enemyKeys[i] = (mParams.StatusEffect)i;
			}
			foreach (mParams.StatusEffect key in enemyKeys)
			{
				enemyFlags[(int)key] = false;
			}
		}
		if( mResource.Game.mode != GameData.GameMode.Practice
		&&  mResource.Game.mode != GameData.GameMode.PracticeTutorial
		&&  mResource.Game.mode != GameData.GameMode.Adjust )
		{
			// n = -1 means the passes only refresh icons and visuals: no slip damage is applied
			// and no follow-up task is handed over.
			mResource.Thread.gameTask = updateProcessMe( -1, -1 );
			mResource.Thread.gameTask = updateProcessEnemy( -1, -1 );
		}
	}
	/// <summary>
	/// One update pass for the player's side. n is the score record index, or -1 for a display-only
	/// pass; k is not read here. It refreshes the icon slots and effect visuals and, for n &gt;= 0,
	/// applies slip damage once per record before passing control to that record's setPlayRecord.
	/// </summary>
	public virtual IEnumerator updateProcessMe( int n, int k = -1 )
	{
		// The first frame is always skipped, so the retired and Started checks see the state one
		// frame after the call.
		yield return null;

		// After stop() clears Started, any pass that reaches this check ends without touching the
		// visuals.
		if( controller.retiredStop || !Started )
		{
			yield break;
		}
		// If the measured frame rate is below WaitFrameRate, one more frame is yielded before the
		// work starts.
		if( mResource.Instance.WaitFrameRate > mUtil.getFPS() )
		{
			yield return null;
		}
		// The practice and adjust modes show no effect icons. The pass only forwards to
		// setPlayRecord when a record index was given.
		if( mResource.Game.mode == GameData.GameMode.Practice
		||  mResource.Game.mode == GameData.GameMode.PracticeTutorial
		||	mResource.Game.mode == GameData.GameMode.Adjust )
		{
			if( n >= 0 )
			{
				mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.setPlayRecord;
			}
			yield break;
		}
		// mySeq is the next free icon slot. It grows by one for each active, non-expired effect,
		// so slots fill in key order with no gaps.
		int mySeq = 0;
		for( int i=0; i<meKeys.Length; ++i )
		{
			// Every key's flag is cleared first and set again only if the effect is still live, so
			// flags from the previous pass never carry over.
			meFlags[(int)meKeys[i]] = false;

			// Once every slot is taken, later keys are skipped. Their flags stay false, so they
			// are never shown until earlier effects expire.
			if( mySeq>=myIcon.Length )
			{
				continue;
			}

			// A null entry means the effect was never set on this side; only entries with isActive
			// set are considered.
			if( mResource.Game.me.statusEffect[(int)meKeys[i]] != null && mResource.Game.me.statusEffect[(int)meKeys[i]].isActive )
			{
				meFlags[(int)meKeys[i]] = true;
				// An effect whose end time is before the current tick is expired here. It is
				// unset, the slot at mySeq is hidden, and the slot is not consumed, so the next
				// active key reuses it in the same pass.
				if( mResource.Game.me.statusEffect[(int)meKeys[i]].time < mResource.Time.tick )
				{
					mResource.Game.me.statusEffect[(int)meKeys[i]].unset();
					myIcon[mySeq].effect.OnPlayPause();
					myIcon[mySeq].obj.SetActive(false);
					meFlags[(int)meKeys[i]] = false;
					// On expiry, effects with side visuals tear them down directly: paralysis
					// hides its particles, seal calls setSeal on the footer and team, and dazzle
					// or darkness fades the overlay out.
					if (meKeys[i] == mParams.StatusEffect.Paralysis)
					{
                        paraObj.SetActive(false);
                        paraObjGage.SetActive(false);
                    }
					if( meKeys[i] == mParams.StatusEffect.Seal )
					{
						controller.footer.setSeal();
						if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
						{
							for (int j = 0; j < mResource.Game.mes.Length; ++j)
							{
								controller.myTeam[j].setSeal();
							}
						}
					}
					if( meKeys[i] == mParams.StatusEffect.Dazzle )
					{
						unsetDazzle( mParams.Target.Me,mParams.StatusEffect.Dazzle);
					}
					if( meKeys[i] == mParams.StatusEffect.Darkness )
					{
						unsetDazzle( mParams.Target.Me,mParams.StatusEffect.Darkness );
					}

				}
				else
				{
					// Within StartTick of its end time, the effect's icon blinks. The blink starts
					// only if it is not already playing, so repeated passes do not restart it.
					if( mResource.Game.me.statusEffect[(int)meKeys[i]].time - Setting.Game.StatusEffect.StartTick < mResource.Time.tick )
					{
						if( !myIcon[mySeq].effect.isPlaying() )
						{
							myIcon[mySeq].effect.Play( 0, myIcon[mySeq].effect.clone, EffectController.TimeResource.Time );
						}
					}
					else
					{
						// An inactive slot is being claimed by this key. It is given the key,
						// sprite, colour and count, its blink is reset, it is shown, and the
						// effect's side visuals are started.
						if( !myIcon[mySeq].obj.activeSelf )
						{
							myIcon[mySeq].key = meKeys[i];
							myIcon[mySeq].icon.spriteName = mParams.StatusEffectImage[(int)meKeys[i]];
							myIcon[mySeq].icon.color = mParams.StatusEffectColor[(int)meKeys[i]];
							myIcon[mySeq].Count = mResource.Game.me.statusEffect[(int)meKeys[i]].count;
							// Effects listed in CountStatusEffect show a plain count; the others
							// show a signed value with up or down colouring (see textChange).
							myIcon[mySeq].textChange( mResource.Game.me.statusEffect[(int)meKeys[i]].count,!mParams.CountStatusEffect.Contains(meKeys[i]) );
							myIcon[mySeq].effect.OnPlayPause();
							myIcon[mySeq].obj.SetActive(true);
							if (meKeys[i] == mParams.StatusEffect.Paralysis)
							{
                                paraObj.SetActive(true);
                                paraObjGage.SetActive(true);
                            }
							if (meKeys[i] == mParams.StatusEffect.Seal)
							{
								controller.footer.setSeal();
								if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
								{
									for (int j = 0; j < mResource.Game.mes.Length; ++j)
									{
										controller.myTeam[j].setSeal();
									}
								}
							}
							if( meKeys[i] == mParams.StatusEffect.Dazzle )
							{
								setDazzle( mParams.Target.Me,mParams.StatusEffect.Dazzle );
							}
							if( meKeys[i] == mParams.StatusEffect.Darkness )
							{
								setDazzle( mParams.Target.Me,mParams.StatusEffect.Darkness );
							}
						}
						else
						{
							// The same effect with a changed count only refreshes the text and
							// image.
							if( mResource.Game.me.statusEffect[(int)meKeys[i]].count != myIcon[mySeq].Count )
							{
								myIcon[mySeq].effect.OnPlayPause();
								myIcon[mySeq].icon.spriteName = mParams.StatusEffectImage[(int)meKeys[i]];
								myIcon[mySeq].icon.color = mParams.StatusEffectColor[(int)meKeys[i]];
								myIcon[mySeq].Count = mResource.Game.me.statusEffect[(int)meKeys[i]].count;
								myIcon[mySeq].textChange( mResource.Game.me.statusEffect[(int)meKeys[i]].count,!mParams.CountStatusEffect.Contains(meKeys[i]) );
							}
							else
							{
								// The slot is already showing but for a different key. This
								// happens when an earlier effect expired and every later icon
								// moved down one slot; the slot is relabelled and that effect's
								// side visuals are started again.
								if( meKeys[i] != myIcon[mySeq].key )
								{
									myIcon[mySeq].key = meKeys[i];
									myIcon[mySeq].effect.OnPlayPause();
									myIcon[mySeq].icon.spriteName = mParams.StatusEffectImage[(int)meKeys[i]];
									myIcon[mySeq].icon.color = mParams.StatusEffectColor[(int)meKeys[i]];
									if (meKeys[i] == mParams.StatusEffect.Paralysis)
                                    {
                                        paraObj.SetActive(true);
                                        paraObjGage.SetActive(true);
                                    }
									if( meKeys[i] == mParams.StatusEffect.Seal )
									{
										controller.footer.setSeal();
										if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
										{
											for (int j = 0; j < mResource.Game.mes.Length; ++j)
											{
												controller.myTeam[j].setSeal();
											}
										}
									}
									if( meKeys[i] == mParams.StatusEffect.Dazzle )
									{
										setDazzle( mParams.Target.Me,mParams.StatusEffect.Dazzle);
									}
									if( meKeys[i] == mParams.StatusEffect.Darkness )
									{
										setDazzle( mParams.Target.Me,mParams.StatusEffect.Darkness );
									}
								}
								else
								{
									// Steady state, not near expiry: any blink left running is
									// paused. Once paused, the icon's alpha is forced back to 1 so
									// it does not stay faded mid-blink.
									if( mResource.Game.me.statusEffect[(int)meKeys[i]].time - Setting.Game.StatusEffect.StartTick >= mResource.Time.tick )
									{
										if( myIcon[mySeq].effect.isPlaying() )
										{
											myIcon[mySeq].effect.Pause();
										}
										else
										{
											if( myIcon[mySeq].icon.alpha < 1.0f )
											{
												myIcon[mySeq].icon.alpha= 1.0f;
											}
										}
									}
								}
							}
						}
					}
					// The slot index only advances for effects that stay active, which keeps the
					// slots packed.
					mySeq++;
				}
			}
		}
		// Cleanup after the scan. Slots whose stored key is no longer active are hidden. Slots at
		// or beyond mySeq that still hold a live key are hidden too, because that key is now shown
		// in an earlier slot.
		for( int i=0; i<myIcon.Length; ++i )
		{
			if( mResource.Game.me.statusEffect[(int)myIcon[i].key] == null || !mResource.Game.me.statusEffect[(int)myIcon[i].key].isActive )
			{
				if( myIcon[i].obj.activeSelf )
				{
					myIcon[i].obj.SetActive(false);
				}
			}
			// Example: keys 3 and 10 fill slots 0 and 1. Key 3 expires, so slot 0 is hidden and
			// then reclaimed by key 10, leaving mySeq = 1. Slot 1 still shows key 10 with its flag
			// set, so this branch hides it.
			if( i>=mySeq )
			{
				if( mResource.Game.me.statusEffect[(int)myIcon[i].key] != null && mResource.Game.me.statusEffect[(int)myIcon[i].key].isActive )
				{
					if( meFlags[(int)myIcon[i].key] )
					{
						if( myIcon[i].obj.activeSelf )
						{
							myIcon[i].obj.SetActive(false);
						}
					}
				}
			}
		}

		// If neither Dazzle nor Darkness is active but the overlay is still on, it is faded out.
		// Passing Dazzle means the fade ends at DazzleStartColor.
		if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive )
		{
			if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Darkness].isActive )
			{
				if( dazzleActiveMe )
				{
					unsetDazzle( mParams.Target.Me, mParams.StatusEffect.Dazzle );
				}
			}
		}
		// The paralysis particles follow the effect's isActive each pass, but only when the entry
		// exists. A null entry leaves them as they are.
		if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Paralysis] != null && !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Paralysis].isActive )
		{
			if( paraObj != null && paraObj.activeSelf ) { paraObj.SetActive( false ); }
			if( paraObjGage != null && paraObjGage.activeSelf ) { paraObjGage.SetActive( false ); }
		}
		else if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Paralysis] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Paralysis].isActive )
		{
			if( paraObj != null && !paraObj.activeSelf ) { paraObj.SetActive( true ); }
			if( paraObjGage != null && !paraObjGage.activeSelf ) { paraObjGage.SetActive( true ); }
		}
		// setSeal is called both when a seal starts and when it ends. Here it is called only on
		// objects whose sealFlag is still set after the seal is gone.
		if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive )
		{
			if( controller.footer.sealFlag )
			{
				controller.footer.setSeal();
			}
			if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				for (int i = 0; i < mResource.Game.mes.Length; ++i)
				{
					if (controller.myTeam[i].sealFlag)
					{
						controller.myTeam[i].setSeal();
					}
				}
			}
		}

		// Slip damage accumulates here. Each amount from calcSlipDamage is subtracted, so the sign
		// of scorePoint is the negation of the summed amounts.
		float scorePoint = 0;
		// isDoneSlipDamage on the record ensures a record applies slip damage at most once, even
		// if this pass runs again for the same n.
		if( n >= 0 && !mResource.Game.me.score.mdata[n].data.me.isDoneSlipDamage )
		{
			// For Poison, BadPoison and Bless alike, the status-effect entry takes precedence. The
			// ability entry is used only when the status one is absent or inactive, and the
			// effect's value is passed as a fraction, for example 25 becoming 0.25.
			if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Poison] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Poison].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Poison, mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Poison].value / 100.0f );
			}
			else
			{
				if( mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Poison] != null && mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Poison].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Poison, mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Poison].value / 100.0f );	
				}
			}
			if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.BadPoison] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.BadPoison].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.BadPoison, mResource.Game.me.statusEffect[(int)mParams.StatusEffect.BadPoison].value / 100.0f );
			}
			else
			{
				if( mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.BadPoison] != null && mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.BadPoison].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.BadPoison, mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.BadPoison].value / 100.0f );	
				}
			}
			if( mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Bless] != null && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Bless].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Bless, mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Bless].value / 100.0f );
			}
			else
			{
				if( mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Bless] != null && mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Bless].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Bless, mResource.Game.me.abilityEffect[(int)mParams.StatusEffect.Bless].value / 100.0f );	
				}
			}
			// The record is marked done even when no slip effect was active.
			mResource.Game.me.score.mdata[n].data.me.isDoneSlipDamage = true;
		}
		// When no slip effect applied, the label, gauge and life update are all skipped.
		if( scorePoint != 0.0f )
		{
			// Life changes only when this client computes the step (offline, or isCalc for this
			// side and record) and no automatic mode is running. Otherwise the amount is recorded
			// in the damage statistics only.
			if( ( !mResource.Game.network.isNetwork || mResource.Game.network.isCalc( mResource.Game.me.ID,n ) )
			&&  mResource.Game.isAutomatic == GameData.AutomaticMode.None )
			{
				// A negative total is passed as Cure and a positive one as Atk, with the absolute
				// value. For example, if calcSlipDamage returns 120 for Poison alone, scorePoint
				// is -120 and setLife receives Cure with 120.
				if( scorePoint < 0.0f )
				{
					controller.score.setLife( GameScoreModule.Type.Cure, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Me,mParams.Target.NONE,false );
				}
				else
				{
					controller.score.setLife( GameScoreModule.Type.Atk, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Me,mParams.Target.NONE,false );
				}
			}
			else
			{
				if( scorePoint < 0.0f )
				{
					controller.score.setDamageStats( GameScoreModule.Type.Cure, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Me,mParams.Target.NONE );
				}
				else
				{
					controller.score.setDamageStats( GameScoreModule.Type.Atk, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Me,mParams.Target.NONE );
				}
			}
			// The label ring advances before use and wraps after Count - 1. With Count = 5 it goes
			// 1, 2, 3, 4, 0, 1, and so on, so the most recent labels are reused last.
			int atr = 0;
			if( damageAnimationSeq[atr] >= Setting.Game.StatusEffect.DamageAnimation.Count - 1 )
			{
				damageAnimationSeq[atr] = 0;
			}
			else
			{
				damageAnimationSeq[atr]++;
			}
			int seq = damageAnimationSeq[atr];
			// Resetting the animation and yielding a frame before recolouring and moving the label
			// keeps the reused label from showing the old state for a frame.
			damageAnimation[atr][seq].anime.OnPlayPause();

			yield return null;

			// A negative total uses colour index 1 and a positive one index 0, matching the Cure
			// and Atk split above.
			damageAnimation[atr][seq].label.color = ( scorePoint < 0.0f ) ? damageAnimationColor[1] : damageAnimationColor[0];
			if( !mResource.Instance.scene.isLandscape )
			{
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.StatusEffect.DamageAnimation.Position;
			}
			else
			{
				// In landscape, the pivot is set to bottom-left for the player's label before
				// placing it. The enemy pass uses bottom-right.
				damageAnimation[atr][seq].label.pivot = UIWidget.Pivot.BottomLeft;
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.StatusEffect.DamageAnimation.PositionLandscape;
			}
			
			yield return null;
			// The label's light is switched on only for the length of the animation and off again
			// after the loop below.
			mUtil.enableLight( damageAnimation[atr][seq].label );
			// The animation gets the absolute amount, the cure or damage font picked by the sign,
			// and the label's current position as its start.
			damageAnimation[atr][seq].anime.Play( 
				Setting.Game.StatusEffect.DamageAnimation.AnimationTime, 
				damageAnimation[atr][seq].anime.clone.set( Mathf.Abs( scorePoint ), scorePoint < 0.0f ? Setting.Game.StatusEffect.DamageAnimation.CureFont : Setting.Game.StatusEffect.DamageAnimation.DamageFont, damageAnimation[atr][seq].label.cachedTransform.localPosition )
			);
			if( mResource.Game.mode == GameData.GameMode.Practice
			||  mResource.Game.mode == GameData.GameMode.PracticeTutorial
			||	mResource.Game.mode == GameData.GameMode.Adjust )
			{
				controller.effect.MyHPGage.Play(
					controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform,
					Setting.Game.StatusEffect.DamageAnimation.AnimationTime,
					controller.effect.MyHPGage.clone.set( controller.myGUI.point, controller.myGUI.pointLabel, mResource.Game.battle.playPoint, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale)
				);
			}
			else
			{
				// The gauge animates from the stored gageSize to the current life over the same
				// time as the label.
				controller.effect.MyHPGage.Play(
                    controller.myGUI.gage.cachedGameObject, controller.myGUI.gage.cachedTransform,
                    Setting.Game.StatusEffect.DamageAnimation.AnimationTime,
                    controller.effect.MyHPGage.clone.set(controller.myGUI.point, controller.myGUI.gageSize, mResource.Game.me.life, controller.myGUI.getGageSize(), mResource.Game.me.getLifeBar(), Vector3.one, bigScale)
                );
            }
			// The current life and play point are stored as the starting values for the next gauge
			// animation.
			controller.myGUI.gageSize = mResource.Game.me.life;
			controller.myGUI.pointLabel = mResource.Game.battle.playPoint;

			// Both animations are stepped together each frame until the label animation reports
			// done, so the gauge stops with it.
			while( damageAnimation[atr][seq].anime.chk() )
			{
				damageAnimation[atr][seq].anime.c();
				controller.effect.MyHPGage.c();
				yield return null;
			}
			// After the animation, the gauge colour is refreshed and the label's light is turned
			// off one frame later.
			controller.myGUI.changeColor();
			yield return null;
			mUtil.disableLight( damageAnimation[atr][seq].label );
			yield return null;
		}

		// For a real record, the pass hands the record's setPlayRecord to mResource.Thread.calc as
		// the next step.
		if( n >= 0 )
		{
			mResource.Thread.calc = mResource.Game.me.score.mdata[n].func.me.setPlayRecord;
			yield return -1;
		}
	}

	/// <summary>
	/// The enemy-side counterpart of updateProcessMe, working with enemyIcon, enemyKeys, enemyFlags
	/// and the enemy overlays. It has no practice-mode exit, so it relies on setShow having built
	/// enemyKeys. It also plays the paralysis and poison sounds when those effects appear, and for
	/// n &gt;= 0 it hands off to the record's changeWinner.
	/// </summary>
	public virtual IEnumerator updateProcessEnemy( int n, int k = -1 )
	{
		yield return null;

		if( controller.retiredStop || !Started )
		{
			yield break;
		}
		if( mResource.Instance.WaitFrameRate > mUtil.getFPS() )
		{
			yield return null;
		}
		// Slots are packed the same way as mySeq: one slot per active, non-expired key, in key
		// order.
		int enemySeq = 0;
		for( int i=0; i<enemyKeys.Length; ++i )
		{
			enemyFlags[(int)enemyKeys[i]] = false;

			if( enemySeq>=enemyIcon.Length )
			{
				continue;
			}

			// Same expiry, blink, claim, relabel and steady-state branches as the player pass,
			// applied to the enemy's effect data.
			if( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]] != null && mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].isActive )
			{
				enemyFlags[(int)enemyKeys[i]] = true;

				if( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].time < mResource.Time.tick )
				{
					mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].unset();
					enemyIcon[enemySeq].effect.OnPlayPause();
					enemyIcon[enemySeq].obj.SetActive(false);
					enemyFlags[(int)enemyKeys[i]] = false;
					if( enemyKeys[i] == mParams.StatusEffect.Paralysis )
					{
                        paraObjEnemy.SetActive(false);
                        paraObjEnemyGage.SetActive(false);
                    }
					if( enemyKeys[i] == mParams.StatusEffect.Seal )
					{
						controller.enemyImage.setSeal();
						if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
						{
							for (int j = 0; j < mResource.Game.enemies.Length; ++j)
							{
								controller.enemyTeam[j].setSeal();
							}
						}
					}
					if( enemyKeys[i] == mParams.StatusEffect.Dazzle )
					{
						unsetDazzle( mParams.Target.Enemy,mParams.StatusEffect.Dazzle );
					}
					if( enemyKeys[i] == mParams.StatusEffect.Darkness )
					{
						unsetDazzle( mParams.Target.Enemy,mParams.StatusEffect.Darkness );
					}
				}
				else
				{
					if( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].time - Setting.Game.StatusEffect.StartTick < mResource.Time.tick )
					{
						if( !enemyIcon[enemySeq].effect.isPlaying() )
						{
							enemyIcon[enemySeq].effect.Play( 0, enemyIcon[enemySeq].effect.clone, EffectController.TimeResource.Time );
						}
					}
					else
					{
						if( !enemyIcon[enemySeq].obj.activeSelf )
						{
							enemyIcon[enemySeq].key = enemyKeys[i];
							enemyIcon[enemySeq].icon.spriteName = mParams.StatusEffectImage[(int)enemyKeys[i]];
							enemyIcon[enemySeq].icon.color = mParams.StatusEffectColor[(int)enemyKeys[i]];
							enemyIcon[enemySeq].Count = mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].count;
							enemyIcon[enemySeq].textChange( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].count,!mParams.CountStatusEffect.Contains(meKeys[i]) );
							enemyIcon[enemySeq].effect.OnPlayPause();
							enemyIcon[enemySeq].obj.SetActive(true);
							// The paralysis sound is played only if it is not already playing, so
							// several claims in one pass do not restart it.
							if (enemyKeys[i] == mParams.StatusEffect.Paralysis)
							{
								if (!controller.audio.Paralysis.isPlaying)
								{
									controller.audio.Paralysis.Play();
								}

                                paraObjEnemy.SetActive(true);
                                paraObjEnemyGage.SetActive(true);
                            }
							// Poison and BadPoison share one audio source.
							if( enemyKeys[i] == mParams.StatusEffect.Poison 
							||  enemyKeys[i] == mParams.StatusEffect.BadPoison )
							{
								if( !controller.audio.Poison.isPlaying )
								{
									controller.audio.Poison.Play();
								}
							}
							if( enemyKeys[i] == mParams.StatusEffect.Seal )
							{
								controller.enemyImage.setSeal();
								if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
								{
									for (int j = 0; j < mResource.Game.enemies.Length; ++j)
									{
										controller.enemyTeam[j].setSeal();
									}
								}
							}
							if( enemyKeys[i] == mParams.StatusEffect.Dazzle )
							{
								setDazzle( mParams.Target.Enemy,mParams.StatusEffect.Dazzle );
							}
							if( enemyKeys[i] == mParams.StatusEffect.Darkness )
							{
								setDazzle( mParams.Target.Enemy,mParams.StatusEffect.Darkness );
							}
						}
						else
						{
							if( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].count != enemyIcon[enemySeq].Count )
							{
								enemyIcon[enemySeq].effect.OnPlayPause();
								enemyIcon[enemySeq].icon.spriteName = mParams.StatusEffectImage[(int)enemyKeys[i]];
								enemyIcon[enemySeq].icon.color = mParams.StatusEffectColor[(int)enemyKeys[i]];
								enemyIcon[enemySeq].Count = mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].count;
								enemyIcon[enemySeq].textChange( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].count,!mParams.CountStatusEffect.Contains(meKeys[i]) );
							}
							else
							{
								if( enemyKeys[i] != enemyIcon[enemySeq].key )
								{
									enemyIcon[enemySeq].effect.OnPlayPause();
									enemyIcon[enemySeq].key = enemyKeys[i];
									enemyIcon[enemySeq].icon.spriteName = mParams.StatusEffectImage[(int)enemyKeys[i]];
									enemyIcon[enemySeq].icon.color = mParams.StatusEffectColor[(int)enemyKeys[i]];
									if (enemyKeys[i] == mParams.StatusEffect.Paralysis)
									{
										if (!controller.audio.Paralysis.isPlaying)
										{
											controller.audio.Paralysis.Play();
										}

                                        paraObjEnemy.SetActive(true);
                                        paraObjEnemyGage.SetActive(true);
                                    }
									if( enemyKeys[i] == mParams.StatusEffect.Poison 
									||  enemyKeys[i] == mParams.StatusEffect.BadPoison )
									{
										if( !controller.audio.Poison.isPlaying )
										{
											controller.audio.Poison.Play();
										}
									}
									if( enemyKeys[i] == mParams.StatusEffect.Seal )
									{
										controller.enemyImage.setSeal();
										if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
										{
											for (int j = 0; j < mResource.Game.enemies.Length; ++j)
											{
												controller.enemyTeam[j].setSeal();
											}
										}
									}
									if( enemyKeys[i] == mParams.StatusEffect.Dazzle )
									{
										setDazzle( mParams.Target.Enemy,mParams.StatusEffect.Dazzle );
									}
									if( enemyKeys[i] == mParams.StatusEffect.Darkness )
									{
										setDazzle( mParams.Target.Enemy,mParams.StatusEffect.Darkness );
									}
								}
								else
								{
									if( mResource.Game.enemy.statusEffect[(int)enemyKeys[i]].time - Setting.Game.StatusEffect.StartTick >= mResource.Time.tick )
									{
										if( enemyIcon[enemySeq].effect.isPlaying() )
										{
											enemyIcon[enemySeq].effect.Pause();
										}
										else
										{
											if( enemyIcon[enemySeq].icon.alpha < 1.0f )
											{
												enemyIcon[enemySeq].icon.alpha= 1.0f;
											}
										}
									}
								}
							}
						}
					}
					enemySeq++;
				}
			}
		}
		// The same two-stage cleanup as the player pass: slots whose key is inactive are hidden,
		// then slots past enemySeq that still hold a live, flagged key are hidden.
		for( int i=0; i<enemyIcon.Length; ++i )
		{
			if( mResource.Game.enemy.statusEffect[(int)enemyIcon[i].key] == null || !mResource.Game.enemy.statusEffect[(int)enemyIcon[i].key].isActive )
			{
				if( enemyIcon[i].obj.activeSelf )
				{
					enemyIcon[i].obj.SetActive(false);
				}
			}
			if( i>=enemySeq )
			{
				if( mResource.Game.enemy.statusEffect[(int)enemyIcon[i].key] != null && mResource.Game.enemy.statusEffect[(int)enemyIcon[i].key].isActive )
				{
					if( enemyFlags[(int)enemyIcon[i].key] )
					{
						if( enemyIcon[i].obj.activeSelf )
						{
							enemyIcon[i].obj.SetActive(false);
						}
					}
				}
			}
		}
		// The enemy overlay is faded out once neither Dazzle nor Darkness remains active.
		if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Dazzle] == null || !mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Dazzle].isActive )
		{
			if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Darkness] == null || !mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Darkness].isActive )
			{
				if( dazzleActiveEnemy )
				{
					unsetDazzle( mParams.Target.Enemy,mParams.StatusEffect.Dazzle );
				}
			}
		}
		if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Paralysis] != null && !mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Paralysis].isActive )
		{
			if( paraObjEnemy != null && paraObjEnemy.activeSelf ) { paraObjEnemy.SetActive( false ); }
			if( paraObjEnemyGage != null && paraObjEnemyGage.activeSelf ) { paraObjEnemyGage.SetActive( false ); }
		}
		else if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Paralysis] != null && mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Paralysis].isActive )
		{
			if( paraObjEnemy != null && !paraObjEnemy.activeSelf ) { paraObjEnemy.SetActive( true ); }
			if( paraObjEnemyGage != null && !paraObjEnemyGage.activeSelf ) { paraObjEnemyGage.SetActive( true ); }
		}
		// As on the player side, setSeal runs only on enemy objects whose sealFlag is still set
		// after the seal ends.
		if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal] == null || !mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Seal].isActive )
		{
			if( controller.enemyImage.sealFlag )
			{
				controller.enemyImage.setSeal();
			}
			if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for (int i = 0; i < mResource.Game.enemies.Length; ++i)
				{
					if (controller.enemyTeam[i].sealFlag)
					{
						controller.enemyTeam[i].setSeal();
					}
				}
			}
		}

		float scorePoint = 0;
		// Slip damage for the enemy is guarded by the enemy half of the record, so each side's
		// flag is tracked separately.
		if( n >= 0 && !mResource.Game.enemy.score.mdata[n].data.enemy.isDoneSlipDamage )
		{
			if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Poison] != null && mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Poison].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Poison, mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Poison].value / 100.0f );
			}
			else
			{
				if( mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Poison] != null && mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Poison].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Poison, mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Poison].value / 100.0f );	
				}
			}
			if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.BadPoison] != null && mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.BadPoison].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.BadPoison, mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.BadPoison].value / 100.0f );
			}
			else
			{
				if( mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.BadPoison] != null && mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.BadPoison].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.BadPoison, mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.BadPoison].value / 100.0f );	
				}
			}
			if( mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Bless] != null && mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Bless].isActive )
			{
				scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Bless, mResource.Game.enemy.statusEffect[(int)mParams.StatusEffect.Bless].value / 100.0f );
			}
			else
			{
				if( mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Bless] != null && mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Bless].isActive )
				{
					scorePoint -= GameScoreModule.calcSlipDamage( controller.score.slipDamage,mParams.StatusEffect.Bless, mResource.Game.enemy.abilityEffect[(int)mParams.StatusEffect.Bless].value / 100.0f );	
				}
			}
			mResource.Game.enemy.score.mdata[n].data.enemy.isDoneSlipDamage = true;
		}
		if( scorePoint != 0.0f )
		{
			// The computing check uses the enemy's ID, so in network play the two sides can be
			// applied by different clients.
			if( ( !mResource.Game.network.isNetwork || mResource.Game.network.isCalc( mResource.Game.enemy.ID,n ) )
			&&  mResource.Game.isAutomatic == GameData.AutomaticMode.None )
			{
				if( scorePoint < 0.0f )
				{
					controller.score.setLife( GameScoreModule.Type.Cure, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Enemy,mParams.Target.NONE,false );
				}
				else
				{
					controller.score.setLife( GameScoreModule.Type.Atk, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Enemy,mParams.Target.NONE,false );
				}
			}
			else
			{
				if( scorePoint < 0.0f )
				{
					controller.score.setDamageStats( GameScoreModule.Type.Cure, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Enemy,mParams.Target.NONE );
				}
				else
				{
					controller.score.setDamageStats( GameScoreModule.Type.Atk, Mathf.Abs( scorePoint ), n,-1,mParams.Target.Enemy,mParams.Target.NONE );
				}
			}
			// The enemy pass shares damageAnimationSeq[0] and the label ring with the player pass,
			// so their labels come from the same pool.
			int atr = 0;
			if( damageAnimationSeq[atr] >= Setting.Game.StatusEffect.DamageAnimation.Count - 1 )
			{
				damageAnimationSeq[atr] = 0;
			}
			else
			{
				damageAnimationSeq[atr]++;
			}
			int seq = damageAnimationSeq[atr];
			damageAnimation[atr][seq].anime.OnPlayPause();

			yield return null;
			damageAnimation[atr][seq].label.color = ( scorePoint < 0.0f ) ? damageAnimationColor[1] : damageAnimationColor[0];
			if( !mResource.Instance.scene.isLandscape )
			{
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.StatusEffect.DamageAnimation.PositionEnemy;
			}
			else
			{
				// The enemy label is anchored bottom-right in landscape, mirroring the player's
				// bottom-left.
				damageAnimation[atr][seq].label.pivot = UIWidget.Pivot.BottomRight;
				damageAnimation[atr][seq].label.cachedTransform.localPosition = Setting.Game.StatusEffect.DamageAnimation.PositionEnemyLandscape;
			}
			yield return null;
			mUtil.enableLight( damageAnimation[atr][seq].label );
			damageAnimation[atr][seq].anime.Play( 
				Setting.Game.StatusEffect.DamageAnimation.AnimationTime, 
				damageAnimation[atr][seq].anime.clone.set( Mathf.Abs( scorePoint ), scorePoint < 0.0f ? Setting.Game.StatusEffect.DamageAnimation.CureFont : Setting.Game.StatusEffect.DamageAnimation.DamageFont, damageAnimation[atr][seq].label.cachedTransform.localPosition )
			);
			// The enemy gauge always animates from gageSize to life with bigScale; there is no
			// mode-specific branch here.
			controller.effect.EnemyHPGage.Play(
				controller.enemyGUI.gage.cachedGameObject, controller.enemyGUI.gage.cachedTransform,
				Setting.Game.StatusEffect.DamageAnimation.AnimationTime,
				controller.effect.EnemyHPGage.clone.set( controller.enemyGUI.point, controller.enemyGUI.gageSize, mResource.Game.enemy.life, controller.enemyGUI.getGageSize(), mResource.Game.enemy.getLifeBar(), Vector3.one, bigScale)
			);
			// The enemy play point is not stored, only gageSize.
			controller.enemyGUI.gageSize = mResource.Game.enemy.life;

			while( damageAnimation[atr][seq].anime.chk() )
			{
				damageAnimation[atr][seq].anime.c();
				controller.effect.EnemyHPGage.c();
				yield return null;
			}
			controller.enemyGUI.changeColor();
			yield return null;
			mUtil.disableLight( damageAnimation[atr][seq].label );
			yield return null;
		}
		// For a real record, the enemy pass sets mResource.Thread.gameTask to the record's
		// changeWinner.
		if( n >= 0 )
		{
			mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.changeWinner;
			yield return -1;
		}
	}
	/// <summary>
	/// One icon slot: container object, icon sprite, blink controller, the count last shown, and
	/// the effect key it currently shows (NONE until first claimed).
	/// </summary>
	public struct StatusEffectStructure
	{
		public UISprite icon;
		public GameObject obj;
		public Dictionary<int,UILabel> label;
		public int now;
		public UILabel sLabel;
		public EffectController<OnOff> effect;
		public int Count;
		public mParams.StatusEffect key;

		/// <summary>
		/// This constructor takes a dictionary of labels and leaves sLabel null. textChange writes
		/// only to sLabel, so it cannot be used on slots built this way.
		/// </summary>
		public StatusEffectStructure( GameObject obj, UISprite icon, Dictionary<int, UILabel> label, EffectController<OnOff> effect )
		{
			this.obj    = obj;
			this.sLabel = null;
			this.label  = label;
			this.now    = 0;
			this.icon   = icon;
			this.effect = effect;
			this.Count  = 0;
			this.key    = mParams.StatusEffect.NONE;
		}
		/// <summary>
		/// The constructor setContents uses, with one count label stored in sLabel.
		/// </summary>
		public StatusEffectStructure( GameObject obj, UISprite icon, UILabel slabel, EffectController<OnOff> effect )
		{
			this.obj    = obj;
			this.sLabel = slabel;
			this.label  = null;
			this.now    = 0;
			this.icon   = icon;
			this.effect = effect;
			this.Count  = 0;
			this.key    = mParams.StatusEffect.NONE;
		}
		/// <summary>
		/// Writes the slot's count label. isPrefix selects a signed value with up or down colour
		/// instead of a plain count. A zero count leaves the text empty and heavy rendering off.
		/// </summary>
		public void textChange( int n, bool isPrefix )
		{
			// A count of zero clears the text but keeps the previous colour.
			if( n == 0 )
			{
				sLabel.text = string.Empty;
			}
			else
			{
				if( isPrefix )
				{
					// Negative values already carry their minus sign, while positive ones get a
					// plus. For example, 3 shows "+3" in Upcolor and -2 shows "-2" in Downcolor.
					sLabel.text = ( n <= 0 ) ? n.ToString() : "+" + n;
					sLabel.color = ( n >= 0 ) ? Setting.Game.StatusEffect.Upcolor : Setting.Game.StatusEffect.Downcolor;
				}
				else
				{
					// Count-type effects show the magnitude only, so -2 shows "2" in Countcolor.
					sLabel.text = Mathf.Abs( n ).ToString();
					sLabel.color = Setting.Game.StatusEffect.Countcolor;
				}
			}
			// Heavy rendering is switched on for any count, then switched back off when the count
			// is zero, so an empty label does not stay on.
			if( !mUtil.checkHeavy( sLabel ) )
			{
				mUtil.enableHeavy( sLabel );
			}
			if( n == 0 )
			{
				if( mUtil.checkHeavy( sLabel ) )
				{
					mUtil.disableHeavy( sLabel );
				}
			}
		}
	}

	/// <summary>
	/// Pairs a reusable floating label with the animation that moves it. The ring in
	/// damageAnimation holds these.
	/// </summary>
	public struct SlipDamageAnimation
	{
		public UILabel label;
		public EffectController<CureAnimation>  anime;

		public SlipDamageAnimation( UILabel label,EffectController<CureAnimation> anime )
		{
			this.label = label;
			this.anime = anime;
		}
	}
	public IEnumerator TextTest( )
	{
		yield break;
	}
	/// <summary>
	/// Hides all paralysis particles, fades out any active overlays, and clears Started. Coroutine
	/// passes that reach their Started check after this exit early, but a pass already past that
	/// check runs to its end.
	/// </summary>
	public void stop()
	{
        if(paraObj != null && paraObj.activeSelf)
        {
            paraObj.SetActive(false);
        }
        if(paraObjEnemy != null && paraObjEnemy.activeSelf)
        {
            paraObjEnemy.SetActive(false);
        }
        if(paraObjGage != null && paraObjGage.activeSelf)
        {
            paraObjGage.SetActive(false);
        }
        if(paraObjEnemyGage != null && paraObjEnemyGage.activeSelf)
        {
            paraObjEnemyGage.SetActive(false);
        }

        // unsetDazzle is called only when the flag is set. This keeps it away from overlays that
        // setContents never created in the practice and adjust modes.
        if( dazzleActiveMe )
        {
            unsetDazzle( mParams.Target.Me, mParams.StatusEffect.Dazzle );
        }
        if( dazzleActiveEnemy )
        {
            unsetDazzle( mParams.Target.Enemy, mParams.StatusEffect.Dazzle );
        }
        Started = false;
    }
	/// <summary>
	/// Tears down the side visuals of one effect for one side without touching the icon slots or
	/// the effect data. Any target other than Me is treated as the enemy side.
	/// </summary>
	public void UnsetStatusEffectObject( mParams.StatusEffect cond, mParams.Target me )
	{
		if( me == mParams.Target.Me )
		{
			if (cond == mParams.StatusEffect.Paralysis)
			{
                paraObj.SetActive(false);
                paraObjGage.SetActive(false);
            }
			if( cond == mParams.StatusEffect.Seal )
			{
				controller.footer.setSeal();
				if (mResource.Game.mes != null && mResource.Game.mes.Length > 0)
				{
					for (int i = 0; i < mResource.Game.mes.Length; ++i)
					{
						controller.myTeam[i].setSeal();
					}
				}
			}
			if( cond == mParams.StatusEffect.Dazzle )
			{
				unsetDazzle( mParams.Target.Me,mParams.StatusEffect.Dazzle );
			}
			if( cond == mParams.StatusEffect.Darkness )
			{
				unsetDazzle( mParams.Target.Me,mParams.StatusEffect.Darkness );
			}
		}
		else
		{
			if( cond == mParams.StatusEffect.Paralysis )
			{
                paraObjEnemy.SetActive(false);
                paraObjEnemyGage.SetActive(false);
            }
			if( cond == mParams.StatusEffect.Seal )
			{
				controller.enemyImage.setSeal();
				if (mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
				{
					for (int i = 0; i < mResource.Game.enemies.Length; ++i)
					{
						controller.enemyTeam[i].setSeal();
					}
				}
			}
			if( cond == mParams.StatusEffect.Dazzle )
			{
				unsetDazzle( mParams.Target.Enemy,mParams.StatusEffect.Dazzle );
			}
			if( cond == mParams.StatusEffect.Darkness )
			{
				unsetDazzle( mParams.Target.Enemy,mParams.StatusEffect.Darkness );
			}
		}
	}
	/// <summary>
	/// Decides whether an attack of the given element is reflected by the defender. Only the enemy
	/// arrays are read: the status REF entry is checked first and consumes a charge, and the
	/// ability REF is checked only when the status one is inactive.
	/// </summary>
	public static bool GetStatusEffectReflect( CharaData.StatusEffectValue[] me, CharaData.StatusEffectValue[] enemy, CharaData.StatusEffectValue[] meAb, CharaData.StatusEffectValue[] enemyAb, mParams.Attribution att )
	{
		// Each element maps to its own REF key: Light to LightREF, Dark to DarkREF, Fire to FireREF, Water to
		// WaterREF and Leaf to LeafREF. Other elements never reflect.
		if( att == mParams.Attribution.Light )
		{
			if( enemy[(int)mParams.StatusEffect.LightREF] != null && enemy[(int)mParams.StatusEffect.LightREF].isActive )
			{
				// A positive count is a charge counter. With count 2, the first reflect leaves 1,
				// and the second leaves 0 and unsets the effect; both return true. A count of 0 or
				// less is never decremented, so it reflects while active.
				if( enemy[(int)mParams.StatusEffect.LightREF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LightREF].count--;
					if( enemy[(int)mParams.StatusEffect.LightREF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LightREF].unset();
					}
				}
				return true;
			}
			else
			{
				// Ability reflects have no charges and are never used up here.
				if( enemyAb[(int)mParams.StatusEffect.LightREF] != null && enemyAb[(int)mParams.StatusEffect.LightREF].isActive )
				{
					return true;
				}
			}
		}
		if( att == mParams.Attribution.Dark )
		{
			if( enemy[(int)mParams.StatusEffect.DarkREF] != null && enemy[(int)mParams.StatusEffect.DarkREF].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.DarkREF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.DarkREF].count--;
					if( enemy[(int)mParams.StatusEffect.DarkREF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.DarkREF].unset();
					}
				}
				return true;
			}
			else
			{
				if( enemyAb[(int)mParams.StatusEffect.DarkREF] != null && enemyAb[(int)mParams.StatusEffect.DarkREF].isActive )
				{
					return true;
				}
			}
		}
		if( att == mParams.Attribution.Fire )
		{
			if( enemy[(int)mParams.StatusEffect.FireREF] != null && enemy[(int)mParams.StatusEffect.FireREF].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.FireREF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.FireREF].count--;
					if( enemy[(int)mParams.StatusEffect.FireREF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.FireREF].unset();
					}
				}
				return true;
			}
			else
			{
				if( enemyAb[(int)mParams.StatusEffect.FireREF] != null && enemyAb[(int)mParams.StatusEffect.FireREF].isActive )
				{
					return true;
				}
			}
		}
		if( att == mParams.Attribution.Water )
		{
			if( enemy[(int)mParams.StatusEffect.WaterREF] != null && enemy[(int)mParams.StatusEffect.WaterREF].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.WaterREF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.WaterREF].count--;
					if( enemy[(int)mParams.StatusEffect.WaterREF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.WaterREF].unset();
					}
				}
				return true;
			}
			else
			{
				if( enemyAb[(int)mParams.StatusEffect.WaterREF] != null && enemyAb[(int)mParams.StatusEffect.WaterREF].isActive )
				{
					return true;
				}
			}
		}
		if( att == mParams.Attribution.Leaf )
		{
			if( enemy[(int)mParams.StatusEffect.LeafREF] != null && enemy[(int)mParams.StatusEffect.LeafREF].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.LeafREF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LeafREF].count--;
					if( enemy[(int)mParams.StatusEffect.LeafREF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LeafREF].unset();
					}
				}
				return true;
			}
			else
			{
				if( enemyAb[(int)mParams.StatusEffect.LeafREF] != null && enemyAb[(int)mParams.StatusEffect.LeafREF].isActive )
				{
					return true;
				}
			}
		}
		// The result is also false when the element matched but neither REF source was active.
		return false;
	}
	/// <summary>
	/// Swaps Me and Enemy when the skill is already marked reflected or a reflect fires. It also
	/// marks the skill, so because of the short-circuit ||, later calls for the same skill swap
	/// without calling GetStatusEffectReflect again or using another charge.
	/// </summary>
	public static mParams.Target GetStatusEffectReflectTargetChange(EquipmentData.SkillData skill,mParams.Target target, CharaData.StatusEffectValue[] me, CharaData.StatusEffectValue[] enemy, CharaData.StatusEffectValue[] meAb, CharaData.StatusEffectValue[] enemyAb, mParams.Attribution att )
	{
		if( skill.isReflect || GetStatusEffectReflect( me, enemy, meAb, enemyAb, att ) )
		{
			skill.isReflect = true;
			if( target == mParams.Target.Me )
			{
				return mParams.Target.Enemy;
			}
			else if( target == mParams.Target.Enemy )
			{
				return mParams.Target.Me;
			}
		}
		// Targets other than Me and Enemy pass through unchanged, even when reflected.
		return target;
	}
	/// <summary>
	/// Applies an existing reflect mark only; it never checks or uses reflect charges.
	/// </summary>
	public static mParams.Target GetStatusEffectReflectTargetChange(EquipmentData.SkillData skill,mParams.Target target)
	{
		if( skill.isReflect )
		{
			skill.isReflect = true;
			if( target == mParams.Target.Me )
			{
				return mParams.Target.Enemy;
			}
			else if( target == mParams.Target.Enemy )
			{
				return mParams.Target.Me;
			}
		}
		return target;
	}

	/// <summary>
	/// This applies element modifiers in a fixed order: enemy DEF, enemy ability DEF, own
	/// ATK (status then ability), ABS, then Reflect. Each step receives both the running
	/// value dTemp and the untouched base damage, so reordering the steps changes the result.
	/// </summary>
	public static float GetStatusEffectDamage( CharaData.StatusEffectValue[] me, CharaData.StatusEffectValue[] enemy, CharaData.StatusEffectValue[] meAb, CharaData.StatusEffectValue[] enemyAb, float damage, mParams.Attribution att )
	{
		// dTemp is the running value and damage stays the original. Every step passes both to the
		// mParams helpers, and an element not listed below returns damage unchanged.
		float dTemp = damage;
		if( att == mParams.Attribution.Light )
		{
			// Status DEF and ATK entries use the same charge rule as reflect: a positive count
			// drops by one per hit and unsets at zero, while a count of 0 or less is never used
			// up.
			if( enemy[(int)mParams.StatusEffect.LightDEF] != null && enemy[(int)mParams.StatusEffect.LightDEF].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LightDEF].value );
				if( enemy[(int)mParams.StatusEffect.LightDEF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LightDEF].count--;
					if( enemy[(int)mParams.StatusEffect.LightDEF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LightDEF].unset();
					}
				}
			}
			// The ability DEF is skipped whenever an ABS or Reflect of the same element
			// is active on the enemy, from either the status or the ability source.
			if (enemyAb[(int)mParams.StatusEffect.LightDEF] != null && enemyAb[(int)mParams.StatusEffect.LightDEF].isActive)
			{

				if ((enemy[(int)mParams.StatusEffect.LightABS]          != null && enemy[(int)mParams.StatusEffect.LightABS].isActive) ||
					(enemy[(int)mParams.StatusEffect.LightREF]    != null && enemy[(int)mParams.StatusEffect.LightREF].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.LightABS]	  != null && enemyAb[(int)mParams.StatusEffect.LightABS].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.LightREF]	  != null && enemyAb[(int)mParams.StatusEffect.LightREF].isActive)
				)
				{}
				else
				{
					dTemp = mParams.upAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LightDEF].value );
				}
			}
			// The attacker's own status ATK is applied after both defensive DEF steps and consumes
			// its charge in the same way.
			if( me[(int)mParams.StatusEffect.LightATK] != null && me[(int)mParams.StatusEffect.LightATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, me[(int)mParams.StatusEffect.LightATK].value );
				if( me[(int)mParams.StatusEffect.LightATK].count > 0 )
				{
					me[(int)mParams.StatusEffect.LightATK].count--;
					if( me[(int)mParams.StatusEffect.LightATK].count <= 0 )
					{
						me[(int)mParams.StatusEffect.LightATK].unset();
					}
				}
			}
			// The attacker's ability ATK applies with no charge and is not blocked by anything on
			// the defender.
			if( meAb[(int)mParams.StatusEffect.LightATK] != null && meAb[(int)mParams.StatusEffect.LightATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, meAb[(int)mParams.StatusEffect.LightATK].value );
			}
			if( enemy[(int)mParams.StatusEffect.LightABS] != null && enemy[(int)mParams.StatusEffect.LightABS].isActive )
			{
				// An active status ABS negates the result of percentAbilityPoint. Its charge
				// is consumed like Reflect.
				dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LightABS].value );
				if( enemy[(int)mParams.StatusEffect.LightABS].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LightABS].count--;
					if( enemy[(int)mParams.StatusEffect.LightABS].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LightABS].unset();
					}
				}
			}
			// The ability ABS is ignored while a Reflect of this element is active. If a
			// status ABS already negated the value, this step applies without the minus, so
			// only one negation is added.
			if( enemyAb[(int)mParams.StatusEffect.LightABS] != null && enemyAb[(int)mParams.StatusEffect.LightABS].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.LightREF] != null && enemy[(int)mParams.StatusEffect.LightREF].isActive 
				||	enemyAb[(int)mParams.StatusEffect.LightREF] != null && enemyAb[(int)mParams.StatusEffect.LightREF].isActive )
				{}
				else
				{
					if( enemy[(int)mParams.StatusEffect.LightABS] != null && enemy[(int)mParams.StatusEffect.LightABS].isActive )
					{
						dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LightABS].value );
					}
					else
					{
						dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LightABS].value );
					}
				}
			}
			// The REF steps adjust the value but consume no charges; charges are used only in
			// GetStatusEffectReflect. When both the status and ability REF are active, both steps
			// apply in turn.
			if( enemy[(int)mParams.StatusEffect.LightREF] != null && enemy[(int)mParams.StatusEffect.LightREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LightREF].value );
			}
			if( enemyAb[(int)mParams.StatusEffect.LightREF] != null && enemyAb[(int)mParams.StatusEffect.LightREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LightREF].value );
			}
		}
		// Same step order and blocking rules as the Light block, using the DarkDEF, DarkATK,
		// DarkABS and DarkREF entries.
		if( att == mParams.Attribution.Dark )
		{
			if( enemy[(int)mParams.StatusEffect.DarkDEF] != null && enemy[(int)mParams.StatusEffect.DarkDEF].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.DarkDEF].value );
				if( enemy[(int)mParams.StatusEffect.DarkDEF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.DarkDEF].count--;
					if( enemy[(int)mParams.StatusEffect.DarkDEF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.DarkDEF].unset();
					}
				}
			}
			if (enemyAb[(int)mParams.StatusEffect.DarkDEF] != null && enemyAb[(int)mParams.StatusEffect.DarkDEF].isActive)
			{

				if ((enemy[(int)mParams.StatusEffect.DarkABS] != null && enemy[(int)mParams.StatusEffect.DarkABS].isActive) ||
					(enemy[(int)mParams.StatusEffect.DarkREF] != null && enemy[(int)mParams.StatusEffect.DarkREF].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.DarkABS]     != null && enemyAb[(int)mParams.StatusEffect.DarkABS].isActive)      ||
					(enemyAb[(int)mParams.StatusEffect.DarkREF] != null && enemyAb[(int)mParams.StatusEffect.DarkREF].isActive)
				)
				{}
				else
				{
					dTemp = mParams.upAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.DarkDEF].value );
				}
			}
			if( me[(int)mParams.StatusEffect.DarkATK] != null && me[(int)mParams.StatusEffect.DarkATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, me[(int)mParams.StatusEffect.DarkATK].value );
				if( me[(int)mParams.StatusEffect.DarkATK].count > 0 )
				{
					me[(int)mParams.StatusEffect.DarkATK].count--;
					if( me[(int)mParams.StatusEffect.DarkATK].count <= 0 )
					{
						me[(int)mParams.StatusEffect.DarkATK].unset();
					}
				}
			}
			if( meAb[(int)mParams.StatusEffect.DarkATK] != null && meAb[(int)mParams.StatusEffect.DarkATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, meAb[(int)mParams.StatusEffect.DarkATK].value );
			}
			if( enemy[(int)mParams.StatusEffect.DarkABS] != null && enemy[(int)mParams.StatusEffect.DarkABS].isActive )
			{
				dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.DarkABS].value );
				if( enemy[(int)mParams.StatusEffect.DarkABS].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.DarkABS].count--;
					if( enemy[(int)mParams.StatusEffect.DarkABS].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.DarkABS].unset();
					}
				}
			}
			if( enemyAb[(int)mParams.StatusEffect.DarkABS] != null && enemyAb[(int)mParams.StatusEffect.DarkABS].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.DarkREF] != null && enemy[(int)mParams.StatusEffect.DarkREF].isActive 
				||	enemyAb[(int)mParams.StatusEffect.DarkREF] != null && enemyAb[(int)mParams.StatusEffect.DarkREF].isActive )
				{}
				else
				{
					if( enemy[(int)mParams.StatusEffect.DarkABS] != null && enemy[(int)mParams.StatusEffect.DarkABS].isActive )
					{
						dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.DarkABS].value );
					}
					else
					{
						dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.DarkABS].value );
					}
				}
			}
			if( enemy[(int)mParams.StatusEffect.DarkREF] != null && enemy[(int)mParams.StatusEffect.DarkREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.DarkREF].value );
			}
			if( enemyAb[(int)mParams.StatusEffect.DarkREF] != null && enemyAb[(int)mParams.StatusEffect.DarkREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.DarkREF].value );
			}
		}
		// Same step order and blocking rules as the Light block, using the FireDEF, FireATK,
		// FireABS and FireREF entries.
		if( att == mParams.Attribution.Fire )
		{
			if( enemy[(int)mParams.StatusEffect.FireDEF] != null && enemy[(int)mParams.StatusEffect.FireDEF].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.FireDEF].value );
				if( enemy[(int)mParams.StatusEffect.FireDEF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.FireDEF].count--;
					if( enemy[(int)mParams.StatusEffect.FireDEF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.FireDEF].unset();
					}
				}
			}
			if (enemyAb[(int)mParams.StatusEffect.FireDEF] != null && enemyAb[(int)mParams.StatusEffect.FireDEF].isActive)
			{

				if ((enemy[(int)mParams.StatusEffect.FireABS] != null && enemy[(int)mParams.StatusEffect.FireABS].isActive) ||
					(enemy[(int)mParams.StatusEffect.FireREF] != null && enemy[(int)mParams.StatusEffect.FireREF].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.FireABS] != null && enemyAb[(int)mParams.StatusEffect.FireABS].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.FireREF] != null && enemyAb[(int)mParams.StatusEffect.FireREF].isActive)
				)
				{}
				else
				{
					dTemp = mParams.upAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.FireDEF].value );
				}
			}
			if( me[(int)mParams.StatusEffect.FireATK] != null && me[(int)mParams.StatusEffect.FireATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, me[(int)mParams.StatusEffect.FireATK].value );
				if( me[(int)mParams.StatusEffect.FireATK].count > 0 )
				{
					me[(int)mParams.StatusEffect.FireATK].count--;
					if( me[(int)mParams.StatusEffect.FireATK].count <= 0 )
					{
						me[(int)mParams.StatusEffect.FireATK].unset();
					}
				}
			}
			if( meAb[(int)mParams.StatusEffect.FireATK] != null && meAb[(int)mParams.StatusEffect.FireATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, meAb[(int)mParams.StatusEffect.FireATK].value );
			}
			if( enemy[(int)mParams.StatusEffect.FireABS] != null && enemy[(int)mParams.StatusEffect.FireABS].isActive )
			{
				dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.FireABS].value );
				if( enemy[(int)mParams.StatusEffect.FireABS].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.FireABS].count--;
					if( enemy[(int)mParams.StatusEffect.FireABS].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.FireABS].unset();
					}
				}
			}
			if( enemyAb[(int)mParams.StatusEffect.FireABS] != null && enemyAb[(int)mParams.StatusEffect.FireABS].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.FireREF] != null && enemy[(int)mParams.StatusEffect.FireREF].isActive 
				||	enemyAb[(int)mParams.StatusEffect.FireREF] != null && enemyAb[(int)mParams.StatusEffect.FireREF].isActive )
				{}
				else
				{
					if( enemy[(int)mParams.StatusEffect.FireABS] != null && enemy[(int)mParams.StatusEffect.FireABS].isActive )
					{
						dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.FireABS].value );
					}
					else
					{
						dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.FireABS].value );
					}
				}
			}
			if( enemy[(int)mParams.StatusEffect.FireREF] != null && enemy[(int)mParams.StatusEffect.FireREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.FireREF].value );
			}
			if( enemyAb[(int)mParams.StatusEffect.FireREF] != null && enemyAb[(int)mParams.StatusEffect.FireREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.FireREF].value );
			}
		}
		// Same step order and blocking rules as the Light block, using the WaterDEF, WaterATK,
		// WaterABS and WaterREF entries.
		if( att == mParams.Attribution.Water )
		{
			if( enemy[(int)mParams.StatusEffect.WaterDEF] != null && enemy[(int)mParams.StatusEffect.WaterDEF].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.WaterDEF].value );
				if( enemy[(int)mParams.StatusEffect.WaterDEF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.WaterDEF].count--;
					if( enemy[(int)mParams.StatusEffect.WaterDEF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.WaterDEF].unset();
					}
				}
			}
			if (enemyAb[(int)mParams.StatusEffect.WaterDEF] != null && enemyAb[(int)mParams.StatusEffect.WaterDEF].isActive)
			{

				if ((enemy[(int)mParams.StatusEffect.WaterABS] != null && enemy[(int)mParams.StatusEffect.WaterABS].isActive) ||
					(enemy[(int)mParams.StatusEffect.WaterREF] != null && enemy[(int)mParams.StatusEffect.WaterREF].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.WaterABS] != null && enemyAb[(int)mParams.StatusEffect.WaterABS].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.WaterREF] != null && enemyAb[(int)mParams.StatusEffect.WaterREF].isActive)
				)
				{}
				else
				{
					dTemp = mParams.upAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.WaterDEF].value );
				}
			}
			if( me[(int)mParams.StatusEffect.WaterATK] != null && me[(int)mParams.StatusEffect.WaterATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, me[(int)mParams.StatusEffect.WaterATK].value );
				if( me[(int)mParams.StatusEffect.WaterATK].count > 0 )
				{
					me[(int)mParams.StatusEffect.WaterATK].count--;
					if( me[(int)mParams.StatusEffect.WaterATK].count <= 0 )
					{
						me[(int)mParams.StatusEffect.WaterATK].unset();
					}
				}
			}
			if( meAb[(int)mParams.StatusEffect.WaterATK] != null && meAb[(int)mParams.StatusEffect.WaterATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, meAb[(int)mParams.StatusEffect.WaterATK].value );
			}
			if( enemy[(int)mParams.StatusEffect.WaterABS] != null && enemy[(int)mParams.StatusEffect.WaterABS].isActive )
			{
				dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.WaterABS].value );
				if( enemy[(int)mParams.StatusEffect.WaterABS].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.WaterABS].count--;
					if( enemy[(int)mParams.StatusEffect.WaterABS].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.WaterABS].unset();
					}
				}
			}
			if( enemyAb[(int)mParams.StatusEffect.WaterABS] != null && enemyAb[(int)mParams.StatusEffect.WaterABS].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.WaterREF] != null && enemy[(int)mParams.StatusEffect.WaterREF].isActive 
				||	enemyAb[(int)mParams.StatusEffect.WaterREF] != null && enemyAb[(int)mParams.StatusEffect.WaterREF].isActive )
				{}
				else
				{
					if( enemy[(int)mParams.StatusEffect.WaterABS] != null && enemy[(int)mParams.StatusEffect.WaterABS].isActive )
					{
						dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.WaterABS].value );
					}
					else
					{
						dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.WaterABS].value );
					}
				}
			}
			if( enemy[(int)mParams.StatusEffect.WaterREF] != null && enemy[(int)mParams.StatusEffect.WaterREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.WaterREF].value );
			}
			if( enemyAb[(int)mParams.StatusEffect.WaterREF] != null && enemyAb[(int)mParams.StatusEffect.WaterREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.WaterREF].value );
			}
		}
		// Same step order and blocking rules as the Light block, using the LeafDEF, LeafATK,
		// LeafABS and LeafREF entries.
		if( att == mParams.Attribution.Leaf )
		{
			if( enemy[(int)mParams.StatusEffect.LeafDEF] != null && enemy[(int)mParams.StatusEffect.LeafDEF].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LeafDEF].value );
				if( enemy[(int)mParams.StatusEffect.LeafDEF].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LeafDEF].count--;
					if( enemy[(int)mParams.StatusEffect.LeafDEF].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LeafDEF].unset();
					}
				}
			}
			if (enemyAb[(int)mParams.StatusEffect.LeafDEF] != null && enemyAb[(int)mParams.StatusEffect.LeafDEF].isActive)
			{

				if ((enemy[(int)mParams.StatusEffect.LeafABS] != null && enemy[(int)mParams.StatusEffect.LeafABS].isActive) ||
					(enemy[(int)mParams.StatusEffect.LeafREF] != null && enemy[(int)mParams.StatusEffect.LeafREF].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.LeafABS] != null && enemyAb[(int)mParams.StatusEffect.LeafABS].isActive) ||
					(enemyAb[(int)mParams.StatusEffect.LeafREF] != null && enemyAb[(int)mParams.StatusEffect.LeafREF].isActive)
				)
				{}
				else
				{
					dTemp = mParams.upAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LeafDEF].value );
				}
			}
			if( me[(int)mParams.StatusEffect.LeafATK] != null && me[(int)mParams.StatusEffect.LeafATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, me[(int)mParams.StatusEffect.LeafATK].value );
				if( me[(int)mParams.StatusEffect.LeafATK].count > 0 )
				{
					me[(int)mParams.StatusEffect.LeafATK].count--;
					if( me[(int)mParams.StatusEffect.LeafATK].count <= 0 )
					{
						me[(int)mParams.StatusEffect.LeafATK].unset();
					}
				}
			}
			if( meAb[(int)mParams.StatusEffect.LeafATK] != null && meAb[(int)mParams.StatusEffect.LeafATK].isActive )
			{
				dTemp = mParams.upAbilityPoint( dTemp,damage, meAb[(int)mParams.StatusEffect.LeafATK].value );
			}
			if( enemy[(int)mParams.StatusEffect.LeafABS] != null && enemy[(int)mParams.StatusEffect.LeafABS].isActive )
			{
				dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LeafABS].value );
				if( enemy[(int)mParams.StatusEffect.LeafABS].count > 0 )
				{
					enemy[(int)mParams.StatusEffect.LeafABS].count--;
					if( enemy[(int)mParams.StatusEffect.LeafABS].count <= 0 )
					{
						enemy[(int)mParams.StatusEffect.LeafABS].unset();
					}
				}
			}
			if( enemyAb[(int)mParams.StatusEffect.LeafABS] != null && enemyAb[(int)mParams.StatusEffect.LeafABS].isActive )
			{
				if( enemy[(int)mParams.StatusEffect.LeafREF] != null && enemy[(int)mParams.StatusEffect.LeafREF].isActive 
				||	enemyAb[(int)mParams.StatusEffect.LeafREF] != null && enemyAb[(int)mParams.StatusEffect.LeafREF].isActive )
				{}
				else
				{
					if( enemy[(int)mParams.StatusEffect.LeafABS] != null && enemy[(int)mParams.StatusEffect.LeafABS].isActive )
					{
						dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LeafABS].value );
					}
					else
					{
						dTemp = -mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LeafABS].value );
					}
				}
			}
			if( enemy[(int)mParams.StatusEffect.LeafREF] != null && enemy[(int)mParams.StatusEffect.LeafREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemy[(int)mParams.StatusEffect.LeafREF].value );
			}
			if( enemyAb[(int)mParams.StatusEffect.LeafREF] != null && enemyAb[(int)mParams.StatusEffect.LeafREF].isActive )
			{
				dTemp = mParams.percentAbilityPoint( dTemp,damage, enemyAb[(int)mParams.StatusEffect.LeafREF].value );
			}
		}
		// Because ABS steps negate the value, the result can have the opposite sign to the input
		// damage.
		return dTemp;
	}

	/// <summary>
	/// Returns true roughly half the time while paralysis is active on the given side, and false
	/// when it is absent or inactive.
	/// </summary>
	public static bool checkParalysis( CharaData.StatusEffectValue[] me )
	{
		if( me[(int)mParams.StatusEffect.Paralysis] != null && me[(int)mParams.StatusEffect.Paralysis].isActive )
		{
			// Values from 0 through 5000 pass, which is about half of the 0 to 10000 range passed
			// to mResource.Random.range.
			int random = mResource.Random.range( 0,10000 );
			if( random <= 5000 )
			{
				return true;
			}
			return false;
		}
		return false;
	}
	/// <summary>
	/// A plain roll with the same threshold as checkParalysis; it reads no effect data, so the
	/// caller decides when a seal applies.
	/// </summary>
	public static bool checkSeal()
	{
		int random = mResource.Random.range( 0,10000 );
		if( random <= 5000 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns on one side's overlay and fades it in. Dazzle uses the overlay's own target colours;
	/// Darkness fades from DarknessStartColor to DarknessColor.
	/// </summary>
	public void setDazzle( mParams.Target me,mParams.StatusEffect effect )
	{
		if( me == mParams.Target.Me )
		{
			// A second call while the overlay is on returns at once, so Dazzle arriving during
			// Darkness keeps the Darkness colours.
			if( dazzleActiveMe ) return;
			dazzleActiveMe = true;	
			dazzleObjEffectMe.OnPlayPause();
			dazzleObjMe.color = effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor;
			if( dazzleMeSub != null )
			{
				dazzleMeSub.color = effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor;
				dazzleObjEffectMeSub.OnPlayPause();
			}
			dazzleObjMe.gameObject.SetActive( true );
			// The fade gets a duration argument of 200, and the sub overlay is started with the
			// same duration so both run together.
			dazzleObjEffectMe.Play( 200, dazzleObjEffectMe.clone.set( dazzleObjMe,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleMe.color : Setting.Game.StatusEffect.DarknessColor,mTransform.EASETYPE.NONE ) );
			if( dazzleMeSub != null )
			{
				dazzleObjEffectMeSub.Play( 200, dazzleObjEffectMeSub.clone.set( dazzleMeSub,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleMeSub.color : Setting.Game.StatusEffect.DarknessColor,mTransform.EASETYPE.NONE ) );
			}
		}
		else if( me == mParams.Target.Enemy )
		{
			// The enemy side has no sub overlay.
			if( dazzleActiveEnemy ) return;
			dazzleActiveEnemy = true;	
			dazzleObjEnemy.color = effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor;
			dazzleObjEffectEnemy.OnPlayPause();
			dazzleObjEnemy.cachedGameObject.SetActive( true );
			dazzleObjEffectEnemy.Play( 200, dazzleObjEffectEnemy.clone.set( dazzleObjEnemy,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleEnemy.color : Setting.Game.StatusEffect.DarknessColor,mTransform.EASETYPE.NONE ) );
		}
	}
	/// <summary>
	/// Fades one side's overlay from its current colour back to the start colour chosen by effect.
	/// </summary>
	public void unsetDazzle( mParams.Target me,mParams.StatusEffect effect )
	{
		if( me == mParams.Target.Me )
		{
			if( !dazzleActiveMe ) return;
			// The flag is cleared before the active check, so the state is reset even when the
			// overlay object is already hidden.
			dazzleActiveMe = false;
			if( !dazzleObjMe.gameObject.activeSelf ) return;
				// This call is not part of the if above; the return exits on its own, and this
				// reset runs whenever the overlay object is active.
				dazzleObjEffectMe.OnPlayPause();
			if( dazzleMeSub != null )
			{
				dazzleObjEffectMeSub.OnPlayPause();
				dazzleObjEffectMeSub.Play( 200, dazzleObjEffectMeSub.clone.set( dazzleMeSub,dazzleMeSub.color,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,mTransform.EASETYPE.NONE ) );
			}
			// The Disable option is passed to the main overlay's fade so it ends disabled. The sub
			// overlay is a child and is hidden along with it.
			dazzleObjEffectMe.Play( 200, dazzleObjEffectMe.clone.set( dazzleObjMe,dazzleObjMe.color,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,mTransform.EASETYPE.NONE ),EffectController.EffectOption.Disable );
		}
		else if( me == mParams.Target.Enemy )
		{
			if( !dazzleActiveEnemy ) return;
			dazzleActiveEnemy = false;
			if( !dazzleObjEnemy.cachedGameObject.activeSelf ) return;
				dazzleObjEffectEnemy.OnPlayPause();
			dazzleObjEffectEnemy.Play( 200, dazzleObjEffectEnemy.clone.set( dazzleObjEnemy,dazzleObjEnemy.color,effect == mParams.StatusEffect.Dazzle ? Setting.Game.StatusEffect.DazzleStartColor : Setting.Game.StatusEffect.DarknessStartColor,mTransform.EASETYPE.NONE ),EffectController.EffectOption.Disable );
		}
	}

	/// <summary>
	/// Releases the four particle definitions registered in setFrame, using the same names so each
	/// one matches.
	/// </summary>
	void OnDestroy()
	{
		mResource.Component.clearParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameBar, Setting.Game.StatusEffect.Paralysis.NameBar + "Me")
		);
		mResource.Component.clearParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameBar, Setting.Game.StatusEffect.Paralysis.NameBar + "Enemy")
		);
		mResource.Component.clearParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameFooter, Setting.Game.StatusEffect.Paralysis.NameFooter)
		);
		mResource.Component.clearParticle(
			new mDefine("Particle", Setting.Game.StatusEffect.Paralysis.Path + Setting.Game.StatusEffect.Paralysis.NameEnemy, Setting.Game.StatusEffect.Paralysis.NameEnemy)
		);
	}
}
