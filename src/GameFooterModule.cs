/*
 * Builds and drives the in-game footer: a panel and background, and, outside the Practice,
 * PracticeTutorial and Adjust modes, five character slots. Each filled slot has an icon, a charge
 * gauge over its background, a hidden swipe-notice object with a talk label, and a hidden seal
 * icon with a prewarmed scale effect. setFrame creates the objects, and setShow sizes the gauges
 * and sets Started. After that, updateGage, startOnOff, endOnOff and stopOnOff animate the gauges
 * and show or hide the notices, while charge, unsetCharge and setSeal tint the icons. startSeal
 * schedules startSealProcess as mResource.Thread.gameTask, and updateGage ends by setting that
 * task to the next step. Equipment whose parentID is non-empty and differs from the player ID
 * always occupies slot 4; the player's own equipment fills the slots from 0 upward.
 */
using UnityEngine;
using System.Collections;

public class GameFooterModule : mObject
{
    /// <summary>
    /// Supplies the transform that the background sprites hang from, the EqGage effects, the
    /// Charged and Seal audio sources, and the retiredStop flag checked by updateGage.
    /// </summary>
    public	GameController	controller	=	null;
    public	Transform		parent		=	null;
    /// <summary>
    /// Set by setFrame from the footer design; the local named panel inside the slot loop is a
    /// different variable and does not change this field.
    /// </summary>
    public	UIPanel			panel		=	null;

    /// <summary>
    /// Indexed by slot: 0 to 3 hold own equipment in order, and 4 holds equipment with another
    /// owner's parentID. Entries stay null for empty slots, and the whole array stays null in
    /// Practice, PracticeTutorial and Adjust.
    /// </summary>
    public	UISprite[]			gage		=	null;
    public	UISprite[]			gageBG		=	null;
    public	UISprite[]			gageEnemy	=	null;
    /// <summary>
    /// Last charge point shown for each slot. updateGage animates from this value to the new point
    /// and then overwrites it, and getGageSize divides it by the skill cost.
    /// </summary>
    public	float[]				gageSize		=	null;
    public	float[]				gageSizeEnemy	=	null;
    public	CharactorIcon[]		chara		=	null;
    public	CharactorIcon[]	charaEnemy		=	null;
    /// <summary>
    /// Filled in setFrame from the attribute colors, using the alpha of the charge icon color.
    /// </summary>
    public	Color[]				attColor		=	null;

    public	GameObject[]	Stanby		=	null;	//スワイプ予告テキスト
    /// <summary>
    /// One array of three labels per filled slot; only element 0 is created and later retexted by
    /// startOnOff.
    /// </summary>
    public	UILabel[][]		stanbyLabel	=	null;
							
    public	GameObject[]	StanbyEnemy		=	null;
    public	UILabel[][]		stanbyLabelEnemy	=	null;

    /// <summary>
    /// setSeal writes the same seal state on every non-null icon, so after that loop this flag
    /// matches whether the Seal status effect is active.
    /// </summary>
    public	bool	sealFlag	=	false;
    public	UISprite[]				sealObj		=	null;
    /// <summary>
    /// One per filled slot, prewarmed to scale the seal icon from zero to one with back-out easing.
    /// </summary>
    public	EffectController<Scale>[]	sealEffect	=	null;
    
    public string ModuleName = "GameFooterModule";
    /// <summary>
    /// A scale with x at zero collapses a bar gauge horizontally, because setShow encodes the fill
    /// as the x scale with y and z kept at 1.
    /// </summary>
    public static Vector3 ZeroGage = new Vector3(0, 1, 1);

    //生成
    public static GameFooterModule Initialize(Transform transform, GameController controller)
    {
        GameObject	obj			=	new GameObject();
        GameFooterModule	module			=	obj.AddComponent<GameFooterModule>();

        // controller and parent must be assigned before setFrame, because it parents the panel to
        // parent and the background to controller.transform.
        module.controller			=	controller;
        module.parent				=	transform;

        module.setFrame();

        return module;
    }
    public virtual void setFrame()
    {
        // The panel is built on this component's own GameObject, named by ModuleName and parented
        // under parent.
        panel	=	mLayout.setPanel(gameObject, Setting.Game.Footer.Design.clone.set(ModuleName).set(parent));
        // In portrait a background is always drawn, with the free-play color only in the three
        // practice-style modes. In landscape a background is drawn only in those modes.
        if (!mResource.Instance.scene.isLandscape)
        {
            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                mLayout.setSprite(Setting.Game.Footer.Background.clone.setStatic().set(Setting.Game.Footer.FreePlayColor).set(controller.transform));
            }
            else
            {
                mLayout.setSprite(Setting.Game.Footer.Background.clone.setStatic().set(controller.transform));
            }
        }
        else
        {
            if (mResource.Game.mode == GameData.GameMode.Practice ||
                mResource.Game.mode == GameData.GameMode.PracticeTutorial ||
                mResource.Game.mode == GameData.GameMode.Adjust)
            {
                mLayout.setSprite(Setting.Game.Footer.BackgroundLandscape.clone.setStatic().set(Setting.Game.Footer.FreePlayColor).set(controller.transform));
            }
        }

        // Slot objects exist only outside the practice-style modes; in those modes every slot
        // array stays null.
        if ((mResource.Game.mode != GameData.GameMode.Practice) &&
            (mResource.Game.mode != GameData.GameMode.PracticeTutorial) &&
            (mResource.Game.mode != GameData.GameMode.Adjust))
        {
            gage		=	new UISprite[5];
            gageBG		=	new UISprite[5];
            gageSize	=	new float[5];
            chara		=	new CharactorIcon[5];
            Stanby		=	new GameObject[5];
            stanbyLabel	=	new UILabel[5][];
            sealObj		=	new UISprite[5];
            sealEffect	=	new EffectController<Scale>[5];
            attColor	=	mUtil.setAttributionColor(Setting.Game.Footer.Charge.Icon.color.a, true);

            // Index of the next regular slot. It advances for own equipment and for empty slots,
            // but not for equipment owned by another player. Example with four items where
            // equipment[1] has a foreign parentID: i=0 goes to slot 0, i=1 goes to slot 4, i=2 to
            // slot 1, i=3 to slot 2, and i=4 (no equipment) becomes an empty icon in slot 3.
            int	charaCount	=	0;
            for (int i = 0; i < 5; i++)
            {
                GameObject	charaBase = null;
                if (!mResource.Instance.scene.isLandscape)
                {
                    // The base is first placed on the grid at charaCount; a foreign-owned item
                    // moves it to grid position 4 below.
                    charaBase	=	mLayout.setObject(Setting.Game.Footer.Chara.Design.clone.set(Setting.Game.Footer.Chara.Position + Setting.Game.Footer.Chara.Grid * charaCount).set(transform));
                }
                else
                {
                    charaBase	=	mLayout.setObject(Setting.Game.Footer.Chara.DesignLanscape.clone.set(Setting.Game.Footer.Chara.PositionLandscape + Setting.Game.Footer.Chara.Grid * charaCount).set(transform));
                }
                if (i < mResource.Game.me.equipment.Count)
                {
                    int	count	=	charaCount;
                    if (!string.IsNullOrEmpty(mResource.Game.me.equipment[i].parentID) &&
                        mResource.Game.me.equipment[i].parentID != mResource.Game.me.ID)
                    {
                        // A foreign-owned item writes into slot 4 and moves its base there, so a
                        // second such item would reuse the same slot.
                        count	=	4;
                        if (!mResource.Instance.scene.isLandscape)
                        {
                            charaBase.transform.localPosition = Setting.Game.Footer.Chara.Position + Setting.Game.Footer.Chara.Grid * 4;
                        }
                        else
                        {
                            charaBase.transform.localPosition = Setting.Game.Footer.Chara.PositionLandscape + Setting.Game.Footer.Chara.Grid * 4;
                        }
                    }
                    chara[count]		=	CharactorIcon.Initialize(CharactorIcon.Type.Game, mResource.Game.me.equipment[i], Vector3.zero, charaBase.transform);
                    chara[count].transform.localScale = Setting.Game.Footer.Chara.Scale;
                    
                    // This adds a UIPanel to the icon's object; it does not touch the footer's
                    // panel field.
                    UIPanel	panel	=	chara[count].gameObject.AddComponent<UIPanel>();
                    if (!mResource.Instance.scene.isLandscape)
                    {
                        gageBG[count]		=	mLayout.setSprite(Setting.Game.Footer.Chara.GageBG.clone.setStatic().set(charaBase.transform));
                        gage[count]			=	mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.Footer.Chara.Gage.clone.set(charaBase.transform)));
                    }
                    else
                    {
                        gageBG[count]		=	mLayout.setSprite(Setting.Game.Footer.Chara.GageBGLandscape.clone.setStatic().set(charaBase.transform));
                        gage[count]			=	mLayout.setSpriteAttribute(mLayout.SpriteType.Bar, mLayout.setSprite(Setting.Game.Footer.Chara.GageLandscape.clone.set(charaBase.transform)));
                    }
                    // Each gauge starts empty; setShow later sets its real width from the charge.
                    gage[count].cachedTransform.localScale			=	ZeroGage;
                    // When the equipment has no charge, gageSize keeps the 0 it received when the
                    // array was created.
                    if (mResource.Game.me.equipment[i].charge.isGet())
                    {
                        gageSize[count]			=	mResource.Game.me.equipment[i].charge.get().point;
                    }
                    // In any automatic mode, every gauge and background made so far is
                    // deactivated. Because this runs on each filled iteration, every filled slot
                    // ends up hidden.
                    if(mResource.Game.isAutomatic != GameData.AutomaticMode.None)
                    {
                        for(int j=0; j < 5; j++)
                        {
                            if (gage[j] != null && gage[j].gameObject != null)
                            {
                                gage[j].gameObject.SetActive(false);
                            }
                            if (gageBG[j] != null && gageBG[j].gameObject != null)
                            {
                                gageBG[j].gameObject.SetActive(false);
                            }
                        }
                    }

                    if (!mResource.Instance.scene.isLandscape)
                    {
                        Stanby [count]		=	mLayout.setObject(Setting.Game.Footer.Active.Design.clone.set(charaBase.transform));
                    }
                    else
                    {
                        Stanby [count]		=	mLayout.setObject(Setting.Game.Footer.Active.DesignLandscape.clone.set(charaBase.transform));

                    }
                    // The notice gets its own UIPanel at depth 4, separate from the icon's panel.
                    UIPanel	stanbyPanel	=	Stanby[count].gameObject.AddComponent<UIPanel>();
                    stanbyPanel.depth	=	4;

                    mLayout.setSprite (Setting.Game.Footer.Active.Background.clone.set(Stanby[count].transform));
                    stanbyLabel [count]	=	new UILabel[3];
                    // The initial text is the "Ready1" talk line of this equipment, and the label
                    // width is fitted to the design.
                    stanbyLabel [count][0]	=	mLayout.setLabelWidth(Setting.Game.Footer.Active.Label, mLayout.setLabel(Setting.Game.Footer.Active.Label.clone.set(mParams.GetTalk("Ready" + 1, mResource.Game.me.equipment[i].talk)).set(Stanby[count].transform)));

                    // Notices start hidden; startOnOff enables them when the charge allows a
                    // swipe.
                    mUtil.disableHeavy(Stanby[count]);

                    // The seal icon is created inactive; startSealProcess activates it before
                    // playing the effect.
                    sealObj[count]		=	mLayout.setSprite(Setting.Game.Footer.Seal.Icon.clone.set(charaBase.transform).set(false));
                    sealEffect[count]	=	EffectController<Scale>.Prewarm(sealObj[count].gameObject, "SealEffect" + count, new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT));

                    // Only the player's own equipment consumes a regular slot index, so a foreign
                    // item leaves slots 0 to 3 for the rest.
                    if (string.IsNullOrEmpty(mResource.Game.me.equipment[i].parentID) ||
                        mResource.Game.me.equipment[i].parentID == mResource.Game.me.ID)
                    {
                        charaCount++;
                    }
                }
                else
                {
                    int	count	=	charaCount;
                    // An empty slot gets only a placeholder icon built from a new
                    // EquipmentData(i). Its gauge, notice and seal entries stay null, which the
                    // null checks in startOnOff, endOnOff and startSeal rely on.
                    chara [count]		=	CharactorIcon.Initialize(CharactorIcon.Type.Empty, new EquipmentData(i), Vector3.zero, charaBase.transform);
                    chara[count].transform.localScale = Setting.Game.Footer.Chara.Scale;

                    UIPanel	panel	=	chara[count].gameObject.AddComponent<UIPanel>();
                    gageSize[count]		=	0;
                    charaCount++;
                }
            }
        }
    }

    /// <summary>
    /// Sets each charged gauge to its current point bar and then marks the module Started, which
    /// startOnOff requires.
    /// </summary>
    public virtual void setShow()
    {
        if ((mResource.Game.mode != GameData.GameMode.Practice) &&
            (mResource.Game.mode != GameData.GameMode.PracticeTutorial) &&
            (mResource.Game.mode != GameData.GameMode.Adjust))
        {
            // The slot for own equipment advances only for items that have a charge, because
            // uncharged items are skipped before pos++ runs.
            int pos = 0;
            for (int i = 0; i < 5; i++)
            {
                if (mResource.Game.me.equipment.Count <= i)
                {
                    break;
                }
                if (!mResource.Game.me.equipment[i].charge.isGet())
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(mResource.Game.me.equipment[i].parentID) &&
                    mResource.Game.me.equipment[i].parentID != mResource.Game.me.ID)
                {
                    // The expression gives the scale (bar, 1, 1). For example, a point bar of 0.4
                    // yields (0.4, 1, 1): only the width changes.
                    gage[4].cachedTransform.localScale = mResource.Game.me.equipment[i].charge.get().getPointBar() * Vector3.right + Vector3.one - Vector3.right;
                }
                else
                {
                    gage[pos].cachedTransform.localScale = mResource.Game.me.equipment[i].charge.get().getPointBar() * Vector3.right + Vector3.one - Vector3.right;
                    pos++;
                }
            }
        }
        // Without this flag, startOnOff returns immediately.
        Started = true;
    }


    //
    // エフェクトの描画処理をしている。
    // 
    public IEnumerator updateGage(int n)
    {
        // Waits one frame before reading state. If the controller has retiredStop set, it ends
        // without scheduling a next task.
        yield return null;
        if (controller.retiredStop)
        {
            yield break;
        }

        if ((mResource.Game.mode != GameData.GameMode.Practice) &&
            (mResource.Game.mode != GameData.GameMode.PracticeTutorial) &&
            (mResource.Game.mode != GameData.GameMode.Adjust))
        {
            //
            // 攻撃した属性にあったキャラゲージにエフェクトをの描画を行う。
            // 
            for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count; i++)
            {
                //
                // ゲージのチャージ＆チャージ終了通知
                //
                if (!mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.isGet())
                {
                    continue;
                }
                // Gauges animate only in manual mode. In automatic mode they stay hidden, but
                // endOnOff still runs for each charged item.
                if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
                {
                    //
                    // ゲージをアニメーションさせて増加
                    //
                    controller.effect.EqGage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].Play(gage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].cachedGameObject, gage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].cachedTransform,
                        Setting.Game.Footer.Charge.AnimationTime,
                        controller.effect.EqGage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].clone
                        .set(
                            gageSize[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number],
                            mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.get().point,
                            getGageSize(mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number),
                            mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.get().getPointBar(),
                            mTransform.EASETYPE.QUAD_OUT
                        ),
                        EffectController.TimeResource.Time
                    );
                    // Records the new point, so the next call animates from here.
                    gageSize[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number] = mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.get().point;

                    // 単一エフェクトのEndOfFrameを待つ。
                    while (controller.effect.EqGage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].chk())
                    {
                        controller.effect.EqGage[mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].number].c();

                        yield return null;
                    }
                }

                // Hides the swipe notice of every charged item of the attacked attribute, animated
                // or not.
                endOnOff(mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i]);
            }
        }
        // Hands the main task to the score entry's unsetSkillStanby once all gauges are done.
        mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.unsetSkillStanby;
        yield return -1;
    }

    //
    // ゲージが起動可能な時にスワイプさせるための予告を描画
    // 
    public void startOnOff(mParams.Attribution att)
    {
        if (!Started)
        {
            return;
        }
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        // Starts the charge sound only if it is not already playing, so repeated calls do not
        // restart it.
        if (!controller.audio.Charged.isPlaying)
        {
            controller.audio.Charged.Play();
        }
        for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)att].Count; i++)
        {
            if (Stanby[i] == null)
            {
                continue;
            }
            // In manual mode a notice needs isStanby(true) on the charge; in automatic mode it
            // needs isReady instead.
            if (mResource.Game.isAutomatic == GameData.AutomaticMode.None)
            {
                if (!mResource.Game.me.equipmentAttList[(int)att][i].charge.isGet() ||
                    !mResource.Game.me.equipmentAttList[(int)att][i].charge.get().isStanby(true))
                {
                    continue;
                }
            }
            else
            {
                if (!mResource.Game.me.equipmentAttList[(int)att][i].charge.isGet() ||
                    !mResource.Game.me.equipmentAttList[(int)att][i].charge.get().isReady)
                {
                    continue;
                }
            }

            // Replaces the label with a randomly chosen Ready talk line. The line number is
            // rand.Next(1, 3) plus one, addressed by the equipment's slot number.
            stanbyLabel[mResource.Game.me.equipmentAttList[(int)att][i].number][0].text = mParams.GetTalk("Ready" + (mResource.Random.rand.Next(1, 3) + 1), mResource.Game.me.equipmentAttList[(int)att][i].talk);
            // Refits the label width after the text change, then enables the notice object.
            mLayout.setLabelWidth(1f, Setting.Game.Footer.Active.Label, stanbyLabel[mResource.Game.me.equipmentAttList[(int)att][i].number][0]);
            mUtil.enableHeavy(Stanby[mResource.Game.me.equipmentAttList[(int)att][i].number]);
        }
    }

    //
    // チャージ＆スペシャルが終わった時のエフェクト用ゲージ移し代え
    // 
    public void endOnOff(EquipmentData data)
    {
        // A null entry here means an empty slot with no notice.
        if (Stanby[data.number] == null)
        {
            return;
        }
        if ((mResource.Game.mode == GameData.GameMode.Practice) || (mResource.Game.mode == GameData.GameMode.PracticeTutorial) || (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        mUtil.disableHeavy(Stanby[data.number]);
    }

    //
    // スワイプ予告を全て非描画にする
    // 
    public void stopOnOff(mParams.Attribution att)
    {
        // Hides the notices for as many entries as the attribute's equipment list holds.
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)att].Count; i++)
        {
            if (Stanby[i] == null)
            {
                continue;
            }
            mUtil.disableHeavy(Stanby[i]);
        }
    }

    /// <summary>
    /// Tints every icon of the given attribute with that attribute's color; attributes ordered
    /// before Fire are ignored.
    /// </summary>
    public void charge(mParams.Attribution att)
    {
        if (att < mParams.Attribution.Fire)
        {
            return;
        }
        for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)att].Count; i++)
        {
            chara[mResource.Game.me.equipmentAttList[(int)att][i].number].Color = mParams.attributionSColor[(int)att];
        }
    }
    /// <summary>
    /// Restores the icons of the given attribute to the seal color while Seal is active, or to
    /// white otherwise.
    /// </summary>
    public void unsetCharge(mParams.Attribution att)
    {
        if (att < mParams.Attribution.Fire)
        {
            return;
        }
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)att].Count; i++)
        {
            if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
            {
                chara[mResource.Game.me.equipmentAttList[(int)att][i].number].Color = Setting.GameCommon.SealColor;
            }
            else
            {
                chara[mResource.Game.me.equipmentAttList[(int)att][i].number].Color = Color.white;
            }
        }
    }
    /// <summary>
    /// unsetCharge0 through unsetCharge4 apply the same seal-or-white rule to one fixed slot each,
    /// without checking the game mode.
    /// </summary>
    public void unsetCharge0()
    {
        if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            chara[0].Color = Setting.GameCommon.SealColor;
        }
        else
        {
            chara[0].Color = Color.white;
        }
    }
    public void unsetCharge1()
    {
        if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            chara[1].Color = Setting.GameCommon.SealColor;
        }
        else
        {
            chara[1].Color = Color.white;
        }
    }
    public void unsetCharge2()
    {
        if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            chara[2].Color = Setting.GameCommon.SealColor;
        }
        else
        {
            chara[2].Color = Color.white;
        }
    }
    public void unsetCharge3()
    {
        if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            chara[3].Color = Setting.GameCommon.SealColor;
        }
        else
        {
            chara[3].Color = Color.white;
        }
    }
    public void unsetCharge4()
    {
        if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
        {
            chara[4].Color = Setting.GameCommon.SealColor;
        }
        else
        {
            chara[4].Color = Color.white;
        }
    }

    /// <summary>
    /// Recolors every created icon from the current Seal status and mirrors that status in
    /// sealFlag.
    /// </summary>
    public void setSeal()
    {
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        for (int i = 0; i < chara.Length; i++)
        {
            if (chara[i] == null)
            {
                continue;
            }
            if ((mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal] != null) && mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].isActive)
            {
                sealFlag		=	true;
                chara[i].Color = Setting.GameCommon.SealColor;
            }
            else
            {
                sealFlag		=	false;
                chara[i].Color = Color.white;
            }
        }
    }

    public void startSeal(int n, int k, bool isSpecial)
    {
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            return;
        }
        // Empty slots have no seal icon, so nothing is marked or scheduled for them.
        if (sealObj[k] == null)
        {
            return;
        }
        // Marks the score entry as sealed, then replaces the main task with the seal coroutine.
        mResource.Game.me.score.mdata[n].data.me.seal	=	true;
        mResource.Thread.gameTask = startSealProcess(n, k , isSpecial);
    }

    public IEnumerator startSealProcess(int n, int k = -1, bool isSpecial = false)
    {
        // Waits one frame before acting.
        yield return null;

        // シールのチャージを行う。
        if (!isSpecial)
        {
            // Unless the seal comes from a special, every charged item of the attacked attribute
            // that passes forSeal has its charge exchanged, and its notice hidden.
            for (int i = 0; i < mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution].Count; i++)
            {
                // シールに利用できるのか？
                if (!mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.isGet())
                {
                    continue;
                }
                if (!mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.get().forSeal())
                {
                    continue;
                }
                mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i].charge.exchange();
                endOnOff(mResource.Game.me.equipmentAttList[(int)mResource.Game.me.score.mdata[n].attribution][i]);
            }
        }

        // 全数続くかもしれないのでここで終了。
        if (sealEffect[k].isPlaying())
        {
            // A seal effect that is still playing ends the coroutine here, before the icon, sound
            // and seal release run again.
            yield break;
        }
        if (!controller.audio.Seal.isPlaying)
        {
            controller.audio.Seal.Play();
        }

        // エフェクトに続いて描画
        sealObj[k].cachedGameObject.SetActive(true);
        // The effect is played with the Disable option on the seal icon that was just activated.
        sealEffect[k].Play(Setting.Game.Footer.Seal.AnimationTime, sealEffect[k].clone, EffectController.EffectOption.Disable);

        // シールエフェクトに関する処理ここまで

        // 封印解除を行う
        if (GameStatusEffectModule.checkSeal())
        {
            // When checkSeal succeeds, the Seal status is cleared, the entry records SealFree, and
            // the main task moves to statusFree.
            mResource.Game.me.statusEffect[(int)mParams.StatusEffect.Seal].unset();
            mResource.Game.me.score.mdata[n].data.me.freeStatus	=	mParams.StatusEffect.SealFree;
            mResource.Thread.gameTask = mResource.Game.me.score.mdata[n].func.me.statusFree;
        }
    }


    /// <summary>
    /// Returns the stored gauge point divided by the skill cost, or 0 when there is no charge. For
    /// the support character's slot, the cost comes from equipment[supportNum] instead of
    /// equipment[i]. Example: stored 45 with a cost of 150 gives 0.3.
    /// </summary>
    public float getGageSize(int i)
    {
        if (mResource.Game.me.supportChara != null && mResource.Game.me.supportChara.number == i)
        {
            if (!mResource.Game.me.equipment[mResource.Game.me.supportNum].charge.isGet())
            {
                return 0;
            }
            return gageSize[i] / mResource.Game.me.equipment[mResource.Game.me.supportNum].charge.get().skill.skill.cost;
        }else
        {
            if (!mResource.Game.me.equipment[i].charge.isGet())
            {
                return 0;
            }
            return gageSize[i] / mResource.Game.me.equipment[i].charge.get().skill.skill.cost;
        }
    }

    //デバッグ用
    public IEnumerator TextTest()
    {
        // Walks the notice slots without changing any state; every path ends the coroutine.
        if ((mResource.Game.mode == GameData.GameMode.Practice) ||
            (mResource.Game.mode == GameData.GameMode.PracticeTutorial) ||
            (mResource.Game.mode == GameData.GameMode.Adjust))
        {
            yield break;
        }
        for (int i=0; i< 5; i++) {
            if (Stanby [i] == null) {
                continue;
            }
            if (i >= mResource.Game.me.equipment.Count) {
                yield break;
            }
        }
        yield break;
    }

    /// <summary>
    /// Clears Started, so startOnOff does nothing until setShow runs again.
    /// </summary>
    public void stop()
    {
        this.Started	=	false;
    }
}
