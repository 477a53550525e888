/*
 * The play home page ties a mode list, a 3D leader character with an attribute particle, and an
 * event window into the page lifecycle. setFrame loads tower state, applies tutorial gates and
 * builds the mode list, which is given "setMode" as its callback name. setContents loads the
 * particle and creates the character and the event window, whose callback name is "setEvent".
 * setShow picks one entry path that ends either in setAfterShow or in the event window, and setEnd
 * releases the window and the particle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayMD : PageModule {
	//モード一覧取得
	protected ModeList modeList;
	/// <summary>
	/// Created in setFrame; setAfterShow and setCommand null-check it, so nothing reaches it before
	/// it exists.
	/// </summary>
	protected ModeListModule modeListModule;
	
	//キャラクター
	protected Charactor3DImage chara3DImage;

	//イベント
	protected WindowController eventWindow;
	
	//コンストラクタ
	public PlayMD() : base() {}
	
	protected override void initData() {
		//データセット
		base.initData("Play", "IPlay",
			Localization.Get("PlayPage"),
			null,
			true,
			ModeData.Mode.Play,true,false,true,true,false,
			new mDefine[]{},
			new mDefine[]{}
		);
	}
	
	//共通変数用クラス取得（一回のみ）
	protected override void setFrame(){
		//実体化マネージャー設定
		base.setFrame();

		//自動push送信解除
		DisableAutoPush();
		
		//お知らせモジュール設定
		controller.infomationModule.sub(pageName);
		
		//Controlモジュール器設定
		controlModule=ControlModule.Initialize(gameObject,transform,controller,
			(Setting.Play.LeftMenu),
			(Setting.Play.RightMenu)
		);
		
		//タワーが設定されているか
		if(!mResource.Tower.isSet()) mResource.Tower=TowerData.loadData();
		// Tower state is loaded only when none is held; a held tower already marked clear is wiped
		// here.
		if(mResource.Tower.isSet() && mResource.Tower.isClear) mResource.Tower.clearData();
			
		//モード一覧取得
		modeList=new ModeList(controller);
		
		//バージョン1.00以前のチュートリアルがある場合
		if(mResource.User.tutorialMode == TutorialController.Mode.Ver100 && !mResource.User.isTutorial("HomeInVer100")){
			// Users in the Ver100 tutorial who have not seen "HomeInVer100" get the tower map
			// selection stored under "InitMode" as the enum member's name.
			mResource.Mode.set("InitMode",ModeData.Mode.Play_Tower_MapSelect.ToString());
		}
		
		//モード一覧モジュール新規作成
		modeListModule=ModeListModule.Initialize(gameObject,"setMode",
				Setting.Play.ModeList.Length,modeList,
				Setting.ModeList.ListView,Setting.ModeList.Thumb,Setting.ModeList.Grid,
				controller.sSequence(),new Vector3(400f,790f,0f),
				contents.transform,controller);
		
		//デフォルトモードを許可設定
		if(!mResource.User.isAllowMode(ModeData.Mode.Play))
			mResource.User.setAllowMode(ModeData.Mode.Play);
			
		//DMモードチュートリアル終了
		if((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100 && !mResource.Instance.scene.DemoMode){
			//サイドメニューフラグ制御
			controller.footerModule.setAllEnable();
		}
	}/*void*/
	
	//コンテンツ
	protected override void setContents(){
		//コンテンツ作成
		base.setContents();
		
		//エフェクト生成
		mResource.Component.loadParticle(new mDefine[]{
			new mDefine(
				"Particle",
				Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)mResource.User.chara.leader.attribution],
				Setting.Common.Effect.ParticleName
			)
		});
		
		//キャラクター取得
		chara3DImage=Charactor3DImage.Initialize(0,
			mResource.Component.getParticle(Setting.Common.Effect.ParticleName),
			string.Empty,
			Charactor3DImage.Mode.Unit,transform,
			new Vector3(400f,640f,0f));
			
		//イベントボタン設定
		eventWindow=WindowController.Init("EventWindow",
			new EventWindow(gameObject,"setEvent",
				Localization.Get("EventList"),Localization.Get("EventListExplain"),
				new mButton(string.Empty,Localization.Get("CLOSE"))
			)
		);
	}/*void*/
	
	//各ボタンの割当（futer用）
	public void setEvent(string id){
		//名前が入力されていない場合
		if(string.IsNullOrEmpty(id)){
			// An empty or null id skips the Setting.Advertise.Data lookup and only refreshes the
			// page. The event window's close button is built with string.Empty.
			setAfterShow();
			return;
		}
		
		//選択アクション取得
		ModeData.Mode actMode;
		
		//指定されたアクションに従う
		if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.UnityAds){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			// Every branch drops both genre values except Weekly and Monthly, which each keep the
			// one they set, so at most one is held when a new mode loads.
			mResource.Mode.delNow("EventGenreWeekly");
			
			//リスト更新
			setAfterShow();
		}
		//週間キューブモードが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Weekly){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			// int.Parse throws on non-numeric text, so a Weekly entry's ad.data must be an integer
			// string: "3" is stored as 3.
			mResource.Mode.set("EventGenreWeekly",int.Parse(Setting.Advertise.Data[id].ad.data));
				
			//モード更新
			actMode=ModeData.Mode.Play_VS_MusicSelect;
			setMode(actMode);
		}
		//月刊キューブモードが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Monthly){
			//更新データクリア
			mResource.Mode.delNow("EventGenreWeekly");
			// Mirrors the Weekly branch with the keys swapped, so ad.data must again parse as an
			// integer.
			mResource.Mode.set("EventGenreMonthly",int.Parse(Setting.Advertise.Data[id].ad.data));
				
			//モード更新
			actMode=ModeData.Mode.Play_VS_MusicSelect;
			setMode(actMode);
		}
		//リンクが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Link){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			// Link entries pass ad.data to Application.OpenURL and stay on this page.
			mResource.Mode.delNow("EventGenreWeekly");
			
			//あるサイトを開く
			Application.OpenURL(Setting.Advertise.Data[id].ad.data);
			
			//リスト更新
			setAfterShow();
		}
		//キャラクター育成モードが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Chara){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			mResource.Mode.delNow("EventGenreWeekly");
				
			//モード更新
			actMode=ModeData.Mode.Play_VS_MusicSelect;
			// Chara entries open the same music selection as Weekly and Monthly, but with neither
			// genre value held.
			setMode(actMode);
		}
		//チケット取得が選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Scout){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			mResource.Mode.delNow("EventGenreWeekly");
			
			//モード更新
			actMode=ModeData.Mode.Scout;
			setMode(actMode);
		}
		//タワーモードが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Tower && (int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			// Tower entries count only when tutorialMode is at or past Ver100 by enum order;
			// otherwise they fall through to the final else.
			mResource.Mode.delNow("EventGenreWeekly");
				
			//モード更新
			actMode=ModeData.Mode.Play_Tower_MapSelect;
			// setMode reroutes this to the tower start movie when a tower is already held.
			setMode(actMode);
		}
		//大会モードが選択された
		else if(Setting.Advertise.Data[id].ad.mode == FixedSetting.Advertise.ActionType.Col){
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			mResource.Mode.delNow("EventGenreWeekly");
			
			//モード更新
			actMode=ModeData.Mode.Play_Col_ModeSelect;
			setMode(actMode);
		}
		//アクションが選択された
		else{
			//更新データクリア
			mResource.Mode.delNow("EventGenreMonthly");
			mResource.Mode.delNow("EventGenreWeekly");
				
			// The two checks below are separate ifs on ad.key and ad.data; when neither matches,
			// only the genre values are cleared.
			if(Setting.Advertise.Data[id].ad.key == "Practice"){
				//リスト更新
				actMode=ModeData.Mode.Play_Practice_MusicSelect;
				setMode(actMode);
			}
			if(Setting.Advertise.Data[id].ad.data == "UnityAds"){
				//リスト更新
				actMode=ModeData.Mode.Shop_UnityAds;
				setMode(actMode);
			}
		}
	}/*void*/
	
	//モード変更
	public void setMode(ModeData.Mode mode) {
		//非対応
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){
			// Mode changes are dropped while an animation runs or the control enable flag is
			// unset.
			return;
		}
	
		//非対象
		if(mode == ModeData.Mode.None) {
			return;
		}
		//イベントリスト
		else if(mode == ModeData.Mode.Play_EventList){
			//戻り先報酬の確認
			WindowController.Show(eventWindow,
				eventWindow.e<EventWindow>()
			);
		}
		//タワーのデータを引き継ぐ
		else if(mode == ModeData.Mode.Play_Tower_MapSelect && mResource.Tower.isSet()){
			//タワーデータを更新
			mResource.Mode.set("TowerData",mResource.Tower.ID);
			
			//タワースタートムービーへ
			controller.loadModule(ModeData.Mode.Play_Tower_StartMovie);
		}
		//その他のモード
		else{
			//モードの移行
			controller.loadModule(mode);
		}
	}
	
	//更新判定
	protected override void setShow(){
		// Exactly one branch below runs. Every branch except the unseen-information one calls
		// setAfterShow; that one leads to the event window instead.
		base.setShow();
		
		//キーイベント割り当て
		if(mResource.MainKeyManager != null) mResource.MainKeyManager.on(KeyCode.RightArrow);
		
		//お知らせモジュール設定
		controller.infomationModule.set("Play");
		
		//デモモード
		if(mResource.Instance.scene.DemoMode){
			setAfterShow();
		}
		//プッシュ通知によるモード移行確認
		else if(mResource.PushManager != null && (mResource.PushManager.Has() || mResource.PushManager.isRun())){
			// A queued or running push notification also skips tutorials and the information
			// window.
			setAfterShow();
		}
		//VS
		else if(mResource.User.tutorialMode == TutorialController.Mode.VSPlay && !mResource.User.isTutorial("HomeInVSPlay")){
			//説明開始
			mResource.Instance.turoailWindow.set("HomeInVSPlay");
			// turoailWindow.set marks the key it shows; the other key is marked too, so the Story
			// branch does not guide this user again once the VS step moves on to Play.
			mResource.User.setTutorial("HomeInPlay");
			
			//キーイベント割り当て
			setAfterShow();
		}
		//Story
		else if(mResource.User.tutorialMode == TutorialController.Mode.Play && !mResource.User.isTutorial("HomeInPlay")){
			//説明開始
			mResource.Instance.turoailWindow.set("HomeInPlay");
			// turoailWindow.set marks "HomeInPlay" itself; "HomeInVSPlay" is marked too, so the VS
			// branch is skipped as well.
			mResource.User.setTutorial("HomeInVSPlay");
			
			//キーイベント割り当て
			setAfterShow();
		}
		//バージョン1.00以前
		else if((int)mResource.User.tutorialMode >= (int)TutorialController.Mode.Ver100 && !mResource.User.isTutorial("HomeInVer100")){
			//説明開始
			mResource.Instance.turoailWindow.set("HomeInVer100");
			
			//キーイベント割り当て
			setAfterShow();
		}
		//通常モード
		//NewInformationがまだ
		else if(!TutorialController.isTutorial() && !mResource.Instance.infomationShowed && !mResource.Instance.scene.isUseCommand){
			//表示した状態にする
			mResource.Instance.infomationShowed=true;
			
			//パス通信を利用しない場合
			if(mResource.Instance.scene.isSmartPath) {
				// infomationShowed was set just above, so this branch runs once per
				// mResource.Instance. Here the web view is skipped and setInfomationShowed opens
				// the event list at once; its "close" argument is not read.
				setInfomationShowed("close");
			}
			else {
				//インフォメーション表示
				WindowController.Init("NewInfomation",
					new WebViewWindow(gameObject,"setInfomationShowed",mResource.User.newInfomationURL,
						new mButton("close",Localization.Get("CLOSE"))
					),
					WindowController.WindowOption.Show
				);
			}
		}
		else setAfterShow();
	}/*void*/
	
	//表示設定
	public void setAfterShow(){
		//情報更新許可
		mResource.Instance.Enable(true);
		
		//プッシュ通知許可
		mResource.Status.set(Setting.Flag.Control.EnablePush);
		
		//モード一覧
		if(modeListModule != null) modeListModule.setShow();
		
		//キャラクター
		if(chara3DImage != null) chara3DImage.setShow();
	}/*void*/

	//NewInformationを表示した状態にする
	public void setInfomationShowed(string mode){
		//コマンド待ち受けの場合
		if(mResource.Instance.scene.isUseCommand)
			return;
			
		//イベントリストを表示
		WindowController.Show(eventWindow,
			eventWindow.e<EventWindow>()
		);
	}/*void*/
	
	//終了設定
	public override void setExit(){
		// chara3DImage stays null if setContents never ran, hence the check.
		base.setExit();
			
		//キャラクター
		if(chara3DImage != null) chara3DImage.setEnd();
	}/*void*/
	
	//終了設定
	protected override void setEnd(){
		// The particle is released with an mDefine rebuilt exactly as in setContents, from the
		// leader's attribution index into AttName.
		base.setEnd();
		
		//イベントボタン廃棄
		if(eventWindow != null)eventWindow.Destroy();
		
		//エフェクト開放
		mResource.Component.clearParticle(new mDefine[]{
			new mDefine(
				"Particle",
				Setting.Common.Effect.ParticlePath + Setting.Common.Effect.AttName[(int)mResource.User.chara.leader.attribution],
				Setting.Common.Effect.ParticleName
			)
		});
	}/*void*/
	
	//コマンド設定
	public override void setCommand(mCommandManager.Command command){
		//モード一覧
		if(modeListModule == null) return;
		// Commands go only to the mode list and are dropped until setFrame creates it.
		modeListModule.setCommand(command);
	}/*void*/
	
	//前初期化
	protected override IEnumerator setInit(bool overwrite){
		//前初期化終了処理
		try {setInitEndProcess();}
		catch(System.Exception e) {
			// On failure only the error coroutine runs; otherwise setInitEnd is scheduled while
			// isError stays false.
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}
		//終了処理
		if(!isError) mResource.Thread.main=setInitEnd(overwrite);
	}/*IEnumerator*/
}
