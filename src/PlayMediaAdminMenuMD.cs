/*
 * A menu page shows the Setting.PlayCol.MediaAdminMenu entries in a scroll list. Picking one
 * carries "MediaID" forward and loads the chosen mode, and Back goes home or to the previous
 * module depending on "ReturnHomeMode".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayMediaAdminMenuMD : PageModule {
	//開催メニュー
	protected List<MenuStructure> menuData;
	/// <summary>
	/// Created in setFrame with "setSelect" as its callback name, then filled and shown in
	/// setContents, so setContents must run after setFrame.
	/// </summary>
	protected ScrollListModule menuList;

	//コンストラクタ
	public PlayMediaAdminMenuMD() : base() {}
	
	protected override void initData() {
		//データセット
		base.initData("PlayMediaAdminMenu", "ICol",
			Localization.Get("PlayMediaAdminMenuPage"),
			Localization.Get("ColMode"),
			false,
			ModeData.Mode.Play,false,false,true,false,false,
			new mDefine[]{},
			new mDefine[]{}
		);
	}
	
	//共通変数用クラス取得（一回のみ）
	protected override void setFrame(){
		//実体化マネージャー設定
		base.setFrame();
		
		//お知らせモジュール設定
		controller.infomationModule.sub(pageName);
		
		//Controlモジュール器設定
		controlModule=ControlModule.Initialize(gameObject,transform,controller,
			(Setting.PlayCol.LeftMenu),
			(Setting.PlayCol.RightMenu)
		);
		
		//リストモジュール設定
		menuList=ScrollListModule.Initialize(ID,ScrollListModule.Type.Menu,gameObject,"setSelect",Setting.Common.ScrollView,contents.transform,new Vector3(400f,640f,0f),controller,true);
		
		//デモモードで使用しない
		isDemoUnUseCancel = true;
	}/*void*/
	
	//コンテンツ
	protected override void setContents(){
		//コンテンツ作成
		base.setContents();
		
		//テクスチャ設定
		menuList.add(Setting.PlayCol.MediaAdminMenu);
		menuList.setShow(true);
	}/*void*/
	
	//更新判定
	protected override void setShow(){
		base.setShow();
		
		//お知らせモジュール設定
		controller.infomationModule.set("MediaAdminMenu");
	}/*void*/
	
	//リストボタン設定
	public void setSelect(ModeData.Mode mode){
		//ページを移行したことを保持
		mResource.Mode.transfer("MediaID");
		
		//移行
		controller.loadModule(mode);
	}/*void*/
	
	//各ボタンの割当（sider用）
	public override void setControl(ModeData.ControlMode mode){
		//非対応
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)){
			return;
		}
	
		//非対象
		if(mode == ModeData.ControlMode.None) {
			return;
		}
		//戻る
		else if(mode == ModeData.ControlMode.Back){
			// A missing "ReturnHomeMode" reads as 0, so the default is backModule; any positive
			// value goes home.
			if(mResource.Mode.get<int>("ReturnHomeMode",0) > 0)
				controller.backHome();
			else
				controller.backModule();
		}
	}/*void*/
	
	//前初期化
	protected override IEnumerator setInit(bool overwrite){
		//前初期化終了処理
		try {setInitEndProcess();}
		catch(System.Exception e) {
			// Unlike the other play pages, the stack trace is logged before the error coroutine is
			// scheduled.
			Debug.Log(e.StackTrace);
			
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}
		//終了処理
		if(!isError) mResource.Thread.main=setInitEnd(overwrite);
	}/*IEnumerator*/
}
