using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Unibill;
using Unibill.Impl;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using KiiCorp.Cloud.Storage;
using System;

public class AdController : Controller
{
    public string publicKeyForAndroid;
    public string adUnitIdForIPhone;
    public string iPhoneTestDeviceID = "YOUR_TEST_DEVICE_ID";
    public string conversionIdForAndroid;
    public Dictionary<string, string> adUnitIdForAndroid = new Dictionary<string, string> {
        { "Stamina", "YOUR_ANDROID_STAMINA_AD_UNIT_ID" },
        { "Prizm", "YOUR_ANDROID_PRIZM_AD_UNIT_ID" },
        { "FreePlay", "YOUR_ANDROID_FREEPLAY_AD_UNIT_ID" },
        { "Asuran", "YOUR_ANDROID_ASURAN_AD_UNIT_ID" },
    };
    public Dictionary<string, string> adUnitIdForIOS = new Dictionary<string, string> {
        { "Stamina", "YOUR_IOS_AD_UNIT_ID" },
        { "Prizm", "YOUR_IOS_AD_UNIT_ID" },
        { "FreePlay", "YOUR_IOS_AD_UNIT_ID" },
        { "Asuran", "YOUR_IOS_AD_UNIT_ID" },
    };

    private InterstitialAd interstitial = null;
    private string musicID;
    private bool baught = false;
    private PageController controller;

    [HideInInspector]
    public bool isAvalilable = false;
    [HideInInspector]
    public bool isError = false;
    [HideInInspector]
    public bool isShow = false;

    [HideInInspector]
    public KiiQuery query;
    [HideInInspector]
    public KiiWrapperResult result;

    private PurchasableItem[] items;
    protected string developerPayload;
    protected InAppPurchaseResult pResult = null;
    protected InAppPurchase rResult = null;

    private bool isFree = false;
    protected bool inPurchase = false;
    protected string purchaseID;

    void Start()
    {
    }

    public void show(bool showReview, string musicID, bool baught)
    {
        mResource.Instance.Disable(false);
        mResource.Black.show();

        this.musicID = musicID;
        this.baught = baught;
        this.isShow = true;

        if (showReview)
        {
            WindowController.Init(
                "ReviewWinow",
                new ReviewWindow(
                    this.gameObject,
                    "review",
                    Localization.Get("LetsReviewTitle"),
                    Localization.Get("LetsReview"),
                    string.Empty,
                    new mButton("review", Localization.Get("Review"), "EditIcon"),
                    new mButton("close", Localization.Get("NEXT"), "NextIcon")
                    ),
                WindowController.WindowOption.Show
            );
        }
        else
        {
            FixedSetting.Music song = Setting.Music.Data[this.musicID];

            if (string.IsNullOrEmpty(song.music.movieLink))
            {
                this.show();
            }
            else
            {
                WindowController.Init(
                    "MovieWinow",
                    new MovieLinkWindow(
                        this.gameObject,
                        "adshow",
                        Localization.Get("LetsMusicLinkTitle"),
                        Localization.Get("LetsMusicLink"),
                        this.musicID,
                        new mButton("close", Localization.Get("NEXT"), "NextIcon")
                        ),
                    WindowController.WindowOption.Show
                );
            }
        }

        return;
    }

    public void review(string mode)
    {
        this.show(false, this.musicID, this.baught);
    }

    public override void init()
    {
        if (mResource.isRejectAd)
        {
            this.isAvalilable = false;
            return;
        }

        if (mResource.Instance.scene.isSmartPath)
        {
            return;
        }

        this.isFree = false;

        if (this.isAvalilable)
        {
            this.interstitial.Destroy();
        }

        // インターバルチェック
        if (!PlayerPrefs.HasKey(mUtil.sha256("AdvertiseTime")) || (PlayerPrefs.HasKey(mUtil.sha256("AdvertiseTime")) && (PlayerPrefs.GetFloat(mUtil.sha256("AdvertiseTime")) + (60f * 10f)) < mUtil.DateTime2UnixTime(System.DateTime.UtcNow)))
        {
            if (mResource.User.stamina < 10)
            {
                this.RequestInterstitial("Stamina");
            }
            else
            {
                this.RequestInterstitial("Prizm");
            }

            PlayerPrefs.SetFloat(mUtil.sha256("AdvertiseTime"), (float)mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
            PlayerPrefs.Save();
        }

        return;
    }

    public void initFree()
    {
        if (mResource.isRejectAd)
        {
            this.isAvalilable = false;
            return;
        }

        this.isFree = true;

        // インターバルチェック
        if (mResource.Game.mode == GameData.GameMode.Practice)
        {
            if (!PlayerPrefs.HasKey(mUtil.sha256("AdvertiseTime")) || (PlayerPrefs.HasKey(mUtil.sha256("AdvertiseTime")) && (PlayerPrefs.GetFloat(mUtil.sha256("AdvertiseTime")) + (60f * 10f)) < mUtil.DateTime2UnixTime(System.DateTime.UtcNow)))
            {
                this.RequestInterstitial("FreePlay");

                PlayerPrefs.SetFloat(mUtil.sha256("AdvertiseTime"), (float)mUtil.DateTime2UnixTime(System.DateTime.UtcNow));
                PlayerPrefs.Save();
            }
        }

        return;
    }

    public void adshow(string mode)
    {
        this.show();

        return;
    }

    public void show()
    {
        this.ShowInterstitial();

        return;
    }

    public void movie(string mode)
    {
        if (this.baught)
        {
            this.isShow = false;

            mResource.Instance.Enable(false);

            Invoke("setBlackCheck", 0.1f);
        }
        else
        {
            mResource.Thread.main = this.movieProcess();
        }
    }

    IEnumerator movieProcess()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // 購入確認ウィンドウ
        WindowController.Init(
            "MusicSelectShop",
            new MusicInfomationWindow(this.gameObject, "setMusicConfimation", this.musicID, Localization.Get("MusicBuyConfimation"), new mButton("yes", Localization.Get("BUY"), "SubmitIcon"), new mButton("no", Localization.Get("CANCEL"), "CloseIcon")),
            WindowController.WindowOption.Show
        );
    }


    public void Reflesh()
    {
        if (!this.isAvalilable)
        {
            return;
        }

        this.interstitial.Destroy();

        if (Unibiller.Initialised)
        {
            Unibiller.clearTransactions();
        }

        return;
    }

    public void set(PageController controller)
    {
        this.controller = controller;

        return;
    }

    public void set(Dictionary<string, object> param)
    {
        if (param == null || param.Count < 1)
        {
            return;
        }

        string key = this.conversionIdForAndroid;
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        Segment segment = new Segment();
        segment.SetEnabled(key);
        segment.Report(key);
        segment.Report(key, param);

        return;
    }


    /************************************************** 
    /* 
    /* 広告関連
    /* 
    /**************************************************/
    /// <summary>
    /// 広告リクエスト処理
    /// </summary>
    private void RequestInterstitial(string key)
    {
        string adUnitId = "unused";

        if (this.adUnitIdForAndroid.ContainsKey(key))
        {
            adUnitId = this.adUnitIdForAndroid[key];
        }

        string publicKey = this.publicKeyForAndroid;

        this.interstitial = new InterstitialAd(adUnitId);
        this.interstitial.AdLoaded += HandleInterstitialLoaded;
        this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        this.interstitial.AdOpened += HandleInterstitialOpened;
        this.interstitial.AdClosing += HandleInterstitialClosing;
        this.interstitial.AdClosed += HandleInterstitialClosed;
        this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
        this.interstitial.IsValidPurchase += HandleIsValidPurchase;
        this.interstitial.InAppPurchaseFinished += this.HandleInAppPurchaseFinished;
        this.interstitial.InAppPurchaseRequested += HandleInAppPurchaseRequested;
        this.interstitial.LoadAd(this.createAdRequest());

        if (!this.interstitial.CreatePurchase(publicKey))
        {
            this.isAvalilable = false;
            print("CreatePurchase failed.");
        }
        else
        {
            this.isAvalilable = true;
        }

        return;
    }

    public void setMusic(string mode)
    {
        if (mode != "yes")
        {
            movie(string.Empty);
            return;
        }

        int nowPrizm = mResource.User.prizm_charge + mResource.User.prizm_free;

        FixedSetting.Music song = Setting.Music.Data[musicID];
        if ((nowPrizm - song.music.price) < 0)
        {
            WindowController.Init(
                "ItemWindow",
                new PrizmWindow(
                    this.gameObject,
                    "boughtPrizm",
                    Localization.Get("PrizmList"),
                    Localization.Get("PrizmEmpty"),
                    new mButton("close", Localization.Get("CANCEL")),
                    new mButton("bought", Localization.Get("BOUGHT"))
                    ),
                WindowController.WindowOption.Show
            );
        }
        else
        {
            if (this.controller != null && this.controller.nowPage != null)
            {
                this.controller.nowPage.isCantInterrupt = true;
            }

            mResource.Instance.Disable(false);
            mResource.Black.show();

            mResource.Thread.load = this.setMusicProcess();
        }

        return;
    }

    public void setBlackCheck()
    {
        mResource.Black.hidden(false);
    }

    public void setMusicConfimation(string mode)
    {
        if (mode != "yes")
        {
            this.isShow = false;

            mResource.Instance.Enable(false);
            Invoke("setBlackCheck", 0.1f);
            return;
        }

        WindowController.Init(
            "BughtConfimation",
            new ErrorWindow(
                this.gameObject,
                "setMusic",
                Localization.Get("Confimation"),
                string.Format(Localization.Get("MusicBaughtConfimation"), Setting.Music.Data[this.musicID].text.name),
                new mButton("yes", Localization.Get("YES")),
                new mButton("no", Localization.Get("NO"))
                ),
            WindowController.WindowOption.Show
        );
    }

    public void boughtPrizm(string mode)
    {
        if (mode != "no")
        {
            WindowController.Init(
                "InfomationWindow",
                new InfomationWindow(
                    this.gameObject,
                    "movie",
                    Localization.Get("Infomation"),
                    Localization.Get("PrizmBought"),
                    new mButton("close", Localization.Get("Back"), "BackIcon")
                    ),
                WindowController.WindowOption.Show
            );
        }

        return;
    }


    protected IEnumerator setMusicProcess()
    {
        try
        {
            // ユーザーデータのリフレッシュ
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);

            // 保有数オーバーだった場合
            if (KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Count(string.Empty) >= mResource.User.maxMusic)
            {
                mResource.Thread.main = this.showError("MaxMusicData");
                yield break;
            }

            // 保持しているかのチェック
            KiiWrapperResult result = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);
            foreach (KiiWrapperObject tmp in result)
            {
                if (tmp.GetString("ID") == this.musicID)
                {
                    mResource.Thread.main = this.showError("MusicDataDupulicate");
                    yield break;
                }
            }

            UserData user = mResource.User;

            // 足りる場合はそのまま減算処理
            int charge = user.redPrizm(Setting.Music.Data[this.musicID].music.price);

            mResource.User.lastPaid = mUtil.DateTime2UnixTime(System.DateTime.UtcNow);

            // データの保存
            KiiWrapperObject userMusicData = KiiWrapperUser.Bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.Save).NewKiiObject();
            userMusicData["ID"] = this.musicID;
            userMusicData["Name"] = Setting.Music.Data[this.musicID].text.name;
            userMusicData["Artist"] = Setting.Music.Data[this.musicID].music.artistID;
            userMusicData.Save(KiiWrapper.SaveLevel.SaveAndKeep);

            // ローカルキャッシュにデータを追加
            KiiCacheSystem.AddItem(
                Setting.Bucket.User.MusicFileList + "MyList", userMusicData.origin,
                KiiWrapper.SaveLevel.UnSaveAndKeep
            );
            // ローカルキャッシュにデータを追加
            KiiCacheSystem.AddItem(
                Setting.Bucket.User.MusicFileList + "MyList" + userMusicData.GetString("Artist"), userMusicData.origin,
                KiiWrapper.SaveLevel.UnSaveAndKeep
            );

            // ユーザーデータの保存
            mResource.User.Update(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception process)
        {
            // ユーザー情報を強制破棄
            mResource.User.Reburt();

            mResource.Thread.main = this.showError(Localization.Get(process.Message));

            yield break;
        }

        if (!this.isShow)
        {
            yield break;
        }

        if (!this.isError)
        {
            mResource.Thread.main = this.setPrizmUpdate();
        }
    }

    /// <summary>
    /// UI変更演出
    /// </summary>
    protected IEnumerator setPrizmUpdate()
    {
        if (this.controller != null && this.controller.nowPage != null)
        {
            this.controller.nowPage.isCantInterrupt = false;
        }

        set(new Dictionary<string, object>
        {
            {"MusicPaid", 1}
        });

        mResource.Audio.audioPlay(this.controller.sCure());

        this.controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);

        WindowController.Init(
            "InfomationWindow",
            new InfomationWindow(
                this.gameObject,
                "setMusicBuyEnd",
                Localization.Get("Infomation"),
                string.Format(Localization.Get("MusicBaught"), Setting.Music.Data[musicID].text.name),
                new mButton("close", Localization.Get("CLOSE"))
                ),
            WindowController.WindowOption.Show
        );

        yield return null;
    }



    public void setMusicBuyEnd(string mode)
    {
        this.baught = true;

        this.show();
    }

    /// <summary>
    /// Loadingを止めてエラーを表示する
    /// </summary>
    protected IEnumerator showError(string text)
    {
        mResource.Instance.Enable(false);

        WindowController.Init(
            "InputError",
            new ErrorWindow(this.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))),
            WindowController.WindowOption.Show
        );

        yield return null;

        this.isShow = false;
    }

    /// <summary>
    /// AdMob(Test): モードによる広告遷移
    /// </summary>
    /// <returns>The ad request.</returns>
    private AdRequest createAdRequest()
    {
        if (mResource.Instance.scene.TestMode)
        {
            AdRequest.Builder builder = new AdRequest.Builder();

            return builder.Build();
        }
        else
        {
            return new AdRequest.Builder().Build();
        }
    }

    private void ShowInterstitial()
    {
        if (!this.isAvalilable || (!string.IsNullOrEmpty(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus")))))
        {
            if (!this.isFree)
            {
                this.movie(string.Empty);
            }
            else
            {
                this.isShow = false;

                mResource.Instance.Enable(false);
                Invoke("setBlackCheck", 0.1f);
            }
        }
        else if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            if (!this.isFree)
            {
                this.movie(string.Empty);
            }
            else
            {
                mResource.Instance.Enable(false);

                this.isShow = false;
                Invoke("setBlackCheck", 0.1f);
            }
        }

        return;
    }


    /// <summary>
    /// AdMoc関連: 応答：ロード終了
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    /// <summary>
    /// AdMoc関連: 応答：ロード失敗
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    /// <summary>
    /// AdMoc関連: 応答：ロード開始
    /// </summary>
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    /// <summary>
    /// AdMoc関連: 応答：終了開始
    /// </summary>
    public void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    /// <summary>
    /// AdMoc関連: 応答：終了
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        if (!this.isFree)
        {
            this.movie(string.Empty);
        }
        else
        {
            mResource.Instance.Enable(false);

            this.isShow = false;
            Invoke("setBlackCheck", 0.1f);
        }

        return;
    }

    /// <summary>
    /// AdMoc関連: 応答：Leave
    /// </summary>
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    /// <summary>
    /// AdMoc関連: 応答：IAP Validate
    /// </summary>
    public void HandleIsValidPurchase(object sender, EventArgs args)
    {
        print("HandleIsValidPurchase event received");
        var validateArgs = (IsValidPurchaseEventArgs)args;
        string productId = validateArgs.ProductId;

        validateArgs.IsValid = true;
    }

    /// <summary>
    /// AdMoc関連: 応答：IAP Purchase End
    /// </summary>
    public void HandleInAppPurchaseFinished(object sender, EventArgs args)
    {
        print("HandleInAppPurchaseFinished event received");
        this.pResult = ((InAppPurchaseResultEventArgs)args).InAppPurchaseResult;

        if (string.IsNullOrEmpty(this.pResult.GetProductId()) || this.pResult.GetResponseCode() != 0)
        {
            if (!this.isFree)
            {
                this.movie(string.Empty);
            }
            else
            {
                mResource.Instance.Enable(false);

                this.isShow = false;
                Invoke("setBlackCheck", 0.1f);
            }
            return;
        }

        this.inPurchase = true;

        this.purchaseID = this.pResult.GetProductId();

        mResource.Instance.Disable(true);
        mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
        this.items = Unibiller.AllPurchasableItems;
        mResource.Loading.show(Localization.Get("BaughtProcess"), "BaughtProcess", true, true);

        // GPAとの接続
        #if UNITY_ANDROID
        Dictionary<string, object> data = Unibill.Impl.MiniJSON.jsonDecode(this.pResult.GetInAppPurchaseData()) as Dictionary<string, object>;
        mResource.chkItemAndroid(this.gameObject, "setPurchaseFinished", this.pResult.GetProductId(), data, this.showError(Localization.Get("PrizmPurchaseError")), true);
        #endif

        this.inPurchase = false;
    }

    /// <summary>
    /// AdMoc関連: 応答：IAP Purchase Start
    /// </summary>
    public void HandleInAppPurchaseRequested(object sender, EventArgs args)
    {
        print("HandleInAppPurchaseRequested event received");
        this.rResult = ((InAppPurchaseEventArgs)args).InAppPurchase;

        // Install Observatioss
        Unibiller.onBillerReady += this.onBillerReady;
        Unibiller.onTransactionsRestored += this.onTransactionsRestored;
        Unibiller.onPurchaseFailed += this.onFailed;
        Unibiller.onPurchaseCompleteEvent += this.onPurchased;

        if (!Unibiller.Initialised)
        {
            Unibiller.Initialise(null);
        }

        this.items = Unibiller.AllPurchasableItems;
        this.setPurchase(this.rResult.GetProductId());
    }

    /// <summary>
    /// 物理ボタン：決済終了時
    /// </summary>
    public void setPurchaseFinished(string id)
    {
        mResource.Thread.main = this.setPurchaseFinishedProcess();
    }
    /// <summary>
    /// 物理ボタン：決済終了時
    /// </summary>
    private IEnumerator setPurchaseFinishedProcess()
    {
        // AdMob: 成功したよ、記録してね
        if (this.rResult != null)
        {
            this.rResult.RecordPlayBillingResolution(this.rResult.GetResolutionSuccess());
        }

        // AdMob: 成功したよ、記録してね
        if (this.pResult != null)
        {
            this.pResult.FinishPurchase();
        }

        this.rResult = null;
        this.pResult = null;

        this.set(new Dictionary<string, object>
        {
            {"PrizmPaid", 1}
        });

        mResource.Loading.hidden(false, true);
        mResource.Instance.Enable(false);
        mResource.Status.unset(Setting.Flag.Process.PurchaseProcess);
        mResource.Audio.audioPlay(this.controller.sCure());

        if (this.purchaseID == "stamina_full")
        {
            this.controller.statusModule.setStamina(mResource.User.stamina);

            WindowController.Init(
                "InfomationWindow",
                new InfomationWindow(
                    this.gameObject,
                    "setPurchaseFinishedProcessEnd",
                    Localization.Get("Infomation"),
                    Localization.Get("StaminaCured"),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show
            );

        }
        else
        {
            this.controller.statusModule.setPrizm(mResource.User.prizm_free + mResource.User.prizm_charge);

            WindowController.Init(
                "InfomationWindow",
                new InfomationWindow(
                    this.gameObject,
                    "setPurchaseFinishedProcessEnd",
                    Localization.Get("Infomation"),
                    Localization.Get("PrizmBought"),
                    new mButton("close", Localization.Get("CLOSE"))
                ),
                WindowController.WindowOption.Show
            );

            yield return null;
        }
    }

    /// <summary>
    /// 物理ボタン：決済終了時
    /// </summary>
    public void setPurchaseFinishedProcessEnd(string mode)
    {
        // Uninstall Observations
        Unibiller.onBillerReady -= this.onBillerReady;
        Unibiller.onTransactionsRestored -= this.onTransactionsRestored;
        Unibiller.onPurchaseFailed -= this.onFailed;
        Unibiller.onPurchaseCompleteEvent -= this.onPurchased;
    }

    /// <summary>
    /// Button Click
    /// </summary>
    public void setPurchase(string id)
    {
        mResource.Instance.Disable(true);
        mResource.Loading.show(Localization.Get("BaughtProcess"), "BaughtProcess", true, true);
        this.developerPayload = mUtil.GenerateCode(16);
        mResource.Status.set(Setting.Flag.Process.PurchaseProcess);

        foreach (var item in this.items)
        {
            if (item.Id != id)
            {
                continue;
            }

            Debug.Log("Click" + id);
            mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
            Unibiller.initiatePurchase(item, this.developerPayload);
            break;
        }
    }

/// <summary>
    /// Biller有効日
    /// </summary>
    private void onBillerReady(UnibillState state)
    {
        Debug.Log("onBillerReady:" + state);
        mResource.Instance.Enable(false);
        mResource.Loading.hidden(false, true);
    }

    /// <summary>
    /// Biller有効日
    /// </summary>
    private void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.PurchaseProcess);
    }

    /// <summary>
    /// 成功日
    /// </summary>
    private void onPurchased(PurchaseEvent e)
    {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

        if (this.inPurchase)
        {
            return;
        }

        this.inPurchase = true;

        // GPAとの接続
        #if UNITY_ANDROID
        Dictionary<string, object> storeData = Unibill.Impl.MiniJSON.jsonDecode(e.Receipt) as Dictionary<string, object>;
        Dictionary<string, object> data = Unibill.Impl.MiniJSON.jsonDecode(storeData["json"] as string) as Dictionary<string, object>;
        mResource.chkItemAndroid(this.gameObject, "setPurchaseFinished", e.PurchasedItem.LocalId, data, this.showError(Localization.Get("Timeout")), true);
        #endif

        this.inPurchase = false;
    }

    /// <summary>
    /// 失敗日
    /// </summary>
    private void onFailed(PurchaseFailedEvent e)
    {
        Debug.Log("Purchase failed: " + e.PurchasedItem.Id + e.PurchasedItem.ToString());

        mResource.Instance.Enable(false);
        mResource.Loading.hidden(false, true);
        mResource.Status.unset(Setting.Flag.Process.PurchaseProcess);
    }
}
