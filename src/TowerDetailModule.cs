/*
 * Lays out a detail panel for one battle tower, looked up by its key in Setting.BattleTower.Data,
 * and forwards taps to a target object by message. Initialize fills the fields and runs setFrame,
 * which builds the tower section (rank, floor type, floor count, genre and, for a nonzero genre,
 * an attribute icon grid), then the clear-bonus section, and finally the rare-drop icon through
 * setItemList. TowerWindow mode differs only by setting isWindow, which makes setItemList pick the
 * window variant of the drop icon.
 */
using UnityEngine;
using System.Collections.Generic;

//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

public class TowerDetailModule : ItemModule
{
	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	public Mode mode = Mode.Tower;
	
	public new enum Mode
	{
		Tower = 0,
		TowerWindow = 1,
	}
	
	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	//	Event.

	public override void send()
	{
		// A disabled collider blocks the tap; with no data the message is sent without an
		// argument.
		if (col!=null && !col.enabled)	return;
		if (target == null || functionName == null)	return;
		if (data == null) target.SendMessage(functionName);
		else target.SendMessage(functionName, data);
		base.send();
	}

	public override void sendLong()
	{
		if (col!=null && !this.enabled)	return;
		if (target == null || functionName == null)	return;
		// Long presses call the same method name with "_long" appended, and DontRequireReceiver
		// lets the target lack that method without Unity logging an error.
		if (data == null) target.SendMessage(functionName+"_long", SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(functionName+"_long", data, SendMessageOptions.DontRequireReceiver);
	}

	public override void clickDown()
	{
		// Press gives only visual feedback; the message itself goes out through clickExec.
		touchFG.Play(1000, touchFG.effect, EffectController.EffectOption.Disable);
	}

	public override void clickUp()
	{
	}

	public override void clickExec()
	{
		send();
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	//	Instance.

	static public TowerDetailModule Initialize(GameObject target, string functionName, Mode mode, string data, Transform transform, Vector3 position)
	{
		GameObject obj = new GameObject();
		TowerDetailModule instance = obj.AddComponent<TowerDetailModule>();
		instance.parent = transform;
		instance.position = position;
		instance.data = data;
		instance.target = target;
		instance.functionName = functionName;
		instance.mode = mode;
		instance.setFrame();
		return instance;
	}

	static public TowerDetailModule Initialize(GameObject target, string functionName, string data, Transform transform, Vector3 position)
	{
		// Without a mode argument the panel uses Mode.Tower.
		return Initialize(target, functionName, Mode.Tower, data, transform, position);
	}
	
	protected override void setFrame()
	{
		mLayout.setObject(this.gameObject, Setting.TowerDetail.Design.clone.@set(position).@set(parent));

		if (mode == Mode.Tower || mode == Mode.TowerWindow)
		{
			// An unknown key leaves only the outer frame: tower stays unset and setItemList is not
			// called, so no drop icon appears.
			if (!Setting.BattleTower.Data.ContainsKey(data))	return;
			if (mode == Mode.TowerWindow)	isWindow = true;
			tower = Setting.BattleTower.Data[data];

			//	*	*	*	*	*	*	

			GameObject towerObj = mLayout.setObject(Setting.TowerDetail.Tower.Design.clone.@add(tower.battleTower.genre==0 ? Setting.TowerDetail.Tower.NoneGanrePos : Vector3.zero).@set(this.transform));

			// The tower section created above is shifted by NoneGanrePos only for genre 0, the
			// same case in which the attribute grid below is skipped.
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.TowerDetail.Tower.Background.clone.@set(towerObj.transform)));

			//	Rank.
			mLayout.setLabel(Setting.TowerDetail.Tower.Rank.clone.@set(mParams.getRankLabel(tower.battleTower.rank)).@set(towerObj.transform));

			//	Type.
			mLayout.setLabelWidth(Setting.TowerDetail.Tower.SkillType, mLayout.setLabel(Setting.TowerDetail.Tower.SkillType.clone
				.@set(Localization.Get(tower.battleTower.isEvent ? "EventFloor" : "NormalFloor")).@set(towerObj.transform)));

			//	Floor.
			mLayout.setLabelWidth(Setting.TowerDetail.Tower.Params.Subject, mLayout.setLabel(Setting.TowerDetail.Tower.Params.Subject.clone
				.@add(Setting.TowerDetail.Tower.Params.Grid*0).@set(Localization.Get("TowerFloorCount")).@set(towerObj.transform)));
			// Subject and value labels share a row offset, Grid*0 for floor count and Grid*1 for
			// genre, so a further row would use the next multiple of Grid.
			mLayout.setLabelWidth(1, Setting.TowerDetail.Tower.Params.Label, mLayout.setLabel(Setting.TowerDetail.Tower.Params.Label.clone
				.@add(Setting.TowerDetail.Tower.Params.Grid*0).@set(""+tower.battleTower.floorCount).@set(towerObj.transform)));

			//	Genre.
			mLayout.setLabelWidth(Setting.TowerDetail.Tower.Params.Subject, mLayout.setLabel(Setting.TowerDetail.Tower.Params.Subject.clone
				.@add(Setting.TowerDetail.Tower.Params.Grid*1).@set(Localization.Get("TowerGenre")).@set(towerObj.transform)));
			mLayout.setLabelWidth(1, Setting.TowerDetail.Tower.Params.LabelData, mLayout.setLabel(Setting.TowerDetail.Tower.Params.LabelData.clone
				.@add(Setting.TowerDetail.Tower.Params.Grid*1).@set(Localization.Get("Genre_"+tower.battleTower.genre)).@set(towerObj.transform)));
			
			//	Att.
			if (tower.battleTower.genre != 0)
			{
				AttSprite = new Dictionary<int, UISprite>();
				AttArea = mLayout.setObject(Setting.TowerDetail.Attribution.Design.clone.@set(this.transform));
				// Creates ten icon slots in two rows of five, keyed 0, 10, ..., 90; the second row
				// draws one depth above the first.
				for (int i=0; i<10; i++)
				{
					UISprite sprite = mLayout.setSprite(Setting.TowerDetail.Attribution.Icon.clone.@set(AttArea.transform)
						.@add(Setting.TowerDetail.Attribution.GridX * (int)(i%5) + Setting.TowerDetail.Attribution.GridY * (int)(i/5)));
					if (i>=5) sprite.depth++;
					AttSprite.Add(i*10, sprite);
				}

				int empty = 0;
				for (int i=2; i<7; i++)
				{					
					// Each of attributes 2 through 6 fills one icon per started 10 points of its
					// GenreAttribution value, in order: a value of 25 runs j = 0, 10, 20 and fills
					// three slots. The count filled across all five must stay at or below ten, or
					// AttSprite[100] throws; unfilled slots keep the template sprite.
					for (int j=0; j<mParams.GenreAttribution[tower.battleTower.genre][i]; j+=10)
					{
						AttSprite[empty].spriteName = Setting.Common.AttIconName[i];
						empty+=10;
					}
				}
			}

			//	*	*	*	*	*	*	

			GameObject bonusObj = mLayout.setObject(Setting.TowerDetail.Bonus.Design.clone.@set(this.transform));
			
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.TowerDetail.Bonus.Background.clone.@set(bonusObj.transform)));
			mLayout.setLabelWidth(Setting.TowerDetail.Bonus.Title, mLayout.setLabel(Setting.TowerDetail.Bonus.Title.clone.@set(Localization.Get("TowerClearBonus")).@set(bonusObj.transform)));

			mLayout.setSprite(Setting.TowerDetail.Bonus.Line.clone.@set(bonusObj.transform));

			// Icon and label share the offset Grid*0.5 so the gold amount sits beside its icon.
			mLayout.setSprite(Setting.TowerDetail.Bonus.Icon.clone.@add(Setting.TowerDetail.Bonus.Grid*0.5f).@set(bonusObj.transform));
			mLayout.setLabelWidth(Setting.TowerDetail.Bonus.Label, mLayout.setLabel(Setting.TowerDetail.Bonus.Label.clone.@add(Setting.TowerDetail.Bonus.Grid*0.5f).@set(""+tower.battleTower.bonusGold).@set(bonusObj.transform)));

			setItemList();
		}
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	public void setItemList()
	{
		itemList = mLayout.setObject(Setting.TowerDetail.ItemList.Design.clone.@set(this.transform));

		// Needs tower set by setFrame; isWindow selects RareWindow instead of Rare.
		ItemIcon.Initialize(-1, target, functionName, (!isWindow ? ItemIcon.Type.Rare : ItemIcon.Type.RareWindow), tower.battleTower.rareDrop, Setting.TowerDetail.ItemList.RarePos, itemList.transform);
	}

	//	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	protected string data;

	protected bool isDisable = false;
	protected bool isLoaded = true;

	protected FixedSetting.BattleTower tower;
	protected GameObject itemList;

	// *	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*	*

	protected GameObject AttArea;
	protected Dictionary<int, UISprite> AttSprite;
}
