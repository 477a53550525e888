/*
 * Builds the in-game pause menu window and the post-battle rank window, plus small receivers that
 * pass their button presses back to a target under the window's functionName. Each window keeps
 * its settings in fields, creates its receiver in iniWindow, reuses it in reiniWindow and lays out
 * its widgets in setWindow; the setShow coroutine then plays the opening animations. The pause and
 * rank windows hand themselves to their receiver in setWindow, so a receiver's setClose can read
 * close.functionID only after that step. The rank window counts gained experience and gold upward
 * and animates the experience bar one level segment at a time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the close action for a GameExpWindow; setClose dereferences window, so init must run
/// first.
/// </summary>
public class GameExpWindowReceiver : WindowReceiver
{
	GameExpWindow	window;
	
	public void init(GameExpWindow window)
	{
		this.window	=	window;
	}
	public void setClose()
	{
		set(functionName,window.close.functionID);
	}
}

public class GamePauseMenuWindow : Window {

	public string title;
	public mButton close;
	public GenericButton	closeButton;

	public List<MenuStructure> menu;

	public UIDragScrollView scrollPanel;

	/// <summary>
	/// Only stores settings; no widgets exist until setWindow builds them.
	/// </summary>
	public GamePauseMenuWindow(GameObject target, string functionName, string title,List<MenuStructure> menu, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.close = close;
		this.menu = menu;
	}

	/// <summary>
	/// Reuses a window that is already built: titleLabel and closeButton must exist, so this works
	/// only after setWindow has run once; it then rebuilds the window with the same receiver.
	/// </summary>
	public GamePauseMenuWindow set(GameObject target, string functionName, string title,List<MenuStructure> menu, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.close = close;
		this.menu = menu;

		titleLabel.text	=	title;
		closeButton.text	=	close.label;
		reiniWindow(controller);
		setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		// Each call makes a fresh GameObject to host a new receiver.
		base.iniWindow(target,functionName,controller,new GameObject().AddComponent<GamePauseMenuWidnowReceiver>());
	}
	public override void reiniWindow(WindowController controller)
	{
		// Ignores the controller argument and passes the existing receiver and base.controller, so
		// no new receiver object is created.
		base.iniWindow(target,functionName,base.controller,receiver);
	}

	public override void setWindow(UIPanel panel)
    {
		if(receiver == null)
		{
			return;
		}

		// The close action's ID is the default function value.
		functionValue	=	close.functionID;
		((GamePauseMenuWidnowReceiver)receiver).init(this);

		setFrame(title,Setting.GamePauseMenu.Height,close.functionID,panel);
		setContentsPanel();

		// Contents stay invisible until setShow has started the scroll view.
		contents.alpha	=	0;

		scrollPanel	=	mLayout.setDragScrollView(
			mScrollPanel.clone(
				Setting.GamePauseMenu.View,
				Setting.GamePauseMenu.View.panelDesign.clone.set(contents.transform),
				Setting.GamePauseMenu.View.design.clone,
				mScrollBar.clone(Setting.GamePauseMenu.View.scrollBar,Setting.GamePauseMenu.View.scrollBar.design.clone.set(contents.transform))).set(Setting.Flag.Control.EnableWindow));
		scrollPanel.scrollView.panel.depth	=	605;
		mLayout.setSprite(Setting.GamePauseMenu.Line.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		mLayout.setSprite(Setting.GamePauseMenu.Line.clone.set(panel.transform).set(Setting.GamePauseMenu.UpLinePosition).set(UIBasicSprite.Type.Tiled));

		// The counter i is shared by both loops, so switches follow the menu entries on one grid;
		// with three menu entries the first switch sits at (0,160,0) + Grid * 3.
		int	i	=	0;
		foreach(MenuStructure module in menu)
		{
			MenuBoxModule	modu	=	MenuBoxModule.Initialize(0,receiver.gameObject,"setSelect",MenuBoxModule.Mode.MenuWindow,module,module.color,0,scrollPanel.transform, new Vector3(0, 160, 0) + (Setting.GamePauseMenu.View.Grid.Grid * i)).set(scrollPanel);

			modu.transform.localScale		=	Setting.GamePauseMenu.Scale;
			
			// During a tutorial the retire entry is shown but cannot be picked.
			if(TutorialController.isTutorial() && module.menu == ModeData.Mode.Game_Retire)
			{
				modu.setDisable();
			}

			i++;
		}
		foreach(InputSwitch.InputSwitchStructure module in Setting.OtherSetting.SwitchListGame.Values)
		{
			InputSwitch	modu	=	InputSwitch.Initialize(0,receiver.gameObject,"setSwitch",InputSwitch.Type.Game,module,Setting.ColorSet.Blue.c,scrollPanel.transform, new Vector3(0, 160, 0) + (Setting.GamePauseMenu.View.Grid.Grid * i), controller.pagecontroller).set(scrollPanel);
			modu.setSelect();

			modu.transform.localScale		=	Setting.GamePauseMenu.Scale;

			i++;
		}

		// Falls back to "CloseIcon" when the close button has no image.
		closeButton	=	GenericButton.Initialize(1,receiver.gameObject,"setClose",
			string.IsNullOrEmpty(close.image)?"CloseIcon":close.image,close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform, buttonPos + Setting.Window.One.Button01);
    }
	
	public override System.Collections.IEnumerator setShow ()
	{
		yield return null;
		// Alpha is below 1 only while setWindow's reset is still in effect, so the scroll view
		// start runs on the first show after a build and is skipped on later shows.
		if(contents.alpha < 1)
		{
			yield return receiver.StartCoroutine(mLayout.startDragScrollView(scrollPanel));
		}
		contents.alpha	=	1;
	}

}

public class GamePauseMenuWidnowReceiver : WindowReceiver
{
	GamePauseMenuWindow	window;
	public void init(GamePauseMenuWindow window)
	{
		this.window	=	window;
	}

	/// <summary>
	/// Only retire and adjust are forwarded, as "Exit" and "Adjust"; any other mode does nothing.
	/// </summary>
	public void setSelect(ModeData.Mode mode)
    {
		if(mode == ModeData.Mode.Game_Retire)
		{
			set(functionName,"Exit");
		}
		if(mode == ModeData.Mode.Play_Adjust)
		{
			set(functionName,"Adjust");
		}
	}

	/// <summary>
	/// The stored value sits under the SHA-256 hash of the switch ID; with no such key nothing is
	/// applied, otherwise the stored int is passed to the mode settings.
	/// </summary>
	public void setSwitch(string ID)
    {
		if(!PlayerPrefs.HasKey(mUtil.sha256(ID)))
		{
			return;
		}
		mResource.Mode.setSetting(ID,PlayerPrefs.GetInt(mUtil.sha256(ID)));
	}

	public void setClose()
	{
		set(functionName,window.close.functionID);
	}

}

/// <summary>
/// Post-battle window that shows the player's rank, the experience gained and the gold earned,
/// starting from the values held in data.
/// </summary>
public class GameUserRankWindow : Window
{
	
	public string title;
	public mButton close;

	public UserData data;

	public UILabel	expLabel;
	public UILabel	pointLabel;
	
	public GenericButton	closeButton;

	protected UISprite	expBar;
	protected UILabel	lvTitle;
	protected UILabel	levelLabel;
	protected UILabel	prevLevelLabel;
	protected UISprite	prevLevelNext;

	public EffectController<Count> countExp;
	public EffectController<Scale> MoveExpBar;

	public EffectController<Count> countPoint;

	public LevelUpPopupBoxModule	popup;

	public GameUserRankWindow(GameObject target, string functionName, string title,UserData data, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.close = close;
		this.data = data;
	}

	public GameUserRankWindow set(GameObject target, string functionName, string title,UserData data ,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.close = close;

		titleLabel.text	=	title;
		this.data	=	data;

		closeButton.text	=	close.label;
		reiniWindow(controller);
		setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target,functionName,controller,new GameObject().AddComponent<GameUserRankWindowReceiver>());
	}
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target,functionName,base.controller,receiver);
	}

	public override void setWindow(UIPanel panel)
    {
		if(receiver == null)
		{
			return;
		}
		
		functionValue	=	close.functionID;
		((GameUserRankWindowReceiver)receiver).init(this);

		setFrame(title,Setting.GameUserRankWindow.Height,close.functionID,panel);

		//経験値バー
		mLayout.setSprite(Setting.GameUserRankWindow.Exp.GageBG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		expBar		=	mLayout.setSprite(Setting.GameUserRankWindow.Exp.GageFG.clone.set(panel.transform).set(UIBasicSprite.Type.Tiled));
		// At max level the bar is full and reads "MAX"; otherwise the bar shows progress through
		// the current level and the label starts at 0 so setShow can count it up.
		if(data.level	== mResource.User.maxLevel)
		{
			expBar.transform.localScale	=	new Vector3(1,1,1);
			expLabel	=	mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start,Setting.ColorSet.Blue.f.End,mLayout.setLabel(Setting.GameUserRankWindow.Exp.Label.clone.set("MAX").set(panel.transform)));
		}else{
			expBar.transform.localScale	=	new Vector3(mParams.Exp2NeedRate(data.exp),1,1);
			expLabel	=	mLayout.setLabelGradiate(Setting.ColorSet.Blue.f.Start,Setting.ColorSet.Blue.f.End,mLayout.setLabel(Setting.GameUserRankWindow.Exp.Label.clone.set("" + 0).set(panel.transform)));
		}
		mLayout.setLabel(Setting.GameUserRankWindow.Exp.Subject.clone.set(Localization.Get("ThisExp")).set(panel.transform));
		lvTitle		=	mLayout.setLabel(Setting.GameUserRankWindow.Exp.Lv.clone.set("Rank").set(panel.transform));
		levelLabel	=	mLayout.setLabel(Setting.GameUserRankWindow.Exp.LevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(panel.transform));
		// The previous-level label and its arrow start hidden and keep the starting level;
		// setLevel reveals them once a level is gained.
		prevLevelLabel	=	mLayout.setLabel(Setting.GameUserRankWindow.Exp.PrevLevelLabel.clone.set("" + mParams.Exp2Level(data.exp)).set(panel.transform).set(false));
		prevLevelNext	=	mLayout.setSprite(Setting.GameUserRankWindow.Exp.LevelNext.clone.set(panel.transform).set(false));
		mLayout.setLabel(Setting.GameUserRankWindow.Exp.MaxLevelLabel.clone.set("/" + mResource.User.maxLevel).set(panel.transform));

		popup	=	LevelUpPopupBoxModule.Initialize(LevelUpPopupBoxModule.Mode.User,mResource.User.stamina,0,panel.transform,new Vector3(0,-10,0),650);

		//GP表示
		mLayout.setSprite(Setting.GameUserRankWindow.Money.Icon.clone.set(panel.transform));
		// The points label starts at 0 only on a win; a loss or any other result shows "--" and is
		// never counted.
		pointLabel	=	mLayout.setLabelGradiate(
			Setting.ColorSet.Yellow.e.Start,Setting.ColorSet.Yellow.e.End,mLayout.setLabel(
				Setting.GameUserRankWindow.Money.Label.clone.set(
				mResource.Game.battle.result == GameData.GameResult.WIN ? "" + 0 :
				mResource.Game.battle.result == GameData.GameResult.LOSE ? "--":
				"--"
					).set(panel.transform)));

		closeButton	=	GenericButton.Initialize(0,receiver.gameObject,"setClose",
			string.IsNullOrEmpty(close.image)?"MinusIcon":close.image,close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform, buttonPos + Setting.Window.One.Button01);

		// Manual effects advance only when c() is called, which the loops in setShow and
		// setExpProcess do every frame.
		MoveExpBar			=	EffectController<Scale>.Prewarm(controller.gameObject,"MoveExpBar",new Scale(),EffectController.EffectOption.Manual);
		countExp		=	EffectController<Count>.Prewarm(controller.gameObject,"CountExpWindow",new Count(),EffectController.EffectOption.Manual);
		countPoint		=	EffectController<Count>.Prewarm(controller.gameObject,"CountPointWindow",new Count(),EffectController.EffectOption.Manual);
    }

	public override System.Collections.IEnumerator setShow ()
	{
		if(data.level < mResource.User.maxLevel)
		{
			// Gain is maxExp unless the battle was lost, in which case it is the low-exp value
			// scaled by LoseExpAdjust; it is clamped to 0..maxExp - data.exp. Example: maxExp
			// 1000, data.exp 950, gain 100 gives 50, so setExp(1000). The count on the next line
			// repeats the same sum.
			setExp(data.exp + mUtil.range(mResource.Game.battle.result != GameData.GameResult.LOSE ? mResource.Game.battle.maxExp : (int)(mParams.getLowExp(mResource.Game.me.exp,mResource.Game.me.partyPoint,mResource.Game.battle.maxExp) * Setting.Game.LoseExpAdjust),0,mResource.User.maxExp-data.exp));
			countExp.Play(controller.cachedGameObject,controller.cachedTransform,Setting.GameUserRankWindow.AnimationTime,countExp.clone.set(expLabel,0,mUtil.range(mResource.Game.battle.result != GameData.GameResult.LOSE ? mResource.Game.battle.maxExp : (int)(mParams.getLowExp(mResource.Game.me.exp,mResource.Game.me.partyPoint,mResource.Game.battle.maxExp) * Setting.Game.LoseExpAdjust),0,mResource.User.maxExp-data.exp),mTransform.EASETYPE.NONE));
		}
		if(mResource.Game.battle.result == GameData.GameResult.WIN)
		{
			// Gold counts from 0 to the battle's money, clamped so the total stays within maxGold.
			countPoint.Play(controller.cachedGameObject,controller.cachedTransform,Setting.GameUserRankWindow.AnimationTime,countPoint.clone.set(pointLabel,0,mUtil.range(mResource.Game.battle.maxMoney,0,mResource.User.maxGold-data.gold),mTransform.EASETYPE.NONE));
		}

		// Runs until both counters finish; the bar animation started by setExp is not waited on
		// here.
		while(countPoint.chk() || countExp.chk())
		{
			countExp.c();
			countPoint.c();
			yield return null;
		}
	}

	/// <summary>
	/// Guests and windows whose bar was never built are skipped; the target is clamped to
	/// 0..maxExp.
	/// </summary>
	public virtual void setExp(long nextCount)
    {
		if(		mResource.User.isGuest
			||	expBar == null
			){
			return;
			}

		nextCount	=	mUtil.range(nextCount,0,mResource.User.maxExp);
		// Hands the bar animation to mResource.Thread.main instead of running it inside this call.
		mResource.Thread.main = setExpProcess(data.exp,nextCount);
	}
	/// <summary>
	/// Exp2DiffArray gives one segment per level touched between the two totals. A single segment
	/// moves the bar from the old rate to the new rate; with several, the first fills from the old
	/// rate to full, middle ones go empty to full and the last goes empty to the new rate. Each
	/// segment's time is AnimationTime times its share of the gain: for 2000 and a 100-point
	/// segment of a 400 gain, 500.
	/// </summary>
	protected System.Collections.IEnumerator setExpProcess(long prevCount,long nextCount)
    {
		if(controller.Destroid)
		{
			yield break;
		}

		int	prevLevel		=	mParams.Exp2Level(prevCount);
		long	firstExp		=	mParams.Exp2Need(prevCount);
		long[]	levelBar		=	mParams.Exp2DiffArray(prevCount,nextCount);
		for(int i=0;i<levelBar.Length;i++)
		{
			// Stops if the window was destroyed mid-animation.
			if (controller.Destroid || expBar == null)
			{
				yield break;
			}

			if(i == 0 && levelBar.Length > 1)
			{
				MoveExpBar.Play(expBar.cachedGameObject,expBar.cachedTransform,(int)(Setting.GameUserRankWindow.AnimationTime * ((float)firstExp / (nextCount-prevCount))),MoveExpBar.clone.set(new Vector3(mParams.Exp2NeedRate(prevCount),1,1),Vector3.one,mTransform.EASETYPE.NONE));
			}else if(i < levelBar.Length -1){
				// Reaching segment i means i levels have been gained since prevLevel.
				setLevel(prevLevel + i);
				MoveExpBar.Play(expBar.cachedGameObject,expBar.cachedTransform,(int)(Setting.GameUserRankWindow.AnimationTime * ((float)levelBar[i] / (nextCount-prevCount))),MoveExpBar.clone.set(new Vector3(0,1,1),Vector3.one,mTransform.EASETYPE.NONE));
			}else if(levelBar.Length > 1){
				setLevel(prevLevel + i);
				MoveExpBar.Play(expBar.cachedGameObject,expBar.cachedTransform,(int)(Setting.GameUserRankWindow.AnimationTime * ((float)levelBar[i] / (nextCount-prevCount))),MoveExpBar.clone.set(new Vector3(0,1,1),new Vector3(mParams.Exp2NeedRate(nextCount),1,1),mTransform.EASETYPE.NONE));
			}else{
				MoveExpBar.Play(expBar.cachedGameObject,expBar.cachedTransform,(int)(Setting.GameUserRankWindow.AnimationTime * ((float)firstExp / (nextCount-prevCount))),MoveExpBar.clone.set(new Vector3(mParams.Exp2NeedRate(prevCount),1,1),new Vector3(mParams.Exp2NeedRate(nextCount),1,1),mTransform.EASETYPE.NONE));
			}
			// Each segment must finish before the next one starts, so level-ups appear in order.
			while(MoveExpBar.chk())
			{
				MoveExpBar.c();
				yield return null;
			}
		}
	}

	/// <summary>
	/// Clamps the level to 0..999, plays the combo sound, pops up the stamina and equipment counts
	/// for that level, colours the label red and shows the previous-level marker with the title
	/// moved aside.
	/// </summary>
	public virtual	void	setLevel(int nextCount)
    {
		if(		mResource.User.isGuest
			||	levelLabel == null
			){
			return;
			}

		nextCount	=	mUtil.range(nextCount,0,999);

		mResource.Audio.audioPlay("Combo");
		popup.Play(mParams.getStamina(nextCount),mParams.getEquipCount(nextCount));
		levelLabel.text	=	"" + nextCount;
		mLayout.setLabelGradiate(Setting.ColorSet.Red.e.Start,Setting.ColorSet.Red.e.End,levelLabel);
		prevLevelLabel.cachedGameObject.SetActive(true);
		prevLevelNext.cachedGameObject.SetActive(true);
		lvTitle.cachedTransform.localPosition = Setting.GameUserRankWindow.Exp.LvMove;
	}

	public override void setEnd ()
	{
    }

	/// <summary>
	/// Snapshot of level, experience and gold that the window animates from; set() copies the
	/// current user values.
	/// </summary>
	public struct UserData
    {
		public int level;
		public long exp;
		public int gold;

		public void set()
        {
			level	=	mResource.User.level;
			exp		=	mResource.User.exp;
			gold	=	mResource.User.gold;
        }
    }
}

/// <summary>
/// Sends the rank window's close action; window comes from init in setWindow, so setClose before
/// that fails.
/// </summary>
public class GameUserRankWindowReceiver : WindowReceiver
{
	GameUserRankWindow	window;
	
	public void init(GameUserRankWindow window)
	{
		this.window	=	window;
	}
	public void setClose()
	{
		set(functionName,window.close.functionID);
	}
}
