/*
 * Caches Kii objects, object lists, paging flags and counts as JSON strings in two dictionaries.
 * Data is kept as one encrypted file per user under the .Cache folder, and localData lives only in
 * memory. Every entry is keyed by the SHA-256 of a caller's name, and the SaveLevel argument picks
 * the store: UnSave and None are ignored, the two LocalKeep levels use localData, and any other
 * level uses Data. Init must run first: it sets ID, loads and checks the file, then loads the file
 * registry and can prefetch user buckets. The ranking and support helpers drop day-old entries and
 * issue KiiWrapper queries under fixed labels.
 */
using UnityEngine;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using System;
using System.IO;

public class KiiCacheSystem
{
	/// <summary>
	/// Subfolder of mResource.Instance.DataPath that holds the cache files; ResetFile deletes it
	/// with everything inside.
	/// </summary>
	const string DIRECTORY_NAME = ".Cache";
	/// <summary>
	/// Created by Instance on first access, then shared by every static method.
	/// </summary>
	static KiiCacheSystem _Instance;
	
    /// <summary>
    /// Registry that maps cached names to the integer value of their SaveLevel. It is itself kept
    /// in Data under "__FileList__" and is maintained by AddFileList and DeleteFileList.
    /// </summary>
    public KiiObject FileListData;
    /// <summary>
    /// User identifier whose SHA-256 names the cache file. While it is null or empty, SaveFile
    /// stores nothing and LoadFile yields an empty Data.
    /// </summary>
    public string ID;
    /// <summary>
    /// Persisted store mapping hashed names to JSON strings. It also holds the bookkeeping keys
    /// __AUTHORIZEKEY__ and __DATE__, which are stored unhashed.
    /// </summary>
    public Dictionary<string, string> Data;
    /// <summary>
    /// Memory-only store for the LocalKeep levels. Init replaces it with an empty dictionary, and
    /// it is never written to disk.
    /// </summary>
    public Dictionary<string, string> localData;

	#region Instance
	public static KiiCacheSystem Instance {
		get {
			if (_Instance == null) {
				_Instance = new KiiCacheSystem();
			}
			return _Instance;
		}
	}
	#endregion 
	
    /// <summary>
    /// Writes all of Data to disk without adding an entry and refreshes __DATE__; Delete relies on
    /// this.
    /// </summary>
    public static void SaveFile() {
        SaveFile(null, null, KiiWrapper.SaveLevel.SaveAndKeep);
	}
	
	public static void ResetFile() {
		string path = mResource.Instance.DataPath + "/" + DIRECTORY_NAME;
        if (Directory.Exists(path)){
            Directory.Delete(path, true);
        }     
	}

    /// <summary>
    /// Stores Data (JSON text) under fileName, which callers pass already hashed. For the LocalKeep
    /// levels only localData changes. For any other saved level the entry goes into Data, and
    /// unless isWrite is false, all of Data is serialized, encrypted and written over the user's
    /// file. A null or empty fileName, or null Data, skips the insert but still stamps the date
    /// and, for Data, still writes.
    /// </summary>
    public static void SaveFile(string fileName, string Data, KiiWrapper.SaveLevel level, bool isWrite = true)
    {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) {
            return;
        }

        if (level == KiiWrapper.SaveLevel.SaveAndLocalKeep || level == KiiWrapper.SaveLevel.UnSaveAndLocalKeep)
        {
            if (String.IsNullOrEmpty(Instance.ID)) return;

            if (!String.IsNullOrEmpty(fileName) && Data != null)
            {
                Instance.localData[fileName] = Data;
            }
            // The timestamp is stored as Unix time text, the same as in Data, although IsDayChange
            // reads only Data's copy.
            Instance.localData["__DATE__"] = "" + mUtil.DateTime2UnixTime(DateTime.UtcNow);
        } else
        {
            if (String.IsNullOrEmpty(Instance.ID)) return;

            if (!String.IsNullOrEmpty(fileName) && Data != null)
            {
                Instance.Data[fileName] = Data;
            }

            // With isWrite false the entry lives only in memory until a later writing call, and
            // __DATE__ is not refreshed.
            if (isWrite == false) return;

            string path = mResource.Instance.DataPath + "/" + DIRECTORY_NAME;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The file name is the SHA-256 of ID, so each user ID gets its own file in the folder.
            string name = mUtil.sha256(Instance.ID);
            string key = path + "/" + name;
            
            Instance.Data["__DATE__"] = "" + mUtil.DateTime2UnixTime(DateTime.UtcNow);

            string json = MiniJSON.Json.Serialize(Instance.Data);
            File.WriteAllBytes(key, Encryption.EncryptString(json));
        }
    }

    /// <summary>
    /// Rebuilds Data from the user's encrypted file. A missing file, or a decryption that yields an
    /// empty string, resets the file to the two bookkeeping keys through ClearData.
    /// </summary>
    public static void LoadFile()
    {
        if (String.IsNullOrEmpty(Instance.ID))
        {
            Instance.Data = new Dictionary<string, string>();
            return;
        }

        string path = mResource.Instance.DataPath + "/" + DIRECTORY_NAME;

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        string name = mUtil.sha256(Instance.ID);
        string key = path + "/" + name;

        if (!File.Exists(key))
        {
            ClearData(key);
            return;
        }
        byte[] bytes = File.ReadAllBytes(key);

        string json = Encryption.DecryptString(bytes);

        if (String.IsNullOrEmpty(json))
        {
            ClearData(key);
            return;
        }

        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        Instance.Data = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> kvp in dic)
        {
            // Each value is cast to string, matching how SaveFile stores JSON text for every
            // entry.
            Instance.Data.Add(kvp.Key, (string)kvp.Value);
        }

        FileInfo info = new FileInfo(key);
        // Refresh rereads the file metadata so that Length matches the file on disk.
        info.Refresh();

        if (Instance.Data.ContainsKey("__AUTHORIZEKEY__") == false ||              
            Instance.Data["__AUTHORIZEKEY__"] != KiiLoaderLogin.getAccessToken() ||
            info.Length > Setting.www.MaxCacheFileSize
            )
        {
            Debug.Log("CacheFileSize: " + info.Length);
            ClearData(key);
        }
    }

    /// <summary>
    /// Resets Data to the two bookkeeping keys and writes it; Data.Count of 2 therefore means an
    /// empty cache, which is why InitLoad checks Count &gt; 2.
    /// </summary>
    public static void ClearData(string filePath){
        Instance.Data = new Dictionary<string, string>();
        Instance.Data.Add("__AUTHORIZEKEY__", KiiLoaderLogin.getAccessToken());
        Instance.Data.Add("__DATE__", "" + mUtil.DateTime2UnixTime(DateTime.UtcNow));
        string json = MiniJSON.Json.Serialize(Instance.Data);
        File.WriteAllBytes(filePath, Encryption.EncryptString(json));
	}
	
	/// <summary>
	/// Order matters: ID must be set before LoadFile hashes it, and LoadFileList reads __FileList__
	/// out of the Data that LoadFile just built. Passing InitLoad false skips the prefetch.
	/// </summary>
	public static void Init(string id, bool InitLoad = true){
        Instance.ID = id;
        Instance.localData = new Dictionary<string, string>();
        LoadFile();
        LoadFileList();

        if (InitLoad) {
            KiiCacheSystem.InitLoad();
        }
	}

    /// <summary>
    /// Returns the first object of a one-row query on the app data bucket. When the query gives
    /// null or no rows, it returns a fresh object from UserData.NewAppData instead.
    /// </summary>
    public static KiiWrapperObject AppCache() {
        KiiQuery query = new KiiQuery();
        query.Limit = 1;
        KiiWrapperResult res = KiiWrapper.Bucket(Setting.Bucket.App.AppData, IsDayChange() ? KiiWrapper.SaveLevel.SaveAndKeep : KiiWrapper.SaveLevel.SaveAndKeep).Query(query, "", ModeData.SortMode.None);
        if (res == null || res.Count < 1) {
            return UserData.NewAppData();
        }
        foreach (KiiWrapperObject obj in res) {
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Refreshes the famous-player caches: the MyList ranking, up to 100 rows by ascending MPoint,
    /// and the user metadata of currently active famous players.
    /// </summary>
    public static void RankingCache(string ID)
    {
        // On a day change these two entries are removed from Data in memory only. Their hashed
        // names are built from the bucket name plus the labels MyList and FamousList, which the
        // queries below use.
        if (IsDayChange()) {
            Instance.Data.Remove(GetFilePath(Setting.Bucket.App.FamousPlayerRank + "MyList"));
            Instance.Data.Remove(GetFilePath(Setting.Bucket.App.UserMeta + "FamousList"));
        }

        KiiQuery query = new KiiQuery();
        query.SortByAsc("MPoint");
        query.Limit = 100;
        KiiWrapperResult data = KiiWrapper.Bucket(Setting.Bucket.App.FamousPlayerRank, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "MyList", ModeData.SortMode.None);

        List<KiiClause> clauses = new List<KiiClause>();
        foreach (KeyValuePair<string, FixedSetting.FamousPlayer> tmp in Setting.FamousPlayer.Data) {
            // A player is skipped when it has no ID, when a positive date has already passed, or
            // when a positive term still lies ahead; zero in either field means no limit. With now
            // = 1000, date 900 skips the player, term 1200 skips it, and date 0 with term 0 keeps
            // it.
            if (String.IsNullOrEmpty(tmp.Value.ID)) continue;
            if (tmp.Value.player.date > 0 && tmp.Value.player.date < mUtil.DateTime2UnixTime(DateTime.UtcNow)) continue;
            if (tmp.Value.player.term > 0 && tmp.Value.player.term > mUtil.DateTime2UnixTime(DateTime.UtcNow)) continue;
            clauses.Add(KiiClause.Equals("ID", tmp.Value.ID));
        }
        // If no player is active, no metadata query is sent.
        if (clauses != null && clauses.Count>0) {
            KiiClause[] csl = clauses.ToArray();

            query = new KiiQuery(KiiClause.And(
                KiiClause.Or(csl)
            ));
            query.SortByDesc("_modified");
            query.Limit = Setting.Common.LoadMaxCount;

            KiiWrapperResult data1 = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "FamousList", ModeData.SortMode.None);
        }
    }
    /// <summary>
    /// Refreshes the support caches: metadata for up to SupportCount shuffled friends goes under
    /// SupportFriend, and metadata for other users goes under SupportRandom.
    /// </summary>
    public static void SupportCache(string ID)
    {
        if (IsDayChange()) {
            Instance.Data.Remove(GetFilePath(Setting.Bucket.App.UserMeta + "SupportFriend"));
            Instance.Data.Remove(GetFilePath(Setting.Bucket.App.UserMeta + "SupportRandom"));
        }

        // Reseeds the shared random generator from a seed computed from today's UTC short date
        // string, before the friend list is shuffled.
        mResource.Random.srand = new System.Random(UserData.GetSeed(System.DateTime.UtcNow.ToShortDateString()));

        int count = 0;
        KiiQuery query = new KiiQuery();
        query.Limit = Setting.Common.LoadMaxCount;
        KiiWrapperResult data = KiiWrapperUser.Bucket(Setting.Bucket.User.FriendList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "MyList", ModeData.SortMode.None);
        // Each chosen friend adds an Equals clause for the friend query and a NotEquals clause
        // that keeps friends out of the random query. The loop stops after SupportCount friends.
        KiiClause[] clauses = new KiiClause[mUtil.range(data.Count, 0, Setting.InitUserData.SupportCount)];
        KiiClause[] clauses1 = new KiiClause[mUtil.range(data.Count, 0, Setting.InitUserData.SupportCount)];

        if (data.Count > 0) {
           int index = 0;
            data.sShuffle();
            foreach (KiiWrapperObject obj in data) {
                clauses[index] = KiiClause.Equals("ID", obj.GetString("ID"));
                clauses1[index++] = KiiClause.NotEquals("ID", obj.GetString("ID"));

                if (index >= Setting.InitUserData.SupportCount) break;
            }

            // Besides matching one of the chosen friends, a candidate must not be the hashed guest
            // ID or the caller's own ID, and its Version must be no newer than the running app's.
            query = new KiiQuery(KiiClause.And(
                KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                KiiClause.NotEquals("ID", ID),
                KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
                KiiClause.Or(clauses)
            ));
            query.SortByDesc("_modified");
            query.Limit = Setting.InitUserData.SupportFriendCount;

            KiiWrapperResult data2 = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(query, "SupportFriend", ModeData.SortMode.None);
        }

        if (Setting.InitUserData.SupportCount > count) {
            // With friends found, the random query also excludes the chosen friends; with none, it
            // applies only the guest, self and version filters.
            if (data.Count > 0) {
                query = new KiiQuery(KiiClause.And(
                    KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                    KiiClause.NotEquals("ID", ID),
                    KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion),
                    KiiClause.And(clauses1)
                ));
            } else {
                query = new KiiQuery(KiiClause.And(
                    KiiClause.NotEquals("ID", mUtil.sha256(Setting.InitUserData.GuestID)),
                    KiiClause.NotEquals("ID", ID),
                    KiiClause.LessThanOrEqual("Version", mResource.Instance.scene.AppVersion)
                ));
            }
            query.SortByDesc("_modified");
            query.Limit = Setting.InitUserData.SupportGetCount;

            KiiWrapperBucket bucket = KiiWrapper.Bucket(Setting.Bucket.App.UserMeta, KiiWrapper.SaveLevel.UnSaveAndKeep);
            KiiWrapperResult data1 = bucket.Query(query, "SupportRandom", ModeData.SortMode.None);
        }
    }

    /// <summary>
    /// Time of the last stamped write of Data, read from __DATE__ as Unix time. It requires that
    /// key to be present, which ClearData and every writing SaveFile ensure.
    /// </summary>
    public static DateTime Date {
        get {
            return mUtil.UnixTime2DateTime(Int64.Parse(Instance.Data["__DATE__"]));
        }
    }

    /// <summary>
    /// Compares only the UTC day of the month of the last write with today's. Day 5 of one month
    /// and day 5 of the next count as no change, while 23:59 and 00:01 on consecutive days count as
    /// a change.
    /// </summary>
    public static bool IsDayChange()
    {
        return !(Date.Day == DateTime.UtcNow.Day);
    }

    /// <summary>
    /// When the cache holds nothing beyond the bookkeeping keys, queries the five user buckets
    /// below with level SaveAndKeep and label MyList.
    /// </summary>
    public static void InitLoad(){
        if (Instance.Data.Count > 2) return;

        KiiWrapperUser.Bucket(Setting.Bucket.User.EquipmentList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
        KiiWrapperUser.Bucket(Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
        KiiWrapperUser.Bucket(Setting.Bucket.User.TunerList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
        KiiWrapperUser.Bucket(Setting.Bucket.User.UnacquiredList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
        KiiWrapperUser.Bucket(Setting.Bucket.User.ScoutMapList, KiiWrapper.SaveLevel.SaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
    }

    /// <summary>
    /// Every cache entry is keyed by this hash; for example, Save(obj, "__FileList__", ...) stores
    /// under GetFilePath("__FileList__"). Callers of SaveFile pass names already hashed by this
    /// method.
    /// </summary>
    public static string GetFilePath(string fileName) {
        return mUtil.sha256(fileName);
    }

    /// <summary>
    /// Records fileName in the registry with its level and writes the registry to disk. Unsaved
    /// levels, and names already present, leave it unchanged, so a name keeps the level it was
    /// first registered with.
    /// </summary>
    public static void AddFileList(string fileName, KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.None) {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { 
            return; 
        }
        foreach (string key in Instance.FileListData.Keys()) {
            if (key == fileName) {
                return;
            }
        }
        Instance.FileListData[fileName] = (int)level;
        Save(Instance.FileListData, "__FileList__", KiiWrapper.SaveLevel.SaveAndKeep);
    }

    /// <summary>
    /// Removes every registry entry recorded with the given level, then writes the registry back.
    /// </summary>
    public static void DeleteFileList(KiiWrapper.SaveLevel level = KiiWrapper.SaveLevel.None){
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { return; }

        foreach (string key in Instance.FileListData.Keys()) {
            if (Instance.FileListData.Has(key) && Instance.FileListData.GetInt(key) == (int)level) {
                Instance.FileListData.Remove(key);
            }
        }
        Save(Instance.FileListData, "__FileList__", KiiWrapper.SaveLevel.SaveAndKeep);
    }

    /// <summary>
    /// When nothing is stored under __FileList__, starts from an empty object made from a
    /// placeholder bucket.
    /// </summary>
    public static void LoadFileList() {
        Instance.FileListData = Load("__FileList__", KiiWrapper.SaveLevel.SaveAndKeep);
        if (Instance.FileListData == null) {
            Instance.FileListData = Kii.Bucket("__DummyObject").NewKiiObject();
        }
    }

    /// <summary>
    /// Serializes the list as a JSON array of field maps, each holding the object's URI under _URI
    /// when it has one. Objects with a URI are also saved on their own under the URI string,
    /// without a disk write, so LoadList can later rebuild them through Load. The final SaveFile
    /// then writes everything at once.
    /// </summary>
    public static void SaveList(List<KiiObject> dic, string fileName, KiiWrapper.SaveLevel level) {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        foreach (KiiObject obj in dic) {
            Dictionary<string, object> tmp = new Dictionary<string, object>();
            //id保存
            if (obj.Uri != null) { 
                tmp.Add("_URI",obj.Uri.ToString());
                Save(obj, obj.Uri.ToString(), level, false);
            }
            foreach (string key in obj.Keys()) {
                tmp.Add(key, obj[key]);
            }
            list.Add(tmp);
        }
        string json = MiniJSON.Json.Serialize(list);
        string HashFileName = GetFilePath(fileName);
        SaveFile(HashFileName, json, level, true);
    }

    /// <summary>
    /// Stores the flag as 1 or 0 under the hash of fileName plus HasNext; LoadHasNext reads it
    /// back.
    /// </summary>
    public static void SaveHasNext(bool hasNext, string fileName, KiiWrapper.SaveLevel level) {
        Dictionary<string, object> tmp = new Dictionary<string, object>();
        tmp["_HasNext"] = hasNext ? 1 : 0;

        string json = MiniJSON.Json.Serialize(tmp);
        string HashFileName = GetFilePath(fileName + "HasNext");
        SaveFile(HashFileName, json, level, true);
    }

    /// <summary>
    /// Stores the count under the hash of fileName plus Count; LoadCount reads it back.
    /// </summary>
    public static void SaveCount(int count, string fileName, KiiWrapper.SaveLevel level) {
        Dictionary<string, object> tmp = new Dictionary<string, object>();
        tmp["_Count"] = count;

        string json = MiniJSON.Json.Serialize(tmp);
        string HashFileName = GetFilePath(fileName + "Count");
        SaveFile(HashFileName, json, level, true);
    }

    /// <summary>
    /// Serializes the object's fields plus _URI into one JSON map under the hash of fileName. An
    /// object with no fields is not stored at all, even when it has a URI.
    /// </summary>
    public static void Save(KiiObject dic, string fileName, KiiWrapper.SaveLevel level, bool isWrite = true) {
        Dictionary<string, object> tmp = new Dictionary<string, object>();
        //id保存
        if (dic.Uri != null) { tmp.Add("_URI", dic.Uri.ToString()); }
        bool save = false;
        foreach (string key in dic.Keys()) {
            save = true;
            tmp.Add(key, dic[key]);
        }
        if (save == false) {
            return;
        }
        string json = MiniJSON.Json.Serialize(tmp);
        string HashFileName = GetFilePath(fileName);
        SaveFile(HashFileName, json, level, isWrite);
    }

    /// <summary>
    /// Returns null for unsaved levels or when nothing is stored, and an empty list when the stored
    /// JSON is not a non-empty array. The two branches differ only in which store they read.
    /// </summary>
    public static List<KiiObject> LoadList(string fileName, KiiWrapper.SaveLevel level) {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { return null; }

        if (level == KiiWrapper.SaveLevel.SaveAndLocalKeep || level == KiiWrapper.SaveLevel.UnSaveAndLocalKeep) {
            string HashFileName = GetFilePath(fileName);
            if (!Instance.localData.ContainsKey(HashFileName)) { return null; };

            List<object> dic = MiniJSON.Json.Deserialize(Instance.localData[HashFileName]) as List<object>;
            List<KiiObject> ret = new List<KiiObject>();

            if (dic == null || dic.Count <= 0) { return ret; }

            foreach (object tmp in dic) {
                Dictionary<string, object> dicTmp = (Dictionary<string, object>)tmp;
                //id保存
                KiiObject kiiObj;
                // An entry whose URI also has its own entry is rebuilt by Load from that entry.
                // Otherwise a URI-bound object receives every stored field, _URI included. Entries
                // without a URI become objects of a placeholder bucket.
                if (dicTmp.ContainsKey("_URI")) {
                    string st;
                    if (Instance.localData.TryGetValue(GetFilePath((string)dicTmp["_URI"]),out st)){
                        kiiObj = Load((string)dicTmp["_URI"], level);
                    } else {
                        kiiObj = KiiObject.CreateByUri(new Uri((string)dicTmp["_URI"]));
                        foreach (KeyValuePair<string, object> wk in dicTmp) {
                            kiiObj[wk.Key] = wk.Value;
                        }
                    }
                    
                } else {
                    kiiObj = Kii.Bucket("DummyObject").NewKiiObject();
                    foreach (KeyValuePair<string, object> wk in dicTmp) {
                        kiiObj[wk.Key] = wk.Value;
                    }
                }
                ret.Add(kiiObj);
            }

            return ret;
        } else {
            string HashFileName = GetFilePath(fileName);
            if (!Instance.Data.ContainsKey(HashFileName)) { return null; };

            List<object> dic = MiniJSON.Json.Deserialize(Instance.Data[HashFileName]) as List<object>;
            List<KiiObject> ret = new List<KiiObject>();

            if (dic == null || dic.Count <= 0) { return ret; }

            foreach (object tmp in dic) {
                Dictionary<string, object> dicTmp = (Dictionary<string, object>)tmp;
                //id保存
                KiiObject kiiObj;
                if (dicTmp.ContainsKey("_URI")) {
                    string st;
                    if (Instance.Data.TryGetValue(GetFilePath((string)dicTmp["_URI"]),out st)){
                        kiiObj = Load((string)dicTmp["_URI"], level);
                    } else {
                        kiiObj = KiiObject.CreateByUri(new Uri((string)dicTmp["_URI"]));
                        foreach (KeyValuePair<string, object> wk in dicTmp) {
                            kiiObj[wk.Key] = wk.Value;
                        }
                    }
                } else {
                    kiiObj = Kii.Bucket("DummyObject").NewKiiObject();
                    foreach (KeyValuePair<string, object> wk in dicTmp) {
                        kiiObj[wk.Key] = wk.Value;
                    }
                }
                ret.Add(kiiObj);
            }

            return ret;
        }
    }

    /// <summary>
    /// Returns 1 or 0 for a stored flag. It returns -1 when the level is unsaved, nothing is
    /// stored, or the JSON lacks _HasNext. MiniJSON parses whole numbers as long, hence the cast.
    /// </summary>
    public static int LoadHasNext(string fileName, KiiWrapper.SaveLevel level) {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { return -1; }
        string HashFileName = GetFilePath(fileName+"HasNext");

        if (level == KiiWrapper.SaveLevel.SaveAndLocalKeep || level == KiiWrapper.SaveLevel.UnSaveAndLocalKeep) {
            if (!Instance.localData.ContainsKey(HashFileName)) { return -1;};
            Dictionary<string, object> tmp = MiniJSON.Json.Deserialize(Instance.localData[HashFileName]) as Dictionary<string, object>;

            if (tmp!=null && tmp.ContainsKey("_HasNext")){
                return (long)tmp["_HasNext"] > 0 ? 1 : 0;
            }
        } else {
            if (!Instance.Data.ContainsKey(HashFileName)) { return -1; };
            Dictionary<string, object> tmp = MiniJSON.Json.Deserialize(Instance.Data[HashFileName]) as Dictionary<string, object>;

            if (tmp != null && tmp.ContainsKey("_HasNext")) {
                return (long)tmp["_HasNext"] > 0 ? 1 : 0;
            }
        }

        return -1;
    }

    /// <summary>
    /// Same lookup as LoadHasNext, but for the _Count entry, returning -1 when it is absent; the
    /// long from MiniJSON is narrowed to int.
    /// </summary>
    public static int LoadCount(string fileName, KiiWrapper.SaveLevel level) {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { return -1; }
        string HashFileName = GetFilePath(fileName + "Count");

        if (level == KiiWrapper.SaveLevel.SaveAndLocalKeep || level == KiiWrapper.SaveLevel.UnSaveAndLocalKeep) {
            if (!Instance.localData.ContainsKey(HashFileName)) { return -1; };
            Dictionary<string, object> tmp = MiniJSON.Json.Deserialize(Instance.localData[HashFileName]) as Dictionary<string, object>;

            if (tmp != null && tmp.ContainsKey("_Count")) {
                return (int)(long)tmp["_Count"];
            }
        } else {
            if (!Instance.Data.ContainsKey(HashFileName)) { return -1; };
            Dictionary<string, object> tmp = MiniJSON.Json.Deserialize(Instance.Data[HashFileName]) as Dictionary<string, object>;

            if (tmp != null && tmp.ContainsKey("_Count")) {
                return (int)(long)tmp["_Count"];
            }
        }

        return -1;
    }

	/// <summary>
	/// Returns null for unsaved levels or a missing entry. The object is bound to fileName when
	/// that is an absolute URI, otherwise to the stored _URI, otherwise to a placeholder bucket;
	/// then every stored field, _URI included, is copied in. For "__FileList__", which is not a
	/// URI, the stored _URI or the placeholder is used.
	/// </summary>
	public static KiiObject Load(string fileName, KiiWrapper.SaveLevel level) {
        if (level == KiiWrapper.SaveLevel.UnSave || level == KiiWrapper.SaveLevel.None) { return null; }

        if (level == KiiWrapper.SaveLevel.SaveAndLocalKeep || level == KiiWrapper.SaveLevel.UnSaveAndLocalKeep) {
            string HashFileName = GetFilePath(fileName);
            if (!Instance.localData.ContainsKey(HashFileName)) { return null; };
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(Instance.localData[HashFileName]) as Dictionary<string, object>;

            KiiObject ret;

            //id保存
            Uri outUri;
            if (Uri.TryCreate(fileName, UriKind.Absolute, out outUri)){
                ret = KiiObject.CreateByUri(new Uri(fileName));
            } else if (dic != null && dic.ContainsKey("_URI")){
                ret = KiiObject.CreateByUri(new Uri((string)dic["_URI"]));
            } else {
                ret = Kii.Bucket("__DummyObject").NewKiiObject();
            }
            if (dic == null) { return ret; }
            foreach (KeyValuePair<string, object> tmp in dic) {
                ret[tmp.Key] = tmp.Value;
            }
            return ret;
        } else {
            string HashFileName = GetFilePath(fileName);
            if (!Instance.Data.ContainsKey(HashFileName)) { return null; };
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(Instance.Data[HashFileName]) as Dictionary<string, object>;

            KiiObject ret;

            //id保存
            Uri outUri;
            if (Uri.TryCreate(fileName, UriKind.Absolute, out outUri)){
                ret = KiiObject.CreateByUri(new Uri(fileName));
            } else if (dic != null && dic.ContainsKey("_URI")){
                ret = KiiObject.CreateByUri(new Uri((string)dic["_URI"]));
            } else {
                ret = Kii.Bucket("__DummyObject").NewKiiObject();
            }
            if (dic == null) { return ret; }
            foreach (KeyValuePair<string, object> tmp in dic) {
                ret[tmp.Key] = tmp.Value;
            }
            return ret;
        }
 	}

	/// <summary>
	/// Deletes the cache folder on disk only; Data and localData keep their contents until the next
	/// LoadFile or ClearData.
	/// </summary>
	public static void DeleteAll() {
        ResetFile();
	}

	/// <summary>
	/// Removes the entry from Data only, not from localData, and rewrites the file. A name that is
	/// not present causes no write.
	/// </summary>
	public static void Delete(string fileName) {
        string HashFileName = GetFilePath(fileName);
        if (!Instance.Data.ContainsKey(HashFileName)) { return; };
        Instance.Data.Remove(HashFileName);
        SaveFile();
	}

    /// <summary>
    /// Matches on the stored _URI field, which LoadList copies into each object. When the list is
    /// missing or empty, nothing is written back.
    /// </summary>
    public static void DeleteItem(string fileName, string id, KiiWrapper.SaveLevel level) {
        List<KiiObject> dic = LoadList(fileName, level);
        if (dic != null && dic.Count > 0) {
            for (int i = 0; i < dic.Count; i++) {
                if (dic[i].Has("_URI") && dic[i].GetString("_URI")==id) {
                    dic.RemoveAt(i);
                }
            }
            SaveList(dic, fileName, level);
        }
    }

    /// <summary>
    /// Removes every entry whose _URI appears in id. After RemoveAt, i steps back so the entry that
    /// moved into slot i is checked too, and break stops comparing an entry that is already
    /// removed.
    /// </summary>
    public static void DeleteItem(string fileName, List<string> id, KiiWrapper.SaveLevel level) {
        List<KiiObject> dic = LoadList(fileName, level);
        if (dic != null && dic.Count > 0) {
            for (int i = 0; i < dic.Count; i++) {
                foreach (string tmp in id) {
                    if (dic[i].Has("_URI") && dic[i].GetString("_URI") == tmp) {
                        dic.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            SaveList(dic, fileName, level);
        }
    }

    /// <summary>
    /// Count is never negative, so this only requires the list to be cached already; a name with
    /// nothing stored is not created here.
    /// </summary>
    public static void AddItem(string fileName, KiiObject obj, KiiWrapper.SaveLevel level) {
        List<KiiObject> dic = LoadList(fileName, level);
        if (dic != null && dic.Count >= 0) {
            dic.Add(obj);
            SaveList(dic, fileName, level);
        }
    }

    /// <summary>
    /// Appends all the objects and rewrites once. As with the single-object form, nothing happens
    /// when the list was never stored.
    /// </summary>
    public static void AddItem(string fileName, List<KiiObject> obj, KiiWrapper.SaveLevel level) {
        List<KiiObject> dic = LoadList(fileName, level);
        if (dic != null && dic.Count >= 0) {
            foreach (KiiObject obj1 in obj) {
                dic.Add(obj1);
            }
            SaveList(dic, fileName, level);
        }
    }

    /// <summary>
    /// Lists the cache names tied to a music name. For example, "Song" gives Song, SongFree, SongVS
    /// and SongItem, plus, while a tower is set, SongTower followed by the tower ID and stage
    /// number.
    /// </summary>
    public static List<string> MusicCacheList(string fileName) {
        List<string> ret = new List<string>();
        ret.Add(fileName);
        ret.Add(fileName + "Free");
        ret.Add(fileName + "VS");
        ret.Add(fileName + "Item");

        if (mResource.Tower.isSet()) {
            ret.Add(fileName + "Tower" + mResource.Tower.ID + mResource.Tower.stageNum);
        }
        return ret;
    }
}
