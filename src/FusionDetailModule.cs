/*
 * Builds one fusion UI panel as a GameObject in one of two layouts. The first is a recipe view
 * that shows the result, base, tuner and material slots of a fusion entry. The second is a summary
 * with a unit icon, the earned experience and an animated success-rate bar. Each static Initialize
 * creates a GameObject, adds this component, fills its fields and calls setFrame, which reads mode
 * to pick the layout. In the summary layout setFrame calls setSuccessBar, which creates the
 * widgets and manually stepped effects that setShow later animates. Taps reach target through
 * SendMessage with functionName, and long presses append "_long".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FusionDetailModule : ItemModule
{
    
    // Enum
    public enum Mode
	{
		/// <summary>
		/// Fusion selects the summary layout built from data, exp and percent; FusionDetail selects
		/// the recipe layout built from Setting.Fusion.Data using fusionID.
		/// </summary>
		Fusion,
		FusionDetail,
	}
    
    // public
	public Mode mode;
    
    // protected
	protected List<string> skillList;
	/// <summary>
	/// Unit shown in the summary layout; when null, an empty icon is drawn instead. It is also the
	/// argument of the long-press message.
	/// </summary>
	protected EquipmentData data;
	/// <summary>
	/// Success rate in percent; setShowProcess divides it by 100 for the bar width and colour
	/// blend, so 100 gives a full bar.
	/// </summary>
	protected int percent;
	protected long exp;
	/// <summary>
	/// Key into Setting.Fusion.Data for the recipe layout; if it is null, empty or unknown, only
	/// the backgrounds and section titles are drawn.
	/// </summary>
	protected string fusionID;
	/// <summary>
	/// When set and listed among the recipe's materials, every other material icon is drawn
	/// disabled.
	/// </summary>
	protected string observeID;
	/// <summary>
	/// Message name handed to the tuner item icon, while charaFunction goes to the clickable
	/// character icons.
	/// </summary>
	protected string itemFunction;
	protected string charaFunction;
	protected bool isDisable;
    /// <summary>
    /// barFG and matchNum are assigned in setSuccessBar and read by setShowProcess.
    /// </summary>
    protected UISprite barFG;
    protected UILabel matchNum;
    /// <summary>
    /// Created with the Manual option, so they only advance when setShowProcess steps them.
    /// </summary>
    protected EffectController<Scale> scaleEffect;
    protected EffectController<Count> countEffect;
    protected EffectController<ColorChange> colorEffect;
    protected bool isLoaded = true;
    
	public FusionDetailModule() : base()
	{
	}
	
	/// <summary>
	/// Returns without messaging when a collider exists but is disabled, or when there is no target
	/// or function name; base.send runs only after the message has gone out.
	/// </summary>
	public override void send()
	{
        // コールバック実行
        if(col != null && ! col.enabled) return;
        if(target == null || functionName == null) return;
        
        target.SendMessage(functionName);
        base.send();
	}
    
	/// <summary>
	/// Sends functionName plus "_long" with data as the argument; DontRequireReceiver means a
	/// target without that handler is not an error.
	/// </summary>
	public override void sendLong()
	{
        // コールバック実行
        if(col != null && ! enabled) return;
        if(target == null || functionName == null) return;
        
        target.SendMessage(functionName + "_long", data, SendMessageOptions.DontRequireReceiver);
	}
	
    /// <summary>
    /// Plays the touch highlight, which setFrame creates only in the Fusion layout when target and
    /// functionName are both set.
    /// </summary>
    public override void clickDown()
    {
        touchFG.Play(1000, touchFG.effect
                , EffectController.EffectOption.Disable);
    }
    
    /// <summary>
    /// Releasing does nothing here; the action fires through clickExec.
    /// </summary>
    public override void clickUp()
    {}
    
	public override void clickExec()
	{
		send();
	}
	
    /// <summary>
    /// Summary-layout factory. The fields must be assigned before setFrame, which reads mode, data,
    /// exp and target. percent and skillList are only stored, for later use by setShow and
    /// setSkillList.
    /// </summary>
    public static FusionDetailModule Initialize(GameObject target, string functionName, Mode mode, EquipmentData data, List<string> skillList, int percent, long exp, Transform transform, Vector3 position)
    {
        GameObject generated = new GameObject();
        FusionDetailModule script = generated.AddComponent<FusionDetailModule>();
        script.parent = transform;
        script.position = position;
        script.data = data;
        script.skillList = skillList;
        script.percent = percent;
        script.target = target;
        script.functionName = functionName;
        script.mode = mode;
        script.exp = exp;
        script.setFrame();
        return script;
    }
    
    /// <summary>
    /// Recipe-layout factory; data stays null and percent stays 0, so this variant is meant for
    /// Mode.FusionDetail.
    /// </summary>
    public static FusionDetailModule Initialize(GameObject target, string functionName, string itemFunction, string charaFunction, Mode mode, string fusionID, string observeID, Transform transform, Vector3 position)
    {
        GameObject generated = new GameObject();
        FusionDetailModule script = generated.AddComponent<FusionDetailModule>();
        script.parent = transform;
        script.position = position;
        script.target = target;
        script.observeID = observeID;
        script.functionName = functionName;
        script.mode = mode;
        script.fusionID = fusionID;
        script.charaFunction = charaFunction;
        script.itemFunction = itemFunction;
        script.setFrame();
        return script;
    }
    
	/// <summary>
	/// Places the root object from the panel design at position under parent, then builds the
	/// widgets for the current mode; any other mode value leaves only the root.
	/// </summary>
	protected override void setFrame()
	{
		mLayout.setObject(gameObject, Setting.FusionDetail.Design.clone.set(position).set(parent));

		if(mode == Mode.FusionDetail)
		{
			UISprite generatedBackgrond;

			generatedBackgrond = mLayout.setSprite(Setting.FusionDetail.Detail.BackgroundBase.clone.set(transform));
			// Backgrounds go at depth -5, the arrow at -4 and the add icon at -3, so the icons
			// draw above the backgrounds.
			generatedBackgrond.depth = -5;

			generatedBackgrond = mLayout.setSprite(Setting.FusionDetail.Detail.BackgroundTuner.clone.set(transform));
			generatedBackgrond.depth = -5;

			generatedBackgrond = mLayout.setSprite(Setting.FusionDetail.Detail.BackgroundMaterial.clone.set(transform));
			generatedBackgrond.depth = -5;

			generatedBackgrond = mLayout.setSprite(Setting.FusionDetail.Detail.AddIcon.clone.set(transform));
			generatedBackgrond.depth = -3;
			
			generatedBackgrond = mLayout.setSprite(Setting.FusionDetail.Detail.ArrowIcon.clone.set(transform));
			generatedBackgrond.depth = -4;

			// Each of the three section headers takes the subject design moved to its own
			// position, then gets a tiled title background and a localized title label.
			GameObject generated = mLayout.setObject(Setting.FusionDetail.Detail.Subject.Design.set(Setting.FusionDetail.Detail.Subject.BasePosition).set(transform));

			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.FusionDetail.Detail.Subject.TitleBG.clone.set(generated.transform)));
			mLayout.setLabelWidth(1.0f, Setting.FusionDetail.Detail.Subject.Title, mLayout.setLabel(Setting.FusionDetail.Detail.Subject.Title.clone.set(Localization.Get("BaseCharactor")).set(generated.transform)));

			generated = mLayout.setObject(Setting.FusionDetail.Detail.Subject.Design.set(Setting.FusionDetail.Detail.Subject.TunerPosition).set(transform));

			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.FusionDetail.Detail.Subject.TitleBG.clone.set(generated.transform)));
			mLayout.setLabelWidth(1.0f, Setting.FusionDetail.Detail.Subject.Title, mLayout.setLabel(Setting.FusionDetail.Detail.Subject.Title.clone.set(Localization.Get("Tuner")).set(generated.transform)));

			generated = mLayout.setObject(Setting.FusionDetail.Detail.Subject.Design.set(Setting.FusionDetail.Detail.Subject.MaterialPosition).set(transform));

			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile , mLayout.setSprite(Setting.FusionDetail.Detail.Subject.TitleBG.clone.set(generated.transform)));
			mLayout.setLabelWidth(1.0f, Setting.FusionDetail.Detail.Subject.Title, mLayout.setLabel(Setting.FusionDetail.Detail.Subject.Title.clone.set(Localization.Get("MaterialCharactor")).set(generated.transform)));

            CharactorIcon generatedCharactorIcon;
            ItemIcon generatedItemIcon;
            
            // Every icon below requires a known fusion entry.
            if(! string.IsNullOrEmpty(fusionID) && Setting.Fusion.Data.ContainsKey(fusionID))
            {
                // The result icon is drawn only when its ID also exists in the equipment data; its
                // name label comes from that entry.
                if(! string.IsNullOrEmpty(Setting.Fusion.Data[fusionID].fusion.charaID)
                && Setting.Equipment.Data.ContainsKey(Setting.Fusion.Data[fusionID].fusion.charaID))
                {
                    generatedCharactorIcon = CharactorIcon.Initialize(target, charaFunction, CharactorIcon.Type.Normal, new EquipmentData(Setting.Fusion.Data[fusionID].fusion.charaID, 0L, 0), Setting.FusionDetail.Detail.FusionPosition, transform);
                    generatedCharactorIcon.setOption(Setting.Equipment.Data[Setting.Fusion.Data[fusionID].fusion.charaID].text.name);
                    generatedCharactorIcon.transform.localScale = Setting.FusionDetail.Detail.FusionScale;
                }

                // Base slot priority: a specific unit first, then an attribute placeholder, then a
                // group placeholder, and otherwise nothing.
                if(! string.IsNullOrEmpty(Setting.Fusion.Data[fusionID].fusion.baseID)
                && Setting.Equipment.Data.ContainsKey(Setting.Fusion.Data[fusionID].fusion.baseID))
                {
                    generatedCharactorIcon = CharactorIcon.Initialize(target, charaFunction, CharactorIcon.Type.Normal, new EquipmentData(Setting.Fusion.Data[fusionID].fusion.baseID, 0L, 0), Setting.FusionDetail.Detail.BasePosition, transform);
                    generatedCharactorIcon.setOption(Setting.Equipment.Data[Setting.Fusion.Data[fusionID].fusion.baseID].text.name);
                    generatedCharactorIcon.transform.localScale = Setting.FusionDetail.Detail.BaseScale;
                }
                else if(Setting.Fusion.Data[fusionID].fusion.baseAttribution != mParams.Attribution.NONE)
                {
                    // Placeholder icons are created without a target or message name, with an
                    // empty unit, and labelled from the localized "FusionAtt_" plus the attribute
                    // name.
                    generatedCharactorIcon = CharactorIcon.Initialize(CharactorIcon.Type.NameEmpty, new EquipmentData(0), Setting.FusionDetail.Detail.BasePosition, transform);
                    generatedCharactorIcon.setOption(Localization.Get("FusionAtt_" + Setting.Fusion.Data[fusionID].fusion.baseAttribution.ToString()));
                    generatedCharactorIcon.setAttribution(Setting.Fusion.Data[fusionID].fusion.baseAttribution);
                }
                else if(! string.IsNullOrEmpty(Setting.Fusion.Data[fusionID].fusion.baseGroup))
                {
                    generatedCharactorIcon = CharactorIcon.Initialize(CharactorIcon.Type.NameEmpty, new EquipmentData(0), Setting.FusionDetail.Detail.BasePosition, transform);
                    generatedCharactorIcon.setOption(Localization.Get("Equip_" + Setting.Fusion.Data[fusionID].fusion.baseGroup));
                }

                // With listed materials there is one icon per ID, placed by adjustPosition.
                // Otherwise a single attribute or group placeholder takes the centre slot, which
                // is base plus two grid steps, the same spot adjustPosition gives a lone material.
                if(Setting.Fusion.Data[fusionID].fusion.materialIDs != null
                && Setting.Fusion.Data[fusionID].fusion.materialIDs.Count > 0)
                {
                    int count = 0;

                    foreach(string materialID in Setting.Fusion.Data[fusionID].fusion.materialIDs)
                    {
                        generatedCharactorIcon = CharactorIcon.Initialize(target, charaFunction, CharactorIcon.Type.Normal, new EquipmentData(materialID, 0L, 0), adjustPosition(count, Setting.Fusion.Data[fusionID].fusion.materialIDs.Count), transform);

                        generatedCharactorIcon.setOption(Setting.Equipment.Data[materialID].text.name);

                        // Example: with materials [A, B, C] and observeID B, icons A and C are
                        // disabled and B stays active; if observeID is not among the materials,
                        // none are disabled.
                        if(! string.IsNullOrEmpty(observeID))
                        {
                            if(Setting.Fusion.Data[fusionID].fusion.materialIDs.Contains(observeID)
                            && materialID != observeID)
                            {
                                generatedCharactorIcon.setDisable();
                            }
                        }

                        count ++;
                    }
                }
                else if(Setting.Fusion.Data[fusionID].fusion.materialAttribution != mParams.Attribution.NONE)
                {
                    generatedCharactorIcon = CharactorIcon.Initialize(CharactorIcon.Type.NameEmpty, new EquipmentData(0), Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 2, transform);
                    generatedCharactorIcon.setOption(Localization.Get("FusionAtt_" + Setting.Fusion.Data[fusionID].fusion.materialAttribution.ToString()));
                    generatedCharactorIcon.setAttribution(Setting.Fusion.Data[fusionID].fusion.materialAttribution);
                }
                else if(! string.IsNullOrEmpty(Setting.Fusion.Data[fusionID].fusion.materialGroup))
                {
                    generatedCharactorIcon = CharactorIcon.Initialize(CharactorIcon.Type.NameEmpty, new EquipmentData(0), Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 2, transform);
                    generatedCharactorIcon.setOption(Localization.Get("Equip_" + Setting.Fusion.Data[fusionID].fusion.materialGroup));
                }

                // The tuner ID is looked up through tunerSearch, and an icon is drawn only when
                // that ID exists in the tuner data.
                if(! string.IsNullOrEmpty(Setting.Fusion.tunerSearch(fusionID))
                && Setting.Tuner.Data.ContainsKey(Setting.Fusion.tunerSearch(fusionID)))
                {
                    generatedItemIcon = ItemIcon.Initialize(0, target, itemFunction, ItemIcon.Type.TunerName, Setting.Fusion.tunerSearch(fusionID), Setting.FusionDetail.Detail.TunerPosition, transform);
                    generatedItemIcon.setOption(Setting.Tuner.Data[Setting.Fusion.tunerSearch(fusionID)].text.name);
                }
            }
        }
        else if(mode == Mode.Fusion)
        {
			// Summary layout: a tiled background, then the unit icon at x 297 scaled to 0.95, then
			// the experience labels and the success bar.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.FusionDetail.Main.Background.clone.set(transform)));

            // A null data shows an Empty-type placeholder icon instead of a unit.
            if(data == null)
            {
				CharactorIcon.Initialize(CharactorIcon.Type.Empty, new EquipmentData(0), new Vector3(297.0f, 0.0f, 0.0f), transform, ! isWindow).transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            }
            else
            {
				CharactorIcon.Initialize(data, new Vector3(297.0f, 0.0f, 0.0f), transform, ! isWindow).transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
            }

			mLayout.setLabelWidth(Setting.FusionDetail.Main.Exp.Subject, mLayout.setLabel(Setting.FusionDetail.Main.Exp.Subject.clone.set(Localization.Get("EarnExpFusion")).set(transform)));
			// exp is shown as its plain decimal text, with no formatting.
			mLayout.setLabelWidth(1.00f, Setting.FusionDetail.Main.Exp.Label   , mLayout.setLabel(Setting.FusionDetail.Main.Exp.Label.clone.set("" + (exp)).set(transform)));

			// The touch highlight and collider exist only when a message can actually be sent;
			// without them the panel has no collider to receive taps.
			if(target != null && functionName != null)
			{
				// The select sprite starts inactive with zero alpha and its draw region at
				// TouchAppear.Start, so it stays invisible until the touch effect plays.
				touchFGSprite = mLayout.setSprite(Setting.FusionDetail.Main.Select.clone.set(UIBasicSprite.Type.Tiled).set(transform).set(false));
				touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, "LightEffectTouch", new TouchAppear(touchFGSprite, 
				                                                                                                               0, 
				                                                                                                               Setting.Common.Effect.TouchEffectMax, 
				                                                                                                               Setting.Common.Effect.TouchEffectEnd, 
				                                                                                                               Setting.Common.Effect.LightEffectOnTime, 
				                                                                                                               Setting.Common.Effect.LightEffectOffTime, 
				                                                                                                               global::mTransform.EASETYPE.QUINT_OUT));
				touchFGSprite.drawRegion = TouchAppear.Start;
                touchFGSprite.alpha = 0.0f;

                // The collider is sized to the background. It is registered with the keyboard
                // manager's Main group only when that manager exists, then explicitly enabled so
                // that send's guard passes.
                col = mLayout.AddWidgetCollider(this.gameObject, Setting.FusionDetail.Main.Background.scale);
                if(mResource.MainKeyManager != null)
                {
                    mResource.MainKeyManager.set(KeyboardManager.Group.Main, this.gameObject, col.size);
                }

                if(col != null)
                {
                    col.enabled = true;
                }
			}

            // The bar starts empty at "0%"; setShow must be called afterwards to animate it to
            // percent.
            setSuccessBar();
        }
    }
    
    /// <summary>
    /// Starts the bar animation; it relies on setSuccessBar having run, which happens only in the
    /// Fusion layout.
    /// </summary>
    virtual public void setShow()
    {
        StartCoroutine(setShowProcess());
    }
    
    /// <summary>
    /// Trace for percent 75: the label counts from 0 to "75%", the bar's x scale grows from 0 to
    /// 0.75, and its colour moves 75% of the way from the BarFG colour toward BarColorMax, all over
    /// the same time with QUAD_OUT easing.
    /// </summary>
    protected IEnumerator setShowProcess()
    {
        // The rate is copied at the start, so changing the field mid-animation does not alter this
        // run.
        int percent = this.percent;
        Color color = mTransform.color(Setting.FusionDetail.Main.Success.BarFG.color, Setting.FusionDetail.Main.Success.BarColorMax, percent / 100.0f);

        // Waits one frame before the widgets are touched, then stops early if either one is gone.
        yield return null;

        if(matchNum.gameObject == null || barFG.gameObject == null)
        {
            yield break;
        }

        countEffect.Play(matchNum.cachedGameObject, matchNum.cachedTransform, Setting.UnitList.Select.InfomationPanel.AnimationTime, countEffect.clone.set(matchNum, 0, percent, "{0}%", mTransform.EASETYPE.QUAD_OUT));
        scaleEffect.Play(barFG.cachedGameObject, barFG.cachedTransform, Setting.UnitList.Select.InfomationPanel.AnimationTime, scaleEffect.clone.set(new Vector3(0.0f, 1.0f, 1.0f), new Vector3(percent / 100.0f, 1.0f, 1.0f), mTransform.EASETYPE.QUAD_OUT));
        colorEffect.Play(barFG.cachedGameObject, barFG.cachedTransform, Setting.UnitList.Select.InfomationPanel.AnimationTime, colorEffect.clone.set(barFG, barFG.color, color, mTransform.EASETYPE.QUAD_OUT));
        
        // Because the effects are Manual, this loop steps each one with c() every frame until none
        // reports running through chk().
        while(countEffect.chk() || scaleEffect.chk() || colorEffect.chk())
        {
            countEffect.c();
            scaleEffect.c();
            colorEffect.c();

            yield return null;
        }
        
        // After the loop, the final scale is written exactly, unless the module has been
        // destroyed.
        if(! Destroid &&  barFG.cachedGameObject != null)
        {
            barFG.cachedTransform.localScale = new Vector3(percent / 100.0f, 1.0f, 1.0f);
        }
    }
    
    /// <summary>
    /// Builds the success bar group: a tiled background bar, a foreground bar collapsed to zero
    /// width, a localized title, and a red-gradient "0%" label.
    /// </summary>
    public void setSuccessBar()
    {
		GameObject generated = mLayout.setObject(Setting.FusionDetail.Main.Success.Design.clone.set(transform));

		mLayout.setSprite(Setting.FusionDetail.Main.Success.BarBG.clone.set(generated.transform).set(UIBasicSprite.Type.Tiled));
		barFG = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.FusionDetail.Main.Success.BarFG.clone.set(generated.transform).set(UIBasicSprite.Type.Tiled)));
        barFG.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
            
        mLayout.setLabelWidth(Setting.FusionDetail.Main.Success.Title, mLayout.setLabel(Setting.FusionDetail.Main.Success.Title.clone.set(Localization.Get("SuccessPercent")).set(generated.transform)));
        matchNum = mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start, Setting.ColorSet.Red.e.End, mLayout.setLabel(Setting.FusionDetail.Main.Success.Label.clone.set("0%").set(generated.transform)));
        
        // All three effects are prewarmed as Manual, so nothing moves until setShowProcess drives
        // them.
        scaleEffect = EffectController<Scale>.Prewarm(barFG.gameObject, "SuccessScale", new Scale(), EffectController.EffectOption.Manual);
        countEffect = EffectController<Count>.Prewarm(matchNum.gameObject, "SuccessCount", new Count(), EffectController.EffectOption.Manual);
        colorEffect = EffectController<ColorChange>.Prewarm(barFG.gameObject, "SuccessColor", new ColorChange(), EffectController.EffectOption.Manual);
    }
    
    /// <summary>
    /// Not called from setFrame, so callers must invoke it. A null skillList creates nothing, not
    /// even the container, while an empty list creates only the container.
    /// </summary>
    public void setSkillList()
    {
        int count = 0;
        
        if(skillList == null) return;
        GameObject generated = mLayout.setObject(Setting.FusionDetail.Main.SkillList.Design.clone.set(transform));
        
        foreach(string skillID in skillList)
        {
            // Three icons per row: index 4 gives row 4/3 = 1 and column 4%3 = 1, so the icon sits
            // at Position + GridY + GridX. Icons get the target but no message name.
            SkillIcon skillIcon = SkillIcon.Initialize(count, target, null, SkillIcon.Type.Normal, skillID, null, null, Setting.FusionDetail.Main.SkillList.Position + Setting.FusionDetail.Main.SkillList.GridY * (count / 3) + Setting.FusionDetail.Main.SkillList.GridX * (count % 3), generated.transform);
            
            count ++;
        }
    }

    /// <summary>
    /// Centres up to five material icons on a five-slot row, giving offsets in grid steps from
    /// MaterialBasePosition. One item sits at 2; two sit at 1.5 and 2.5; three at 1, 2 and 3; four
    /// at 0.5 through 3.5; five or more at i. A count of zero or less falls into the first case.
    /// </summary>
    public Vector3 adjustPosition(int i, int count)
    {
        if(count <= 1)
        {
            return Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 2;
        }

        if(count <= 2)
        {
            return Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 1.5f + Setting.FusionDetail.Detail.MaterialGridXPosition * i;
        }

        if(count <= 3)
        {
            return Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition      + Setting.FusionDetail.Detail.MaterialGridXPosition * i;
        }

        if(count <= 4)
        {
            return Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 0.5f         + Setting.FusionDetail.Detail.MaterialGridXPosition * i;
        }

        return Setting.FusionDetail.Detail.MaterialBasePosition + Setting.FusionDetail.Detail.MaterialGridXPosition * 0      + Setting.FusionDetail.Detail.MaterialGridXPosition * i;
    }
    
}
