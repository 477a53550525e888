/*
 * Turns query results, configured dummy users or parsed rows into a dictionary of CharaData keyed
 * by user ID, keeping the first added entry as topData. Each constructor first resets the struct,
 * then filters entries, sets type and ranking, and adds them. The general constructor tops up
 * Event and Random lists from dummy settings when too few results pass. The Ranker constructors
 * write a "_RankNum" field into each result object in a first pass and read it back in a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public struct UserListData
{
	// 最初の一人
	public CharaData topData;
	// 何位あたりにいるか取得
	public float RankingPos;
	// 自分が何位か取得
	public int RankingNum;
	// 自分が持っているレートを取得
	public long RankingPoint;
	// リスト
	public Dictionary<string, CharaData> data;
  // コンストラクタ
	public UserListData (KiiWrapperResult list, int length, string musicID, mParams.UserType type, bool isCol = false)
  {	
		// Assigning a fresh default value sets every field before use, as a struct constructor
		// requires, so topData starts null and the ranking fields start at zero.
		this = new UserListData();
		this.data = new Dictionary<string, CharaData>();
    // Counts added entries; it carries over into the dummy loops, so dummies only fill what the
    // query results left short of length.
    int index = 0;

		// KiiWrapperResultにlistの要素が1個以上あれば
		if (list != null && list.Count > 0)
		{
      // 検索オブジェクトから順にとってくる以外(BootLoaderとか)はデータをシャフル
      if (type != mParams.UserType.Ranker)
        list.Shuffle();
      
      // 複数検索によって返って来たデータの数だけ繰り返し配置
			foreach (KiiWrapperObject data in list)
			{
        // IDがない人は除外
        if (!data.Has("ID"))
          continue;

        // すでに追加されているデータは除外（ゲストなどの自分以外が複数個存在する時）
				if (this.data.ContainsKey(data.GetString ("ID")))
					continue;

        CharaData newDataToAdd = isCol ? CharaData.GetCharaDataWithNumber(data, 0) : CharaData.GetCharaData(data);
        
        // 再編中はデータからprojectを検索、その他は一部属性を除いて検索して除外
        if (!string.IsNullOrEmpty(musicID))
        if (mParams.getAttributionMatch(newDataToAdd, musicID) < 50 && type != mParams.UserType.PickUp) {
          // PickUp entries bypass the match threshold of 50 here; the dummy loops below apply
          // their threshold to every type.
          continue;
        }
				newDataToAdd.type = type;
				if (type == mParams.UserType.Ranker)
					newDataToAdd.ranking = index + 1;
				this.data.Add (data.GetString("ID"), newDataToAdd);

				// createUsersByListに従って先に出したデータを表示したいから最初の一個を保持しとく
        if (this.topData == null)
          this.topData = newDataToAdd;

				// The check reads index before incrementing and runs after the Add, so the loop
				// stops only once length + 1 entries are in; with length 3 the fourth entry
				// triggers the break.
				if (index++ >= length)
					break;
			}
		}
    // リストの数が足りない時
    if (type == mParams.UserType.Event && index < length)
    {
        // ダミーデータから探す
      foreach (KeyValuePair<string, FixedSetting.DummyUser> data in Setting.DummyUser.Data) {
            if (!data.Value.enable) continue;
            if (!data.Value.isEvent) continue;

            // Event dummies are taken only while the current UTC time, converted by
            // DateTime2UnixTime, lies between startDate and term inclusive.
            if (mUtil.DateTime2UnixTime (DateTime.UtcNow) > data.Value.term)
          continue;
            if (mUtil.DateTime2UnixTime(DateTime.UtcNow) < data.Value.startDate)
                continue;
            // 再編中追加でジャンルが違うなら、ジャンルが同じ時、あるいは万能ジャンルの時だけ追加
            if (!string.IsNullOrEmpty (musicID)) {
				  mParams.Genre genre = data.Value.genre;
				  FixedSetting.Music music = Setting.Music.Data [musicID];
				// A dummy fits when its genre equals the music's genre or is AllGenre.
				if (genre != music.music.genre) {
					if (genre != mParams.Genre.AllGenre)
						continue;
				}
			}

			CharaData dataToAdd = new CharaData (data.Value.get (mResource.User.level,TutorialController.isTutorial())) ;
            // 再編中はデータからprojectを検索、その他は一部属性を除いて検索して除外
            if (!string.IsNullOrEmpty(musicID))
            if (mParams.getAttributionMatch(dataToAdd, musicID) < 50) {
                continue;
            }
			dataToAdd.type = type;
			dataToAdd.isDummy = true;
			if (type == mParams.UserType.Ranker)
				dataToAdd.ranking = index + 1;
			this.data.Add (data.Key, dataToAdd);

			if (this.topData == null)
				this.topData = dataToAdd;

			// index continues from the query loop, so with 2 results and length 4, three dummies
			// are added before index reaches 4 and the break fires.
			if (index++ >= length)
				break;
		}
    }
    // リストの数が足りない時
    if (type == mParams.UserType.Random && index < length)
    {
      // チュートリアルだったらリストにダミーデータから探す
      if (TutorialController.isTutorial () && Setting.InitUserData.TutorialUserList.ContainsKey (mResource.User.tutorialMode)) {
            // The tutorial path walks the key list configured for the current tutorialMode, so
            // dummies are added in that list's order.
            foreach (string key in Setting.InitUserData.TutorialUserList[mResource.User.tutorialMode])
        {
					if (!Setting.DummyUser.Data.ContainsKey (key))
              continue;
          
					if (!Setting.DummyUser.Data [key].enable)
              continue;
            if (Setting.DummyUser.Data[key].isEvent)
                continue;
					CharaData dataToAdd = new CharaData (Setting.DummyUser.Data [key].get (mResource.User.level, TutorialController.isTutorial()));

          // 再編中はデータからprojectを検索、その他は一部属性を除いて検索して除外
		if (!string.IsNullOrEmpty (musicID))
			if (mParams.getAttributionMatch (dataToAdd, musicID) < 20) {
							// Tutorial dummies need a match of only 20, below the 50 required
							// elsewhere.
							continue;
						}

					dataToAdd.type = type;
					dataToAdd.isDummy = true;
					if (type == mParams.UserType.Ranker)
						dataToAdd.ranking = index + 1;
					this.data.Add (key, dataToAdd);

					if (this.topData == null)
						this.topData = dataToAdd;

					if (index++ >= length)
						break;
				}
			} else {

        // 普段はデータを使いまわすのでランダムに選出
				foreach (KeyValuePair<string, FixedSetting.DummyUser> data in Setting.DummyUser.Data) {
            if (!data.Value.enable) continue;
            if (data.Value.isEvent) continue;
            // 再編中追加でジャンルが違うなら、ジャンルが同じ時、あるいは万能ジャンルの時だけ追加
            if (!string.IsNullOrEmpty (musicID)) {
            mParams.Genre genre = data.Value.genre;
						FixedSetting.Music music = Setting.Music.Data [musicID];
					if (genre != music.music.genre) {
							if (genre != mParams.Genre.AllGenre)
								continue;
					}
				}

				CharaData dataToAdd = new CharaData (data.Value.get (mResource.User.level,TutorialController.isTutorial()));
                // 再編中はデータからprojectを検索、その他は一部属性を除いて検索して除外
                if (!string.IsNullOrEmpty(musicID))
				if (mParams.getAttributionMatch(dataToAdd, musicID) < 50) {
									continue;
								}
				dataToAdd.type = type;
				dataToAdd.isDummy = true;
							if (type == mParams.UserType.Ranker)
								dataToAdd.ranking = index + 1;
							this.data.Add (data.Key, dataToAdd);

							if (this.topData == null)
								this.topData = dataToAdd;

							if (index++ >= length)
								break;

						}
					}
		}
	}

  // コンストラクタ
  public UserListData (List<object> list)
  {		
    this = new UserListData();
    this.data = new Dictionary<string, CharaData>();
    
    // listの要素が1個以上あれば
    if (list != null && list.Count > 0)
    {
      // 複数検索によって返って来たデータの数だけ繰り返し配置
      foreach (object data in list)
      {
        // Null rows are skipped; every other row must be an IDictionary or the cast throws
        // InvalidCastException.
        if (data == null)
          continue;
        IDictionary dictdata = (IDictionary)data;
        // All fields arrive as strings: the casts throw InvalidCastException for other types, and
        // int.Parse or long.Parse throw FormatException on non-numeric text.
        CharaData newDataToAdd = new CharaData((string)dictdata["uid"], (string)dictdata["name"], (string)dictdata["icon"], int.Parse((string)dictdata["rank"]), long.Parse((string)dictdata["score"])); 

        // Only a row with is_self above zero sets RankingNum, so it stays 0 when the player is
        // absent; a second such row overwrites it.
        if (int.Parse((string)dictdata["is_self"]) > 0)
          this.RankingNum = int.Parse((string)dictdata["rank"]);
        
        if (int.Parse((string)dictdata["is_self"]) > 0)
          newDataToAdd.isMe = true;

        // A uid repeated in the rows makes Dictionary.Add throw ArgumentException.
        this.data.Add((string)dictdata["uid"], newDataToAdd);

        // createUsersByListに従って先に出したデータを表示したいから最初の一個を保持しとく
        if (this.topData == null)
          this.topData = newDataToAdd;
      }
    }
  }
	
  // ランキング用
	public UserListData (KiiWrapperResult list, int length, mParams.UserType type,string ID) : this ( list , 0, length, type , ID , false)
	{
    }

	// コンストラクタ
	public UserListData (KiiWrapperResult list, int initial, int length, mParams.UserType type, string ID, bool isEvent = false) {
		this = new UserListData();

		// For any type but Ranker the constructor returns with data still null, so Count is 0 and
		// isSet is false.
		if (type != mParams.UserType.Ranker)
			return;

		int index = 0;
		int firstIndex = -1;
		// KiiWrapperResultにlistの要素が1個以上あれば
		if (list != null && list.Count > 0) {
						// 複数検索によって返って来たデータの数だけ繰り返し配置
						foreach (KiiWrapperObject data in list) {
								// IDがない人は除外
								if (!data.Has ("ID"))
										continue;

								if (data.GetString ("ID") == ID) {
					// firstIndex is the player's 1-based position among ID-bearing objects,
					// without the initial offset; it stays -1 when the ID is absent and becomes
					// RankingNum.
					firstIndex = index + 1;
								}

								// Writes the rank into the result object itself so the second pass
								// can read it after filtering; with initial 10, the third
								// ID-bearing object gets 13.
								data ["_RankNum"] = initial + index + 1;
								index++;
						}
				}

		this.RankingNum = firstIndex;
		index = 0;
		int newFirstIndexWithoutGap = 0;
        this.data = new Dictionary<string, CharaData>();

        // KiiWrapperResultにlistの要素が1個以上あれば
        if (list != null && list.Count > 0)
        {
			// 複数検索によって返って来たデータの数だけ繰り返し配置
			foreach (KiiWrapperObject data in list)
			{
				// IDがない人は除外
				if (!data.Has ("ID"))
					continue;
				
				// すでに追加されているデータは除外（ゲストなどの自分以外が複数個存在する時）
				if (this.data.ContainsKey(data.GetString ("ID")))
					continue;
                // ゲストなら除外
                if (data.GetString("ID") == mUtil.sha256(Setting.InitUserData.GuestID))
                    continue;
                // バージョンが検索バージョンより高いのは除外
                if (data.GetInt("Version") > mResource.Instance.scene.AppVersion)
                    continue;
				if (data.GetString ("ID") == ID) {
					// Captures the player's 0-based position among entries kept after the
					// duplicate, guest and version filters; when more than three entries are kept,
					// RankingPos divides it, through mUtil.low, by the kept count plus one.
					newFirstIndexWithoutGap = index;
				}

				// ダウンキャスト
				CharaData newDataToAdd = CharaData.GetCharaData (data);
				if (data.GetString ("ID") == ID)
					newDataToAdd.isMe = true;
				newDataToAdd.type = type;

				if (type == mParams.UserType.Ranker)
					newDataToAdd.ranking = data.GetInt("_RankNum");

				this.data.Add (data.GetString ("ID"), newDataToAdd);

				// createUsersByListに従って先に出したデータを表示したいから最初の一個を保持しとく
				if (this.topData == null)
					this.topData = newDataToAdd;

				// Comparing with length - 1 caps this loop at exactly length entries: with length
				// 3, the entry added at index 2 triggers the break.
				if (index++ >= (length - 1))
					break;
					
				
			}
		}
		// リストに四人以上いるなら
		if (data.Count > 3)
			// 上位をとってきた時のマイナスで落ちるのを阻止
			RankingPos = mUtil.low ((newFirstIndexWithoutGap), 0) / (float)(this.data.Count + 1);
		else
			RankingPos = 0;

	}
	/// <summary>
	/// Delegates with initial 0, so the stamped ranks start at 1.
	/// </summary>
	public UserListData (KiiWrapperResult list, int length, mParams.UserType type, int myPoint) : this ( list, 0, length, type, myPoint)
	{
    }
    // コンストラクタ
    public UserListData (KiiWrapperResult list, int initial,int length, mParams.UserType type,int myPoint)
    {
        this = new UserListData();

        if (type != mParams.UserType.Ranker)
            return;

        int index = 0;
        // KiiWrapperResultにlistの要素が1個以上あれば
        if (list != null && list.Count > 0)
        {
            // 複数検索によって返って来たデータの数だけ繰り返し配置
            foreach (KiiWrapperObject data in list)
            {
                // IDがない人は除外
                if (!data.Has("ID"))
                    continue;
                data["_RankNum"] = initial + index + 1;
                index++;
            }
        }

        index = 0;
        // Holds how many slots are reserved for the two neighbours: the last higher-rated entry
        // before the first lower-rated one, and that lower-rated entry.
        int findLoopCount = 0;
        string beforeID = null;
        string afterID = null;

        this.data = new Dictionary<string, CharaData>();
        // KiiWrapperResultにlistの要素が1個以上あれば
        if (list != null && list.Count > 0)
        {
            // 複数検索によって返って来たデータの数だけ繰り返し配置、少し上の人と下の人を見つけてーーー
            foreach (KiiWrapperObject data in list)
            {
                // IDがない人は除外
                if (!data.Has("ID"))
                    continue;

                // すでに追加されているデータは除外（ゲストなどの自分以外が複数個存在する時）
                if (this.data.ContainsKey(data.GetString("ID")))
                    continue;

                // ダウンキャスト
                CharaData newDataToAdd = CharaData.GetCharaData(data);
                newDataToAdd.type = type;

                if (type == mParams.UserType.Ranker)
                    newDataToAdd.ranking = data.GetInt("_RankNum");
                // Entries rated above myPoint keep overwriting beforeID; the first entry rated
                // below sets afterID and ends the scan, and equal ratings set neither. With
                // ratings 900, 800, 700 and myPoint 750, beforeID is the 800 entry and afterID the
                // 700 entry.
                if (newDataToAdd.rating > myPoint)
                {
                    beforeID = data.GetString("ID");
                }
                if (newDataToAdd.rating < myPoint)
                {
                    afterID = data.GetString("ID");
                    break;
                }
            }

            if (beforeID != null)
                findLoopCount++;
            if (afterID != null)
                findLoopCount++;

            foreach (KiiWrapperObject data in list)
            {
                // IDがない人は除外
                if (!data.Has("ID"))
                    continue;

                // すでに追加されているデータは除外（ゲストなどの自分以外が複数個存在する時）
                if (this.data.ContainsKey(data.GetString("ID")))
                    continue;
                if (data.GetString("ID") == mResource.User.ID)
                    continue;
                // 少し上の人少し下の人発見済みで足りない残りのやつを足したら到達してしまう時は仕方ないのでスキップ
                if (length - findLoopCount <= index && beforeID != data.GetString("ID") && afterID != data.GetString("ID"))
                    continue;

                // ダウンキャスト
                CharaData newDataToAdd = CharaData.GetCharaData(data);
                newDataToAdd.type = type;

                if (type == mParams.UserType.Ranker)
                    newDataToAdd.ranking = data.GetInt("_RankNum");

                // Adding a neighbour releases its reserved slot. Until then, once index reaches
                // length minus the reserved count, only pending neighbours are taken. With length
                // 5 and both pending, three other entries fill indexes 0 to 2, and later
                // non-neighbours are skipped.
                if (beforeID == data.GetString("ID") || afterID == data.GetString("ID"))
                    findLoopCount--;

                this.data.Add(data.GetString("ID"), newDataToAdd);

                // createUsersByListに従って先に出したデータを表示したいから最初の一個を保持しとく
                if (this.topData == null)
                    this.topData = newDataToAdd;
                
                // Stops at length entries, like the ID-based ranking constructor.
                if (index++ >= (length - 1))
                    break;
            }
        }

    }

    public UserListData (KiiWrapperResult list, int length)
  {
    this = new UserListData();
    
    this.data = new Dictionary<string, CharaData>();
    int index = 0;
    
    // KiiWrapperResultにlistの要素が1個以上あれば
    if (list != null && list.Count > 0)
    {
      // 複数検索によって返って来たデータの数だけ繰り返し配置
      foreach (KiiWrapperObject data in list)
      {
        // IDがない人は除外
        if (!data.Has("ID"))
          continue;
        
        // すでに追加されているデータは除外（ゲストなどの自分以外が複数個存在する時）
        if (this.data.ContainsKey(data.GetString ("ID")))
          continue;

        // Builds each entry from the object together with its UseChara value; this constructor
        // applies no type, ranking or match filter.
        CharaData newDataToAdd = new CharaData (data,data.GetInt("UseChara")); 
        
        this.data.Add (data.GetString("ID"), newDataToAdd);

        // createUsersByListに従って先に出したデータを表示したいから最初の一個を保持しとく
        if (this.topData == null)
          this.topData = newDataToAdd;

        // As in the general constructor, the post-increment check lets length + 1 entries in.
        if (index++ >= length)
          break;
      }
    }
  }

  // ポイント分布を表示するのに伴い、Countプロパティを定義
  public int Count{
    get {
      // data is null for a default value or after a ranking constructor returned early for a
      // non-Ranker type.
      if (this.data == null)
        return 0;
      return this.data.Count;
    }
  }
  public Dictionary<string, CharaData>.KeyCollection Keys{
    get {
      // Returns the keys of a new empty dictionary so callers can enumerate without a null check;
      // each call allocates a new dictionary.
      if (this.data == null)
        return new Dictionary<string, CharaData>().Keys;
      return this.data.Keys;
    }
  }
  public Dictionary<string, CharaData>.ValueCollection Values{
    get {
      if (this.data == null)
        return new Dictionary<string, CharaData>().Values;
      return this.data.Values;
    }
  }

  public bool isSet(){
    return (this.data != null && this.Count > 0);
  }
}
