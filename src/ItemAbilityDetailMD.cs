/*
 * Shows the detail page for one ability item and lets the player either pick a member to learn it
 * or remove it. The ability key is read from the "AbilityData" mode value into data, and every
 * later lookup in Setting.Ability.Data and Setting.Skill.Data goes through that key. setFrame and
 * setContents build the header, the portrait buttons or landscape menus, the skill particle and
 * the 3D and detail views, and setEnd releases that particle. Removal runs as a chain: setRemove
 * opens a window, setRemoveConfimation queues setRemoveProcess on the load thread, that queues
 * setRemoveEnd on the main thread, and the closing window's callback goes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム詳細モジュール：スキル（ヨミ）
/// </summary>
public class ItemAbilityDetailMD : PageModule
{
	#region Variable
	/// <summary>選択対象（方向）</summary>
	public string data;
	/// <summary>3DImage系</summary>
	public Charactor3DImage chara3DImage;
	/// <summary>キャラ詳細</summary>
	public CharactorDetailModule charaDetail;
	/// <summary>決定ボタン</summary>
	private GenericButton charaButton;
	/// <summary>破棄ボタン</summary>
	private GenericButton removeButton;
	#endregion
	
	#region Unity
	public ItemAbilityDetailMD ()
	{
	}
	#endregion

	#region Event
	/// <summary>クラス変数初期化</summary>
	protected override void initData()
	{
		base.initData("ItemAbilityDetail", "IItem", Localization.Get("ItemAbilityDetailPage"), string.Empty, false, ModeData.Mode.Item, false, false, true, false, false, new mDefine[0], new mDefine[0]);
	}

	/// <summary>初回起動時処理（メインスレッド処理前）</summary>
	protected override bool chkInit()
	{
		// 渡すデータが無い場合は前画面に戻る
		if(string.IsNullOrEmpty(mResource.Mode.get<string>("AbilityData", string.Empty)))
		{
			// Without an ability key an error task is queued and false is returned before
			// base.chkInit, so data stays unset; setEnd's empty-key guard covers this case.
			mResource.Thread.frameTask = Error("InvalidData");
			return false;
		}
		// "Removed" is the flag setRemoveEnd writes, so reopening after a removal queues an error,
		// but unlike the branch above it does not return and setup continues.
		if(mResource.Mode.isGetNow("Removed"))
		{
			mResource.Thread.frameTask = Error(Localization.Get("ThisDataHasDestroid"));
		}
		
		// 受け取ったデータを保持
		data = mResource.Mode.get<string>("AbilityData", string.Empty);
		
		return base.chkInit();
	}
	
	/// <summary>フレーム設定</summary>
	protected override void setFrame()
	{
		base.setFrame();
		
		InfomationModule infoM = controller.infomationModule;
		
		// ヘッダー表示
		infoM.sub(Setting.Ability.Data[data].text.name);
		
		// 操作方法設定
		if(!mResource.Instance.scene.isLandscape)
		{
			// Portrait uses RightMenu plus two on-screen buttons whose method strings match
			// setChara and setRemove below; landscape uses RightMenuLandscape and creates no
			// buttons, leaving charaButton and removeButton null.
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ItemAbilityDetail.LeftMenu, Setting.ItemAbilityDetail.RightMenu);
			
			// 使用者選択ボタン
			charaButton = GenericButton.Initialize(0, gameObject, "setChara", "SkillIcon", Localization.Get("Learn"), null, GenericButton.Mode.BigMenu, Setting.ColorSet.Green.c, false, transform, Setting.GenericButton.SubmitButtonPosition);
			
			// 破棄ボタン
			removeButton = GenericButton.Initialize(1, gameObject, "setRemove", "MinusIcon", Localization.Get("ItemRemove"), null, GenericButton.Mode.Menu, Setting.ColorSet.Red.c, false, transform, new Vector3(30, -442, 0));
		}
		else
		{
			controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ItemAbilityDetail.LeftMenu, Setting.ItemAbilityDetail.RightMenuLandscape);
		}
	}
	
	/// <summary>コンテンツ設定</summary>
	protected override void setContents()
	{
		base.setContents();
		
		// スキル系の場合はエフェクト読み込み
		if(Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Skill || Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Combo || Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Fever)
		{
			// Skill, Combo and Fever abilities reference a skill through skillID, whose effect
			// data completes the particle path; setEnd builds the identical mDefine to release it,
			// so the two expressions must stay in step.
			mResource.Component.loadParticle(new mDefine("Particle", Setting.Common.Effect.SkillParticlePath + Setting.Skill.Data[Setting.Ability.Data[data].ability.skillID].effect.data, Setting.Common.Effect.SkillParticleName));
		}
		
		// 3Dモデル
		chara3DImage = Charactor3DImage.Initialize(0, mResource.Component.getParticle(Setting.Common.Effect.SkillParticleName), data, Charactor3DImage.Mode.Skill, transform, new Vector3(400, 640 ,0));
		
		// キャラ詳細情報
		charaDetail = CharactorDetailModule.Initialize(gameObject, "setSelect", data, contents.transform, new Vector3(400, 640 ,0));
		
		// チュートリアル設定
		if(mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq == 0)
		{
			// 破棄ボタン押下不可
			if(!mResource.Instance.scene.isLandscape)
				removeButton.setDisable(true);
			else
				controlModule.setState(ModeData.ControlMode.Remove, false);
		}
	}
	
	/// <summary>フレーム表示時処理</summary>
	protected override void setShow()
	{
		base.setShow();
		
		if(chara3DImage != null)
			chara3DImage.setShow();
		
		// ヘッダー表示
		InfomationModule infoM = controller.infomationModule;
		infoM.msg(Setting.Ability.Data[data].text.text);
		
		// Outside a running tutorial, the detail hint window opens only once the select hint has
		// been seen and this one has not.
		if(!TutorialController.isTutorial())
		{
			if(mResource.User.isTutorial("ItemSkillSelectInSkill") && !mResource.User.isTutorial("ItemSkillDetailInSkill"))
			{
				mResource.Instance.turoailWindow.set("ItemSkillDetailInSkill");
			}
		}
	}
	
	/// <summary>画面遷移終了時処理</summary>
	public override void setExit()
	{
		base.setExit();
		
		if(chara3DImage != null)
			chara3DImage.setEnd();
	}
	
	/// <summary>モード終了時の初期化処理</summary>
	protected override void setEnd()
	{
		base.setEnd();
		
		// スキル系の場合はエフェクト解放
		if(!string.IsNullOrEmpty(data) && Setting.Ability.Data.ContainsKey(data))
		{
			if(Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Skill || Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Combo || Setting.Ability.Data[data].ability.type == FixedSetting.Ability.Type.Fever)
			{
				// The ContainsKey guard lets this run safely when chkInit bailed out with no key;
				// the mDefine must equal the one used to load the particle.
				mResource.Component.clearParticle(new mDefine("Particle", Setting.Common.Effect.SkillParticlePath + Setting.Skill.Data[Setting.Ability.Data[data].ability.skillID].effect.data, Setting.Common.Effect.SkillParticleName));
			}
		}
	}
	#endregion Event
	
	#region Selected
	/// <summary>スキル使用者選択モード</summary>
	public void setChara()
	{
		// Both values are passed on to the member-select module; AbilityDataURI is also what
		// setRemoveProcess uses to find the stored object.
		mResource.Mode.transfer("AbilityData");
		mResource.Mode.transfer("AbilityDataURI");
		controller.loadModule(ModeData.Mode.Item_Ability_MemberSelect);
	}

	/// <summary>スキル破棄：モード処理</summary>
	public void setRemove()
	{
		// A favourite (AbilityIsFav above 0) only gets an error window; otherwise the
		// confirmation's "submit" and "cancel" buttons are routed to setRemoveConfimation.
		if(mResource.Mode.get<int>("AbilityIsFav", 0) > 0)
		{
			WindowController.Init("RemoveError", new ErrorWindow(gameObject, "close", Localization.Get("ERROR"), string.Format(Localization.Get("SkillIsLocked"), Setting.Ability.Data[data].text.name), new mButton("close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
		}
		else
		{
			WindowController.Init("RemoveConfimation", new ErrorWindow(gameObject, "setRemoveConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("SkillItemRemoveConfimation"), Setting.Ability.Data[data].text.name), new mButton("submit", Localization.Get("ItemRemove"), "SubmitIcon"), new mButton("cancel", Localization.Get("CANCEL"), "MinusIcon")), WindowController.WindowOption.Show);
		}
	}
	
	/// <summary>操作モード選択処理</summary>
	public override void setControl(ModeData.ControlMode mode)
	{
		// 通信中は操作不能
		if(mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable))
			return;
		// The three checks below are separate ifs, so each mode reaches at most its own handler.
		if(mode == ModeData.ControlMode.Irregular)
			return;
		
		// 右側メニュー
		if(mode == ModeData.ControlMode.Submit)
		{
			setChara();
		}
		if(mode == ModeData.ControlMode.Remove)
		{
			setRemove();
		}
		if(mode == ModeData.ControlMode.Back)
		{
			controller.backModule();
		}
	}
	
	/// <summary>スキル破棄：確認画面「実行」処理</summary>
	public void setRemoveConfimation(string mode)
	{
		// Only "submit" removes; "cancel" or any other value does nothing.
		if(mode != "submit")
			return;
			
		// 保存命令
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network, nothing is deleted and no interrupt lock is taken.
			mResource.Thread.main = loadError("network related exception");
		}
		else
		{
			// The page is locked and input disabled before the load-thread task starts;
			// setRemoveEnd undoes both on success.
			isCantInterrupt = true;
			mResource.Instance.Disable(true);
			mResource.Thread.load = setRemoveProcess();
		}
	}
	
	/// <summary>スキル破棄：破棄処理</summary>
	public IEnumerator setRemoveProcess()
	{
		try
		{
			// ポインタ削除
			ScrollListModule.deletePosition(ScrollListModule.Type.SkillList);
			
			// 指定したデータ削除
			KiiWrapperObject target = KiiWrapperObject.CreateByUri(new Uri(mResource.Mode.get<string>("AbilityDataURI", string.Empty)), KiiWrapper.SaveLevel.UnSaveAndKeep);
			target.Delete(Setting.Bucket.User.AbilityList);
		}
		catch(Exception e)
		{
			Debug.Log(e.StackTrace);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		// 正常か確認
		if(!isExist()) yield break;
		
		// 引継ぎ
		if(!isError) mResource.Thread.main = setRemoveEnd();
		yield break;
	}
	
	/// <summary>スキル破棄：完了処理</summary>
	public IEnumerator setRemoveEnd()
	{
		// 結果保存
		mResource.Mode.set("Removed", 1);
		
		// 中断不可
		isCantInterrupt = false;
		
		// 効果音
		mResource.Audio.audioPlay(controller.sRemove());
		
		// OFF
		mResource.Instance.Enable(false);
		
		// 成功ウィンドウ
		WindowController.Init
		(
			"InfomationWindow"
			,new InfomationWindow
			(
				gameObject
				,"setRemoveEndConfimation"
				,Localization.Get("Infomation")
				,string.Format(Localization.Get("SkillItemRemoved"), Setting.Ability.Data[data].text.name)
				,new mButton("close", Localization.Get("CLOSE"), "CloseIcon")
			)
			,WindowController.WindowOption.SoundMute
			,WindowController.WindowOption.Show
		);
		yield break;
	}
	
	/// <summary>確認実行時</summary>
	public void setRemoveEndConfimation(string mode)
	{
		// Goes back whatever mode the info window passes.
		controller.backModule(1);
	}

	/// <summary>初期化処理</summary>
	protected override IEnumerator setInit(bool overwrite)
	{
		// setInitEndProcess runs synchronously here; an exception becomes an error task, otherwise
		// setInitEnd is queued on the main thread.
		try
		{
			// 通信処理は連続実行
			setInitEndProcess();
		}
		catch(Exception e)
		{
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		// 引き継ぎ
		if(!isError) mResource.Thread.main = setInitEnd(overwrite);
	}
	#endregion Selected
}
