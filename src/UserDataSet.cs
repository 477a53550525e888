/*
 * Static helpers and two instance methods on UserData that read, create and refresh a player's
 * cloud records through the KiiWrapper layer: the shared per-user meta object in the UserMeta
 * bucket, the app-wide settings object, push topics and per-user list buckets. New accounts go
 * through InitData, which writes default fields, creates the meta object and opens the friend and
 * message buckets to other users before a single Update. Later sessions find the meta object via
 * GetMetaData, which prefers the "URI" stored on the user record, and refresh its public fields
 * with one of the CloneMetaData overloads. TopicID and AppTopicID hold the access token they were
 * set up under, so push setup runs again whenever the token changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KiiCorp.Cloud.Storage;
using MiniJSON;
using UnityEngine;

public partial class UserData {

	/// <summary>
	/// Returns the user's meta object, or null when none exists. A stored "URI" skips the query.
	/// Otherwise the query takes the first match on ID == Username, and the URI is written to the
	/// user record in memory only, so it needs a later Update to persist.
	/// </summary>
	public static KiiWrapperObject GetMetaData(KiiWrapperUser data) {
		if (data.Has("URI"))
			return KiiWrapperObject.CreateMetaByUri(new Uri(data.GetString("URI")), KiiWrapper.SaveLevel.SaveAndKeep);

		// メタ情報から探す
		KiiWrapperObject meta = null;
		var query = new KiiQuery(KiiClause.Equals("ID", data.Username));
		query.Limit = 1;

		var collections = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.SaveAndKeep)
			.Query(query, string.Empty, ModeData.SortMode.None);

		// Limit is 1, so the loop keeps at most one result; an empty result leaves meta null.
		foreach (KiiWrapperObject one in collections) {
			meta = one;
			break;
		}

		if (meta != null)
			data ["URI"] = meta.Uri.ToString();

		if (meta != null) // キャッシュしておく
			KiiCacheSystem.Save(meta.origin, meta.Uri.ToString(), KiiWrapper.SaveLevel.SaveAndKeep, true);

		return meta;
	}

	/// <summary>
	/// Guests get null and no subscriptions. The user topic is created if missing and then opened
	/// so that any authenticated user may subscribe, which lets others send this user individual
	/// notices. This method never writes TopicID, so that block runs on every call until
	/// InstallPush stores the current token.
	/// </summary>
	public static KiiWrapperTopic GetTopicData(KiiWrapperUser data) {
		if (data.Has("isGuest") && data.GetBoolean("isGuest") == true)
			return null;

		var user_topic = data.topic(Setting.Bucket.Topic.UserTopic, KiiWrapper.SaveLevel.Save);
		// ユーザごとに見えるトピック(個別通知用)

		if (!data.Has("TopicID") || data.GetString("TopicID") != KiiUser.AccessToken) {
			if (!user_topic.Exists()) {
				user_topic.Save();
				user_topic.origin.Acl(KiiCorp.Cloud.Storage.TopicAction.SUBSCRIBE_TO_TOPIC)
					.Subject(KiiAnyAuthenticatedUser.Get())
					.Save(ACLOperation.GRANT);
			}

			KiiPushSubscription subscription = data.PushSubscription;
			// デバイスを指定してトピックの購読を登録する
			if (!subscription.IsSubscribed(user_topic.origin))
				subscription.Subscribe(user_topic.origin);
		}

		// On success the current access token is stored as AppTopicID and pushed with Update.
		if (!data.Has("AppTopicID") && data.GetString("AppTopicID") != KiiUser.AccessToken) {
			// アプリごとに見えるトピック(一斉通知用)
			var app_topic = KiiWrapper.Topic(Setting.Bucket.Topic.AppTopic, KiiWrapper.SaveLevel.Save);

			KiiPushSubscription subscription = data.PushSubscription;
			// デバイスを指定してトピックの購読を登録する
			if (!subscription.IsSubscribed(app_topic.origin))
				subscription.Subscribe(app_topic.origin);

			// AppTopicIDの初期化
			data ["AppTopicID"] = KiiUser.AccessToken;

			data.Update();
		}
		return user_topic;
	}
	/// <summary>
	/// Registers the device for push, then installs the token with the cloud as an iOS device,
	/// using the scene's developer flag. Both callbacks return silently on error, leaving TopicID
	/// unset so a later call tries again. TopicID is written only after a successful install, and
	/// that same value makes GetTopicData stop redoing the user-topic setup.
	/// </summary>
	public static void InstallPush() {
		if (mResource.User.isGuest)
			return;

		// TopicIDがあるデータは初期化済み
		if (mResource.User.data.Has("TopicID") && mResource.User.data.GetString("TopicID") == KiiUser.AccessToken)
			return;

		var development = mResource.Instance.scene.PushDeveloper;
		KiiPushInstallation.DeviceType type = KiiPushInstallation.DeviceType.IOS;

		mResource.Push.RegisterPush((pushToken, e0) => {
			if (e0 != null)
				return;
			// プッシュ通知のデバイスへの登録
			KiiUser.PushInstallation(development)
					.Install(pushToken, type, (e2) => {
						if (e2 != null)
							return;
						Debug.Log("Device Instaled");

						mResource.User.data ["TopicID"] = KiiUser.AccessToken;
						mResource.User.data.Update();
					});
		});
	}
	/// <summary>
	/// Reads the first object of the shared AppData bucket. When the query returns null or nothing,
	/// a default object is created and saved instead.
	/// </summary>
	public static KiiWrapperObject GetAppData(KiiWrapperUser data) {
		var query = new KiiQuery();
		query.Limit = 1;
		var collections = KiiWrapper.Bucket(Setting.Bucket.App.AppData, KiiWrapper.SaveLevel.SaveAndKeep)
			.Query(query, string.Empty, ModeData.SortMode.None);

		if (collections == null || collections.Count < 1)
			return NewAppData();

		foreach (KiiWrapperObject one in collections) {
			return one;
		}
		return null;
	}
	/// <summary>
	/// Seeds the app-wide settings with defaults. Every value is stored as a string, so readers
	/// must parse them. AdGetItem is a comma-separated list of item IDs.
	/// </summary>
	public static KiiWrapperObject NewAppData() {
		var metaData = KiiWrapper.Bucket(Setting.Bucket.App.AppData, KiiWrapper.SaveLevel.Save)
			.NewKiiObject();
		metaData ["CureStamina"] = "10";
		metaData ["CureStaminaTime"] = "1800";
		metaData ["MaxLevel"] = "30";
		metaData ["MusicSelectCount"] = "10";
		metaData ["MaxPrizm"] = "9999";
		metaData ["MaxGold"] = "999999";
		metaData ["PickUpUser"] = string.Empty;
		metaData ["ServiceState"] = string.Empty;
		metaData ["Stamina"] = "20";
		metaData ["RareItemProb"] = "1";
		metaData ["EmptyItemProb"] = "85";
		metaData ["RareItemProbMax"] = "8";
		metaData ["EmptyItemProbMin"] = "66";
		metaData ["RareGachaProb"] = "1";
		metaData ["VersionAndroid"] = "1";
		metaData ["VersionIPhone"] = "1";
		metaData ["MaxPrizmPiece"] = "9999";
		metaData ["PrizmPieceProb"] = "10";
		metaData ["LoginBonusGold"] = "100";
		metaData ["LoginBonusPrizm"] = "10";
		metaData ["ContinueBonusPrizm"] = "20";
		metaData ["ContinueBonusDay"] = "7";
		metaData ["AdGetItem"] = "IT000001,IU000001,S_Skill01";

		metaData.Save(KiiWrapper.SaveLevel.Save);

		return metaData;
	}
	/// <summary>
	/// Refreshes the badge counters on the user record: messages flagged New, friend requests
	/// flagged New, and all unacquired items. It only sets fields in memory and does not call
	/// Update. It does nothing when initLoad is false.
	/// </summary>
	public static void GetNewCount(KiiWrapperUser data, bool initLoad = true) {
		if (!initLoad)
			return;

		var num = 0;

		var messageCol = data.bucket(Setting.Bucket.User.MessageList, KiiWrapper.SaveLevel.SaveAndKeep)
			.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
		foreach (var item in messageCol) {
			// Messages without a New field are skipped rather than counted.
			if (!item.Has("New"))
				continue;

			if (item.GetBoolean("New"))
				num++;
		}
		data ["NewMessage"] = num;

		var friendCol = data.bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep)
			.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
		num = 0;
		foreach (var item in friendCol) {
			if (item.GetBoolean("New"))
				num++;
		}
		data ["NewFriendRequest"] = num;

		// Every unacquired entry counts, with no New check, and this bucket is queried with
		// UnSaveAndKeep unlike the other two.
		var unacquiredCol = data.bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.UnSaveAndKeep)
			.Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
		data ["NewUnacquiredItem"] = unacquiredCol.Count;
		KiiCacheSystem.SupportCache(data.ID);

		// 上限を迎えたサポーターの値はすでに上限値以下だから更新される
		KiiCacheSystem.RankingCache(data.ID);
	}

	/// <summary>
	/// Copies the player's current profile into the public meta object. Rating, Point and GetGold
	/// are reset to 0, so this overload suits a fresh or reset entry; the rating overload below
	/// accumulates instead.
	/// </summary>
	public KiiWrapperObject CloneMetaData(KiiWrapperObject o) {
		o ["ID"] = ID;
		o ["Name"] = name;
		o ["Unit"] = chara.name;
		o ["Exp"] = exp;
		o ["Rating"] = 0;
		o ["Point"] = 0L;
		o ["Version"] = mResource.Instance.scene.AppVersion;
		o ["Image"] = image;
		o ["Color"] = mLayout.transrateColor(color);
		o ["Talk"] = (int)talk;
		o ["Equipment"] = EquipmentData.GetEquipment2String(chara.equipment);
		o ["GetGold"] = 0;
		o ["LoginTime"] = loginTime;
		o ["EquipmentName"] = chara.name;
		// 攻略地図
		o ["ScoutMap"] = scoutMap;

		// スカウト位置の更新(GPSの影響を受けないように決定論的に定める。)
		mResource.Random.srand = new System.Random(GetSeed(ID + DateTime.UtcNow.ToShortDateString()));
		// The shared generator was just reseeded from ID plus today's UTC short-date string, so
		// the same user gets the same seed for the whole day. GetLocation is called twice, once
		// for each coordinate.
		o.SetGeoPoint("Location", new KiiGeoPoint(
			GetLocation().Latitude,
			GetLocation().Longitude
		));

		return o;
	}
	/// <summary>
	/// Adds one match result to the meta object. Rating is a lifetime total. RatingE is an event
	/// total keyed by ratingID. RatingY, RatingM and RatingD are year, month and day totals keyed
	/// by RatingDate. Each is passed through mUtil.range with bounds 0 and 9999. Point keeps the
	/// best score.
	/// </summary>
	public KiiWrapperObject CloneMetaData(KiiWrapperObject o, int rating, string ratingID, long score) {
		o ["ID"] = ID;
		o ["Name"] = name;
		o ["Unit"] = chara.name;
		o ["Exp"] = exp;

		// ラインキング:上限突破して切れないように
		o ["Rating"] = mUtil.range(
			(o.Has("Rating") ? o.GetInt("Rating") : 0) + rating, 0, 9999);

		// RatingIDが同じだったら加算だし、違ったらイベント終了中だから上書き
		if (o.Has("RatingID")) {
			// A different, non-empty ratingID means a new event, so the event total restarts from
			// this rating. An empty ratingID still adds to the old total, but then overwrites
			// RatingID with the empty value.
			if (!string.IsNullOrEmpty(ratingID) && o.GetString("RatingID") != ratingID)
				o ["RatingE"] = mUtil.range(rating, 0, 9999);
			else
				o ["RatingE"] = mUtil.range(
					(o.Has("RatingE") ? o.GetInt("RatingE") : 0) + rating, 0, 9999);
			o ["RatingID"] = ratingID;
		} else {
			o ["RatingE"] = mUtil.range(rating, 0, 9999);
			o ["RatingID"] = ratingID;
		}

		// RatingDateがあれば加算するし、月日年違えば更新はしていく項目
		if (o.Has("RatingDate")) {
			// Each period total restarts if any coarser part of the stored date differs from now.
			// For example, a stored date of Dec 31 against a current Jan 1 resets all three
			// totals, while a date earlier the same day adds to all three.
			var date = mUtil.UnixTime2DateTime(o.GetLong("RatingDate"));
			if (date.Year != DateTime.UtcNow.Year)
				o ["RatingY"] = mUtil.range(rating, 0, 9999);
			else
				o ["RatingY"] = mUtil.range(
					(o.Has("RatingY") ? o.GetInt("RatingY") : 0) + rating, 0, 9999);

			if (date.Year != DateTime.UtcNow.Year || date.Month != DateTime.UtcNow.Month)
				o ["RatingM"] = mUtil.range(rating, 0, 9999);
			else
				o ["RatingM"] = mUtil.range(
					(o.Has("RatingM") ? o.GetInt("RatingM") : 0) + rating, 0, 9999);

			if (date.Year != DateTime.UtcNow.Year || date.Month != DateTime.UtcNow.Month || date.Day != DateTime.UtcNow.Day)
				o ["RatingD"] = mUtil.range(rating, 0, 9999);
			else
				o ["RatingD"] = mUtil.range(
					(o.Has("RatingD") ? o.GetInt("RatingD") : 0) + rating, 0, 9999);

			// The date is refreshed after every result, so the next call compares against this
			// one.
			o ["RatingDate"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
		} else {
			o ["RatingY"] = mUtil.range(rating, 0, 9999);
			o ["RatingM"] = mUtil.range(rating, 0, 9999);
			o ["RatingD"] = mUtil.range(rating, 0, 9999);
			o ["RatingDate"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);
		}

		o ["Version"] = mResource.Instance.scene.AppVersion;
		// Point only rises. For example, a stored 5000 with score 4000 keeps 5000.
		if (!o.Has("Point") || score > o.GetLong("Point"))
			o ["Point"] = score;
		o ["Talk"] = (int)talk;
		o ["Image"] = image;
		o ["Color"] = mLayout.transrateColor(color);
		o ["PlayBack"] = string.Empty;
		o ["GetGold"] = 0;
		o ["LoginTime"] = loginTime;
		o ["ScoutMap"] = scoutMap; // 攻略地図
		o ["Equipment"] = EquipmentData.GetEquipment2String(chara.equipment);
		o ["EquipmentName"] = chara.name;

		// スカウト位置の更新(GPSの影響を受けないように決定論的に定める。)
		mResource.Random.srand = new System.Random(GetSeed(ID + DateTime.UtcNow.ToShortDateString()));
		o.SetGeoPoint("Location", new KiiGeoPoint(
			GetLocation().Latitude,
			GetLocation().Longitude
		));

		return o;
	}

	/// <summary>
	/// Fills a new account with defaults, then builds the dependent cloud data.
	/// EquipmentData.InitData must come first because InitMetaData indexes its list. The final
	/// Update persists every field set here, including the URI that InitMetaData writes.
	/// </summary>
	public static void InitData(UserData data) {
		data.data ["Age"] = (int)3;
		data.data ["Sex"] = (int)1;
		data.data ["Gold"] = (int)0;
		data.data ["Prizm"] = (int)0;
		data.data ["ChargePrizm"] = (int)0;
		data.data ["MaxEquip"] = (int)100;
		data.data ["MaxAbility"] = (int)100;
		data.data ["MaxMusic"] = (int)100;
		data.data ["MaxFriend"] = (int)100;
		data.data ["MaxMessage"] = (int)100;
		data.data ["MaxRequest"] = (int)10;
		data.data ["PurchaseToken"] = string.Empty;
		data.data ["TutorialData"] = string.Empty;
		data.data ["AllowModeData"] = string.Empty;
		data.data ["VersionTerm"] = data.versionTerm;
		data.data ["TutorialMode"] = (int)TutorialController.Mode.FreePlay; // チュートリアルから
		data.data ["MaxEquipSet"] = Setting.InitUserData.MaxEquipSetCount;
		data.data ["AbilityRemove"] = (int)0;
		data.data ["MaxItem"] = (int)100;
		data.data ["MaxUnacquired"] = (int)10; // これでガチャは20回くらい回せる
		data.data ["Stamina"] = (int)mParams.getStamina(mParams.Exp2Level(0));
		data.data ["OffWin"] = (int)0; // オフライン対戦の戦績
		data.data ["OffDraw"] = (int)0;
		data.data ["OffLose"] = (int)0;
		data.data ["OnWin"] = (int)0; // オンライン対戦の戦績
		data.data ["OnDraw"] = (int)0;
		data.data ["OnLose"] = (int)0;
		data.data ["LastPaid"] = (int)0;
		// Schedules the first stamina recovery cureStaminaTime after now, in the same units as
		// DateTime2UnixTime.
		data.data ["ChargeTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow) + data.cureStaminaTime;

		data.data ["NewMessage"] = (int)0; // 新着メッセージ
		data.data ["NewFriendRequest"] = (int)0; // 新着フレンド申請
		data.data ["NewUnacquiredItem"] = (int)0; // 古いアイテム

		InitMetaData(data, EquipmentData.InitData(data));
		InitFriendData(data);
		InitMessageData(data);
		KiiCacheSystem.SupportCache(data.ID);
		KiiCacheSystem.RankingCache(data.ID);
		data.data.Update();
	}

	/// <summary>
	/// Creates the user's meta object only if none exists with ID == Username, so repeated calls
	/// don't create duplicates. On that early return, data.meta and URI are left unchanged.
	/// </summary>
	public static void InitMetaData(UserData data, List<KiiWrapperObject> equipment) {
		var query = new KiiQuery(KiiClause.Equals("ID", data.data.Username));
		var collection = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save)
			.Query(query, string.Empty, ModeData.SortMode.None);

		if (collection.Count > 0)
			return;

		var metaData = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.Save)
			.NewKiiObject();
		metaData ["ID"] = data.data.Username;
		metaData ["Name"] = data.data.GetString("Name");
		metaData ["Exp"] = (long)0;
		metaData ["Rating"] = (int)0;
		metaData ["Point"] = (long)0;
		metaData ["Rating"] = (int)0;
		metaData ["Point"] = (long)0;
		metaData ["PlayBack"] = string.Empty;
		metaData ["ScoutMap"] = string.Empty;
		metaData ["UseChara"] = (int)0;
		metaData ["Version"] = mResource.Instance.scene.AppVersion;
		metaData ["GetGold"] = 0;
		metaData ["LoginTime"] = mUtil.DateTime2UnixTime(DateTime.UtcNow);

		// Builds one equipment string per set. SecondEquipment and ThirdEquipment need at least
		// MaxEquipSetCount entries, and equipment must have an element for each index range
		// returns. Because i is always below MaxEquipSetCount, the first lookup is just
		// equipment[i].
		for (int i = 0; i < Setting.InitUserData.MaxEquipSetCount; ++i) {
			KiiWrapperObject equ_1 = equipment[mUtil.range(i, 0, Setting.InitUserData.MaxEquipSetCount)];
			KiiWrapperObject equ_2 = equipment[mUtil.range(Setting.InitUserData.SecondEquipment[i], 0, Setting.InitUserData.MaxEquipSetCount)];

			metaData ["Equipment" + (i + 1)] = EquipmentData.InitEquipment2String(equ_1, equ_2, Setting.InitUserData.ThirdEquipment[i]);
			metaData ["EquipmentName" + (i + 1)] = data.data.GetString("Name");
			//キャラクターカードの画像の設定
			if (i == 0) {
				// The first set's primary equipment supplies the card's image, color and talk
				// text.
				metaData ["Image"] = Setting.Equipment.Data [equ_1.GetString("ID")].image;
				metaData ["Color"] = mLayout.transrateColor(Setting.Equipment.Data [equ_1.GetString("ID")].color);
				metaData ["Talk"] = Setting.Equipment.Data [equ_1.GetString("ID")].text.talk;
			}
		}

		mResource.Random.srand = new System.Random(GetSeed(data.data.Username + DateTime.UtcNow.ToShortDateString())); // プレイのたびに位置が変わると嫌
		metaData.SetGeoPoint("Location", new KiiGeoPoint(
			GetLocation().Latitude,
			GetLocation().Longitude
		));

		// After saving, the object's URI is available. Storing it on the user record lets
		// GetMetaData skip its query next time.
		metaData.Save(KiiWrapper.SaveLevel.SaveAndKeep);

		//--------
		data.meta = metaData;
		data.data ["URI"] = metaData.Uri.ToString();
	}

	/// <summary>
	/// Grants every authenticated user create and query rights on this user's friend list bucket,
	/// so that others can add requests to it and read it.
	/// </summary>
	public static void InitFriendData(UserData data) {
		KiiWrapperBucket bucket = data.data.bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.SaveAndKeep);
		KiiBucketAcl acl;

		acl = bucket.Acl(BucketAction.CREATE_OBJECTS_IN_BUCKET);
		acl.Subject(KiiAnyAuthenticatedUser.Get()).Save(ACLOperation.GRANT);

		acl = bucket.Acl(BucketAction.QUERY_OBJECTS_IN_BUCKET);
		acl.Subject(KiiAnyAuthenticatedUser.Get()).Save(ACLOperation.GRANT);
	}

	/// <summary>
	/// Grants the same two rights on the message bucket, so that other users can post messages to
	/// this user.
	/// </summary>
	public static void InitMessageData(UserData data) {
		KiiWrapperBucket bucket = data.data.bucket(Setting.Bucket.User.MessageList, KiiWrapper.SaveLevel.SaveAndKeep);
		KiiBucketAcl acl;

		acl = bucket.Acl(BucketAction.CREATE_OBJECTS_IN_BUCKET);
		acl.Subject(KiiAnyAuthenticatedUser.Get()).Save(ACLOperation.GRANT);

		acl = bucket.Acl(BucketAction.QUERY_OBJECTS_IN_BUCKET);
		acl.Subject(KiiAnyAuthenticatedUser.Get()).Save(ACLOperation.GRANT);

	}
}
