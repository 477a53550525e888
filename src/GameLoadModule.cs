/*
 * Prepares a game session before play, with all state kept in the shared mResource objects and
 * this module's isError flag. initProcess runs as one coroutine: it updates the Lobi profile, then
 * builds the characters through setInit on mResource.Thread.load, released by the GameCharaLoad
 * status flag. When networked, it agrees levels, teams and slot numbers with the room through
 * NetworkController.data. It then loads the score text, the sound and the images in turn, hands
 * the scene's own text load over, and deactivates this object. Each stage checks isError, which
 * the helper coroutines, checkImage and Error set to stop the chain. setGameData and getDrop are
 * separate entry points on the same shared game data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static FixedSetting;

public partial class GameLoadModule : Controller
{
	/// <summary>
	/// Passed as the name of the cloned layout in setFrame, so it must hold its final value before
	/// setFrame runs.
	/// </summary>
	public string ModuleName = "GameLoadModule";
	/// <summary>
	/// Owning controller: supplies the parent object and havePast for error windows, isRestart for
	/// the restart branches, and its name as the target of the Lobi bridge calls.
	/// </summary>
	public GameController controller;
	/// <summary>
	/// Parent for the cloned layout; Initialize assigns it before calling setFrame, which reads it.
	/// </summary>
	public Transform parent;
	/// <summary>
	/// Abort flag set by the load helpers, checkImage and Error, and checked by initProcess after
	/// each stage and inside the network and character wait loops; once it is true, Error shows no
	/// further window.
	/// </summary>
	public bool isError;
	/// <summary>
	/// Must be set true from outside to end a Lobi wait in initProcess; initProcess resets it
	/// before each bridge call's wait, so one completion releases only one wait.
	/// </summary>
	public bool LobiUpdated;
	/// <summary>
	/// When true, a Lobi wait in initProcess starts the InvalidData error and ends the coroutine.
	/// </summary>
	public bool LobiError;
	private bool isLoading;
	/// <summary>
	/// When true, the InvalidError windows in initProcess are not shown, but isError is still set
	/// and the load still stops.
	/// </summary>
	public bool isBackOpen;

	#region OverrideMethod

	/// <summary>
	/// Creates a fresh GameObject carrying this module; controller and parent are assigned before
	/// setFrame because setFrame reads parent and ModuleName.
	/// </summary>
	public static GameLoadModule Initialize(Transform transform,GameController controller)
	{
		GameObject obj = new GameObject();
		GameLoadModule mod = obj.AddComponent<GameLoadModule>();
		mod.controller = controller;
		mod.parent = transform;
		mod.setFrame();
		return mod;
	}

	public virtual void setFrame()
	{
		// Clones the module layout from Setting, names it ModuleName and parents it under parent,
		// then applies it to this GameObject through mLayout.setObject.
		mLayout.setObject(gameObject, Setting.GameCommon.Controller.clone.set (ModuleName).set(parent));
	}
	/// <summary>
	/// Empty virtual hook, like setContents and setShow below, left for subclasses to override.
	/// </summary>
	public virtual void set()
	{

	}

	public virtual void setContents()
	{

	}

	public virtual void setShow()
	{

	}

	/// <summary>
	/// Each failure either sets isError or starts Error, then ends the coroutine with yield break;
	/// only a run with no failure reaches the end and deactivates this GameObject.
	/// </summary>
	public virtual IEnumerator initProcess ()
	{
		isError = false;
		// A fresh map on each run, so the Add calls below start empty; Dictionary.Add throws
		// ArgumentException if two characters share an ID.
		mResource.Game.id2netNum = new Dictionary<string, int> ();
		
		// With no network access the load stops here with the network error window, before Lobi or
		// the room is touched.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			WindowController.Init("Error", NetworkError(controller.gameObject,"GameData",controller.havePast()),WindowController.WindowOption.Show);
			isError = true;
			yield break;
		}	

		// The Lobi profile is pushed first, name and then icon, each call followed by a
		// frame-by-frame wait; the FreePlay tutorial mode skips both.
		if(mResource.User.tutorialMode != TutorialController.Mode.FreePlay)
		{
			LobiUpdated = false;
			Kayac.Lobi.SDK.LobiCoreAPIBridge.UpdateUserName(controller.name, "LobiCallBack", mResource.User.name);
			// No time limit: this loop runs until LobiUpdated or LobiError turns true.
			while(!LobiUpdated)
			{
				if(LobiError)
				{
					mResource.Thread.main = Error(Localization.Get("InvalidData"));
					yield break;
				}
				yield return null;
			}
			
			// Reset so the icon update below needs its own completion signal rather than reusing
			// the one from the name update.
			LobiUpdated = false;

			// The icon file comes from the local cache folder: the tower character's image in
			// BattleTower mode, the user's character image otherwise.
			if(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
			{
				Kayac.Lobi.SDK.LobiCoreAPIBridge.UpdateUserIcon(controller.name, "LobiCallBack", mResource.Instance.CacheDataPath + "/" + mResource.Tower.chara.image);
			}
			else
			{
				Kayac.Lobi.SDK.LobiCoreAPIBridge.UpdateUserIcon(controller.name, "LobiCallBack", mResource.Instance.CacheDataPath + "/" + mResource.User.chara.image);
			}
			while(!LobiUpdated)
			{
				if(LobiError)
				{
					mResource.Thread.main = Error(Localization.Get("InvalidData"));
					yield break;
				}
				yield return null;
			}
		}


		// Networked path: publish this client's choices, wait for the room at each stage, build
		// characters, agree levels, then read team and slot numbers from the shared data. Losing
		// the network inside a stage wait breaks out of that wait and the load goes on.
		if(mResource.Game.network.isNetwork)
		{
			if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
			{
				// In automatic mode the characters keep their own gameLevel; otherwise the level
				// picked for this game overrides it. Every gameLevel write in this method follows
				// that rule.
				mResource.Game.me.gameLevel = mResource.Game.gameLevel;
			}

			// Publishes this user's character and level and marks the user as at UnitSelect; the
			// loop below then waits until chkProcess(UnitSelect) succeeds.
			mResource.NetworkController.data.setUseChara (mResource.User.ID, mResource.User.useChara);
			mResource.NetworkController.data.setLevel (mResource.User.ID, mResource.Game.gameLevel);
			mResource.NetworkController.data.setProcess (mResource.User.ID,NetworkData.Process.UnitSelect);

			// isError ends this wait and leaves the room; a dropped network only ends the wait.
			while(!mResource.NetworkController.data.chkProcess(NetworkData.Process.UnitSelect))
			{
				if(!mResource.Game.network.isNetwork)
				{
					break;
				}

				if(isError)
				{
					mResource.NetworkController.LeaveRoom();
					yield break;
				}
				yield return null;
			}

			// Only non-master clients also wait until chkMasterProcess reports UnitDecision before
			// building characters.
			if(!mResource.Game.network.isMaster)
			{
				while(!mResource.NetworkController.data.chkMasterProcess(NetworkData.Process.UnitDecision))
				{
					if(!mResource.Game.network.isNetwork)
					{
						break;
					}

					if(isError)
					{
						mResource.NetworkController.LeaveRoom();
						yield break;
					}
					yield return null;
				}
			}

			if(isError)
			{
				mResource.NetworkController.LeaveRoom();
				yield break;
			}
			if(mResource.Game.network.isMaster)
			{
				Debug.Log("MasterLoad");
				// Characters need building when the player is missing; when a mode with an
				// opponent (anything but Practice, PracticeTutorial and Adjust) has none, or is a
				// continued Skill tutorial at step 2 or below; or when session members (userMes)
				// or, in opponent modes, opposing members (userEnemies) are listed. The non-master
				// side uses the same test.
				if(mResource.Game.me == null || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && (mResource.Game.enemy == null || (mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 2 && mResource.Game.continued))) || (mResource.Game.userMes != null || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.userEnemies != null)))
				{
					// The flag is set before setInit starts and is cleared only when setInit ends
					// without error, so the loop below waits for the build; in opponent modes it
					// also waits until enemy exists.
					mResource.Status.set(Setting.Flag.Process.GameCharaLoad);
					mResource.Thread.load = setInit(false);
					while(mResource.Status.chk(Setting.Flag.Process.GameCharaLoad) || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.enemy == null))
					{
						if(isError)
						{
							mResource.NetworkController.LeaveRoom();
							yield break;
						}
						yield return null;
					}
				}

				// For each character this client owns (isLocal), the chosen level is published;
				// for each one that isCalc accepts, its character number is published too. The
				// same two steps repeat for mes and enemies.
				if(mResource.Game.enemy != null)
				{
					if (mResource.NetworkController.data.isLocal (mResource.Game.enemy.ID)) {
						if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
						{
							mResource.Game.enemy.gameLevel = mResource.Game.gameLevel;
						}
						mResource.NetworkController.data.setLevel (mResource.Game.enemy.ID, mResource.Game.gameLevel);
					}
					if (mResource.Game.network.isCalc (mResource.Game.enemy.ID)) {
						mResource.NetworkController.data.setUseChara (mResource.Game.enemy.ID, mResource.Game.enemy.number);
					}
				}

				// These arrays can be null or empty when the game has no extra members, and null
				// entries inside them are skipped.
				if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
				{
					for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
					{
						if(mResource.Game.mes[cnt] != null)
						{
							if (mResource.NetworkController.data.isLocal (mResource.Game.mes[cnt].ID)) {
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.mes[cnt].gameLevel = mResource.Game.gameLevel;
								}
								mResource.NetworkController.data.setLevel (mResource.Game.mes[cnt].ID, mResource.Game.gameLevel);
							}
							if (mResource.Game.network.isCalc (mResource.Game.mes[cnt].ID)) {
								mResource.NetworkController.data.setUseChara (mResource.Game.mes[cnt].ID, mResource.Game.mes[cnt].number);
							}
						}
					}
				}

				if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
				{
					for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
					{
						if(mResource.Game.enemies[cnt] != null)
						{
							if (mResource.NetworkController.data.isLocal (mResource.Game.enemies[cnt].ID)) {
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.enemies[cnt].gameLevel = mResource.Game.gameLevel;
								}
								mResource.NetworkController.data.setLevel (mResource.Game.enemies[cnt].ID, mResource.Game.gameLevel);
							}
							if (mResource.Game.network.isCalc (mResource.Game.enemies[cnt].ID)) {
								mResource.NetworkController.data.setUseChara (mResource.Game.enemies[cnt].ID, mResource.Game.enemies[cnt].number);
							}
						}
					}
				}

				// PlayLoading is marked only after every setLevel and setUseChara call above, so
				// the values are published before this client reports the stage.
				mResource.NetworkController.data.setProcess (mResource.User.ID,NetworkData.Process.PlayLoading);
			}
			else
			{
				// Non-master side: it publishes no levels for these characters and instead reads
				// what their owners published, with the player's own level already published at
				// UnitSelect.
				if(isError)
				{
					mResource.NetworkController.LeaveRoom();
					yield break;
				}
				Debug.Log("SlaveLoad");
				if(mResource.Game.me == null || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && (mResource.Game.enemy == null || (mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 2 && mResource.Game.continued))) || (mResource.Game.userMes != null || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.userEnemies != null)))
				{
					mResource.Status.set(Setting.Flag.Process.GameCharaLoad);
					mResource.Thread.load = setInit(false);
					while(mResource.Status.chk(Setting.Flag.Process.GameCharaLoad) || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.enemy == null))
					{
						if(isError)
						{
							mResource.NetworkController.LeaveRoom();
							yield break;
						}
						yield return null;
					}	
				}

				// The opponent takes its published level when there is one.
				if(mResource.Game.enemy != null)
				{
					// GameLevel.None means the owner has not published a level yet, so the local
					// selected level is used instead.
					if(mResource.NetworkController.data.getLevel(mResource.Game.enemy.ID) == GameData.GameLevel.None)
					{
						if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
						{
							mResource.Game.enemy.gameLevel = mResource.Game.gameLevel;
						}
					}
					else
					{
						if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
						{
							mResource.Game.enemy.gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.enemy.ID);
						}
					}
				}
				
				// Same rule for each session member and opponent: a published level wins, and
				// automatic mode writes nothing.
				if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
				{	
					for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
					{
						if(mResource.Game.mes[cnt] != null)
						{
							if(mResource.NetworkController.data.getLevel(mResource.Game.mes[cnt].ID) == GameData.GameLevel.None)
							{
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.mes[cnt].gameLevel = mResource.Game.gameLevel;
								}
							}
							else
							{
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.mes[cnt].gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.mes[cnt].ID);
								}
							}
						}
					}
				}

				if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
				{	
					for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
					{
						if(mResource.Game.enemies[cnt] != null)
						{
							if(mResource.NetworkController.data.getLevel(mResource.Game.enemies[cnt].ID) == GameData.GameLevel.None)
							{
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.enemies[cnt].gameLevel = mResource.Game.gameLevel;
								}
							}
							else
							{
								if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
								{
									mResource.Game.enemies[cnt].gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.enemies[cnt].ID);
								}
							}
						}
					}
				}

				// The non-master reports PlayLoading once its characters are built and its levels
				// read.
				mResource.NetworkController.data.setProcess (mResource.User.ID,NetworkData.Process.PlayLoading);
			}
			
			// Waits until chkProcess reports PlayLoading; afterwards, characters not owned here
			// (isLocal false) take their published level again, so a level published during this
			// wait is picked up.
			while(!mResource.NetworkController.data.chkProcess(NetworkData.Process.PlayLoading))
			{
				if(!mResource.Game.network.isNetwork)
				{
					break;
				}

				if(isError)
				{
					mResource.NetworkController.LeaveRoom();
					yield break;
				}
				yield return null;
			}

			if(isError)
			{
				mResource.NetworkController.LeaveRoom();
				yield break;
			}

			// Same published-or-local choice as before, now limited to characters owned by other
			// clients.
			if(mResource.Game.enemy != null && !mResource.NetworkController.data.isLocal(mResource.Game.enemy.ID))
			{
				if(mResource.NetworkController.data.getLevel(mResource.Game.enemy.ID) == GameData.GameLevel.None)
				{
					if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
					{
						mResource.Game.enemy.gameLevel = mResource.Game.gameLevel;
					}
				}
				else
				{
					if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
					{
						mResource.Game.enemy.gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.enemy.ID);
					}
				}
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					if(mResource.Game.mes[cnt] != null && !mResource.NetworkController.data.isLocal(mResource.Game.mes[cnt].ID))
					{
						if(mResource.NetworkController.data.getLevel(mResource.Game.mes[cnt].ID) == GameData.GameLevel.None)
						{
							if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
							{
								mResource.Game.mes[cnt].gameLevel = mResource.Game.gameLevel;
							}
						}
						else
						{
							if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
							{
								mResource.Game.mes[cnt].gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.mes[cnt].ID);
							}
						}
					}
				}
			}

			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					if(mResource.Game.enemies[cnt] != null && !mResource.NetworkController.data.isLocal(mResource.Game.enemies[cnt].ID))
					{
						if(mResource.NetworkController.data.getLevel(mResource.Game.enemies[cnt].ID) == GameData.GameLevel.None)
						{
							if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
							{
								mResource.Game.enemies[cnt].gameLevel = mResource.Game.gameLevel;
							}
						}
						else
						{
							if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
							{
								mResource.Game.enemies[cnt].gameLevel = mResource.NetworkController.data.getLevel(mResource.Game.enemies[cnt].ID);
							}
						}
					}
				}
			}

			// Nine slots indexed by networkNum; the offline numbering below (1, 2, 3 + index, 5 +
			// index) leaves slot 0 empty, and a networkNum above 8 would throw
			// IndexOutOfRangeException.
			mResource.Game.networkChara = new CharaData[9];

			// Team and slot come from the shared data; the second arguments follow the numbering
			// the offline branch assigns directly, 1 for the player's side and 2 for the
			// opponent's.
			mResource.Game.me.teamNum = mResource.NetworkController.data.getTeam (mResource.Game.me.ID, 1);
			mResource.Game.me.networkNum = mResource.NetworkController.data.getNumber (mResource.Game.me.ID, 1);
			mResource.Game.networkChara [mResource.Game.me.networkNum] = mResource.Game.me;
			mResource.Game.id2netNum.Add(mResource.Game.me.ID, mResource.Game.me.networkNum);
			if(mResource.Game.enemy != null)
			{
				mResource.Game.enemy.teamNum = mResource.NetworkController.data.getTeam (mResource.Game.enemy.ID, 2);
				mResource.Game.enemy.networkNum = mResource.NetworkController.data.getNumber (mResource.Game.enemy.ID, 2);
				mResource.Game.networkChara [mResource.Game.enemy.networkNum] = mResource.Game.enemy;
				mResource.Game.id2netNum.Add(mResource.Game.enemy.ID, mResource.Game.enemy.networkNum);
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					mResource.Game.mes[cnt].teamNum = mResource.NetworkController.data.getTeam (mResource.Game.mes[cnt].ID, 1);
					// Example: the second member (cnt 1) passes 4 and the first opposing member
					// (cnt 0) passes 5, so in this numbering opponents occupy 5 to 8, at most four
					// of them.
					mResource.Game.mes[cnt].networkNum = mResource.NetworkController.data.getNumber (mResource.Game.mes[cnt].ID, cnt + 3);
					mResource.Game.networkChara [mResource.Game.mes[cnt].networkNum] = mResource.Game.mes[cnt];
					mResource.Game.id2netNum.Add(mResource.Game.mes[cnt].ID, mResource.Game.mes[cnt].networkNum);
				}
			}

			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					mResource.Game.enemies[cnt].teamNum = mResource.NetworkController.data.getTeam (mResource.Game.enemies[cnt].ID, 2);
					mResource.Game.enemies[cnt].networkNum = mResource.NetworkController.data.getNumber (mResource.Game.enemies[cnt].ID, cnt + 5);
					mResource.Game.networkChara [mResource.Game.enemies[cnt].networkNum] = mResource.Game.enemies[cnt];
					mResource.Game.id2netNum.Add(mResource.Game.enemies[cnt].ID, mResource.Game.enemies[cnt].networkNum);
				}
			}
		}
		else
		{
			// Offline path: setInit is always started here and slot numbers are fixed: player 1,
			// opponent 2, members 3 + index, opponents 5 + index.
			mResource.Game.networkChara = new CharaData[9];
			
			mResource.Status.set(Setting.Flag.Process.GameCharaLoad);
			mResource.Thread.load = setInit(false);
			// There is no room offline, so isError ends this wait without LeaveRoom.
			while(mResource.Status.chk(Setting.Flag.Process.GameCharaLoad) || (mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.enemy == null))
			{
				if(isError)
				{
					yield break;
				}
				yield return null;
			}

			// teamNum is assigned only outside automatic mode, while networkNum and the slot map
			// are filled either way.
			if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
			{
				mResource.Game.me.gameLevel = mResource.Game.gameLevel;
				mResource.Game.me.teamNum = 1;
			}
			mResource.Game.me.networkNum = 1;
			mResource.Game.networkChara [mResource.Game.me.networkNum] = mResource.Game.me;
			mResource.Game.id2netNum.Add(mResource.Game.me.ID, mResource.Game.me.networkNum);
			if(mResource.Game.enemy != null)
			{
				if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
				{
					mResource.Game.enemy.gameLevel = mResource.Game.gameLevel;
					mResource.Game.enemy.teamNum = 2;
				}
				mResource.Game.enemy.networkNum = 2;
				mResource.Game.networkChara [mResource.Game.enemy.networkNum] = mResource.Game.enemy;
				mResource.Game.id2netNum.Add(mResource.Game.enemy.ID, mResource.Game.enemy.networkNum);
			}		

			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					if(mResource.Game.mes[cnt] != null)
					{
						if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
						{
							mResource.Game.mes[cnt].gameLevel = mResource.Game.gameLevel;
							mResource.Game.mes[cnt].teamNum = 1;
						}
						// E.g. mes[1] gets networkNum 4, and the slot map and id2netNum both
						// record it.
						mResource.Game.mes[cnt].networkNum = 3 + cnt;
						mResource.Game.networkChara [mResource.Game.mes[cnt].networkNum] = mResource.Game.mes[cnt];
						mResource.Game.id2netNum.Add(mResource.Game.mes[cnt].ID, mResource.Game.mes[cnt].networkNum);
					}
				}
			}
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					if(mResource.Game.enemies[cnt] != null)
					{
						if(mResource.Game.isAutomatic == GameData.AutomaticMode.None)
						{
							mResource.Game.enemies[cnt].gameLevel = mResource.Game.gameLevel;
							mResource.Game.enemies[cnt].teamNum = 2;
						}
						mResource.Game.enemies[cnt].networkNum = 5 + cnt;
						mResource.Game.networkChara [mResource.Game.enemies[cnt].networkNum] = mResource.Game.enemies[cnt];
						mResource.Game.id2netNum.Add(mResource.Game.enemies[cnt].ID, mResource.Game.enemies[cnt].networkNum);
					}
				}
			}	
		}
	
		// On a restart Restruct is skipped and the state restored by setInit from restartQuery is
		// kept. In opponent modes enemy is non-null here: either the build test above found it
		// present, or the wait required it.
		if(!controller.isRestart)
		{
			mResource.Game.me.Restruct();

			if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
			{
				mResource.Game.enemy.Restruct();
			}

			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					mResource.Game.mes[cnt].Restruct();
				}
			}
			
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					mResource.Game.enemies[cnt].Restruct();
				}
			}
		}

		// A throw here becomes an error window whose text key is the exception message itself.
		try
		{
			if(mResource.Game.playData == null)
			{
				// The game falls back to the player's playData when it has none of its own.
				mResource.Game.playData = mResource.Game.me.playData;
			}

			if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
			{
				mResource.Game.enemy.playData = CharaData.InitEnemyPlayData(mResource.Game.enemy.playData);
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					mResource.Game.mes[cnt].playData = CharaData.InitEnemyPlayData(mResource.Game.mes[cnt].playData);
				}
			}
			
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					mResource.Game.enemies[cnt].playData = CharaData.InitEnemyPlayData(mResource.Game.enemies[cnt].playData);
				}
			}
			if(!controller.isRestart)
			{
				// The record for the selected level, indexed by the GameLevel value cast to int,
				// is cleared on a fresh start and kept on a restart.
				mResource.Game.playData[(int)mResource.Game.gameLevel].clear();
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.Message);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		// Progress marks so far: 0.25 here, then 0.35 after the score, 0.65 after the sound and
		// 0.85 after the images.
		mResource.Progress.set(Setting.Flag.Process.GameProcess , 0.25f);
		// Seed source: clients in one room share the room name, an offline VS game joins the two
		// IDs, and any other game adds the current Unix time to the player ID, so the seed changes
		// between runs.
		if (mResource.NetworkController.InRoom) {
			mResource.Random.seed (mUtil.String2Int(mResource.NetworkController.room.name));
		}
		else if (mResource.Game.mode == GameData.GameMode.VS) {
			mResource.Random.seed (mUtil.String2Int(mResource.Game.me.ID + mResource.Game.enemy.ID));
		}
		else {
			mResource.Random.seed (mUtil.String2Int(mResource.Game.me.ID + mUtil.DateTime2UnixTime(System.DateTime.Now).ToString()));
		}

		if(isError)
		{
			yield break;
		}

		// Game data and music must be set with a music ID before any file is fetched.
		if(!mResource.Game.isSet() || !mResource.Game.music.isSet() || mResource.Game.music.ID == null)
		{
			if(!isBackOpen)
			{
				InvalidError(controller.gameObject,"GameData",controller.havePast());
			}
			isError = true;
			yield break;
		}

		// Fetches the score JSON under the key music ID + "Data" and parses every character's
		// score from it; a failure there only sets isError, which is checked next.
		yield return StartCoroutine(setTextDataProcess(mResource.Game.music.ID + "Data",mResource.Game.music.music.music.data));
		
		if(isError)
		{
			yield break;
		}

		// The full score and the player's score must both hold parsed data before the sound is
		// loaded.
		if(!mResource.Game.fullScore.isSet() || !mResource.Game.me.score.isSet() || mResource.Game.me.score.data == null || mResource.Game.fullScore.data == null)
		{
			if(!isBackOpen)
			{
				InvalidError(controller.gameObject,"MusicScore",controller.havePast());
			}
			isError = true;
			yield break;
		}

		if(isError)
		{
			yield break;
		}

		mResource.Progress.set(Setting.Flag.Process.GameProcess , 0.35f);
		
		yield return StartCoroutine(setSoundDataProcess(mResource.Game.music.ID,mResource.Game.music.music.music.sound));
		mResource.Progress.set(Setting.Flag.Process.GameProcess , 0.65f);

		// Unused assets are released before the images load; setImageDataProcess adds its own GC
		// rounds between groups.
		yield return Resources.UnloadUnusedAssets ();

		// Image waits end at a timeout without setting isError, so checkImage afterwards is what
		// turns a missing image into the error.
		yield return StartCoroutine(setImageDataProcess());		
		checkImage ();
		if(isError)
		{
			if(!isBackOpen)
			{
				InvalidError(controller.gameObject,"GameData",controller.havePast());
			}
			isError = true;
			yield break;
		}

		mResource.Progress.set(Setting.Flag.Process.GameProcess , 0.85f);
		// isLoading is set true here, before the scene process is handed to Thread.main, so the
		// wait below cannot see a stale false and exit at once.
		mResource.Instance.scene.isLoading = true;
		mResource.Thread.main = mResource.Instance.scene.setTextDataProcess();		
		while(mResource.Instance.scene.isLoading)
		{
			// A scene-side failure is reported with the MusicScore window.
			if(mResource.Instance.scene.isError)
			{
				if(!isBackOpen)
				{
					InvalidError(controller.gameObject,"MusicScore",controller.havePast());
				}
				isError = true;
				yield break;
			}
			yield return null;
		}

		// Reached only when nothing failed; the error paths return earlier and leave this
		// GameObject active.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Adds a LoadText component for the music file and waits, one AnimationWait at a time, until
	/// mResource.Asset.query holds key and the Progress entry for key is no longer set. A LoadText
	/// error or an empty text sets isError.
	/// </summary>
	protected IEnumerator setTextDataProcess(string key , string filePath)
	{
		LoadText mod = gameObject.AddComponent<LoadText>()
					 .init(key , LoadText.getURL(LoadText.Type.Music)+"/"+filePath ,  Setting.Flag.Process.LoadProcess + key);
		while(!mResource.Asset.query.ContainsKey(key) || mResource.Progress.chk(key))
		{
			yield return Setting.Main.AnimationWait;
			if(mod.isError)
			{
				isError = true;
				yield break;
			}
		}
		// An empty text, length 0, counts as a failed load.
		if(mResource.Asset.query[key].Length < 1)
		{
			isError = true;
			yield break;
		}

		try
		{
			// fullScore is built at GameLevel.Hell whatever the player picked, and every character
			// then gets the score for its own gameLevel. The text is parsed again for each call,
			// so a missing "score" key or a wrong JSON shape throws on the first call and the
			// catch sets isError.
			mResource.Game.fullScore			= MusicData.Deserialize(mResource.Game.music.ID,
			                                                            (List<object>)((Dictionary<string , object>)MiniJSON.Json.Deserialize(mResource.Asset.query[key]))["score"],
			                                                            GameData.GameLevel.Hell);
			mResource.Game.me.score 			= MusicData.Deserialize(mResource.Game.music.ID,
			                                                            (List<object>)((Dictionary<string , object>)MiniJSON.Json.Deserialize(mResource.Asset.query[key]))["score"],
			                                                            mResource.Game.me.gameLevel);

			if(mResource.Game.enemy != null)
			{
				mResource.Game.enemy.score 		= MusicData.Deserialize(mResource.Game.music.ID,
				                                                            (List<object>)((Dictionary<string , object>)MiniJSON.Json.Deserialize(mResource.Asset.query[key]))["score"],
				                                                            mResource.Game.enemy.gameLevel);
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					mResource.Game.mes[cnt].score 		= MusicData.Deserialize(mResource.Game.music.ID,
					                                                            (List<object>)((Dictionary<string , object>)MiniJSON.Json.Deserialize(mResource.Asset.query[key]))["score"],
					                                                            mResource.Game.mes[cnt].gameLevel);
				}
			}
			
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					mResource.Game.enemies[cnt].score 		= MusicData.Deserialize(mResource.Game.music.ID,
					                                                                (List<object>)((Dictionary<string , object>)MiniJSON.Json.Deserialize(mResource.Asset.query[key]))["score"],
					                                                                mResource.Game.enemies[cnt].gameLevel);
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.StackTrace);
			isError = true;
		}
	}

	/// <summary>
	/// Same wait pattern as setTextDataProcess, against mResource.Asset.audios. On success it
	/// clears the LoadProcess status flag named after key; an error returns before that.
	/// </summary>
	protected IEnumerator setSoundDataProcess(string key , string filePath)
	{
		LoadSound mod = gameObject.AddComponent<LoadSound>().init(key,filePath,Setting.Flag.Process.LoadProcess + key);
		while(!mResource.Asset.audios.ContainsKey(key) || mResource.Progress.chk(key))
		{
			yield return Setting.Main.AnimationWait;
			if(mod.isError)
			{
				isError = true;
				yield break;
			}
		}
		mResource.Status.unset(Setting.Flag.Process.LoadProcess + key);
	}

	/// <summary>
	/// Loads images in groups (background, player, opponent, then each member and each opposing
	/// member). Each group ends by stopping its loaders, clearing the list, and running a GC
	/// between two 0.1-second pauses.
	/// </summary>
	protected IEnumerator setImageDataProcess()
	{
		yield return null;
		// One deadline for the whole method: later groups get what is left of ImageWaitTime, and
		// once it has passed every wait loop breaks on its first check.
		float timer = mResource.Time.time + Setting.www.ImageWaitTime;

		List<LoadImage> mods = new List<LoadImage>();
	
		// Portrait and landscape scenes load different background files under the same
		// GameBackgroundName key, so checkImage and later lookups need not know the orientation.
		if(!mResource.Instance.scene.isLandscape)
		{
			mods.Add(gameObject.AddComponent<LoadImage>()
			         .init(Setting.GameCommon.GameBackgroundName ,  LoadImage.getURL(LoadImage.Type.Background) ,
			               mResource.Game.music.music.music.gameBackground, mResource.Game.music.music.music.gameBackground,
			               Setting.Background.BG.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.GameBG), true));
		}
		else
		{
			mods.Add(gameObject.AddComponent<LoadImage>()
			         .init(Setting.GameCommon.GameBackgroundName ,  LoadImage.getURL(LoadImage.Type.Background) ,
			       mResource.Game.music.music.music.gameLandground, mResource.Game.music.music.music.gameLandground,
			       Setting.Background.BGLandscape.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.GameLBG), true));
		}

		// Ends when the background arrives, when the deadline passes, or when its loader reports
		// an error.
		while(!mResource.Asset.images.ContainsKey(Setting.GameCommon.GameBackgroundName))
		{
			if(timer < mResource.Time.time){break;}
			if(isLoadModuleError(mods ,Setting.GameCommon.GameBackgroundName )){break;}
			yield return Setting.Main.AnimationWait;	
		}

		// Null entries are skipped.
		foreach(LoadImage mod in mods)
		{
			if(mod != null)
			{
				mod.Stop();
			}
		}

		mods.Clear();
		yield return new WaitForSeconds(0.1f);

		yield return StartCoroutine(mFreeMemory.execGC());
		
		yield return new WaitForSeconds(0.1f);

		// Player equipment: icons and large images are all queued before any wait starts.
		foreach(EquipmentData data in mResource.Game.me.equipment)
		{
			mods.Add(gameObject.AddComponent<LoadImage>()
			         .init(data.image , LoadImage.getURL(LoadImage.Type.CharactorIcon),
			       		data.image , data.image ,
			       		Setting.CharactorIcon.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)));	
		}

		foreach(EquipmentData data in mResource.Game.me.equipment)
		{
			mods.Add(gameObject.AddComponent<LoadImage>()
			         .init(data.largeImage , LoadImage.getURL(LoadImage.Type.LargeImage),
			       		data.largeImage , data.largeImage ,
			       		Setting.Common.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)));	
		}

		// For each equipment item, the large image is awaited first and then the icon.
		foreach(EquipmentData data in mResource.Game.me.equipment)
		{
			while(!mResource.Asset.images.ContainsKey(data.largeImage))
			{
				if(timer < mResource.Time.time){break;}
				if(isLoadModuleError(mods ,data.largeImage )){break;}
				yield return Setting.Main.AnimationWait;	
			}

			while(!mResource.Asset.images.ContainsKey(data.image))
			{
				if(timer < mResource.Time.time){break;}
				if(isLoadModuleError(mods ,data.image )){break;}
				yield return Setting.Main.AnimationWait;	
			}
		}
		
		foreach(LoadImage mod in mods)
		{
			if(mod != null)
			{
				mod.Stop();
			}
		}

		mods.Clear();
		yield return new WaitForSeconds(0.1f);

		yield return StartCoroutine(mFreeMemory.execGC());

		yield return new WaitForSeconds(0.1f);

		// The opponent's large image and equipment icons load only in opponent modes.
		if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
		{
			mods.Add(gameObject.AddComponent<LoadImage>()
			         .init(mResource.Game.enemy.largeImage  , LoadImage.getURL(LoadImage.Type.LargeImage) ,
			       		mResource.Game.enemy.largeImage , mResource.Game.enemy.largeImage ,
			       		Setting.Common.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage) ,true));

			foreach(EquipmentData data in mResource.Game.enemy.equipment)
			{
				mods.Add(gameObject.AddComponent<LoadImage>()
				         .init(data.image , LoadImage.getURL(LoadImage.Type.CharactorIcon) ,
				       		data.image , data.image ,
				       		Setting.CharactorIcon.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara), true));	
			}

			foreach(EquipmentData data in mResource.Game.enemy.equipment)
			{
				while(!mResource.Asset.images.ContainsKey(data.image))
				{
					if(timer < mResource.Time.time){break;}
					if(isLoadModuleError(mods ,data.image )){break;}
					yield return Setting.Main.AnimationWait;	
				}
			}

			while(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && !mResource.Asset.images.ContainsKey(mResource.Game.enemy.largeImage))
			{
				if(timer < mResource.Time.time){break;}
				if(isLoadModuleError(mods ,mResource.Game.enemy.largeImage )){break;}
				yield return Setting.Main.AnimationWait;	
			}

			foreach(LoadImage mod in mods)
			{
				if(mod != null)
				{
					mod.Stop();
				}
			}

			mods.Clear();
			yield return new WaitForSeconds(0.1f);

			yield return StartCoroutine(mFreeMemory.execGC());
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// Each session member forms its own group, with its own stop and GC pass before the next
		// member.
		if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
		{
			for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
			{
				foreach(EquipmentData data in mResource.Game.mes[cnt].equipment)
				{
					mods.Add(gameObject.AddComponent<LoadImage>()
					         .init(data.largeImage , LoadImage.getURL(LoadImage.Type.LargeImage) ,
					       		data.largeImage, data.largeImage ,
					       		Setting.Common.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage), true));
				}

				foreach(EquipmentData data in mResource.Game.mes[cnt].equipment)
				{
					mods.Add(gameObject.AddComponent<LoadImage>()
					         .init(data.image , LoadImage.getURL(LoadImage.Type.CharactorIcon) ,
					       		data.image , data.image ,
					       		Setting.CharactorIcon.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara), true));	
				}

				foreach(EquipmentData data in mResource.Game.mes[cnt].equipment)
				{
					while(!mResource.Asset.images.ContainsKey(data.image))
					{
						if(timer < mResource.Time.time){break;}
						if(isLoadModuleError(mods ,data.image )){break;}
						yield return Setting.Main.AnimationWait;	
					}

					while(!mResource.Asset.images.ContainsKey(data.largeImage))
					{
						if(timer < mResource.Time.time){break;}
						if(isLoadModuleError(mods ,data.largeImage )){break;}
						yield return Setting.Main.AnimationWait;	
					}
				}

				// The member's own largeImage is awaited under the same deadline.
				while(!mResource.Asset.images.ContainsKey(mResource.Game.mes[cnt].largeImage))
				{
					if(timer < mResource.Time.time){break;}
					if(isLoadModuleError(mods ,mResource.Game.mes[cnt].largeImage )){break;}
					yield return Setting.Main.AnimationWait;	
				}
				foreach(LoadImage mod in mods)
				{
					if(mod != null)
					{
						mod.Stop();
					}
				}

				mods.Clear();
				yield return new WaitForSeconds(0.1f);

				yield return StartCoroutine(mFreeMemory.execGC());
				
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// Each opposing member loads its large image and equipment icons as a separate group.
		if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
		{
			for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
			{
				mods.Add(gameObject.AddComponent<LoadImage>()
				         .init(mResource.Game.enemies[cnt].largeImage , LoadImage.getURL(LoadImage.Type.LargeImage) ,
				       		mResource.Game.enemies[cnt].largeImage , mResource.Game.enemies[cnt].largeImage ,
				       		Setting.Common.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage), true));
				
				foreach(EquipmentData data in mResource.Game.enemies[cnt].equipment)
				{
					mods.Add(gameObject.AddComponent<LoadImage>()
					         .init(data.image , LoadImage.getURL(LoadImage.Type.CharactorIcon) ,
					       		data.image , data.image ,
					       		Setting.CharactorIcon.Chara.scale , null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara), true));	
				}
				
				foreach(EquipmentData data in mResource.Game.enemies[cnt].equipment)
				{
					while(!mResource.Asset.images.ContainsKey(data.image))
					{
						if(timer < mResource.Time.time){break;}
						if(isLoadModuleError(mods ,data.image )){break;}
						yield return Setting.Main.AnimationWait;	
					}
				}
				
				while(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && !mResource.Asset.images.ContainsKey(mResource.Game.enemies[cnt].largeImage))
				{
					if(timer < mResource.Time.time){break;}
					if(isLoadModuleError(mods ,mResource.Game.enemies[cnt].largeImage )){break;}
					yield return Setting.Main.AnimationWait;	
				}
				foreach(LoadImage mod in mods)
				{
					if(mod != null)
					{
						mod.Stop();
					}
				}
				
				mods.Clear();
				yield return new WaitForSeconds(0.1f);
				
				yield return StartCoroutine(mFreeMemory.execGC());
				
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Final check after loading: sets isError and returns at the first image key missing from
	/// mResource.Asset.images. In Practice, PracticeTutorial and Adjust only the background and the
	/// player's equipment are checked, because the member checks sit inside the opponent-mode
	/// block.
	/// </summary>
	public void checkImage()
	{	
		if(!mResource.Asset.images.ContainsKey(Setting.GameCommon.GameBackgroundName))
		{
			isError = true;
			return;
		}

		foreach(EquipmentData data in mResource.Game.me.equipment)
		{
			if(!mResource.Asset.images.ContainsKey(data.image))
			{
				isError = true;
				return;
			}
			if(!mResource.Asset.images.ContainsKey(data.largeImage))
			{
				isError = true;
				return;
			}
		}
		
		if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust)
		{
			if(!mResource.Asset.images.ContainsKey(mResource.Game.enemy.largeImage))
			{
				isError = true;
				return;
			}
			
			foreach(EquipmentData data in mResource.Game.enemy.equipment)
			{
				if(!mResource.Asset.images.ContainsKey(data.image))
				{
					isError = true;
					return;
				}
			}
			
			if(mResource.Game.mes != null && mResource.Game.mes.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.mes.Length;cnt++)
				{
					foreach(EquipmentData data in mResource.Game.mes[cnt].equipment)
					{
						if(!mResource.Asset.images.ContainsKey(data.image))
						{
							isError = true;
							return;
						}
						if(!mResource.Asset.images.ContainsKey(data.largeImage))
						{
							isError = true;
							return;
						}
					}
				}
			}
			
			if(mResource.Game.enemies != null && mResource.Game.enemies.Length > 0)
			{	
				for(int cnt=0;cnt<mResource.Game.enemies.Length;cnt++)
				{
					if(!mResource.Asset.images.ContainsKey(mResource.Game.enemies[cnt].largeImage))
					{
						isError = true;
						return;
					}
					
					foreach(EquipmentData data in mResource.Game.enemies[cnt].equipment)
					{
						if(!mResource.Asset.images.ContainsKey(data.image))
						{
							isError = true;
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the characters the game still lacks: the player from the user (the tower party in a
	/// tower), the opponent, when the mode has one, and the session members from their UserInfo (a
	/// dummy from the dummy table at the player's level, anyone else from UserMeta). The opponent of
	/// a continued early Skill-tutorial game is built again. A restart then puts the saved character
	/// state back (restartQuery). Clearing GameCharaLoad releases the waits in initProcess; on error
	/// the flag stays set and isError ends them.
	/// </summary>
	protected IEnumerator setInit(bool overwrite)
	{
		try
		{
			if(overwrite || mResource.Game.me == null)
			{
				mResource.Game.me = mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ? mResource.Tower.chara : mResource.User.chara;
			}
			if(mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust && mResource.Game.user.isSet()
				&& (overwrite || mResource.Game.enemy == null || (mResource.User.tutorialMode == TutorialController.Mode.Skill && mResource.User.tutorialModeSeq <= 2 && mResource.Game.continued)))
			{
				mResource.Game.enemy = loadChara(mResource.Game.user);
			}
			if(mResource.Game.userMes != null && (overwrite || mResource.Game.mes == null))
			{
				// ConvertAll keeps the order, so mes[i] is built from userMes[i]; one throwing
				// loadChara call abandons the whole conversion and lands in the catch.
				mResource.Game.mes = System.Array.ConvertAll(mResource.Game.userMes, loadChara);
			}
			if(mResource.Game.userEnemies != null && (overwrite || mResource.Game.enemies == null))
			{
				mResource.Game.enemies = System.Array.ConvertAll(mResource.Game.userEnemies, loadChara);
			}
			// Applied last, after any rebuild, so the saved restart state overrides freshly built
			// characters.
			if(controller.isRestart)
			{
				mResource.Game.setCharaQuery(mResource.Game.restartQuery);
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e.Message);
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		yield return null;
		if(!isError){mResource.Status.unset(Setting.Flag.Process.GameCharaLoad);}
	}

	/// <summary>
	/// The character of one participant, with the type and use-chara number its UserInfo holds.
	/// </summary>
	private CharaData loadChara(GameData.UserInfo info)
	{
		CharaData chara;
		if(info.isDummy)
		{
			chara = new CharaData(Setting.DummyUser.Data[info.ID].get(mResource.User.chara.charaLevel));
			chara.isDummy = true;
		}
		else
		{
			KiiCorp.Cloud.Storage.KiiQuery query = new KiiCorp.Cloud.Storage.KiiQuery(KiiCorp.Cloud.Storage.KiiClause.Equals("ID", info.ID));
			// Only the first match is used, so one record is enough.
			query.Limit = 1;
			// No record for the ID makes result[0] throw; setInit turns that into the error window. The kept
			// result is cached under its query code, so each participant's code holds their ID.
			KiiWrapperResult result = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "EnemyData" + info.ID, ModeData.SortMode.None);
			chara = new CharaData(result[0], info.useChara);
		}
		chara.type = info.type;
		return chara;
	}

	/// <summary>
	/// Records the start of a play and charges its costs: battle log, play counter, stamina for a
	/// fresh VS game, bet gold and tower position on a fresh start, then saves the user. Restarts
	/// and continued games pay neither stamina nor bet again.
	/// </summary>
	public IEnumerator setGameData()
	{
		try
		{
			Setting.Bucket.SetBattleLog(mResource.Game.PlayID , mResource.User.data);

			// Smart-path scenes count into MusicSPPlayInfo and others into MusicPlayInfo, each by
			// one play.
			if(mResource.Instance.scene.isSmartPath)
			{
				Setting.Bucket.SetInfomation(Setting.Bucket.App.MusicSPPlayInfo, mResource.Game.music.ID, mResource.Game.music.artist.ID , mResource.Game.music.music.music.publisherID, 1);
			}
			else
			{
				Setting.Bucket.SetInfomation(Setting.Bucket.App.MusicPlayInfo, mResource.Game.music.ID, mResource.Game.music.artist.ID , mResource.Game.music.music.music.publisherID, 1);
			}

			if(mResource.Game.mode == GameData.GameMode.VS && !controller.isRestart && !mResource.Game.continued)
			{
				// E.g. stamina 50 with battle.stamina 10 leaves 40.
				mResource.User.stamina = mResource.User.stamina - mResource.Game.battle.stamina;
			}

			// A bet of 0 or less charges nothing.
			if(!controller.isRestart && !mResource.Game.continued && mResource.Game.battle.betGold > 0)
			{
				mResource.User.redGold(mResource.Game.battle.betGold);
			}

			if(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower && !controller.isRestart && !mResource.Game.continued)
			{
				mResource.User.NowTowerID = mResource.Tower.ID;
				// The current floor is the tower's start floor plus the stage number, e.g. start
				// floor 10 and stageNum 3 give 13.
				mResource.User.NowTowerNum = Setting.BattleTower.Data[mResource.Tower.ID].battleTower.startFloor + mResource.Tower.stageNum;
			}

			UserData.GetNewCount(mResource.User.data , true);
			// Saved at the UnSaveAndKeep level; if anything above throws, Reburt is called on the
			// user and an error window opens with the exception message as its key.
			mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
		}
		catch(System.Exception e)
		{
			mResource.User.Reburt();
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}
		
		// On success it clears GameCharaLoad, the same flag setInit clears and the initProcess
		// waits check.
		if(!isError){mResource.Status.unset(Setting.Flag.Process.GameCharaLoad);}
	}
	#endregion OverrideMethod

	#region UtilityMethod
	/// <summary>
	/// Returns true once for a failed loader with this id: that loader is removed from mods, so the
	/// group's Stop loop skips it, and a second check for the same id finds nothing unless another
	/// loader shares the id.
	/// </summary>
	public static bool isLoadModuleError(List<LoadImage> mods,string id)
	{
		for(int cnt=mods.Count-1;cnt>=0;cnt--)
		{
			if(mods != null && mods[cnt].id == id)
			{
				if(mods[cnt].isError)
				{
					mods.RemoveAt(cnt);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only the first error shows a window, because later calls find isError already set and end at
	/// once. It hides the loading screen, clears LoadProcess, and opens the controller's error
	/// window with key as its text.
	/// </summary>
	public virtual IEnumerator Error(string key)
	{
		if(isError) yield break;
		Debug.Log(key);
		isError = true;
		mResource.Loading.hidden(false , true);
		mResource.Status.unset(Setting.Flag.Process.LoadProcess);
		WindowController.Init("ErrorWindow" , controller.Error(controller.gameObject,controller.havePast()).set(key) , WindowController.WindowOption.Show);
		yield return null;
	}

	/// <summary>
	/// Picks the item won from the battle into mResource.Game.item. Automatic games, BattleTower
	/// and the practice modes get no roll and leave item untouched.
	/// </summary>
	public static void getDrop()
	{
		if(mResource.Game.isAutomatic != GameData.AutomaticMode.None)
		{
			return;
		}
		if(mResource.Game.wapperMode == GameData.WrapperMode.BattleTower)
		{
			return;
		}
		if(mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			return;
		}

		// Rolls 0 to 9999, so each probability below is scaled by 10: prizmProb 30 gives 300 of
		// 10000, a 3% chance. The roll is drawn even in tutorials, where it goes unused, so the
		// generator seeded in initProcess advances the same way there.
		int random = mResource.Random.rand.Next(0, 10000);

		if(TutorialController.isTutorial() && mResource.User.tutorialMode == TutorialController.Mode.Skill)
		{
			// Skill tutorial: the item follows the leader's attribution; if no valid item is
			// listed, item is left as it was.
			if(Setting.InitUserData.TutorialSkillItem.ContainsKey(mResource.Game.me.leader.attribution) && Setting.Item.Data.ContainsKey(Setting.InitUserData.TutorialSkillItem[mResource.Game.me.leader.attribution]))
			{
				mResource.Game.item = Setting.InitUserData.TutorialSkillItem[mResource.Game.me.leader.attribution];
				return;
			}
		}
		else if(TutorialController.isTutorial())
		{
			// Other tutorials: one item per tutorialMode, with the same fallback.
			if(Setting.InitUserData.TutorialItem.ContainsKey(mResource.User.tutorialMode) && Setting.Item.Data.ContainsKey(Setting.InitUserData.TutorialItem[mResource.User.tutorialMode]))
			{
				mResource.Game.item = Setting.InitUserData.TutorialItem[mResource.User.tutorialMode];
				return;
			}
		}
		else
		{
			// A roll under prizmProb × 10 ends with no item change.
			if(random < (mResource.User.prizmProb*10))
			{
				return;
			}
			
			// Enemies with a valid fixed dropItem use a second roll shared by rare and normal
			// drop, rare first: with rareProb 50 and dropProb 300, rolls 0 to 499 give the rare
			// item, 500 to 2999 the drop item, and the rest nothing.
			if(!string.IsNullOrEmpty(mResource.Game.enemy.dropItem) && Setting.Item.Data.ContainsKey(mResource.Game.enemy.dropItem))
			{
				int rand = mResource.Random.rand.Next(0 , 10000);
				
				if(!string.IsNullOrEmpty(mResource.Game.enemy.rareItem) && 
				   Setting.Item.Data.ContainsKey(mResource.Game.enemy.rareItem) &&
				   rand < (mResource.Game.enemy.rareProb*10))
				{
					
					mResource.Game.item = mResource.Game.enemy.rareItem;
					return;
				}
				else if(rand < (mResource.Game.enemy.dropProb*10))
				{
					mResource.Game.item = mResource.Game.enemy.dropItem;
					return;
				}
			}
			else
			{
				
				// Otherwise candidate lists are drawn by dropType around the enemy level, raised
				// by ItemRanker when the opponent's user type is Ranker and by RareLevel for the
				// rare list, with ItemLower and ItemUpper passed as the last arguments.
				List<string> normal = Setting.Item.getRandomItemList(Setting.Drop.Item.NormalCount,
				                                                     mResource.Game.enemy.dropType,
				                                                     mResource.Game.user.type==mParams.UserType.Ranker?mResource.Game.enemy.level + Setting.Drop.Item.ItemRanker:mResource.Game.enemy.level,
				                                                     Setting.Drop.Item.ItemLower,
				                                                     Setting.Drop.Item.ItemUpper);
				List<string> rare = Setting.Item.getRandomItemList(Setting.Drop.Item.RareCount,
				                                                    mResource.Game.enemy.dropType,
				                                                    mResource.Game.user.type==mParams.UserType.Ranker?mResource.Game.enemy.level + Setting.Drop.Item.ItemRanker + Setting.Drop.Item.RareLevel:mResource.Game.enemy.level + Setting.Drop.Item.RareLevel,
				                                                    Setting.Drop.Item.ItemLower,
				                                                    Setting.Drop.Item.ItemUpper);	
				
				// battle.money moves the rare chance from rareProb toward rareMaxProb and the
				// empty chance from emptyProb down toward emptyMinProb. E.g. rareProb 100,
				// rareMaxProb 300 and money 0.5 give 100 + (int)(200 × 0.5) = 200, which
				// mUtil.range receives along with both bounds.
				List<string> lis = Setting.Item.getRandomItem(normal,
				                                              rare,
				                                              1,
				                                              mUtil.range(mResource.User.rareProb + (int)((mResource.User.rareMaxProb - mResource.User.rareProb)*mResource.Game.battle.money),mResource.User.rareProb,mResource.User.rareMaxProb),
				                                              mUtil.range(mResource.User.emptyProb - (int)((mResource.User.emptyProb - mResource.User.emptyMinProb)*mResource.Game.battle.money),mResource.User.emptyMinProb,mResource.User.emptyProb));
				
				// A null or empty result sets item to an empty string; a first entry missing from
				// Item.Data leaves item unchanged.
				if(lis == null || lis.Count < 1)
				{
					mResource.Game.item = string.Empty;
				}
				else if(Setting.Item.Data.ContainsKey(lis[0]))
				{
					mResource.Game.item = lis[0];
				}
			}
		}
	}
	/// <summary>
	/// Stops the coroutines started on this component, such as the nested loads begun with
	/// StartCoroutine, when the module object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		StopAllCoroutines();
	}
	#endregion UtilityMethod
}
