/*
 * Runs the opening screen for a tower stage, played before the tower's music select. setFrame
 * loads the tower save, records the current stage and builds the blackout, movie, scrolling
 * texture and fades, and looks up the stage opponent. setShow either clears the tower and returns
 * home when no opponent was found, or starts the towerStart coroutine. towerStart loads the movie
 * audio, plays the movie on a fresh attempt, shows the opponent's start or retry message, writes
 * the opponent's values into the mode data and loads the music select module. setExit and setEnd
 * release the audio and movie, fade the page out and stop the texture scroll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-------------------------
//  タワーモード　スタートムービードライバー
//-------------------------
public class PlayTowerStartMovieMD : PageModule
{
	//Obj
	public UIPanel blackOut			= null;		//背景画像
	/// <summary>
	/// Fades the BGM volume: down to 0 before the movie and back up to the configured volume after
	/// it.
	/// </summary>
	protected EffectController<Fade> bgmFade		= null;		//フェイド
	protected EffectController<Fade> ExitFade		= null;		//フェイド
	protected EffectController<Fade> kiriFade		= null;		//フェイド
	protected MovieTexModule movie				= null;		//movie
	protected MovieTexModule movieTreasure		= null;		//movie	
	//
	public CharaData chara					= null;		//Dummyデータ
	//
	public UITexture UVAnime			= null;		//UVアニメ
	/// <summary>
	/// Gates Update: the texture scrolls only while this is true. It is set in setShow and cleared
	/// in setEnd.
	/// </summary>
	public bool UVAnimeStarted			= false;	//UVアニメ	
	protected EffectController<OnOff> fade		= null;		//フェイド

	//---------------------------------
	// データ初期化
	//---------------------------------
	protected override void initData(){
		// Registers this page's name, group, localized titles and mode flags with the base page;
		// both define lists are empty.
		base.initData( "PlayTowerStartMovie", "ITower", Localization.Get( "PlayTowerStartMoviePage" ), Localization.Get("TowerMode"), false, ModeData.Mode.Play, false, false, true , true, true, new mDefine[0], new mDefine[0]);
	}
	protected override bool chkInit(){
		//modeから
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("TowerData",string.Empty))){
			// With no TowerData string in the mode, an error task is queued and false is returned,
			// so the base check never runs.
			mResource.Thread.frameTask = Error( "InvalidData" );
			return false;
		}
		return base.chkInit();
	}
	//初期化
	protected override void setFrame(){
		base.setFrame();
		
		// Builds the side menus from the PlayMovie menu settings; Back and Edit are switched off
		// further down.
		controlModule = ControlModule.Initialize(gameObject,transform,controller,Setting.PlayMovie.LeftMenu,Setting.PlayMovie.RightMenu);

		//ゲームモードから　タワーデータ読み込み
		//動画用の物がなければ
		if(!mResource.Tower.isSet()) {
			// Falls back to the saved tower data when none is held yet; if this also yields
			// nothing, the isSet checks below skip the tower-specific steps.
			mResource.Tower = TowerData.loadData();
		}

		if( mResource.Tower.isSet( )) {
			//現在のステージを設定
			mResource.Tower.nowStageNum = mResource.Tower.stageNum;
			//セーブ
			mResource.Tower.saveData();
		}
		
		//アイテムセット
		if( mResource.Tower.isSet( ) && mResource.Tower.item != null ) {
			// Shows how many treasures the tower run holds; this is undone by unsetTreasure in
			// setExit.
			controller.infomationModule.setTreasure( mResource.Tower.item.Count );
		}
		
		//情報欄
		if( mResource.Tower.isSet( )) {
			// The information bar shows the title for the tower ID and the stage just copied into
			// nowStageNum.
			controller.infomationModule.sub( Setting.BattleTower.Data[ mResource.Tower.ID ].getTitle( mResource.Tower.nowStageNum ));
		}

		//背景
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set( transform ).add(mResource.Instance.scene.isLandscape ? -Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set( blackOut.transform).set(UIBasicSprite.Type.Tiled).set(Color.white));
		//フェイド
		this.bgmFade		= EffectController<Fade>.Prewarm( this.gameObject , "BGMFadeOut"	, new Fade( mUtil.TransVolumeInt( mResource.Mode.setting.BGMVolume , mResource.Mode.setting.SoundMute ) , 0 , mTransform.EASETYPE.NONE ));

		//movie
		if(mResource.Instance.scene.isLandscape){
			// Same movie in both orientations; landscape only adds the shared landscape offset to
			// the position.
			this.movie			= MovieTexModule.Initialize( "DangeonMoveMovieStart"			, 1.5f, new Vector3(80,0,80)	, false, MovieTexModule.FadeType.BlackWhite,mResource.Instance.rootPanel.transform,new Vector3( 0 , -45 , 0 ) + Setting.Common.LandscapeOffset, (MainController)controller);
		} else {
			this.movie			= MovieTexModule.Initialize( "DangeonMoveMovieStart"			, 1.5f, new Vector3(80,0,80)	, false, MovieTexModule.FadeType.BlackWhite,mResource.Instance.rootPanel.transform,new Vector3( 0 , -45 , 0 ), (MainController)controller);
		}

		
		//相手の画像があれば
		if( mResource.Tower.isSet( )) {
			// The opponent is looked up only when nowStageNum is inside stageData and its userID
			// exists in the dummy users. Otherwise chara stays null, and setShow sends the player
			// home.
			FixedSetting.BattleTower battle = Setting.BattleTower.Data[ mResource.Tower.ID ];
			
			//現在の戦闘があれば
			if( battle.battleTower.stageData.Count > mResource.Tower.nowStageNum ) {
				//DummyUserがいたら
				if( Setting.DummyUser.Data.ContainsKey( Setting.BattleTower.Data[ mResource.Tower.ID ].battleTower.stageData[ mResource.Tower.nowStageNum ].userID )) {
					// Builds the opponent from the dummy user's data for the player's current
					// level, then starts loading its large image.
					this.chara						= new CharaData( Setting.DummyUser.Data[ Setting.BattleTower.Data[ mResource.Tower.ID ].battleTower.stageData[ mResource.Tower.nowStageNum ].userID ].get( mResource.User.level ));
					this.gameObject.AddComponent< LoadImage >().init( chara.largeImage , LoadImage.getURL( LoadImage.Type.LargeImage ) , chara.largeImage , chara.largeImage , Setting.Common.Chara.scale , null ,mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
				}
			}
		}
		if(mResource.Instance.scene.isLandscape){
			// Registers the tower background image once; the ContainsKey check keeps an existing
			// entry from being added a second time.
			if(!mResource.Asset.images.ContainsKey("TowerBG")){mResource.Asset.images.Add("TowerBG",mLayout.AlternativeImage(mLayout.AlternativeImageType.TowerLand));}
		}else{
			if(!mResource.Asset.images.ContainsKey("TowerBG")){mResource.Asset.images.Add("TowerBG",mLayout.AlternativeImage(mLayout.AlternativeImageType.Tower));}
		}

		//アニメテクス
		UVAnime				= mLayout.setTexture(Setting.PlayMovie.UVAnime.clone.set( transform ).set(0).set(false).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Kiri)));
		// Sets the starting UV rectangle; Update then moves only its x from this value.
		UVAnime.uvRect		= Setting.PlayMovie.UVScaleX;

		// Fade effect for the scrolling texture, started in setShow and paused in setExit.
		this.fade			= EffectController<OnOff>.Prewarm( this.gameObject , "KiriFade"		,new OnOff( UVAnime 	, 2000 ,  80 , 156 , 0 , OnOff.OnOffType.SOFT , mTransform.EASETYPE.NONE ) );
		UVAnimeStarted		= false;

		//バトルモードを使えなくする
		controlModule.setState( ModeData.ControlMode.Back , false );
		controlModule.setState( ModeData.ControlMode.Edit , false );	
		
		//全てディセーブルにする
		controller.footerModule.setAllDisable();		//誘って通信中の対象者ができるまでの時間を作るためのページだから
		controller.nowPage.disableBack = true;	//戻るページができて通信などとかぶるのを避けるため
		controller.nowPage.disableScout = true;	//戻るページができて通信などとかぶるのを避けるため

	}

	//---------------------------------
	//初期化　中身
	//---------------------------------
	protected override void setContents(){
		base.setContents();
		
		//フェイド
		this.ExitFade		= EffectController<Fade>.Prewarm( this.gameObject , "ExitFade"		,new Fade( this.contents 	, 255 , 0 , mTransform.EASETYPE.NONE ) );
		this.kiriFade		= EffectController<Fade>.Prewarm( this.gameObject , "KiriFade"		,new Fade( this.UVAnime 	, 255 , 0 , mTransform.EASETYPE.NONE ) );

		//隠す
		this.contents.alpha			= 0f;
	}

	//---------------------------------
	//描写
	//---------------------------------
	protected override void setShow(){
		// chara is null whenever setFrame found no stage or dummy user, so this branch also covers
		// a bad stage number.
		base.setShow();

		//キャラクターデータがロード出来てなかったら
		if(!mResource.Tower.isSet() || chara == null){
			//タワーデータ廃棄
			mResource.Tower.clearData();

			//ディセーブル解除
			controller.nowPage.disableBack = false;	//戻るページができて通信などとかぶるのを避けるため
			controller.nowPage.disableScout = false;	//戻るページができて通信などとかぶるのを避けるため
			// The home path must undo the disabling done in setFrame, because towerStart, which
			// normally does it, never runs on this path.
			controller.statusModule.setEnable();
			controller.setMenu();
			
			//ホーム画面に戻る
			controller.backHome();
		}else{
			//タワーデータ初期化
			mResource.Tower.isItemGet	= false;
			// A new attempt starts with no stage item collected; this is saved before the
			// coroutine begins.
			mResource.Tower.stageItem	= null;
			mResource.Tower.saveData();	
			
			//画像
			UVAnime.gameObject.SetActive(true);
			// Turns on scrolling in Update at the same moment the texture is shown.
			UVAnimeStarted = true;
			//フェード開始
			this.fade.Play(0	, this.fade.clone);

			//自動送り
			StartCoroutine( this.towerStart() );	
		}
	}

	//---------------------------------
	//描写　コルーチン
	//---------------------------------
	public IEnumerator towerStart(){
		//使えないオブジェクトにアクセスしない為の処理
		mResource.Instance.Disable(false);

		//音のロード
		yield return StartCoroutine( mAsset.loadAssetAudio( new mDefine[]{new mDefine( "AudioClip"			, "dangeonmovemoviestart.unity3d"		, "DangeonMoveMovieStart")}				, this.controller.showError( Localization.Get( "network related exception" ) ) ));

		// Keys are turned off while the movie and messages play.
		if(mResource.MainKeyManager != null){
			mResource.MainKeyManager.off();
		}

		// Closes any tutorial window already open, so the messages below begin in an empty window.
		if(mResource.Instance.turoailWindow.isPlaying){
			mResource.Instance.turoailWindow.Close();
		}
		
		//ムービーが読み込めなかったら飛ばす
		if( !mResource.Tower.isContinue && this.movie.isFileReady() ) {
			//フェードアウト
			this.bgmFade.Play( Setting.Game.Start.FadeOutTime , this.bgmFade.clone.set(mResource.Audio.audioBGM));
			
			//動画スタート
			this.movie.Play( "DangeonMoveMovieStart" );
			while( this.movie  != null && this.movie.isPlaying ) {				yield return null;			}
			
			//フェードイン
			this.bgmFade.Play( 500	, this.bgmFade.clone.set(mResource.Audio.audioBGM , 0 , mUtil.TransVolumeInt( mResource.Mode.setting.BGMVolume , mResource.Mode.setting.SoundMute ) , mTransform.EASETYPE.NONE ));
		}		
		
		//背景描画
		mResource.Instance.Background.change("TowerBG");
		
		//中身
		contents.alpha = 1f;
		// Hiding the blackout only after the movie keeps the page covered while it plays.
		this.blackOut.cachedGameObject.SetActive(false);
		
		//使えるようにする。
		mResource.Instance.Enable(false);
		
		//情報欄
		this.controller.infomationModule.msg(string.Empty);
		
		//チュートリアル（初挑戦）
		FixedSetting.BattleTower battle = Setting.BattleTower.Data[ mResource.Tower.ID ];
		// Indexing by nowStageNum depends on the bounds check in setFrame, which setShow enforces
		// by requiring a non-null chara.
		FixedSetting.BattleTower.BattleTowerData.StageData sData = battle.battleTower.stageData[ mResource.Tower.nowStageNum ];
		
		//スタートメッセージ
		if(!mResource.User.isTutorial("TowerFirstBoss") && mResource.Tower.ID == Setting.InitUserData.InitTowerID && sData.type == FixedSetting.BattleTower.StageType.Boss){
			
			//戦闘中に戦士が倒されました。
			if(mResource.Tower.isContinue){
				// First boss of the starting tower, tutorial not yet seen: the retry message is
				// shown on a continue and the start message otherwise.
				mResource.Instance.turoailWindow.Play("BattleRetry02",this.chara.largeImage,0);
				// One frame passes before isPlaying is polled; the coroutine then waits until the
				// window closes.
				yield return null;
				while(mResource.Instance.turoailWindow.isPlaying){
					yield return null;
				}
			}else{
				mResource.Instance.turoailWindow.Play("BattleStart02",this.chara.largeImage,0);
				yield return null;
				while(mResource.Instance.turoailWindow.isPlaying){
					yield return null;
				}
			}
		}else{
			if(mResource.Tower.isContinue){
				// For other stages the opponent's own retry or start text is used, and it is
				// skipped when the text is empty.
				FixedSetting.DummyUser dummy = Setting.DummyUser.Data[sData.userID];
				//リトライメッセージが存在する　リトライのときはリトライメッセージをそのまま表示
				if(!string.IsNullOrEmpty(dummy.text.retryMessage)){
					mResource.Instance.turoailWindow.Play(Setting.DummyUser.Data[sData.userID].text.retryMessage,this.chara.largeImage,0);
					yield return null;
					while(mResource.Instance.turoailWindow.isPlaying){
						yield return null;
					}
				}
			}else{
				FixedSetting.DummyUser dummy = Setting.DummyUser.Data[sData.userID];
				//開始メッセージが存在する
				if(!string.IsNullOrEmpty(dummy.text.startMessage)){
					mResource.Instance.turoailWindow.Play(Setting.DummyUser.Data[sData.userID].text.startMessage,this.chara.largeImage,0);
					yield return null;
					while(mResource.Instance.turoailWindow.isPlaying){
						yield return null;
					}
				}
			}
		}

		//ディセーブル解除
		controller.nowPage.disableBack = false;	//戻るページができて通信などとかぶるのを避けるため
		controller.nowPage.disableScout = false;	//戻るページができて通信などとかぶるのを避けるため
		// Controls come back only after all messages are done, just before the next module loads.
		controller.statusModule.setEnable();	//やっと戦闘が動き出すので
		controller.setMenu();

		//ゲームスタートに
		CharaData vsChara			= new CharaData( Setting.DummyUser.Data[ Setting.BattleTower.Data[ mResource.Tower.ID ].battleTower.stageData[ mResource.Tower.nowStageNum ].userID ].get( mResource.User.level ));
		
		// The music choices and TowerData are carried over with transfer, and the opponent's
		// values are set fresh.
		mResource.Mode.transfer( "MusicID"		);
		mResource.Mode.transfer( "MusicBaught"	);
		// VSUserID and VSUserURI both receive the same dummy userID.
		mResource.Mode.set( "VSUserID"			, Setting.BattleTower.Data[ mResource.Tower.ID ].battleTower.stageData[ mResource.Tower.nowStageNum ].userID );
		mResource.Mode.set( "VSUserURI"			, Setting.BattleTower.Data[ mResource.Tower.ID ].battleTower.stageData[ mResource.Tower.nowStageNum ].userID );
		mParams.UserType type						= mParams.UserType.None;
		mResource.Mode.set( "VSUserType"		, (int)type	);
		// Marks the opponent as a dummy user. Its party points and experience come from vsChara,
		// built at the player's level like chara.
		mResource.Mode.set( "VSUserIsDummy"		, 1 );
		mResource.Mode.set( "VSUserPartyPoint"	, vsChara.partyPoint );
		mResource.Mode.set( "VSUserExp"			, vsChara.exp );
		mResource.Mode.transfer( "TowerData"	);
		
		// Moves on to tower music select; setExit then runs for this page.
		this.controller.loadModule(ModeData.Mode.Play_Tower_MusicSelect);
	}

	//---------------------------------
	//止めなければならないものを止める
	//---------------------------------
	public override void setExit(){
		// Frees the same audio asset that towerStart loaded.
		mResource.Asset.clearSound(new mDefine[]{new mDefine( "AudioClip"			, "dangeonmovemoviestart.unity3d"		, "DangeonMoveMovieStart")});

		//情報欄
		this.controller.infomationModule.unsetTreasure();

		if( this.movie					!= null && this.movie.gameObject != null ) {
			Destroy( this.movie.gameObject );
		}

		// Pauses the looping fade so that kiriFade alone controls the texture alpha during the
		// exit.
		this.fade.OnPlayPause();

		if( this.ExitFade			!= null) {			
			this.ExitFade.Play( 150 , this.ExitFade.clone.set( this.contents 	, 255 , 0 , mTransform.EASETYPE.NONE ));
		}
		if( this.kiriFade			!= null) {			
			// Fades from the texture's current alpha rather than from full; for example, alpha 0.5
			// gives (int)127.5 = 127, faded to 0 over 150.
			this.kiriFade.Play( 150 , this.kiriFade.clone.set( this.UVAnime 	, (int)(UVAnime.alpha * 255f) , 0 , mTransform.EASETYPE.NONE ));
		}
	}
	//---------------------------------
	//EndPage
	//---------------------------------
	protected override void setEnd(){
		// Reloads the tower background for the current mode, replacing TowerBG.
		base.setEnd();
		//背景色再変更（ロウ・ハイ）
		mResource.Instance.Background.reload(mResource.Mode.mode , BackgroundModule.Mode.Tower);

		// Stops the Update scroll once the page has ended.
		this.UVAnimeStarted = false;
	}	
	
	//---------------------------------
	//毎フレーム処理
	//---------------------------------
	void Update(){
		//ここで毎フレーム処理
		if(this.UVAnime==null)return;
		if(this.UVAnimeStarted==false)return;
		// Scrolling is also held while the task manager reports animation as disabled.
		if(!mTaskManager.isAnimeEnable()) return;

		// Shifts only x by UVMoveX each frame. For example, with x = 0 and UVMoveX = 0.01, x
		// reaches 0.6 after 60 frames, while y, width and height stay the same.
		this.UVAnime.uvRect = new Rect(this.UVAnime.uvRect.x + Setting.PlayMovie.UVMoveX , this.UVAnime.uvRect.y , this.UVAnime.uvRect.width , this.UVAnime.uvRect.height);
	}
	
	//--------
	//押された時の挙動
	//--------
	public override void setControl( ModeData.ControlMode mode ) {
		// Input is ignored while an animation runs or while the control-enabled flag is off.
		if( mResource.Status.anime() || !mResource.Status.chk( Setting.Flag.Control.Enable ) ) return;	//アニメーション中、ディセーブル中は動かない

		switch( mode ) {
			// Every mode reaches this default, so no button does anything on this page.
			default:
				return;
		}
	}
	//---------------------------------
	//データを初期化する
	//---------------------------------
	protected override IEnumerator setInit(bool overwrite){

		//ダウンロードされたデータを初期化する
		try{
			// Any exception from setting up the downloaded data becomes a localized error on the
			// main thread and ends this coroutine.
			setInitEndProcess();//ダウンロードされたデータのsetUp
		}catch(System.Exception e ){
			mResource.Thread.main = Error(Localization.Get( e.Message ));
			yield break;
		}
		
		// The end branch runs only when no error has been flagged.
		if (!isError){
			//終了への分岐
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
