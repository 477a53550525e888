/*
 * Shows one team member, picked by number, as a panel that slides onto the screen with a speech
 * bubble and slides back off. setFrame builds the panel at its off-screen start position for the
 * current orientation. It adds the leader icon, a name plate, a hidden bubble and a hidden seal
 * icon, and prewarms the seal and move effects. Each *Active method needs Started, shows a talk
 * line for its event and hands a coroutine to mResource.Thread.gameTask: Play for the outcome
 * events, or a score entry's teamAppear for the numbered ones. startSeal runs the seal animation
 * and may lift the player's seal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyTeamModule: mObject
{
	public int number;
	public GameController controller;
	public Transform parent;
	public UIPanel panel;
	public CharactorIcon icon;
	/// <summary>
	/// True from each *Active call until Play's slide-in finishes.
	/// </summary>
	public bool isMove = true;
	public UIPanel fukidashi;
	public UILabel fukidashiText;
	/// <summary>
	/// Mirrors the tint chosen by setSeal: true while the icon shows SealColor.
	/// </summary>
	public bool sealFlag;
	public UISprite sealObj;
	public EffectController<Scale> sealEffect;
	/// <summary>
	/// Set by each *Active call and cleared by Disable or by Play itself before the slide-out; Play
	/// stops early when it finds it false.
	/// </summary>
	public bool isPlaying;
	public EffectController<MoveDirection> effect;

	public string ModuleName = "MyTeamModule";

	/*************************************************
	 * 初期設定 
	 **************************************************/
	
	/* 生成・初期化 */
	public static MyTeamModule Initialize(int number, Transform transform, GameController controller)
	{
		GameObject obj = new GameObject();
		MyTeamModule module = obj.AddComponent<MyTeamModule>();
		module.controller = controller;
		module.parent = transform;
		module.number = number;
		// number must be set before setFrame, which uses it to index the position, bubble and
		// member arrays.
		module.setFrame();
		
		return module;
	}
	
	/* 設定 */
	public virtual void setFrame()
	{		
		// Landscape uses the landscape start positions with sortingOrder 0 and depth 5; portrait
		// uses PositionBefore with sortingOrder -500 and keeps the panel's depth as created.
		if(mResource.Instance.scene.isLandscape)
		{
			panel = mLayout.setPanel(gameObject, Setting.Game.MyTeam.Design.clone.set(parent).set(Setting.Game.MyTeam.PositionBeforeLandscape[number]));
			panel.sortingOrder = 0;
			panel.depth = 5;
		}
		else
		{
			panel = mLayout.setPanel(gameObject, Setting.Game.MyTeam.Design.clone.set(parent).set(Setting.Game.MyTeam.PositionBefore[number]));
			panel.sortingOrder = -500;
		}

		icon = CharactorIcon.Initialize(CharactorIcon.Type.Game, mResource.Game.mes[number].leader, Setting.Game.MyTeam.IconPosition, transform);
		icon.transform.localScale = Setting.Game.MyTeam.IconScale;

		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.Game.MyTeam.NameBackground.clone.set(transform)));
		mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, mLayout.setLabel(Setting.Game.MyTeam.Name.clone.set(mResource.Game.mes[number].name).set(transform)));

		// The bubble is its own panel, positioned and flipped per member; its label starts empty
		// and the whole bubble stays hidden until Play shows it.
		fukidashi = mLayout.setPanel(Setting.Game.MyTeam.Fukidashi.Design.clone.set(Setting.Game.MyTeam.Fukidashi.Position[number]).set(transform));
		UISprite sprite = mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, mLayout.setSprite(Setting.Game.MyTeam.Fukidashi.Background.clone.set(fukidashi.transform)));
		sprite.flip = Setting.Game.MyTeam.Fukidashi.Flip[number];
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, mLayout.setLabel(Setting.Game.MyTeam.Fukidashi.Name.clone.set(string.Empty).set(fukidashi.transform)));
		fukidashi.cachedGameObject.SetActive(false);

		// The seal icon is created inactive, and its scale effect grows it from zero to full size;
		// startSealProcess activates and plays it.
		sealObj = mLayout.setSprite(Setting.Game.MyTeam.Seal.Icon.clone.set(transform).set(false));
		sealEffect = EffectController<Scale>.Prewarm(sealObj.gameObject, "SealEffectEnemy", new Scale(Vector3.zero, Vector3.one, mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[0]);
		
		// The move effect carries the same before and after positions that Play passes again on
		// each run, and it is prewarmed with the Manual option.
		if(mResource.Instance.scene.isLandscape)
		{
			effect = EffectController<MoveDirection>.Prewarm(gameObject, "TeamMoveIn", new MoveDirection(Setting.Game.MyTeam.PositionBeforeLandscape[number], Setting.Game.MyTeam.PositionLandscape[number], mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[1]{EffectController.EffectOption.Manual});
		}
		else
		{
			effect = EffectController<MoveDirection>.Prewarm(gameObject, "TeamMoveIn", new MoveDirection(Setting.Game.MyTeam.PositionBefore[number], Setting.Game.MyTeam.Position[number], mTransform.EASETYPE.BACK_OUT), new EffectController.EffectOption[1]{EffectController.EffectOption.Manual});
		}
	}
	
	/* 生成 */
	public virtual void setContents()
	{
		
	}
	
	/* 表示 */
	public virtual void setShow()
	{
		Started = true;
		// StartActive checks Started, so it must follow the flag being set here.
		StartActive();
	}
	
	
	public void setEffect(string text)
	{

	}
	
	/*************************************************
	 * バトルフェイズ分岐（progressと関連） 
	 **************************************************/
	public void StartActive()
	{
		if(!Started){
			return;
		}
		// Every *Active method below follows this order. It hides a bubble left visible from an
		// earlier run and loads the talk line for its key from the leader's talk data. It lets
		// setLabelWidth size the label against the Name settings, calls OnPlayPause on the move
		// effect, then queues the coroutine.
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("TFight", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		// Play is created with -1 for both arguments; the win, draw and lose variants do the same
		// with their own talk keys.
		mResource.Thread.gameTask = Play(-1, -1);
	}
	
	public void WinActive()
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("TWin", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = Play(-1, -1);
	}

	public void DrawActive()
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("TDraw", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = Play(-1, -1);
	}

	public void LoseActive()
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("TLose", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = Play(-1, -1);
	}

	public void MissActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("Miss", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		// n is passed through score.full2num to choose this member's mdata entry, and that entry's
		// teamAppear, not Play, is handed to gameTask; the other numbered *Active methods do the
		// same with their own keys.
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void CureActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("Cure", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void ThanksActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("Thanks", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void SupportActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("Support", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void ComboActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("ComboSkill", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void FeverActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		fukidashiText.text = mParams.GetTalk("FeverSkill", mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}
	public void SkillActive(int n)
	{
		if(!Started){
			return;
		}
		isPlaying = isMove = true;
		if(fukidashi.cachedGameObject.activeSelf){
			fukidashi.cachedGameObject.SetActive(false);
		}

		// The key is Ready plus one more than the random draw, so a draw of 1 gives Ready2 and a
		// draw of 2 gives Ready3.
		fukidashiText.text = mParams.GetTalk("Ready" + (1 + mResource.Random.rand.Next(1,3)), mResource.Game.mes[number].leader.talk);
		fukidashiText = mLayout.setLabelWidth(1f, Setting.Game.MyTeam.Name, fukidashiText);
		effect.OnPlayPause();
		mResource.Thread.gameTask = mResource.Game.mes[number].score.mdata[mResource.Game.mes[number].score.full2num[n]].func.me.teamAppear;
	}

	public void Disable()
	{
		// Play checks isPlaying during its on-screen wait and stops there, leaving the member and
		// its bubble in place.
		isPlaying = false;
	}
	
	public IEnumerator Play(int n, int k)
	{
		if(mResource.Instance.scene.isLandscape)
		{
			// The positions are restated on each run through effect.clone, so the slide always
			// starts at the off-screen position for the current orientation.
			effect.Play(Setting.Game.MyTeam.AnimationTime, effect.clone.set(Setting.Game.MyTeam.PositionBeforeLandscape[number], Setting.Game.MyTeam.PositionLandscape[number], mTransform.EASETYPE.BACK_OUT));
		}
		else
		{
			effect.Play(Setting.Game.MyTeam.AnimationTime, effect.clone.set(Setting.Game.MyTeam.PositionBefore[number], Setting.Game.MyTeam.Position[number], mTransform.EASETYPE.BACK_OUT));
		}

		while(effect.next){
			yield return null;
		}
		isMove = false;

		if(mResource.Instance.scene.isLandscape)
		{
			// Snapping to the final position after the slide makes the resting place exact,
			// wherever the effect last left the transform.
			cachedTransform.localPosition = Setting.Game.MyTeam.PositionLandscape[number];
		}
		else
		{
			cachedTransform.localPosition = Setting.Game.MyTeam.Position[number];
		}
		fukidashi.cachedGameObject.SetActive(true);
		
		// The member stays on screen with the bubble shown until AnimationWait, converted by
		// mUtil.ms2s, has passed on mResource.Time; a false isPlaying during the wait ends the
		// coroutine at once.
		float time = mResource.Time.time + mUtil.ms2s(Setting.Game.MyTeam.AnimationWait);
		while(time > mResource.Time.time){
			if(!isPlaying){
				yield break;
			}
			yield return null;
		}
		if(!isPlaying){
			yield break;
		}
		// Clearing isPlaying before the slide-out lets the final check tell whether a new *Active
		// call started during it.
		isPlaying = false;

		
		if(mResource.Instance.scene.isLandscape)
		{			
			effect.Play(Setting.Game.MyTeam.AnimationTime, effect.clone.set(Setting.Game.MyTeam.PositionLandscape[number], Setting.Game.MyTeam.PositionBeforeLandscape[number], mTransform.EASETYPE.QUAD_IN));
		}
		else
		{
			effect.Play(Setting.Game.MyTeam.AnimationTime, effect.clone.set(Setting.Game.MyTeam.Position[number], Setting.Game.MyTeam.PositionBefore[number], mTransform.EASETYPE.QUAD_IN));
		}
		
		while(effect.next){
			yield return null;
		}
		
		// The bubble is hidden only when no *Active call has set isPlaying again while the
		// slide-out ran, so a newer run's bubble is left alone.
		if(!isPlaying){
			fukidashi.cachedGameObject.SetActive(false);
		}
	}

	/*************************************************
	 * バステ＆封印 
	 **************************************************/
	
	/* カラー画像 */
	public void setSeal()
	{
		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust){
			return;
		}
		if(icon == null || icon.texture == null){
			return;
		}

		// Same rule as the image module's setSeal, reading the player's status effect at index 25,
		// and sealFlag records which tint was applied.
		if(mResource.Game.me.statusEffect[25] != null && mResource.Game.me.statusEffect[25].isActive){
			sealFlag = true;
			icon.texture.color = Setting.GameCommon.SealColor;
		}
		else{
			icon.texture.color = Color.white;
			sealFlag = false;
		}
	}
	
	/**********************************************
	 * 封印演出	
	 ***********************************************/
	public void startSeal(int n, int k, bool isSpecial)
	{
		// Outside the practice-style modes, and only once the seal icon exists, entry n of member
		// k is marked sealed; here n indexes mdata directly. startSealProcess is then queued with
		// isSpecial passed through.
		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust){
			return;
		}
		if(sealObj == null){
			return;
		}
		
		mResource.Game.mes[k].score.mdata[n].data.me.seal = true;
		if(isSpecial){
			mResource.Thread.gameTask = startSealProcess(n, k, isSpecial);
		}
		else{
			mResource.Thread.gameTask = startSealProcess(n, k, isSpecial);
		}
	}

	public IEnumerator startSealProcess(int n, int k, bool isSpecial = false)
	{
		// The first step only yields, so all work starts on the following frame.
		yield return null;
		
		// For a non-special seal, each equipment entry in member k's list for the sealed entry's
		// attribution has exchange called on its charge. Entries whose charge fails isGet or
		// forSeal are skipped.
		if(!isSpecial){
			for(int i = 0; i < mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution].Count; i++){
				if(!mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution][i].charge.isGet()){
					continue;
				}
				if(!mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution][i].charge.get().forSeal()){
					continue;
				}
				
				mResource.Game.mes[k].equipmentAttList[(int)mResource.Game.mes[k].score.mdata[n].attribution][i].charge.exchange();
			}
		}
		
		// If the seal animation is still running, the coroutine waits until it has finished.
		while(sealEffect.isPlaying())
		{
			yield return null;
		}

		// The seal sound starts only if not already playing; then the icon is shown and its scale
		// effect played with the Disable option.
		if(!controller.audio.Seal.isPlaying)
		{
			controller.audio.Seal.Play();
		}

		sealObj.cachedGameObject.SetActive(true);
		sealEffect.Play(Setting.Game.MyTeam.Seal.AnimationTime, sealEffect.clone, EffectController.EffectOption.Disable);

		// When network.isCalc is true for member k and entry n, the release decision comes from
		// the fullScore entry at itemFullNum for member k's networkNum; otherwise
		// GameStatusEffectModule.checkSeal decides. A release clears the player's status effect at
		// index 25, records SealFree on the entry and queues the entry's statusFree task.
		if(mResource.Game.network.isCalc(mResource.Game.mes[k].ID, n, false))
		{
			if(mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].freeEffect == mParams.StatusEffect.SealFree)
			{
				mResource.Game.me.statusEffect[25].unset();
				mResource.Game.mes[k].score.mdata[n].data.me.freeStatus = mParams.StatusEffect.SealFree;					
				mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.statusFree;
			}
		}
		else 
		{

			if(GameStatusEffectModule.checkSeal())
			{
				mResource.Game.me.statusEffect[25].unset();
				mResource.Game.mes[k].score.mdata[n].data.me.freeStatus = mParams.StatusEffect.SealFree;					
				mResource.Thread.gameTask = mResource.Game.mes[k].score.mdata[n].func.me.statusFree;
			}
		}
	}

	public void stop()
	{
		// Clears Started, so every *Active method returns early until setShow runs again.
		Started = false;
	}
	
	public IEnumerator TextTest()
	{
		// Shows the bubble for a single frame, then hides it.
		fukidashi.cachedGameObject.SetActive(true);
		yield return null;
		fukidashi.cachedGameObject.SetActive(false);
	}
}
