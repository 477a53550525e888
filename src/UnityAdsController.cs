/*
 * Wraps rewarded-video ads behind two calls and two inspector events. LoadAd checks platform
 * support and network reachability, then initializes the advertisement service. ShowAd then plays
 * the "rewardedVideo" placement if it is ready. Every outcome sets responseCode and then raises
 * either OnSuccess or OnFailure. Any failure, including a skip, goes through OnFailure, so
 * listeners must read responseCode to tell the causes apart.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// UnityAdsを制御するクラスです
/// <para>LoadAd()で読み込み、ShowAd()で表示開始、OnSuccessで成功、OnFailureで失敗を指定できます</para>
/// </summary>
public class UnityAdsController : MonoBehaviour
{
    /// <summary>
    /// APIが無効であるコード
    /// </summary>
    public const int NONE = -1;
    /// <summary>
    /// APIが使えないデバイスであることを示すコード
    /// </summary>
    public const int NOT_SUPPORTED = 0;
    /// <summary>
    /// 読み込みに失敗したことを示すコード
    /// </summary>
    public const int LOAD_FAILED = 1;
    /// <summary>
    /// 広告をスキップしたことを示すコード
    /// </summary>
    public const int SKIPPED = 2;

    /// <summary>
    /// 成功時に発行するUnityEvent
    /// </summary>
    [SerializeField] public UnityEvent OnSuccess;
    /// <summary>
    /// 失敗時に発行するUnityEvent
    /// </summary>
    [SerializeField] public UnityEvent OnFailure;

    /// <summary>
    /// 広告表示の応答を示すコードプロパティです
    /// <para>NONE, NOT_SUPPORTED, LOAD_FAILED, SKIPPED</para>
    /// </summary>
    public int responseCode
    {
        // Only this class can set the code. NONE is written both at the start of LoadAd and after
        // a finished video, so NONE alone does not mean an ad was watched.
        private set; get;
    }

    // Android
    [SerializeField] private string GAME_ID_ANDROID;
    [SerializeField] private string GAME_ID_LAND_ANDROID;
    // iOS
    [SerializeField] private string GAME_ID_IOS;

    /// <summary>
    /// この関数を呼び出した後にShowAdを呼び出すと動画を再生できます
    /// </summary>
    public void LoadAd()
    {

        // 初期化
        responseCode = NONE;
        // 対応プラットフォームの場合しか起動してはならない
        if (Advertisement.isSupported)
        {
            // With no network the load is abandoned before Initialize is called, and the failure
            // is reported at once through OnFailure.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                responseCode = LOAD_FAILED;

                if (OnFailure != null)
                {
                    OnFailure.Invoke();
                }
                return;
            }
            // The service is started here, but no success event is raised; success is reported
            // only from ShowAd's result callback.
            Advertisement.Initialize(GAME_ID_ANDROID);
        }
        else
        {
            // 非対応
            responseCode = NOT_SUPPORTED;
            if (OnFailure != null)
            {
                OnFailure.Invoke();
            }
        }
    }

    /// <summary>
    /// 広告を表示します
    /// <para>OnSuccess, OnFailureでその後の処理を指定すると結果によって実行されます</para>
    /// <para>responseCodeを使えばget可能です</para>
    /// </summary>
    public void ShowAd()
    {
        // 再生準備が完了しているか
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The lambda below runs later, when the ad closes, and sets responseCode only then.
            var options = new ShowOptions();
            options.resultCallback = (ShowResult result) =>
            {
                switch (result)
                {
                    case ShowResult.Finished:
                        responseCode = NONE;
                        if (OnSuccess != null)
                        {
                            OnSuccess.Invoke();
                        }
                        break;
                    case ShowResult.Failed:
                        responseCode = LOAD_FAILED;
                        if (OnFailure != null)
                        {
                            OnFailure.Invoke();
                        }
                        break;
                    // A skipped video counts as a failure for the event but gets its own code.
                    case ShowResult.Skipped:
                        responseCode = SKIPPED;
                        if (OnFailure != null)
                        {
                            OnFailure.Invoke();
                        }
                        break;
                }
            };

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // If the placement is not ready, for example because LoadAd was not called or has not
            // finished, this fails at once with LOAD_FAILED.
            responseCode = LOAD_FAILED;
            if (OnFailure != null)
            {
                OnFailure.Invoke();
            }
        }
    }
}
