/*
 * Lists the Colosseum quests that are running now, each with the player's current count, and lets
 * the player open a quest and its rewards. setInit fills questList, loadData and valData, and
 * setContents passes questList and valData to the scroll list. Tapping a quest opens an info
 * window through setSelect. From there, setItemList shows the rewards and setItemDetail shows one
 * item. The return callbacks walk back through these windows using selectData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;


//-------------------------------------
// スクロールパーツを使った選択画面
//-------------------------------------
public class PlayColQuestListMD : PageModule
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
	/// Time of the loaded quest record as Unix time, or the load moment when there is no record.
	/// </summary>
	protected long						date	= 0;

	/// <summary>
	/// Counts as stored in the record, keyed by quest key.
	/// </summary>
	protected Dictionary<string, int>	loadData;
	/// <summary>
	/// Counts shown in the list; a quest whose period has moved on since date shows 0.
	/// </summary>
	protected Dictionary<string, int>	valData;

	protected List<string>				questList;

	protected ScrollListModule			menuList;

	/// <summary>
	/// Key of the quest opened last, kept so the return buttons can reopen its windows.
	/// </summary>
	protected string					selectData;
	//-------------------------------

	//-------------------------------
	// データ初期化
	//-------------------------------
	protected override void initData()
	{
		base.initData(
			"PlayColQuestList",				// ページ名
			"ICol",								// アイキャッチ画像番号
			Localization.Get("PlayColQuestListPage"),	// ページタイトル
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
			ScrollListModule.Type.QuestList,
			this.gameObject, "setSelect", Setting.Common.ScrollView, contents.transform, new Vector3(400f, 640f, 0f), controller, true);
	}


	//-------------------------------
	//-------------------------------
	protected override void setContents()
	{
		base.setContents();

		menuList.add(null, Setting.ColorSet.Yellow.b, questList, valData);

		menuList.setShow(true);
	}


	//-------------------------------
	// 表示終了
	//-------------------------------
	protected override void setShow()
	{
		base.setShow();

		// 案内追加
		controller.infomationModule.set("ColQuestSelect");
	}


	//-------------------------------
	//-------------------------------
	public void setSelect(string id)
	{
		// selectData has to be set before the window opens, because returnSelect and
		// setSelectReturn read it later. valData[id] throws for a key that is not in the list.
		selectData							= id;

		WindowController.Init("ColQuestInfomaiton", new ColQuestInfomationWindow(
			this.gameObject, "setClose",
			"setItemList",
			id,
			valData[id]
			, false
			, new mButton("close", Localization.Get("CLOSE"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// The close button needs no action on this page.
	/// </summary>
	public void setClose(string mode)
	{

	}

	public void setItemList(string id)
	{
		List<string>			itemList			= new List<string>();
		FixedSetting.ColQuestPlayer q				= Setting.ColQuest.Data[id];
		// Only the first bonus entry is used, since the loop breaks after one pass. For example,
		// gold 500, prizm 0 and piece 3 give Gold_500 and PrizmPiece_3, followed by the item keys.
		foreach(FixedSetting.ColQuestPlayer.QuestData.BonusData bonus in q.quest.bonus)
		{
			if(bonus.gold > 0)									itemList.Add("Gold_" + bonus.gold);
			if(bonus.prizm > 0)									itemList.Add("Prizm_" + bonus.prizm);
			if(bonus.piecePrizm > 0)							itemList.Add("PrizmPiece_" + bonus.piecePrizm);
			if(bonus.items.Count > 0)							{ foreach(string tmp in bonus.items)	itemList.Add(tmp); }

			break;
		}

		// Back returns to the quest window through returnSelect, and tapping a row opens
		// setItemDetail.
		WindowController.Init("ColQuestItemList", new ItemListWindow(
			this.gameObject,
			"returnSelect",
			"setItemDetail",
			String.Format(Localization.Get("ColQuestItemList"), Setting.ColQuest.Data[id].text.name),
			String.Format(Localization.Get("ColQuestItemListExplain"), Setting.ColQuest.Data[id].text.name),
			itemList,
			new mButton("no", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);
	}

	public void returnSelect(string mode)
	{
		setSelect(selectData);
	}


	//-------------------------------
	//-------------------------------
	public void setItemDetail(string id)
	{
		WindowController.Init("BattleTowerWindowItem", new ItemInfomationWindow(
			this.gameObject, "setSelectReturn",
			null,
			id,
			0, false,
			new mButton("no", Localization.Get("RETURN"), "BackIcon")), WindowController.WindowOption.Show);

	}

	public void setSelectReturn(string mode)
	{
		// Returning from the item window rebuilds the reward list for selectData.
		setItemList(selectData);
	}

	//-------------------------------
	// 初期化
	//-------------------------------
	/// <summary>
	/// Lists the running quests of the table but the ranking events (the Colosseum menu shows those),
	/// with the player's count of each from the quest record GameData.setQuest keeps; a count of a past
	/// day, month or year reads 0, as setQuest restarts it.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		try
		{
			questList							= new List<string>();
			loadData							= new Dictionary<string, int>();
			valData								= new Dictionary<string, int>();
			KiiWrapperObject	questObj		= null;
			// A stored QuestURI is read directly. Otherwise the first object with Time above 0 in
			// the user's QuestData bucket is used, if there is one.
			if(mResource.User.meta.Has("QuestURI"))
			{
				questObj						= KiiWrapperObject.CreateByUri(new Uri(mResource.User.meta.GetString("QuestURI")), KiiWrapper.SaveLevel.UnSaveAndKeep);
			}
			else
			{
				KiiWrapperResult	res			= KiiWrapperUser.Bucket(Setting.Bucket.User.QuestData, KiiWrapper.SaveLevel.UnSaveAndFileSave).Query(new KiiQuery(KiiClause.GreaterThan("Time", 0)), "MyList", ModeData.SortMode.None);
				if(res != null && res.Count > 0)	questObj	= res[0];
			}
			// Without a record or a Time field, date is now, so no quest counts as past, and every
			// count is 0 anyway.
			date								= (questObj != null && questObj.Has("Time")) ? questObj.GetLong("Time") : mUtil.DateTime2UnixTime(DateTime.UtcNow);
			DateTime	last					= mUtil.UnixTime2DateTime(date);

			foreach(KeyValuePair<string, FixedSetting.ColQuestPlayer> v in Setting.ColQuest.Data)
			{
				if(v.Value.quest.showType == FixedSetting.ColQuestPlayer.ShowType.Event)														continue;
				// A zero date or term means no bound; a quest that has not started yet or has
				// already ended is not listed.
				if(v.Value.quest.date  > 0 && v.Value.quest.date  > mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;
				if(v.Value.quest.term  > 0 && v.Value.quest.term  < mUtil.DateTime2UnixTime(DateTime.UtcNow))		continue;

				questList.Add(v.Key);
				loadData[v.Key]					= (questObj != null && questObj.Has(v.Key)) ? questObj.GetInt(v.Key) : 0;
				// The current moment is taken in UTC. For example, for a Month quest whose record
				// is from the previous month, isPast is true and the list shows 0, while loadData
				// keeps the stored count.
				bool	isPast					= (v.Value.quest.termType == GameData.RatingMode.Day && last.Date != DateTime.UtcNow.Date)
												|| (v.Value.quest.termType == GameData.RatingMode.Month && (last.Year != DateTime.UtcNow.Year || last.Month != DateTime.UtcNow.Month))
												|| (v.Value.quest.termType == GameData.RatingMode.Year && last.Year != DateTime.UtcNow.Year);
				valData[v.Key]					= isPast ? 0 : loadData[v.Key];
			}

			setInitEndProcess();
		}
		catch(Exception e)
		{
			Debug.Log(e.StackTrace);
			// On an exception the stack trace is logged, an error page replaces the main task, and
			// setInitEnd is not reached.
			mResource.Thread.main				= Error(Localization.Get(e.Message));
			yield break;
		}

		if(!isError)	mResource.Thread.main	= setInitEnd(overwrite);
	}
}
