/*
 * Shows a dialog for one music entry with a message, a tappable movie thumbnail and a close
 * button. setWindow lays these out and binds them by method name to a MovieLinkWindowReceiver.
 * setShow then starts loading the thumbnail and hides the loading animation. Tapping the thumbnail
 * passes the entry's movieLink to Application.OpenURL.
 */
using System.Collections;
using UnityEngine;

public class MovieLinkWindow : Window
{
	public bool isLoadUse;
	public string title;
	public string msg;
	public string musicID;

	public mButton close;

	public UILabel msgLabel;
	public GenericButton closeButton;

	public ThumbButton tex;
	public UISpriteAnimation wait;

	public MovieLinkWindow(GameObject target, string functionName, string title, string msg, string musicID, mButton close)
	{
		this.target = target;
		this.musicID = musicID;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;
	}

	public MovieLinkWindow set(GameObject target, string functionName, string title, string msg, string musicID, mButton close)
	{
		this.target = target;
		this.musicID = musicID;
		this.functionName = functionName;
		this.title = title;
		this.msg = msg;
		this.close = close;

		titleLabel.text = title;
		msgLabel.text = msg;
		closeButton.text = close.label;

		reiniWindow(controller);
		setContents();

		return this;
	}

	/// <summary>
	/// Switches the window to another music entry: it clears the thumbnail, retitles the label from
	/// Setting.Music.Data and re-runs setup. The title and msg fields keep their earlier values.
	/// </summary>
	public MovieLinkWindow set(string musicID)
	{
		this.musicID = musicID;

		tex.reset();
		titleLabel.text = Setting.Music.Data[this.musicID].text.name;

		reiniWindow(controller);
		setContents();

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<MovieLinkWindowReceiver>());
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, this.controller, receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		if (receiver == null)
		{
			return;
		}

		functionValue = close.functionID;

		((MovieLinkWindowReceiver)receiver).init(this);
		setFrame(title, Setting.MovieLinkWindow.Height, close.functionID, panel);

		msgLabel = mLayout.setLabel(Setting.MovieLinkWindow.Label.clone.set(msg).set(panel.transform));

		// The thumbnail is placed at a fixed panel position and calls setLink on the receiver when
		// tapped.
		tex = ThumbButton.Initialize(0, receiver.gameObject, "setLink", ThumbButton.Mode.Movie, string.Empty, string.Empty, null, Setting.ColorSet.Blue.c, false, this.panel.transform, new Vector3(400f, 645f, 0.0f));

		closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);

		wait = mLayout.setSpriteAnimation(Setting.MovieLinkWindow.LoadingIcon.clone.set(panel.transform), 15, Setting.MovieLinkWindow.LoadingIcon.name, true);
	}

	public override IEnumerator setShow()
	{
		yield return null;

		// Only entries with a non-empty movieLink get a thumbnail load; without one, the thumbnail
		// stays empty but the spinner is still hidden.
		if (!string.IsNullOrEmpty(Setting.Music.Data[musicID].music.movieLink))
		{
			LoadTexture loadtex = controller.gameObject.AddComponent<LoadTexture>();
			// The loader and SetLoadedImage must share the key "Movie_" + musicID. For musicID
			// "42", the key is "Movie_42" and the file name is "42Y.jpg".
			loadtex.init("Movie_" + musicID, Setting.Music.Data[musicID].music.movieThumb, null, musicID + "Y.jpg", Setting.ThumbButton.Movie.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Movie));

			tex.bg.gameObject.AddComponent<SetLoadedImage>().init("Movie_" + musicID, tex.bg);
		}

		yield return null;

		wait.gameObject.SetActive(false);
	}
}

public class MovieLinkWindowReceiver : WindowReceiver
{
	MovieLinkWindow window;

	public void init(MovieLinkWindow window)
	{
		this.window = window;
	}

	public void setClose()
	{
		set(functionName, window.close.functionID);
	}

	/// <summary>
	/// Reads the window's musicID at tap time, so a later set(musicID) changes which link opens.
	/// </summary>
	public void setLink()
	{
		Application.OpenURL(Setting.Music.Data[window.musicID].music.movieLink);
	}
}
