/*
 * Builds one list box for an event battle tower: the boss leader's portrait, the tower name, the
 * event term formatted as a date, a colored select frame and three prewarmed glow effects, and
 * forwards taps to a target by message with the tower key as argument. Initialize copies its
 * arguments and calls setFrame, which builds the same layout by one of two paths. With isUsePool
 * it dequeues a pooled widget set and fills it under the pool root, and OnDestroy hands that set
 * back; otherwise it creates fresh widgets under its own transform. setDisable and setHighlight
 * recolor the select frame that setFrame builds, so they must run after it.
 */
using UnityEngine;

//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

public class TowerEventBoxModule : ItemModule
{
	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	public Mode mode = Mode.Tower;

	public new enum Mode
	{
		Tower = 0,
	}

	/// <summary>
	/// Picks between the pooled and the freshly created widget path in setFrame; OnDestroy reads it
	/// to decide whether to return pool.
	/// </summary>
	public bool isUsePool;
	protected ItemModule.BoxPoolStructure pool;
	protected string data;
	protected Color color;

	protected UISprite expBar;
	public UILabel expLabel;
	protected UILabel lvTitle;
	protected UILabel levelLabel;
	protected UILabel prevLevelLabel;
	protected UISprite prevLevelNext;
	public EffectController<Count> countExp;
	public EffectController<Scale> MoveExpBar;
	protected LevelUpPopupBoxModule popup;
	protected CharactorIcon icon;

	/// <summary>
	/// Ordering number used to name the box object in setFrame.
	/// </summary>
	protected int num;
	protected UISprite clickFrame;
	protected bool isLoaded = true;
	
	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	//	Event.

	public override void send()
	{
		if (!this.enabled) return;
		if (target == null || functionName == null)	return;
		// The tower key in data is always passed; SendMessage without options makes Unity log an
		// error when the target has no such method.
		target.SendMessage(functionName, data);
		base.send();
	}

	public override void sendLong()
	{
		if (!this.enabled)	return;
		if (target == null || functionName == null)	return;
		// Long presses call functionName with "_long" appended, and a target without that method
		// is ignored.
		target.SendMessage(functionName+"_long", data, SendMessageOptions.DontRequireReceiver);
	}

	public override void clickDown()
	{
		if (!this.enabled) return;
		// clickFrame is set only by setFrame's Tower branch, so a box built without it plays no
		// touch effect.
		if (clickFrame == null)	return;
		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}

	public override void clickUp()
	{
		if (!this.enabled) return;
		if (clickFrame == null)	return;
	}

	public override void clickExec()
	{
		send();
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	//	Instance.
	
	static public TowerEventBoxModule Initialize(int num, GameObject target, string functionID, Mode mode,
	                                             string data, Color color, Transform transform, Vector3 position, bool isUsePool)
	{
		GameObject obj = new GameObject();
		TowerEventBoxModule instance = obj.AddComponent<TowerEventBoxModule>();
		instance.num = num;
		instance.mode = mode;
		instance.target = target;
		instance.functionName = functionID;
		instance.isUsePool = isUsePool;
		instance.data = data;

		instance.parent = transform;
		instance.color = color;
		instance.position = position;

		instance.setFrame();

		return instance;
	}

	static public TowerEventBoxModule Initialize(int num, GameObject target, string functionID, Mode mode,
	                                             string data, Color color, Transform transform, Vector3 position)
	{
		// Pooling is turned on whenever mResource.Mode.inGame is false.
		return Initialize(num, target, functionID, mode, data, color, transform, position, !mResource.Mode.inGame);
	}

	static public TowerEventBoxModule Initialize(int num, Mode mode,
	                                             string data, Color color, Transform transform, Vector3 position)
	{
		// Without a target or callback the box is display-only: setFrame disables any existing
		// collider and send returns early.
		return Initialize(num, null, null, mode, data, color, transform, position);
	}
	
	protected override void setFrame()
	{
		if (isUsePool)
		{
			// Reserves a pooled widget set; OnDestroy gives it back through BoxPoolEnd.
			pool = BoxObjectDequeue();

			if (mode == Mode.Tower)
			{
				// The object is named from 9999 minus num, so num 3 gives "9996" and num 0 gives
				// "9999".
				mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone.@set((9999-num).ToString()).@set(position).@set(parent));

				//	Chara.
				string boss = "";
				// This local record shadows the data field, which holds the tower key used for
				// every lookup below.
				FixedSetting.BattleTower data = Setting.BattleTower.Data[this.data];
				// When several stages are Boss or EventBoss stages, the last one decides which
				// dummy user's leader is shown.
				foreach (FixedSetting.BattleTower.BattleTowerData.StageData stage in data.battleTower.stageData)
				{
					if (stage.type == FixedSetting.BattleTower.StageType.Boss
					    || stage.type == FixedSetting.BattleTower.StageType.EventBoss)
					{
						boss = stage.userID;
					}
				}
				// The portrait is made only when the boss ID is a key in Setting.DummyUser.Data,
				// at a fixed offset left of center.
				if (Setting.DummyUser.Data.ContainsKey(boss))
				{
					CharaData charaData = new CharaData(Setting.DummyUser.Data[boss].data);
					CharactorIcon.Initialize(CharactorIcon.Type.Game, charaData.leader,
					                         new Vector3(-282,0), transform, true);
				}
				
				// The pooled widgets are attached to this box here, before the calls below fill
				// pool.frame, pool.fore and the other pooled sprites under pool.root.
				BoxPoolStart(pool, this.transform);
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.frame, Setting.InfomationBox.Background.clone.@set(pool.root.transform)));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(pool.fore, Setting.InfomationBox.Foreground.clone.@set(pool.root.transform)));
				
				// The select frame is kept as clickFrame; clickDown, clickUp, setDisable and
				// setHighlight depend on it.
				clickFrame = mLayout.setSprite(pool.click, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform).@set(0));
				
				mLayout.setLabelWidth(1, Setting.InfomationBox.Title, mLayout.setLabel(pool.label, Setting.InfomationBox.Title.clone.@set(Setting.BattleTower.Data[this.data].text.name).@set(pool.root.transform)));
				
				mLayout.setSprite(pool.line, Setting.InfomationBox.Line.clone.@set(UIBasicSprite.Type.Tiled).@set(pool.root.transform));

				// The term is a Unix time converted to a DateTime and formatted with the localized
				// TowerEventTermString pattern.
				mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(pool.val, Setting.InfomationBox.Info.clone.@set(mUtil.UnixTime2DateTime(Setting.BattleTower.Data[this.data].battleTower.term).ToString(Localization.Get("TowerEventTermString"))).@set(pool.root.transform)));
				
				effectFGSprite = mLayout.setSprite(pool.effectFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
				appearFGSprite = mLayout.setSprite(pool.appearFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(pool.touchFG, Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(pool.root.transform).@set(false));
				// All three effect sprites come from the Select template; the effect and appear
				// layers go one depth above it and the touch layer two, so the touch glow draws on
				// top.
				effectFGSprite.depth++;
				appearFGSprite.depth++;
				touchFGSprite.depth = touchFGSprite.depth+2;
				
				// Effects are prewarmed under names built from the tower key plus a suffix, giving
				// each tower its own three names; the flash scales its sprite from its current
				// size to 1.5 times that size.
				effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, this.data+"LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale*1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
				appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, this.data+"LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
				touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, this.data+"LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
				// The touch sprite starts at TouchAppear.Start with zero alpha, so it stays
				// invisible until the touch effect plays.
				touchFGSprite.drawRegion = TouchAppear.Start;
				touchFGSprite.alpha = 0;
			
				if (target != null)
				{
					// A collider left from earlier is enabled before a new one is added and stored
					// in col; its size is registered with the window or main keyboard manager
					// depending on isWindow.
					if (col!=null) col.enabled = true;
					col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
					if (this.isWindow)
					{
						if (mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
					else
					{
						if (mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
				}
				else
				{
					// With no target the box takes no taps.
					if (col!=null) col.enabled = false;
				}
			}
		}
		else
		{
			if (mode == Mode.Tower)
			{
				// Same layout as the pooled branch, but every widget is created fresh under
				// this.transform and the portrait gets false as its last argument.
				mLayout.setObject(this.gameObject, Setting.InfomationBox.Design.clone.@set((9999-num).ToString()).@set(position).@set(parent));

				//	Chara.
				string boss = "";
				FixedSetting.BattleTower data = Setting.BattleTower.Data[this.data];
				foreach (FixedSetting.BattleTower.BattleTowerData.StageData stage in data.battleTower.stageData)
				{
					if (stage.type == FixedSetting.BattleTower.StageType.Boss
					    || stage.type == FixedSetting.BattleTower.StageType.EventBoss)
					{
						boss = stage.userID;
					}
				}
				if (Setting.DummyUser.Data.ContainsKey(boss))
				{
					CharaData charaData = new CharaData(Setting.DummyUser.Data[boss].data);
					CharactorIcon.Initialize(CharactorIcon.Type.Game, charaData.leader,
					                         new Vector3(-282,0), transform, false);
				}
				
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Background.clone.@set(this.transform)));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.InfomationBox.Foreground.clone.@set(this.transform)));
				
				clickFrame = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(this.transform).@set(0));
				
				mLayout.setLabelWidth(1, Setting.InfomationBox.Title, mLayout.setLabel(Setting.InfomationBox.Title.clone.@set(Setting.BattleTower.Data[this.data].text.name).@set(this.transform)));
				
				mLayout.setSprite(Setting.InfomationBox.Line.clone.@set(UIBasicSprite.Type.Tiled).@set(this.transform));

				mLayout.setLabelWidth(Setting.InfomationBox.Info, mLayout.setLabel(Setting.InfomationBox.Info.clone.@set(mUtil.UnixTime2DateTime(Setting.BattleTower.Data[this.data].battleTower.term).ToString(Localization.Get("TowerEventTermString"))).@set(this.transform)));

				effectFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(this.transform).@set(false));
				appearFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(this.transform).@set(false).@set(Setting.Common.Effect.TouchEffectMax));
				touchFGSprite = mLayout.setSprite(Setting.InfomationBox.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(color).@set(this.transform).@set(false));
				effectFGSprite.depth++;
				appearFGSprite.depth++;
				touchFGSprite.depth = touchFGSprite.depth+2;
				
				effectFG = EffectController<Flash>.Prewarm(effectFGSprite.gameObject, this.data+"LightEffectFG", new Flash(effectFGSprite, Setting.Common.Effect.TouchEffectMax, 0, effectFGSprite.transform.localScale, effectFGSprite.transform.localScale*1.5f, Setting.Common.Effect.LightEffectTime, mTransform.EASETYPE.QUART_OUT));
				appearFG = EffectController<Lighting>.Prewarm(appearFGSprite.gameObject, this.data+"LightEffectAppear", new Lighting(appearFGSprite, Setting.Common.Effect.LightEffectSize, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUAD_OUT));
				touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, this.data+"LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
				touchFGSprite.drawRegion = TouchAppear.Start;
				touchFGSprite.alpha = 0;

				if (target != null)
				{
					// Here the collider is added first and then enabled.
					col = mLayout.AddWidgetCollider(this.gameObject, Setting.InfomationBox.ColSize);
					if (col!=null) col.enabled = true;
					if (this.isWindow)
					{
						if (mResource.WinKeyManager != null) mResource.WinKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
					else
					{
						if (mResource.MainKeyManager != null) mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
					}
				}
				else
				{
					if (col!=null) col.enabled = false;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		// Only pooled boxes hand their widgets back; fresh widgets are children of this object and
		// go with it.
		if (!isUsePool) return;

		BoxPoolEnd(pool);
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	public void setDisable()
	{
		// Stops taps and tints clickFrame, which must already exist from setFrame.
		if (col!=null) col.enabled = false;
		
		clickFrame.color = Setting.InfomationBox.DisableColor;
	}

	public void setHighlight(){
		// Like setDisable but with the highlight color, so a highlighted box also ignores taps.
		if (col!=null) col.enabled = false;
		clickFrame.color = Setting.InfomationBox.HighLightColor;
	}
	
	
	public void setShow()
	{
	}

	/// <summary>
	/// Returns this typed as TowerEventBoxModule so calls can be chained after Initialize.
	/// </summary>
	public TowerEventBoxModule set(UIDragScrollView panel)
	{
		base.set(panel);
		return this;
	}
	
	public TowerEventBoxModule set(mGestureWatcher panel)
	{
		base.set(panel);
		return this;
	}
}
