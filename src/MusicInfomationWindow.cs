/*
 * Shows details for one music entry, given by its key in data: title and artist name, a
 * MusicInfoModule panel, a thumbnail, an optional info box and a sample sound player. The
 * constructor overload picks the mode: Normal has close only, Select has change and close, and
 * Edit has change, remove and close. setWindow builds the matching buttons, bound by method name
 * to a MusicInfomationWindowReceiver. setShow then fills the module, loads the thumbnail, and
 * waits for the sample audio before playing it. Each receiver handler destroys the sample player
 * before forwarding the clicked button's functionID with functionName.
 */
using System.Collections;
using UnityEngine;

public class MusicInfomationWindow : Window
{
	public bool isLoadUse;
	public enum Mode {Edit, Normal, Select};
	public Mode mode = Mode.Normal;

	/// <summary>
	/// Key into Setting.Music.Data; it is also the sample player's entry and the suffix of the
	/// "Sample" audio key.
	/// </summary>
	public string data;
	/// <summary>
	/// Text for the info box; if it is empty or null, setWindow skips the box.
	/// </summary>
	public string label;

	public FixedSetting.Music music;

	public mButton change, remove;
	public mButton close;

	public UILabel infomation;
	public UITexture texture;

	public GenericButton closeButton, changeButton, removeButton;

	public UITexture thumb;
	public MusicInfoModule musicInfo;

	public SampleSoundPlayer samplePlayer;

	public MusicInfomationWindow(GameObject target, string functionName, string data, string label, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Normal;
		this.label = label;
		this.data = data;

		this.close = close;
	}

	public MusicInfomationWindow(GameObject target, string functionName, string data, string label, mButton change, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Select;
		this.data = data;
		this.label = label;
		this.change = change;
		this.close = close;
	}

	public MusicInfomationWindow(GameObject target, string functionName, string data, string label, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Edit;
		this.data = data;
		this.label = label;
		this.remove = remove;
		this.change = change;
		this.close = close;
	}

	/// <summary>
	/// Keeps the current label and relabels only closeButton, so setWindow must have built the
	/// window first.
	/// </summary>
	public MusicInfomationWindow set(GameObject target, string functionName, string data, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Normal;
		this.label = label;
		this.data = data;
		this.close = close;

		titleLabel.text = Setting.Music.Data[this.data].text.name;
		infomation.text = Setting.Artist.Data[Setting.Music.Data[this.data].music.artistID].text.name;

		closeButton.text = close.label;

		reiniWindow(controller);
		return this;
	}

	public MusicInfomationWindow set(GameObject target, string functionName, string data, string label, mButton change, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Select;
		this.data = data;
		this.label = label;
		this.change = change;
		this.close = close;

		titleLabel.text = Setting.Music.Data[this.data].text.name;
		infomation.text = Setting.Artist.Data[Setting.Music.Data[this.data].music.artistID].text.name;

		closeButton.text = close.label;
		changeButton.text = change.label;

		reiniWindow(controller);
		return this;
	}

	/// <summary>
	/// Writes removeButton and changeButton text directly, so the window must already have been
	/// built in Edit mode by setWindow.
	/// </summary>
	public MusicInfomationWindow set(GameObject target, string functionName, string data, string label, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		mode = Mode.Edit;
		this.data = data;
		this.label = label;
		this.remove = remove;
		this.change = change;
		this.close = close;

		titleLabel.text = Setting.Music.Data[this.data].text.name;
		infomation.text = Setting.Artist.Data[Setting.Music.Data[this.data].music.artistID].text.name;

		closeButton.text = close.label;
		removeButton.text = remove.label;
		changeButton.text = change.label;

		reiniWindow(controller);
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, new GameObject().AddComponent<MusicInfomationWindowReceiver>());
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

		// functionValue starts as the close button's ID, which is also given to setFrame.
		functionValue = close.functionID;

		((MusicInfomationWindowReceiver)receiver).init(this);
		// Cached so that setShow can use music.ID and the thumbnail file names without another
		// lookup.
		music = Setting.Music.Data[data];

		setFrame(Setting.Music.Data[data].text.name, Setting.MusicInfomationWindow.Height, close.functionID, panel);

		infomation = mLayout.setLabel(Setting.MusicInfomationWindow.Infomation.clone.set(Setting.Artist.Data[Setting.Music.Data[data].music.artistID].text.name).set(panel.transform));
		musicInfo = MusicInfoModule.Initialize(null, null, MusicInfoModule.Mode.Shop, panel.transform, new Vector3(0f, -220f, -601f), null, false, false);

		// The thumbnail starts with the alternative music image; setShow later attaches the loader
		// for the real one.
		texture = mLayout.setTexture(Setting.MusicInfomationWindow.Thumb.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music)).set(panel.transform));
		mLayout.setSpriteAttribute(mLayout.SpriteType.TileTileTile, UIBasicSprite.Flip.Vertically, mLayout.setSprite(Setting.MusicInfomationWindow.Background.clone.set(panel.transform)));

		musicInfo.transform.localScale = Setting.MusicInfomationWindow.Scale;

		if (!string.IsNullOrEmpty(label))
		{
			setInfomationBox(label, true);
		}

		// The player is given a one-item list holding this entry's key.
		samplePlayer = SampleSoundPlayer.Initialize(new System.Collections.Generic.List<string>(){data});

		// Edit places close, remove and change in the three Three slots, with close falling back
		// to "MinusIcon" like remove. Select uses the two-button slots, and Normal uses a single
		// big close button.
		if (mode == Mode.Edit)
		{
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "MinusIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button01);
			removeButton = GenericButton.Initialize(1, receiver.gameObject, "setRemove", string.IsNullOrEmpty(remove.image) ? "MinusIcon" : remove.image, remove.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button02);
			changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange",  string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Three.Button03);
		}
		else if (mode == Mode.Select)
		{
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Two.Button01);
			changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Two.Button02);
		}
		else
		{
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
		}
	}


	public override IEnumerator setShow()
	{
		yield return null;
		// INIT MUSIC
		musicInfo.set(data, mParams.MusicFileType.File, false, false);

		// INIT IMAGES
		receiver.gameObject.AddComponent<LoadImage>().init(music.ID, LoadImage.getURL(LoadImage.Type.MusicThumb), music.music.miniThumb, music.music.miniThumb, Setting.MusicInfomationWindow.Thumb.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music));
		// LoadImage and SetLoadedImage share music.ID as the key, which ties the download to this
		// texture.
		receiver.gameObject.AddComponent<SetLoadedImage>().init(music.ID, texture);

		yield return null;

		// Waits frame by frame until audio "Sample" + data appears in mResource.Asset.audios; for
		// data "12", the key is "Sample12". If SampleSound is off, or is turned off while waiting,
		// the loop ends at once and nothing plays.
		while (!mResource.Asset.audios.ContainsKey("Sample" + data) && mResource.Mode.setting.SampleSound) {yield return null;}

		if (mResource.Mode.setting.SampleSound)
		{
			samplePlayer.Play(data);
		}

		showInfomationBox();

		mResource.Instance.EnableWindow(false);
	}
}

public class MusicInfomationWindowReceiver : WindowReceiver
{
	MusicInfomationWindow window;

	public void init(MusicInfomationWindow window)
	{
		this.window = window;
	}

	public void setChange()
	{
		// Destroying the sample player here, and in setRemove and setClose, means every button
		// exit goes through it before the ID is forwarded.
		window.samplePlayer.Destroy();
		set(functionName, window.change.functionID);
	}

	public void setRemove()
	{
		window.samplePlayer.Destroy();
		set(functionName, window.remove.functionID);
	}

	public void setClose()
	{
		window.samplePlayer.Destroy();
		set(functionName, window.close.functionID);
	}
}
