/*
 * Shows a list of units that the player steps through to choose a character; Initialize fills the
 * fields and then calls setFrame, which builds the layout according to the mode. Play, TowerPlay
 * and ColPlay add an information panel with an attribute-matching bar and an icon grid. The
 * inEndListMove override stores the current unit as the character in use and animates the bar.
 * Presses are split by x into left, right and centre zones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitListModule : ListModule {
	/// <summary>
	/// Play, TowerPlay and ColPlay get the information panel; TowerConfimation shares their arrows,
	/// click frame and key control without it; Unit uses the edit arrows.
	/// </summary>
	public enum Mode {Unit,Play,TowerConfimation,TowerPlay,ColPlay}

	public Mode mode;
	
	protected GameObject AttArea;
	protected Dictionary<int,UISprite> AttSprite;
	protected UISprite barFG;
	protected UILabel matchNum;
	
	protected EffectController<Scale> scaleEffect;
	protected EffectController<Count> countEffect;
	protected EffectController<ColorChange> colorEffect;




	/// <summary>
	/// Creates a new GameObject carrying the module, copies the arguments into it with Count taken
	/// from mResource.User.maxEquipSet, leaves the component disabled and builds the frame at once,
	/// so every field setFrame reads is assigned first.
	/// </summary>
	public static UnitListModule Initialize (
		GameObject UIParent,
		string UIMethod,
		Mode Type,
		UnitList List,
		mScrollPanel View,
		mDesign Background,
		Vector3 Grid,
		string Sequence,
		Vector3 Position,
		Transform Parent,
		PageController Manager)
	{
		GameObject panelObject = new GameObject(); 
		UnitListModule UnitListModule = panelObject.AddComponent<UnitListModule>();

		
		UnitListModule.controller			= Manager;
		UnitListModule.target				= UIParent;
		UnitListModule.functionName			= UIMethod;
		
		UnitListModule.parent				= Parent;	
		UnitListModule.position				= Position;
		
		UnitListModule.list					= List;
		UnitListModule.mode					= Type;
		UnitListModule.Count				= mResource.User.maxEquipSet;
		UnitListModule.scrollDesign			= View;
		UnitListModule.thumbGrid			= Grid;

		UnitListModule.sound				= Sequence;
		
		UnitListModule.enabled				= false;
		UnitListModule.allowMulti			= false;
		
		UnitListModule.setFrame();
		return UnitListModule;
	}

	protected override void setFrame () {
		// With no sets nothing is built; setShow checks the same condition, so a zero-count module
		// stays empty.
		if (Count < 1) return;
		panel = mLayout.setPanel(gameObject,Setting.UnitList.Design.clone.set(parent).set(position));

		if (mode == Mode.Play || mode == Mode.ColPlay || mode == Mode.TowerPlay || mode == Mode.TowerConfimation) {
			leftArrow = mLayout.setSpriteAttribute(
				mLayout.SpriteType.None,
				UIBasicSprite.Flip.Horizontally,
				mLayout.setSprite(Setting.UnitList.Select.LeftArrow.clone.set(transform).set(0))
				);
			rightArrow = mLayout.setSprite(Setting.UnitList.Select.RightArrow.clone.set(transform).set(0));

			if (mode == Mode.Play || mode==Mode.TowerPlay || mode==Mode.ColPlay) {
				InfomationPanel = mLayout.setPanel(Setting.UnitList.Select.InfomationPanel.Design.clone.set(transform));
				mLayout.setSpriteAttribute(
					mLayout.SpriteType.TileTileTile,
					UIBasicSprite.Flip.Vertically,
					mLayout.setSprite(Setting.UnitList.Select.InfomationPanel.Background.clone.set(transform))
					);

					GameObject match = mLayout.setObject(
						Setting.UnitList.Select.InfomationPanel.Matching.Design.clone.set(InfomationPanel.transform)
						);
					mLayout.setSprite(
							Setting.UnitList.Select.InfomationPanel.Matching.BarBG.clone.set(match.transform).set(UIBasicSprite.Type.Tiled)
							);
					barFG = mLayout.setSpriteAttribute(
							mLayout.SpriteType.BarTile,
							mLayout.setSprite(Setting.UnitList.Select.InfomationPanel.Matching.BarFG.clone.set(match.transform).set(UIBasicSprite.Type.Tiled))
							);
						// The bar starts empty; each end of a move scales its x to the match value
						// divided by 100.
						barFG.transform.localScale = new Vector3(0.0f,1.0f,1.0f);
					mLayout.setLabelWidth(
							Setting.UnitList.Select.InfomationPanel.Matching.Title,
							mLayout.setLabel(Setting.UnitList.Select.InfomationPanel.Matching.Title.clone.set(Localization.Get("AttMatching")).set(match.transform))
						);
					// Starts at "0" because inEndListMove parses this text with int.Parse as the
					// count animation's start value.
					matchNum = mLayout.setLabelGradiate(
							Setting.ColorSet.Red.e.Start,
							Setting.ColorSet.Red.e.End,
							mLayout.setLabel(Setting.UnitList.Select.InfomationPanel.Matching.Label.clone.set("0").set(match.transform))
						);

				// The three effects are prewarmed with the Manual option and advanced by
				// inEndListMove's loop through c() until chk() reports them all finished.
				scaleEffect = EffectController<Scale>.Prewarm(barFG.gameObject, "MatchingScale", new Scale(), new EffectController.EffectOption[] {EffectController.EffectOption.Manual});
				countEffect = EffectController<Count>.Prewarm(matchNum.gameObject, "MatchingCount", new Count(), new EffectController.EffectOption[] {EffectController.EffectOption.Manual});
				colorEffect = EffectController<ColorChange>.Prewarm(barFG.gameObject, "MatchingColor", new ColorChange(), new EffectController.EffectOption[] {EffectController.EffectOption.Manual});


				AttSprite = new Dictionary<int,UISprite>();
				AttArea = mLayout.setObject(Setting.UnitList.Select.InfomationPanel.Attribution.Design.clone.set(transform));
				for (int i=0;i<10;i++) {
					UISprite sprite = mLayout.setSprite(
							Setting.UnitList.Select.InfomationPanel.Attribution.Icon.clone.set(AttArea.transform).add(
								Setting.UnitList.Select.InfomationPanel.Attribution.GridX * (int)(i%5) +
								Setting.UnitList.Select.InfomationPanel.Attribution.GridY * (int)(i/5)
								)
						);
					if (i>=5) sprite.depth++;
					AttSprite.Add(i*10,sprite);
				}
				// For each attribute index 2 to 6 of the current music's genre, one icon is filled
				// per started ten points: a value of 25 fills three keys, and a following value of
				// 10 fills the next one. Key 100 does not exist, so the five values together must
				// fill at most ten icons or the indexer throws.
				int k=0;
				for (int ai = 2; ai <= 6; ai++) {
					for (int i=0;i<mParams.GenreAttribution[Setting.Music.Data[mResource.Mode.get<string>("MusicID",string.Empty)].music.genre][ai];i+=10) {
						AttSprite[k].spriteName = Setting.Common.AttIconName[ai];
						k+=10;
					}
				}
			}
		} else {
			leftArrow = mLayout.setSpriteAttribute(
				mLayout.SpriteType.None,
				UIBasicSprite.Flip.Horizontally,
				mLayout.setSprite(Setting.UnitList.Edit.LeftArrow.clone.set(transform).set(0))
				);
			rightArrow = mLayout.setSprite(Setting.UnitList.Edit.RightArrow.clone.set(transform).set(0));
		}

		base.setFrame();

		if (mode == Mode.Play || mode == Mode.TowerPlay || mode == Mode.ColPlay) {
			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			// Removes the 120-unit background height from the bottom of the collider: the centre
			// rises 60 and the size drops 120, so the top edge stays where it was.
			collider.center += new Vector3(0.0f,Setting.UnitList.Select.InfomationPanel.Background.scale.y/2,0.0f);
			collider.size -= new Vector3(0.0f,Setting.UnitList.Select.InfomationPanel.Background.scale.y,0.0f);
		} else {
			BoxCollider collider = gameObject.GetComponent<BoxCollider>();
			// Unit and TowerConfimation modes shift the collider centre by the tower offset and
			// move the panel the opposite way.
			collider.center += Setting.UnitList.Select.TowerColliderOffset;
			panel.transform.localPosition -= Setting.UnitList.Select.TowerColliderOffset;
		}

		clickFrame = mLayout.setSprite(Setting.UnitList.Select.Click.clone.set(scrollPanel.transform).set(UIBasicSprite.Type.Tiled).set(0));
		// Key control is added only when a main key manager exists and the mode uses the selection
		// arrows, and it is sized to the click frame.
		if (mResource.MainKeyManager != null && (mode == Mode.Play || mode == Mode.ColPlay || mode == Mode.TowerPlay || mode == Mode.TowerConfimation)) ListModuleControlButton.Initialize(
				this,
				mLayout.setObject("KeyManager",transform,new Vector3(0.0f,50.0f,0.0f),Vector3.one),
				ListModuleControlButton.Mode.Enter,
				new Vector3(clickFrame.width,clickFrame.height,0.0f)
			);
		Touch.effect.set(clickFrame);

		if (mode == Mode.Play || mode == Mode.TowerPlay || mode == Mode.ColPlay) createPointer(new Vector3(0.0f,-215.0f,0.0f),350);
		else if (mode == Mode.TowerConfimation) createPointer(new Vector3(0.0f,-230.0f,0.0f),350);
		else createPointer(new Vector3(0.0f,-245.0f,0.0f),350);
	}

	/// <summary>
	/// Makes the panel opaque, activates the items and queues the opening move toward the unit
	/// chosen by getMoveCount.
	/// </summary>
	public override void setShow () {
		if (Count < 1) return;

		this.panel.alpha = 1.0f;
		list.activeAll(true);

		int count = getMoveCount();
		if (!mResource.Mode.isGetNow("UnitSetting")) mResource.Thread.frameTask = listMove(true,0,count);
		else mResource.Thread.frameTask = listMove(true,0,count);
	}

	/// <summary>
	/// Only a move of nonzero count hides the arrows and, in Unit mode, the items; one frame later
	/// the matching effects get OnPlayPause.
	/// </summary>
	public override IEnumerator inStartListMove (int count,bool isStart) {
		if (count!=0) {
			unsetClickFrame();
			leftArrow.alpha = 0.0f;
			rightArrow.alpha = 0.0f;
			if (mode == Mode.Unit) ((UnitList)list).activeAll(false);

			yield return null;
			// By operator precedence this holds for Play only when isStart is false, and for
			// TowerPlay and ColPlay regardless of isStart.
			if (!isStart && (mode == Mode.Play) || (mode == Mode.TowerPlay || mode==Mode.ColPlay)) {
				countEffect.OnPlayPause();
				scaleEffect.OnPlayPause();
				colorEffect.OnPlayPause();
			}
		}
	}

	public override IEnumerator inEndListMove (int count,bool isStart) {
		// Unity reports a destroyed component as null, so the coroutine stops here, and after
		// later yields, once the module is gone.
		if (this==null) yield break;
		leftArrow.color = Setting.UnitList.Select.LeftArrow.color;
		rightArrow.color = Setting.UnitList.Select.RightArrow.color;

		// TowerPlay saves the chosen unit's number to the tower data; other modes put it in the
		// user data and in PlayerPrefs under a key hashed with mUtil.sha256.
		if (mode == Mode.TowerPlay) {
			mResource.Tower.useChara = ((UnitList)list).get().data.number;
			mResource.Tower.saveData();
		} else {
			mResource.User.useChara = ((UnitList)list).get().data.number;
			PlayerPrefs.SetInt(mUtil.sha256(Setting.Flag.State.UseUnit + mResource.Instance.lang),mResource.User.useChara);
		}
		
		yield return null;
		if (count!=0) {
			if (this==null) yield break;
			if (mode == Mode.Play || mode == Mode.TowerPlay || mode == Mode.ColPlay) {
				// The match value drives the bar as a fraction of 100: a value of 75 animates the
				// count to 75, the bar's x scale to 0.75 and the colour three quarters of the way
				// from BarFG's colour to BarColorMax.
				int value = mParams.getAttributionMatch(((UnitList)list).get().data,mResource.Mode.get<string>("MusicID",string.Empty),mode!=Mode.TowerPlay&&mode!=Mode.ColPlay);
				Color color = mTransform.color(Setting.UnitList.Select.InfomationPanel.Matching.BarFG.color,Setting.UnitList.Select.InfomationPanel.Matching.BarColorMax,value/100.0f);

				yield return null;
				if (matchNum.gameObject==null || barFG.gameObject==null) yield break;
				countEffect.Play(
					matchNum.cachedGameObject,
					matchNum.cachedTransform,
					Setting.UnitList.Select.InfomationPanel.AnimationTime,
					countEffect.clone.set(matchNum,int.Parse(matchNum.text),value,mTransform.EASETYPE.QUAD_OUT)
					);
				scaleEffect.Play(
					barFG.cachedGameObject,
					barFG.cachedTransform,
					Setting.UnitList.Select.InfomationPanel.AnimationTime,
					scaleEffect.clone.set(barFG.cachedTransform.localScale,new Vector3(value/100.0f,1.0f,1.0f),mTransform.EASETYPE.QUAD_OUT)
					);
				colorEffect.Play(
					barFG.cachedGameObject,
					barFG.cachedTransform,
					Setting.UnitList.Select.InfomationPanel.AnimationTime,
					colorEffect.clone.set(barFG,barFG.color,color,mTransform.EASETYPE.QUAD_OUT)
					);
				
				while (countEffect.chk() || scaleEffect.chk() || colorEffect.chk()) {
					countEffect.c();
					scaleEffect.c();
					colorEffect.c();
					yield return null;
				}
				
				if (!Destroid && barFG.cachedGameObject != null) barFG.cachedTransform.localScale = new Vector3(value/100.0f,1.0f,1.0f);
			}

			if (mode == Mode.Unit) ((UnitList)list).active(true);
		}
	}

	public override void setProcessDown () {
		Vector3 input = setAreaOffset(mLayout.input());
		if (input.x<=Setting.UnitList.Select.LeftMoveX) {
			leftArrow.color = Setting.UnitList.Select.ClickArrowColor;
		} else if (input.x>=Setting.UnitList.Select.RightMoveX) {
			rightArrow.color = Setting.UnitList.Select.ClickArrowColor;
		} else {
			
		}
	}

	public override void setProcessUp () {
		Vector3 input = setAreaOffset(mLayout.input());
		if (input.x<=Setting.UnitList.Select.LeftMoveX) {
			// A left tap moves the list by +1 and a right tap by -1, but only when it is not
			// flicking or dragging and moves are allowed; a centre tap in the selection modes
			// plays the click sound and queues sendMessageProcess.
			if (!list.isFlick && !list.isDrag && !isMoveDisable) mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,1);
		} else if (input.x>=Setting.UnitList.Select.RightMoveX) {
			if (!list.isFlick && !list.isDrag && !isMoveDisable) mResource.Thread.frameTask = listMove(false,Setting.List.AnimationTime,-1);
		} else if (mode == Mode.Play || mode == Mode.ColPlay || mode == Mode.TowerPlay || mode == Mode.TowerConfimation) {
			unsetClickFrame();
			if (!list.isFlick && !list.isDrag) {
				mResource.Audio.audioPlay(controller.sClick());
				mResource.Thread.fixedTask = sendMessageProcess();
			}
		}
	}

	public override void PressDown () {
		// Arrow zones clear clickObj so that PressUp does nothing; a centre press in the selection
		// modes shows the click frame and nudges the current item by PressedMove, which PressUp
		// subtracts again.
		Vector3 input = setAreaOffset(mLayout.input());
		if (input.x<=Setting.UnitList.Select.LeftMoveX) {
			clickObj = null;
		} else if (input.x>=Setting.UnitList.Select.RightMoveX) {
			clickObj = null;
		} else if (mode == Mode.Play || mode == Mode.ColPlay || mode == Mode.TowerPlay || mode == Mode.TowerConfimation) {
			setClickFrame();

			clickObj = ((UnitList)list).get().item.obj;
			clickObj.transform.localPosition += Setting.Page.PressedMove;
		}
	}

	public override void PressUp () {
		if (clickObj==null) return;
		clickObj.transform.localPosition -= Setting.Page.PressedMove;
	}

	/// <summary>
	/// Waits while an animation runs, yielding Setting.Main.AnimationWait each time, then calls
	/// functionName on target with the current unit's ID.
	/// </summary>
	public override IEnumerator sendMessageProcess () {
		while (mResource.Status.anime()) yield return Setting.Main.AnimationWait;
		target.SendMessage(functionName,((UnitList)list).get().ID);
	}

	public override void setClickFrame () {
		if (mode != Mode.Play && mode != Mode.ColPlay &&  mode != Mode.TowerPlay &&  mode != Mode.TowerConfimation) return;
		clickFrame = ((UnitList)list).get().item.click;
		Touch.Play(clickFrame.cachedGameObject,clickFrame.cachedTransform,1000,Touch.effect.set(clickFrame),EffectController.EffectOption.Disable);
	}

	public override void unsetClickFrame () {
		if (clickFrame==null) return;
	}

	public void setRename (string name) {
		// Items without a title label are skipped; otherwise the label width is refitted from the
		// Edit.Title design after the text changes.
		if (((UnitList)list).get().item.title == null) return;
		((UnitList)list).get().item.title.text = name;
		mLayout.setLabelWidth(Setting.UnitList.Edit.Title,((UnitList)list).get().item.title);
	}
	public void setUpdate () {
		if (((UnitList)list).get().item.param == null) return;
		if (((UnitList)list).get().item.equip == null) return;
		((UnitList)list).get().item.update();
	}

	/// <summary>
	/// The target starts as the stored character for the mode. Each unit's match value is then
	/// compared, and the first unit with a strictly higher value replaces the target, so when every
	/// value is 0 the stored character stays.
	/// </summary>
	protected override int getMoveCount () {
		int count = 0;

		int maxIndex = 0;
		if (mode == Mode.TowerPlay) targetID = string.Empty + mResource.Tower.useChara;
		else targetID = string.Empty + mResource.User.useChara;
		foreach (KeyValuePair<int,UnitList.UnitMetaData> metat in ((UnitList)list).mData) {
			int atti = mParams.getAttributionMatch(
				metat.Value.data,
				mResource.Mode.get<string>("MusicID",string.Empty),
				mode!=UnitListModule.Mode.TowerPlay&&mode!=UnitListModule.Mode.ColPlay
				);
			if (maxIndex < atti) {
				maxIndex=atti;
				targetID = metat.Value.ID;
			}
		}

		// Counting down from 0, the loop stops at the first offset at or beyond -ListMinMove whose
		// item has the target ID, or once it passes -LoopCount; a target not in the list gives
		// -ListMinMove.
		if (((UnitList)list).ContainsKey(targetID)) {
			while ((count > -Setting.List.ListMinMove)
				|| ((UnitList)list).get(count).ID!=targetID) {
				count--;
				if (count < -Setting.List.LoopCount) break;
			}
		} else {
			count = -Setting.List.ListMinMove;
		}
		return mUtil.low(count,-((UnitList)list).mData.Count*2);
	}
}
