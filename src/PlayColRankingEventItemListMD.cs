/*
 * Shows the reward tiers of one ranking event, chosen by the EventID mode value, and the items
 * each tier gives. chkInit checks the event key and keeps it in id, and setContents fills the list
 * from the fixed ItemList menu. A tapped row reaches setSelect, which maps it to tier 1 to 5 and
 * opens that tier's reward window through setItem. Item rows open setItemDetail, and its return
 * reopens the same tier through selectData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;


//-------------------------------------
// スクロールパーツを使った選択画面
//-------------------------------------
public class PlayColRankingEventItemListMD : PageModule
{
	public override void setControl(ModeData.ControlMode mode)
	{
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))		return;
		switch(mode)
		{
			case ModeData.ControlMode.None:
				break;

			case ModeData.ControlMode.Back:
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

	/// <summary>
	/// Key of the event in the quest table, set in chkInit before the frame uses it.
	/// </summary>
	protected string						id;
	protected ScrollListModule				menuList;
	/// <summary>
	/// Tier opened last, 1 to 5, reused when returning from an item window.
	/// </summary>
	protected int							selectData;
	//-------------------------------

	//-------------------------------
	// データ初期化
	//-------------------------------
	protected override void initData()
	{
		base.initData(
			"PlayColRankingEventItemList",				// ページ名
			"ICol",								// アイキャッチ画像番号
			Localization.Get("PlayColRankingEventItemListPage"),	// ページタイトル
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
	// 初期化失敗？
	//-------------------------------
	protected override bool chkInit()
	{
		// An empty or missing EventID aborts the page with InvalidData before id is set.
		if(String.IsNullOrEmpty(mResource.Mode.get<string>("EventID", String.Empty)))
		{
			mResource.Thread.frameTask		= Error("InvalidData");
			return false;
		}

		id										= mResource.Mode.get<string>("EventID", String.Empty);

		return base.chkInit();
	}


	//-------------------------------
	//-------------------------------
	protected override void setFrame()
	{
		// 親の表示
		base.setFrame();

		// The page name is used as a format string, with the event name put into its first slot.
		controller.infomationModule.sub(String.Format(pageName, Setting.ColQuest.Data[id].text.name));

		// ページ情報のモジュールをアタッチ
		controlModule	= ControlModule.Initialize(this.gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
		menuList		= ScrollListModule.Initialize(
			ID,
			ScrollListModule.Type.Menu,
			this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
	}


	//-------------------------------
	//-------------------------------
	protected override void setContents()
	{
		base.setContents();

		menuList.add(Setting.PlayCol.ItemList);

		menuList.setShow(true);
	}


	//-------------------------------
	// 表示終了
	//-------------------------------
	protected override void setShow()
	{
		base.setShow();

		// 案内追加
		controller.infomationModule.set("ColRankingEventItem");
	}


	//-------------------------------
	//-------------------------------
	public void setSelect(ModeData.Mode mode)
	{
		// Modes other than the five item entries do nothing.
		if(mode == ModeData.Mode.Play_Col_RankingEventItem_01)			setItem(1);
		else if(mode == ModeData.Mode.Play_Col_RankingEventItem_02)		setItem(2);
		else if(mode == ModeData.Mode.Play_Col_RankingEventItem_03)		setItem(3);
		else if(mode == ModeData.Mode.Play_Col_RankingEventItem_04)		setItem(4);
		else if(mode == ModeData.Mode.Play_Col_RankingEventItem_05)		setItem(5);
	}

	public void setItem(int mode)
	{
		selectData							= mode;

		List<string>			itemList	= new List<string>();
		// Tier n reads bonus[n-1] only when the list has at least n entries; otherwise the window
		// still opens, with an empty item list.
		if(Setting.ColQuest.Data[id].quest.bonus.Count >= mode && mode >= 1)
		{
			FixedSetting.ColQuestPlayer.QuestData.BonusData bonus = Setting.ColQuest.Data[id].quest.bonus[mode - 1];
			// Rewards become item keys. For example, gold 1000 and prizm 5 give Gold_1000 and
			// Prizm_5, followed by each item key.
			if(bonus.gold > 0)									itemList.Add("Gold_" + bonus.gold);
			if(bonus.prizm > 0)									itemList.Add("Prizm_" + bonus.prizm);
			if(bonus.piecePrizm > 0)							itemList.Add("PrizmPiece_" + bonus.piecePrizm);
			if(bonus.items.Count > 0)							{ foreach(string tmp in bonus.items)	itemList.Add(tmp); }
		}

		// ボーダー用の表示
		string					border						= String.Empty;
		// Tiers 1 to 3 name a single rank, tier 4 covers ranks 4 to 10, and tier 5 covers ranks 11
		// to 100. Any other value leaves the border text empty.
		if(mode == 1)			border						= String.Format(Localization.Get("RankingEventRank"), 1);
		if(mode == 2)			border						= String.Format(Localization.Get("RankingEventRank"), 2);
		if(mode == 3)			border						= String.Format(Localization.Get("RankingEventRank"), 3);
		if(mode == 4)			border						= String.Format(Localization.Get("RankingEventRankRange"), 4, 10);
		if(mode == 5)			border						= String.Format(Localization.Get("RankingEventRankRange"), 11, 100);

		WindowController.Init("ColQuestItemList", new ItemListWindow(
			this.gameObject,
			"close",
			"setItemDetail",
			String.Format(Localization.Get("RankingEventItemList"), Setting.ColQuest.Data[id].text.name, border),
			String.Format(Localization.Get("RankingEventItemListExplain"), Setting.ColQuest.Data[id].text.name, border),
			itemList,
			new mButton("no", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}


	//-------------------------------
	//-------------------------------
	public void setItemDetail(string id)
	{
		// The id parameter hides the event id field here, so the window shows the item key.
		WindowController.Init("BattleTowerWindowItem", new ItemInfomationWindow(
			this.gameObject, "setSelectReturn",
			null,
			id,
			0, false,
			new mButton("no", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);
	}

	public void setSelectReturn(string mode)
	{
		// Reopens the reward window of the tier that was shown before the item detail.
		setItem(selectData);
	}


	//-------------------------------
	// 初期化
	//-------------------------------
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			// No data is loaded here; the page goes straight to the end step.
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
