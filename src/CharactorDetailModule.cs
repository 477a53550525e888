/*
 * Builds a detail card for a character, skill, tuner, item, prizm, gold or user profile, and in
 * the two exchange modes turns that card into a tappable button that forwards taps to a target
 * object. Each static Initialize overload creates a new GameObject, adds this component, stores
 * the record to show along with the target, message name and mode, and then calls setFrame once.
 * setFrame may first rewrite an item mode into a more specific one, then lays out labels and
 * sprites for the final mode and calls setSkillList for the layouts that show an icon row. In the
 * exchange modes setFrame also prepares the touch effect and collider that clickDown and send rely
 * on. setUpdate swaps in a new equipment record and rebuilds only the icon row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which record a card reads depends on mode. The character and exchange layouts read data, the
/// user layouts read chara, and the skill, tuner and item layouts look up skillID in the Setting
/// tables.
/// </summary>
public class CharactorDetailModule : ItemModule
{

	/// <summary>
	/// Mode picks the layout that setFrame builds. Every Window variant also sets isWindow, which
	/// selects the window icon types and passes false as the last argument to the icon
	/// initializers. CharactorWindowCantNew also suppresses empty ability slots, and
	/// CharactorWindowDisableLeader draws a leader icon that gets no target.
	/// </summary>
	public enum Mode
	{
		Charactor,
		Skill,
		CharactorWindow,
		CharactorWindowCantNew,
		SkillWindow,
		SkillWindowCantNew,
		CharactorExchange,
		SkillExchange,
		User,
		UserWindow,
		MyPage,
		MyPageWindow,
		CharactorWindowDisableLeader,
		Item,
		ItemWindow,
		Tuner,
		TunerWindow,
		PlayerWindow,
		PrizmPiece,
		PrizmPieceWindow,
		Prizm,
		PrizmWindow,
		Gold,
		GoldWindow
	}


	/// <summary>
	/// setFrame can rewrite this field when it starts as Item or ItemWindow, so read it after
	/// setFrame to learn which layout was actually built.
	/// </summary>
	public Mode mode;
	/// <summary>
	/// Lookup key into Setting.Item, Setting.Ability or Setting.Tuner, depending on mode. When an
	/// item resolves to a tuner or a skill, setFrame replaces it with that item's dataID. In
	/// SkillExchange, send passes it as the message argument.
	/// </summary>
	protected string skillID;
	/// <summary>
	/// Filled by setFrame from Setting.Ability in the skill and skill-exchange layouts; setPlayPart
	/// and the stat rows read it.
	/// </summary>
	protected FixedSetting.Ability skill;
	/// <summary>
	/// Filled by setFrame from Setting.Tuner. setSkillList reads its skillIDs for the tuner icon
	/// row.
	/// </summary>
	protected FixedSetting.Tuner tuner;
	/// <summary>
	/// Equipment record shown by the character and exchange layouts. In CharactorExchange, its URI
	/// is the argument that send forwards.
	/// </summary>
	protected EquipmentData data;
	/// <summary>
	/// Assigned by setFrame only when skillID is found in the item table.
	/// </summary>
	protected FixedSetting.Item item;
	/// <summary>
	/// Profile record, read only by the User, UserWindow, PlayerWindow, MyPage and MyPageWindow
	/// layouts for their level and experience rows.
	/// </summary>
	protected CharaData chara;
	/// <summary>
	/// Message name for the fusion button on character cards. The button is only built when this is
	/// non-empty.
	/// </summary>
	protected string fusionFunction;
	/// <summary>
	/// Container for the icon row in the tuner and character layouts. setUpdate destroys it before
	/// a rebuild.
	/// </summary>
	protected GameObject skillList;
	protected bool isDisable;
	protected bool isLoaded = true;

	public CharactorDetailModule()
		:base()
	{
	}

	/// <summary>
	/// Forwards a tap to target through SendMessage, but only in the two exchange modes; every
	/// other mode returns without sending. The argument is the equipment URI or the skill ID, and
	/// the message goes without an argument when that value is null. It uses Unity's default
	/// option, under which an error is logged if no receiver has the method. base.send runs only
	/// after a message was sent.
	/// </summary>
	public override void send()
	{
		// A disabled collider blocks the tap. A null collider does not, so a card without one
		// still passes this check.
		if ((col != null) && !col.enabled)
		{
			return;
		}
		// Without a target or a message name there is nothing to call, so the tap is dropped
		// before any mode check.
		if ((target == null) || (functionName == null))
		{
			return;
		}
		if (this.mode == Mode.CharactorExchange)
		{
			if (this.data == null)
			{
				this.target.SendMessage(this.functionName);
			}
			else
			{
				this.target.SendMessage(this.functionName, this.data.URI);
			}
			base.send();
		}
		else if (this.mode == Mode.SkillExchange)
		{
			if (this.skillID == null)
			{
				this.target.SendMessage(this.functionName);
			}
			else
			{
				this.target.SendMessage(this.functionName, this.skillID);
			}
			base.send();
		}
	}

	/// <summary>
	/// Long-press path. It uses the same mode split as send, but appends _long to the message name:
	/// a functionName of "onSelect" becomes "onSelect_long". DontRequireReceiver lets a target that
	/// lacks that method ignore it silently. Unlike send, it never calls base.send.
	/// </summary>
	public override void sendLong()
	{
		if ((col != null) && !this.enabled)
		{
			return;
		}
		if ((target == null) || (functionName == null))
		{
			return;
		}
		if (this.mode == Mode.CharactorExchange)
		{
			if (this.data == null)
			{
				this.target.SendMessage(this.functionName + "_long", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				this.target.SendMessage(this.functionName + "_long", this.data.URI, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (this.mode == Mode.SkillExchange)
		{
			if (this.skillID == null)
			{
				this.target.SendMessage(this.functionName + "_long", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				this.target.SendMessage(this.functionName + "_long", this.skillID, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Plays the touch highlight. setFrame assigns touchFG only in the exchange layouts, and only
	/// when a target and a message name were given.
	/// </summary>
	public override void clickDown()
	{
		touchFG.Play(1000L, touchFG.effect, new EffectController.EffectOption[] { EffectController.EffectOption.Disable });
	}

	/// <summary>
	/// Overridden with an empty body, so releasing the press does nothing on this card.
	/// </summary>
	public override void clickUp()
	{
	}

	/// <summary>
	/// Execution goes through send, so its collider, target and mode checks all apply.
	/// </summary>
	public override void clickExec()
	{
		send();
	}

	/// <summary>
	/// Card for a profile record in a caller-chosen mode. The record goes into chara, which only
	/// the user and my-page layouts read. Like every overload, it sets all fields before setFrame
	/// because setFrame reads them right away.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, Mode mode, CharaData data, Transform transform, Vector3 position)
	{
		// Each card gets its own fresh GameObject. parent and position are only stored here;
		// setFrame applies them in its first layout call.
		GameObject gameObject = new GameObject();
		CharactorDetailModule controller = gameObject.AddComponent<CharactorDetailModule>();
		controller.parent = transform;
		controller.position = position;
		controller.chara = data;
		controller.target = target;
		controller.functionName = functionName;
		controller.mode = mode;
		controller.setFrame();
		return controller;
	}

	/// <summary>
	/// Same as the overload above, with the mode fixed to User.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, CharaData data, Transform transform, Vector3 position)
	{
		GameObject gameObject = new GameObject();
		CharactorDetailModule controller = gameObject.AddComponent<CharactorDetailModule>();
		controller.parent = transform;
		controller.position = position;
		controller.chara = data;
		controller.target = target;
		controller.functionName = functionName;
		controller.mode = Mode.User;
		controller.setFrame();
		return controller;
	}

	/// <summary>
	/// Card for an equipment record in a caller-chosen mode. fusionFunction is read only by the
	/// character layouts.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, string fusionFunction, Mode mode, EquipmentData data, Transform transform, Vector3 position)
	{
		GameObject gameObject = new GameObject();
		CharactorDetailModule controller = gameObject.AddComponent<CharactorDetailModule>();
		controller.parent = transform;
		controller.position = position;
		controller.data = data;
		controller.target = target;
		controller.functionName = functionName;
		controller.mode = mode;
		controller.fusionFunction = fusionFunction;
		controller.setFrame();
		return controller;
	}

	/// <summary>
	/// Equipment card that always uses Mode.Charactor.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, string fusionFunction, EquipmentData data, Transform transform, Vector3 position)
	{
		GameObject gameObject = new GameObject();
		CharactorDetailModule controller = gameObject.AddComponent<CharactorDetailModule>();
		controller.parent = transform;
		controller.position = position;
		controller.data = data;
		controller.target = target;
		controller.functionName = functionName;
		controller.mode = Mode.Charactor;
		controller.fusionFunction = fusionFunction;
		controller.setFrame();
		return controller;
	}

	/// <summary>
	/// Card keyed by a skill, item or tuner ID. setFrame resolves the ID against the table that
	/// matches the mode, and returns early for the skill and tuner modes when the ID is missing.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, Mode mode, string skill, Transform transform, Vector3 position)
	{
		GameObject gameObject = new GameObject();
		CharactorDetailModule controller = gameObject.AddComponent<CharactorDetailModule>();
		controller.parent = transform;
		controller.position = position;
		controller.target = target;
		controller.functionName = functionName;
		controller.skillID = skill;
		controller.mode = mode;
		controller.setFrame();
		return controller;
	}

	/// <summary>
	/// Shorthand for the overload above with Mode.Skill.
	/// </summary>
	public static CharactorDetailModule Initialize(GameObject target, string functionName, string skill, Transform transform, Vector3 position)
	{
	    return Initialize(target, functionName, Mode.Skill, skill, transform, position);
	}
 

	/// <summary>
	/// Works in two phases. First, for Item and ItemWindow only, it maps skillID to a more specific
	/// mode and keeps the window flavour: Item becomes X and ItemWindow becomes XWindow. Second, it
	/// builds the layout for whatever mode results. When the skill or tuner branch cannot find its
	/// ID, it returns early, leaving only the outer design object and no icon row.
	/// </summary>
	protected override void setFrame()
	{
		if ((mode == Mode.Item) || (mode == Mode.ItemWindow))
		{
			// The checks run in order and the first match wins. Prizm_1 and Prizm_2 are tested
			// first, then any Prizm_ prefix, then Gold_, then PrizmPiece_, and only then the item
			// table. "PrizmPiece_3" does not match Prizm_, because its sixth character is P, so it
			// reaches the PrizmPiece_ test.
			if (skillID == "Prizm_1")
			{
				if (mode == Mode.Item)
				{
					mode = Mode.Prizm;
				}
				else
				{ 
					mode = Mode.PrizmWindow;
				}
			}
			else if (skillID == "Prizm_2")
			{
				if (mode == Mode.Item)
				{
					mode = Mode.Prizm;
				}
				else
				{ 
					mode = Mode.PrizmWindow;
				}
			}else if (skillID.StartsWith("Prizm_"))
            {
				if (mode == Mode.Item)
				{
					mode = Mode.Prizm;
				}
				else
				{ 
					mode = Mode.PrizmWindow;
				}
            }else if (skillID.StartsWith("Gold_"))
            {
				if (mode == Mode.Item)
				{
					mode = Mode.Gold;
				}
				else
				{ 
					mode = Mode.GoldWindow;
				}
            }else if (skillID.StartsWith("PrizmPiece_"))
            {
				if (mode == Mode.Item)
				{
					mode = Mode.PrizmPiece;
				}
				else
				{ 
					mode = Mode.PrizmPieceWindow;
				}
            }
			else if (Setting.Item.Data.ContainsKey(skillID))
			{
				FixedSetting.Item itemData = Setting.Item.Data[skillID];
				if (itemData.item.type == mParams.ItemType.Prizm)
				{
					if (mode == Mode.Item)
					{
						mode = Mode.Prizm;
					}
					else
					{ 
						mode = Mode.PrizmWindow;
					}
				}
				else if (itemData.item.type == mParams.ItemType.PrizmPiece)
				{
					if (mode == Mode.Item)
					{
						mode = Mode.PrizmPiece;
					}
					else
					{ 
						mode = Mode.PrizmPieceWindow;
					}
				}
				else if (itemData.item.type == mParams.ItemType.Tuner && Setting.Tuner.Data.ContainsKey(itemData.item.dataID))
				{
					if (mode == Mode.Item)
					{
						mode = Mode.Tuner;
					}
					else
					{
						mode = Mode.TunerWindow;
					}
					// From here on, skillID names the tuner rather than the item, so the tuner
					// branch below looks up the referenced record.
					skillID = itemData.item.dataID;
				}
				else if (itemData.item.type == mParams.ItemType.Skill && Setting.Ability.Data.ContainsKey(itemData.item.dataID))
				{
					if (mode == Mode.Item)
					{
						mode = Mode.Skill;
					}
					else
					{
						mode = Mode.SkillWindow;
					}
					// Same replacement for skills: the skill branch below reads the ability that
					// the item points to.
					skillID = itemData.item.dataID;
				}
			}
		}
		// Places this card's own GameObject from the shared design, using the position and parent
		// stored by Initialize. Every branch below parents its children under this transform.
		mLayout.setObject(base.gameObject, Setting.CharactorDetail.Design.clone.@set(this.position).@set(this.parent));
		// The character layouts read data, the equipment record, and not chara.
		if ((mode == Mode.Charactor) || (mode == Mode.CharactorWindow) || (mode == Mode.CharactorWindowCantNew) || (mode == Mode.CharactorWindowDisableLeader))
		{
			if ((mode == Mode.CharactorWindow) || (mode == Mode.CharactorWindowCantNew) || (mode == Mode.CharactorWindowDisableLeader))
			{
				isWindow = true;
			}
			// The fusion button appears only when a message name was given and data.ID has at
			// least one forward or backward fusion relation. It receives target, fusionFunction
			// and data.ID, and window cards use the window button mode and position.
			if (!string.IsNullOrEmpty(fusionFunction))
			{
				if ((Setting.Fusion.relationalSearch(this.data.ID).Count > 0) || (Setting.Fusion.relationalPrevSearch(this.data.ID).Count > 0))
				{
					GenericButton.Initialize(0, target, fusionFunction, "TreeIcon", Localization.Get("FusionEvolutionLabel"), this.data.ID, isWindow ? GenericButton.Mode.MenuWindow : GenericButton.Mode.Menu, Setting.ColorSet.Yellow.b, false, base.transform, isWindow ? Setting.CharactorDetail.Main.FusionButtonWindow : Setting.CharactorDetail.Main.FusionButton);
				}
			}
			GameObject charaDesign = mLayout.setObject(Setting.CharactorDetail.Main.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Main.Background.clone.@set(charaDesign.transform)));
			mLayout.setLabel(Setting.CharactorDetail.Main.Rank.clone.@set(mParams.getRankLabel(this.data.rariry)).@set(charaDesign.transform));
			mLayout.setLabel(Setting.CharactorDetail.Main.Level.Subject.clone.@set("Lv.").@set(charaDesign.transform));
			// The level value is converted with string concatenation, so level 12 shows "12" next
			// to the "Lv." subject.
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Main.Level.Label, mLayout.setLabel(Setting.CharactorDetail.Main.Level.Label.clone.@set("" + this.data.level).@set(charaDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Main.Exp.Subject, mLayout.setLabel(Setting.CharactorDetail.Main.Exp.Subject.clone.@set(Localization.Get("ExpToNextLevel")).@set(charaDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Main.Exp.Label, mLayout.setLabel(Setting.CharactorDetail.Main.Exp.Label.clone.@set("" + mParams.Exp2Need(this.data.exp)).@set(charaDesign.transform)));
			mLayout.setSprite(Setting.CharactorDetail.Main.Exp.BarBG.clone.@set(UIBasicSprite.Type.Tiled).@set(charaDesign.transform));
			UISprite barTile = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.CharactorDetail.Main.Exp.BarFG.clone.@set(charaDesign.transform)));
			// The foreground bar's x scale is the value of mParams.Exp2NeedRate for the same
			// experience, so a rate of 0.5 draws it at half its design width. The background bar
			// stays at full size.
			barTile.transform.localScale = new Vector3(mParams.Exp2NeedRate(this.data.exp), 1f, 1f);
			// Rows are offset by Grid times the row index: 0f puts the performance row first and
			// 1f puts the attack row in the second row.
			mLayout.setLabelWidth(Setting.CharactorDetail.Main.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Main.Params.Subject.clone.@add(Setting.CharactorDetail.Main.Params.Grid * 0f).@set(Localization.Get("PerformancePoint")).@set(charaDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Main.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Main.Params.Label.clone.@set("" + this.data.perfParam).@add(Setting.CharactorDetail.Main.Params.Grid * 0f).@set(charaDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Main.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Main.Params.Subject.clone.@add(Setting.CharactorDetail.Main.Params.Grid * 1f).@set(Localization.Get("AtkPoint")).@set(charaDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Main.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Main.Params.Label.clone.@set("" + this.data.atkParams).@add(Setting.CharactorDetail.Main.Params.Grid * 1f).@set(charaDesign.transform)));
			GameObject attDesign = mLayout.setObject(Setting.CharactorDetail.Att.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Att.Background.clone.@set(attDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Att.Subject, mLayout.setLabel(Setting.CharactorDetail.Att.Subject.clone.@add(Setting.CharactorDetail.Att.Grid * 0f).@set(Localization.Get("Attribution")).@set(attDesign.transform)));
			// The attribution enum value is cast to int and indexes AttIconName, so that array's
			// order has to follow the enum.
			mLayout.setSprite(Setting.CharactorDetail.Att.Icon.clone.@set(Setting.Common.AttIconName[(int)this.data.attribution]).@add(Setting.CharactorDetail.Att.Grid * 0f).@set(attDesign.transform));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Att.Subject, mLayout.setLabel(Setting.CharactorDetail.Att.Subject.clone.@add(Setting.CharactorDetail.Att.Grid * 1f).@set(Localization.Get("PlayInstrument")).@set(attDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Att.Label, mLayout.setLabel(Setting.CharactorDetail.Att.Label.clone.@set(this.data.groupName).@add(Setting.CharactorDetail.Att.Grid * 1f).@set(attDesign.transform)));
			// Runs last so the icon row is built from the same data that the labels above show.
			setSkillList();
		}
		else if ((mode == Mode.Item) || (mode == Mode.ItemWindow) || (mode == Mode.PrizmPiece) || (mode == Mode.PrizmPieceWindow)||(mode == Mode.Prizm) || (mode == Mode.PrizmWindow) || (mode == Mode.Gold) || (mode == Mode.GoldWindow))
		{
			if ((mode == Mode.ItemWindow) || (mode == Mode.PrizmPieceWindow) || (mode == Mode.PrizmWindow)  || (mode == Mode.GoldWindow))
			{
				isWindow = true;
			}
			GameObject skillDesign = mLayout.setObject(Setting.CharactorDetail.Item.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Item.Background.clone.@set(skillDesign.transform)));
			if (Setting.Item.Data.ContainsKey(skillID))
			{
				item = Setting.Item.Data[skillID];
				mLayout.setLabel(Setting.CharactorDetail.Item.Rank.clone.@set(mParams.getRankLabel(item.item.rarity)).@set(skillDesign.transform));
				mLayout.setLabelWidth(Setting.CharactorDetail.Item.SkillType, mLayout.setLabel(Setting.CharactorDetail.Item.SkillType.clone.@set(Localization.Get("ItemType_" + item.item.type)).@set(skillDesign.transform)));
			}
			else if ((mode == Mode.Prizm) || (mode == Mode.PrizmWindow))
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Item.SkillType, mLayout.setLabel(Setting.CharactorDetail.Item.SkillType.clone.@set(Localization.Get("Prizm")).@set(skillDesign.transform)));
			}
			else if ((mode == Mode.Gold) || (mode == Mode.GoldWindow))
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Item.SkillType, mLayout.setLabel(Setting.CharactorDetail.Item.SkillType.clone.@set(Localization.Get("ThisGold")).@set(skillDesign.transform)));
			}
			else if ((mode == Mode.PrizmPiece) || (mode == Mode.PrizmPieceWindow))
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Item.SkillType, mLayout.setLabel(Setting.CharactorDetail.Item.SkillType.clone.@set(Localization.Get("ItemType_PrizmPiece")).@set(skillDesign.transform)));
			}
		}
		else if ((mode == Mode.Tuner) || (mode == Mode.TunerWindow))
		{
			if (!Setting.Tuner.Data.ContainsKey(skillID))
			{
				return;
			}
			if (mode == Mode.TunerWindow)
			{
				isWindow = true;
			}
			tuner = Setting.Tuner.Data[skillID];
			// Reuses the skill card design but overrides its position, and its background's offset
			// and scale, with fixed values.
			GameObject skillDesign = mLayout.setObject(Setting.CharactorDetail.Skill.Design.clone.@set(new Vector3(-225, -155, 0)).@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Skill.Background.clone.@set(new Vector3(0, -25, 0)).@set(new mScale(310, 250, 1)).@set(skillDesign.transform)));
			mLayout.setLabel(Setting.CharactorDetail.Skill.Rank.clone.@set(mParams.getRankLabel(tuner.tuner.rank)).@set(skillDesign.transform));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.SkillType, mLayout.setLabel(Setting.CharactorDetail.Skill.SkillType.clone.@set(Localization.Get("TunerType_" + tuner.tuner.type)).@set(skillDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set("" + Localization.Get("TunerSuccess")).@set(skillDesign.transform)));
			// Success is shown with a leading plus and a percent sign, so a value of 5 reads "+
			// 5%".
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set("+ " + tuner.tuner.success + "%").@set(skillDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Localization.Get("TunerExp")).@set(skillDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + tuner.tuner.exp).@set(skillDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 2f).@set("" + Localization.Get("TunerPlus")).@set(skillDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 2f).@set("" + tuner.tuner.plus).@set(skillDesign.transform)));
			GameObject attDesign = mLayout.setObject(Setting.CharactorDetail.Att.Design.clone.@set(base.transform).@set(Setting.CharactorDetail.Att.TunerPosition));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Att.Background.clone.@set(Setting.CharactorDetail.Att.SkillBackground).@set(attDesign.transform)));
			// Grid * 0.5f places the single attribution row halfway between the first two grid
			// rows.
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Att.Subject, mLayout.setLabel(Setting.CharactorDetail.Att.Subject.clone.@add(Setting.CharactorDetail.Att.Grid * 0.5f).@set(Localization.Get("Attribution")).@set(attDesign.transform)));
			mLayout.setSprite(Setting.CharactorDetail.Att.Icon.clone.@set(Setting.Common.AttIconName[(int)this.tuner.tuner.attribution]).@add(Setting.CharactorDetail.Att.Grid * 0.5f).@set(attDesign.transform));
			// The tuner's skill icons go into a new skillList container, using the tuner offset
			// inside setSkillList.
			setSkillList();
		}
		else if ((mode == Mode.Skill) || (mode == Mode.SkillWindow) || (mode == Mode.SkillWindowCantNew))
		{
			if (!Setting.Ability.Data.ContainsKey(skillID))
			{
				return;
			}
			if ((mode == Mode.SkillWindow) || (mode == Mode.SkillWindowCantNew))
			{
				isWindow = true;
			}
			 
			skill = Setting.Ability.Data[skillID];
			GameObject skillDesign = mLayout.setObject(Setting.CharactorDetail.Skill.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Skill.Background.clone.@set(skillDesign.transform)));


			mLayout.setLabel(Setting.CharactorDetail.Skill.Rank.clone.@set(mParams.getRankLabel(this.skill.ability.rank)).@set(skillDesign.transform));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.SkillType, mLayout.setLabel(Setting.CharactorDetail.Skill.SkillType.clone.@set(Localization.Get("SkillType_" + this.skill.ability.type)).@set(skillDesign.transform)));
			if ((this.skill.ability.type == FixedSetting.Ability.Type.Skill) || (this.skill.ability.type == FixedSetting.Ability.Type.Combo) || (this.skill.ability.type == FixedSetting.Ability.Type.Fever))
			{
				// Attack-type skills show power. Others show length * OneTurnTick / 480, truncated
				// by the int cast: a length of 960 with a tick setting of 2 gives 4.
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set((Setting.Skill.Data[this.skill.ability.skillID].skill.type == FixedSetting.Skill.Type.Attack) ? (Localization.Get("SkillPower")) : (Localization.Get("SkillLength"))).@set(skillDesign.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set((Setting.Skill.Data[this.skill.ability.skillID].skill.type == FixedSetting.Skill.Type.Attack) ? "" + Setting.Skill.Data[skill.ability.skillID].skill.power : "" + (int)(Setting.Skill.Data[skill.ability.skillID].skill.length * Setting.Game.OneTurnTick / 480f)).@set(skillDesign.transform)));
			}
			else
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set("" + Localization.Get("SkillPoint")).@set(skillDesign.transform)));
				// Other ability types show power as an offset from 100 with a percent sign, so 100
				// shows "0%" and 125 shows "25%".
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 0f).@set("" + (this.skill.ability.power - 100) + "%").@set(skillDesign.transform)));
			}
			// The second row depends on type. Skill shows the linked skill's cost, Combo shows the
			// threshold as is, Fever converts the threshold with the same tick formula used for
			// length, and any other type shows "-".
			if (this.skill.ability.type == FixedSetting.Ability.Type.Skill)
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Localization.Get("SkillCost")).@set(skillDesign.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Setting.Skill.Data[this.skill.ability.skillID].skill.cost).@set(skillDesign.transform)));
			}
			else if (this.skill.ability.type == FixedSetting.Ability.Type.Combo)
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Localization.Get("SkillCombo")).@set(skillDesign.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + this.skill.ability.threshold).@set(skillDesign.transform)));
			}
			else if (this.skill.ability.type == FixedSetting.Ability.Type.Fever)
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Localization.Get("SkillCool")).@set(skillDesign.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + (int)(this.skill.ability.threshold * Setting.Game.OneTurnTick / 480f)).@set(skillDesign.transform)));
			}
			else
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Skill.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Subject.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("" + Localization.Get("SkillCost")).@set(skillDesign.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Skill.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Skill.Params.Label.clone.@add(Setting.CharactorDetail.Skill.Params.Grid * 1f).@set("-").@set(skillDesign.transform)));
			}
			// The attribution panel sits at SkillPosition with the smaller skill background,
			// instead of the character layout's placement.
			GameObject attDesign = mLayout.setObject(Setting.CharactorDetail.Att.Design.clone.@set(base.transform).@set(Setting.CharactorDetail.Att.SkillPosition));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Att.Background.clone.@set(Setting.CharactorDetail.Att.SkillBackground).@set(attDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.Att.Subject, mLayout.setLabel(Setting.CharactorDetail.Att.Subject.clone.@add(Setting.CharactorDetail.Att.Grid * 0.5f).@set(Localization.Get("Attribution")).@set(attDesign.transform)));
			mLayout.setSprite(Setting.CharactorDetail.Att.Icon.clone.@set(Setting.Common.AttIconName[(int)this.skill.ability.attribution]).@add(Setting.CharactorDetail.Att.Grid * 0.5f).@set(attDesign.transform));
			// The part panel lists the groups allowed to use this ability, as built by
			// setPlayPart.
			GameObject partDesign = mLayout.setObject(Setting.CharactorDetail.Part.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Part.Background.clone.@set(partDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.Skill.SkillType, mLayout.setLabel(Setting.CharactorDetail.Part.Title.clone.@set(Localization.Get("PlayInstrument")).@set(partDesign.transform)));
			mLayout.setSprite(Setting.CharactorDetail.Part.Line.clone.@set(partDesign.transform));
			mLayout.setLabel(Setting.CharactorDetail.Part.Label.clone.@set(setPlayPart(this.skill)).@set(partDesign.transform));
			GameObject detailDesign = mLayout.setObject(Setting.CharactorDetail.SkillDetail.Design.clone.@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.SkillDetail.Background.clone.@set(detailDesign.transform)));
			// The description source follows the same type split as the stat rows: the linked
			// skill's message, or the ability's own text.
			if ((this.skill.ability.type == FixedSetting.Ability.Type.Skill) || (this.skill.ability.type == FixedSetting.Ability.Type.Combo) || (this.skill.ability.type == FixedSetting.Ability.Type.Fever))
			{
				mLayout.setLabel(Setting.CharactorDetail.SkillDetail.Label.clone.@set(Setting.Skill.Data[this.skill.ability.skillID].text.message).@set(detailDesign.transform));
			}
			else
			{
				mLayout.setLabel(Setting.CharactorDetail.SkillDetail.Label.clone.@set(this.skill.text.text).@set(detailDesign.transform));
			}
		}
		else if (mode == Mode.CharactorExchange)
		{
			isWindow = true;
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Exchange.Background.clone.@set(base.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Exchange.Foreground.clone.@set(base.transform)));
			if (data != null)
			{
				mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Name, mLayout.setLabel(Setting.CharactorDetail.Exchange.Name.clone.@set(base.transform).@set(this.data.name)));
				mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set(Localization.Get("PerformancePoint")).@set(base.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@set("" + this.data.perfParam).@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set(base.transform)));
				mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set(Localization.Get("AtkPoint")).@set(base.transform)));
				mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@set("" + this.data.atkParams).@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set(base.transform)));
				// isWindow is already true here, so the icon receives false as its last argument.
				CharactorIcon icon = CharactorIcon.Initialize(CharactorIcon.Type.List, data, Setting.CharactorDetail.Exchange.Position, base.transform, !isWindow);
				icon.transform.localScale = Setting.CharactorDetail.Exchange.Scale;
				setSkillList();
				// The highlight sprite, effect and collider exist only when the card has somewhere
				// to send taps. The effect key is data.ID followed by "LightEffectTouch".
				if ((target != null) && (functionName != null))
				{
					touchFGSprite = mLayout.setSprite(Setting.CharactorDetail.Exchange.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(base.transform).@set(false));
					touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, data.ID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
					// The sprite starts at the effect's start region and fully transparent, so
					// nothing shows until clickDown plays the effect.
					touchFGSprite.drawRegion = TouchAppear.Start;
					touchFGSprite.alpha = 0f;
					// The collider takes the background's scale, making the whole card the tap
					// area. It is registered with the keyboard manager when one exists.
					col = mLayout.AddWidgetCollider(base.gameObject, Setting.CharactorDetail.Exchange.Background.scale);
					if (mResource.WinKeyManager != null)
					{
						mResource.WinKeyManager.set(KeyboardManager.Group.Main, base.gameObject, col.size);
					}
					if (col != null)
					{
						col.enabled = true;
					}
				}
			}
		}
		else if (mode == Mode.SkillExchange)
		{
			isWindow = true;
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Exchange.Background.clone.@set(base.transform)));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Exchange.Foreground.clone.@set(base.transform)));
			if ((skillID != null) && Setting.Ability.Data.ContainsKey(skillID))
			{
				skill = Setting.Ability.Data[skillID];
				mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Name, mLayout.setLabel(Setting.CharactorDetail.Exchange.Name.clone.@set(base.transform).@set(this.skill.text.name)));
				if ((this.skill.ability.type == FixedSetting.Ability.Type.Skill) || (this.skill.ability.type == FixedSetting.Ability.Type.Combo) || (this.skill.ability.type == FixedSetting.Ability.Type.Fever))
				{
					// The stat rows follow the same rules as the skill layout, but are parented
					// directly to the card instead of to a design object.
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set((Setting.Skill.Data[this.skill.ability.skillID].skill.type == FixedSetting.Skill.Type.Attack) ? (Localization.Get("SkillPower")) : (Localization.Get("SkillLength"))).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set((Setting.Skill.Data[this.skill.ability.skillID].skill.type == FixedSetting.Skill.Type.Attack) ? "" + Setting.Skill.Data[skill.ability.skillID].skill.power : "" + (int)(Setting.Skill.Data[skill.ability.skillID].skill.length * Setting.Game.OneTurnTick / 480f)).@set(base.transform)));
				}
				else
				{
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set("" + Localization.Get("SkillPoint")).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 0f).@set("" + (this.skill.ability.power - 100) + "%").@set(base.transform)));
				}
				if (this.skill.ability.type == FixedSetting.Ability.Type.Skill)
				{
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + Localization.Get("SkillCost")).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + Setting.Skill.Data[this.skill.ability.skillID].skill.cost).@set(base.transform)));
				}
				else if (this.skill.ability.type == FixedSetting.Ability.Type.Combo)
				{
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + Localization.Get("SkillCombo")).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + this.skill.ability.threshold).@set(base.transform)));
				}
				else if (this.skill.ability.type == FixedSetting.Ability.Type.Fever)
				{
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + Localization.Get("SkillCool")).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + (int)(this.skill.ability.threshold * Setting.Game.OneTurnTick / 480f)).@set(base.transform)));
				}
				else
				{
					mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Params.Subject, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Subject.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("" + Localization.Get("SkillCost")).@set(base.transform)));
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Exchange.Params.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Params.Label.clone.@add(Setting.CharactorDetail.Exchange.Params.Grid * 1f).@set("-").@set(base.transform)));
				}
				// Shows the ability's own icon in the spot the character exchange uses for the
				// character icon, scaled the same way.
				SkillIcon activeSkill = SkillIcon.Initialize(SkillIcon.Type.Normal, skillID, (string)null, Setting.CharactorDetail.Exchange.Position, base.transform, !isWindow);
				activeSkill.transform.localScale = Setting.CharactorDetail.Exchange.Scale;
				mLayout.setLabel(Setting.CharactorDetail.Exchange.Skill.Type.clone.@set(Localization.Get("SkillType_" + skill.ability.type)).@set(base.transform));
				mLayout.setLabelWidth(Setting.CharactorDetail.Exchange.Skill.Label, mLayout.setLabel(Setting.CharactorDetail.Exchange.Skill.Label.clone.@set(this.skill.text.text).@set(base.transform)));
				if ((target != null) && (functionName != null))
				{
					touchFGSprite = mLayout.setSprite(Setting.CharactorDetail.Exchange.Select.clone.@set(UIBasicSprite.Type.Tiled).@set(base.transform).@set(false));
					// The effect key here is built from skillID rather than data.ID.
					touchFG = EffectController<TouchAppear>.Prewarm(touchFGSprite.gameObject, skillID + "LightEffectTouch", new TouchAppear(touchFGSprite, 0, Setting.Common.Effect.TouchEffectMax, Setting.Common.Effect.TouchEffectEnd, Setting.Common.Effect.LightEffectOnTime, Setting.Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
					touchFGSprite.drawRegion = TouchAppear.Start;
					touchFGSprite.alpha = 0f;
					col = mLayout.AddWidgetCollider(base.gameObject, Setting.CharactorDetail.Exchange.Background.scale);
					if (mResource.WinKeyManager != null)
					{
						mResource.WinKeyManager.set(KeyboardManager.Group.Main, base.gameObject, col.size);
					}
					if (col != null)
					{
						col.enabled = true;
					}
				}
			}
		}
		else if ((mode == Mode.User) || (mode == Mode.UserWindow) || (mode == Mode.PlayerWindow) || (mode == Mode.MyPage) || (mode == Mode.MyPageWindow))
		{
			if ((mode == Mode.UserWindow) || (mode == Mode.MyPageWindow)|| (mode == Mode.PlayerWindow))
			{
				isWindow = true;
			}
			GameObject userDesign = mLayout.setObject(Setting.CharactorDetail.User.Design.clone.@set((mode == Mode.MyPage) || (mode == Mode.MyPageWindow) ? Setting.CharactorDetail.User.MyPagePos : Setting.CharactorDetail.User.Design.position).@set(base.transform));
			mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.User.Background.clone.@set(userDesign.transform)));
			mLayout.setLabel(Setting.CharactorDetail.User.Level.Subject.clone.@set("Rank").@set(userDesign.transform));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.User.Level.Label, mLayout.setLabel(Setting.CharactorDetail.User.Level.Label.clone.@set("" + chara.level).@set(userDesign.transform)));
			mLayout.setLabelWidth(Setting.CharactorDetail.User.Exp.Subject, mLayout.setLabel(Setting.CharactorDetail.User.Exp.Subject.clone.@set(Localization.Get("ExpToNextRank")).@set(userDesign.transform)));
			mLayout.setLabelWidth(1f, Setting.CharactorDetail.User.Exp.Label, mLayout.setLabel(Setting.CharactorDetail.User.Exp.Label.clone.@set("" + mParams.Exp2Need(chara.exp)).@set(userDesign.transform)));
			mLayout.setSprite(Setting.CharactorDetail.User.Exp.BarBG.clone.@set(UIBasicSprite.Type.Tiled).@set(userDesign.transform));
			UISprite barTile = mLayout.setSpriteAttribute(mLayout.SpriteType.BarTile, mLayout.setSprite(Setting.CharactorDetail.User.Exp.BarFG.clone.@set(userDesign.transform)));
			barTile.transform.localScale = new Vector3(mParams.Exp2NeedRate(chara.exp), 1f, 1f);
			// Only the MyPage variants add the registration panel. The status label follows
			// mResource.User.verified, and the mail row is drawn, after mUtil.decryptMail, only
			// when verified is true.
			if ((mode == Mode.MyPage) || (mode == Mode.MyPageWindow))
			{
				GameObject resistDesign = mLayout.setObject(Setting.CharactorDetail.Registration.Design.clone.@set(base.transform));
				mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.CharactorDetail.Registration.Background.clone.@set(resistDesign.transform)));
				mLayout.setLabelWidth(Setting.CharactorDetail.Registration.Subject, mLayout.setLabel(Setting.CharactorDetail.Registration.Subject.clone.@set(mResource.User.verified ? Localization.Get("Verified") : Localization.Get("NotVerified")).@set(resistDesign.transform)));
				if (mResource.User.verified)
				{
					mLayout.setLabelWidth(1f, Setting.CharactorDetail.Registration.Label, mLayout.setLabel(Setting.CharactorDetail.Registration.Label.clone.@set(mUtil.decryptMail(mResource.User.mail)).@set(resistDesign.transform)));
				}
			}
		}
	}

	/// <summary>
	/// Turns ability.enableGroup, a comma-separated list, into readable text. A null or empty value
	/// yields the EnableAllPart text. Each entry is looked up under "Equip_" plus the raw entry,
	/// without trimming, so "A,B" gives the two localized names joined by ", ". With "A, B", the
	/// second lookup key is "Equip_ B".
	/// </summary>
	public string setPlayPart(FixedSetting.Ability skill)
	{
		string result = "";
		List<string> tagList = new List<string>();
		if (string.IsNullOrEmpty(skill.ability.enableGroup))
		{
			result = Localization.Get("EnableAllPart");
		}
		else
		{
			// Split keeps empty entries, so "A,,B" looks up "Equip_" for the middle one.
			string[] groups = skill.ability.enableGroup.Split(',');
			for (int i = 0; i < groups.Length; i++)
			{
				tagList.Add(Localization.Get("Equip_" + groups[i]));
			}
			result = string.Join(", ", tagList.ToArray());
		}
		return result;
	}

	/// <summary>
	/// Builds the icon row for the current mode. Tuner modes read tuner and the rest read data, so
	/// setFrame must have filled those fields first. Exchange cards put icons directly on the card
	/// and leave skillList unset; the other paths create a skillList container, which setUpdate
	/// later destroys.
	/// </summary>
	public void setSkillList()
	{
		int i;
		// Tuner icons fill a first row of three at GridX steps, then continue on a second row
		// shifted by GridY. The start point is PositionBig when there are more than three IDs,
		// plus TunerOffset. Index 4, for example, sits at GridY + GridX * 1.
		if ((mode == Mode.Tuner) || (mode == Mode.TunerWindow))
		{
			skillList = mLayout.setObject(Setting.CharactorDetail.SkillList.Design.clone.@set(base.transform));
			i = 0;
			for (int j = 0; j < tuner.tuner.skillIDs.Count; j++)
			{
				SkillIcon icon = SkillIcon.Initialize(j, target, functionName, isWindow ? SkillIcon.Type.NormalWindow : SkillIcon.Type.Normal, tuner.tuner.skillIDs[j], null, null, Setting.CharactorDetail.SkillList.TunerOffset + (tuner.tuner.skillIDs.Count > 3 ? Setting.CharactorDetail.SkillList.PositionBig : Setting.CharactorDetail.SkillList.Position) + ((i > 2) ? Setting.CharactorDetail.SkillList.GridY + Setting.CharactorDetail.SkillList.GridX * (i - 3) : Setting.CharactorDetail.SkillList.GridX * i), skillList.transform, !isWindow);
				i++;
			}
		}
		else if (mode == Mode.CharactorExchange)
		{
			i = 0;
			SkillIcon leaderIcon = SkillIcon.Initialize(-1, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.NormalWindow : SkillIcon.Type.Normal, data.leaderAbility.ID, null, null, Setting.CharactorDetail.Exchange.Charactor.Skill.LeaderSkillPosition, base.transform, !isWindow);
			leaderIcon.transform.localScale = Setting.CharactorDetail.Exchange.Charactor.Skill.SkillScale;
			for (int j = 0; j < data.abilitySlot; j++)
			{
				if (data.abilityOrigin.Count > j)
				{
					SkillIcon icon = SkillIcon.Initialize(j, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.NormalWindow : SkillIcon.Type.Normal, data.abilityOrigin[j].ID, null, null, Setting.CharactorDetail.Exchange.Charactor.Skill.SkillPosition + Setting.CharactorDetail.Exchange.Charactor.Skill.SkillGrid * i, base.transform, !isWindow);
					icon.transform.localScale = Setting.CharactorDetail.Exchange.Charactor.Skill.SkillScale;
				}
				else
				{
					// Slots beyond abilityOrigin get Empty icons with an empty ID, so the row
					// always shows abilitySlot icons.
					SkillIcon icon = SkillIcon.Initialize(j, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.EmptyWindow : SkillIcon.Type.Empty, string.Empty, null, null, Setting.CharactorDetail.Exchange.Charactor.Skill.SkillPosition + Setting.CharactorDetail.Exchange.Charactor.Skill.SkillGrid * i, base.transform, !isWindow);
					icon.transform.localScale = Setting.CharactorDetail.Exchange.Charactor.Skill.SkillScale;
				}
				i++;
			}
		}
		else
		{
			skillList = mLayout.setObject(Setting.CharactorDetail.SkillList.Design.clone.@set(base.transform));
			i = 0;
			if (mode == Mode.CharactorWindowDisableLeader)
			{
				SkillIcon leaderIcon = SkillIcon.Initialize(-1, null, null, isWindow ? SkillIcon.Type.LeaderWindowDisable : SkillIcon.Type.LeaderDisable, data.leaderAbility.ID, null, null, Setting.CharactorDetail.SkillList.LeaderPos, skillList.transform, !isWindow);
			}
			else
			{
				SkillIcon leaderIcon = SkillIcon.Initialize(-1, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.LeaderWindow : SkillIcon.Type.Leader, data.leaderAbility.ID, null, null, Setting.CharactorDetail.SkillList.LeaderPos, skillList.transform, !isWindow);
			}
			// One icon per ability slot, laid out like the tuner row: three per row, starting at
			// PositionBig when abilitySlot exceeds 3. With abilitySlot 5 and two abilities,
			// indices 0 and 1 are filled, index 2 is empty at GridX * 2, and indices 3 and 4 are
			// empty at GridY and GridY + GridX.
			for (int j = 0; j < data.abilitySlot; j++)
			{
				if (data.abilityOrigin.Count > j)
				{
					SkillIcon icon = SkillIcon.Initialize(j, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.NormalWindow : SkillIcon.Type.Normal, data.abilityOrigin[j].ID, null, null
					, (data.abilitySlot > 3 ? Setting.CharactorDetail.SkillList.PositionBig : Setting.CharactorDetail.SkillList.Position) + ((i > 2) ? Setting.CharactorDetail.SkillList.GridY + Setting.CharactorDetail.SkillList.GridX * (i - 3) : Setting.CharactorDetail.SkillList.GridX * i), skillList.transform, !isWindow);
					// During the Skill tutorial, filled icons are hidden; empty slots are not.
					if (mResource.User.tutorialMode == TutorialController.Mode.Skill)
					{
						icon.setHidden();
					}
				}
				else if (mode != Mode.CharactorWindowCantNew)
				{
					SkillIcon icon = SkillIcon.Initialize(j, target, ((mode == Mode.CharactorExchange) || (mode == Mode.SkillExchange)) ? null : functionName, isWindow ? SkillIcon.Type.EmptyWindow : SkillIcon.Type.Empty, string.Empty, null, null, (data.abilitySlot > 3 ? Setting.CharactorDetail.SkillList.PositionBig : Setting.CharactorDetail.SkillList.Position) + ((i > 2) ? Setting.CharactorDetail.SkillList.GridY + Setting.CharactorDetail.SkillList.GridX * (i - 3) : Setting.CharactorDetail.SkillList.GridX * i), skillList.transform, !isWindow);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Swaps in a new equipment record and rebuilds only the icon row. Labels that setFrame drew
	/// from the old data stay as they were.
	/// </summary>
	public void setUpdate(EquipmentData data)
	{
		this.data = data;
		// The old list is destroyed before the rebuild, so two icon sets never overlap. skillList
		// is null if setSkillList has not built one yet, and on an exchange card, whose icons sit
		// on the card itself.
		if (skillList != null)
		{
			// Destroy takes effect at the end of the frame, so the old objects are still present
			// while setSkillList builds the new row.
			Object.Destroy(skillList.gameObject);
		}
		else if (mode == Mode.CharactorExchange)
		{
			// Exchange cards have no container, so each SkillIcon found under the card is
			// destroyed. GetComponentsInChildren is called without includeInactive, so only icons
			// on active objects are found.
			foreach (SkillIcon icon in GetComponentsInChildren<SkillIcon>())
			{
				Object.Destroy(icon.gameObject);
			}
		}
		// Builds the new row from the new data with the unchanged mode and isWindow.
		setSkillList();
	}
}
