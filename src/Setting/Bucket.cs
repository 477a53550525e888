/*
 * Writes game records into named cloud buckets through the KiiWrapper types. These records are
 * purchase records and a per-ID battle log for a user, a capped running log, and counters that
 * accumulate per ID or per calendar month. Each writer either finds an existing object by one
 * field and updates it, or creates a new object, then calls Save on it. The nested App, User and
 * Topic classes only hold name strings. The methods here pass their own literal bucket names
 * rather than reading those constants.
 */
using KiiCorp.Cloud.Storage;
using System;
using UnityEngine;

namespace Setting
{
  public static class Bucket
  {
    public static int IDLength = 6;
    public static int PasswordLength = 8;
    public static string DistanceCalcLabel = "DistanceCalculate";

    public static void SetPurchaseLog(string id, string productId, string orderId, string purchaseToken)
    {
      // Nothing is recorded for a missing user, a user whose data is null, or a guest; the method
      // returns silently.
      if (mResource.User == null || (object) mResource.User.data == null || mResource.User.isGuest)
        return;
      KiiWrapperBucket bucket = mResource.User.data.bucket("PurchaseHistory", KiiWrapper.SaveLevel.Save);
      string str;
      // This method always writes "Android" as the platform.
      str = "Android";
      KiiWrapperObject kiiObject = bucket.NewKiiObject();
      kiiObject["ID"] = (object) id;
      kiiObject["productId"] = (object) productId;
      kiiObject["orderId"] = (object) orderId;
      kiiObject["purchaseToken"] = (object) purchaseToken;
      kiiObject["Platform"] = (object) str;
      // Any language other than Japanese is recorded as "EN".
      kiiObject["Language"] = mResource.Instance.lang == mResource.Language.Japanese ? (object) "JP" : (object) "EN";
      // DateTime.ToString() with no format uses the current culture, so the stored text depends on
      // the device's locale settings.
      kiiObject["Date"] = (object) DateTime.UtcNow.ToString();
      kiiObject.Save(KiiWrapper.SaveLevel.Save);
    }

    /// <summary>
    /// Upserts one battle log entry per ID in the user's BattleLogList bucket. If an object's ID
    /// field equals id, the first such object gets a fresh Time; otherwise a new object is created.
    /// Matching is a linear scan of everything the query returns.
    /// </summary>
    public static void SetBattleLog(string id, KiiWrapperUser user)
    {
      KiiWrapperBucket bucket = user.bucket("BattleLogList", KiiWrapper.SaveLevel.UnSaveAndKeep);
      KiiWrapperObject kiiWrapperObject1 = (KiiWrapperObject) null;
      foreach (KiiWrapperObject kiiWrapperObject2 in bucket.Query(new KiiQuery(), "MyList", ModeData.SortMode.None))
      {
        if (kiiWrapperObject2.GetString("ID") == id)
        {
          kiiWrapperObject1 = kiiWrapperObject2;
          break;
        }
      }
      if (kiiWrapperObject1 == null)
      {
        KiiWrapperObject kiiObject = bucket.NewKiiObject();
        kiiObject["ID"] = (object) id;
        // Time holds the value mUtil.DateTime2UnixTime gives for the current UTC moment.
        kiiObject["Time"] = (object) mUtil.DateTime2UnixTime(DateTime.UtcNow);
        kiiObject.Save(KiiWrapper.SaveLevel.SaveAndKeep);
        // The new object is registered under "BattleLogListMyList", which is the bucket name
        // joined with the "MyList" label passed to Query above. The update branch makes no such
        // call.
        KiiCacheSystem.AddItem("BattleLogListMyList", kiiObject.origin, KiiWrapper.SaveLevel.UnSaveAndKeep);
      }
      else
      {
        // ID is rewritten with the same value it matched on, so only Time actually changes.
        kiiWrapperObject1["ID"] = (object) id;
        kiiWrapperObject1["Time"] = (object) mUtil.DateTime2UnixTime(DateTime.UtcNow);
        kiiWrapperObject1.Save(KiiWrapper.SaveLevel.SaveAndKeep);
      }
    }

    /// <summary>
    /// Returns the first object in the user's BattleLogList query whose ID equals id, or null when
    /// none matches. It only reads and saves nothing.
    /// </summary>
    public static KiiWrapperObject GetBattleLog(string id, KiiWrapperUser user)
    {
      foreach (KiiWrapperObject kiiWrapperObject in user.bucket("BattleLogList", KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None))
      {
        if (kiiWrapperObject.GetString("ID") == id)
          return kiiWrapperObject;
      }
      return (KiiWrapperObject) null;
    }

    public static void SetInfomation(string msg)
    {
      // The timestamp text is 14 digits: year, month, day, hour, minute and second, in UTC.
      string str = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
      KiiQuery query = new KiiQuery();
      // Sorting newest first means the loop below keeps the first 100 objects in that order and
      // deletes every later one.
      query.SortByDesc("_created");
      KiiWrapperResult kiiWrapperResult = KiiWrapperUser.Bucket("UserLogInfomation", KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
      int num = 0;
      if (kiiWrapperResult != null && kiiWrapperResult.Count > 0)
      {
        foreach (KiiWrapperObject kiiWrapperObject in kiiWrapperResult)
        {
          // Example: if the query returns 120 objects, indexes 100 to 119 are deleted (20
          // deletions). That leaves 100 of them plus the entry saved below.
          if (num >= 100)
            kiiWrapperObject.Delete(string.Empty);
          ++num;
        }
      }
      KiiWrapperObject kiiObject = KiiWrapperUser.Bucket("UserLogInfomation", KiiWrapper.SaveLevel.Save).NewKiiObject();
      kiiObject["Time"] = (object) str;
      kiiObject["Log"] = (object) msg;
      kiiObject.Save(KiiWrapper.SaveLevel.Save);
    }

    /// <summary>
    /// Adds plus to a per-month counter on the object whose ID field equals ID in the given bucket.
    /// The counter's field name is the current UTC year and month as six digits, so each calendar
    /// month gets its own field on the same object.
    /// </summary>
    public static void SetInfomation(string bucket, string ID, string artistID, string publisherID, int plus)
    {
      string str = DateTime.UtcNow.ToString("yyyyMM");
      KiiQuery query = new KiiQuery(KiiClause.Equals("ID", (object) ID));
      // With Limit 1, if several objects share the ID, only the first one returned is updated.
      query.Limit = 1;
      KiiWrapperResult kiiWrapperResult = KiiWrapper.Bucket(bucket, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
      if (kiiWrapperResult == null || kiiWrapperResult.Count < 1)
      {
        KiiWrapperObject kiiObject = KiiWrapper.Bucket(bucket, KiiWrapper.SaveLevel.Save).NewKiiObject();
        kiiObject["ID"] = (object) ID;
        kiiObject["ArtistID"] = (object) artistID;
        kiiObject["PublisherID"] = (object) publisherID;
        // A new object starts with only the current month's field, set to plus.
        kiiObject[str] = (object) plus;
        kiiObject.Save(KiiWrapper.SaveLevel.Save);
      }
      else
      {
        // A month not yet present starts at plus, and an existing one is incremented. A negative
        // plus is added as-is, so it lowers the count.
        if (kiiWrapperResult[0].Has(str))
          kiiWrapperResult[0][str] = (object) (kiiWrapperResult[0].GetInt(str) + plus);
        else
          kiiWrapperResult[0][str] = (object) plus;
        kiiWrapperResult[0].Save(KiiWrapper.SaveLevel.Save);
      }
    }

    /// <summary>
    /// Keeps one object per calendar month, found by a Date field equal to the six-digit UTC year
    /// and month. Each argument is added to its matching counter. The first call in a month creates
    /// the object with the arguments as starting values.
    /// </summary>
    public static void SetInfomation(string bucket, int music, int image, int gameMusic, int game, int dist, int sub, int sale)
    {
      string str = DateTime.UtcNow.ToString("yyyyMM");
      KiiQuery query = new KiiQuery(KiiClause.Equals("Date", (object) str));
      query.Limit = 1;
      KiiWrapperResult kiiWrapperResult = KiiWrapper.Bucket(bucket, KiiWrapper.SaveLevel.Save).Query(query, string.Empty, ModeData.SortMode.None);
      if (kiiWrapperResult == null || kiiWrapperResult.Count < 1)
      {
        KiiWrapperObject kiiObject = KiiWrapper.Bucket(bucket, KiiWrapper.SaveLevel.Save).NewKiiObject();
        kiiObject["Date"] = (object) str;
        kiiObject["Music"] = (object) (long) music;
        kiiObject["Image"] = (object) (long) image;
        kiiObject["Game"] = (object) (long) game;
        kiiObject["GameMusic"] = (object) gameMusic;
        kiiObject["Distribution"] = (object) (long) dist;
        kiiObject["Sub"] = (object) (long) sub;
        kiiObject["Sale"] = (object) (long) sale;
        kiiObject.Save(KiiWrapper.SaveLevel.Save);
      }
      else
      {
        // Each field is read with GetLong and written back as a long sum, so totals accumulate in
        // 64-bit values.
        kiiWrapperResult[0]["Music"] = (object) (kiiWrapperResult[0].GetLong("Music") + (long) music);
        kiiWrapperResult[0]["Image"] = (object) (kiiWrapperResult[0].GetLong("Image") + (long) image);
        kiiWrapperResult[0]["Game"] = (object) (kiiWrapperResult[0].GetLong("Game") + (long) game);
        kiiWrapperResult[0]["GameMusic"] = (object) (kiiWrapperResult[0].GetLong("GameMusic") + (long) gameMusic);
        kiiWrapperResult[0]["Distribution"] = (object) (kiiWrapperResult[0].GetLong("Distribution") + (long) dist);
        kiiWrapperResult[0]["Sub"] = (object) (kiiWrapperResult[0].GetLong("Sub") + (long) sub);
        kiiWrapperResult[0]["Sale"] = (object) (kiiWrapperResult[0].GetLong("Sale") + (long) sale);
        kiiWrapperResult[0].Save(KiiWrapper.SaveLevel.Save);
      }
    }

    /// <summary>
    /// Bucket name strings. App.ItemCodeList and User.ItemCodeList hold the same name.
    /// </summary>
    public static class App
    {
      public static string CampaignMusicList = "CampaignMusicList";
      public static string PickUpUserList = "PickUpUserList";
      public static string UserList = "User";
      public static string DummyUserList = "DummyUserList";
      public static string UserMeta = "UserMeta";
      public static string AppData = "ApplicationData";
      public static string MusicPlayInfo = "MusicPlayInfomation";
      public static string MusicSPPlayInfo = "MusicPlayInfomationSP";
      public static string ImagePlayInfo = "ImagePlayInfomation";
      public static string MusicPaymentInfo = "MusicPaymentInfomation";
      public static string ImagePaymentInfo = "ImagePaymentInfomation";
      public static string MusicPrizmInfo = "MusicPrizmInfomation";
      public static string ImagePrizmInfo = "ImagePrizmInfomation";
      public static string PrizmPaymentInfo = "PrizmPaymentInfomation";
      public static string ItemCodeList = "UsedItemCodeList";
      public static string CreatorUserList = "CreatorUserList";
      public static string FamousPlayerRank = "FamousPlayerRank";
      public static string ImageUseInfo = "ImageUseInfomation";
      public static string ImagePlusUseInfo = "ImagePlusUseInfomation";
      public static string PlayLogList = "PlayLogData";
    }

    /// <summary>
    /// BattleLogList, PurchaseHistory and UserLogInfomation equal the literals used by the methods
    /// above. Those methods do not read these fields, so changing a value here does not change
    /// them.
    /// </summary>
    public static class User
    {
      public static string MusicFileList = "MusicFileList";
      public static string EquipmentList = "EquipmentList";
      public static string AbilityList = "AbilityList";
      public static string ScoutMapList = "ScoutMapList";
      public static string TunerList = "TunerList";
      public static string UnacquiredList = "UnacquiredList";
      public static string FriendList = "FriendList";
      public static string FriendRequestList = "FriendRequest";
      public static string MessageList = "MessageList";
      public static string ItemCodeList = "UsedItemCodeList";
      public static string BattleLogList = "BattleLogList";
      public static string PurchaseHistory = "PurchaseHistory";
      public static string UserLogInfomation = "UserLogInfomation";
      public static string QuestData = "QuestData";
    }

    public static class Topic
    {
      public static string UserTopic = "UserTopic";
      public static string AppTopic = "AppTopic";
    }
  }
}
