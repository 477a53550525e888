/*
 * Holds a charge animation sprite under a given parent, tinted with a given colour. When the
 * animation setting is off, no sprite is made and Started is set true at once. Otherwise the
 * sprite is built from the design settings and Started stays false.
 */
using UnityEngine;

/**
 * マジック用アニメーションオブジェクト
 * マジックをチャージしていない場合は非表示
 */
public class ChargeParticle
{
	public GameController controller;
	
	public Vector3 position;
	public Transform parent;
	public Vector3 target;
	public long startTick;
	public long endTick;
	public mTransform.EASETYPE xEase;
	public mTransform.EASETYPE yEase;
	
	public SpriteRenderer sprite;
	public Transform spriteTransform;

	public mParams.Attribution attribution;

	public string ModuleName = "ChargeParticle";
	
	public bool Started;

	public Color color;
	
	public static ChargeParticle Initialize(Color color, Transform transform, GameController controller)
	{
		ChargeParticle script = new ChargeParticle();
		script.controller = controller;
		script.parent = transform;
		script.color = color;
		script.setFrame ();
		return script;
	}
	
	virtual public void setFrame()
	{
		if(!mResource.Mode.setting.Animation) {
			Started = true;
			return;
		}

		sprite = mLayout.set2D(Setting.Game.ScoreEffect.ChargeAnimation.Design.clone.set(parent));
		// Keeps the RGB of the passed colour but takes the alpha from the design setting.
		sprite.color = mLayout.color(color, Setting.Game.ScoreEffect.ChargeAnimation.Design.color.a);
		spriteTransform = sprite.transform;
		
		mUtil.disableLight(sprite);
		
		Started = false;
	}
}
