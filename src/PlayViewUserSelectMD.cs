/*
 * Lists the players of a match for one song, split into the user's side and the opposing side, and
 * lets the user pick one of them to view. setInit runs first. It fills data either from the custom
 * properties of the current Photon room, after waiting for the room to be joined, or from a Kii
 * object at the stored URI. It then checks the user's music list to set isBaught. setContents
 * turns data into one button per player, each tagged with a slot number that setSelect maps back
 * to a character before opening a confirmation window. A confirmed choice is written into the mode
 * store and the confirmation module is loaded, while unLeaveRoom decides whether setEnd drops the
 * network connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayViewUserSelectMD : PageModule
{

	/// <summary>
	/// Buttons for the first side: slot 0 is data.me, and slots 1 and 2 hold data.mes entries in
	/// order. enemyButton uses the same layout for data.enemy and data.enemies.
	/// </summary>
	public GenericButton[] meButton;
	public GenericButton[] enemyButton;
	/// <summary>
	/// Built by setInit and read by setContents, setSelect and setSelectConfimation, so those
	/// assume setInit finished without error.
	/// </summary>
	protected PlayViewBoxModule.BoxStructure data;
	public bool isStarted;
	/// <summary>
	/// Character chosen in setSelect and kept until setSelectConfimation reads its ID.
	/// </summary>
	protected CharaData selectData;
	/// <summary>
	/// Level per player ID, filled in setInit. On the room path every listed ID gets an entry,
	/// defaulting to 0; on the Kii path only IDs with a Level key appear.
	/// </summary>
	protected Dictionary<string, int> level;
	/// <summary>
	/// True when the user's music list holds an entry whose ID equals data.musicID.
	/// </summary>
	protected bool isBaught;
	public bool isConnect;
	public bool isRoomError;
	/// <summary>
	/// Set before moving on, or before leaving the room by the back key, so that setEnd skips its
	/// Disconnect call.
	/// </summary>
	public bool unLeaveRoom;

	/// <summary>
	/// Passes the page settings to the base initData: no purpose or connection is required, the
	/// device, auth and right checks are on, and there are no bought or not-bought conditions.
	/// </summary>
	protected override void initData ()
	{
		initData (
			// pageName
			"PlayViewUserSelect"
			// gameName
			, "ICol"
			// gameType
			, Localization.Get ("PlayViewUserSelectPage")
			// gameSubType
			, Localization.Get ("ColMode")
			// remote
			, false
			// mode
			, ModeData.Mode.Play
			// requirePurpose
			, false
			// requireConnect
			, false
			// requireDevice
			, true
			// requireAuth
			, true
			// requireRight
			, true
			// requireBought
			, new mDefine[] {}
			// requireNotBought
			, new mDefine[] {}
		);
	}

	protected override void setFrame ()
	{
		base.setFrame ();
		controller.infomationModule.sub (pageName);
		controlModule = ControlModule.Initialize (gameObject, transform, controller, Setting.PlayCol.LeftMenu, Setting.PlayCol.RightMenu);
	}

	protected override void setContents ()
	{
		base.setContents ();

		// Each array has three slots, matching the three positions in ColSessionPositionMe and
		// ColSessionPositionEnemy used below; mes[i] lands in slot i + 1.
		this.meButton = new GenericButton [3];
		this.enemyButton = new GenericButton [3];

		// When teammates are present, every button on this side uses MatchingMulti; a lone player
		// uses MatchingSingle.
		if (this.data.mes.Length > 0) {
			// The string argument is the tag handed to setSelect: "0" to "2" on this side and "3"
			// to "5" on the enemy side. For example, mes[1] gets tag "2" and enemies[0] gets "4".
			this.meButton [0] = GenericButton.Initialize (
				0
				, this.gameObject
				, "setSelect"
				, null
				, "0"
				, this.data.me
				, GenericButton.Mode.MatchingMulti
				, Setting.ColorSet.Blue.c
				, false
				, this.contents.transform
				, Setting.PlayUserSelect.ColSessionPositionMe [0]
				);
			for (int i = 0; i < this.data.mes.Length; i++) {
				this.meButton [i + 1] = GenericButton.Initialize (
					0
					, this.gameObject
					, "setSelect"
					, null
					, (i + 1).ToString ()
					, this.data.mes [i]
					, GenericButton.Mode.MatchingMulti
					, Setting.ColorSet.Blue.c
					, false
					, this.contents.transform
					, Setting.PlayUserSelect.ColSessionPositionMe [i + 1]
					);
			}
		} else {
			this.meButton [0] = GenericButton.Initialize (
				0
				, this.gameObject
				, "setSelect"
				, null
				, "0"
				, this.data.me
				, GenericButton.Mode.MatchingSingle
				, Setting.ColorSet.Blue.c
				, false
				, this.contents.transform
				, Setting.PlayUserSelect.ColSessionPositionMe [0]
				);
		}
		if (this.data.enemies.Length > 0) {
			this.enemyButton [0] = GenericButton.Initialize (
				0
				, this.gameObject
				, "setSelect"
				, null
				, "3"
				, this.data.enemy
				, GenericButton.Mode.MatchingMulti
				, Setting.ColorSet.Red.c
				, false
				, this.contents.transform
				, Setting.PlayUserSelect.ColSessionPositionEnemy [0]
				);
			for (int i = 0; i < this.data.enemies.Length; i++) {
				this.enemyButton [i + 1] = GenericButton.Initialize (
					0
					, this.gameObject
					, "setSelect"
					, null
					, (i + 4).ToString ()
					, this.data.enemies [i]
					, GenericButton.Mode.MatchingMulti
					, Setting.ColorSet.Red.c
					, false
					, this.contents.transform
					, Setting.PlayUserSelect.ColSessionPositionEnemy [i + 1]
					);
			}
		} else {
			this.enemyButton [0] = GenericButton.Initialize (
				0
				, this.gameObject
				, "setSelect"
				, null
				, "3"
				, this.data.enemy
				, GenericButton.Mode.MatchingSingle
				, Setting.ColorSet.Red.c
				, false
				, this.contents.transform
				, Setting.PlayUserSelect.ColSessionPositionEnemy [0]
				);
		}
		// Loads the song thumbnail keyed by data.musicID, with the music alternative image as
		// fallback, and hands the loaded image to the background thumbnail.
		gameObject.AddComponent<LoadImage> ().init (Setting.Music.Data [this.data.musicID].ID, LoadImage.getURL (LoadImage.Type.MusicThumb), Setting.Music.Data [this.data.musicID].music.thumb, Setting.Music.Data [this.data.musicID].music.thumb, Setting.CharactorIcon.Chara.scale, null, mResource.Asset.getAlternativeImage (mLayout.AlternativeImageType.Music));
		gameObject.AddComponent<SetLoadedImage> ().init (Setting.Music.Data [this.data.musicID].ID, mResource.Instance.Background.thumbImage);

	}

	protected override void setShow ()
	{
		base.setShow ();
		// Marks that the page has been shown, and puts the song thumbnail on the background until
		// setExit removes it.
		isStarted = true;
		controller.infomationModule.set ("PlayViewUserSelect");
		mResource.Instance.Background.setThumb ();
	}
	public override void setExit ()
	{
		// Undoes the setThumb call made in setShow.
		mResource.Instance.Background.unsetThumb ();
	}

	/// <summary>
	/// Maps a button tag back to a character and opens a yes/no information window for it. The
	/// window's answer goes to setSelectConfimation on this gameObject.
	/// </summary>
	public void setSelect (int data)
	{
		// Tags follow the slot layout from setContents: 0 to 2 for me and mes, 3 to 5 for enemy
		// and enemies.
		if (data < 0 || data > 6)
			return;
		if (data == 0)
			this.selectData = this.data.me;
		if (data == 1)
			this.selectData = this.data.mes [0];
		if (data == 2)
			this.selectData = this.data.mes [1];
		if (data == 3)
			this.selectData = this.data.enemy;
		if (data == 4)
			this.selectData = this.data.enemies [0];
		if (data == 5)
			this.selectData = this.data.enemies [1];
		WindowController.Init ("UserInfomation", new UserInfomationWindow (gameObject, "setSelectConfimation", Localization.Get ("PlayViewUserConfimation"), this.selectData, UserInfomationWindow.Mode.View, new mButton ("yes", Localization.Get ("YES"), "SubmitIcon"), new mButton ("no", Localization.Get ("NO"), "CloseIcon")), WindowController.WindowOption.Show);
	}

	/// <summary>
	/// Acts only on "yes"; any other answer leaves the page as it is.
	/// </summary>
	public void setSelectConfimation (string mode)
	{
		if (mode != "yes")
			return;
		// Set before the module switch so that setEnd keeps the room or connection open for the
		// next page.
		this.unLeaveRoom = true;
		mResource.Mode.set ("PlayViewUser", this.selectData.ID);
		mResource.Mode.transfer ("PlayViewURI");
		mResource.Mode.transfer ("PlayViewNetwork");
		mResource.Mode.set ("MusicID", data.musicID);
		mResource.Mode.set ("MusicBaught", isBaught ? 1 : 0);
		// The level for the chosen ID falls back to 0. For example, a Kii record with no
		// "abc_Level" key gives VSLevel 0 for player abc.
		mResource.Mode.set ("VSLevel", level.ContainsKey (this.selectData.ID) ? level [this.selectData.ID] : 0);
		controller.loadModule (ModeData.Mode.Play_View_Confimation);
	}

	/// <summary>
	/// Closing the page without a confirmed choice or a back-key leave disconnects from the
	/// network.
	/// </summary>
	protected override void setEnd ()
	{
		base.setEnd ();
		if (this.unLeaveRoom)
			return;
		mResource.NetworkController.Disconnect (false, true);
	}

	public override bool keyDownBackFook ()
	{
		// The flag stops setEnd from also calling Disconnect after the room has been left here.
		this.unLeaveRoom = true;
		mResource.NetworkController.LeaveRoom ();
		return base.keyDownBackFook ();
	}

	public override void setControl (ModeData.ControlMode mode)
	{
		// Input is dropped while an animation runs or while control is disabled. Only Back acts;
		// None is ignored.
		if (mResource.Status.anime () || !mResource.Status.chk (Setting.Flag.Control.Enable))
			return;
		if (mode == ModeData.ControlMode.None)
		{}
		else if (mode == ModeData.ControlMode.Back) {
			controller.backModule ();
		}
	}

	/// <summary>
	/// Coroutine that builds data and isBaught before the base end step runs. Any exception inside
	/// the try, including a missing player entry, ends in Error instead of setInitEnd.
	/// </summary>
	protected override IEnumerator setInit (bool overwrite)
	{
		if (mResource.Mode.get<int> ("PlayViewNetwork") > 0) {
			float time = mResource.Time.time + Setting.www.NetworkTimeout;
			while (!PhotonNetwork.inRoom && time > mResource.Time.time) {
				yield return null;
				if (isError)
					yield break;
			}
			// On timeout, sets autoBack and shows the network error instead of building the page.
			if (!PhotonNetwork.inRoom) {
				autoBack = true;
				mResource.Thread.main = Error (Localization.Get ("network related exception"));
				yield break;
			}
		}
		try {
			if (mResource.Mode.get<int> ("PlayViewNetwork") > 0 && PhotonNetwork.inRoom) {

				// Room properties hold up to six player IDs under "ID1" to "ID6". For each ID, its
				// team, data, name, unit, URI, level and version sit under keys formed as the ID
				// plus a suffix such as "_Team".
				RoomInfo ri = PhotonNetwork.room;
				string me = null;
				string enemy = null;
				List<string> mes = new List<string> ();
				List<string> enemies = new List<string> ();
				Dictionary<string, string> name = new Dictionary<string, string> ();
				Dictionary<string, string> unit = new Dictionary<string, string> ();
				Dictionary<string, string> uri = new Dictionary<string, string> ();
				Dictionary<string, string> data = new Dictionary<string, string> ();
				level = new Dictionary<string, int> ();
				for (int i = 1; i <= 6; i++) {
					if (!ri.customProperties.ContainsKey ("ID" + i) || string.IsNullOrEmpty ((string)ri.customProperties ["ID" + i]))
						continue;
					string id = (string)ri.customProperties ["ID" + i];
					// The first team-1 ID becomes me and later distinct ones go to mes; any other
					// team value feeds enemy and enemies the same way. For IDs "a", "b" and "c"
					// all on team 1, me is "a" and mes is ["b", "c"].
					if (ri.customProperties.ContainsKey (id + "_Team")) {
						if ((int)ri.customProperties [id + "_Team"] == 1) {
							if (string.IsNullOrEmpty (me)) {
								me = id;
							} else if (me != id && !mes.Contains (id)) {
								mes.Add (id);
							}
						} else {
							if (string.IsNullOrEmpty (enemy)) {
								enemy = id;
							} else if (enemy != id && !enemies.Contains (id)) {
								enemies.Add (id);
							}
						}
					}
					if (ri.customProperties.ContainsKey (id + "_Data") && !data.ContainsKey (id)) {
						data.Add (id, (string)ri.customProperties [id + "_Data"]);
					}
					if (ri.customProperties.ContainsKey (id + "_Name") && !name.ContainsKey (id)) {
						name.Add (id, (string)ri.customProperties [id + "_Name"]);
					}
					if (ri.customProperties.ContainsKey (id + "_Unit") && !unit.ContainsKey (id)) {
						unit.Add (id, (string)ri.customProperties [id + "_Unit"]);
					}
					if (ri.customProperties.ContainsKey (id + "_URI") && !uri.ContainsKey (id)) {
						uri.Add (id, (string)ri.customProperties [id + "_URI"]);
					}
					// A missing level key still gets an entry of 0, so level holds every listed
					// ID.
					if (ri.customProperties.ContainsKey (id + "_Level")) {
						if (!level.ContainsKey (id)) {
							level.Add (id, (int)ri.customProperties [id + "_Level"]);
						}
					} else {
						if (!level.ContainsKey (id)) {
							level.Add (id, 0);
						}
					}
				}
				CharaData meData = null;
				CharaData enemyData = null;
				List<CharaData> mesData = new List<CharaData> ();
				List<CharaData> enemiesData = new List<CharaData> ();
				// The dictionary lookups throw KeyNotFoundException when a listed player lacks a
				// URI, name, unit or data property, and the catch below turns that into an error.
				// The version comes from the player's "_Version" property, or else the app
				// version.
				if (!string.IsNullOrEmpty (me))
					meData = CharaData.GetCharaData (me, uri [me], name [me], unit [me], data [me], ri.customProperties.ContainsKey (me + "_Version") ? (int)ri.customProperties [me + "_Version"] : mResource.Instance.scene.AppVersion);
				if (!string.IsNullOrEmpty (enemy))
					enemyData = CharaData.GetCharaData (enemy, uri [enemy], name [enemy], unit [enemy], data [enemy], ri.customProperties.ContainsKey (enemy + "_Version") ? (int)ri.customProperties [enemy + "_Version"] : mResource.Instance.scene.AppVersion);
				foreach (string tmp in mes)
					if (!string.IsNullOrEmpty (tmp))
						mesData.Add (CharaData.GetCharaData (tmp, uri [tmp], name [tmp], unit [tmp], data [tmp], ri.customProperties.ContainsKey (tmp + "_Version") ? (int)ri.customProperties [tmp + "_Version"] : mResource.Instance.scene.AppVersion));
				foreach (string tmp in enemies)
					if (!string.IsNullOrEmpty (tmp))
						enemiesData.Add (CharaData.GetCharaData (tmp, uri [tmp], name [tmp], unit [tmp], data [tmp], ri.customProperties.ContainsKey (tmp + "_Version") ? (int)ri.customProperties [tmp + "_Version"] : mResource.Instance.scene.AppVersion));
				// With a MediaID, the title and text come from the media linked to that media
				// event; otherwise they come from the room's music entry.
				if (ri.customProperties.ContainsKey ("MediaID") && !string.IsNullOrEmpty ((string)ri.customProperties ["MediaID"])) {
					this.data = new PlayViewBoxModule.BoxStructure (true, ri.name, Setting.Media.Data [Setting.MediaEvent.Data [(string)ri.customProperties ["MediaID"]].media.mediaID].text.name, Setting.Media.Data [Setting.MediaEvent.Data [(string)ri.customProperties ["MediaID"]].media.mediaID].text.text, (string)ri.customProperties ["Music"], (long)ri.customProperties ["Time"], (string)ri.customProperties ["MediaID"], meData, enemyData, mesData.ToArray (), enemiesData.ToArray ());
				} else {
					this.data = new PlayViewBoxModule.BoxStructure (true, ri.name, Setting.Music.Data [(string)ri.customProperties ["Music"]].text.name, Setting.Music.Data [(string)ri.customProperties ["Music"]].text.text, (string)ri.customProperties ["Music"], (long)ri.customProperties ["Time"], null, meData, enemyData, mesData.ToArray (), enemiesData.ToArray ());
				}
			} else {
				// Reads the same fields from a Kii object at the stored URI, where each player's
				// fields are stored as keys of the form ID_Field.
				KiiWrapperObject box = KiiWrapperObject.CreateByUri (new Uri (mResource.Mode.get<string> ("PlayViewURI")), KiiWrapper.SaveLevel.UnSaveAndKeep);
				string me = null;
				string enemy = null;
				List<string> mes = new List<string> ();
				List<string> enemies = new List<string> ();
				Dictionary<string, string> name = new Dictionary<string, string> ();
				Dictionary<string, string> unit = new Dictionary<string, string> ();
				Dictionary<string, string> uri = new Dictionary<string, string> ();
				Dictionary<string, string> data = new Dictionary<string, string> ();
				level = new Dictionary<string, int> ();
				// "Music", "Time", "MediaID" and "Version" are match-wide keys. Every other key is
				// split on '_' and only the first two parts count, so "abc_Team" gives player
				// "abc" and field "Team".
				foreach (string keys in box.Keys) {
					if (keys == "Music") {
					} else if (keys == "Time") {
					} else if (keys == "MediaID") {
					} else if (keys == "Version") {
					} else {
						string[] tmp = keys.Split ('_');
						if (tmp.Length > 1 && tmp [1] == "Team") {
							if (box.GetInt (keys) == 1) {
								if (string.IsNullOrEmpty (me)) {
									me = tmp [0];
								} else if (me != tmp [0] && !mes.Contains (tmp [0])) {
									mes.Add (tmp [0]);
								}
							} else {
								if (string.IsNullOrEmpty (enemy)) {
									enemy = tmp [0];
								} else if (enemy != tmp [0] && !enemies.Contains (tmp [0])) {
									enemies.Add (tmp [0]);
								}
							}
						}
						// Here the fields are named "Chara" and "UnitName", where the room path
						// uses "_Data" and "_Unit".
						if (tmp.Length > 1 && tmp [1] == "Chara" && !data.ContainsKey (tmp [0])) {
							data.Add (tmp [0], box.GetString (keys));
						}
						if (tmp.Length > 1 && tmp [1] == "Name" && !name.ContainsKey (tmp [0])) {
							name.Add (tmp [0], box.GetString (keys));
						}
						if (tmp.Length > 1 && tmp [1] == "UnitName" && !unit.ContainsKey (tmp [0])) {
							unit.Add (tmp [0], box.GetString (keys));
						}
						if (tmp.Length > 1 && tmp [1] == "URI" && !uri.ContainsKey (tmp [0])) {
							uri.Add (tmp [0], box.GetString (keys));
						}
						if (tmp.Length > 1 && tmp [1] == "Level" && !level.ContainsKey (tmp [0])) {
							level.Add (tmp [0], box.GetInt (keys));
						}
					}
				}
				CharaData meData = null;
				CharaData enemyData = null;
				List<CharaData> mesData = new List<CharaData> ();
				List<CharaData> enemiesData = new List<CharaData> ();
				// One shared "Version" value is used for every player on this path, and missing
				// player fields throw here just as on the room path.
				if (!string.IsNullOrEmpty (me))
					meData = CharaData.GetCharaData (me, uri [me], name [me], unit [me], data [me], box.GetInt ("Version"));
				if (!string.IsNullOrEmpty (enemy))
					enemyData = CharaData.GetCharaData (enemy, uri [enemy], name [enemy], unit [enemy], data [enemy], box.GetInt ("Version"));
				foreach (string tmp in mes)
					if (!string.IsNullOrEmpty (tmp))
						mesData.Add (CharaData.GetCharaData (tmp, uri [tmp], name [tmp], unit [tmp], data [tmp], box.GetInt ("Version")));
				foreach (string tmp in enemies)
					if (!string.IsNullOrEmpty (tmp))
						enemiesData.Add (CharaData.GetCharaData (tmp, uri [tmp], name [tmp], unit [tmp], data [tmp], box.GetInt ("Version")));
				if (box.Has ("MediaID") && !string.IsNullOrEmpty (box.GetString ("MediaID"))) {
					this.data = new PlayViewBoxModule.BoxStructure (false, box.Uri.ToString (), Setting.Media.Data [Setting.MediaEvent.Data [box.GetString ("MediaID")].media.mediaID].text.name, Setting.Media.Data [Setting.MediaEvent.Data [box.GetString ("MediaID")].media.mediaID].text.text, box.GetString ("Music"), box.GetLong ("Time"), box.GetString ("MediaID"), meData, enemyData, mesData.ToArray (), enemiesData.ToArray ());
				} else {
					this.data = new PlayViewBoxModule.BoxStructure (false, box.Uri.ToString (), Setting.Music.Data [box.GetString ("Music")].text.name, Setting.Music.Data [box.GetString ("Music")].text.text, box.GetString ("Music"), box.GetLong ("Time"), box.GetString ("MediaID"), meData, enemyData, mesData.ToArray (), enemiesData.ToArray ());
				}
			}

			// Scans the user's music file list. isBaught becomes true if any entry's ID equals
			// data.musicID, and it stays false on an empty list.
			var musics = KiiWrapperUser.Bucket (Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query (new KiiCorp.Cloud.Storage.KiiQuery (), "MyList", ModeData.SortMode.None);
			isBaught = false;
			foreach (KiiWrapperObject music in musics) {
				if (music.GetString ("ID") == this.data.musicID) {
					isBaught = true;
				}
			}

			setInitEndProcess ();
		} catch (Exception e) {
			// Logs the stack trace, then shows the exception message, passed through Localization,
			// as the error.
			UnityEngine.Debug.Log (e.StackTrace);
			mResource.Thread.main = Error (Localization.Get (e.Message));
			yield break;
		}
		// setInitEnd runs only when nothing has flagged an error during the build.
		if (!isError)
			mResource.Thread.main = setInitEnd (overwrite);
	}
}
