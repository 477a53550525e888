/*
 * Builds a tappable skill icon widget and handles its clicks and display state, using the
 * ItemModule base for input and effects. Every static Initialize overload ends in the
 * eleven-parameter one. That overload creates a GameObject, adds this component, copies the
 * arguments into fields and then calls setFrame. Overloads that omit the pool flag pass true only
 * when mResource.Mode.inGame is false. setFrame chooses a layout from type and from whether data
 * is a key in Setting.Ability.Data, filling sprites from a dequeued icon pool or creating new
 * children, then prewarms the touch effects and registers any collider with a keyboard manager.
 * For a real skill it starts a LoadImage, and Update polls the shared image cache until the
 * texture is there; clicks reach the caller through SendMessage on target, and OnDestroy returns a
 * dequeued pool.
 */
using System;
using UnityEngine;

/// <summary>
/// スキルアイコンクラス
/// </summary>
public class SkillIcon : ItemModule
{
	/// <summary>
	/// アイコンタイプ列挙型
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// None is grouped with the missing-data case in setFrame, so it draws a blank frame with
		/// an add sprite and no collider, whatever data holds. Each *Window value is handled like
		/// its partner except that it sets isWindow, which among other things sends key
		/// registration to WinKeyManager.
		/// </summary>
		None = 0,
		Empty,
		Disable,
		/// <summary>
		/// setFrame adds no collider for Disable, EmptyDisable or their window forms, so they take
		/// no taps and are never registered with a key manager.
		/// </summary>
		EmptyDisable,
		Normal,
		Leader,
		EmptyWindow,
		DisableWindow,
		EmptyDisableWindow,
		NormalWindow,
		LeaderWindow,
		/// <summary>
		/// The two leader-disable values draw the leader banner in the disable colours, but
		/// otherwise follow the ordinary path: a Select-sized collider, the option badge, and no
		/// AbilityNumber change in send.
		/// </summary>
		LeaderDisable,
		LeaderWindowDisable
	}

	// Public
	public Type type;
	/// <summary>
	/// Read in setFrame to choose between the pooled and unpooled build paths, and in OnDestroy to
	/// decide whether the pool is returned.
	/// </summary>
	public bool isUsePool;			                    // Resources上のObject再利用フラグ

	// Pool
	protected ItemModule.IconPoolStructure pool;

	/// <summary>
	/// Written to the AbilityNumber mode value when an Empty or Normal icon is clicked; the
	/// decorative overloads pass 0.
	/// </summary>
	public int num;									    // 番号
	/// <summary>
	/// Key into Setting.Ability.Data. A null, empty or unknown key sends every type except the
	/// Empty and EmptyDisable ones to the placeholder layout. It also prefixes the effect names
	/// given to Prewarm.
	/// </summary>
	public string data;				                    // データ名称
	/// <summary>
	/// When non-empty, uri is the SendMessage argument in place of data.
	/// </summary>
	public string uri;                                 // データURI情報
	/// <summary>
	/// Filled only in the real-skill branch of setFrame; Update reads its image name.
	/// </summary>
	public FixedSetting.Ability skill;				        // スキルデータ
	/// <summary>
	/// When set, the LoadImage component is attached here instead of to the icon itself.
	/// </summary>
	public GameObject loader;							// ローダーオブジェクト
	/// <summary>
	/// Holds the skill's attribution colour, or the Select colour for the non-skill layouts; the
	/// non-leader effect sprites are tinted with it.
	/// </summary>
	public Color color;	                                // カラー値
	/// <summary>
	/// Built only by the Empty and real-skill layouts; setSelect recolours it.
	/// </summary>
	public UISprite bg;									// 背景スプライト
	/// <summary>
	/// setFrame reads it only to decide whether a new collider starts enabled; setActive,
	/// setDisable and setHidden keep it in step with the collider.
	/// </summary>
	public bool isDisable;								// 非表示フラグ
	/// <summary>
	/// setSelect sets it to true; nothing in this class clears it or reads it.
	/// </summary>
	public bool isSelect;								// 選択表示フラグ

	// Protected
	protected UITexture texture;							// メインテクスチャ
	protected UISprite frame;								// 枠スプライト
	protected UISprite iconFrame;							// アイコンフレームスプライト
	protected UISprite icon;								// アイコンスプライト
	/// <summary>
	/// Shows the localized Star text followed by the integer rarity; for example, rank 4 gives that
	/// text with 4 appended.
	/// </summary>
	protected UILabel rank;								// レアリティラベル
	/// <summary>
	/// Assigned only in the Empty and Disable layouts; setHidden hides it.
	/// </summary>
	protected UISprite add;									// 追加スプライト

	/// <summary>
	/// Built hidden in every layout and greyed for the disabled types; setFav and setCheck show it.
	/// </summary>
	public UISprite fav;									// お気に入りスプライト
	/// <summary>
	/// Built for every type except Leader and LeaderWindow, so setOption does nothing on those two.
	/// </summary>
	protected GameObject option;							// オプションオブジェクト
	protected UISprite optionBG;							// オプション背景スプライト
	protected UILabel optionLabel;						// オプションラベル

	/// <summary>
	/// Starts as true so that Update idles; setFrame clears it only when it starts an image load
	/// for a real skill.
	/// </summary>
	protected bool isLoaded = true;						// 読み込み状態フラグ

	/// <summary>
	/// クリック時の処理
	/// </summary>
	public override void send()
	{
		// スクリプト有効確認
		if (enabled == false) {
			// A disabled component ignores clicks; clickExec reaches this point without a check of
			// its own.
			return;
		}

		// メッセージ送信対象存在確認
		if (target == null || functionName == null) {
			// Decorative icons, which the overloads create with a null target and functionName,
			// stop here without touching mode data.
			return;
		}
		
		// モードデータのセット
		if ((type == Type.Leader) || (type == Type.LeaderWindow)) {
			// リーダースキル
			mResource.Mode.set("AbilityNumber", -1);
		}
		else if ((type == Type.Empty) || (type == Type.EmptyWindow)) {
			// アイコン無し
			mResource.Mode.set("AbilityNumber", num);
		}
		else if ((type == Type.Normal) || (type == Type.NormalWindow)) {
			// 通常
			mResource.Mode.set("AbilityNumber", num);
		}

		// メッセージ送信
		if (data == null && uri == null) {
			// By this point AbilityNumber has been set to -1 for Leader types and to num for Empty
			// and Normal types, and left as it was for every other type. With both payload strings
			// null, the handler is called with no argument, and the default SendMessage option
			// makes Unity log an error if no receiver exists.
			target.SendMessage(functionName);
		}
		else {
			// An empty or null uri falls back to data: uri "" with data "abc" sends "abc", while a
			// null data with an empty uri sends null.
			target.SendMessage(functionName, (string.IsNullOrEmpty(uri)) ? data : uri);
		}

		// 処理内容を継承先に移行
		base.send();
	}
	
	/// <summary>
	/// 長押しクリック時の処理
	/// </summary>
	public override void sendLong()
	{
		// スクリプト有効確認
		if (enabled == false) {
			// Uses the same guards as send, but the long-press path sets no AbilityNumber and does
			// not call base.send.
			return;
		}

		// メッセージ送信対象存在確認
		if (target == null || functionName == null) {
			return;
		}
		
		// メッセージ送信
		if (data == null && uri == null) {
			// The handler name gets a _long suffix, so OnSkill becomes OnSkill_long;
			// DontRequireReceiver lets targets without that method ignore the message.
			target.SendMessage(functionName + "_long", SendMessageOptions.DontRequireReceiver);
		}
		else {
			// The payload is chosen as in send: uri when non-empty, otherwise data.
			target.SendMessage(functionName + "_long", (string.IsNullOrEmpty(uri)) ? data : uri, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// クリック開始時の処理
	/// </summary>
	public override void clickDown()
	{
		// スクリプト有効確認
		if (enabled == false) {
			// touchFG is created by setFrame, so this relies on Initialize having run first.
			return;
		}

		// タッチエフェクトを開始
		touchFG.Play(1000, touchFG.effect, new EffectController.EffectOption[] {
			EffectController.EffectOption.Disable,
		});
	}

	/// <summary>
	/// クリック終了時の処理
	/// </summary>
	public override void clickUp()
	{
		// スクリプト有効確認
		if (enabled == false) {
			// Only the enabled guard runs here; no effect is stopped.
			return;
		}
	}

	/// <summary>
	/// クリック実行時の処理
	/// </summary>
	public override void clickExec()
	{
		// Delegates to send, which performs the enabled and target checks.
		send();
	}

	// 初期化処理（標準）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, UIDragScrollView scrollView, Vector3 position, Transform transform, GameObject loader, bool isUsePool)
	{
		// アイコン生成
		GameObject instance = new GameObject();
		// Fields are assigned after AddComponent, and setFrame is called only once every field it
		// reads has been set.
		SkillIcon icon = instance.AddComponent<SkillIcon>();

		// プロパティ（基礎情報）登録
		icon.type = type;
		icon.loader = loader;
		icon.num = num;
		// Decides in setFrame which build path runs and in OnDestroy whether the pool is returned.
		icon.isUsePool = isUsePool;

		// プロパティ（レイアウト）登録
		icon.parent = transform;
		// setFrame uses parent and position when it places the root object through
		// Setting.SkillIcon.Design.
		icon.position = position;
		icon.scrollPanel = scrollView;

		// プロパティ（イベント）登録
		icon.data = data;
		// setFrame adds a collider only when target and functionName are both non-null.
		icon.target = target;
		icon.functionName = functionName;
		icon.uri = uri;

		// アイコン描画
		icon.setFrame();

		// 結果を返す
		return icon;
	}

	// 初期化処理（独自ロード拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, UIDragScrollView scrollView, Vector3 position, Transform transform)
	{
		// Passes no loader and derives the pool flag as !mResource.Mode.inGame, so icons are
		// pooled only outside the game mode.
		return Initialize(num, target, functionName, type, data, uri, scrollView, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（ドラッグ抜き）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, string data, string uri, Vector3 position, Transform transform)
	{
		// Type defaults to Normal, and there is no drag panel.
		return Initialize(num, target, functionName, Type.Normal, data, uri, null, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（ドラッグ抜き＋タイプ指定有り）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform)
	{
		// Keeps the caller's type but has no drag panel and no loader.
		return Initialize(num, target, functionName, type, data, uri, null, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（ドラッグ抜き＋タイプ指定有り＋ローダー指定）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, GameObject loader)
	{
		// Keeps the loader, so LoadImage is attached to it instead of to the icon.
		return Initialize(num, target, functionName, type, data, uri, null, position, transform, loader, !mResource.Mode.inGame);
	}

	// 初期化処理（プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, string data, string uri, UIDragScrollView scrollView, Vector3 position, Transform transform)
	{
		// Normal type with a drag panel; the pool flag is derived from the game mode.
		return Initialize(num, target, functionName, Type.Normal, data, uri, scrollView, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（装飾用）
	public static SkillIcon Initialize(string data, string uri, Vector3 position, Transform transform)
	{
		// Decorative form: num 0 and a null target and functionName, so setFrame adds no collider
		// and send returns early.
		return Initialize(0, null, null, Type.Normal, data, uri, null, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（装飾用＋タイプ指定）
	public static SkillIcon Initialize(Type type, string data, string uri, Vector3 position, Transform transform)
	{
		// Decorative form that keeps the caller's type.
		return Initialize(0, null, null, type, data, uri, null, position, transform, null, !mResource.Mode.inGame);
	}

	// 初期化処理（プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, UIDragScrollView scrollView, Vector3 position, Transform transform, bool isUsePool)
	{
		// Same as the drag-panel overload, but the caller sets the pool flag.
		return Initialize(num, target, functionName, type, data, uri, scrollView, position, transform, null, isUsePool);
	}

	// 初期化処理（ドラッグ抜き＋プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, string data, string uri, Vector3 position, Transform transform, bool isUsePool)
	{
		return Initialize(num, target, functionName, Type.Normal, data, uri, null, position, transform, null, isUsePool);
	}

	// 初期化処理（ドラッグ抜き＋タイプ指定有り＋プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, bool isUsePool)
	{
		// Routes through the loader overload below with a null loader, and that overload supplies
		// the null drag panel.
		return Initialize(num, target, functionName, type, data, uri, position, transform, null, isUsePool);
	}

	// 初期化処理（ドラッグ抜き＋タイプ指定有り＋ローダー指定＋プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, Type type, string data, string uri, Vector3 position, Transform transform, GameObject loader, bool isUsePool)
	{
		// Fills in a null drag panel and forwards everything else unchanged.
		return Initialize(num, target, functionName, type, data, uri, null, position, transform, loader, isUsePool);
	}

	// 初期化処理（プールフラグ拡張）
	public static SkillIcon Initialize(int num, GameObject target, string functionName, string data, string uri, UIDragScrollView scrollView, Vector3 position, Transform transform, bool isUsePool)
	{
		// Normal type with a drag panel and a caller-chosen pool flag.
		return Initialize(num, target, functionName, Type.Normal, data, uri, scrollView, position, transform, null, isUsePool);
	}

	// 初期化処理（装飾用＋プールフラグ拡張）
	public static SkillIcon Initialize(string data, string uri, Vector3 position, Transform transform, bool isUsePool)
	{
		// Decorative Normal icon with a caller-chosen pool flag.
		return Initialize(0, null, null, Type.Normal, data, uri, null, position, transform, null, isUsePool);
	}

	// 初期化処理（装飾用＋タイプ指定＋プールフラグ拡張）
	public static SkillIcon Initialize(Type type, string data, string uri, Vector3 position, Transform transform, bool isUsePool)
	{
		// Decorative icon with the caller's type and pool flag.
		return Initialize(0, null, null, type, data, uri, null, position, transform, null, isUsePool);
	}

	// フレームセット
	protected override void setFrame()
	{
		// Both halves build the same layouts. This half takes an IconPoolStructure, places the
		// root object, runs IconPoolStart, then fills the pool's ready-made frame, icon, image and
		// effect objects; the other half creates new children under this object.
		if (isUsePool) {
			// プール使用
			pool = IconObjectDequeue();

			// Empty types are tested before data, so they need no skill entry. They show a frame,
			// an add sprite and a tiled background, and take a collider when target and
			// functionName are set.
			if ((type == Type.Empty) || (type == Type.EmptyWindow)) {
				// モード補正
				if (type == Type.EmptyWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// プレハブのスタートアップ処理
				IconPoolStart(pool, transform);

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(pool.frame, Setting.SkillIcon.Frame.clone.set(pool.root.transform)));
				add = mLayout.setSprite(pool.icon, Setting.SkillIcon.Add.clone.set(pool.root.transform));

				// バックグラウンドスプライト初期化
				bg = mLayout.setSprite(pool.click, Setting.SkillIcon.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0));

				// コライダー追加
				if (target != null && functionName != null) {
					// The collider is sized from Select.scale; when it is absent, key manager
					// registration at the end is skipped.
					col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Select.scale);
				}

				// コライダー有効化
				if (isDisable == false && col != null) {
					// Initialize assigns no isDisable before it calls setFrame, so on that path a
					// new collider is enabled.
					col.enabled = true;
				}
			}
			else if ((type == Type.EmptyDisable) || (type == Type.EmptyDisableWindow)) {
				// モード補正
				if (type == Type.EmptyDisableWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// プレハブのスタートアップ処理
				IconPoolStart(pool, transform);

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(pool.frame, Setting.SkillIcon.Frame.clone.set(pool.root.transform)));
			}
			else if (type == Type.None || string.IsNullOrEmpty(data) || Setting.Ability.Data.ContainsKey(data) == false) {
				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// プレハブのスタートアップ処理
				IconPoolStart(pool, transform);

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(pool.frame, Setting.SkillIcon.Frame.clone.set(pool.root.transform)));
				// The placeholder layout also catches Disable, Normal and Leader types whose data
				// is missing or unknown. Its add sprite is drawn but not stored in add, so
				// setHidden does not reach it.
				mLayout.setSprite(pool.icon, Setting.SkillIcon.Add.clone.set(pool.root.transform));
			}
			else if ((type == Type.Disable) || (type == Type.DisableWindow)) {
				// モード補正
				if (type == Type.DisableWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// プレハブのスタートアップ処理
				IconPoolStart(pool, transform);

				// 装飾アイテムビルド（ローダーなし）
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(pool.frame, Setting.SkillIcon.Frame.clone.set(pool.root.transform).set(50)));
				// The Disable layout builds the Empty frame and add sprite, passing 50 to both
				// settings, but no background and no collider.
				add = mLayout.setSprite(pool.icon, Setting.SkillIcon.Add.clone.set(pool.root.transform).set(50));
			}
			else {
				// モード補正
				if (type == Type.NormalWindow || type == Type.LeaderWindow || type == Type.LeaderWindowDisable) isWindow = true;

				// スキルデータ
				skill = Setting.Ability.Data[data];

				// 色データセット
				color = mParams.attributionColor[(int)skill.ability.attribution];

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// プレハブのスタートアップ処理
				IconPoolStart(pool, transform);

				// 装飾アイテムビルド
				texture = mLayout.setTexture(pool.image, Setting.SkillIcon.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill)).set(color).set(pool.root.transform).set(true));

				// 画像のロード
				// NOTE: アイコン情報がローカルになければ、サーバーから取得します
				if (loader != null) {
					// Reached only when data is a key in Setting.Ability.Data, because the
					// placeholder branch filtered out the rest; skill and its attribution colour
					// come from that entry.
					isLoaded = false;
					// The texture starts as the alternative skill image, and Update swaps in the
					// real one once mResource.Asset.images holds a key equal to skill.image.
					loader.AddComponent<LoadImage>().init(skill.image, LoadImage.getURL(LoadImage.Type.SkillIcon), skill.image, skill.image, Setting.SkillIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
				}
				else {
					isLoaded = false;
					// Without a loader, the LoadImage component sits on the icon itself and is
					// destroyed along with it.
					this.gameObject.AddComponent<LoadImage>().init(skill.image, LoadImage.getURL(LoadImage.Type.SkillIcon), skill.image, skill.image, Setting.SkillIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
				}

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(pool.frame, Setting.SkillIcon.Frame.clone.set(pool.root.transform).set(mLayout.color(mParams.attributionColor[(int)skill.ability.attribution], Setting.SkillIcon.Frame.color.a)).set(true)));
				// The dummy sprite and the rank label are built for every real-skill type, leader
				// or not.
				mLayout.setSprite(pool.dummy, Setting.SkillIcon.Dummy.clone.set(pool.root.transform).set(true));
				// The frame colour keeps the Frame setting's alpha but takes its colour from the
				// skill's attribution.
				rank = mLayout.setLabel(pool.val, Setting.SkillIcon.Rank.clone.set(Localization.Get("Star") + (int)skill.ability.rank).set(pool.root.transform).set(true));

				// タイプ別の加工
				if ((type == Type.Leader) || (type == Type.LeaderWindow)) {
					// リーダースキル装飾
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.SkillIcon.Leader.Frame.clone.set(this.gameObject.transform)));
					// Leader types add a tiled frame, the fixed LEADERSKILL title, the skill name
					// from skill.text.name, a line and a background. Even in pooled mode these are
					// new objects parented to this object, not to the pool root.
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Title, mLayout.setLabel(Setting.SkillIcon.Leader.Title.clone.set("LEADERSKILL").set(this.gameObject.transform)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Label, mLayout.setLabel(Setting.SkillIcon.Leader.Label.clone.set(skill.text.name).set(this.gameObject.transform)));
					mLayout.setSprite(Setting.SkillIcon.Leader.Line.clone.set(this.gameObject.transform));
					mLayout.setSprite(Setting.SkillIcon.Leader.Background.clone.set(this.gameObject.transform));
				}
				else if ((type == Type.LeaderDisable) || (type == Type.LeaderWindowDisable)) {
					// リーダースキル装飾（無効）
					texture.color = Setting.SkillIcon.DisableColor;
					// Disabled leaders recolour the texture, frame and rank already built above,
					// then draw the same banner with the disable colour settings.
					frame.color = Setting.SkillIcon.DisableColor;
					rank.color = Setting.SkillIcon.DisableColor;
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.SkillIcon.Leader.Frame.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableColor)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Title, mLayout.setLabel(Setting.SkillIcon.Leader.Title.clone.set("LEADERSKILL").set(Setting.SkillIcon.DisableEffectColor).set(this.gameObject.transform)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Label, mLayout.setLabel(Setting.SkillIcon.Leader.Label.clone.set(skill.text.name).set(Setting.SkillIcon.DisableEffectColor).set(this.gameObject.transform)));
					mLayout.setSprite(Setting.SkillIcon.Leader.Line.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableEffectColor));
					mLayout.setSprite(Setting.SkillIcon.Leader.Background.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableBGColor));
				}

				// バックグラウンドスプライト初期化
				bg = mLayout.setSprite(pool.click, Setting.SkillIcon.Select.clone.set(UIBasicSprite.Type.Tiled).set(pool.root.transform).set(0).set(true));

				// コライダー追加
				if (type == Type.Leader || type == Type.LeaderWindow) {
					if (target != null && functionName != null) {
						// The leader collider uses Leader.ColSize and Leader.ColOffset instead of
						// the Select scale.
						col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Leader.ColSize, Setting.SkillIcon.Leader.ColOffset);
					}
				}
				else {
					if (target != null && functionName != null) {
						// Every other real-skill type, including the leader-disable ones, gets the
						// Select-sized collider.
						col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Select.scale);
					}
				}

				// コライダー有効化
				if (isDisable == false && col != null) {
					// Enabled under the same rule as the Empty layout.
					col.enabled = true;
				}
			}

			// タッチメニュー装飾
			if ((type == Type.Leader) || (type == Type.LeaderWindow)) {
				// Leader and LeaderWindow get three Leader.Select effect sprites and no option
				// object. Every other type gets the option badge plus three Select sprites tinted
				// with color.
				effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.SkillIcon.Leader.Select.clone.set(pool.root.transform).set(false));
				// The appear sprite also receives TouchEffectMax in its setting.
				appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.SkillIcon.Leader.Select.clone.set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.SkillIcon.Leader.Select.clone.set(pool.root.transform).set(false));
			}
			else {
				// option starts inactive; setOption fills and shows it.
				option = mLayout.setObject(pool.option, Setting.SkillIcon.Option.Design.clone.set(pool.root.transform).set(false));
				optionBG = mLayout.setSprite(pool.optionBG, Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform));
				optionLabel = mLayout.setLabelWidth(Setting.SkillIcon.Option.Label, mLayout.setLabel(pool.optionLabel, Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform)));
				effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.SkillIcon.Select.clone.set(color).set(pool.root.transform).set(false));
				appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.SkillIcon.Select.clone.set(color).set(pool.root.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.SkillIcon.Select.clone.set(color).set(pool.root.transform).set(false));
			}

			// お気に入り装飾
			fav = mLayout.setSprite(pool.favicon, Setting.SkillIcon.Fav.clone.set(pool.root.transform).set(false));
			// Each type with Disable in its name greys the hidden favourite mark.
			if (type == Type.Disable || type == Type.DisableWindow || type == Type.EmptyDisable || type == Type.EmptyDisableWindow || type == Type.LeaderDisable || type == Type.LeaderWindowDisable) {
				fav.color = Setting.SkillIcon.DisableColor;
			}

			// エフェクトのレイヤー設定
			effectFGSprite.depth += 1;
			appearFGSprite.depth += 1;
			touchFGSprite.depth += 2;

			// エフェクトの初期化
			effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
			// The touch sprite starts fully transparent at TouchAppear.Start, so it stays
			// invisible until clickDown plays touchFG.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0.0f;
		}
		else {
			// プール未使用
			if ((type == Type.Empty) || (type == Type.EmptyWindow)) {
				// モード補正
				if (type == Type.EmptyWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.SkillIcon.Frame.clone.set(this.gameObject.transform)));
				// The unpooled Empty layout matches the pooled one, but creates each sprite as a
				// new child of this object.
				add = mLayout.setSprite(Setting.SkillIcon.Add.clone.set(this.gameObject.transform));

				// バックグラウンドスプライト初期化
				bg = mLayout.setSprite(Setting.SkillIcon.Select.clone.set(UIBasicSprite.Type.Tiled).set(this.gameObject.transform).set(0));

				// コライダー追加
				if (target != null && functionName != null) {
					// Same collider rule as the pooled path: target and functionName must both be
					// set.
					col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Select.scale);
				}

				// コライダー有効化
				if (isDisable == false && col != null) {
					col.enabled = true;
				}
			}
			else if ((type == Type.EmptyDisable) || (type == Type.EmptyDisableWindow)) {
				// モード補正
				if (type == Type.EmptyDisableWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.SkillIcon.Frame.clone.set(this.gameObject.transform)));
			}
			else if (type == Type.None || string.IsNullOrEmpty(data) || Setting.Ability.Data.ContainsKey(data) == false) {
				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.SkillIcon.Frame.clone.set(this.gameObject.transform)));
				// As in the pooled path, the placeholder's add sprite is not kept in add.
				mLayout.setSprite(Setting.SkillIcon.Add.clone.set(this.gameObject.transform));
			}
			else if ((type == Type.Disable) || (type == Type.DisableWindow)) {
				// モード補正
				if (type == Type.DisableWindow) isWindow = true;

				// 色データセット
				color = Setting.SkillIcon.Select.color;

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// 装飾アイテムビルド（ローダーなし）
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.SkillIcon.Frame.clone.set(this.gameObject.transform).set(50)));
				// The Disable layout again builds no background and no collider.
				add = mLayout.setSprite(Setting.SkillIcon.Add.clone.set(this.gameObject.transform).set(50));
			}
			else {
				// モード補正
				if (type == Type.NormalWindow || type == Type.LeaderWindow || type == Type.LeaderWindowDisable) isWindow = true;

				// スキルデータ
				skill = Setting.Ability.Data[data];

				// 色データセット
				color = mParams.attributionColor[(int)skill.ability.attribution];

				// 親アイテムビルド＋位置をセット
				mLayout.setObject(this.gameObject, Setting.SkillIcon.Design.clone.set(parent).set(position));

				// 装飾アイテムビルド
				texture = mLayout.setTexture(Setting.SkillIcon.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill)).set(color).set(this.gameObject.transform));

				// 画像のロード
				// NOTE: アイコン情報がローカルになければ、サーバーから取得します
				if (loader != null) {
					// Same loading scheme as the pooled path: isLoaded is cleared so that Update
					// starts polling for skill.image.
					isLoaded = false;
					loader.AddComponent<LoadImage>().init(skill.image, LoadImage.getURL(LoadImage.Type.SkillIcon), skill.image, skill.image, Setting.SkillIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
				}
				else {
					isLoaded = false;
					this.gameObject.AddComponent<LoadImage>().init(skill.image, LoadImage.getURL(LoadImage.Type.SkillIcon), skill.image, skill.image, Setting.SkillIcon.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
				}

				// 装飾アイテムビルド
				frame = mLayout.setSpriteAttribute(mLayout.SpriteType.None, mLayout.setSprite(Setting.SkillIcon.Frame.clone.set(this.gameObject.transform).set(mLayout.color(mParams.attributionColor[(int)skill.ability.attribution], Setting.SkillIcon.Frame.color.a))));
				// Unlike the pooled path, no extra true is passed to the frame, dummy, rank or
				// background settings.
				mLayout.setSprite(Setting.SkillIcon.Dummy.clone.set(this.gameObject.transform));
				rank = mLayout.setLabel(Setting.SkillIcon.Rank.clone.set(Localization.Get("Star") + (int)skill.ability.rank).set(this.gameObject.transform));

				// タイプ別の加工
				if ((type == Type.Leader) || (type == Type.LeaderWindow)) {
					// リーダースキル装飾
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.SkillIcon.Leader.Frame.clone.set(this.gameObject.transform)));
					// The leader banner is built exactly as in the pooled path.
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Title, mLayout.setLabel(Setting.SkillIcon.Leader.Title.clone.set("LEADERSKILL").set(this.gameObject.transform)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Label, mLayout.setLabel(Setting.SkillIcon.Leader.Label.clone.set(skill.text.name).set(this.gameObject.transform)));
					mLayout.setSprite(Setting.SkillIcon.Leader.Line.clone.set(this.gameObject.transform));
					mLayout.setSprite(Setting.SkillIcon.Leader.Background.clone.set(this.gameObject.transform));
				}
				else if ((type == Type.LeaderDisable) || (type == Type.LeaderWindowDisable)) {
					// リーダースキル装飾（無効）
					texture.color = Setting.SkillIcon.DisableColor;
					// Disabled leaders are greyed in the same order as in the pooled path, so
					// texture, frame and rank must already exist here.
					frame.color = Setting.SkillIcon.DisableColor;
					rank.color = Setting.SkillIcon.DisableColor;
					mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.SkillIcon.Leader.Frame.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableColor)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Title, mLayout.setLabel(Setting.SkillIcon.Leader.Title.clone.set("LEADERSKILL").set(Setting.SkillIcon.DisableEffectColor).set(this.gameObject.transform)));
					mLayout.setLabelWidth(1.0f, Setting.SkillIcon.Leader.Label, mLayout.setLabel(Setting.SkillIcon.Leader.Label.clone.set(skill.text.name).set(Setting.SkillIcon.DisableEffectColor).set(this.gameObject.transform)));
					mLayout.setSprite(Setting.SkillIcon.Leader.Line.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableEffectColor));
					mLayout.setSprite(Setting.SkillIcon.Leader.Background.clone.set(this.gameObject.transform).set(Setting.SkillIcon.DisableBGColor));
				}

				// バックグラウンドスプライト初期化
				bg = mLayout.setSprite(Setting.SkillIcon.Select.clone.set(UIBasicSprite.Type.Tiled).set(this.gameObject.transform).set(0));

				// コライダー追加
				if (type == Type.Leader || type == Type.LeaderWindow) {
					if (target != null && functionName != null) {
						// The leader collider is sized from the Leader settings; every other type
						// uses Select.scale.
						col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Leader.ColSize, Setting.SkillIcon.Leader.ColOffset);
					}
				}
				else {
					if (target != null && functionName != null) {
						col = mLayout.AddWidgetCollider(this.gameObject, Setting.SkillIcon.Select.scale);
					}
				}

				// コライダー有効化
				if (isDisable == false && col != null) {
					col.enabled = true;
				}
			}

			// タッチメニュー装飾
			if ((type == Type.Leader) || (type == Type.LeaderWindow)) {
				// Leader and LeaderWindow again skip the option badge.
				effectFGSprite = mLayout.setSprite(Setting.SkillIcon.Leader.Select.clone.set(this.gameObject.transform).set(false));
				appearFGSprite = mLayout.setSprite(Setting.SkillIcon.Leader.Select.clone.set(this.gameObject.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(Setting.SkillIcon.Leader.Select.clone.set(this.gameObject.transform).set(false));
			}
			else {
				// Here option is created fresh instead of taken from pool.option.
				option = mLayout.setObject(Setting.SkillIcon.Option.Design.clone.set(this.gameObject.transform).set(false));
				optionBG = mLayout.setSprite(Setting.SkillIcon.Option.Frame.clone.set(UIBasicSprite.Type.Sliced).set(option.transform));
				optionLabel = mLayout.setLabelWidth(Setting.SkillIcon.Option.Label, mLayout.setLabel(Setting.SkillIcon.Option.Label.clone.set(string.Empty).set(option.transform)));
				effectFGSprite = mLayout.setSprite(Setting.SkillIcon.Select.clone.set(color).set(this.gameObject.transform).set(false));
				appearFGSprite = mLayout.setSprite(Setting.SkillIcon.Select.clone.set(color).set(this.gameObject.transform).set(false).set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(Setting.SkillIcon.Select.clone.set(color).set(this.gameObject.transform).set(false));
			}

			// お気に入り装飾
			fav = mLayout.setSprite(Setting.SkillIcon.Fav.clone.set(this.gameObject.transform).set(false));
			// Greying the favourite mark follows the same list of disabled types.
			if (type == Type.Disable || type == Type.DisableWindow || type == Type.EmptyDisable || type == Type.EmptyDisableWindow || type == Type.LeaderDisable || type == Type.LeaderWindowDisable) {
				fav.color = Setting.SkillIcon.DisableColor;
			}

			// エフェクトのレイヤー設定
			effectFGSprite.depth += 1;
			appearFGSprite.depth += 1;
			touchFGSprite.depth += 2;

			// エフェクトの初期化
			effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, data + "LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale * 1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
			appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, data + "LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
			touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
			// The touch sprite starts hidden until clickDown plays it.
			touchFGSprite.drawRegion = TouchAppear.Start;
			touchFGSprite.alpha = 0.0f;
		}
		
		// 操作対象に加える
		if (type == Type.Leader || type == Type.LeaderWindow) {
			// リーダースキル（特殊な処理）
			if (col != null) {
				// Only icons with a collider are registered for keyboard focus. Leader types use
				// the Leader.Select position, shifted 25 units left in window mode; a Select x of
				// 100 registers at 75.
				if (isWindow) {
					// 小窓モード
					if (mResource.WinKeyManager != null) {
						// Window icons register with WinKeyManager; if it is null, registration is
						// skipped.
						mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, Setting.SkillIcon.Leader.Select.position - new Vector3(25f, 0, 0), col.size);
					}
				}
				else {
					// 通常
					if (mResource.MainKeyManager != null) {
						// Non-window leaders register at the unshifted Leader.Select position.
						mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, Setting.SkillIcon.Leader.Select.position, col.size);
					}
				}
			}
		}
		else {
			// 通常
			if (col != null) {
				if (isWindow) {
					// 小窓モード
					if (mResource.WinKeyManager != null) {
						// Non-leader icons register by collider size alone, with no position.
						mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
				}
				else {
					// 通常
					if (mResource.MainKeyManager != null) {
						// When MainKeyManager is null, non-window icons are left unregistered.
						mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
				}
			}
		}
	}

	/// <summary>
	/// オブジェクト破棄時の処理
	/// </summary>
	private void OnDestroy()
	{
		// 使用していない場合
		if (isUsePool == false) {
			// Unpooled icons own their children, so nothing is handed back. Pooled ones return,
			// through IconPoolEnd, the structure that setFrame dequeued.
			return;
		}
		
		/*
		 * プールタイプの場合
		 */
		
		// プール解放処理
		IconPoolEnd(pool);
	}


	/// <summary>
	/// お気に入りチェックマーク表示状態を設定
	/// </summary>
	/// <param name="check">表示状態</param>
	public void setCheck(bool check = true)
	{
		// Does nothing until setFrame has built fav.
		if (fav == null) return;
		
		// Replaces the favourite sprite with a green check. setFav later changes only visibility,
		// so the check look stays.
		fav.spriteName = "CheckIcon";
		fav.color = Setting.ColorSet.Green.c;
		
		// check false hides the mark but keeps the check sprite and colour.
		fav.gameObject.SetActive(check);
	}
	
	/// <summary>
	/// お気に入りマーク表示状態を設定
	/// </summary>
	/// <param name="isFav">表示状態</param>
	public void setFav(bool isFav)
	{
		if (fav == null) return;
		
		// Changes visibility only; the sprite name and colour stay as setFrame or setCheck left
		// them.
		fav.gameObject.SetActive(isFav);
	}
	
	/// <summary>
	/// オプションを設定
	/// </summary>
	/// <param name="label">表示ラベル</param>
	public void setOption(string label)
	{
		// Uses the CharactorIcon option colours, not SkillIcon ones.
		setOption(label, Setting.CharactorIcon.Option.Frame.color, Setting.CharactorIcon.Option.Label.color);
	}
	
	/// <summary>
	/// オプションを設定
	/// </summary>
	/// <param name="label">表示ラベル</param>
	/// <param name="bgColor">フレーム色</param>
	/// <param name="fgColor">文字色</param>
	public void setOption(string label, Color bgColor, Color fgColor)
	{
		// option is null for Leader and LeaderWindow, so those icons ignore options; optionBG and
		// optionLabel are built together with option.
		if (option == null) return;

		optionLabel.text = label;
		optionBG.color = bgColor;
		optionLabel.color = fgColor;
		// Makes visible the option object that setFrame created inactive.
		option.SetActive(true);
	}
	
	/// <summary>
	/// アイコン状態をアクティブ化する
	/// </summary>
	public void setActive()
	{
		// Restores only the flag and the collider; colours greyed by setHidden and a hidden add
		// sprite stay as they are.
		isDisable = false;

		// コライダーを有効化する
		if (col != null) {
			col.enabled = true;
		}
		
		// コライダーを有効化する
		if (col != null) {
			// Icons with no collider only get the flag changed.
			col.enabled = true;
		}
	}
	
	/// <summary>
	/// アイコン状態を無効化する
	/// </summary>
	public void setDisable()
	{
		// Leaves the visuals unchanged and only stops input.
		isDisable = true;

		// コライダーを無効化する
		if (col != null) {
			col.enabled = false;
		}
		
		// コライダーを無効化する
		if (col != null) {
			// Icons with no collider only get the flag changed.
			col.enabled = false;
		}
	}

	/// <summary>
	/// アイコン状態を非表示にする
	/// </summary>
	public void setHidden()
	{
		// Like setDisable, it stops input, and it also hides add and greys the visuals.
		isDisable = true;

		// コライダーを無効化する
		if (col != null) {
			col.enabled = false;
		}
		
		// コライダーを無効化する
		if (col != null) {
			col.enabled = false;
		}

		// 追加アイコンを非表示にする
		if (add != null) {
			// Only the add sprite stored by the Empty and Disable layouts is hidden.
			add.cachedGameObject.SetActive(false);
		}

		// 装飾をグレーにする
		if (texture != null) texture.color = Setting.SkillIcon.DisableBGColor;
		// Texture and frame take the background disable colour, while rank and fav take the plain
		// disable colour.
		if (frame != null) frame.color = Setting.SkillIcon.DisableBGColor;
		if (rank != null) rank.color = Setting.SkillIcon.DisableColor;
		if (fav != null) fav.color = Setting.SkillIcon.DisableColor;
	}

	/// <summary>
	/// アップデート時の処理
	/// </summary>
	private void Update()
	{
		// Polls each frame until the image arrives; true means there is nothing to wait for. It
		// keeps returning while skill.image is empty or no texture exists.
		if (isLoaded) return;

		// まがい物名称が無い場合
		if (string.IsNullOrEmpty(skill.image) || texture == null) return;
		
		// サーバーの画像を検出した場合
		if (mResource.Asset.images.ContainsKey(skill.image)) {
			// 読み込み済み
			isLoaded = true;
			
			// テクスチャ設定
			texture.mainTexture = mResource.Asset.images[skill.image];
		}
	}

	/// <summary>
	/// 選択状態に設定（バックグラウンドを透明に）
	/// </summary>
	public void setSelect()
	{
		// isSelect is only ever set to true. bg exists only for the Empty and real-skill layouts.
		isSelect = true;
		// The background tint is built by mLayout.color from DisableBGColor and the alpha of the
		// Select colour.
		bg.color = mLayout.color(Setting.SkillIcon.DisableBGColor, Setting.SkillIcon.Select.color.a);
	}

	/// <summary>
	/// マルチドラッグスクロールパネルの設定
	/// </summary>
	/// <param name="panel">パネルクラスオブジェクト</param>
	/// <returns>自クラスオブジェクト</returns>
	public new SkillIcon set(UIDragScrollView panel)
	{
		// Hides the base set so that chained calls keep the SkillIcon type, as in
		// Initialize(...).set(panel).setFav(true).
		base.set(panel);
		return this;
	}
	
	/// <summary>
	/// マルチドラッグスクロールパネルの設定
	/// </summary>
	/// <param name="panel">パネルクラスオブジェクト</param>
	/// <returns>自クラスオブジェクト</returns>
	public new SkillIcon set(mGestureWatcher panel)
	{
		// Same chaining wrapper, for a gesture watcher.
		base.set(panel);
		return this;
	}
}
