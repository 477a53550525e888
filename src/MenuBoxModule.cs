/*
 * Builds one clickable menu tile in the UI (frame, thumbnail, title, explanation text, three
 * colored effect sprites and a count badge) and forwards clicks to a target object by message. The
 * static Initialize overloads create a new GameObject, add this component, copy the arguments into
 * fields and call setFrame. setFrame lays out the child widgets either on a pooled set of box
 * objects (isUsePool) or as fresh widgets under this transform. The thumbnail starts as an
 * alternative image, and Update swaps in the real texture once mResource.Asset.images holds
 * data.image. Only a box with a target gets an enabled collider and keyboard registration;
 * OnDestroy hands a pool back through BoxPoolEnd.
 */
using UnityEngine;

public class MenuBoxModule : ItemModule {
	#region Constant
	#endregion

	#region Enum
	/// <summary>
	/// MenuWindow makes setFrame set isWindow, which registers the box with the window keyboard
	/// manager instead of the main one.
	/// </summary>
	public enum Mode {
		Menu,
		MenuWindow
	}
	#endregion

	#region Variable (Public)
	public Mode mode;
	/// <summary>
	/// Chooses which setFrame branch builds the widgets and whether OnDestroy calls BoxPoolEnd; the
	/// nine-argument Initialize sets it to !mResource.Mode.inGame.
	/// </summary>
	public bool	isUsePool;
	#endregion

	#region Variable (Protected)
	/// <summary>
	/// Filled by BoxObjectDequeue in setFrame only when isUsePool is true; the pooled widgets are
	/// its child objects.
	/// </summary>
	protected BoxPoolStructure	pool;
	protected MenuStructure		data;
	protected Color				color;
	/// <summary>
	/// Count shown on the badge; values below 1 hide the badge.
	/// </summary>
	protected int				batch;
	/// <summary>
	/// Used in the object name as 9999 - num, e.g. num 3 with label "Play" gives "9996_Play".
	/// </summary>
	protected int				num;

	protected UILabel			title;
	protected UILabel			explain;

	public GameObject batchObj;
	public UILabel batchLabel;
	public UITexture texture;
	/// <summary>
	/// Null until setFrame runs, so clickDown and clickUp return early before then; setDisable and
	/// setHighlight tint it.
	/// </summary>
	protected UISprite			clickFrame;
	/// <summary>
	/// True means Update does nothing; setFrame sets it false after placing the alternative
	/// thumbnail, and Update sets it true once the real image is applied.
	/// </summary>
	protected bool isLoaded = true;
	#endregion

	#region Mono
	/// <summary>
	/// Sends data.menu under functionName only while enabled and with both target and functionName
	/// set, then runs the base send; unlike sendLong, no DontRequireReceiver option is passed.
	/// </summary>
	public override void send() {
		if(!enabled) return;

		if(target == null || functionName == null) return;
		target.SendMessage(functionName, data.menu);
		base.send();
	}

	public override void sendLong() {
		if(!enabled) return;

		if(target == null || functionName == null) return;
		// The long-press message name is functionName plus "_long", e.g. "onMenu" becomes
		// "onMenu_long"; DontRequireReceiver lets targets without that method ignore it.
		target.SendMessage(functionName + "_long", data.menu, SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	#region Click
	public override void clickDown() {
		if(!enabled) return;
		if(clickFrame == null) return;

		// Plays the touch effect prewarmed in setFrame; its sprite starts at alpha 0, so this is
		// what makes the press visible.
		touchFG.Play(
			1000,
			touchFG.effect,
			EffectController.EffectOption.Disable
		);
	}
	public override void clickUp() {
		if(!enabled) return;
		if(clickFrame == null) return;
	}
	/// <summary>
	/// Goes through send, so the same enabled and target checks apply.
	/// </summary>
	public override void clickExec() {
		send();
	}
	#endregion

	#region Initialize
	/// <summary>
	/// Every field is assigned before setFrame, which reads mode, data, position, parent, color,
	/// batch, num and target.
	/// </summary>
	public static MenuBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, MenuStructure data, Color color, int batch, Transform transform, Vector3 position, bool isUsePool) {
		GameObject		obj	= new GameObject();
		MenuBoxModule	mod	= obj.AddComponent<MenuBoxModule>();

		mod.num				= num;
		mod.mode			= mode;
		mod.target			= target;
		mod.functionName	= functionID;
		mod.batch			= batch;
		mod.isUsePool		= isUsePool;

		mod.data			= data;
		mod.parent			= transform;
		mod.color			= color;
		mod.position		= position;

		mod.setFrame();

		return mod;
	}

	/// <summary>
	/// Uses the pool only outside game mode.
	/// </summary>
	public static MenuBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, MenuStructure data, Color color, int batch, Transform transform, Vector3 position) {
		return Initialize(num, target, functionID, mode, data, color, batch, transform, position, !mResource.Mode.inGame);
	}

	/// <summary>
	/// Passes no target or function name, so setFrame disables the collider and send returns
	/// without messaging.
	/// </summary>
	public static MenuBoxModule Initialize(int num, Mode mode, MenuStructure data, Color color, int batch, Transform transform, Vector3 position) {
		return Initialize(num, null, null, mode, data, color, batch, transform, position);
	}
	#endregion

	#region Event
	protected override void setFrame() {
		// Both branches build the same widgets in the same order; the pooled one fills pool's
		// objects under pool.root, the other creates new widgets under this transform.
		if(isUsePool) {
			pool = BoxObjectDequeue();

			if(mode == Mode.MenuWindow) isWindow = true;

			mLayout.setObject(this.gameObject,
				Setting.InfomationBox.Design.clone
				.set(string.Empty + (9999 - num) + "_" + data.label)
				.set(position)
				.set(parent)
			);

			// Attaches the dequeued pool to this transform; every later pooled widget is parented
			// to pool.root.
			BoxPoolStart(pool, this.transform);

			mLayout.setSprite(pool.dummy,
				Setting.InfomationBox.Dummy.clone
				.set(pool.root.transform)
				.set(UIBasicSprite.Type.Simple)
			);

			// 囲い枠
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame,
				Setting.InfomationBox.Background
				.clone
				.set(pool.root.transform)
			));

			// メニュー画像
			texture = mLayout.setTexture(pool.image, 
				Setting.InfomationBox.Menu.Thumb
				.clone
				.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
				.set(pool.root.transform)
			);
			// Lets Update start polling for the real thumbnail.
			isLoaded = false;

			// In the pooled branch the loader is added only for a non-empty image name, whereas
			// the unpooled branch always adds it.
			if(!string.IsNullOrEmpty(data.image)) {
				gameObject.AddComponent<LoadImage>().init(
					data.image,
					LoadImage.getURL(LoadImage.Type.ModeImage),
					data.image,
					data.image,
					Setting.InfomationBox.Menu.Thumb.scale,
					null,
					mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
				);
			}

			// 囲いクリック枠
			clickFrame = mLayout.setSprite(pool.click,
				Setting.InfomationBox.Select
				.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(pool.root.transform)
				.set(0)
			);

			// Ranking event menus read title and text from Setting.ColQuest.Data keyed by
			// data.label; other menus show data.label and data.explain directly.
			if(data.menu == ModeData.Mode.Play_Col_RankingEvent) {
				// タイトル表示
				title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,
					mLayout.setLabel(pool.label,
						Setting.InfomationBox.Menu.Title
						.clone
						.set(Setting.ColQuest.Data[data.label].text.name)
						.set(pool.root.transform)
					)
				);
				// 解説文表示
				explain = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,
					mLayout.setLabel(pool.val,
						Setting.InfomationBox.Menu.Label
						.clone
						.set(Setting.ColQuest.Data[data.label].text.text)
						.set(pool.root.transform)
					)
				);
			} else {
				// タイトル表示
				title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,
					mLayout.setLabel(pool.label,
						Setting.InfomationBox.Menu.Title
						.clone
						.set(data.label)
						.set(pool.root.transform)
					)
				);
				// 解説文表示
				explain = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,
					mLayout.setLabel(pool.val,
						Setting.InfomationBox.Menu.Label
						.clone
						.set(data.explain)
						.set(pool.root.transform)
					)
				);
			}

			// FG
			effectFGSprite = mLayout.setSprite(pool.effectFG, 
				Setting.InfomationBox.Select
				.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(pool.root.transform)
				.set(false)
			);
			// タッチエフェクト
			appearFGSprite = mLayout.setSprite(pool.appearFG,
				Setting.InfomationBox.Select
				.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(pool.root.transform)
				.set(false)
				.set(Setting.Common.Effect.TouchEffectMax)
			);
			// エフェクト
			touchFGSprite = mLayout.setSprite(pool.touchFG, 
				Setting.InfomationBox.Select
				.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(pool.root.transform)
				.set(false)
			);

			// Lifts the effect and appear sprites one step and the touch sprite two steps in NGUI
			// depth, so the touch sprite draws over the other effect sprites.
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth += 2;

			// Effect names are built from data.label plus a fixed suffix, one per effect.
			effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.label + "LightEffectFG", new Flash(effectFGSprite,
				Setting.Common.Effect.TouchEffectMax,
				0,
				effectFGSprite.transform.localScale,
				effectFGSprite.transform.localScale * 1.5f,
				Setting.Common.Effect.LightEffectTime,
				mTransform.EASETYPE.QUART_OUT
			));
			appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.label + "LightEffectAppear", new Lighting(appearFGSprite,
				Setting.Common.Effect.LightEffectSize,
				Setting.Common.Effect.LightEffectOnTime,
				Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUAD_OUT
			));
			touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.label + "LightEffectTouch", new TouchAppear(touchFGSprite,
				0,
				Setting.Common.Effect.TouchEffectMax,
				Setting.Common.Effect.TouchEffectEnd,
				Setting.Common.Effect.LightEffectOnTime,
				Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUINT_OUT
			));

			// The touch sprite starts at TouchAppear.Start with alpha 0, so it stays invisible
			// until clickDown plays it.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0;

			// Badge object holding a button sprite and a label showing batch.
			batchObj = mLayout.setObject(Setting.InfomationBox.Batch.Design.design
				.clone
				.set(this.transform)
			);

			mLayout.setSprite(Setting.InfomationBox.Batch.Design.buttonDesign
				.clone
				.set(batchObj.transform)
			);

			batchLabel = mLayout.setLabel(Setting.InfomationBox.Batch.Design.labelDesign
				.clone
				.set(string.Empty + batch)
				.set(batchObj.transform)
			);
			// Hidden for 0 or negative counts; setBatch can show it later.
			if(batch < 1) batchObj.SetActive(false);
		} else {
			if(mode == Mode.MenuWindow) isWindow = true;

			mLayout.setObject(this.gameObject,
				Setting.InfomationBox.Design.clone
				.set(string.Empty + (9999 - num) + "_" + data.label)
				.set(position)
				.set(parent)
			);

			// ダミースプライト
			mLayout.setSprite(
				Setting.InfomationBox.Dummy.clone.set(
					this.transform
				)
				.set(UIBasicSprite.Type.Simple)
			);
			// 囲い枠
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
				Setting.InfomationBox.Background.clone.set(
					this.transform
				)
			));

			// メニュー画像
			texture = mLayout.setTexture(
				Setting.InfomationBox.Menu.Thumb
				.clone
				.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage))
				.set(this.transform)
			);
			// Lets Update start polling for the real thumbnail.
			isLoaded = false;

			// Added even when data.image is empty; Update still ignores an empty name.
			gameObject.AddComponent<LoadImage>().init(
				data.image,
				LoadImage.getURL(LoadImage.Type.ModeImage),
				data.image,
				data.image,
				Setting.InfomationBox.Menu.Thumb.scale,
				null,
				mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)
			);

			// 囲いクリック枠
			clickFrame = mLayout.setSprite(
				Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(this.transform)
				.set(0)
			);

			// Same title and text choice as in the pooled branch.
			if(data.menu == ModeData.Mode.Play_Col_RankingEvent) {
				// タイトル表示
				title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,
					mLayout.setLabel(
						Setting.InfomationBox.Menu.Title
						.clone
						.set(Setting.ColQuest.Data[data.label].text.name)
						.set(this.transform)
					)
				);
				// 解説文表示
				explain = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,
					mLayout.setLabel(
						Setting.InfomationBox.Menu.Label
						.clone
						.set(Setting.ColQuest.Data[data.label].text.text)
						.set(this.transform)
					)
				);
			} else {
				// タイトル表示
				title = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,
					mLayout.setLabel(
						Setting.InfomationBox.Menu.Title
						.clone
						.set(data.label)
						.set(this.transform)
					)
				);
				// 解説文表示
				explain = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,
					mLayout.setLabel(
						Setting.InfomationBox.Menu.Label
						.clone
						.set(data.explain)
						.set(this.transform)
					)
				);
			}

			// FG
			effectFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(this.transform)
				.set(false)
			);
			// タッチエフェクト
			appearFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(this.transform)
				.set(false)
				.set(Setting.Common.Effect.TouchEffectMax)
			);
			// エフェクト
			touchFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone
				.set(UIBasicSprite.Type.Tiled)
				.set(color)
				.set(this.transform)
				.set(false)
			);

			// Same depth order as in the pooled branch: touch sprite on top.
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth += 2;

			effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data.label + "LightEffectFG", new Flash(effectFGSprite,
				Setting.Common.Effect.TouchEffectMax,
				0,
				effectFGSprite.transform.localScale,
				effectFGSprite.transform.localScale * 1.5f,
				Setting.Common.Effect.LightEffectTime,
				mTransform.EASETYPE.QUART_OUT
			));
			appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data.label + "LightEffectAppear", new Lighting(appearFGSprite,
				Setting.Common.Effect.LightEffectSize,
				Setting.Common.Effect.LightEffectOnTime,
				Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUAD_OUT
			));
			touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.label + "LightEffectTouch", new TouchAppear(touchFGSprite,
				0,
				Setting.Common.Effect.TouchEffectMax,
				Setting.Common.Effect.TouchEffectEnd,
				Setting.Common.Effect.LightEffectOnTime,
				Setting.Common.Effect.LightEffectOffTime,
				mTransform.EASETYPE.QUINT_OUT
			));

			// Same invisible start state for the touch sprite as in the pooled branch.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0;

			batchObj = mLayout.setObject(
				Setting.InfomationBox.Batch.Design.design.clone.set(
					this.transform
				)
			);
			mLayout.setSprite(Setting.InfomationBox.Batch.Design.buttonDesign.clone.set(
				batchObj.transform
			));

			batchLabel = mLayout.setLabel(
				Setting.InfomationBox.Batch.Design.labelDesign.clone
				.set(string.Empty + batch).set(
					batchObj.transform
			));
			// Hidden for 0 or negative counts, as in the pooled branch.
			if(batch < 1) batchObj.SetActive(false);
		}

		// Only boxes with a target get an enabled collider sized from
		// Setting.InfomationBox.ColSize and a keyboard manager entry using that collider's size.
		if(target != null) {
			//----- 当たり判定サイズ設定 -----
			col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
			if(col != null) col.enabled = true;

			// 画面上のキーボード管理
			if(isWindow) {
				if(mResource.WinKeyManager != null) {
					mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
				}
			} else {
				if(mResource.MainKeyManager != null) {
					mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
				}
			}
		} else {
			// Without a target any existing collider is switched off, so the box takes no clicks.
			if(col != null) col.enabled = false;
		}
	}

	/// <summary>
	/// Unpooled boxes have nothing to hand back.
	/// </summary>
	void OnDestroy() {
		if(!isUsePool) return;
		BoxPoolEnd(pool);
	}

	/// <summary>
	/// Polls each frame until the image cache holds data.image, then assigns it once and stops; an
	/// empty name or missing texture keeps it returning early without setting isLoaded.
	/// </summary>
	void Update() {
		if(isLoaded) return;
		if(string.IsNullOrEmpty(data.image) || texture == null) return;

		if(mResource.Asset.images.ContainsKey(data.image)) {
			isLoaded = true;
			texture.mainTexture = mResource.Asset.images[data.image];
		}
	}
	#endregion

	/// <summary>
	/// Ignored until setFrame has created the badge; e.g. setBatch(3) shows "3", while setBatch(0)
	/// stores 0 and hides the badge.
	/// </summary>
	public void setBatch(int batch) {
		if(batchObj == null)return;
		this.batch = batch;
		if(this.batch > 0) {
			batchLabel.text = string.Empty + this.batch;
			batchObj.SetActive(true);
		} else {
			batchObj.SetActive(false);
		}
	}

	/// <summary>
	/// Switches off the collider so clicks stop, and applies the disable colors to the frame and
	/// both labels; needs setFrame to have run, since clickFrame, title and explain are used
	/// without checks.
	/// </summary>
	public void setDisable() {
		if(col != null) col.enabled = false;
		clickFrame.color = Setting.InfomationBox.DisableColor;
		title.color = explain.color = Setting.InfomationBox.DisableFGColor;
	}

	/// <summary>
	/// Also switches off the collider, but tints only the frame; the labels keep their colors.
	/// </summary>
	public void setHighlight() {
		if(col != null) col.enabled = false;
		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}
	/// <summary>
	/// Hides the base set so calls return MenuBoxModule and can be chained after Initialize.
	/// </summary>
	public new MenuBoxModule set(UIDragScrollView panel) { base.set(panel);		return this; }
	public new MenuBoxModule set(mGestureWatcher panel) { base.set(panel);		return this; }
}
