/*
 * Builds one clickable list box for a music entry, looked up by the key in `data`, and reports
 * clicks to a target object. Initialize creates the GameObject, fills the fields and then calls
 * setFrame, which needs those fields already set. setFrame lays out the background, title, artist,
 * thumbnail, a Shop or Media panel and three light-effect sprites, drawing either onto pooled
 * parts or onto new sprites. Update then polls the shared image table each frame until the
 * thumbnail for the music ID arrives. Clicks flow through clickDown and clickExec to send, and
 * OnDestroy hands pooled parts back.
 */
using System;
using UnityEngine;

public class MusicBoxModule : ItemModule
{
	/// <summary>
	/// Shop adds a price panel. Media swaps the background, recolours the labels and adds a
	/// "WeeklyMusic" panel. Item adds neither.
	/// </summary>
	public enum Mode { Shop, Item, Media };

	public Mode mode;
	/// <summary>
	/// When true, setFrame draws onto parts taken from ItemModule.BoxObjectDequeue, and OnDestroy
	/// returns them through BoxPoolEnd.
	/// </summary>
	public bool isUsePool;

	protected ItemModule.BoxPoolStructure pool;
	/// <summary>
	/// Serves both as the key into Setting.Music.Data and as the payload passed to the target by
	/// send and sendLong.
	/// </summary>
	public string data;
	protected FixedSetting.Music music;
	protected Color color;
	protected UITexture texture;
	protected UILabel title;
	protected UILabel label;
	protected UIPanel box;
	protected UILabel gotItem;
	/// <summary>
	/// Goes into the object name as 9999 - num. For example, num 3 with music ID X gives "9996_X",
	/// so a larger num gives a smaller prefix.
	/// </summary>
	protected int num;
	protected UISprite clickFrame;
	/// <summary>
	/// Starts true so Update does nothing until setFrame starts a thumbnail load. If setFrame exits
	/// on an unknown key, it stays true.
	/// </summary>
	protected bool isLoaded = true;

	// Input
	public override void send()
	{
		// A disabled component or a missing receiver or function name makes the call return
		// quietly, with nothing sent.
		if(!enabled) return;

		// チェック
		if(target == null || functionName == null) return;

		// Send
		target.SendMessage(functionName, data);

		// Reached only after the message went out, so the early returns above also skip the base
		// handling.
		base.send();
	}
	/// <summary>
	/// Sends to functionName plus "_long". DontRequireReceiver means a target without that handler
	/// raises no error, and unlike send this does not call the base method.
	/// </summary>
	public override void sendLong()
	{
		if(!enabled) return;

		// チェック
		if(target == null || functionName == null) return;

		// Send
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}

	// Selected
	public override void clickDown()
	{
		if(!enabled) return;

		// clickFrame is null when setFrame returned early for an unknown key. In that case touchFG
		// was never prewarmed either, so playing it is skipped.
		if(clickFrame == null) return;

		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}
	public override void clickUp()
	{
		if(!enabled) return;

		if(clickFrame == null) return;
	}
	/// <summary>
	/// Goes through send, so the same enabled and target checks apply.
	/// </summary>
	public override void clickExec()
	{
		send();
	}

	/// <summary>
	/// Every field is assigned before setFrame runs because setFrame reads data, mode, num,
	/// position, parent, color, target and isUsePool. The component is returned even when the key
	/// is unknown and nothing was built.
	/// </summary>
	public static MusicBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position, bool isUsePool)
	{
		var obj    = new GameObject();
		var member = obj.AddComponent<MusicBoxModule>();

		member.num          = num;
		member.mode         = mode;
		member.target       = target;
		member.functionName = functionID;
		member.isUsePool = isUsePool;
		member.data         = data;
		member.parent       = transform;
		member.color        = color;
		member.position     = position;

		member.setFrame();

		return member;
	}

	public static MusicBoxModule Initialize(int num, GameObject target, string functionID, Mode mode, string data, Color color, Transform transform, Vector3 position)
	{
		// Pooling defaults to on only outside the in-game mode.
		return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
	}

	public static MusicBoxModule Initialize(int num, Mode mode, string data, Color color, Transform transform, Vector3 position)
	{
		// With a null target and function name, setFrame adds no collider or key registration, and
		// send stops at its check.
		return Initialize(num, null, null, mode, data, color, transform, position);
	}

	protected override void setFrame()
	{
		// An unknown key leaves the box empty: the labels, clickFrame, texture and effects stay
		// unset, and isLoaded stays true.
		if(!Setting.Music.Data.ContainsKey(data)) return;

		if (isUsePool)
		{
			// The pool entry is taken first because every part below is drawn onto pool members
			// parented under pool.root.transform.
			pool = ItemModule.BoxObjectDequeue();

			music = Setting.Music.Data[data];
			// Names the object "<9999 - num>_<music ID>" and places it at position under parent.
			mLayout.setObject(gameObject,
				Setting.InfomationBox.Design.clone.set("" + (9999 - num) + "_" + music.ID).set(position).set(parent));

			BoxPoolStart(pool, transform);

			// ダミー表示部品
			mLayout.setSprite(pool.dummy,
				Setting.InfomationBox.Dummy.clone.set(pool.root.transform).set(UIBasicSprite.Type.Simple));

			// 背景：音楽
			if(mode == Mode.Media)
			{
				// In Media mode the icon frame and media background are new sprites on this
				// transform, so pool.frame and pool.fore are left unset.
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.Music.IconFrame.clone.set(transform)));

				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.BackgroundMedia.clone.set(transform)));
			}
			else
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame,
					Setting.InfomationBox.Background.clone.set(pool.root.transform)));

				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore,
					Setting.InfomationBox.Foreground.clone.set(pool.root.transform)));
			}

			// get済み
			gotItem = mLayout.setLabel(
				Setting.InfomationBox.Artist.GotLabel.clone.set(transform).set(Localization.Get("ItemIsGot")).set(false));

			// クリック時
			clickFrame = mLayout.setSprite(pool.click,
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0));

			// 音楽名
			title = mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title,
				mLayout.setLabel(pool.label, 
					Setting.InfomationBox.Title.clone.set(music.text.name).set(pool.root.transform)));

			// アーティスト
			label = mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label,
				mLayout.setLabel(pool.val,
					Setting.InfomationBox.Artist.Label.clone.set(Setting.Artist.Data[music.music.artistID].text.name).set(pool.root.transform)));

			// Mediaモードの場合
			if (mode == Mode.Media)
			{
				title.effectStyle = UILabel.Effect.None;
				label.effectStyle = UILabel.Effect.None;

				title.color = Setting.ColorSet.Mono.b;
				label.color = Setting.ColorSet.Mono.c;
			}

			// 線
			mLayout.setSprite(pool.line,
				Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform));

			// 音楽
			texture = mLayout.setTexture(pool.image,
				Setting.InfomationBox.Music.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)).set(pool.root.transform));
			// Setting this false starts the polling in Update. Until then the texture shows the
			// alternative music image.
			isLoaded = false;
			// The load is keyed by music.ID, and that is the key Update checks in
			// mResource.Asset.images.
			gameObject.AddComponent<LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.InfomationBox.Music.Size, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), false);
			// Trims the thumbnail by setting its UV rectangle from the configured Trim value.
			texture.uvRect = (Setting.InfomationBox.Music.Trim);

			// Shopモードの場合
			if (mode == Mode.Shop)
			{
				// box is created only in Shop mode. Its label shows the entry's price as plain
				// text.
				box = mLayout.setPanel(Setting.InfomationBox.Music.Infomation.Design.clone.set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Music.Infomation.Background.clone.set(box.transform)));

				mLayout.setSprite(Setting.InfomationBox.Music.Infomation.PrizmTitle.clone.set(box.transform));
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Music.Infomation.PrizmLabel,
					mLayout.setLabel(Setting.InfomationBox.Music.Infomation.PrizmLabel.clone.set(box.transform).set("" + Setting.Music.Data[data].music.price)));
			}
			// Mediaモードの場合
			else if (mode == Mode.Media)
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone.set(transform)));

				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label,
					mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone.set(transform).set(Localization.Get("WeeklyMusic"))));
			}


			// 光１(幅)
			effectFGSprite = mLayout.setSprite(pool.effectFG,
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));

			// 光２(出現)
			appearFGSprite = mLayout.setSprite(pool.appearFG,
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));

			// 光３(押下)
			touchFGSprite = mLayout.setSprite(pool.touchFG,
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));

			// 光深度を一つ上げる
			effectFGSprite.depth += 1;
			// The effect and appear sprites sit one depth above their configured depth, and the
			// touch sprite sits two above, so the touch flash draws over both.
			appearFGSprite.depth += 1;
			touchFGSprite.depth  += 2;

			// +アニメーション待機
			effectFG  = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, music.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			// Each effect ID is the music ID plus a fixed suffix, which ties the prewarmed effect
			// to this entry.
			appearFG  = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, music.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG   = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, music.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
			// The touch sprite starts fully transparent at TouchAppear.Start, so it stays
			// invisible until clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha      = 0;
		}
		else
		{
			// This branch builds the same layout as the pooled branch, but every part is a fresh
			// sprite under this transform. Here the "got" label is created after the labels, so
			// keep the two branches in step when editing either.
			music = Setting.Music.Data[data];
			mLayout.setObject(gameObject,
				Setting.InfomationBox.Design.clone.set("" + (9999 - num) + "_" + music.ID).set(position).set(parent));

			// ダミー表示部品
			mLayout.setSprite(
				Setting.InfomationBox.Dummy.clone.set(transform).set(UIBasicSprite.Type.Simple));

			// 背景：音楽
			if (mode == Mode.Media)
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.Music.IconFrame.clone.set(transform)));

				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.BackgroundMedia.clone.set(transform)));
			}
			else
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.Background.clone.set(transform)));

				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(
					Setting.InfomationBox.Foreground.clone.set(transform)));
			}


			// クリック時
			clickFrame = mLayout.setSprite(
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(transform).set(0));

			// 音楽名
			title = mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Title,
				mLayout.setLabel(
					Setting.InfomationBox.Title.clone.set(music.text.name).set(transform)));

			// アーティスト
			label = mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Artist.Label,
				mLayout.setLabel(
					Setting.InfomationBox.Artist.Label.clone.set(Setting.Artist.Data[music.music.artistID].text.name).set(transform)));

			// Mediaモードの場合
			if (mode == Mode.Media)
			{
				title.effectStyle = UILabel.Effect.None;
				label.effectStyle = UILabel.Effect.None;

				title.color = Setting.ColorSet.Mono.b;
				label.color = Setting.ColorSet.Mono.c;
			}

			// get済み
			gotItem = mLayout.setLabel(
				Setting.InfomationBox.Artist.GotLabel.clone.set(transform).set(Localization.Get("ItemIsGot")).set(false));

			// 線
			mLayout.setSprite(
				Setting.InfomationBox.Line.clone.set(UIBasicSprite.Type.Tiled).set(transform));

			// 音楽
			texture = mLayout.setTexture(
				Setting.InfomationBox.Music.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)).set(transform));
			isLoaded = false;
			gameObject.AddComponent<LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.InfomationBox.Music.Size, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music), false);
			texture.uvRect = (Setting.InfomationBox.Music.Trim);

			// Shopモードの場合
			if (mode == Mode.Shop)
			{
				box = mLayout.setPanel(Setting.InfomationBox.Music.Infomation.Design.clone.set(transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Music.Infomation.Background.clone.set(box.transform)));

				mLayout.setSprite(Setting.InfomationBox.Music.Infomation.PrizmTitle.clone.set(box.transform));
				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.Music.Infomation.PrizmLabel,
					mLayout.setLabel(Setting.InfomationBox.Music.Infomation.PrizmLabel.clone.set(box.transform).set("" + Setting.Music.Data[data].music.price)));
			}
			// Mediaモードの場合
			else if (mode == Mode.Media)
			{
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.User.Infomation.Background.clone.set(transform)));

				mLayout.setLabelWidth(1.0f, Setting.InfomationBox.User.Infomation.Label,
					mLayout.setLabel(Setting.InfomationBox.User.Infomation.Label.clone.set(transform).set(Localization.Get("WeeklyMusic"))));
			}


			// 光１(幅)
			effectFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));

			// 光２(出現)
			appearFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));

			// 光３(押下)
			touchFGSprite = mLayout.setSprite(
				Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));

			// 光深度を一つ上げる
			effectFGSprite.depth += 1;
			appearFGSprite.depth += 1;
			touchFGSprite.depth += 2;

			// +アニメーション待機
			effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, music.ID + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, music.ID + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, music.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0;
		}

		// Input is wired up only when a target exists. Otherwise any collider is switched off so
		// the box ignores touches.
		if (target != null)
		{
			// INPUTに登録
			col = mLayout.AddWidgetCollider(gameObject, Setting.InfomationBox.ColSize);
			if (col != null)
			{
				col.enabled = true;
			}

			// isWindow picks the window key manager over the main one. Both register this object
			// in the Main group with the collider size.
			if (isWindow)
			{
				if (mResource.WinKeyManager != null)
				{
					mResource.WinKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
				}
			}
			else if (mResource.MainKeyManager != null)
			{
				mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
			}
		}
		else if (col != null)
		{
			// 当たり判定を無効に
			col.enabled = false;
		}
	}

	/// <summary>
	/// Only pooled boxes have parts to return. Non-pooled sprites are plain children of this
	/// object.
	/// </summary>
	void OnDestroy()
	{
		if (!isUsePool)
		{
			return;
		}

		ItemModule.BoxPoolEnd(pool);
	}

	/// <summary>
	/// Polls each frame until the thumbnail appears in the shared image table, then swaps it in and
	/// stops.
	/// </summary>
	void Update()
	{
		// 読み込み終了していたら終了
		if (isLoaded) return;

		// An empty ID or a missing texture returns early, so the check repeats every frame while
		// isLoaded stays false.
		if (string.IsNullOrEmpty(music.ID) || texture == null)
		{
			return;
		}

		// Once the image is found, the texture is swapped in and isLoaded goes back to true, so
		// later frames return at the first check.
		if (mResource.Asset.images.ContainsKey(music.ID))
		{
			isLoaded = true;
			texture.mainTexture = mResource.Asset.images[music.ID];
		}
	}

	/// <summary>
	/// Marks the entry as already owned: input is turned off, the price panel is hidden, the "got"
	/// label (created hidden) is shown, and the text and frame are greyed out. box is used without
	/// a check, so call this only on a Shop-mode box whose key was found.
	/// </summary>
	public void setDisable()
	{
		// 入力を止める
		if (col != null)
		{
			col.enabled = false;
		}

		box.gameObject.SetActive(false);

		gotItem.gameObject.SetActive(true);
		title.color = label.color = Setting.InfomationBox.DisableFGColor;

		clickFrame.color = Setting.InfomationBox.DisableColor;
	}

	/// <summary>
	/// Turns input off and tints the click frame with the highlight colour, leaving the text and
	/// panels unchanged.
	/// </summary>
	public void setHighlight()
	{
		// 入力を止める
		if (col != null)
		{
			col.enabled = false;
		}

		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}

	// パネルセット
	new public MusicBoxModule set(UIDragScrollView panel){ base.set(panel); return this; }
	/// <summary>
	/// Hides the base set with new and returns this, so calls can chain off Initialize.
	/// </summary>
	new public MusicBoxModule set(mGestureWatcher panel){ base.set(panel); return this; }
}
