/*
 * Builds and runs one selectable quest entry in a list UI. Initialize creates a GameObject, adds
 * this component, copies its arguments into fields and calls setFrame. setFrame looks the quest up
 * by the data key in Setting.ColQuest.Data and lays out the background, thumbnail, title,
 * description, achieved label and three coloured effect sprites, either on pooled child objects or
 * as new children. When a target is given, it also adds a collider and registers with a keyboard
 * manager, so clickExec forwards data to the target through SendMessage. OnDestroy hands pooled
 * objects back, and Update can replace the thumbnail once the image is cached.
 */
using System;

using UnityEngine;

/// <summary>
/// ブロック一個を受け持ちます
/// </summary>
public class QuestBoxModule : ItemModule {
	#region var
	// モード管理
	public enum Mode {
		/// <summary>
		/// Quest is the only mode, and setFrame adds the quest number panel only for it.
		/// </summary>
		Quest,						// クエストモード
	}
	public Mode mode;				// モード
	public bool isUsePool;			// プールの使用
	/// <summary>
	/// Filled by BoxObjectDequeue in setFrame and returned by BoxPoolEnd in OnDestroy; stays null
	/// when isUsePool is false.
	/// </summary>
	protected BoxPoolStructure pool;// プールの使用

	// データ読み取り
	protected string data;			// データ
	protected Color color;			// 色
	/// <summary>
	/// Shown as the number label inside the quest panel.
	/// </summary>
	public int intData;				// intデータ

	// 動的変数
	protected int num;				// 数字

	// UIウィジェット系
	protected UILabel title,explain;// テキスト
	/// <summary>
	/// Starts with the alternative menu image; Update may later replace its mainTexture with the
	/// quest's own image.
	/// </summary>
	public UITexture texture;		// アイコン
	protected UILabel gotItem;		// 取得済み
	/// <summary>
	/// clickDown returns early while this is null, and setDisable and setHighlight recolour it.
	/// </summary>
	protected UISprite clickFrame;	// 枠
	#endregion

	#region func
	/// <summary>
	/// SendMessage送信
	/// </summary>
	public override void send() {
		if(!enabled) { return; }
		if(target == null || functionName == null) { return; }
		// The quest key in data becomes the message argument. Because no SendMessageOptions is
		// passed, Unity requires a receiver for functionName. base.send runs only after the
		// message is sent.
		target.SendMessage(functionName,data);
		base.send();
	}
	/// <summary>
	/// SendMessage送信(ロング)
	/// </summary>
	public override void sendLong() {
		if(!enabled) { return; }
		if(target == null || functionName == null) { return; }
		// The long-press message name gets the suffix "_long". A missing handler is ignored, and
		// base.sendLong is not called.
		target.SendMessage(functionName+"_long",data,SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// セレクタアクション
	/// </summary>
	public override void clickDown() {
		if(!enabled) { return; }
		if(clickFrame == null) { return; }
		// Plays the touch flash on touchFGSprite, which setFrame left transparent until now.
		touchFG.Play(1000,touchFG.effect,EffectController.EffectOption.Disable);
	}
	/// <summary>
	/// セレクタアクション
	/// </summary>
	public override void clickUp() {
		if(!enabled) { return; }
		if(clickFrame == null) { return; }
	}
	/// <summary>
	/// セレクタアクション
	/// </summary>
	public override void clickExec() {
		// Goes through send, so the enabled, target and functionName checks also apply to clicks.
		send();
	}

	/// <summary>
	/// 選択ボックスの作成
	/// </summary>
	public static QuestBoxModule Initialize(int num,GameObject target,string functionID,Mode mode,string data,Color color,int intData,Transform transform,Vector3 position,bool isUsePool) {
		// Every field is set before setFrame, because setFrame reads data, num, mode, color,
		// intData, position, parent and target.
		QuestBoxModule box;
		// オブジェクト作成
		GameObject module = new GameObject();
		box = module.AddComponent<QuestBoxModule>();

		// 各種パラメータセット
		box.num = num;
		box.mode = mode;
		box.intData = intData;
		box.target = target;
		box.functionName = functionID;
		box.isUsePool = isUsePool;
		box.data = data;
		box.parent = transform;
		box.color = color;
		box.position = position;

		// フレームの取り付け
		box.setFrame();

		return box;
	}
	public static QuestBoxModule Initialize(int num,GameObject target,string functionID,Mode mode,string data,Color color,int intData,Transform transform,Vector3 position) {
		// Pooling defaults to on only outside in-game mode.
		return Initialize(num,target,functionID,mode,data,color,intData,transform,position,!mResource.Mode.inGame);
	}
	public static QuestBoxModule Initialize(int num,Mode mode,string data,Color color,int intData,Transform transform,Vector3 position) {
		// With no target or function name, the box only displays: setFrame disables any collider
		// and send returns at once.
		return Initialize(num,null,null,mode,data,color,intData,transform,position);
	}

	/// <summary>
	/// フレームの設定
	/// </summary>
	protected override void setFrame() {
		// For an unknown quest key no widget is built, so title, explain, gotItem and clickFrame
		// stay null. setDisable and setHighlight dereference them and need a known key.
		if(!Setting.ColQuest.Data.ContainsKey(data)) { return; }

		// プールの呼び出し
		if(isUsePool) {
			pool = BoxObjectDequeue();
			// The object name is (9999-num)+"_"+ID. For example, num 3 and ID "Q01" give
			// "9996_Q01".
			mLayout.setObject(gameObject,Setting.InfomationBox.Design.clone.set(string.Empty+(9999-num)+"_"+Setting.ColQuest.Data[data].ID).set(position).set(parent));
			// Called after setObject has configured this GameObject, and passes its transform.
			BoxPoolStart(pool,transform);

			// 各種オブジェクトのセット(※Design→Infomation)
			mLayout.setSprite(pool.dummy,Setting.InfomationBox.Dummy.clone.set(pool.root.transform).set(UIBasicSprite.Type.Simple)); // Label Dummy 用
			// In this branch most widgets reuse the pool's sprites and labels and are parented to
			// pool.root. gotItem and the quest panel are still created new under this transform.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(pool.frame,Setting.InfomationBox.Background.clone.set(pool.root.transform)));
			// Created inactive; only setDisable shows it.
			gotItem             = mLayout.setLabel(Setting.InfomationBox.Artist.GotLabel.clone.set(transform).set(Localization.Get("QuestAchieved")).set(false));
			texture = mLayout.setTexture(pool.image,Setting.InfomationBox.Menu.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).set(pool.root.transform));

			if(mode == Mode.Quest) {
				// The quest panel is always created fresh, even when pooling, and holds intData
				// and the localized win label.
				Transform grp = mLayout.setPanel(Setting.InfomationBox.Quest.Design.clone.set(transform)).transform;
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Quest.Background.clone.set(grp)));
				mLayout.setLabelWidth(1.0f,Setting.InfomationBox.Quest.Number,mLayout.setLabel(Setting.InfomationBox.Quest.Number.clone.set(grp).set(string.Empty+intData)));
				mLayout.setLabelWidth(1.0f,Setting.InfomationBox.Quest.Label,mLayout.setLabel(Setting.InfomationBox.Quest.Label.clone.set(grp).set(Localization.Get("QuestWin"))));
			}

			clickFrame   = mLayout.setSprite(pool.click,Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0));
			title        = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,mLayout.setLabel(pool.label,Setting.InfomationBox.Menu.Title.clone.set(Setting.ColQuest.Data[data].getName()).set(pool.root.transform)));
			explain      = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,mLayout.setLabel(pool.val,Setting.InfomationBox.Menu.Label.clone.set(Setting.ColQuest.Data[data].getText()).set(pool.root.transform)));
			effectFGSprite = mLayout.setSprite(pool.effectFG,Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
			appearFGSprite = mLayout.setSprite(pool.appearFG,Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite  = mLayout.setSprite(pool.touchFG,Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(pool.root.transform).set(false));
			// The effect and appear sprites go one depth above the frame, and the touch sprite two
			// above, so the touch flash draws on top.
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth += 2;

			// エフェクトのロード
			effectFG  = EffectController<Flash>.Prewarm(effectFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectFG",new Flash(effectFGSprite,Setting.Common.Effect.TouchEffectMax,0,effectFGSprite.transform.localScale,effectFGSprite.transform.localScale*1.5f,Setting.Common.Effect.LightEffectTime,mTransform.EASETYPE.QUART_OUT));
			appearFG  = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectAppear",new Lighting(appearFGSprite,Setting.Common.Effect.LightEffectSize,Setting.Common.Effect.LightEffectOnTime,Setting.Common.Effect.LightEffectOffTime,mTransform.EASETYPE.QUAD_OUT));
			touchFG   = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectTouch",new TouchAppear(touchFGSprite,0,Setting.Common.Effect.TouchEffectMax,Setting.Common.Effect.TouchEffectEnd,Setting.Common.Effect.LightEffectOnTime,Setting.Common.Effect.LightEffectOffTime,mTransform.EASETYPE.QUINT_OUT));
			// The touch sprite starts at the TouchAppear start region with zero alpha, so nothing
			// shows until clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0.0f;
		} else {
			// オブジェクト作成
			mLayout.setObject(gameObject,Setting.InfomationBox.Design.clone.set(string.Empty+(9999-num)+"_"+Setting.ColQuest.Data[data].ID).set(position).set(parent));

			// 各種オブジェクトのセット(※Design→Infomation)
			mLayout.setSprite(Setting.InfomationBox.Dummy.clone.set(transform).set(UIBasicSprite.Type.Simple)); // Label Dummy 用
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Background.clone.set(transform)));
			gotItem  = mLayout.setLabel(Setting.InfomationBox.Artist.GotLabel.clone.set(transform).set(Localization.Get("QuestAchieved")).set(false));
			texture  = mLayout.setTexture(Setting.InfomationBox.Menu.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage)).set(transform));

			if(mode == Mode.Quest) {
				Transform grp = mLayout.setPanel(Setting.InfomationBox.Quest.Design.clone.set(transform)).transform;
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Quest.Background.clone.set(grp)));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile,mLayout.setSprite(Setting.InfomationBox.Quest.Background.clone.set(grp)));
				mLayout.setLabelWidth(1.0f,Setting.InfomationBox.Quest.Number,mLayout.setLabel(Setting.InfomationBox.Quest.Number.clone.set(grp).set(string.Empty+intData)));
				mLayout.setLabelWidth(1.0f,Setting.InfomationBox.Quest.Label,mLayout.setLabel(Setting.InfomationBox.Quest.Label.clone.set(grp).set(Localization.Get("QuestWin"))));
			}

			clickFrame    = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(transform).set(0));
			title         = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Title,mLayout.setLabel(Setting.InfomationBox.Menu.Title.clone.set(Setting.ColQuest.Data[data].getName()).set(transform)));
			explain       = mLayout.setLabelWidth(Setting.InfomationBox.Menu.Label,mLayout.setLabel(Setting.InfomationBox.Menu.Label.clone.set(Setting.ColQuest.Data[data].getText()).set(transform)));
			effectFGSprite= mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
			appearFGSprite= mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
			touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.set(UIBasicSprite.Type.Tiled).set(color).set(transform).set(false));
			effectFGSprite.depth++;
			appearFGSprite.depth++;
			touchFGSprite.depth += 2;

			// エフェクトのロード
			effectFG  = EffectController<Flash>.Prewarm(effectFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectFG",new Flash(effectFGSprite,Setting.Common.Effect.TouchEffectMax,0,effectFGSprite.transform.localScale,effectFGSprite.transform.localScale*1.5f,Setting.Common.Effect.LightEffectTime,mTransform.EASETYPE.QUART_OUT));
			appearFG  = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectAppear",new Lighting(appearFGSprite,Setting.Common.Effect.LightEffectSize,Setting.Common.Effect.LightEffectOnTime,Setting.Common.Effect.LightEffectOffTime,mTransform.EASETYPE.QUAD_OUT));
			touchFG   = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject,Setting.ColQuest.Data[data].ID+"LightEffectTouch",new TouchAppear(touchFGSprite,0,Setting.Common.Effect.TouchEffectMax,Setting.Common.Effect.TouchEffectEnd,Setting.Common.Effect.LightEffectOnTime,Setting.Common.Effect.LightEffectOffTime,mTransform.EASETYPE.QUINT_OUT));
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0.0f;
		}

		if(target != null) {
			// Only boxes with a target get a collider and become clickable.
			col = mLayout.AddWidgetCollider(gameObject,Setting.InfomationBox.ColSize);
			if(col != null) {col.enabled = true;}

			// The collider is registered with the window key manager or the main key manager,
			// chosen by isWindow, together with the collider size for keyboard selection.
			if(isWindow) {
				if(mResource.WinKeyManager != null) { mResource.WinKeyManager.set(KeyboardManager.Group.Main,gameObject,col.size); }
			} else {
				if(mResource.MainKeyManager != null) { mResource.MainKeyManager.set(KeyboardManager.Group.Main,gameObject,col.size); }
			}
		} else {
			// Without a target, any existing collider is switched off so the box ignores input.
			if(col != null) { col.enabled = false; }
		}
	}
	/// <summary>
	/// 破壊
	/// </summary>
	void OnDestroy() {
		// Pooled widgets are handed back only when this box took them from the pool.
		if(!isUsePool) { return; }

		BoxPoolEnd(pool);
	}
	/// <summary>
	/// 初期化
	/// </summary>
	protected bool isLoaded = true;
	/// <summary>
	/// Works only while isLoaded is false. It then polls each frame until mResource.Asset.images
	/// holds the quest image, assigns it to texture and sets isLoaded so that polling stops.
	/// </summary>
	void Update() {
		if(isLoaded) { return; }
		if(!Setting.ColQuest.Data.ContainsKey(data)) { return; }
		// Quests without an image name, or boxes without a texture, keep the placeholder.
		if(string.IsNullOrEmpty(Setting.ColQuest.Data[data].image) || texture == null) { return; }
		if(mResource.Asset.images.ContainsKey(Setting.ColQuest.Data[data].image)) {
			isLoaded = true;
			texture.mainTexture = mResource.Asset.images[Setting.ColQuest.Data[data].image];
		}
	}
	#endregion

	#region Display
	/// <summary>
	/// 反映(無効)
	/// </summary>
	public void setDisable() {
		// Marks the box as unavailable: it turns off input, recolours the frame, shows the
		// achieved label and greys out both texts.
		if(col != null) {
			col.enabled = false;
		}
		clickFrame.color = Setting.InfomationBox.DisableColor;
		gotItem.gameObject.SetActive(true);
		// The chained assignment gives the title and the explanation the same disabled colour.
		title.color = explain.color = Setting.InfomationBox.DisableFGColor;
	}
	/// <summary>
	/// 反映(ハイライト)
	/// </summary>
	public void setHighlight() {
		// Also turns off input, but only recolours the frame; the labels and the achieved marker
		// stay unchanged.
		if(col != null) {
			col.enabled = false;
		}
		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}
	#endregion

	#region Callback
	/// <summary>
	/// Hides the base set so that the call chain keeps the QuestBoxModule type.
	/// </summary>
	public new QuestBoxModule set(UIDragScrollView panel) { base.set(panel);return this; }
	public new QuestBoxModule set(mGestureWatcher panel) { base.set(panel);return this; }
	#endregion
}
