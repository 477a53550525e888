/*
 * Wraps a signed-in user's cloud records as typed game state. The user record (data) holds the
 * wallet, capacity limits, match counters and tutorial strings. The per-user meta object holds
 * public profile, experience and login fields. The shared app object (apps) supplies server-tuned
 * limits and rates, stored as strings and parsed on each read. The constructor loads all three,
 * seeds the shared random generator once per UTC day, credits received gold and login bonuses,
 * then saves. redPrizm and redGold back up balances so Reburt can undo a spend until the next save
 * clears that backup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KiiCorp.Cloud.Storage;
using MiniJSON;
using UnityEngine;



public partial class UserData
{
    // ゲームデータキー
    public KiiWrapperUser data;
    /// <summary>
    /// Per-user meta object, opened by the URI stored on data or found by an ID query. It is null
    /// when no meta exists, and the constructor and several getters test for that.
    /// </summary>
    public KiiWrapperObject meta;
    /// <summary>
    /// Shared app settings taken from the cache system. Every value is read as a string and parsed
    /// with int.Parse in the getters below, so a non-numeric value makes the getter throw.
    /// </summary>
    public KiiWrapperObject apps;
    /// <summary>
    /// Per-user push topic; always null for guests, because GetTopicData returns null for them.
    /// </summary>
    public KiiWrapperTopic topic;

    /// <summary>
    /// Hash of the username from mUtil.sha256, set once in the constructor; getKey wraps it between
    /// two configured strings.
    /// </summary>
    public string key;

    // アップデート用
    public int getGoldTmp;
    /// <summary>
    /// Daily login prizm piece grant from the constructor. It stays 0 when the last login was on
    /// the same UTC day.
    /// </summary>
    public int getPrizmTmp;
    /// <summary>
    /// Streak bonus grant, set only on the login where the incremented LoginCount reaches
    /// continueBonusDay.
    /// </summary>
    public int getPrizmContinue;
    /// <summary>
    /// True only when this constructor call granted the daily bonus.
    /// </summary>
    public bool loginBonus;
    /// <summary>
    /// Map parsed from the meta MusicGameURIList JSON by getMusicGameList. Every save serialises it
    /// back through setMusicGameList, and the loader never leaves it null.
    /// </summary>
    public Dictionary<string, string> musicGameList;
    // 復活用のバックアップ
    public int reburtPrizmCharge;
    /// <summary>
    /// Balances from before the last spend, written by redPrizm and redGold. A value of -1 means no
    /// backup; every save and every Reburt call put all three back to -1.
    /// </summary>
    public int reburtPrizmFree;
    public int reburtGold;
    /// <summary>
    /// isSmartPass as stored before this session's Update overwrites it from the scene flag.
    /// </summary>
    public bool prevSmartPass;

    /// <summary>
    /// Filled outside the constructor. chara indexes it by useChara, and the party point getters
    /// aggregate over it.
    /// </summary>
    public List<CharaData> charaData;
    public MusicList musicList; // 外で初期化してあげて

    // ランダムシード
    public int seed;

    /// <summary>
    /// The load order matters. The cache is initialised with AuthID before apps and meta are read,
    /// and meta must exist before prevSmartPass, the topic and the new-counts query. Adjust and the
    /// bonus logic run only after meta is known. Progress is reported to the TitleProcess entry in
    /// three steps, and only when that entry exists.
    /// </summary>
    public UserData(KiiWrapperUser data, bool initLoad = true)
    {
        if (mResource.Progress.chk("TitleProcess"))
            mResource.Progress.set("TitleProcess", 0.1f);

        this.data = data;
        key = mUtil.sha256(this.data.Username);
        // The second argument is false for guests and when the caller passes initLoad as false.
        KiiCacheSystem.Init(AuthID, !isGuest && initLoad);
        apps = KiiCacheSystem.AppCache();
        meta = GetMetaData(this.data);
        prevSmartPass = isSmartPass;
        topic = GetTopicData(this.data);
        // New message, friend request and unacquired counts are queried only for a non-guest with
        // meta on an initial load.
        GetNewCount(this.data, meta != null && !isGuest && initLoad);

        if (mResource.Progress.chk("TitleProcess"))
            mResource.Progress.set("TitleProcess", 0.15f);

        // 一日ごとに決まるシード
        seed = GetSeed(ID + DateTime.UtcNow.ToShortDateString());
        // The same ID and UTC date always give the same seed. Every load on a given day therefore
        // starts the shared random from the same sequence, including the login bonus draws below.
        mResource.Random.srand = new System.Random(seed);
        // Refreshes the stored location from the device's current coordinates; this is a no-op
        // when meta is null.
        location = GetLocation();
        charaData = new List<CharaData>();
        deviceName = mResource.Instance.ModelName;
        // Adjust runs before any save, so a raised equip set limit or a replaced tutorial mode is
        // written by the next Update.
        Adjust();
        getMusicGameList();
        // No spend has happened yet, so there is no backup to restore.
        reburtGold = reburtPrizmCharge = reburtPrizmFree = -1;

        // Guests and users without meta get no gold transfer, no login bonus and no save here.
        if (meta != null && !isGuest)
        {
            var changed = false;

            // 他のユーザーから受け取ったゴールド
            if (getGold > 0)
            {
                // Gold sent by other users piles up in meta GetGold. It is credited once, bounded
                // to 0..maxGold, and then zeroed. For example, gold 900 with GetGold 200 and
                // maxGold 1000 gives gold 1000, and the extra 100 is dropped.
                getGoldTmp = getGold;
                gold = mUtil.range(gold + getGold, 0, maxGold);
                getGold = 0;
                changed = true;
            }

            // ログインボーナス
            if (mUtil.UnixTime2DateTime(loginTime).ToShortDateString() != DateTime.UtcNow.ToShortDateString())
            {
                // The bonus fires when the date string of the last rewarding login differs from
                // today's UTC date string. A meta without LoginTime reads as now, so it gets no
                // bonus.
                loginBonus = true;
                // Drawn from the shared random between half of LoginBonusPrizm (truncated) and
                // LoginBonusPrizm, then multiplied when the scene's isSmartPath is set. For
                // example, a setting of 7 gives a lower bound of 3.
                getPrizmTmp = mResource.Random.range((int)(loginBonusPrizm / 2f), loginBonusPrizm) * (mResource.Instance.scene.isSmartPath ? Setting.InitUserData.SmartPassPrizmPiece : 1);
                // Gold and pieces are each bounded by their server maximum, so any grant above the
                // cap is lost.
                gold = mUtil.range(gold + loginBonusGold, 0, maxGold);
                prizm_piece = mUtil.range(prizm_piece + getPrizmTmp, 0, maxPrizmPiece);

                // 連続ログイン
                if (mUtil.UnixTime2DateTime(loginTime).ToShortDateString() == DateTime.UtcNow.AddDays(-1).ToShortDateString())
                {
                    // The streak grows only when the last rewarding login was exactly yesterday in
                    // UTC. When the incremented count reaches continueBonusDay, it pays out and
                    // restarts at 0; with 7, the seventh consecutive increment pays.
                    continueLogin = continueLogin + 1;
                    if (continueLogin >= continueBonusDay)
                    {
                        continueLogin = 0;
                        getPrizmContinue = mResource.Random.range((int)(continueBonusPrizm / 2f), continueBonusPrizm) * (mResource.Instance.scene.isSmartPath ? Setting.InitUserData.SmartPassPrizmPiece : 1);
                        prizm_piece = mUtil.range(prizm_piece + getPrizmContinue, 0, maxPrizmPiece);
                    }
                }
                // Any daily bonus forces a full save, even when no streak bonus was paid.
                changed = true;
            }

            if (changed)
            {
                // LoginTime is stamped only when something was granted, so the next day's
                // comparison is made against this login.
                loginTime = mUtil.DateTime2UnixTime(DateTime.UtcNow);
                // Saves both the user record and meta, which also clears the spend backup.
                Update(KiiWrapper.SaveLevel.SaveAndKeep);
            }
            else
            {
                // With nothing granted, only meta is saved, refreshing version, device and
                // location.
                UpdateMeta(KiiWrapper.SaveLevel.Save);
            }
        }

        // Guests always start the session with no currency and full stamina, whatever the record
        // holds. Nothing here saves that state.
        if (isGuest)
        {
            gold = 0;
            prizm_charge = 0;
            prizm_free = 0;
            stamina = maxStamina;
        }

        if (mResource.Progress.chk("TitleProcess"))
            mResource.Progress.set("TitleProcess", 0.2f);
    }

    /// <summary>
    /// Divisor applied by the capacity getters (maxEquipment, maxItem and others). At 1 they return
    /// the stored values; at 2, a stored MaxEquip of 100 reads as 50.
    /// </summary>
    public static int TestModeInt = 1;

    /// <summary>
    /// Reads the flag set by setGuestFlag. A missing record or a missing flag means a regular user.
    /// </summary>
    public bool isGuest
    {
        get
        {
            if (data == null || !data.Has("isGuest"))
                return false;

            return data.GetBoolean("isGuest");
        }
    }

    /// <summary>
    /// Raises the stored equip set limit to the configured count but never lowers it. A user whose
    /// tutorial mode is None is moved to Main with sequence 99. The mode must be assigned first,
    /// because changing the mode resets tutorialModeSeq to 0.
    /// </summary>
    public void Adjust()
    {
        // 上限増えてたら調整する
        if (maxEquipSet < Setting.InitUserData.MaxEquipSetCount)
        {
            maxEquipSet = Setting.InitUserData.MaxEquipSetCount;
        }

        if (tutorialMode == TutorialController.Mode.None)
        {
            tutorialMode = TutorialController.Main;
            tutorialModeSeq = 99;
        }
    }

    /// <summary>
    /// Reloads the user record and meta, then puts back the stamina, charge time, character choice,
    /// tutorial and allowed-mode values captured beforehand. This keeps local values that were
    /// never saved from being replaced by the reload. Those values are read and written through
    /// mResource.User.
    /// </summary>
    public void Refresh(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
    {
        // これは保存しない
        var tutorial = mResource.User.tutorialData;
        var allowMode = mResource.User.allowMode;
        var stamina = mResource.User.stamina;
        var chargeTime = mResource.User.chargeTime;
        var useChara = mResource.User.useChara;

        // The user record is reloaded before meta, and both are reloaded before the music list is
        // parsed again from the fresh meta.
        data.Refresh();
        meta.Refresh(level);
        getMusicGameList();

        mResource.User.stamina = stamina;
        mResource.User.chargeTime = chargeTime;
        mResource.User.useChara = useChara;

        mResource.User.tutorialData = tutorial;
        mResource.User.allowMode = allowMode;

        // Adjust runs again because the reload can bring back an older equip set limit or a None
        // tutorial mode.
        Adjust();
    }
    /// <summary>
    /// Stamps the device name, app version and the scene's smart pass flag, and fills Name from
    /// Displayname when Name is missing. The music list and location are written into the records,
    /// and then the user record and meta are saved at the given level. Once this returns, Reburt
    /// can no longer undo an earlier spend.
    /// </summary>
    public void Update(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
    {
        deviceName = mResource.Instance.ModelName;

        meta["Version"] = mResource.Instance.scene.AppVersion;
        isSmartPass = mResource.Instance.scene.isSmartPath;

        //--------
        // 他ゲーム対応
        if (!data.Has("Name"))
        {
            data["Name"] = data.Displayname;
        }

        //--------
        // ゲームデータの読み込みとアップデート
        setMusicGameList();

        location = GetLocation();

        // The user record is saved before meta. Only the meta save receives the level argument.
        data.Update();
        meta.Save(level);

        // 復活ボタン押して保存したらそのキーは破棄
        reburtGold = reburtPrizmCharge = reburtPrizmFree = -1;
    }
    /// <summary>
    /// Stamps the same fields as Update but saves only meta. Device and Name on the user record are
    /// changed in memory and stay unsaved until a later Update. The smart pass flag is not touched.
    /// </summary>
    public void UpdateMeta(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
    {
        deviceName = mResource.Instance.ModelName;

        meta["Version"] = mResource.Instance.scene.AppVersion;

        //--------
        // 他ゲーム対応
        if (!data.Has("Name"))
        {
            data["Name"] = data.Displayname;
        }

        //--------
        // ゲームデータの読み込みとアップデート
        setMusicGameList();

        location = GetLocation();

        meta.Save(level);

        // 復活ボタン押して保存したらそのキーは破棄
        reburtGold = reburtPrizmCharge = reburtPrizmFree = -1;
    }
    /// <summary>
    /// Stamps fields like UpdateMeta, but saves through the underlying object's callback-based Save
    /// instead of the wrapper's level-based save. The result is not reported back, and the spend
    /// backup is cleared right after the call.
    /// </summary>
    public void UpdateMetaInMain(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.Save)
    {
        deviceName = mResource.Instance.ModelName;

        meta["Version"] = mResource.Instance.scene.AppVersion;

        //--------
        // 他ゲーム対応
        if (!data.Has("Name"))
        {
            data["Name"] = data.Displayname;
        }

        //--------
        // ゲームデータの読み込みとアップデート
        setMusicGameList();

        location = GetLocation();

        // メタデータのみ、まとめて保存しない
        meta.origin.Save((updatedObj, e) =>
        {
            if (e != null)
                return;

        });

        // 復活ボタン押して保存したらそのキーは破棄
        reburtGold = reburtPrizmCharge = reburtPrizmFree = -1;
    }
    /// <summary>
    /// Adds the integer from mUtil.String2Int(ID) to the UTC day, month and year. Callers append
    /// the date string to ID, so both the text and the sum change from day to day.
    /// </summary>
    public static int GetSeed(string ID)
    {
        return mUtil.String2Int(ID) + DateTime.UtcNow.Day + DateTime.UtcNow.Month + DateTime.UtcNow.Year;
    }

    /// <summary>
    /// Builds a point from the device coordinates held on mResource.Instance.
    /// </summary>
    public static KiiGeoPoint GetLocation()
    { // 位置情報の更新
        return new KiiGeoPoint(
            mResource.Instance.Latitude,
            mResource.Instance.Longitude
        );
    }

    /// <summary>
    /// Opens a bucket under the user record with the plain Save level.
    /// </summary>
    public KiiWrapperBucket Bucket(string key)
    {
        return data.bucket(key, KiiWrapper.SaveLevel.Save);
    }

    /// <summary>
    /// Key for local storage: the username hash placed between two configured strings.
    /// </summary>
    public string getKey()
    {
        return Setting.Main.LocalCryptString_1 + key + Setting.Main.LocalCryptString_2;
    }

    /// <summary>
    /// Marks the record in memory only; the caller must save it.
    /// </summary>
    public static KiiWrapperUser setGuestFlag(KiiWrapperUser data)
    {
        data["isGuest"] = true;
        return data;
    }

    /// <summary>
    /// Any non-empty ServiceState on the app settings means maintenance. NewAppData stores it as
    /// empty.
    /// </summary>
    public bool isMentainance
    {
        get
        {
            return !string.IsNullOrEmpty(apps.GetString("ServiceState"));
        }
    }

    public string ID { get { return data.Username; } }
    /// <summary>
    /// The user URI with the kiicloud users prefix removed. The constructor uses it as the cache
    /// system key.
    /// </summary>
    public string AuthID { get { return data.Uri.ToString().Replace("kiicloud://users/", string.Empty); } }

    /// <summary>
    /// Stored as 1 or 0 under Reset; a missing key reads as false.
    /// </summary>
    public bool AutoReset
    {
        get
        {
            if (!data.Has("Reset"))
                return false;

            return data.GetInt("Reset") > 0;
        }
        set
        {
            data["Reset"] = (value ? 1 : 0);
        }
    }
    public bool verified
    {
        get
        {
            return data.EmailVerified;
        }
    }
    /// <summary>
    /// Prefers the stored Name. Otherwise it returns Displayname with every double underscore
    /// removed.
    /// </summary>
    public string name
    {
        get
        {
            if (data.Has("Name"))
                return data.GetString("Name");

            return data.Displayname.Replace("__", string.Empty);
        }
    }
    public string image
    {
        get
        {
            return meta.GetString("Image");
        }
        set
        {
            meta["Image"] = value;
        }
    }
    /// <summary>
    /// Parsed from the meta Color string by mLayout.transrateColor. CloneMetaData turns it back
    /// into a string with the same helper.
    /// </summary>
    public Color color
    {
        get
        {
            return mLayout.transrateColor(meta.GetString("Color"));
        }
    }

    /// <summary>
    /// Enums are stored as their int values and cast back on read.
    /// </summary>
    public mParams.AGE age { get { return (mParams.AGE)data.GetInt("Age"); } set { data["Age"] = (int)value; } }
    public mParams.SEX sex { get { return (mParams.SEX)data.GetInt("Sex"); } set { data["Sex"] = (int)value; } }
    public mParams.TALK talk { get { return (mParams.TALK)meta.GetInt("Talk"); } set { meta["Talk"] = (int)value; } }

    /// <summary>
    /// The getter falls back to the live device position when meta has no Location. The setter does
    /// nothing while meta is null.
    /// </summary>
    public KiiGeoPoint location
    {
        get
        {
            if (!meta.Has("Location")) { return new KiiGeoPoint(mResource.Instance.Latitude, mResource.Instance.Longitude); }

            return meta.GetGeoPoint("Location");
        }
        set
        {
            if (meta != null)
                meta.SetGeoPoint("Location", value);
        }
    }
    /// <summary>
    /// A null or empty email both read as an empty string.
    /// </summary>
    public string mail
    {
        get
        {
            if (string.IsNullOrEmpty(data.Email))
                return string.Empty;

            return data.Email;
        }
    }
    /// <summary>
    /// Overwritten with the current model name by every Update and meta save.
    /// </summary>
    public string deviceName
    {
        get
        {
            if (data.Has("Device"))
                return data.GetString("Device");

            return string.Empty;
        }
        set
        {
            data["Device"] = value;
        }
    }

    /// <summary>
    /// Gold sent by other users and not yet credited. The constructor moves it into gold, and
    /// CloneMetaData writes 0 here on the copy.
    /// </summary>
    public int getGold
    {
        get
        {
            if (meta == null || !meta.Has("GetGold")) { return 0; }

            return (int)meta.GetInt("GetGold");
        }
        set
        {
            meta["GetGold"] = value;
        }
    }

    /// <summary>
    /// Unix time of the last rewarding login. Without meta or the key it reads as now, which
    /// suppresses the daily bonus. Writes are dropped while meta is null.
    /// </summary>
    public long loginTime
    {
        get
        {
            if (meta == null || !meta.Has("LoginTime"))
                return mUtil.DateTime2UnixTime(DateTime.UtcNow);

            return meta.GetLong("LoginTime");
        }
        set
        {
            if (meta == null)
                return;

            meta["LoginTime"] = value;
        }
    }
    /// <summary>
    /// Consecutive-day counter. It reads 0 without meta and ignores writes while meta is null.
    /// </summary>
    public int continueLogin
    {
        get
        {
            if (meta == null || !meta.Has("LoginCount")) { return 0; }

            return (int)meta.GetInt("LoginCount");
        }
        set
        {
            if (meta == null)
                return;

            meta["LoginCount"] = value;
        }
    }

    /// <summary>
    /// The app values are strings, such as "100" from NewAppData, and are parsed again on every
    /// read.
    /// </summary>
    public int loginBonusGold
    {
        get
        { // 毎日のログインボーナス
            return int.Parse(apps.GetString("LoginBonusGold"));
        }
    }
    public int loginBonusPrizm { get { return int.Parse(apps.GetString("LoginBonusPrizm")); } }
    public int continueBonusPrizm { get { return int.Parse(apps.GetString("ContinueBonusPrizm")); } }
    public int continueBonusDay { get { return int.Parse(apps.GetString("ContinueBonusDay")); } }

    /// <summary>
    /// Last ad time; it reads 0 without the key or without the record.
    /// </summary>
    public long adTime
    {
        get
        {
            if (data == null || data.Has("AdShowTime") == false)
                return 0;

            return data.GetLong("AdShowTime");
        }
        set
        {
            if (data == null)
                return;

            data["AdShowTime"] = value;
        }
    }
    /// <summary>
    /// True when the last ad time falls on a different UTC day from today, the user is not a guest,
    /// no tutorial is running, and the app offers at least one ad reward. Everything is read
    /// through mResource.User. An adTime of 0 converts to the Unix epoch date, so a user who never
    /// saw an ad qualifies.
    /// </summary>
    public bool isFukubiki
    {
        get
        {
            return mUtil.UnixTime2DateTime(mResource.User.adTime).ToString("yyyyMMdd") != DateTime.UtcNow.ToString("yyyyMMdd") && !isGuest && !TutorialController.isTutorial() && mResource.User.adGetItem.Count > 0;
        }
    }

    public long exp
    {
        get
        {
            return meta.GetLong("Exp");
        }
        set
        {
            meta["Exp"] = value;
        }
    }
    /// <summary>
    /// Experience needed for the server-set MaxLevel, computed by mParams.Level2Exp.
    /// </summary>
    public long maxExp
    {
        get
        {
            return mParams.Level2Exp(maxLevel);
        }
    }
    /// <summary>
    /// Derived from exp on every read; rank, equipCount and the stamina cap all follow from it.
    /// </summary>
    public int level
    {
        get
        {
            return mParams.Exp2Level(exp);
        }
    }
    public int maxLevel
    {
        get
        {
            return int.Parse(apps.GetString("MaxLevel"));
        }
    }
    public mParams.RANK rank
    {
        get
        {
            return mParams.getClass(level);
        }
    }
    public int equipCount
    {
        get
        {
            return mParams.getEquipCount(level);
        }
    }

    /// <summary>
    /// Free prizm, which redPrizm spends before charged prizm.
    /// </summary>
    public int prizm_free { get { return data.GetInt("Prizm"); } set { data["Prizm"] = value; } }
    public int prizm_charge
    {
        get
        {
            if (!data.Has("ChargePrizm"))
                return 0;

            return data.GetInt("ChargePrizm");
        }
        set
        {
            data["ChargePrizm"] = value;
        }
    }
    public int prizm_piece
    {
        get
        {
            if (!data.Has("PiecePrizm"))
                return 0;

            return data.GetInt("PiecePrizm");
        }
        set
        {
            data["PiecePrizm"] = value;
        }
    }
    public int maxPrizm
    {
        get
        {
            return int.Parse(apps.GetString("MaxPrizm"));
        }
    }

    public int gold { get { return data.GetInt("Gold"); } set { data["Gold"] = value; } }
    public int maxGold
    {
        get
        {
            return int.Parse(apps.GetString("MaxGold"));
        }
    }
    public int maxPrizmPiece
    {
        get
        {
            return int.Parse(apps.GetString("MaxPrizmPiece"));
        }
    }

    /// <summary>
    /// A stored value above the current level's cap reads as the cap, but the stored value is not
    /// lowered. Negative values pass through unchanged, and staminaReduce relies on that.
    /// </summary>
    public int stamina
    {
        get
        {
            if (data.GetInt("Stamina") > mParams.getStamina(level))
            {
                return mParams.getStamina(level);
            }
            return data.GetInt("Stamina");
        }
        set
        {
            data["Stamina"] = value;
        }
    }
    public int maxStamina
    {
        get
        {
            return mParams.getStamina(level);
        }
    }
    // 練習ボーナス分
    public int useStamina
    {
        get
        {
            if (mResource.Instance.scene.TestMode || mResource.Instance.scene.DemoMode)
                return 0;

            return int.Parse(apps.GetString("Stamina"));
        }
    }
    public int cureStamina
    {
        get
        {
            return int.Parse(apps.GetString("CureStamina"));
        }
    }
    /// <summary>
    /// Defaults to 10 when the app record has no MultiScoutPriceDown.
    /// </summary>
    public int multiScoutPrice
    {
        get
        {
            if (!apps.Has("MultiScoutPriceDown"))
                return 10;

            return int.Parse(apps.GetString("MultiScoutPriceDown"));
        }
    }
    public int cureStaminaTime
    {
        get
        {
            return int.Parse(apps.GetString("CureStaminaTime"));
        }
    }

    /// <summary>
    /// Falls back to the configured URL when the app record has no NewInfomation.
    /// </summary>
    public string newInfomationURL
    {
        get
        {
            if (!apps.Has("NewInfomation"))
                return Setting.www.NewInfomationURL;

            return apps.GetString("NewInfomation");
        }
    }

    /// <summary>
    /// Matches the 9999 bound that CloneMetaData applies to ratings.
    /// </summary>
    public int maxRating { get { return 9999; } }

    // 広告で入手できる報酬の残り、第0引数：wwwからの取得、第1引数：値
    public List<string> adGetItem
    {
        get
        {
            if (!apps.Has("AdGetItem") || string.IsNullOrEmpty(apps.GetString("AdGetItem")))
                return new List<string>();

            // Splits on commas with no trimming; the NewAppData default yields three entries.
            return new List<string>(apps.GetString("AdGetItem").Split(new char[] { "," [0] }));
        }
    }

    /// <summary>
    /// Parses the meta JSON as an object and stores each value in its ToString form, keeping nulls
    /// as null. No meta, no key, or JSON that is not an object all leave an empty map.
    /// </summary>
    public void getMusicGameList()
    {
        if (meta == null || !meta.Has("MusicGameURIList"))
        {
            musicGameList = new Dictionary<string, string>();
            return;
        }

        var parsed = Json.Deserialize(meta.GetString("MusicGameURIList")) as Dictionary<string, object>;
        musicGameList = parsed == null ? null : parsed.ToDictionary(p => p.Key, p => p.Value == null ? null : p.Value.ToString());

        if (musicGameList == null)
            musicGameList = new Dictionary<string, string>();
    }
    /// <summary>
    /// Writes the map into meta, to be sent by the next save; skipped while meta is null.
    /// </summary>
    public void setMusicGameList()
    {
        if (meta == null)
            return;

        meta["MusicGameURIList"] = Json.Serialize(musicGameList);
    }

    /// <summary>
    /// Reads as an empty string when unset. CloneMetaData copies it into the public copy.
    /// </summary>
    public string scoutMap
    {
        get
        {
            if (!meta.Has("ScoutMap"))
                return string.Empty;

            return meta.GetString("ScoutMap");

        }
        set
        {
            meta["ScoutMap"] = value;
        }
    }
    /// <summary>
    /// Spends free prizm first and then charged prizm, after backing up both for Reburt. Returns
    /// the part taken from the charged balance. For example, free 3, charge 10 and count 5 end with
    /// free 0, charge 8, and a return of 2. Charged prizm is floored at 0.
    /// </summary>
    public int redPrizm(int count)
    {
        int redPrizm = 0;

        // バックアップ
        reburtPrizmCharge = prizm_charge;
        reburtPrizmFree = prizm_free;

        prizm_free = prizm_free - count;

        if (prizm_free < 0)
        {
            prizm_charge = prizm_charge + prizm_free;
            redPrizm = -prizm_free;

            prizm_free = 0;

            if (prizm_charge < 0)
                prizm_charge = 0;
        }

        return redPrizm;
    }
    /// <summary>
    /// Backs up gold for Reburt, then subtracts with no lower bound and returns the new balance.
    /// </summary>
    public int redGold(int count)
    {
        // バックアップ
        reburtGold = gold;
        gold = gold - count;

        return gold;
    }

    /// <summary>
    /// Restores only the balances that have a backup (values of 0 or more), then clears all three,
    /// so a second call changes nothing.
    /// </summary>
    public void Reburt()
    {
        // 所持金を復活前にする
        if (reburtGold >= 0)
            gold = reburtGold;

        if (reburtPrizmCharge >= 0)
            prizm_charge = reburtPrizmCharge;

        if (reburtPrizmFree >= 0)
            prizm_free = reburtPrizmFree;

        // 情報は消しておく
        reburtGold = reburtPrizmCharge = reburtPrizmFree = -1;
    }

    public int musicSelect
    {
        get
        {
            return int.Parse(apps.GetString("MusicSelectCount"));
        }
    }

    /// <summary>
    /// App version stored on meta, defaulting to the running version. Every save overwrites it.
    /// </summary>
    public int version
    {
        get
        {
            if (!meta.Has("Version"))
                return mResource.Instance.scene.AppVersion;

            return meta.GetInt("Version");
        }
    }

    /// <summary>
    /// Server-published version numbers for each platform; each defaults to 1 when the key is
    /// missing.
    /// </summary>
    public int versionAndroid
    {
        get
        {
            if (!apps.Has("VersionAndroid"))
                return 1;

            return int.Parse(apps.GetString("VersionAndroid"));
        }
    }
    public int versioniPhone
    {
        get
        {
            if (!apps.Has("VersionIPhone"))
                return 1;

            return int.Parse(apps.GetString("VersionIPhone"));
        }
    }
    /// <summary>
    /// Current terms version from the server, default 1. readTerm holds the version the user has
    /// recorded, also defaulting to 1.
    /// </summary>
    public int versionTerm
    {
        get
        {
            if (!apps.Has("VersionTerm"))
                return 1;

            return int.Parse(apps.GetString("VersionTerm"));
        }
    }
    public int readTerm
    {
        get
        {
            if (!data.Has("VersionTerm"))
                return 1;

            return data.GetInt("VersionTerm");
        }
        set
        {
            data["VersionTerm"] = value;
        }
    }

    /// <summary>
    /// Stored as 1 or 0 under IsAuSmartPass; Update copies the scene's flag into it.
    /// </summary>
    public bool isSmartPass
    {
        get
        {
            if (!data.Has("IsAuSmartPass"))
                return false;

            return data.GetInt("IsAuSmartPass") > 0;
        }
        set
        {
            if (value) data["IsAuSmartPass"] = 1;
            else data["IsAuSmartPass"] = 0;
        }
    }

    /// <summary>
    /// With no stored value, each read returns a random music, so repeated reads can differ. The
    /// setter ignores empty values and the two fixed IDs M0000001 and M9999999.
    /// </summary>
    public string LastPlayMusic
    {
        get
        {
            // 最後に遊んだのがまだない場合はランダムに
            if (!meta.Has("LastPlayMusic"))
                return Setting.Music.GetRandom();

            return meta.GetString("LastPlayMusic");
        }
        set
        {
            if (string.IsNullOrEmpty(value))
                return;

            if (value == "M0000001")
                return;

            if (value == "M9999999")
                return;

            meta["LastPlayMusic"] = value;
        }
    }
    /// <summary>
    /// The getter averages live charaData without the stamina factor. The setter writes
    /// PartyPointAvg to meta, which this getter does not read.
    /// </summary>
    public int PartyPointAvg
    {
        get
        {
            float total = 0;

            foreach (var data in charaData)
                total += data.partyPoint;

            return (int)(total / charaData.Count);
        }
        set
        {
            meta["PartyPointAvg"] = value;
        }
    }
    public string bgImage
    {
        get
        {
            if (!apps.Has("BGImage"))
                return Setting.InitUserData.InitBGImage;

            return Setting.InitUserData.InitBGImage;
        }
    }

    public int rareProb
    {
        get
        {
            return int.Parse(apps.GetString("RareItemProb"));
        }
    }
    public int emptyProb
    {
        get
        {
            return int.Parse(apps.GetString("EmptyItemProb"));
        }
    }

    public int rareMaxProb
    {
        get
        {
            return int.Parse(apps.GetString("RareItemProbMax"));
        }
    }
    public int emptyMinProb
    {
        get
        {
            return int.Parse(apps.GetString("EmptyItemProbMin"));
        }
    }

    public int prizmProb
    {
        get
        {
            return int.Parse(apps.GetString("PrizmPieceProb"));
        }
    }

    public int countGacha { get { return 3; } }
    public int rareGacha
    {
        get
        {
            return int.Parse(apps.GetString("RareGachaProb"));
        }
    }

    public long lastPaid
    {
        get
        {
            return data.GetLong("LastPaid");
        }
        set
        {
            data["LastPaid"] = value;
        }
    }
    public long lastReview
    {
        get
        {
            if (!data.Has("LastReview"))
                return -1;

            return data.GetLong("LastReview");
        }
        set
        {
            data["LastReview"] = value;
        }
    }

    public int useChara
    {
        get
        {
            return meta.GetInt("UseChara");
        }
        set
        {
            meta["UseChara"] = value;
        }
    }
    /// <summary>
    /// The current character, chosen by the meta UseChara index. loadSaveData applies a saved index
    /// only when it is within charaData.
    /// </summary>
    public CharaData chara { get { return charaData[useChara]; } }

    /// <summary>
    /// Mean party point scaled by staminaReduce. For example, points 100 and 200 with stamina -20
    /// give (300 × 0.8) / 2 = 120. Null or empty charaData gives 0.
    /// </summary>
    public int partyPoint
    {
        get
        {
            if (charaData == null || charaData.Count < 1)
                return 0;

            // チーム値の算出
            var total = 0;
            foreach (var pair in charaData)
                total += pair.partyPoint;

            return (int)((total * staminaReduce()) / charaData.Count);
        }
    }
    /// <summary>
    /// The highest party point, starting from 0. The setter writes PartyPointHigh to meta, which
    /// the getter does not read.
    /// </summary>
    public int partyPointHigher
    {
        get
        {
            if (charaData == null || charaData.Count < 1)
                return 0;

            // チーム値の算出
            var high = 0;
            foreach (var pair in charaData)
            {
                if (pair.partyPoint > high)
                    high = pair.partyPoint;
            }

            return high;
        }
        set
        {
            meta["PartyPointHigh"] = value;
        }
    }
    /// <summary>
    /// Starts from twice the stamina-scaled average and keeps the lowest value. For example, points
    /// 100 and 200 at full stamina start at 300 and end at 100.
    /// </summary>
    public int partyPointLower
    {
        get
        {
            if (charaData == null || charaData.Count < 1)
                return 0;
            var low = partyPoint * 2;

            // チーム値の算出
            foreach (var pair in charaData)
            {
                if (pair.partyPoint < low)
                    low = pair.partyPoint;
            }

            return low;
        }
        set
        {
            meta["PartyPointLow"] = value;
        }
    }
    /// <summary>
    /// The factor is 1.0 for stamina of 0 or more. Negative stamina lowers it linearly, so -30
    /// gives 0.7, and anything at or below -100 gives 0.0.
    /// </summary>
    public float staminaReduce()
    {
        return (100 + mUtil.range(stamina, -100, 0)) / 100.0f;
    }

    /// <summary>
    /// InitData sets this to now plus CureStaminaTime, and Refresh keeps the local value across
    /// reloads.
    /// </summary>
    public long chargeTime
    {
        get
        {
            return data.GetLong("ChargeTime");
        }
        set
        {
            data["ChargeTime"] = value;
        }
    }

    /// <summary>
    /// Offline and online match results, zeroed by InitData.
    /// </summary>
    public int offWin
    {
        get
        {
            return data.GetInt("OffWin");
        }
        set
        {
            data["OffWin"] = value;
        }
    }
    public int offDraw
    {
        get
        {
            return data.GetInt("OffDraw");
        }
        set
        {
            data["OffDraw"] = value;
        }
    }
    public int offLose
    {
        get
        {
            return data.GetInt("OffLose");
        }
        set
        {
            data["OffLose"] = value;
        }
    }
    public int onWin
    {
        get
        {
            return data.GetInt("OnWin");
        }
        set
        {
            data["OnWin"] = value;
        }
    }
    public int onDraw
    {
        get
        {
            return data.GetInt("OnDraw");
        }
        set
        {
            data["OnDraw"] = value;
        }
    }
    public int onLose
    {
        get
        {
            return data.GetInt("OnLose");
        }
        set
        {
            data["OnLose"] = value;
        }
    }

    /// <summary>
    /// Stored capacity divided by TestModeInt.
    /// </summary>
    public int maxEquipment
    {
        get
        {
            return data.GetInt("MaxEquip") / TestModeInt;
        }
        set
        {
            data["MaxEquip"] = value;
        }
    }
    public int maxAbility
    {
        get
        {
            return data.GetInt("MaxAbility") / TestModeInt;
        }
        set
        {
            data["MaxAbility"] = value;
        }
    }
    public int maxItem
    {
        get
        {
            return data.GetInt("MaxItem") / TestModeInt;
        }
        set
        {
            data["MaxItem"] = value;
        }
    }
    public int maxMusic
    {
        get
        {
            return data.GetInt("MaxMusic") / TestModeInt;
        }
        set
        {
            data["MaxMusic"] = value;
        }
    }
    public int maxUnacquired
    {
        get
        {
            return data.GetInt("MaxUnacquired") / TestModeInt;
        }
        set
        {
            data["MaxUnacquired"] = value;
        }
    }
    /// <summary>
    /// A missing key reads as the configured count, so Adjust finds no shortfall for such users and
    /// writes nothing.
    /// </summary>
    public int maxEquipSet
    {
        get
        {
            // 過去のユーザーも同じテーブルを見るから、未定義はセットで警告だすと死ぬ
            if (!data.Has("MaxEquipSet"))
                return Setting.InitUserData.MaxEquipSetCount;

            return data.GetInt("MaxEquipSet");
        }
        set
        {
            data["MaxEquipSet"] = value;
        }
    }
    public int maxFriend
    {
        get
        {
            return data.GetInt("MaxFriend") / TestModeInt;
        }
        set
        {
            data["MaxFriend"] = value;
        }
    }
    public int maxMessage
    {
        get
        {
            return data.GetInt("MaxMessage") / TestModeInt;
        }
        set
        {
            data["MaxMessage"] = value;
        }
    }
    public int maxRequest
    {
        get
        {
            return data.GetInt("MaxRequest") / TestModeInt;
        }
        set
        {
            data["MaxRequest"] = value;
        }
    }
    public int abilityRemove
    {
        get
        {
            return data.GetInt("AbilityRemove");
        }
        set
        {
            data["AbilityRemove"] = value;
        }
    }

    /// <summary>
    /// Recomputed by GetNewCount on an initial load.
    /// </summary>
    public int newMessage
    {
        get
        {
            return data.GetInt("NewMessage");
        }
        set
        {
            data["NewMessage"] = value;
        }
    }
    public int newFriendRequest
    {
        get
        {
            return data.GetInt("NewFriendRequest");
        }
        set
        {
            data["NewFriendRequest"] = value;
        }
    }

    // アンロック中のアイテム数
    public int unacquiredItem
    {
        get
        {
            return data.GetInt("NewUnacquiredItem");
        }
        set
        {
            data["NewUnacquiredItem"] = value;
        }
    }

    /// <summary>
    /// Ranked from the stamina-free average party point and the current level.
    /// </summary>
    public int networkRank
    {
        get
        {
            return mParams.getNetworkRank(PartyPointAvg, level);
        }
    }

    /// <summary>
    /// A comma-separated list of id= entries; a missing key reads as empty.
    /// </summary>
    public string tutorialData
    {
        get
        {
            if (!data.Has("TutorialData"))
                if (tutorialMode == TutorialController.Main)
                    return string.Empty;
                else
                    return string.Empty;

            return data.GetString("TutorialData");
        }
        set
        {
            data["TutorialData"] = value;
        }
    }

    /// <summary>
    /// A substring test for the id followed by =.
    /// </summary>
    public bool isTutorial(string id)
    {
        return tutorialData.Contains(id + "=");
    }
    /// <summary>
    /// Appends id= once, separated by commas; for example, adding A and then B to an empty string
    /// gives "A=,B=". The string is also mirrored to PlayerPrefs under a hashed per-language key,
    /// which loadSaveData reads back.
    /// </summary>
    public void setTutorial(string id)
    {
        if (isTutorial(id))
            return;

        if (string.IsNullOrEmpty(tutorialData))
        {
            // テキスト型変換
            tutorialData = id + "=";
        }
        else
        {
            // カンマ区切りで積み増し
            tutorialData = tutorialData + "," + id + "=";
        }

        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()), tutorialData);
        PlayerPrefs.Save();
        Debug.Log("Save:" + id);
    }
    /// <summary>
    /// Removes the comma-prefixed form first so that a later entry leaves no comma behind; for
    /// example, removing B from "A=,B=" gives "A=". The bare form then removes a first entry.
    /// PlayerPrefs is updated to match.
    /// </summary>
    public void delTutorial(string id)
    {
        tutorialData = tutorialData.Replace("," + id + "=", string.Empty);
        tutorialData = tutorialData.Replace(id + "=", string.Empty);
        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.Tutorial + mResource.Instance.lang.ToString()), tutorialData);
        PlayerPrefs.Save();
    }

    // チュートリアルモードを切り替えた時にシーケンス番号はクリアされる
    public int tutorialModeSeq
    {
        // Reads 0 when unset. Adjust sets it to 99 only after assigning the mode.
        get
        {
            if (!data.Has("TutorialModeSeq"))
                return 0;

            return data.GetInt("TutorialModeSeq");
        }
        set
        {
            data["TutorialModeSeq"] = value;
        }
    }
    /// <summary>
    /// A missing key reads as FreePlay. The setter zeroes tutorialModeSeq only when a stored mode
    /// exists and differs, so the first assignment keeps the current sequence.
    /// </summary>
    public TutorialController.Mode tutorialMode
    {
        get
        {
            if (!data.Has("TutorialMode"))
                return TutorialController.Mode.FreePlay;

            return (TutorialController.Mode)(data.GetInt("TutorialMode"));
        }
        set
        {
            if (data.Has("TutorialMode") && data.GetInt("TutorialMode") != (int)value)
            {
                tutorialModeSeq = 0;
            }

            data["TutorialMode"] = (int)value;
        }
    }

    /// <summary>
    /// Same id= list format as tutorialData; Refresh keeps the local value across reloads.
    /// </summary>
    public string allowMode
    {
        get
        {
            if (!data.Has("AllowModeData"))
                return string.Empty;

            return data.GetString("AllowModeData");
        }
        set
        {
            data["AllowModeData"] = value;
        }
    }

    /// <summary>
    /// Every mode counts as allowed while tutorialMode is Ver100.
    /// </summary>
    public bool isAllowMode(ModeData.Mode mode)
    {
        return allowMode.Contains(mode.ToString() + "=") || tutorialMode == TutorialController.Mode.Ver100;
    }
    /// <summary>
    /// Appends in the same format as setTutorial. While the mode is Ver100, isAllowMode is true for
    /// every mode, so nothing is appended.
    /// </summary>
    public void setAllowMode(ModeData.Mode mode)
    {
        if (isAllowMode(mode))
            return;

        if (string.IsNullOrEmpty(allowMode))
        {
            // テキスト型変換
            allowMode = mode.ToString() + "=";
        }
        else
        {
            // カンマ区切りで積み増し
            allowMode = allowMode + "," + mode.ToString() + "=";
        }

        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()), allowMode);
        PlayerPrefs.Save();
    }
    public void delAllowMode(ModeData.Mode mode)
    {
        allowMode = allowMode.Replace("," + mode.ToString() + "=", string.Empty);
        allowMode = allowMode.Replace(mode.ToString() + "=", string.Empty);
        PlayerPrefs.SetString(mUtil.sha256(Setting.Flag.State.AllowMode + mResource.Instance.lang.ToString()), allowMode);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Null when unset, unlike the other string getters here, which return an empty string.
    /// </summary>
    public string NowTowerID
    {
        get
        {
            if (!meta.Has("NowTowerID"))
                return null;

            return meta.GetString("NowTowerID");
        }
        set
        {
            meta["NowTowerID"] = value;
        }
    }
    public int NowTowerNum
    {
        get
        {
            if (!meta.Has("NowTowerNum"))
                return 0;

            return meta.GetInt("NowTowerNum");
        }
        set
        {
            meta["NowTowerNum"] = value;
        }
    }
    public int MaxTowerNum
    {
        get
        {
            if (!meta.Has("MaxTowerNum"))
                return 0;

            return meta.GetInt("MaxTowerNum");
        }
        set
        {
            meta["MaxTowerNum"] = value;
        }
    }
}
