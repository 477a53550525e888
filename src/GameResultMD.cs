/*
 * Builds and runs the result screen shown after a play, in BattleTower, Colosseum, practice,
 * tutorial and VS flows, all read from the shared mResource.Game and mResource.Tower state.
 * beforeInit makes sure game data is loaded. setInit waits for the server update of the play, then
 * fetches the rating ranking and the player's owned-music list into fields that setContents later
 * reads to build the info module and score rows. setFrame and setContents lay out controls,
 * thumbnail and statistics, and setShow updates status, opens tutorial windows and starts the
 * quest-reward, review and ad chain. A music purchase runs from setLinkInfomation("Shop") through
 * setMusicBuy, setMusicProcess and setPrizmUpdate, then reloads the page.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class GameResultMD : PageModule
{
	protected bool isReady=false;

	/// <summary>
	/// Thumbnail button created in setFrame; setContents parents the result design to its
	/// transform, so setFrame must have built it first.
	/// </summary>
	protected ThumbButton thumb;
	/// <summary>
	/// Result info module; setContents assigns it in every branch and setShow calls its setShow.
	/// </summary>
	protected PlayInfomationModule infomation;

	/// <summary>
	/// IDs read from the user's MusicFileList bucket in setInit, only outside Tutorial,
	/// PracticeTutorial and Adjust; QuestClear tests it for null before asking whether the current
	/// music is owned.
	/// </summary>
	protected List<string> baughtList;
	/// <summary>
	/// Copied from mResource.Game.enemy in setInit for non-practice modes;
	/// setLinkInfomation("Enemy") reads its isDummy and Uri.
	/// </summary>
	protected CharaData enemyData;
	/// <summary>
	/// In Practice, built from the game's stored ranking values; in other non-tutorial modes, built
	/// from a rating-sorted query of the ranking bucket.
	/// </summary>
	protected UserListData userRanking;

	/// <summary>
	/// Rank label made in setContents; pointEffect scales it down from three times its size when
	/// setShow plays it.
	/// </summary>
	protected UILabel pointLabel;
	protected EffectController<Scale> pointEffect;

	/// <summary>
	/// Set by setTutorialMode when this result advances the tutorial step; setShow then skips
	/// QuestClear.
	/// </summary>
	protected bool isMenuChange=false;

	/// <summary>
	/// Set once a quest reward window has opened; a later QuestClear call needs it to offer the
	/// review window.
	/// </summary>
	protected bool isQuestClear=false;

	protected override void initData()
	{
		// Registers this page's resource names, localized title and Play mode with the base
		// module.
		base.initData("GameResult","IResult",Localization.Get("GameResultPage"),null,false,ModeData.Mode.Play);
	}

	protected override void setFrame()
	{
		base.setFrame();

		// Tower and game data are reloaded from storage when not already present, so the rest of
		// the page can read them.
		if(!mResource.Tower.isSet()){
			mResource.Tower=TowerData.loadData();
		}
		if(!mResource.Game.isSet()){
			mResource.Game=GameData.loadData();
		}

		// Starts the server save only once: if it already finished (isUpdate) or is running
		// (isStartUpdate), no new save begins; setInit waits on these same flags.
		if(!mResource.Game.isUpdate && !mResource.Game.isStartUpdate){
			mResource.Thread.nonClearMain=GameData.preSaveToServer();
		}

		// Both branches register the page with the info module; BattleTower also shows the
		// treasure count when tower items exist.
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			controller.infomationModule.sub(pageName);
			if(mResource.Tower.isSet() && mResource.Tower.item!=null){
				controller.infomationModule.setTreasure(mResource.Tower.item.Count);
			}
		}else{
			controller.infomationModule.sub(pageName);
		}

		// 操作モジュール
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			// BattleTower uses its own menus, with a different right menu in landscape.
			controlModule=ControlModule.Initialize(
				this.gameObject,transform,
				controller,
				Setting.GameResult.LeftMenuTower,
				mResource.Instance.scene.isLandscape ? Setting.GameResult.RightMenuTowerLandscape : Setting.GameResult.RightMenuTower
			);

			// The tower background image is added to the image cache only when the key is missing,
			// so repeated visits reuse it; setContents switches the background to this key.
			if(mResource.Instance.scene.isLandscape){
				if(!mResource.Asset.images.ContainsKey("TowerBG")){mResource.Asset.images.Add("TowerBG",mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));}
			}else{
				if(!mResource.Asset.images.ContainsKey("TowerBG")){mResource.Asset.images.Add("TowerBG",mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));}
			}

			// Landscape highlights the Submit control; portrait instead adds a big Next button
			// that calls setNextStage.
			if(mResource.Instance.scene.isLandscape){
				controlModule.activeLight(ModeData.ControlMode.Submit);
			}else{
				GenericButton
				.Initialize(
					0,
					this.gameObject,"setNextStage",
					"NextIcon",Localization.Get("Next"),null,
					GenericButton.Mode.UltraBigMenu,Setting.ColorSet.Yellow.b,
					false,transform,Setting.GenericButton.SubmitBigButtonPosition
				)
				.setLight();
			}

		}else{
			controlModule=ControlModule.Initialize(
				this.gameObject,transform,
				controller,Setting.GameResult.LeftMenu,Setting.GameResult.RightMenu
			);
		}

		// サムネイルボタン
		thumb=ThumbButton.Initialize(
			0,
			this.gameObject,"setMusic",
			ThumbButton.Mode.Result,mResource.Game.music.ID,Setting.Music.Data[mResource.Game.music.ID].music.thumb,null,
			Setting.ColorSet.Yellow.c,
			false,contents.transform,new Vector3(225f,680f,0f)
		);
		// The thumbnail is disabled in tutorial plays and while the user's tutorial step is
		// earlier than Shop, compared by enum integer value, so this relies on the enum's declared
		// order.
		if(mResource.Game.mode==GameData.GameMode.Tutorial || mResource.Game.mode==GameData.GameMode.PracticeTutorial || (int)mResource.User.tutorialMode <(int)TutorialController.Mode.Shop)thumb.setDisable(true);

		// 広告読み込み
		mResource.Ad.init();
		// Back and scout are blocked on tower results; setControl(Next) unblocks them when the
		// tower is cleared or finished.
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			controller.nowPage.disableBack=true;
			controller.nowPage.disableScout=true;
		}

		// キャッシュを残さないロードタスクを用いる
		isDemoUnUseCancel=true;

		// Game progress starts at 0 here; setInit sets it to 1 once loading begins.
		mResource.Progress.set(Setting.Flag.Process.GameProcess,0f);
		mResource.Loading.progress(Setting.Flag.Process.GameProcess);
	}

	/// <summary>
	/// Waits a frame at a time until the current music's thumbnail is in the image cache, or gives
	/// up once ThumbCheckWaitTime has passed since the start; either way at least one frame is
	/// yielded before the loop can end.
	/// </summary>
	protected override IEnumerator thumbCheck()
	{
		mResource.Loading.progress(Setting.Flag.State.ImageLoad);
		float time=mResource.Time.time;
		while(true){
			yield return null;
			int i=0;
			bool isBreak=true;;

			if(!mResource.Asset.images.ContainsKey(mResource.Game.music.ID)){
				isBreak=false;
			}else{
				mResource.Progress.set(Setting.Flag.State.ImageLoad,(i)/1f);
			}
			i++;

			if(time+Setting.Common.ThumbCheckWaitTime<mResource.Time.time)break;

			if(isBreak)break;
		}
		mResource.Progress.unset(Setting.Flag.State.ImageLoad);
	}

	protected override void setContents()
	{
		// Without tower data a BattleTower result builds nothing; setShow sends the player home in
		// the same case.
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower && !mResource.Tower.isSet())return;

		base.setContents();

		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			mResource.Instance.Background.change("TowerBG");
		}

		// Game and tower data are saved locally before layout; setTutorialMode runs here only
		// while the game is not marked updated.
		if(mResource.Game.isSet()){
			mResource.Game.saveData();
		}

		if(!mResource.Game.isUpdate){
			setTutorialMode();
		}

		if(mResource.Tower.isSet()){
			mResource.Tower.saveData();
		}

		// 戦績情報モジュール
		if(mResource.Game.mode==GameData.GameMode.Practice || mResource.Game.mode==GameData.GameMode.PracticeTutorial || mResource.Game.mode==GameData.GameMode.Adjust){
			infomation=PlayInfomationModule.Initialize(
				this.gameObject,"setLinkInfomation",
				mResource.Game.mode==GameData.GameMode.PracticeTutorial ? PlayInfomationModule.Mode.PracticeResultTutorial : PlayInfomationModule.Mode.PracticeResult,mResource.User.chara,enemyData,userRanking.RankingPoint,userRanking.RankingNum,
				contents.transform,new Vector3(610f,680f,0f)
			);
		}else if(!mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None)){
			infomation=PlayInfomationModule.Initialize(
				this.gameObject,"setLinkInfomation",baughtList,
				PlayInfomationModule.Mode.PlayViewResult,mResource.User.chara,enemyData,mResource.Game.gameLevel,mResource.Game.music.ID,
				contents.transform,new Vector3(610f,680f,0f)
			);
		}else if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			infomation=PlayInfomationModule.Initialize(
				this.gameObject,"setLinkInfomation",
				PlayInfomationModule.Mode.Tower,mResource.Tower.chara,enemyData,mResource.Game.battle.nowRating,userRanking.RankingNum,
				contents.transform,new Vector3(610f,680f,0f)
			);
		}else if(mResource.Game.wapperMode==GameData.WrapperMode.Collosseum){
			// Colosseum uses the single-result layout when either the enemy list or the own list
			// is null or empty, and the session layout otherwise.
			if(mResource.Game.userEnemies==null || mResource.Game.userEnemies.Length<=0 || mResource.Game.userMes==null || mResource.Game.userMes.Length<=0){
				infomation=PlayInfomationModule.Initialize(
					this.gameObject,"setLinkInfomation",
					PlayInfomationModule.Mode.ColSingleResult,mResource.User.chara,enemyData,mResource.Game.battle.nowRating,userRanking.RankingNum,
					contents.transform,new Vector3(610f,680f,0f)
				);
			}else{
				infomation=PlayInfomationModule.Initialize(
					this.gameObject,"setLinkInfomation",
					PlayInfomationModule.Mode.ColSessionResult,mResource.User.chara,enemyData,mResource.Game.battle.nowRating,userRanking.RankingNum,
					contents.transform,new Vector3(610f,680f,0f)
				);
			}
		}else{
			infomation=PlayInfomationModule.Initialize(
				this.gameObject,"setLinkInfomation",
				PlayInfomationModule.Mode.VSResult,mResource.User.chara,enemyData,mResource.Game.battle.nowRating,userRanking.RankingNum,
				contents.transform,new Vector3(610f,680f,0f)
			);
		}

		// 背景・基礎要素
		GameObject Design=mLayout.setObject(
			Setting.GameResult.Result.Design.clone
			.set(thumb.transform)
		);

		// The background sprite is attached to the design object, which hangs under the thumbnail.
		mLayout.setSpriteAttribute(
			mLayout.SpriteType.TileTileTile,
			mLayout.setSprite(
				Setting.GameResult.Result.Background.clone
				.set(Design.transform)
			)
		);

		// 総合点・ランク表示
		if(!mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None)){
			// 見学
		}else if(mResource.Game.mode==GameData.GameMode.Practice || mResource.Game.mode==GameData.GameMode.PracticeTutorial || mResource.Game.mode==GameData.GameMode.Adjust){
			// Within this practice branch the ternary below is always true, so the shown value is
			// playPoint truncated to int.
			mLayout.setLabelWidth(
				Setting.GameResult.Result.Score.Subject,
				mLayout.setLabel(
					Setting.GameResult.Result.Score.Subject.clone
					.set(Localization.Get("ThisScore"))
					.set(Design.transform)
				)
			);
			mLayout.setLabelWidth(
				1f,
				Setting.GameResult.Result.Score.Label,
				mLayout.setLabel(
					Setting.GameResult.Result.Score.Label.clone
					.set(string.Format("{0}",(mResource.Game.mode==GameData.GameMode.Practice || mResource.Game.mode==GameData.GameMode.PracticeTutorial || mResource.Game.mode==GameData.GameMode.Adjust ? (int)mResource.Game.battle.playPoint : (int)mResource.Game.battle.score)))
					.set(Design.transform)
				)
			);

		}else if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			// 特になし

		}else{
			// Rating row: nowRating with the earned change in brackets, e.g. 1500 and +12 gives
			// "1500 (+12)", 1500 and -8 gives "1500 (-8)", and 0 earned shows just "1500".
			mLayout.setLabelWidth(
				Setting.GameResult.Result.Score.Subject,
				mLayout.setLabel(
					Setting.GameResult.Result.Score.Subject.clone
					.set(Localization.Get("RatingPoint"))
					.set(Design.transform)
				)
			);
			mLayout.setLabelWidth(
				1f,
				Setting.GameResult.Result.Score.Label,
				mLayout.setLabel(
					Setting.GameResult.Result.Score.Label.clone
					.set(string.Format("{0}{1}",mResource.Game.battle.nowRating,(mResource.Game.battle.earnRating==0 ? string.Empty : (mResource.Game.battle.earnRating>0 ? " (+"+mResource.Game.battle.earnRating+")" : " ("+mResource.Game.battle.earnRating+")"))))
					.set(Design.transform)
				)
			);
		}
		// Rank text comes from mParams.getResultRank over the five judgement percentages and is
		// always drawn in RankColor[7].
		pointLabel=mLayout.setLabel(
			Setting.GameResult.Result.Rank.clone
			.set(mParams.getResultRank(
				mResource.Game.battle.getPercent(GameData.PlayPoint.Fantastic),
				mResource.Game.battle.getPercent(GameData.PlayPoint.Perfect),
				mResource.Game.battle.getPercent(GameData.PlayPoint.Great),
				mResource.Game.battle.getPercent(GameData.PlayPoint.Good),
				mResource.Game.battle.getPercent(GameData.PlayPoint.Miss)).ToString()
			)
			.set(Design.transform)
			.set(mParams.RankColor[7])
		);

		// 各要素
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Stats,
			mLayout.setLabel(
				Setting.GameResult.Result.Stats.clone
				.set(Localization.Get("Score"))
				.set(Design.transform)
			)
		);

		mLayout.setSprite(
			Setting.GameResult.Result.Line.clone
			.set(Design.transform)
			.set(UIBasicSprite.Type.Tiled)
		);

		// Fantastic
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*0f)
				.set(Localization.Get("FantasticNum"))
				.set(Design.transform)
			)
		);
		// Index 1 (the count) prints first and the percentage is right-aligned to width 2, e.g.
		// 120 hits at 8% gives "120 ( 8%)". Each statistic row is offset by Grid times its row
		// index, 0 to 7.
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{1} ({0,2}%)",mResource.Game.battle.getPercent(GameData.PlayPoint.Fantastic),mResource.Game.battle.numFantastic))
				.add(Setting.GameResult.Result.Params.Grid*0f)
				.set(Design.transform)
			)
		);

		// Perfect
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*1f)
				.set(Localization.Get("PerfectNum"))
				.set(Design.transform)
			)
		);
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{1} ({0,2}%)",mResource.Game.battle.getPercent(GameData.PlayPoint.Perfect),mResource.Game.battle.numPerfect))
				.add(Setting.GameResult.Result.Params.Grid*1f)
				.set(Design.transform)
			)
		);

		// Great
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*2f)
				.set(Localization.Get("GreatNum"))
				.set(Design.transform)
			)
		);
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{1} ({0,2}%)",mResource.Game.battle.getPercent(GameData.PlayPoint.Great),mResource.Game.battle.numGreat))
				.add(Setting.GameResult.Result.Params.Grid*2f)
				.set(Design.transform)
			)
		);

		// Good
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*3f)
				.set(Localization.Get("GoodNum"))
				.set(Design.transform)
			)
		);
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{1} ({0,2}%)",mResource.Game.battle.getPercent(GameData.PlayPoint.Good),mResource.Game.battle.numGood))
				.add(Setting.GameResult.Result.Params.Grid*3f)
				.set(Design.transform)
			)
		);

		// Miss
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*4f)
				.set(Localization.Get("MissNum"))
				.set(Design.transform)
			)
		);
		// The Miss row shows only the count, without a percentage.
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{0}",mResource.Game.battle.numMiss))
				.add(Setting.GameResult.Result.Params.Grid*4f)
				.set(Design.transform)
			)
		);

		// Combo
		mLayout.setLabelWidth(
			Setting.GameResult.Result.Params.Subject,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Subject.clone
				.add(Setting.GameResult.Result.Params.Grid*5f)
				.set(Localization.Get("MaxComboNum"))
				.set(Design.transform)
			)
		);
		mLayout.setLabelWidth(
			1f,Setting.GameResult.Result.Params.Label,
			mLayout.setLabel(
				Setting.GameResult.Result.Params.Label.clone
				.set(string.Format("{0}",mResource.Game.battle.numMaxCombo))
				.add(Setting.GameResult.Result.Params.Grid*5f)
				.set(Design.transform)
			)
		);

		// Damage
		if(mResource.Game.mode!=GameData.GameMode.Practice && mResource.Game.mode!=GameData.GameMode.PracticeTutorial){
			mLayout.setLabelWidth(
				Setting.GameResult.Result.Params.Subject,
				mLayout.setLabel(
					Setting.GameResult.Result.Params.Subject.clone
					.add(Setting.GameResult.Result.Params.Grid*6f)
					.set(Localization.Get("DamageNum"))
					.set(Design.transform)
				)
			);
			mLayout.setLabelWidth(
				1f,Setting.GameResult.Result.Params.Label,
				mLayout.setLabel(
					Setting.GameResult.Result.Params.Label.clone
					.set(string.Format("{0}",(int)mResource.Game.battle.numDamage))
					.add(Setting.GameResult.Result.Params.Grid*6f)
					.set(Design.transform)
				)
			);

			mLayout.setLabelWidth(
				Setting.GameResult.Result.Params.Subject,
				mLayout.setLabel(
					Setting.GameResult.Result.Params.Subject.clone
					.add(Setting.GameResult.Result.Params.Grid*7f)
					.set(Localization.Get("DamageNumToMe"))
					.set(Design.transform)
				)
			);
			mLayout.setLabelWidth(
				1f,Setting.GameResult.Result.Params.Label,
				mLayout.setLabel(
					Setting.GameResult.Result.Params.Label.clone
					.set(string.Format("{0}",(int)mResource.Game.battle.numDamageToMe))
					.add(Setting.GameResult.Result.Params.Grid*7f)
					.set(Design.transform)
				)
			);
		}

		// 演出
		pointEffect=EffectController<Scale>.Prewarm(
			pointLabel.gameObject, "PlayInfoScalePoint",
			new Scale(3f*Vector3.one,Vector3.one,mTransform.EASETYPE.QUAD_IN)
		);
	}

	protected override void setShow()
	{
		base.setShow();

		// A tower result with no tower data leaves at once, before any status or window work.
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower && !mResource.Tower.isSet()){
			controller.backHome();
			return;
		}

		// アイテム個数表示
		if(mResource.User.unacquiredItem>0){
			controller.footerModule.setBatch(ModeData.Mode.Item,mResource.User.unacquiredItem);
		}

		controller.statusModule.updateEquipment();
		controller.statusModule.setGold(mResource.User.gold);
		controller.statusModule.setStamina(mResource.User.stamina);

		setMenuOpen();

		// On a cleared or finished tower, Back, Edit, the footer, back and scout are all locked so
		// the player can only go Next, where they are released.
		if(mResource.Tower.isClear || mResource.Tower.isFinish){
			controlModule.setState(ModeData.ControlMode.Back,false);
			controlModule.setState(ModeData.ControlMode.Edit,false);
			controller.footerModule.setAllDisable();
			controller.nowPage.disableBack=true;
			controller.nowPage.disableScout=true;
		}

		// The count-up coroutine only yields one frame.
		mResource.Thread.main=setCountUpResult();

		if(!mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None)){
			controller.infomationModule.set("GameResultView");
		}else{
			// Automatic viewing is checked first; otherwise both tutorial modes share one key,
			// Practice has its own, and every other mode uses the VS key.
			controller.infomationModule.set(mResource.Game.mode==GameData.GameMode.Tutorial || mResource.Game.mode==GameData.GameMode.PracticeTutorial ? "GameResultTutorial" : (mResource.Game.mode==GameData.GameMode.Practice ? "GameResultPractice" : "GameResultVS"));
		}

		infomation.setShow();

		pointEffect.Play(1500L,pointEffect.clone);

		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			controlModule.activeLight(ModeData.ControlMode.Next);
		}

		// A pending tutorial window ends setShow early, so quest rewards, review and ad are not
		// started and isShowedAd stays false.
		if (mResource.Game.mode == GameData.GameMode.PracticeTutorial && mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("FreeTutorialResult")) {
			mResource.Instance.turoailWindow.set("FreeTutorialResult");
			return;
		}
		if (mResource.User.tutorialMode == TutorialController.Mode.Ver100 && !mResource.User.isTutorial("PlayTutorialResult")) {
			mResource.Instance.turoailWindow.set("PlayTutorialResult");
			return;
		}
		// A pending or running push notification, or an ad already shown for this game, also ends
		// setShow here.
		if(mResource.PushManager != null && (mResource.PushManager.Has() || mResource.PushManager.isRun()))return;
		if(mResource.Game.isShowedAd)return;
		// QuestClear is skipped during tutorials and when this result just advanced the tutorial
		// step; isShowedAd is set either way.
		if(!TutorialController.isTutorial() && !isMenuChange){
			QuestClear();
		}
		mResource.Game.isShowedAd=true;
	}

	/// <summary>
	/// String overload so window buttons can call back by name; the quest item window uses it, so
	/// each Next press processes the next queued quest.
	/// </summary>
	public void QuestClear(string mode){QuestClear();}

	// クエストクリアプレゼント抽選
	public void QuestClear()
	{
		// Each call handles one queued quest: it dequeues the quest ID and at most one reward
		// item, and opens a window whose Next re-enters QuestClear. Once the queue is empty, later
		// calls fall through to the stamina tutorial, the review prompt or the ad.
		if(mResource.Game.questList!=null && mResource.Game.questList.Count>0){
			mResource.Game.questItem=new List<string>();
			isQuestClear=true;
			if(mResource.Game.questItemList.Count>0)mResource.Game.questItem.Add(mResource.Game.questItemList.Dequeue());
			mResource.Game.questID=mResource.Game.questList.Dequeue();
			WindowController.Init("ColQuestItemList",new ItemListWindow(
				this.gameObject,"QuestClear","setItemDetail",
				string.Format(Localization.Get("ColQuestItemListClear"),Setting.ColQuest.Data[mResource.Game.questID].text.name),
				string.Format(Localization.Get("ColQuestItemListClearExplain"),Setting.ColQuest.Data[mResource.Game.questID].text.name),
				mResource.Game.questItem ,new mButton("next",Localization.Get("NEXT"),"NextIcon")
			),WindowController.WindowOption.Show);

			bool isPiece=false;
			foreach(var item in mResource.Game.questItem){
				// Any reward whose ID starts with "PrizmPiece_" shows the prism-piece tutorial,
				// but only if it has not been seen.
				if(item.StartsWith("PrizmPiece_"))isPiece=true;
			}
			if(isPiece && !mResource.User.isTutorial("PlayInPieceOfPrizm"))mResource.Instance.turoailWindow.set("PlayInPieceOfPrizm");
		}else if (!mResource.User.isTutorial("MinusStamina") && mResource.User.stamina<0) {
			mResource.Instance.turoailWindow.set("MinusStamina");
		}else if(isQuestClear && mResource.User.lastReview<=0 && mResource.Random.range(0,100)<=50){
			// レビュー促しウィンドウ表示
			WindowController.Init("ReviewWinow",new ReviewWindow(
				this.gameObject,
				"setReviewConfimation",
				Localization.Get("LetsReviewTitle"),
				Localization.Get("LetsReview"),
				string.Empty,
				new mButton("review",Localization.Get("Review"),"EditIcon"),
				new mButton("close",Localization.Get("NEXT"),"NextIcon")
			),WindowController.WindowOption.Show);
		}else{
			// No ad in demo mode or when isSmartPath is set; the last argument tells the ad
			// whether the current music is in baughtList.
			if(mResource.Instance.scene.DemoMode)return;
			if(mResource.Instance.scene.isSmartPath)return;
			mResource.Ad.show(false,mResource.Game.music.ID,baughtList!=null && baughtList.Contains(mResource.Game.music.ID));
		}
	}

	public void setReviewConfimation(string mode)
	{
	}

	// アイテム説明
	public void setItemDetail(string id){
		// Its Return button calls setSelectReturn, which brings back the quest item list.
		WindowController.Init("BattleTowerWindowItem",new ItemInfomationWindow(
			this.gameObject,"setSelectReturn",null,id,0,false,new mButton("no",Localization.Get("RETURN"),"BackIcon")
		),WindowController.WindowOption.Show);
	}

	public void setSelectReturn(string mode){
		// Rebuilds the quest list window from the current questID and questItem without dequeuing,
		// so the same quest's rewards are shown again.
		WindowController.Init("ColQuestItemList",new ItemListWindow(
			this.gameObject,"QuestClear","setItemDetail",
			string.Format(Localization.Get("ColQuestItemListClear"),Setting.ColQuest.Data[mResource.Game.questID].text.name),
			string.Format(Localization.Get("ColQuestItemListClearExplain"),Setting.ColQuest.Data[mResource.Game.questID].text.name),
			mResource.Game.questItem ,new mButton("next",Localization.Get("NEXT"),"NextIcon")
		),WindowController.WindowOption.Show);
	}

	public void setNextStage()
	{
		// Same path as the Next control, including its ad and loading guards.
		setControl(ModeData.ControlMode.Next);
	}

	public void setMusic()
	{
		// Ignored during automatic viewing and in demo mode.
		if(!mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None))return;
		if(mResource.Instance.scene.DemoMode)return;

		mResource.Mode.set("MusicID",mResource.Game.music.ID);

		// サムネイルから飛ぶ時はリザルトから飛んでいる
		// トレジャーから戻ってくるのは即座に結果画面へ戻らない
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			// Leaving a cleared or finished tower flags the footer to stay disabled on the music
			// page.
			if(mResource.Tower.isClear || mResource.Tower.isFinish)mResource.Mode.set("IsFooterDisable",1);
		}
		controller.loadModule(ModeData.Mode.Other_Music);
	}

	public void setLinkInfomation(string mode)
	{
		// Every link is ignored in demo mode.
		if(mResource.Instance.scene.DemoMode)return;

		if(mode=="Shop"){
			WindowController.Init("MusicSelectShop",new MusicInfomationWindow(
				this.gameObject,"setMusicBuy",mResource.Game.music.ID,Localization.Get("MusicBuyConfimation"),
				new mButton("yes",Localization.Get("BUY"),"SubmitIcon"),new mButton("no",Localization.Get("CANCEL"),"CloseIcon")
			),WindowController.WindowOption.Show);
		}else if(mode=="Ranking"){
			// With no event rating ID the music ranking opens, with the cursor on the player's
			// rank only outside automatic play; with one, the event ranking list for that ID
			// opens.
			if(string.IsNullOrEmpty(mResource.Game.battle.ratingID)){
				mResource.Mode.set("MusicID",mResource.Game.music.ID);
				if(mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None))mResource.Mode.set("CursorOrigin",userRanking.RankingNum);
				if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
					if(mResource.Tower.isClear || mResource.Tower.isFinish)mResource.Mode.set("IsFooterDisable",1);
				}
				controller.loadModule(ModeData.Mode.Other_MusicRanking);
			}else{
				mResource.Mode.set("EventID",mResource.Game.battle.ratingID);
				controller.loadModule(ModeData.Mode.Play_Col_RankingEventList);
			}
		}else if(mode=="ScoreRanking"){
			mResource.Mode.set("MusicID",mResource.Game.music.ID);
			// RankingRange takes the integer value of the setting's SortModeLobi.
			mResource.Mode.set("RankingRange",(int)mResource.Mode.setting.SortModeLobi);
			// 無料ゲームジャンプの場合はカーソル持ってこない
			if(mResource.Game.isAutomatic.Equals(GameData.AutomaticMode.None))mResource.Mode.set("CursorOrigin",1);
			else mResource.Mode.set("CursorOrigin",0);

			if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
				if(mResource.Tower.isClear || mResource.Tower.isFinish)mResource.Mode.set("IsFooterDisable",1);
			}
			controller.loadModule(ModeData.Mode.Other_MusicScoreRanking);
		}else if(mode=="Me"){
			mResource.Mode.set("UserViewMode",0);
			mResource.Mode.set("UserData",mResource.User.meta.Uri);

			if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
				if(mResource.Tower.isClear || mResource.Tower.isFinish)mResource.Mode.set("IsFooterDisable",1);
			}
			controller.loadModule(ModeData.Mode.Other_User);
		}else if(mode=="Enemy"){
			// A dummy enemy or one without a Uri has no profile page, so an info window is shown
			// and nothing is loaded.
			if(enemyData.isDummy || string.IsNullOrEmpty(enemyData.Uri)){
				WindowController.Init("ThisIsVirtualUser",new ErrorWindow(
					this.gameObject,"close",
					Localization.Get("Infomation"),Localization.Get("ThisIsVirtualUser"),
					new mButton("CLOSE",Localization.Get("CLOSE"),"CloseIcon")
				), WindowController.WindowOption.Show);
				return;
			}else{
				// UserViewMode 2 opens the enemy's profile, while the "Me" link uses 0 with the
				// player's own Uri.
				mResource.Mode.set("UserViewMode",2);
				mResource.Mode.set("UserData",enemyData.Uri);

				if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
					if(mResource.Tower.isClear || mResource.Tower.isFinish)mResource.Mode.set("IsFooterDisable",1);
				}
				controller.loadModule(ModeData.Mode.Other_User);
			}
		}
	}

	// スコアアップコルーチン
	public IEnumerator setCountUpResult()
	{
		yield return null;
	}

	public override void setExit()
	{
		base.setExit();
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			// Removes the treasure counter that setFrame added for BattleTower.
			controller.infomationModule.unsetTreasure();
		}
	}

	protected override void setEnd()
	{
		// Clears ad state and background changes made for this page.
		mResource.Ad.Reflesh();

		// Only when ranking data for this music is cached are its count, next and seek entries
		// removed; the data entry itself is kept.
		if(mResource.Asset.data.ContainsKey("SingleRankingData"+mResource.Game.music.ID)){
			mResource.Asset.data.Remove("SingleRankingCount"+mResource.Game.music.ID);
			mResource.Asset.data.Remove("SingleRankingNext"+mResource.Game.music.ID);
			mResource.Asset.data.Remove("SingleRankingSeek"+mResource.Game.music.ID);
		}
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			// Restores the tower background for the mode being entered.
			mResource.Instance.Background.reload(mResource.Mode.mode,BackgroundModule.Mode.Tower);
		}
	}

	public override bool keyDownBackFook()
	{
		// Mirrors setControl(Back) but plays a click and always reports the key as handled; only
		// the tower case passes through setControl's ad and loading guards, via the Next control.
		if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
			mResource.Audio.audioPlay(controller.sClick());
			mResource.Mode.set("ReturnHomeMode",1);
			setControl(ModeData.ControlMode.Next);
			return true;
		}else if(mResource.Game.wapperMode==GameData.WrapperMode.Collosseum){
			mResource.Audio.audioPlay(controller.sClick());
			mResource.Mode.set("ReturnHomeMode",1);
			controller.loadModule(ModeData.Mode.Play_Col_ModeSelect);
			return true;
		}else if(mResource.Game.mode==GameData.GameMode.Practice){
			mResource.Audio.audioPlay(controller.sClick());
			mResource.Mode.set("ReturnHomeMode",1);
			controller.loadModule(ModeData.Mode.Play_Practice_MusicSelect);
			return true;
		}else{
			mResource.Audio.audioPlay(controller.sClick());
			controller.backHome();
			return true;
		}
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		// 広告待ち
		if(mResource.Ad!=null && mResource.Ad.isShow)return;

		// ロード待ち
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))return;

		// Back returns to the mode's own selection page with ReturnHomeMode set to 1, or home for
		// other modes; on BattleTower it goes through Next.
		if(mode==ModeData.ControlMode.None){
		}else if(mode==ModeData.ControlMode.Back){
			// ホームへ戻る or セレクトへ戻る
			if(mResource.Game.wapperMode==GameData.WrapperMode.BattleTower){
				mResource.Mode.set("ReturnHomeMode",1);
				setControl(ModeData.ControlMode.Next);
			}else if(mResource.Game.wapperMode==GameData.WrapperMode.Collosseum){
				mResource.Mode.set("ReturnHomeMode",1);
				controller.loadModule(ModeData.Mode.Play_Col_ModeSelect);
			}else if(mResource.Game.mode==GameData.GameMode.Practice){
				mResource.Mode.set("ReturnHomeMode",1);
				controller.loadModule(ModeData.Mode.Play_Practice_MusicSelect);
			}else{
				controller.backHome();
			}
		}else if(mode==ModeData.ControlMode.Next){
			// ステージセレクト戻り
			// 塔から飛んでいなかったら最初から初める
			if(!mResource.Tower.isSet()){
				// Next without tower data starts at map select; a cleared or finished tower first
				// releases the locks set in setShow and restores the menu before the clear movie;
				// otherwise the tower ID is stored and the start movie loads.
				controller.loadModule(ModeData.Mode.Play_Tower_MapSelect);
			}else if(mResource.Tower.isClear || mResource.Tower.isFinish){
				controller.nowPage.disableBack=false;
				controller.nowPage.disableScout=false;
				controller.statusModule.setEnable();
				controller.setMenu();

				// 塔クリア演出へ
				controller.loadModule(ModeData.Mode.Play_Tower_ClearMovie);
			}else{
				mResource.Mode.set("TowerData",mResource.Tower.ID);
				controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);
			}
		}
	}

	private void setMenuOpen()
	{
		// No menus are opened in demo mode.
		if(mResource.Instance.scene.DemoMode)return;

		// Checked from the highest step down. Reaching Unit opens every menu, and Play opens
		// only Home.
		if(mResource.User.tutorialMode>=TutorialController.Mode.Unit){
			mResource.Instance.turoailWindow.setModeOpen("Item",true);
			mResource.Instance.turoailWindow.setModeOpen("Unit",true);
			mResource.Instance.turoailWindow.setModeOpen("Scout",true);
			mResource.Instance.turoailWindow.setModeOpen("Shop",true);
			mResource.Instance.turoailWindow.setModeOpen("Other",true);
			controller.footerModule.setAllEnable();
		}else if(mResource.User.tutorialMode>=TutorialController.Mode.Play){
			mResource.Instance.turoailWindow.setModeOpen("Home",true);
		}
	}

	private void setTutorialMode()
	{
		// Each result advances the tutorial by at most one step: FreePlay to Play after a tutorial
		// play, or Play to Ver100 after a VS game; both set isMenuChange.
		if(mResource.Game.mode==GameData.GameMode.Tutorial || mResource.Game.mode==GameData.GameMode.PracticeTutorial){
			if(mResource.User.tutorialMode==TutorialController.Mode.FreePlay){
				isMenuChange=true;
				mResource.User.tutorialMode=TutorialController.Mode.Play;
			}
		}else if(mResource.Game.mode==GameData.GameMode.VS && mResource.User.tutorialMode==TutorialController.Mode.Play){
			isMenuChange=true;
			mResource.User.tutorialMode=TutorialController.Mode.Ver100;
		}
	}

	protected override void beforeInit()
	{
		base.beforeInit();

		// Loads saved game data before setInit checks its update flags.
		if(!mResource.Game.isSet()){
			mResource.Game=GameData.loadData();
		}
	}

	protected override IEnumerator setInit(bool overwrite)
	{
		// Waits while the server update is running, and stops if an error was raised meanwhile.
		while(mResource.Game.isStartUpdate){
			yield return null;
			if(isError)yield break;
		}
		// If the update has not succeeded, the page shows a localized error instead of the
		// results.
		if(!mResource.Game.isUpdate){
			mResource.Thread.main=Error(Localization.Get("CantSetData"),false);
			yield break;
		}

		// C# forbids yield return inside a try with a catch, so all queries in this block run
		// without yielding.
		try{
			mResource.Progress.set(Setting.Flag.Process.GameProcess,1f);

			KiiQuery query;

			Debug.Log("LoadInfomationInResult");

			if(mResource.Game.mode==GameData.GameMode.Practice){
				userRanking=new UserListData();
				// Negative stored ranking values are shown as 0, e.g. rankingNum -1 becomes 0.
				userRanking.RankingNum=mResource.Game.rankingNum<0?0:mResource.Game.rankingNum;
				userRanking.RankingPoint=mResource.Game.rankingPoint<0?0:mResource.Game.rankingPoint;
			}

			if(!(mResource.Game.mode==GameData.GameMode.Tutorial || mResource.Game.mode==GameData.GameMode.PracticeTutorial || mResource.Game.mode==GameData.GameMode.Adjust)){

				if(mResource.Game.mode!=GameData.GameMode.Practice && mResource.Game.mode!=GameData.GameMode.PracticeTutorial){

					enemyData=mResource.Game.enemy;

					// Event games rank by RatingE in the event's bucket, other games by Rating in
					// the music's bucket; both keep only values above 0, sorted highest first and
					// capped at RankingMaxCount.
					if(!string.IsNullOrEmpty(mResource.Game.battle.ratingID)){
						query=new KiiQuery(KiiClause.GreaterThan("RatingE",0));
						query.Limit=Setting.Common.RankingMaxCount;
						query.SortByDesc("RatingE");
						userRanking=new UserListData(
							KiiWrapper.Bucket(mResource.Game.battle.ratingID+Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.UnSaveAndLocalKeep).Query(query,"MyList"),
							10,mParams.UserType.Ranker,mResource.User.ID
						);
					}else{
						query=new KiiQuery(KiiClause.GreaterThan("Rating",0));
						query.Limit=Setting.Common.RankingMaxCount;
						query.SortByDesc("Rating");
						userRanking=new UserListData(
							KiiWrapper.Bucket(mResource.Game.music.ID+Setting.Bucket.App.UserList,KiiWrapper.SaveLevel.UnSaveAndLocalKeep).Query(query,"MyList"),
							10,
							mParams.UserType.Ranker,mResource.User.ID
						);
					}
				}

				// 所有状況確認用のリストだけは取る
				baughtList=new List<string>();
				// Every ID in the owned-music bucket is collected, so baughtList ends up empty
				// rather than null when nothing is owned.
				KiiWrapperResult result=KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(),"MyList");
				foreach(KiiWrapperObject obj in result){
					baughtList.Add(obj.GetString("ID"));
				}

			}else if(!mResource.Game.isUpdate){
				setTutorialMode();
				mResource.Game.isUpdate=true;
			}

			Debug.Log("LoadInfomationEnd");

			// Any exception from the queries or the setup call ends in an error window with the
			// exception message used as a localization key.
			setInitEndProcess();

		}catch(System.Exception e){
			Debug.Log(e.Source+e.StackTrace);
			mResource.Thread.main=Error(Localization.Get(e.Message),false);
			yield break;
		}

		// The closing init step runs only if no error was raised while loading.
		if(!isError)mResource.Thread.main=setInitEnd(overwrite);
	}

	// 曲の購入確認
	public void setMusicBuy(string mode)
	{
		// Only the "yes" button buys.
		if(mode!="yes")return;
		// Buys only if paid plus free prism covers the price, e.g. 30 + 20 - 60 = -10 opens the
		// prism shop window instead.
		if(mResource.User.prizm_charge+mResource.User.prizm_free-Setting.Music.Data[mResource.Game.music.ID].music.price<0){
			WindowController.Init("ItemWindow",new PrizmWindow(
				this.gameObject,"boughtPrizm",
				Localization.Get("PrizmList"),Localization.Get("PrizmEmpty"),
				new mButton("close",Localization.Get("CANCEL")),new mButton("bought",Localization.Get("BOUGHT"))
			),WindowController.WindowOption.Show);
		}else{
			// Input is locked and the screen disabled until setPrizmUpdate releases them after a
			// successful purchase.
			isCantInterrupt=true;
			mResource.Instance.Disable(true);
			mResource.Thread.load=setMusicProcess();
		}
	}

	public void boughtPrizm(string mode)
	{
		// Any button other than "close" shows the bought notice, whose button reopens the purchase
		// window through returnBaught.
		if(mode=="close")return;

		WindowController.Init("InfomationWindow",new InfomationWindow(
			this.gameObject,"returnBaught",
			Localization.Get("Infomation"),Localization.Get("PrizmBought"),
			new mButton("close",Localization.Get("Back"),"BackIcon")
		),WindowController.WindowOption.Show);
	}

	public void returnBaught(string mode)
	{
		setLinkInfomation("Shop");
	}

	// 曲を購入処理
	protected IEnumerator setMusicProcess()
	{
		// 要素取得
		try{
			// User data is refreshed first so the music cap and the prism balance are checked
			// against current values.
			mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
			// Stops with an error when owned music has reached maxMusic, or when this music ID is
			// already owned.
			if(KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep).Count()>=mResource.User.maxMusic){
				mResource.Thread.main=showError("MaxMusicData");
				yield break;
			}

			KiiWrapperResult result=KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(),"MyList");
			foreach(KiiWrapperObject obj in result){
				if(obj.GetString("ID")==mResource.Game.music.ID){
					mResource.Thread.main=showError("MusicDataDupulicate");
					yield break;
				}
			}

			// Deducts the price and records the payment time as Unix time in UTC.
			int charge=mResource.User.redPrizm(Setting.Music.Data[mResource.Game.music.ID].music.price);
			mResource.User.lastPaid=mUtil.DateTime2UnixTime(System.DateTime.UtcNow);

			// The new owned-music record is saved, then added to the cache under the MyList key
			// and the per-artist MyList key, and the user is updated.
			KiiWrapperObject obj2=KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.Save).NewKiiObject();
			obj2["ID"]=mResource.Game.music.ID;
			obj2["Name"]=Setting.Music.Data[mResource.Game.music.ID].text.name;
			obj2["Artist"]=Setting.Music.Data[mResource.Game.music.ID].music.artistID;
			obj2.Save(KiiWrapper.SaveLevel.SaveAndKeep);
			KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList+"MyList",obj2.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
			KiiCacheSystem.AddItem(Setting.Bucket.User.MusicFileList+"MyList"+obj2.GetString("Artist"),obj2.origin,KiiWrapper.SaveLevel.UnSaveAndKeep);
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);

		}catch(System.Exception e){
			// On any failure the user data is reverted and a localized error shown.
			mResource.User.Reburt();
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}

		// Nothing more happens if the page is gone by now.
		if(!isExist()){yield break;}
		if(!isError)mResource.Thread.main=setPrizmUpdate();
	}

	// プリズム更新
	protected IEnumerator setPrizmUpdate()
	{
		// Releases the input lock, plays the cure sound and shows the new prism total before the
		// done window.
		isCantInterrupt=false;
		mResource.Instance.Enable(false);
		mResource.Audio.audioPlay(controller.sCure());
		controller.statusModule.setPrizm(mResource.User.prizm_free+mResource.User.prizm_charge);
		WindowController.Init(
			"InfomationWindow",new InfomationWindow(
				this.gameObject,"setMusicBuyEnd",Localization.Get("Infomation"),
				string.Format(Localization.Get("MusicBaught"),Setting.Music.Data[mResource.Game.music.ID].text.name),
				new mButton("close",Localization.Get("CLOSE"))
			),WindowController.WindowOption.Show
		);
		yield return null;
	}

	public void setMusicBuyEnd(string mode)
	{
		// Reloading the page redraws it with the new purchase.
		controller.reloadModule();
	}

	// エラー表示
	public IEnumerator showError(string key)
	{
		// Only the first error shows a window; later calls return at once.
		if(isError)yield break;
		isError=true;
		Debug.Log(key);
		mResource.Loading.hidden();
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
		// The window is owned by the controller object with retry and home buttons, and its
		// callback is "exit".
		WindowController.Init("InputError",new ErrorWindow(
			controller.cachedGameObject,"exit",
			Localization.Get("ERROR"),key,
			new mButton("retry",Localization.Get("RETRY")),new mButton("home",Localization.Get("HomePage"))
		),WindowController.WindowOption.Show);

		yield return null;
	}
}
