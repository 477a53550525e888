/*
 * Shows the end-of-match banner: a single label reading CLEAR, VICTORY, GAME OVER, LOSE, DRAW or
 * FINISH that scales in, then plays a sound and shakes the root panel. Initialize builds the
 * panel, label and effects through setFrame. setWin, setLose, setDraw or setTutorial then wait out
 * the pause state, set the text and starting scale, and hand off to moveInProcess for the
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameInfoWindow : mObject
{
	//コントローラ
	public GameController controller;

	//親オブジェクト
	public Transform parent;

	//専用のエフェクト
	public EffectController<Scale> effect;
	public EffectController<Shake> shake;

	//文字情報
	public UILabel label;
	public UIPanel panel;

	//フレーム番号
	public int number = 0;

	//モジュール名
	public string ModuleName = "GameInfoWindow";

	/* フレーム初期化 */
	public static GameInfoWindow Initialize(int number, Transform transform, GameController controller)
	{
		// Creates the host object and stores number on the frame; setFrame attaches the panel
		// under controller.transform rather than under the passed-in parent.
		GameObject frameObject = new GameObject();
		GameInfoWindow frame = frameObject.AddComponent<GameInfoWindow>();
		frame.controller = controller;
		frame.parent = transform;
		frame.number = number;
		frame.setFrame();

		return frame;
	}

	/* フレーム表示 */
	public virtual void setFrame()
	{
		//パネル
		panel = mLayout.setPanel(gameObject, Setting.Game.GameInfoWindow.Design.clone.set(false).set(controller.transform));

		//ラベル
		if (mResource.Instance.scene.isLandscape)
		{
			// Orientation picks the label design; the label is then rotated by the configured
			// angle and kept inactive.
			label = mLayout.setLabel(Setting.Game.GameInfoWindow.LabelLandscape.clone.set(panel.transform));
		}
		else
		{
			label = mLayout.setLabel(Setting.Game.GameInfoWindow.Label.clone.set(panel.transform));
		}
		label.transform.localEulerAngles = Setting.Game.GameInfoWindow.Angle;
		label.gameObject.SetActive(false);

		//エフェクト生成
		effect = EffectController<Scale>.Prewarm(
			label.gameObject,
			"GameInfoWindow",
			new Scale(Setting.Game.GameInfoWindow.StartScale, Vector3.one, mTransform.EASETYPE.QUAD_IN),
			new EffectController.EffectOption[]
			{
				EffectController.EffectOption.Manual,
			}
			);
		// The scale effect above grows the label from StartScale to normal size and is manual; the
		// shake targets the root panel so the whole screen moves.
		shake = EffectController<Shake>.Prewarm(mResource.Instance.rootPanel.gameObject, "GameInfoWindow", new Shake(50, 200, Vector3.zero), new EffectController.EffectOption[]{});
	}

	//勝利演出
	public IEnumerator setWin()
	{
		//演出中待ち
		while (mResource.Status.chk(Setting.Flag.State.GamePause))
		{
			// Polls every AnimationWait while the pause flag is set, so the banner does not start
			// during a pause.
			yield return Setting.Main.AnimationWait;
		}

		//モード別
		if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			// Practice, tutorial practice and adjustment modes show CLEAR; all other modes show
			// VICTORY.
			label.text = "CLEAR";
		}
		else
		{
			label.text = "VICTORY";
		}

		//調整
		mLayout.setLabelWidth(1.0f, Setting.Game.GameInfoWindow.Label, label);
		// Resets the scale after width fitting so each run of the effect starts from StartScale.
		label.transform.localScale = Setting.Game.GameInfoWindow.StartScale;
		yield return null;

		//開始
		yield return StartCoroutine(moveInProcess());
	}

	//敗北演出
	public IEnumerator setLose()
	{
		//演出中待ち
		while (mResource.Status.chk(Setting.Flag.State.GamePause))
		{
			yield return Setting.Main.AnimationWait;
		}

		//モード別
		if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			// Same mode split as setWin, with GAME OVER for the practice and adjustment modes and
			// LOSE otherwise.
			label.text = "GAME OVER";
		}
		else
		{
			label.text = "LOSE";
		}

		//調整
		mLayout.setLabelWidth(1.0f, Setting.Game.GameInfoWindow.Label, label);
		label.transform.localScale = Setting.Game.GameInfoWindow.StartScale;
		yield return null;

		//開始
		yield return StartCoroutine(moveInProcess());
	}

	//ドロー演出
	public IEnumerator setDraw()
	{
		//演出中待ち
		while (mResource.Status.chk(Setting.Flag.State.GamePause))
		{
			yield return Setting.Main.AnimationWait;
		}

		// A draw uses the same text in every mode.
		label.text = "DRAW";

		//調整
		mLayout.setLabelWidth(1.0f, Setting.Game.GameInfoWindow.Label, label);
		label.transform.localScale = Setting.Game.GameInfoWindow.StartScale;
		yield return null;

		//開始
		yield return StartCoroutine(moveInProcess());
	}

	//チュートリアル終了演出
	public IEnumerator setTutorial()
	{
		//演出中待ち
		while (mResource.Status.chk(Setting.Flag.State.GamePause))
		{
			yield return Setting.Main.AnimationWait;
		}

		//モード別
		if (mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust)
		{
			// Both branches set FINISH, so the mode does not change the text.
			label.text = "FINISH";
		}
		else
		{
			label.text = "FINISH";
		}

		//調整
		mLayout.setLabelWidth(1.0f, Setting.Game.GameInfoWindow.Label, label);
		label.transform.localScale = Setting.Game.GameInfoWindow.StartScale;
		yield return null;

		//開始
		yield return StartCoroutine(moveInProcess());
	}

	//表示演出
	public IEnumerator moveInProcess()
	{
		//起動
		panel.gameObject.SetActive(true);
		// Gives the panel one frame active before the scale effect starts.
		yield return null;

		//演出
		effect.Play(label.gameObject, label.transform, (long)Setting.Game.GameInfoWindow.AnimationTime, effect.clone, EffectController.TimeResource.Time, new EffectController.EffectOption[]{});

		//演出待ち
		while (effect.next)
		{
			// Waits until the effect reports no further steps; the end sound and the shake start
			// only after that.
			yield return null;
		}

		//音
		controller.audio.End.Play();

		//カメラ
		shake.Play(mResource.Instance.rootPanel.gameObject, mResource.Instance.rootPanel.transform, (long)Setting.Game.GameInfoWindow.AnimationShake, shake.clone, EffectController.TimeResource.Time, new EffectController.EffectOption[]{});
	}

	//表示待ち
	public IEnumerator moveWaitProcess()
	{
		// A single yield of the configured wait, so a caller that yields on this coroutine pauses
		// for that long.
		yield return Setting.Game.GameInfoWindow.AnimationWait;
	}
}
