/*
 * Describes one UI object as a plain value: position, scale, colour, pivot, depth, font style and
 * the resources it will draw with. The mDesign constructors choose the object type (OBJECT, PANEL,
 * CONTROL, TEXTURE, SPRITE, UNITY2D or LABEL) from the shape of their arguments. Each constructor
 * derives positionAlign, positionNormalize and depth from the position given. The set and add
 * methods then adjust single fields and return the struct for chaining. clone rebuilds a design
 * through the matching constructor and fills font, atlas, texture and parent from mResource, while
 * setLabel, setSprite, setPanel and setTexture hand the design to mLayout to build the object.
 * mFont and mScale are smaller values feeding fontStyle and scale, and all three types use isInit
 * to tell a constructed value from default(...).
 */
using UnityEngine;

// デザイン
public struct mDesign
{
	/// <summary>
	/// default(mDesign) leaves this false and every constructor sets it true, so isSet() tells a
	/// built design from an empty field or array slot.
	/// </summary>
	public bool isInit; 		// 設定の有無
	
	public string name; 		// 名前（テキスト）
	public string text; 		// テキスト
	public Vector3 position; 	// 座標
	/// <summary>
	/// Only the constructors compute this; add(Vector3) and set(Vector3) move position and
	/// positionAlign but leave this value as it was at construction.
	/// </summary>
	public Vector3 positionNormalize; // 正規化座標
	public string resource; 	// リソースパス
	/// <summary>
	/// The source depends on the constructor: mLayout.scale() for OBJECT and PANEL, the scale
	/// argument for CONTROL, TEXTURE, SPRITE and UNITY2D, and (size, size, 1) for the label built
	/// from a float size.
	/// </summary>
	public Vector3 scale; 		// 尺(color,forntStyle から再取得)
	public Color color; 		// カラー
	/// <summary>
	/// Where a constructor takes it from a scale, it is scale.y cut toward zero, so a height of
	/// 24.9 gives 24 and -1.5 gives -1.
	/// </summary>
	public float size; 			// フォントサイズ
	public mFont fontStyle; 	// フォントスタイル（サイズ、折り返し、幅固定、ステンシル）
	/// <summary>
	/// Every constructor sets this to position.z negated and cut toward zero: z = 3.7 gives -3, z =
	/// -5 gives 5; afterwards only add(int) changes it.
	/// </summary>
	public int depth; 			// 深度（座標情報より取得する）
	public bool isStatic; 		// 固定フラグ
	/// <summary>
	/// Kept in step with position by the constructors, add(Vector3), set(Vector3) and set(Vector3,
	/// PositionType); writing position directly skips it.
	/// </summary>
	public Vector3 positionAlign; // 整形後 座標
	public UIBasicSprite.Type spriteType; // スプライトタイプ
	public mDesign.Layer layer; // レイヤー
	public UIWidget.Pivot pivot; // 基準点
	public mDesign.Dimention dimention; // 次元
	public mDesign.ObjectType objectType; // インスタンスタイプ（Sprite,Label,Panel,Control,Object）
	/// <summary>
	/// font, atlas, parent and texture are null after any constructor; setResource, reached through
	/// clone, is what fills font, atlas and parent.
	/// </summary>
	public UIFont font; 	// UnityGUIフォント
	public UIAtlas atlas; 	// UnityGUIアトラス
	public UITexture textureResource; 	// UnityGUIテクスチャ
	public Transform parent; // 親
	public Texture texture; 	// テクスチャ
	public mDesign.PositionType positionType; // 座標タイプ（基準スケール、相対スケール、画面スケール）
	public mAtlas atlas2D; 	// ２Ｄアトラス
	public Vector3 relativeScale; // ローカル相対スケール
	public bool initActive; // 初期アクティブ
	/// <summary>
	/// No constructor assigns this; among these members only set(UIAnchor.Side[]) does, so it reads
	/// null on a freshly built design.
	/// </summary>
	public UIAnchor.Side[] anchor; // アンカー（ラベルを親の辺に合わせる）
	
	/// <summary>
	/// Builds an OBJECT with ABSOLUTE positioning and default scale and colour; leaving position
	/// out uses the zero vector, so depth starts at 0.
	/// </summary>
	public mDesign(string name, Vector3 position = default(Vector3))
	{
		isInit = true;
		// mFont has no parameterless constructor, so this yields a default mFont with isInit false
		// and size 0, which fontStyle.isSet() reports as unset.
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.OBJECT;
		positionType = mDesign.PositionType.ABSOLUTE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = mLayout.scale();					// 尺を標準から取得
		this.size = 1;									// 標準尺取得
		this.color = mLayout.color();					// 標準カラーを取得
		this.pivot = UIWidget.Pivot.Center;				// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// Same as the constructor above except the caller picks positionType; clone uses this one to
	/// copy an OBJECT.
	/// </summary>
	public mDesign(string name, Vector3 position, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.OBJECT;
		this.positionType = positionType;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = mLayout.scale();					// 尺を標準から取得
		this.size = 1;									// 標準尺取得
		this.color = mLayout.color();					// 標準カラーを取得
		this.pivot = UIWidget.Pivot.Center; 			// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// The int third argument picks this PANEL constructor over the PositionType one; alpha 128
	/// gives 128/255 ≈ 0.502. alpha is divided as given, and set(int) is the path that passes it
	/// through mUtil.range first.
	/// </summary>
	public mDesign(string name, Vector3 position, int alpha)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.PANEL;
		positionType = mDesign.PositionType.ABSOLUTE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = mLayout.scale();					// 尺を標準から取得
		this.size = 1;									// 標準尺取得
		this.color = new Color(1,1,1,alpha/255f);		// 白にアルファを設定
		this.pivot = UIWidget.Pivot.Center; 			// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// PANEL with a caller-chosen positionType; clone uses it, passing back the alpha it reads from
	/// color.a.
	/// </summary>
	public mDesign(string name, Vector3 position, int alpha, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		objectType = mDesign.ObjectType.PANEL;
		this.positionType = positionType;
		isStatic = false;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = mLayout.scale();					// 尺を標準から取得
		this.size = 1;									// 標準尺取得
		this.color = new Color(1,1,1,alpha/255f);		// 白にアルファを設定
		this.pivot = UIWidget.Pivot.Center; 			// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// A Vector3 third argument makes a CONTROL whose scale is that vector; size stays 1 and colour
	/// comes from mLayout.color().
	/// </summary>
	public mDesign(string name, Vector3 position, Vector3 scale)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.CONTROL;
		positionType = mDesign.PositionType.ABSOLUTE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = 1;									// 標準尺取得
		this.color = mLayout.color();					// 標準カラーを取得
		this.pivot = UIWidget.Pivot.Center; 			// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// CONTROL with a caller-chosen positionType; clone uses it to copy a CONTROL.
	/// </summary>
	public mDesign(string name, Vector3 position, Vector3 scale, mDesign.PositionType positionType)
	{
		isInit = true;
		dimention = mDesign.Dimention.Two;
		fontStyle = new mFont();
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.CONTROL;
		this.positionType = positionType;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = 1;									// 標準尺取得
		this.color = mLayout.color();					// 標準カラーを取得
		this.pivot = UIWidget.Pivot.Center; 			// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// TEXTURE from a Vector2 scale; Unity's conversion to Vector3 sets z to 0, so a scale of (64,
	/// 32) is stored as (64, 32, 0) with size 32.
	/// </summary>
	public mDesign(string name, Vector3 position, Vector2 scale, Color color, UIWidget.Pivot pivot)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		positionType = mDesign.PositionType.RELATIVE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// Same as the Vector2 TEXTURE constructor above, with positionType chosen by the caller.
	/// </summary>
	public mDesign(string name, Vector3 position, Vector2 scale, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		this.positionType = positionType;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// TEXTURE from a full Vector3 scale, RELATIVE by default; an exact Vector3 argument picks this
	/// over the Vector2 form, and pivot may be left out.
	/// </summary>
	public mDesign(string name, Vector3 position, Vector3 scale, Color color, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		isInit = true;
		dimention = mDesign.Dimention.Two;
		fontStyle = new mFont();
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		positionType = mDesign.PositionType.RELATIVE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// TEXTURE with every field explicit; clone uses it to copy a TEXTURE.
	/// </summary>
	public mDesign(string name, Vector3 position, Vector3 scale, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		this.positionType = positionType;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// Scale is taken from the mScale argument, and size is its height cut toward zero.
	/// </summary>
	public mDesign(string name, Vector3 position, mScale scale, Color color, UIWidget.Pivot pivot)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		positionType = mDesign.PositionType.RELATIVE;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale.toVector3();					// スケール
		this.size = scale.toInt();						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// mScale form of the TEXTURE constructor with positionType chosen by the caller; size is still
	/// the height cut toward zero.
	/// </summary>
	public mDesign(string name, Vector3 position, mScale scale, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		objectType = mDesign.ObjectType.TEXTURE;
		this.positionType = positionType;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale.toVector3();					// スケール
		this.size = scale.toInt();						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = null;							// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// The extra string resource and a Vector3 scale make a SPRITE; with a Vector2 scale the
	/// UNITY2D overload below is chosen instead, so the scale's type decides the object type.
	/// </summary>
	public mDesign(string name, string resource, Vector3 position, Vector3 scale, Color color, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.SPRITE;
		this.positionType = mDesign.PositionType.RELATIVE;
		this.spriteType = UIBasicSprite.Type.Simple;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// SPRITE with positionType chosen by the caller; clone falls back to this for SPRITE and for
	/// any type it does not test.
	/// </summary>
	public mDesign(string name, string resource, Vector3 position, Vector3 scale, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.SPRITE;
		this.positionType = positionType;
		this.spriteType = UIBasicSprite.Type.Simple;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// UNITY2D: Vector2 scale converted with z = 0 and size taken from scale.y cut toward zero; its
	/// resource is read by setResource into atlas2D.
	/// </summary>
	public mDesign(string name, string resource, Vector3 position, Vector2 scale, Color color, UIWidget.Pivot pivot)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.UNITY2D;
		this.positionType = mDesign.PositionType.RELATIVE;
		this.spriteType = UIBasicSprite.Type.Simple;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// UNITY2D with positionType chosen by the caller; clone uses it, rebuilding the Vector2 from
	/// scale.x and scale.y.
	/// </summary>
	public mDesign(string name, string resource, Vector3 position, Vector2 scale, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.UNITY2D;
		this.positionType = positionType;
		this.spriteType = UIBasicSprite.Type.Simple;
		
		this.name = name;								// 名前（テキスト）
		this.text = name;								// テキスト
		this.scale = scale;								// スケールセット
		this.size = (int)scale.y;						// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// LABEL from a numeric size: name and text both take the first argument, and scale becomes
	/// (size, size, 1).
	/// </summary>
	public mDesign(string text, string resource, Vector3 position, float size, Color color, UIWidget.Pivot pivot)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.LABEL;
		this.positionType = mDesign.PositionType.RELATIVE;
		this.name = text;								// 名前（テキスト）
		this.text = text;								// テキスト
		this.size = size;								// 尺
		this.scale = new Vector3(this.size,this.size,1);// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		// Replaces the default mFont assigned at the top of this constructor; the font size is cut
		// toward zero, so size 18.5 gives scale (18.5, 18.5, 1) but a font size of 18.
		this.fontStyle = new mFont((int)size); 			// フォントスタイル(サイズ、折り返し、ステンシル)
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// Same as the label constructor above, with positionType chosen by the caller.
	/// </summary>
	public mDesign(string text, string resource, Vector3 position, float size, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		fontStyle = new mFont();
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.LABEL;
		this.positionType = positionType;
		this.name = text;								// 名前（テキスト）
		this.text = text;								// テキスト
		this.size = size;								// 尺
		this.scale = new Vector3(this.size,this.size,1);// 尺
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.fontStyle = new mFont((int)size); 			// フォントスタイル(サイズ、折り返し、ステンシル)
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// LABEL with an explicit mFont: size is copied from fontStyle.size while scale is used as
	/// given, so the two are not tied; passing new mFont() gives size 0.
	/// </summary>
	public mDesign(string text, string resource, Vector3 position, Vector3 scale, mFont fontStyle, Color color, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		isInit = true;
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.LABEL;
		this.positionType = mDesign.PositionType.RELATIVE;
		this.name = text;								// 名前（テキスト）
		this.text = text;								// テキスト
		this.size = fontStyle.size;						// フォント定義から標準尺取得
		this.scale = scale;								// スケールセット
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.fontStyle = fontStyle;						// フォントスタイルセット
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	/// <summary>
	/// Fully explicit LABEL; clone uses it, so a cloned label keeps its fontStyle and scale as
	/// separate values.
	/// </summary>
	public mDesign(string text, string resource, Vector3 position, Vector3 scale, mFont fontStyle, Color color, UIWidget.Pivot pivot, mDesign.PositionType positionType)
	{
		isInit = true;
		dimention = mDesign.Dimention.Two;
		spriteType = UIBasicSprite.Type.Simple;
		layer = mDesign.Layer.None;
		isStatic = false;
		
		this.objectType = mDesign.ObjectType.LABEL;
		this.positionType = positionType;
		this.name = text;								// 名前（テキスト）
		this.text = text;								// テキスト
		this.size = fontStyle.size;						// フォント定義から標準尺取得
		this.scale = scale;								// スケールセット
		this.color = color;								// カラー
		this.pivot = pivot; 							// 基準点 
		this.atlas = null;								// アトラス
		this.font = null;								// フォント
		this.parent = null;								// 親
		this.texture = null;							// テクスチャ
		this.position = position;						// 座標
		this.positionAlign = mLayout.align(position);	// 整形後 座標
		this.relativeScale = Vector3.one;				// ローカル相対スケール
		this.fontStyle = fontStyle;						// フォントスタイルセット
		this.depth = (int)-position.z;					// 深度（座標情報より取得する）
		this.resource = resource;						// リソースパスの初期化
		this.initActive = true;							// 初期アクティブ
		this.textureResource = null;					// UnityGUIテクスチャ
		this.atlas2D = new mAtlas();					// ２Ｄアトラスタイプ
		this.positionNormalize = mLayout.Normalize(this.position);// 正規化座標
	}
	// レイヤーの取得
	public static int getLayer(mDesign.Layer layer)
	{
		// Returns the enum's ordinal: None 0, Default 1, ThreeD 2, Background 3, Movie 4.
		return (int)layer;
	}
	// 初期化確認
	public bool isSet()
	{
		// False only for a default(mDesign); see isInit.
		return isInit;
	}
	/// <summary>
	/// mDesign is a struct, so this and every set method change the variable they are called on and
	/// return a copy; in a chain, later calls act on that copy, so keep the chain's result.
	/// </summary>
	public mDesign add(int depth)
	{
		// Offsets depth only; position.z stays as it was, so depth 3 after add(2) is 5 while z
		// still reads -3.
		this.depth += depth;
		return this;
	}
	public mDesign add(Vector3 position)
	{
		// Adds the offset and refreshes positionAlign from the new position; depth and
		// positionNormalize keep their earlier values.
		this.position += position;
		this.positionAlign = mLayout.align(this.position);
		return this;
	}
	public mDesign set(bool active)
	{
		// Stores the active flag for later use by the builders; nothing here turns an object on or
		// off.
		this.initActive = active;
		return this;
	}
	public mDesign setStatic()
	{
		this.isStatic = true;
		return this;
	}
	/// <summary>
	/// Sets name and text together, so a later clone, which rebuilds labels from name, keeps the
	/// new text.
	/// </summary>
	public mDesign set(string text)
	{
		this.name = text;
		this.text = text;
		return this;
	}
	public mDesign set(Vector3 position)
	{
		this.position = position;
		// Recomputes positionAlign for the new position; depth is not derived again from the new
		// z.
		this.positionAlign = mLayout.align(position);
		return this;
	}
	public mDesign set(Vector3 position, mDesign.PositionType positionType)
	{
		this.position = position;
		this.positionAlign = mLayout.align(position);
		this.positionType = positionType;
		return this;
	}
	public mDesign set(mScale scale)
	{
		// Only scale changes; size and fontStyle keep their values, and an mScale(x, y) passes z =
		// 0 into the scale.
		this.scale = scale.toVector3();
		return this;
	}
	public mDesign set( mDesign.PositionType positionType)
	{
		this.positionType = positionType;
		return this;
	}
	public mDesign set(mFont fontStyle)
	{
		this.fontStyle = fontStyle;
		return this;
	}
	public mDesign set(mDesign.Layer layer)
	{
		this.layer = layer;
		return this;
	}
	public mDesign set(Color color)
	{
		this.color = color;
		return this;
	}
	public mDesign set(int alpha)
	{
		// Passes alpha with bounds 0 and 255 to mUtil.range and divides the result by 255f, so 255
		// gives 1 and 0 gives 0; the RGB channels are untouched.
		color.a = mUtil.range(alpha, 0, 255) / 255f;
		return this;
	}
	public mDesign set(UIFont font)
	{
		this.font = font;
		return this;
	}
	public mDesign set(UIAtlas atlas)
	{
		this.atlas = atlas;
		return this;
	}
	public mDesign set(Transform parent)
	{
		this.parent = parent;
		return this;
	}
	public mDesign set(Texture texture)
	{
		this.texture = texture;
		return this;
	}
	public mDesign set(UITexture textureResource)
	{
		this.textureResource = textureResource;
		return this;
	}
	public mDesign set(UIWidget.Pivot pivot)
	{
		this.pivot = pivot;
		return this;
	}
	public mDesign set(UIBasicSprite.Type spriteType)
	{
		this.spriteType = spriteType;
		return this;
	}
	public mDesign set(mDesign.Dimention dimention)
	{
		this.dimention = dimention;
		return this;
	}
	public mDesign set(UIAnchor.Side[] anchor)
	{
		// Arrays are reference types, so the stored array is the caller's own; later edits to it
		// show through this design and every copy of it.
		this.anchor = anchor;
		return this;
	}
	/// <summary>
	/// Builds the object this design describes, the same as the mLayout call of the same name.
	/// </summary>
	public UILabel setLabel()
	{
		return mLayout.setLabel(this);
	}
	/// <summary>
	/// Like setLabel, these receive a copy of this struct, so the object built reflects the fields
	/// at the moment of the call.
	/// </summary>
	public UISprite setSprite()
	{
		return mLayout.setSprite(this);
	}
	public UIPanel setPanel()
	{
		return mLayout.setPanel(this);
	}
	public UITexture setTexture()
	{
		return mLayout.setTexture(this);
	}
	/// <summary>
	/// Called only by clone among these members; it fills fields by objectType and returns the
	/// modified copy.
	/// </summary>
	private mDesign setResource()
	{
		// A non-empty resource loads a resource-specific component for LABEL, SPRITE and UNITY2D
		// only; OBJECT, PANEL, CONTROL and TEXTURE with a resource get just the parent.
		if(!string.IsNullOrEmpty(resource))
		{
			if( objectType == mDesign.ObjectType.LABEL )
			{
				this.font = mResource.Component.get<UIFont>(this.resource);
			}
			else if( objectType == mDesign.ObjectType.SPRITE )
			{
				atlas = mResource.Component.get<UIAtlas>(this.resource);
			}
			else if( objectType == mDesign.ObjectType.UNITY2D )
			{
				atlas2D = mResource.Component.getAtlas(this.resource);
			}
			// Both branches take parent from mResource.Instance, replacing any parent set earlier
			// on this value.
			parent = mResource.Instance.parent;
		}
		else
		{
			// With no resource, only a TEXTURE fetches a texture, but every type receives the
			// default font and atlas below.
			if( objectType == mDesign.ObjectType.TEXTURE)
			{
				this.textureResource = mResource.Asset.getTextureResource();
			}
			font = mResource.Component.get<UIFont>();
			atlas = mResource.Component.get<UIAtlas>();
			parent = mResource.Instance.parent;
		}
		return this;
	}
	/// <summary>
	/// Rebuilds the design through the constructor matching objectType and then loads resources, so
	/// only fields passed as arguments survive. isStatic, layer, dimention, spriteType,
	/// relativeScale, initActive and anchor return to constructor defaults, and depth is again
	/// derived from position.z.
	/// </summary>
	public mDesign clone
	{
		get
		{
			if(objectType == mDesign.ObjectType.OBJECT)
			{
				return new mDesign(name, position, positionType).setResource();
			}
			if(objectType == mDesign.ObjectType.PANEL)
			{
				// The alpha goes back through the PANEL constructor as an int cut toward zero: a =
				// 0.5 gives 127.5, passed as 127, then 127/255 ≈ 0.498. RGB returns to white.
				return new mDesign(name, position, (int)(color.a * 255), positionType).setResource();
			}
			if(objectType == mDesign.ObjectType.CONTROL)
			{
				return new mDesign(name, position, scale, positionType).setResource();
			}
			if(objectType == mDesign.ObjectType.LABEL)
			{
				// The label is rebuilt with name as its text, and its colour goes through
				// mLayout.color(color).
				return new mDesign(name, resource, position, scale, fontStyle, mLayout.color(color), pivot,positionType).setResource();
			}
			if(objectType == mDesign.ObjectType.TEXTURE)
			{
				return new mDesign(name, position, scale, mLayout.color(color), pivot, positionType).set(textureResource).setResource();
			}
			if(objectType == mDesign.ObjectType.UNITY2D)
			{
				// Rebuilding a Vector2 keeps the UNITY2D overload; a Vector3 here would pick the
				// SPRITE constructor, and scale.z is not carried over.
				return new mDesign(name, resource, position, new Vector2(scale.x,scale.y), mLayout.color(color), pivot, positionType).setResource();
			}
			// Reached for SPRITE and for any type not tested above.
			return new mDesign(name, resource, position, scale, mLayout.color(color), pivot, positionType).setResource();
		}
	}
	
	/// <summary>
	/// Every constructor starts at Two; only set(Dimention) changes it.
	/// </summary>
	public enum Dimention
	{
		Two,
		Three,
	}
	/// <summary>
	/// getLayer returns these members' ordinals, so reordering or inserting members changes the
	/// numbers it returns.
	/// </summary>
	public enum Layer
	{
		// 無
		None,
		// デフォルト
		Default,
		// 3D
		ThreeD,
		// バックグランド
		Background,
		// ムービー
		Movie,
	}
	// インスタンスタイプ
	public enum ObjectType
	{
		/// <summary>
		/// SPRITE, LABEL, PANEL, OBJECT, CONTROL, TEXTURE and UNITY2D each come from the
		/// constructor whose argument shape matches, and clone and setResource branch on this
		/// value.
		/// </summary>
		SPRITE,
		LABEL,
		PANEL,
		OBJECT,
		CONTROL,
		TEXTURE,
		UNITY2D, // リソースパスのみ参照、Texture と同様の配置
	}
	// 座標タイプ
	public enum PositionType
	{
		// 絶対位置
		ABSOLUTE,
		// 相対位置
		RELATIVE,
	}
}
// フォント
public struct mFont
{
	/// <summary>
	/// default(mFont), including new mFont(), leaves this false; every declared constructor sets it
	/// true.
	/// </summary>
	public bool isInit;				// 初期化
	/// <summary>
	/// True in every constructor that takes a maxWidth or an effect style, and false in the two
	/// that take only a size, with or without an overflow.
	/// </summary>
	public bool onStyle;			// ステンシルフォント
	public int size; 				// サイズ
	/// <summary>
	/// ClampContent unless the constructor takes an overflow argument.
	/// </summary>
	public UILabel.Overflow overflow; // 表示の幅に対してハミ出した時の処理
	/// <summary>
	/// With the product in the comment, size 20 and 10 characters give 200; 0 is the value
	/// constructors use when no width is given.
	/// </summary>
	public int maxWidth;			// 文字列の最大幅（サイズ×横文字数）
	public int maxLine;				// 文字列の最大幅（サイズ×行数）
	public UILabel.Effect style; 	// スタイル（2D表現）初期はNone
	public Color styleColor; 		// スタイルのカラー
	public Vector2 styleWidth; 		// スタイルの幅
	
	/// <summary>
	/// Plain font: only the size is set, and there is no width, line limit or effect.
	/// </summary>
	public mFont(int fontSize)
	{
		isInit = true;
		onStyle = false;
		size = fontSize;
		overflow = UILabel.Overflow.ClampContent;
		maxWidth = 0;
		maxLine = 0;
		style = UILabel.Effect.None;
		styleColor = Color.clear;
		styleWidth = Vector2.zero;
	}
	// 折り返しフォント
	public mFont(int fontSize, UILabel.Overflow overflow)
	{
		isInit = true;
		onStyle = false;
		size = fontSize;
		this.overflow = overflow;
		maxWidth = 0;
		maxLine = 0;
		style = UILabel.Effect.None;
		styleColor = Color.clear;
		styleWidth = Vector2.zero;
	}
	// 2DTextEffectフォントフォワード（ドロップシャドウ）ステンシルフォント最初の幅
	public mFont(int fontSize, int maxWidth)
	{
		// Sets a maximum width and marks the font styled, but leaves the effect at None with a
		// clear colour.
		isInit = true;
		this.size = fontSize;
		this.maxWidth = maxWidth;
		this.onStyle = true;
		overflow = UILabel.Overflow.ClampContent;
		maxLine = 0;
		style = UILabel.Effect.None;
		styleColor = Color.clear;
		styleWidth = Vector2.zero;
	}
	// 折り返しフォント
	public mFont(int fontSize, int maxWidth, UILabel.Overflow overflow)
	{
		isInit = true;
		this.size = fontSize;
		this.maxWidth = maxWidth;
		this.onStyle = true;
		this.overflow = overflow;
		maxLine = 0;
		style = UILabel.Effect.None;
		styleColor = Color.clear;
		styleWidth = Vector2.zero;
	}
	// 2DTextEffectフォントフォワード（ドロップシャドウ）ステンシルライン幅・文字数の制御
	public mFont(int fontSize, int maxWidth, int maxLine, UILabel.Overflow overflow)
	{
		isInit = true;
		this.size = fontSize;
		this.maxWidth = maxWidth;
		this.maxLine = maxLine;
		this.onStyle = true;
		this.overflow = overflow;
		style = UILabel.Effect.None;
		styleColor = Color.clear;
		styleWidth = Vector2.zero;
	}
	// 2DTextEffectフォント
	public mFont(int fontSize, UILabel.Effect style, Color styleColor, Vector2 styleWidth)
	{
		isInit = true;
		maxWidth = 0;
		maxLine = 0;
		this.size = fontSize;
		this.style = style;
		this.styleColor = styleColor;
		this.styleWidth = styleWidth;
		this.onStyle = true;
		overflow = UILabel.Overflow.ClampContent;
	}
	// 折り返し2DTextEffectフォント
	public mFont(int fontSize, UILabel.Effect style, Color styleColor, Vector2 styleWidth, UILabel.Overflow overflow)
	{
		isInit = true;
		maxWidth = 0;
		maxLine = 0;
		this.size = fontSize;
		this.style = style;
		this.styleColor = styleColor;
		this.styleWidth = styleWidth;
		this.onStyle = true;
		this.overflow = overflow;
	}
	// 2DTextEffectフォント
	public mFont(int fontSize, int maxWidth, UILabel.Effect style, Color styleColor, Vector2 styleWidth, UILabel.Overflow overflow)
	{
		isInit = true;
		maxLine = 0;
		this.size = fontSize;
		this.maxWidth = maxWidth;
		this.style = style;
		this.styleColor = styleColor;
		this.styleWidth = styleWidth;
		this.onStyle = true;
		this.overflow = overflow;
	}
	public bool isSet()
	{
		// False only for default(mFont); see isInit.
		return isInit;
	}
}
// スケール
public struct mScale
{
	/// <summary>
	/// default(mScale) leaves this false; each of the four constructors sets it true.
	/// </summary>
	public bool isInit;
	public float x;
	public float y;
	public float z;
	/// <summary>
	/// True only for the two-argument constructor; the others set it false.
	/// </summary>
	public bool isDimensions;
	
	/// <summary>
	/// Square scale from one value with z = 1: mScale(24) gives (24, 24, 1).
	/// </summary>
	public mScale(float fontSize)
	{
		isInit = true;
		this.x = fontSize;
		this.y = fontSize;
		this.z = 1;
		isDimensions = false;
	}
	/// <summary>
	/// z is 0 here, so toVector3 and toSpriteScale both return a zero z for this form.
	/// </summary>
	public mScale(float x, float y)
	{
		isInit = true;
		this.x = x;
		this.y = y;
		this.z = 0;
		isDimensions = true;

	}
	public mScale(float x, float y, float z)
	{
		isInit = true;
		this.x = x;
		this.y = y;
		this.z = z;
		isDimensions = false;
	}
	public mScale(Vector3 scale)
	{
		isInit = true;
		this.x = scale.x;
		this.y = scale.y;
		this.z = scale.z;
		isDimensions = false;
	}

	public bool isSet()
	{
		return isInit;
	}
	public int toInt()
	{
		// Cuts y toward zero: 12.9 gives 12 and -1.5 gives -1; the mScale constructors of mDesign
		// use this for size.
		return (int)y;
	}
	
	public Vector3 toVector3()
	{
		return new Vector3(x,y,z);
	}
	public Vector3 toSpriteScale(UIAtlas atlas, string name)
	{
		// ゲームオブジェクト2D、
		return new Vector3(atlas.GetSprite(name).width * x, atlas.GetSprite(name).height * y,1 * this.z);
	}
}
