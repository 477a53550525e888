/*
 * Runs the random music draw for a three-against-three session, where each of six players brings
 * one song and a cursor cycling over the six slots decides whose song is played. setInit fills the
 * player slots and mData, which maps each player's ID to a music ID. On the master client it also
 * picks the winning player, and setContents publishes that pick so other clients can read it.
 * setShow starts setPlay, which speeds the cursor up, stops it on the winner after five seconds,
 * records the song on the network and opens a confirmation window. The window's OK calls
 * setConfimation, which carries session values forward to the unit select page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayColSessionMusicConfimationMD : PageModule{
	/// <summary>
	/// Keyed by player ID, one entry per filled slot, holding that player's music ID;
	/// Dictionary.Add throws if two slots share an ID.
	/// </summary>
	protected Dictionary<string, string> mData;
	/// <summary>
	/// Index i of each array is the same slot as index i of me and enemy; button names are "0" to
	/// "2" for allies and "3" to "5" for enemies.
	/// </summary>
	public GenericButton[] meButton,enemyButton;
	public EffectController<MoveDirection>[] myEffect,enemyEffect;
	protected GenericButton	DetailButton;

	/// <summary>
	/// me[0] is always the local user; me[1], me[2] come from the Me01/Me02 mode keys and
	/// enemy[0..2] from Enemy01..Enemy03.
	/// </summary>
	public CharaData[] me,enemy;
	public string[] myID,enemyID;
	public string[] myURI,enemyURI;

	public bool isStarted;
	public UISprite	selectBox;
	/// <summary>
	/// selectedUser is the player ID whose song wins, set by the master in setInit or read from the
	/// network in setPlay; selectedData is that player's music ID once the cursor stops.
	/// </summary>
	public string selectedData,selectedUser;
	public UIPanel blackOut;

	public UILabel subject;
	public UILabel label;
	public EffectController<SpecialEffect>	effect;

	public SampleSoundPlayer samplePlayer;
		
	public UITexture UVAnime;

	/// <summary>
	/// Declared in the order setPlay moves the cursor, wrapping from My1 back to My0.
	/// </summary>
	public enum Sequence {
		My0,
		My2,
		Enemy2,
		Enemy0,
		Enemy1,
		My1
	}

	protected override void initData(){
		base.initData(
			"PlayColSessionMusicConfimation", 
			"ICol", 
			Localization.Get("PlayMusicConfimationPage"), 
			Localization.Get("ColMode"),
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			true,
			true
			);
	}

	/// <summary>
	/// Builds the dimmed overlay and title label, and turns off the footer and the page's back and
	/// scout, so the player stays on this page during the draw.
	/// </summary>
	protected override void setFrame(){
		base.setFrame ();

		controller.infomationModule.sub (pageName);

		// In landscape the overlay is shifted by the negative common landscape offset; it starts
		// hidden and is shown by setPlay while the title effect runs.
		blackOut = mLayout.setPanel(Setting.Common.BlackOut.DesignBig.clone.set(transform).add((mResource.Instance.scene.isLandscape) ? - Setting.Common.LandscapeOffset : Vector3.zero).set(0).set(false));
		mLayout.setSprite(Setting.Common.BlackOut.BackgroundBig.clone.set(blackOut.transform).set(UIBasicSprite.Type.Tiled).set(mLayout.color(Setting.ColorSet.Mono.black, 0.75f)));
		
		if(mResource.Instance.scene.isLandscape) {
			subject = mLayout.setLabel(Setting.PlayMusicSelect.SubjectLandscape.clone.set("MUSICSELECT").set(blackOut.transform));
			subject.spacingX = - 15;
			subject.transform.localScale = new Vector3(0.85f, 1, 1);
			label = mLayout.setLabel(Setting.PlayMusicSelect.LabelLandscape.clone.set(Localization.Get("ColRandomMusicSelect")).set(blackOut.transform));
			UVAnime = mLayout.setTexture(Setting.PlayMusicSelect.UVAnimeLandscape.clone.set(blackOut.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
		} else {
			subject = mLayout.setLabel(Setting.PlayMusicSelect.Subject.clone.set("MUSICSELECT").set(blackOut.transform));
			subject.spacingX = - 15;
			subject.transform.localScale = new Vector3(0.85f, 1, 1);
			label = mLayout.setLabel(Setting.PlayMusicSelect.Label.clone.set(Localization.Get("ColRandomMusicSelect")).set(blackOut.transform));
			UVAnime = mLayout.setTexture(Setting.PlayMusicSelect.UVAnime.clone.set(blackOut.transform).set(mLayout.AlternativeImage(mLayout.AlternativeImageType.Speed)));
		}
		// Prewarmed here and played on the subject label in setPlay; its finish is what hides the
		// overlay.
		effect = EffectController<SpecialEffect>.Prewarm(gameObject, "TextSpace", new SpecialEffect(null, - 15, Setting.Game.SkillEffect.SpecialSkill.AnimationMove, 0, 255, 500, 1000, 500, mTransform.EASETYPE.QUART_IN));

		controller.footerModule.setAllDisable();

		controller.nowPage.disableBack = true;
		controller.nowPage.disableScout = true;
	}

	protected override void setContents(){
		base.setContents ();
		
		// Sized for three slots per side; the loops below read me[i].ID and enemy[i].ID, so every
		// slot needs a character filled by setInit.
		meButton = new GenericButton[3];
		enemyButton = new GenericButton[3];
		myEffect = new EffectController<MoveDirection>[3];
		enemyEffect = new EffectController<MoveDirection>[3];
		
		for(int i = 0; i < me.Length; i ++){
			meButton[i] = GenericButton.Initialize (0, this.gameObject, "setSelect", null, i.ToString(), me[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Blue.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionMe[i]);
			
			UITexture tex = mLayout.setTexture(Setting.GenericButton.MatchingMulti.MusicThumb.clone.set(meButton[i].panel.transform).set(Setting.GenericButton.MatchingMulti.AnimationPos).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
			// The slot's music ID from mData indexes Setting.Music.Data, which gives the ID and
			// thumbnail file for the image loader.
			tex.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mData[me[i].ID]].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mData[me[i].ID]].music.thumb, Setting.Music.Data[mData[me[i].ID]].music.thumb, Setting.GenericButton.MatchingMulti.MusicThumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
			((GameObject)tex.gameObject).AddComponent<SetLoadedImage> ().init (Setting.Music.Data[mData[me[i].ID]].ID, tex);
			// Slides the thumbnail from AnimationPos to its final position; it is played only in
			// setThumbAnimation, after the image has loaded.
			myEffect[i] = EffectController<MoveDirection>.Prewarm(tex.gameObject, "MyEffect", new MoveDirection(Setting.GenericButton.MatchingMulti.AnimationPos, Setting.GenericButton.MatchingMulti.MusicThumb.position, mTransform.EASETYPE.BACK_OUT));
			
			meButton[i].setDisable(true);
		}
		
		for(int i = 0; i < enemy.Length; i ++){
			enemyButton[i] = GenericButton.Initialize (0, this.gameObject, "setSelect", null, (i+3).ToString(), enemy[i], GenericButton.Mode.MatchingMulti, Setting.ColorSet.Red.c, false, contents.transform, Setting.PlayUserSelect.ColSessionPositionEnemy[i]);
			
			UITexture tex = mLayout.setTexture(Setting.GenericButton.MatchingMulti.MusicThumb.clone.set(enemyButton[i].panel.transform).set(Setting.GenericButton.MatchingMulti.AnimationPos).set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)));
			tex.gameObject.AddComponent<LoadImage>().init(Setting.Music.Data[mData[enemy[i].ID]].ID, LoadImage.getURL(LoadImage.Type.MusicThumb), Setting.Music.Data[mData[enemy[i].ID]].music.thumb, Setting.Music.Data[mData[enemy[i].ID]].music.thumb, Setting.GenericButton.MatchingMulti.MusicThumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
			((GameObject)tex.gameObject).AddComponent<SetLoadedImage> ().init (Setting.Music.Data[mData[enemy[i].ID]].ID, tex);
			enemyEffect[i] = EffectController<MoveDirection>.Prewarm(tex.gameObject, "EnemyEffect", new MoveDirection(Setting.GenericButton.MatchingMulti.AnimationPos, Setting.GenericButton.MatchingMulti.MusicThumb.position, mTransform.EASETYPE.BACK_OUT));
			
			enemyButton[i].setDisable(true);
		}
		
		// Only the local user's slot gets its song name here, marked as "you"; the other slots get
		// theirs from Update.
		meButton[0].setNetworkStatus (Setting.Music.Data[mResource.Mode.get<string>("MusicID")].text.name, Setting.GenericButton.MatchingMulti.StatusYou);
		
		// Hidden until setPlay starts; it begins on me[0] to match the cursor's first state,
		// Sequence.My0.
		selectBox = mLayout.setSprite(Setting.PlayMusicSelect.Select.clone.set(contents.transform).set(false));
		selectBox.transform.localPosition = meButton[0].transform.localPosition;
		selectBox.centerType = UIBasicSprite.AdvancedType.Invisible;
		selectBox.type = UIBasicSprite.Type.Sliced;
		
		// The master shares the winner picked in setInit; other clients read it in setPlay through
		// getMusicUser.
		if(mResource.NetworkController.isMaster){
			mResource.NetworkController.data.setMusicUser(selectedUser);
		}
	}

	protected override IEnumerator setInit(bool overwrite){
		
		// Seeding with the current Unix time gives the master's shuffle a different order on each
		// run.
		mResource.Random.seed ((int)mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
		
		int i;
		mData = new Dictionary<string, string> ();
		// The local user's song comes from the MusicID mode value chosen earlier.
		mData.Add (mResource.User.ID, mResource.Mode.get<string>("MusicID"));
		
		me = new CharaData[3];
		enemy = new CharaData[3];
		myID = new string[3];
		enemyID = new string[3];
		myURI = new string[3];
		enemyURI = new string[3];
		
		me[0] = mResource.User.chara;

		// For each of the five other slots, an empty ID leaves the slot empty. A dummy flag above
		// zero builds a local dummy at the user's character level, with its song from getMyMusic.
		// Otherwise the URI is stored so the loops below can fetch the player.
		if(!string.IsNullOrEmpty (mResource.Mode.get<string>("MultiUserIDEnemy01"))){
			enemyID[0] = mResource.Mode.get<string>("MultiUserIDEnemy01");
			if(mResource.Mode.get<int>("MultiUserDummyEnemy01") > 0){
				enemy[0] = CharaData.GetCharaData(Setting.DummyUser.Data[enemyID[0]].get(mResource.User.chara.charaLevel));
				enemy[0].isDummy = enemy[0].isLocal = true;
				mData.Add(enemy[0].ID, enemy[0].getMyMusic());
			}else{
				enemyURI[0] = mResource.Mode.get<string>("MultiUserURIEnemy01");
			}
		}
		if(!string.IsNullOrEmpty (mResource.Mode.get<string>("MultiUserIDMe01"))){
			myID[1] = mResource.Mode.get<string>("MultiUserIDMe01");
			if(mResource.Mode.get<int>("MultiUserDummyMe01") > 0){
				me[1] = CharaData.GetCharaData(Setting.DummyUser.Data[myID[1]].get(mResource.User.chara.charaLevel));
				me[1].isDummy = me[1].isLocal = true;
				mData.Add(me[1].ID, me[1].getMyMusic());
			}else{
				myURI[1] = mResource.Mode.get<string>("MultiUserURIMe01");
			}
		}
		if(!string.IsNullOrEmpty (mResource.Mode.get<string>("MultiUserIDMe02"))){
			myID[2] = mResource.Mode.get<string>("MultiUserIDMe02");
			if(mResource.Mode.get<int>("MultiUserDummyMe02") > 0){
				me[2] = CharaData.GetCharaData(Setting.DummyUser.Data[myID[2]].get(mResource.User.chara.charaLevel));
				me[2].isDummy = me[2].isLocal = true;
				mData.Add(me[2].ID, me[2].getMyMusic());
			}else{
				myURI[2] = mResource.Mode.get<string>("MultiUserURIMe02");
			}
		}
		if(!string.IsNullOrEmpty (mResource.Mode.get<string>("MultiUserIDEnemy02"))){
			enemyID[1] = mResource.Mode.get<string>("MultiUserIDEnemy02");
			if(mResource.Mode.get<int>("MultiUserDummyEnemy02") > 0){
				enemy[1] = CharaData.GetCharaData(Setting.DummyUser.Data[enemyID[1]].get(mResource.User.chara.charaLevel));
				enemy[1].isDummy = enemy[1].isLocal = true;
				mData.Add(enemy[1].ID, enemy[1].getMyMusic());
			}else{
				enemyURI[1] = mResource.Mode.get<string>("MultiUserURIEnemy02");
			}
		}
		if(!string.IsNullOrEmpty (mResource.Mode.get<string>("MultiUserIDEnemy03"))){
			enemyID[2] = mResource.Mode.get<string>("MultiUserIDEnemy03");
			if(mResource.Mode.get<int>("MultiUserDummyEnemy03") > 0){
				enemy[2] = CharaData.GetCharaData(Setting.DummyUser.Data[enemyID[2]].get(mResource.User.chara.charaLevel));
				enemy[2].isDummy = enemy[2].isLocal = true;
				mData.Add(enemy[2].ID, enemy[2].getMyMusic());
			}else{
				enemyURI[2] = mResource.Mode.get<string>("MultiUserURIEnemy03");
			}
		}
		
		// Starts at 1 because myURI[0] is never set. Each fetched object is matched by its "ID"
		// field against all five slot IDs, so the slot it fills does not depend on which URI array
		// held it.
		KiiWrapperObject o;
		CharaData chara;
		for(i = 1; i < myURI.Length; i ++){
			if(string.IsNullOrEmpty (myURI[i])) continue;
			
			o = KiiWrapperObject.CreateByUri(new System.Uri(myURI[i]), KiiWrapper.SaveLevel.UnSaveAndKeep);
			chara = new CharaData(o, o.Has("UseChara") ? o.GetInt("UseChara") : 0);
			chara.isLocal = mResource.NetworkController.data.isLocal(chara.ID);
			if(myID[1] == o.GetString("ID")){
				me[1] = chara;
			}
			if(myID[2] == o.GetString("ID")){
				me[2] = chara;
			}
			if(enemyID[0] == o.GetString("ID")){
				enemy[0] = chara;
			}
			if(enemyID[1] == o.GetString("ID")){
				enemy[1] = chara;
			}
			if(enemyID[2] == o.GetString("ID")){
				enemy[2] = chara;
			}
			
			// A song already known to the network data wins; otherwise the player's last played
			// song is used.
			if(string.IsNullOrEmpty(mResource.NetworkController.data.getMusic (chara.ID))){
				mData.Add(chara.ID, chara.LastPlayMusic);
			}else{
				mData.Add (chara.ID, mResource.NetworkController.data.getMusic (chara.ID));
			}
		}
		// Same fetch, slot matching and song choice as the loop above, for the enemy URIs.
		for(i = 0; i < enemyURI.Length; i ++){
			if(string.IsNullOrEmpty (enemyURI[i])) continue;
			
			o = KiiWrapperObject.CreateByUri(new System.Uri(enemyURI[i]), KiiWrapper.SaveLevel.UnSaveAndKeep);
			chara = new CharaData(o, o.Has("UseChara") ? o.GetInt("UseChara") : 0);
			chara.isLocal = mResource.NetworkController.data.isLocal(chara.ID);
			if(myID[1] == o.GetString("ID")){
				me[1] = chara;
			}
			if(myID[2] == o.GetString("ID")){
				me[2] = chara;
			}
			if(enemyID[0] == o.GetString("ID")){
				enemy[0] = chara;
			}
			if(enemyID[1] == o.GetString("ID")){
				enemy[1] = chara;
			}
			if(enemyID[2] == o.GetString("ID")){
				enemy[2] = chara;
			}
			
			if(string.IsNullOrEmpty(mResource.NetworkController.data.getMusic (chara.ID))){
				mData.Add(chara.ID, chara.LastPlayMusic);
			}else{
				mData.Add (chara.ID, mResource.NetworkController.data.getMusic (chara.ID));
			}
		}
		
		// Only the master picks. Candidates are mData keys whose slot is not local, which excludes
		// the dummies because setInit marks them local. After the shuffle, keys[0] needs at least
		// one candidate. Example: with the user, one dummy and four remote players, the choice is
		// among the five non-local IDs.
		if(mResource.NetworkController.isMaster){
			List<string> keys = new List<string>();
			foreach(KeyValuePair<string, string> tmp in mData){
				bool reject = false;
				
				for(i = 0; i < me.Length; i ++){
					if(me[i].ID == tmp.Key && me[i].isLocal){
						reject = true;
					}
				}
				for(i = 0; i < enemy.Length; i ++){
					if(enemy[i].ID == tmp.Key && enemy[i].isLocal){
						reject = true;
					}
				}
				
				if(!reject){
					keys.Add(tmp.Key);
				}
			}
			
			mUtil.sShuffle(keys);
			
			selectedUser = keys[0];
		}
		
		
		// Waits out any error state before handing setInitEnd to the main thread slot.
		setInitEndProcess ();
		while (isError) {
			yield return null;	
		}
		
		mResource.Thread.main = setInitEnd (overwrite);
	}

	/// <summary>
	/// Called by name from the confirmation window's OK button. Every session value is carried
	/// forward unchanged except MusicID, which becomes the drawn song.
	/// </summary>
	public void setConfimation(string mode){
		mResource.Mode.transfer("MediaID");
		
		mResource.Mode.transfer("MultiUserPhoneEnemy01");
		mResource.Mode.transfer("MultiUserPhoneEnemy02");
		mResource.Mode.transfer("MultiUserPhoneEnemy03");
		mResource.Mode.transfer("MultiUserPhoneMe01");
		mResource.Mode.transfer("MultiUserPhoneMe02");
		
		mResource.Mode.set("MusicID", selectedData);
		
		mResource.Mode.transfer("MultiUserIDEnemy01");
		mResource.Mode.transfer("MultiUserIDEnemy02");
		mResource.Mode.transfer("MultiUserIDEnemy03");
		mResource.Mode.transfer("MultiUserIDMe01");
		mResource.Mode.transfer("MultiUserIDMe02");
		
		mResource.Mode.transfer("MultiUserURIEnemy01");
		mResource.Mode.transfer("MultiUserURIEnemy02");
		mResource.Mode.transfer("MultiUserURIEnemy03");
		mResource.Mode.transfer("MultiUserURIMe01");
		mResource.Mode.transfer("MultiUserURIMe02");
		
		mResource.Mode.transfer("MultiUserDummyEnemy01");
		mResource.Mode.transfer("MultiUserDummyEnemy02");
		mResource.Mode.transfer("MultiUserDummyEnemy03");
		mResource.Mode.transfer("MultiUserDummyMe01");
		mResource.Mode.transfer("MultiUserDummyMe02");
		
		mResource.Mode.transfer("MultiUserLocalEnemy01");
		mResource.Mode.transfer("MultiUserLocalEnemy02");
		mResource.Mode.transfer("MultiUserLocalEnemy03");
		mResource.Mode.transfer("MultiUserLocalMe01");
		mResource.Mode.transfer("MultiUserLocalMe02");
		
		mResource.Mode.transfer("MultiUserPartyPointEnemy");
		mResource.Mode.transfer("MultiUserPartyPointMe");
		
		mResource.Mode.transfer("MultiUserExpEnemy");
		mResource.Mode.transfer("MultiUserExpMe");
		
		mResource.Mode.transfer("ColInvited");
		
		// Moves on to unit selection once the song is fixed.
		controller.loadModule (ModeData.Mode.Play_Col_Session_UnitSelect);
	}

	/// <summary>
	/// isStarted lets Update begin its per-frame work; setPlay runs as a coroutine so the draw
	/// animates over frames.
	/// </summary>
	protected override void setShow(){
		base.setShow();
		
		isStarted = true;
		
		controller.infomationModule.set("MusicConfimationCol");
		mResource.Instance.Disable (false);
		
		StartCoroutine(setPlay());
	}
	
	/// <summary>
	/// Polls each frame until the image for this player's music ID is in the asset cache, so the
	/// slide-in never shows a blank thumbnail.
	/// </summary>
	public IEnumerator setThumbAnimation(CharaData me, EffectController<MoveDirection> effect){
		while(!mResource.Asset.images.ContainsKey(mData[me.ID])){
			yield return null;
		}
		effect.Play((long)Setting.GenericButton.MatchingMulti.AnimationTime, effect.clone);
	}
	
	public IEnumerator setPlay(){
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		for(int i = 0; i < me.Length; i ++){
			StartCoroutine(setThumbAnimation(me[i], myEffect[i]));
		}
		for(int i = 0; i < enemy.Length; i ++){
			StartCoroutine(setThumbAnimation(enemy[i], enemyEffect[i]));
		}
		
		// The sample player gets every song in mData; when the draw ends, it is asked to play only
		// the winner.
		if(mResource.Mode.setting.SampleSound){
			List<string> list = new List<string>();
			foreach(KeyValuePair<string, string> tmp in mData){
				list.Add(tmp.Value);
			}
			samplePlayer = SampleSoundPlayer.Initialize(list);
		}
		
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		// range is the cursor's step interval. Each pass halves it and mUtil.range keeps it
		// between 0.05 and 1.0: the steps last 0.5, 0.25, 0.125 and 0.0625 seconds, then 0.05 from
		// there on. end marks five seconds from now, before which the cursor never stops.
		float range = 1.0f;
		float time = mResource.Time.time + range;
		float end = mResource.Time.time + 5.0f;
		
		Sequence seq = Sequence.My0;
		
		selectBox.gameObject.SetActive(true);
		
		blackOut.alpha = 1.0f;
		blackOut.gameObject.SetActive(true);
		
		// Plays the title effect together with the rare sound.
		effect.Play (cachedGameObject, cachedTransform, (long)Setting.PlayMusicSelect.AnimationTime, effect.clone.set(subject));
		mResource.Audio.audioPlay (controller.sRare());
		
		while(true){
			if(!effect.isPlaying() && blackOut.gameObject.activeSelf){
				blackOut.gameObject.SetActive(false);
			}
			
			// Non-master clients get the winner only through the network. Until it arrives,
			// selectedUser stays empty, and no slot matches, so the cursor keeps cycling.
			if(string.IsNullOrEmpty(selectedUser) && !string.IsNullOrEmpty(mResource.NetworkController.data.getMusicUser ())){
				selectedUser = mResource.NetworkController.data.getMusicUser();
			}
			
			range = mUtil.range(range / 2.0f, 0.05f, 1.0f);
			time = mResource.Time.time + range;
			
			// Each branch first checks whether the slot under the cursor is the winner and the
			// five seconds are over. If it is, the loop ends there; if not, the cursor moves to
			// the next slot with a tick sound.
			if(seq == Sequence.My0){
				if(end < mResource.Time.time && me[0].ID == selectedUser){
					selectedData = mData[me[0].ID];
					break;
				}
				seq = Sequence.My2;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = meButton[2].transform.localPosition;
				
			}else if(seq == Sequence.My2){
				if(end < mResource.Time.time && me[2].ID == selectedUser){
					selectedData = mData[me[2].ID];
					break;
				}
				seq = Sequence.Enemy2;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = enemyButton[2].transform.localPosition;
			
			}else if(seq == Sequence.Enemy2){
				if(end < mResource.Time.time && enemy[2].ID == selectedUser){
					selectedData = mData[enemy[2].ID];
					break;
				}
				seq = Sequence.Enemy0;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = enemyButton[0].transform.localPosition;
			
			}else if(seq == Sequence.Enemy0){
				if(end < mResource.Time.time && enemy[0].ID == selectedUser){
					selectedData = mData[enemy[0].ID];
					break;
				}
				seq = Sequence.Enemy1;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = enemyButton[1].transform.localPosition;
				
			}else if(seq == Sequence.Enemy1){
				if(end < mResource.Time.time && enemy[1].ID == selectedUser){
					selectedData = mData[enemy[1].ID];
					break;
				}
				seq = Sequence.My1;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = meButton[1].transform.localPosition;
				
			}else if(seq == Sequence.My1){
				if(end < mResource.Time.time && me[1].ID == selectedUser){
					selectedData = mData[me[1].ID];
					break;
				}
				seq = Sequence.My0;
				mResource.Audio.audioPlay (controller.sSequence());
				
				selectBox.transform.localPosition = meButton[0].transform.localPosition;
				
			}
			
			// Yields at least one frame, then waits until the current step interval has passed.
			yield return null;
			while(time > mResource.Time.time){
				yield return null;
			}
		}
		
		if(samplePlayer != null){
			samplePlayer.Play(selectedData);
		}
		
		// Records the drawn song and marks this user as past MusicDecision; Update on every client
		// treats a remote slot at or past that step as connected.
		mResource.NetworkController.data.setMusic(selectedData);
		mResource.NetworkController.data.setProcess(mResource.User.ID, NetworkData.Process.MusicDecision);
		
		// The two seconds let the sample play before the confirmation window opens.
		yield return new WaitForSeconds(2.0f);
		WindowController.Init("MusicSelected", new ErrorWindow (this.gameObject, "setConfimation", Localization.Get("Confimation"), string.Format(Localization.Get("ColRandomMusicConfimation"), Setting.Music.Data[selectedData].text.name), new mButton("ok", Localization.Get("OK"), "SubmitIcon")), WindowController.WindowOption.Show);
		
	}

	/// <summary>
	/// A sample player exists only when the SampleSound setting was on during setPlay.
	/// </summary>
	public override void setExit(){
		if(samplePlayer == null){
			return;
		}
		samplePlayer.Destroy();
	}

	/// <summary>
	/// Scrolls the background texture sideways each frame and updates the connection state of every
	/// slot but me[0]. Local slots count as connected at once; remote ones only after their process
	/// reaches MusicDecision, and only then is their song name shown.
	/// </summary>
	void Update(){
		if(!isStarted) return;
		
		UVAnime.uvRect = new Rect(UVAnime.uvRect.x + Setting.Common.Repeatile.UVMoveX, UVAnime.uvRect.y, UVAnime.uvRect.width, UVAnime.uvRect.height);
		
		bool cont = false;
		
		for(int i = 1; i < me.Length; i ++){
			if(me[i] != null && meButton[i] != null){
				if(me[i].isLocal){
					me[i].isConnect = true;
					meButton[i].setNetworkStatus (Localization.Get(Setting.Music.Data[mData[me[i].ID]].text.name), Setting.GenericButton.MatchingMulti.StatusConnected);
				}else{
					if(mResource.NetworkController.data.getProcess(me[i].ID) >= NetworkData.Process.MusicDecision){
						me[i].isConnect = true;
						meButton[i].setNetworkStatus (Localization.Get(Setting.Music.Data[mData[me[i].ID]].text.name), Setting.GenericButton.MatchingMulti.StatusConnected);
					}
				}

				if(!me[i].isConnect){
					cont = true;
				}
			}else{
				cont = true;
			}
		}
		
		for(int i = 0; i < enemy.Length; i ++){
			if(enemy[i] != null && enemyButton[i] != null){
				if(enemy[i].isLocal){
					enemy[i].isConnect = true;
					enemyButton[i].setNetworkStatus (Localization.Get(Setting.Music.Data[mData[enemy[i].ID]].text.name), Setting.GenericButton.MatchingMulti.StatusConnected);
				}else{
					if(mResource.NetworkController.data.getProcess(enemy[i].ID) >= NetworkData.Process.MusicDecision){
						enemy[i].isConnect = true;
						enemyButton[i].setNetworkStatus (Localization.Get(Setting.Music.Data[mData[enemy[i].ID]].text.name), Setting.GenericButton.MatchingMulti.StatusConnected);
					}
				}

				if(!enemy[i].isConnect){
					cont = true;
				}
			}else{
				cont = true;
			}
		}
		if(!cont){
		}
	}

	/// <summary>
	/// Input is ignored while an animation runs or control is disabled; Back goes back one module.
	/// </summary>
	public override void setControl(ModeData.ControlMode mode){
		if(mResource.Status.anime () || !mResource.Status.chk(Setting.Flag.Control.Enable))return;
		if(mode == ModeData.ControlMode.None) return;
		if(mode == ModeData.ControlMode.Back){
			controller.backModule();
			return;
		}
	}

	public override void setCommand(mCommandManager.Command command){
		
	}
}
