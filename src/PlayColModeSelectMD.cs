/*
 * Builds and shows the Colosseum mode menu. setInit assembles menuData, setContents puts it into a
 * scroll list, and choosing a row calls setSelect, which loads the page for that row's mode. The
 * list can start with one red ranking-event entry. The configured menu follows, filtered for demo
 * mode and for an empty famous-player table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;


public class PlayColModeSelectMD : PageModule
{
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))		return;
		switch(mode)
		{
			case ModeData.ControlMode.None:
				break;

			case ModeData.ControlMode.Back:
				// A positive ReturnHomeMode sends Back straight to home instead of to the previous
				// page.
				if(mResource.Mode.get<int>("ReturnHomeMode", 0) > 0)
				{
					controller.backHome();
				}
				else
				{
					controller.backModule();
				}
				break;
		}
	}

	protected ScrollListModule				menuList;
	protected List<MenuStructure>			menuData;
	//-------------------------------

	//-------------------------------
	// データ初期化
	//-------------------------------
	protected override void initData()
	{
		base.initData(
			"PlayColModeSelect",				// ページ名
			"ICol",								// アイキャッチ画像番号
			Localization.Get("PlayColModeSelectPage"),	// ページタイトル
			Localization.Get("ColMode"),	// ウィンドウタイトル（ゲームモード名）
			false,									// メニュー割り込み
			ModeData.Mode.Play,						// 戻り先ページ
			false,									// 左右同時タッチ可能フラグ
			false,									// 連打可能フラグ
			true,									// 画面背景を使用するか
			false,									// ページング可能か
			false);									// ページング可能か
	}


	//-------------------------------
	//-------------------------------
	protected override void setFrame()
	{
		// 親の表示
		base.setFrame();

		controller.infomationModule.sub(pageName);

		// ページ情報のモジュールをアタッチ
		controlModule	= ControlModule.Initialize(this.gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		menuList		= ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.Menu,
			this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);

		isDemoUnUseCancel					= true;
		// In demo mode every footer button is disabled, which leaves only the menu list to act on.
		if(mResource.Instance.scene.DemoMode)
		{
			controller.footerModule.setAllDisable();
		}
	}


	//-------------------------------
	//-------------------------------
	protected override void setContents()
	{
		base.setContents();

		menuList.add(menuData);

		menuList.setShow(true);
	}


	//-------------------------------
	// 表示終了
	//-------------------------------
	protected override void setShow()
	{
		base.setShow();

		// 案内追加
		controller.infomationModule.set("ColModeSelect");

		// The Colosseum tutorial window opens only outside a running tutorial, and only while the
		// user record does not report HomeInColosseum.
		if(!TutorialController.isTutorial() && !mResource.User.isTutorial("HomeInColosseum"))	mResource.Instance.turoailWindow.set("HomeInColosseum");
	}


	//-------------------------------
	//-------------------------------
	public void setSelect(ModeData.Mode mode)
	{
		controller.loadModule(mode);
	}


	//-------------------------------
	// 初期化
	//-------------------------------
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			menuData								= new List<MenuStructure>();
			// Demo mode gets no event entry.
			if(!mResource.Instance.scene.DemoMode)
			{
				// Adds at most one entry: the first event quest that has started and not yet
				// ended. It is keyed by the quest key and leads to the ranking event page. A zero
				// date or term means there is no bound on that side.
				foreach(KeyValuePair<string, FixedSetting.ColQuestPlayer> v in Setting.ColQuest.Data)
				{
					if(v.Value.quest.showType != FixedSetting.ColQuestPlayer.ShowType.Event)														 continue;
					if(v.Value.quest.date  > 0 && v.Value.quest.date  > mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;
					if(v.Value.quest.term  > 0 && v.Value.quest.term  < mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;

					menuData.Add(new MenuStructure(String.Empty, v.Key, ModeData.Mode.Play_Col_RankingEvent, Setting.ColorSet.Red.c));
					break;
				}
			}
			foreach(MenuStructure tmp in Setting.PlayCol.MenuList)
			{
				// Demo mode keeps only the session and single user select entries. The famous
				// category entry is dropped when no famous players are configured.
				if(mResource.Instance.scene.DemoMode && tmp.menu != ModeData.Mode.Play_Col_Session_UserSelect && tmp.menu != ModeData.Mode.Play_Col_Single_UserSelect)		continue;
				if(tmp.menu == ModeData.Mode.Play_Col_Famous_CatSelect && Setting.FamousPlayer.Count() <= 0)		continue;

				menuData.Add(tmp);
			}

			setInitEndProcess();
		}
		catch(Exception e)
		{
			Debug.Log(e.StackTrace);

			//-------------------------------
			//
			//-------------------------------
			mResource.Thread.main			= Error(Localization.Get(e.Message));
			yield break;
		}

		if(!isError)		mResource.Thread.main	= setInitEnd(overwrite);
	}
}
