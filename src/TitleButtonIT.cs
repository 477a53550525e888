/*
 * A title-screen text button that forwards presses to a target object by message name. Initialize
 * fills the fields with the component disabled and calls setFrame, which builds the label, a
 * flashing copy one depth behind it, a prewarmed fade, a collider and a keyboard entry, and only
 * then enables the component. Clicks recolor the label and call send; setDestroy stops the flash
 * and plays the fade.
 */
using UnityEngine;

/// <summary>
/// アイテム：タイトルボタン
/// </summary>
public class TitleButtonIT : ItemModule
{
	/// <summary>実行時に送るデータ</summary>
	public object data;
	/// <summary>ボタンに表示する文字</summary>
	protected string text;
	/// <summary>土台となるラベル</summary>
	protected UILabel label;
	/// <summary>削除時アニメ</summary>
	protected EffectController<Fade> fade;
	/// <summary>ボタン点滅エフェクト</summary>
	protected EffectController<Flash> effectLabel;
	
	#region Override
	/// <summary>押下時処理（短押し）</summary>
	public override void send()
	{
		// Disabled buttons, including one still inside setFrame, ignore presses.
		if(!enabled) return;
		if(target == null || functionName == null) return;
		
		target.SendMessage(functionName, data);
	}
	
	/// <summary>押下時処理（長押し）</summary>
	public override void sendLong()
	{
		if(!enabled) return;
		if(target == null || functionName == null) return;
		
		// Long presses go to functionName plus "_long", and DontRequireReceiver keeps a target
		// without that method from raising an error.
		target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>クリック処理（イベント：フレーム）</summary>
	public override void clickDown()
	{
		// 色変更（押下時）
		label.color = Setting.Title.PressColor;
		label.effectColor = Setting.Title.PressColorBorder;
	}
	
	/// <summary>クリック処理解除（イベント：フレーム）</summary>
	public override void clickUp()
	{
		// 色変更（通常時）
		label.color = Setting.Title.Start.color;
		label.effectColor = Setting.Title.Start.fontStyle.styleColor;
	}
	
	/// <summary>クリック判定された場合の処理（イベント：フレーム）</summary>
	public override void clickExec()
	{
		// 押下時処理
		send();
	}
	#endregion Override
	
	#region Static
	/// <summary>初期化処理</summary>
	public static TitleButtonIT Initialize(int num, GameObject target, string functionName, string label, object data, Transform transform, Vector3 position, PageController controller)
	{
		GameObject obj = new GameObject();
		TitleButtonIT button = obj.AddComponent<TitleButtonIT>();
		button.controller = controller;
		// Stays disabled until setFrame finishes, so send and sendLong return early during
		// construction.
		button.enabled = false;
		button.data = data;
		button.target = target;
		button.functionName = functionName;
		button.parent = transform;
		button.position = position;
		button.secNumber = num;
		button.text = label;
		button.setFrame();
		return button;
	}
	#endregion Static
	
	#region Original
	/// <summary>ボタンを削除する</summary>
	public void setDestroy()
	{
		if(effectLabel != null) effectLabel.OnPlayPause();
		// Pausing the flash first leaves only the main label's fade running.
		fade.Play(Setting.Title.FadeAnimationTime, fade.clone);
	}
	#endregion Original
	
	#region Protected
	/// <summary>フレーム設定</summary>
	protected override void setFrame()
	{
		// トランスフォーム設定
		transform.parent = parent;
		transform.localPosition = mLayout.align(position);
		transform.localScale = Vector3.one;
		
		setNameNumber();
		
		// テキスト生成
		label = mLayout.setLabel(Setting.Title.Start.clone.set(transform).set(text));
		
		// テキスト複製
		UILabel lightLabel = mLayout.setLabel(Setting.Title.Start.clone.set(transform).set(text));
		// The copy is drawn one depth below the label, so the flash shows behind the text.
		lightLabel.depth--;
		
		// 削除時アニメ（ボタンから取り除く場合に実行する）
		fade = EffectController<Fade>.Prewarm(gameObject, "TitleFade", new Fade(label, 255, 0, mTransform.EASETYPE.QUAD_IN));

		// ボタン点滅エフェクト
		effectLabel = EffectController<Flash>.Prewarm(gameObject, "LightEffectLabel", new Flash(lightLabel, 255, 0, label.transform.localScale, label.transform.localScale * 1.2f, 1000, mTransform.EASETYPE.QUART_OUT));
		// The flash starts at once, delay 0, and scales the copy from 1 to 1.2 times the label's
		// scale.
		effectLabel.Play(0, effectLabel.clone);
		
		// 当たり判定
		col = mLayout.AddWidgetCollider(gameObject, Setting.Title.Start.scale);
		
		// キーボード設定
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, gameObject, col.size);
		
		enabled = true;
	}
	#endregion Protected
}
