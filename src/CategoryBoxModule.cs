/*
 * Builds and runs a clickable category box. A chain of static Initialize overloads fills the
 * component's fields on a new GameObject and then calls setFrame. setFrame lays out the
 * background, thumbnail, title, explanation, three effect sprites and a count badge, either into a
 * dequeued pool structure or as newly created children. Taps arrive through clickDown and
 * clickExec, and send and sendLong forward the stored integer data by SendMessage to the target.
 * setBatch, setDisable and setHighlight change an already built box, because they rely on
 * references that setFrame stores.
 */
using UnityEngine;
using Type = UIBasicSprite.Type;
using SET = Setting;

// <summary>
// カテゴリー表示クラス.
// </summary>
public class CategoryBoxModule : ItemModule
{
	public Mode mode;
	/// <summary>
	/// Mode has a single member, so every box is created with FamousPlayer.
	/// </summary>
	public enum Mode
	{
		FamousPlayer,
	}

	/// <summary>
	/// Chooses in setFrame between filling objects from BoxObjectDequeue and creating new children,
	/// and decides whether OnDestroy calls BoxPoolEnd.
	/// </summary>
	public bool isUsePool;
	/// <summary>
	/// Held from setFrame until OnDestroy so that the same structure dequeued at build time is
	/// passed to BoxPoolEnd.
	/// </summary>
	protected BoxPoolStructure pool;
	
	// 共通変数
	// ====================================================================================================
	protected int				data;
	protected string			title;
	protected string			text;
	protected Color				color;
	/// <summary>
	/// Count shown on the badge; a value below 1 hides the badge both in setFrame and in setBatch.
	/// </summary>
	protected int				batch;
	/// <summary>
	/// Only used to build the object name as 9999 - num, so a higher num gives a smaller name
	/// prefix.
	/// </summary>
	protected int				num;
	
	// ローカル変数
	// ====================================================================================================
	protected UILabel			titleLabel;
	protected UILabel			explain;
	/// <summary>
	/// These three are assigned by setFrame; batchObj and batchLabel are later used by setBatch.
	/// </summary>
	public GameObject			batchObj;
	public UILabel				batchLabel;
	public UITexture			texture;
	/// <summary>
	/// Doubles as the built-frame check: clickDown plays no effect while it is null, and setDisable
	/// and setHighlight recolour it.
	/// </summary>
	protected UISprite			clickFrame;
	// ====================================================================================================
	protected bool isLoaded = true;

	// スクロールビューに対応したセンドメッセージ処理.
	// ====================================================================================================
	public override void send()
	{
		// A disabled component sends nothing and also skips base.send.
		if (!enabled) return;

		// Both are needed, and the nine-parameter Initialize passes null for both, so boxes made
		// that way never send.
		if (target == null || functionName == null)
		{
			return;
		}
		
		// Uses Unity's default option, which reports a missing receiver, unlike the long-press
		// variant below.
		target.SendMessage(functionName, data);

		// Runs only after a message was actually sent, never on the early returns.
		base.send();
	}

	public override void sendLong()
	{
		if (!enabled) return;
		
		if (target == null || functionName == null) return;
		
		// Appends "_long" to the method name, e.g. "OnSelect" becomes "OnSelect_long";
		// DontRequireReceiver lets targets without such a method ignore long presses.
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}
	
	public override void clickDown()
	{
		if (!enabled) return;

		if (clickFrame == null) return;
		
		// Plays the touch effect that setFrame prewarmed on touchFGSprite.
		touchFG.Play(1000L, touchFG.effect, EffectController.EffectOption.Disable);
	}

	public override void clickUp()
	{
		if (!enabled) return;

		if (clickFrame == null) return;
	}
	
	public override void clickExec()
	{
		// Routes a confirmed click through send, so the enabled, target and functionName checks
		// apply.
		send();
	}

	// ActiveModeのコンポーネント初期化.
	// ====================================================================================================
	public static CategoryBoxModule Initialize(	int						num,
												GameObject				target,
												string					functionID,
												Mode					mode,
												string					title,
												string					text,
												int						data,
												Color					color,
												int						batch,
												Transform				transform,
												Vector3					position,
												bool isUsePool)
	{
		// All fields must be assigned before setFrame, because it reads num, title, text, color,
		// batch, position, parent, target and isUsePool.
		GameObject childObj = new GameObject();
		
		CategoryBoxModule    cmp = childObj.AddComponent<CategoryBoxModule>();
		cmp.num					 = num;
		cmp.mode                 = mode;
		cmp.title                = title;
		cmp.text                 = text;
		cmp.target               = target;
		cmp.functionName         = functionID;
		cmp.batch				 = batch;
		cmp.isUsePool			 = isUsePool;
		cmp.data                 = data;
		cmp.parent               = transform;
		cmp.color				 = color;
		cmp.position             = position;
		cmp.setFrame();
		return cmp;
	}
	public static CategoryBoxModule Initialize(	int						num,
												GameObject				target,
												string					functionID,
												Mode					mode,
												string					title,
												string					text,
												int						data,
												Color					color,
												int						batch,
												Transform				transform,
												Vector3					position)
	{
		// Pooling defaults to the negation of mResource.Mode.inGame.
		return Initialize(num, target, functionID, mode, title, text, data, color, batch, transform, position, !mResource.Mode.inGame);
	}
	public static CategoryBoxModule Initialize(	int						num,
												Mode					mode,
												string					title,
												string					text,
												int						data,
												Color					color,
												int						batch,
												Transform				transform,
												Vector3					position)
	{
		// Passing null target and functionName makes setFrame disable the collider and skip
		// keyboard registration.
		return Initialize(num, null, null, mode, title, text, data, color, batch, transform, position);
	}
	
	// フレーム生成処理.
	// ====================================================================================================
	protected override void setFrame()
	{
		// 色無し画像を作る
		if(isUsePool)
		{
			// Dequeues the structure whose prebuilt children are filled below instead of creating
			// new ones.
			pool = BoxObjectDequeue();
			// Names the object from 9999 - num and the title, e.g. num 3 and title "Info" give
			// "9996_Info".
			mLayout.setObject(gameObject,
				SET.InfomationBox.Design.clone
					.set(string.Empty + (9999 - num) + "_" + title)
					.set(position)
					.set(parent));
			// Runs after setObject has positioned and parented this object; every element below is
			// then attached under pool.root.
			BoxPoolStart(pool, transform);
			mLayout.setSprite(pool.dummy,
				SET.InfomationBox.Dummy.clone
					.set(pool.root.transform)
					.set(Type.Simple));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
				mLayout.setSprite(pool.frame,
					SET.InfomationBox.Background.clone
						.set(pool.root.transform)));

			texture = mLayout.setTexture(pool.image,
				SET.InfomationBox.Menu.Thumb.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
					.set(pool.root.transform));

			clickFrame = mLayout.setSprite(pool.click,
				SET.InfomationBox.Select.clone
					.set(Type.Tiled)
					.set(pool.root.transform)
					.set(0));

			titleLabel = mLayout.setLabelWidth(SET.InfomationBox.Menu.Title,
				mLayout.setLabel(pool.label,
					SET.InfomationBox.Menu.Title.clone
						.set(title)
						.set(pool.root.transform)));

			explain = mLayout.setLabelWidth(SET.InfomationBox.Menu.Label,
				mLayout.setLabel(pool.val,
					SET.InfomationBox.Menu.Label.clone
						.set(text)
						.set(pool.root.transform)));
			
			// エフェクト（光る縁取り）を表示するobj
			effectFGSprite =
				mLayout.setSprite(pool.effectFG,
					SET.InfomationBox.Select.clone
						.set(Type.Tiled)
						.set(color)
						.set(pool.root.transform)
						.set(false));
			
			// Same Select design as the other two effect sprites, plus the extra TouchEffectMax
			// setting.
			appearFGSprite =
				mLayout.setSprite(pool.appearFG,
					SET.InfomationBox.Select.clone
						.set(Type.Tiled)
						.set(color)
						.set(pool.root.transform)
						.set(false)
						.set(SET.Common.Effect.TouchEffectMax));
			
			touchFGSprite =
				mLayout.setSprite(pool.touchFG,
					SET.InfomationBox.Select.clone
						.set(Type.Tiled)
						.set(color)
						.set(pool.root.transform)
						.set(false));
			
			// Raising touch by 2 and the others by 1 puts the touch sprite one level above them
			// when they share a base depth.
			effectFGSprite.depth += 1;
			appearFGSprite.depth += 1;
			touchFGSprite.depth += 2;

			// Effect names are the title plus a suffix, e.g. "InfoLightEffectFG"; the flash scales
			// from the sprite's scale to 1.5 times it.
			effectFG =
				EffectController<Flash>.Prewarm(
					effectFGSprite.gameObject,
					title + "LightEffectFG",
					new Flash(effectFGSprite, SET.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, SET.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			
			appearFG =
				EffectController<Lighting>.Prewarm(
					appearFGSprite.gameObject,
					title + "LightEffectAppear",
					new Lighting(appearFGSprite, SET.Common.Effect.LightEffectSize, SET.Common.Effect.LightEffectOnTime, SET.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			
			touchFG =
				EffectController<TouchAppear>.Prewarm(
					touchFGSprite.gameObject,
					title + "LightEffectTouch",
					new TouchAppear(touchFGSprite, 0, SET.Common.Effect.TouchEffectMax, SET.Common.Effect.TouchEffectEnd, SET.Common.Effect.LightEffectOnTime, SET.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
			
			// Starting at TouchAppear.Start with zero alpha keeps the touch sprite hidden until
			// clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0f;

			// The badge is parented to this object's transform, not to pool.root, in both
			// branches.
			batchObj = mLayout.setObject(SET.InfomationBox.Batch.Design.design.clone.set(transform));
			
			mLayout.setSprite(SET.InfomationBox.Batch.Design.buttonDesign.clone.set(batchObj.transform));
			
			batchLabel = mLayout.setLabel(SET.InfomationBox.Batch.Design.labelDesign.clone
			                              .set(string.Empty + batch)
			                              .set(batchObj.transform));

			// A batch of 0 or less hides the badge, the same rule that setBatch applies.
			if (batch < 1) batchObj.SetActive(false);
		}
		else
		{
			// Mirrors the pooled branch step for step, but each element is created new under this
			// object's transform.
			mLayout.setObject(gameObject,
				SET.InfomationBox.Design.clone
					.set(string.Empty + (9999 - num) + "_" + title)
					.set(position)
					.set(parent));
			
			mLayout.setSprite(
				SET.InfomationBox.Dummy.clone
					.set(transform)
					.set(Type.Simple));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,
				mLayout.setSprite(
					SET.InfomationBox.Background.clone
						.set(transform)));

			texture = mLayout.setTexture(
				SET.InfomationBox.Menu.Thumb.clone
					.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
					.set(transform));

			clickFrame = mLayout.setSprite(
				SET.InfomationBox.Select.clone
					.set(Type.Tiled)
					.set(transform)
					.set(0));

			titleLabel = mLayout.setLabelWidth(SET.InfomationBox.Menu.Title,
				mLayout.setLabel(
					SET.InfomationBox.Menu.Title.clone
						.set(title)
						.set(transform)));
			
			explain = mLayout.setLabelWidth(SET.InfomationBox.Menu.Label,
				mLayout.setLabel(
					SET.InfomationBox.Menu.Label.clone
						.set(text)
						.set(transform)));

            // エフェクト（光る縁取り）を表示するobj
            effectFGSprite =
            mLayout.setSprite(
                SET.InfomationBox.Select.clone
                    .set(Type.Tiled)
                    .set(color)
                    .set(transform)
                    .set(false));
            
			appearFGSprite =
            mLayout.setSprite(
                SET.InfomationBox.Select.clone
                    .set(Type.Tiled)
                    .set(color)
                    .set(transform)
                    .set(false)
                    .set(SET.Common.Effect.TouchEffectMax));
            
			touchFGSprite =
            mLayout.setSprite(
                SET.InfomationBox.Select.clone
                    .set(Type.Tiled)
                    .set(color)
                    .set(transform)
                    .set(false));
            
            effectFGSprite.depth += 1;
            appearFGSprite.depth += 1;
            touchFGSprite.depth += 2;

            effectFG = 
            EffectController<Flash>.Prewarm(
                effectFGSprite.gameObject,
				title + "LightEffectFG",
                new Flash(effectFGSprite, SET.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, SET.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
            
            appearFG = 
            EffectController<Lighting>.Prewarm(
                appearFGSprite.gameObject,
				title + "LightEffectAppear",
                new Lighting(appearFGSprite, SET.Common.Effect.LightEffectSize, SET.Common.Effect.LightEffectOnTime, SET.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
            
            touchFG = 
            EffectController<TouchAppear>.Prewarm(
                touchFGSprite.gameObject,
				title + "LightEffectTouch",
                new TouchAppear(touchFGSprite, 0, SET.Common.Effect.TouchEffectMax, SET.Common.Effect.TouchEffectEnd, SET.Common.Effect.LightEffectOnTime, SET.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
            
            touchFGSprite.drawRegion = TouchAppear.Start;
            touchFGSprite.alpha = 0;

			batchObj = mLayout.setObject(SET.InfomationBox.Batch.Design.design.clone.set(transform));
			
			mLayout.setSprite(SET.InfomationBox.Batch.Design.buttonDesign.clone.set(batchObj.transform));
			
			batchLabel = mLayout.setLabel(SET.InfomationBox.Batch.Design.labelDesign.clone
			                              .set(string.Empty + batch)
			                              .set(batchObj.transform));

			if (batch < 1) batchObj.SetActive(false);
		}
		
		// Only boxes that have a target get a collider and keyboard registration.
		if(target != null)
		{
			col = mLayout.AddWidgetCollider(gameObject,
				SET.InfomationBox.ColSize);

			if (col != null) col.enabled = true;

			// isWindow chooses which key manager receives the object and its collider size; a null
			// manager skips registration.
			if (isWindow)
			{
				if (mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
			}
			else
			{
				if (mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
			}
		}
		else
		{
			// Without a target, an existing collider is switched off so the box ignores taps.
			if (col != null) col.enabled = false;
		}
	}
	
	void OnDestroy()
	{
		// Boxes that never dequeued a pool structure have nothing to pass to BoxPoolEnd.
		if(!isUsePool)
			return;

		BoxPoolEnd(pool);
	}

	// バッチ更新.
	// ====================================================================================================
	public void setBatch(int batch)
	{
		// Does nothing before setFrame has created the badge.
		if (batchObj == null) return;

		this.batch = batch;

		// E.g. setBatch(3) shows "3"; setBatch(0) only hides the badge and leaves the old label
		// text.
		if (this.batch > 0)
		{
			batchLabel.text = string.Empty + this.batch;
			batchObj.SetActive(true);
		}
		else
		{
			batchObj.SetActive(false);
		}
	}
	
	// ボックス無効.
	// ====================================================================================================
	public void setDisable()
	{
		// Turning off the collider stops further taps; clickFrame, titleLabel and explain come
		// from setFrame, so it must have run first.
		if (col != null) col.enabled = false;

		clickFrame.color  = SET.InfomationBox.DisableColor;
		titleLabel.color  =
		explain.color     = SET.InfomationBox.DisableFGColor;
	}
	
	// ボックスハイライト.
	// ====================================================================================================
	public void setHighlight()
	{
		// Also blocks taps, but only recolours the frame and leaves the label colours as they
		// were.
		if (col != null) col.enabled = false;

		clickFrame.color = SET.InfomationBox.HighLightColor;
	}

	// 親Scroll登録.
	// ====================================================================================================
	public new CategoryBoxModule set(UIDragScrollView panel)
	{
		// Hides the base method so that it returns CategoryBoxModule, which allows chaining such
		// as Initialize(...).set(panel).
		base.set(panel);

		return this;
	}

	public new CategoryBoxModule set(mGestureWatcher panel)
	{
		base.set(panel);

		return this;
	}
}
