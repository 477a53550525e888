using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base screen controller that forwards error windows to Controller together with this gameObject,
/// and fades out before quitting.
/// </summary>
public class MainController : Controller {
	#region フィールド
		[HideInInspector]
		public DataState dataState;	// データ管理状態
		[HideInInspector]
		public bool isRestart;		// リスタートフラグ
		[HideInInspector]
		public bool isRestartSave;	// リスタートフラグ
		[HideInInspector]
		public bool isRestartSaved;	// リスタートフラグ
		[HideInInspector]
		public bool disableBack;	// 戻るキー無効化
		[HideInInspector]
		public bool isSave = true;	// セーブフラグ
	#endregion

	#region アプリケーション固有のメソッド
		/// <summary>
		/// エラー画面（エラーコード付）
		/// </summary>
		/// <param name="returnFlag">復帰フラグ（ maintenance:メンテナンス, error:エラー, bava:バージョンアップ, treatment:不正行為）</param>
		/// <returns>ErrorWindow</returns>
		protected virtual ErrorWindow Error(bool returnFlag = false) {
			return base.Error(gameObject, returnFlag);
		}

		/// <summary>
		/// ネットワークエラー画面（エラーコード付）
		/// </summary>
		/// <param name="queryKey">流れた処理（処理記号） が isRestart を true にしたい場合に指定</param>
		/// <param name="returnFlag">復帰フラグ（ maintenance:メンテナンス, error:エラー, bava:バージョンアップ, treatment:不正行為）</param>
		/// <returns>ErrorWindow</returns>
		protected virtual ErrorWindow NetworkError(string queryKey, bool returnFlag) {
			return base.NetworkError(gameObject, queryKey, returnFlag);
		}

		/// <summary>
		/// ネットワークエラー画面（エラーコードなし）
		/// </summary>
		/// <param name="queryKey">流れた処理（処理記号）</param>
		/// <param name="returnFlag">復帰フラグ（ maintenance:メンテナンス, error:エラー, bava:バージョンアップ, treatment:不正行為）</param>
		protected virtual void InvalidError(string queryKey, bool returnFlag) {
			base.InvalidError(gameObject, queryKey, returnFlag);
		}

		/// <summary>
		/// エラー画面
		/// </summary>
		/// <param name="textKey">メッセージキー（エラーコードを付与する場合はエラーコード内で指定する）</param>
		/// <param name="queryKey">流れた処理（処理記号） が isRestart を true にしたい場合に指定</param>
		/// <param name="returnFlag">復帰フラグ（ maintenance:メンテナンス, error:エラー, bava:バージョンアップ, treatment:不正行為）</param>
		protected virtual void ShowErrorWindow(string textKey, string queryKey, bool returnFlag) {
			base.ShowErrorWindow(gameObject, textKey, queryKey, returnFlag);
		}

		/// <summary>
		/// エラーコード毎の処理（フィールド dataState は 0 で上書きされるので注意）
		/// </summary>
		/// <param name="dict">エラーコード処理結果辞書</param>
		/// <param name="queryKey">流れた処理（処理記号） が isRestart を true にしたい場合に指定</param>
		/// <param name="returnFlag">復帰フラグ（ maintenance:メンテナンス, error:エラー, bava:バージョンアップ, treatment:不正行為）</param>
		protected virtual void ErrorCodeProcess(IDictionary dict, string queryKey, bool returnFlag) {
			// The base call resets dataState to 0, which is INIT.
			base.ErrorCodeProcess(dict, gameObject, queryKey, returnFlag);
		}

		/// <summary>
		/// コントローラー終了
		/// </summary>
		public virtual void setEnd() {
		}

		/// <summary>
		/// 終了
		/// </summary>
		/// <param name="mode">モード</param>
		public virtual void appExit(string mode) {
		}

		/// <summary>
		/// 戻る
		/// </summary>
		/// <param name="mode">モード</param>
		public virtual void appReturn(string mode) {
		}

		/// <summary>
		/// 終了アニメーション
		/// </summary>
		/// <returns>コルーチン</returns>
		protected virtual IEnumerator exitAnimation() {
			// The background music volume fades from its current setting down to 0, while the
			// front overlay fades from 0 to 255, both over ApplicationQuitTime.
			mResource.Instance.fadeOut.Play(
				mResource.Audio.audioBGM.gameObject,
				mResource.Audio.audioBGM.transform,
				(long)Setting.Main.ApplicationQuitTime,
				mResource.Instance.fadeOut.clone.set(mResource.Audio.audioBGM as AudioSource, mUtil.TransVolumeInt(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute), 0)
			);
			mResource.Instance.fadeIn.Play(
				mResource.Instance.fadeFront.cachedGameObject,
				mResource.Instance.fadeFront.cachedTransform,
				(long)Setting.Main.ApplicationQuitTime,
				mResource.Instance.fadeIn.clone.set(mResource.Instance.fadeFront, 0, 255)
			);
			// Both fades are stepped once per frame until neither is still running, so the app
			// quits only after the screen has gone dark and the sound is silent.
			while(mResource.Instance.fadeOut.chk() || mResource.Instance.fadeIn.chk()) {
				mResource.Instance.fadeOut.c();
				mResource.Instance.fadeIn.c();

				yield return null;
			}
			Application.Quit();
		}

		// リソース削除
		void OnDestroy() {
			// Clears the Local status data whenever this controller is destroyed, including on
			// scene changes.
			mResource.Status.clear(mStatus.Type.Local);
		}
	#endregion

	// データ管理状態
	public enum DataState {
		/// <summary>
		/// The states are in order: each WAIT state follows its own step, and OPEN comes last.
		/// </summary>
		INIT = 0,
		INITWAIT = 1,
		LOAD = 2,
		LOADWAIT = 3,
		READY = 4,
		READYWAIT = 5,
		OPEN = 6,
	}
}
