/*
 * Shows one item's name, description and picture, with an optional message box, and returns the
 * pressed button's functionID through an ItemInfomationWindowReceiver. The overload used sets the
 * mode: close alone gives Normal, yes plus close gives Confimation, and change, remove and close
 * give Edit. setWindow reads the item id in data to choose the title and text, builds the picture,
 * and prepares the content fade and the buttons for the mode. setShow then shows the picture, adds
 * a detail module and fades the contents in. Ids starting with Prizm_, Gold_ or PrizmPiece_ get a
 * localized title with the parsed amount; other ids are looked up in Setting.Item.Data.
 */
using UnityEngine;
using System.Collections;
using static Setting.Common;
using Setting;

public class ItemInfomationWindow : Window
{
	public bool isLoadUse;
	
	/// <summary>
	/// Only the constructor or set overload fixes the mode; nothing else in this class changes it.
	/// </summary>
	public Mode mode;
	public bool disable;
	/// <summary>
	/// A negative number, like a true disable, sets the flag argument of the Edit-mode remove and
	/// change buttons.
	/// </summary>
	public int number;
	public string data;
	public string msg;
	public mButton change;
	public mButton remove;
	public mButton close;

	public UILabel infomation;
	public UIInput label;
	
	public GenericButton closeButton;
	public GenericButton changeButton;
	public GenericButton removeButton;
	
	public Charactor2DImage chara2DImage;
	public CharactorDetailModule charaDetail;

	/// <summary>
	/// Holds the amount parsed from the item id in setWindow. It keeps its previous value, 0 at
	/// first, for ids outside the three prefixes.
	/// </summary>
	public int ItemNum = 0;
	
	public EffectController<Fade> contentsFade;
	
	public enum Mode {
		Edit,
		Normal,
		Confimation,
	}

	public ItemInfomationWindow(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Normal;
		this.data = data; // 必要
		this.close = close;
	}


	public ItemInfomationWindow(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Confimation;
		this.data = data; // 必要
		this.change = yes;
		this.close = close;
	}

	public ItemInfomationWindow(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Edit;
		this.data = data; // 必要
		this.remove = remove;
		this.change = change;
		this.close = close;
	}

	public ItemInfomationWindow set(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Normal;
		this.data = data; // 必要
		this.close = close;

		// Here the title and text come straight from Setting.Item.Data by id. setWindow instead
		// builds localized titles for Prizm_, Gold_ and PrizmPiece_ ids.
		titleLabel.text = Setting.Item.Data[this.data].text.name;
		infomation.text = Setting.Item.Data[this.data].text.text;
		closeButton.text = close.label;

		reiniWindow(controller);
		return this;
	}

	public ItemInfomationWindow set(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton yes, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Confimation;
		this.data = data; // 必要
		this.change = yes;
		this.close = close;

		titleLabel.text = Setting.Item.Data[this.data].text.name;
		infomation.text = Setting.Item.Data[this.data].text.text;
		closeButton.text = close.label;
		// In Confimation mode the yes button is held in change and changeButton, so the receiver
		// reports it through setChange.
		changeButton.text = yes.label;

		reiniWindow(controller);
		return this;
	}

	public ItemInfomationWindow set(GameObject target, string functionName, string msg, string data, int number, bool disable, mButton change, mButton remove, mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.msg = msg;
		this.number = number;
		this.disable = disable;
		this.mode = Mode.Edit;
		this.data = data; // 必要
		this.remove = remove;
		this.change = change;
		this.close = close;

		titleLabel.text = Setting.Item.Data[this.data].text.name;
		infomation.text = Setting.Item.Data[this.data].text.text;
		closeButton.text = close.label;
		removeButton.text = remove.label;
		// Edit mode relabels all three buttons, and changeButton and removeButton must already
		// exist from an Edit-mode setWindow.
		changeButton.text = change.label;

		reiniWindow(controller);
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName, controller, (new GameObject()).AddComponent<ItemInfomationWindowReceiver>());
	}
	
	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(target, functionName,  this.controller, receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
		// Nothing is built without a receiver. Otherwise close's functionID is the default result,
		// and the receiver is bound before the buttons that call it are created.
		if (receiver == null) return; functionValue = close.functionID;
		(receiver as ItemInfomationWindowReceiver).init(this);
		// Tracing ItemNum: "Prizm_1" gives 1. "Gold_500" splits into Gold and 500 and gives 500.
		// "PrizmPiece_3" skips the Prizm_ branch because its sixth character is P, then gives 3.
		// "Gold_10_x" takes the second part, 10. Int32.Parse throws on a non-numeric part such as
		// "Gold_x".
		if (data == "Prizm_1")
		{
			ItemNum = 1;
		}
		else if (data == "Prizm_2")
		{
			ItemNum = 2;
		}
		else if (data.StartsWith("Prizm_"))
		{
			ItemNum = System.Int32.Parse(data.Split('_') [1]);
		} 
		else if (data.StartsWith("Gold_"))
		{
			ItemNum = System.Int32.Parse(data.Split('_') [1]);
		}
		else if (data.StartsWith("PrizmPiece_"))
		{
			ItemNum = System.Int32.Parse(data.Split('_') [1]);
		}
		
		// For the three id families, the localized prefix is formatted with ItemNum, so Gold_500
		// passes 500. Any other id takes its name from Setting.Item.Data, which must contain that
		// id.
		if (data == "Prizm_1")
		{
			setFrame(string.Format(Localization.Get(Setting.Main.PrizmNamePrefix), ItemNum), Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		}
		else if (data == "Prizm_2")
		{
			setFrame(string.Format(Localization.Get(Setting.Main.PrizmNamePrefix), ItemNum), Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		}
		else if (data.StartsWith("Prizm_")) 
		{
			setFrame(string.Format(Localization.Get(Setting.Main.PrizmNamePrefix), ItemNum), Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		} 
		else if (data.StartsWith("Gold_")) 
		{
			setFrame(string.Format(Localization.Get(Setting.Main.GoldNamePrefix), ItemNum), Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		}
		else if (data.StartsWith("PrizmPiece_")) 
		{
			setFrame(string.Format(Localization.Get(Setting.Main.PrizmPieceNamePrefix), ItemNum), Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		}
		else 
		{
			setFrame(Setting.Item.Data[data].text.name, Setting.ItemInfomationWindow.Height, close.functionID, panel);		
		}
		// For the prefix families the description is a fixed localized text with no amount; any
		// other id uses the item's own text from Setting.Item.Data.
		if (data == "Prizm_1")
		{
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Localization.Get(Setting.Main.PrizmTextPrefix)).set(panel.transform));
		}
		else if (data == "Prizm_2")
		{
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Localization.Get(Setting.Main.PrizmTextPrefix)).set(panel.transform));
		}
		else if (data.StartsWith("Prizm_")) 
		{
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Localization.Get(Setting.Main.PrizmTextPrefix)).set(panel.transform));
		} 
		else if (data.StartsWith("Gold_")) 
		{
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Localization.Get(Setting.Main.GoldTextItemPrefix)).set(panel.transform));
		} 
		else if (data.StartsWith("PrizmPiece_")) 
		{
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Localization.Get(Setting.Main.PrizmPieceTextPrefix)).set(panel.transform));
		} 
		else 
		{
			// アイテム説明見出し作成
			infomation = mLayout.setLabel(Setting.ItemInfomationWindow.Infomation.clone.set(Setting.Item.Data[data].text.text).set(panel.transform));
		}
		
		// The picture is keyed by the item id at (400, 540), the same point where setShow later
		// places the detail module.
		chara2DImage = Charactor2DImage.Initialize(0, data, Charactor2DImage.Mode.Item, panel.transform, new Vector3(400, 540, 0));
		
		setContentsPanel();
				
		// 情報表示
		if (!string.IsNullOrEmpty(msg))
		{
			// The box is created only for a non-empty msg, and setShow shows it under the same
			// test.
			setInfomationBox(msg);
		}

		// コンテンツ作成
		
		contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade(contents, 0, 255, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{EffectController.EffectOption.Manual});
		// The scale is applied after the content panel and fade exist, and setShow gives the
		// detail module the same scale.
		chara2DImage.transform.localScale = Setting.ItemInfomationWindow.Scale;
		
		// ボタン作成
		if (mode == Mode.Edit)
		{
			// In Edit mode there are three buttons, in the Three layout from left to right: close,
			// remove, change.
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button01);

			// The flag argument is true when number < 0, when disable is set, or when tutorialMode
			// is not past Unit. The change button uses "below Unit" instead, so at exactly Unit
			// remove gets true and change gets false.
			removeButton = GenericButton.Initialize(1, receiver.gameObject, "setRemove", string.IsNullOrEmpty(remove.image) ? "MinusIcon" : remove.image, remove.label, null, GenericButton.Mode.MenuWindow, ColorSet.Red.c, number < 0 || disable || !((int)mResource.User.tutorialMode > (int)TutorialController.Mode.Unit), panel.transform, buttonPos + Setting.Window.Three.Button02);

			changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "ExchangeIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Green.c, number < 0 || disable || (int)mResource.User.tutorialMode < (int)TutorialController.Mode.Unit, panel.transform, buttonPos + Setting.Window.Three.Button03);
		}
		else if (mode == Mode.Confimation)
		{
			// Close uses Setting.Window.Three.Button02 and change uses Setting.Window.Three.Button03 as their position.
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.MenuWindow, ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.Three.Button02);

			// If yes has no image, SubmitIcon is used; Edit mode's change falls back to
			// ExchangeIcon instead.
			changeButton = GenericButton.Initialize(2, receiver.gameObject, "setChange", string.IsNullOrEmpty(change.image) ? "SubmitIcon" : change.image, change.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Green.c, false, panel.transform, buttonPos + Setting.Window.Three.Button03);
		}
		else
		{
			// Normal mode has a single close button at One.Button01, in the larger BigMenuWindow
			// mode.
			closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, ColorSet.Red.c, false, panel.transform, buttonPos + Setting.Window.One.Button01);
		}
	}
	
	public override IEnumerator setShow()
	{
		// The picture is shown only if setWindow made it; setShow relies on setWindow having run
		// for receiver, panel and contentsFade.
		if (chara2DImage != null)
		{
			chara2DImage.setShow();
		}

			// A detail module is made on every show for the same id, with setSelect as its
			// receiver callback, at the picture's position and scale.
			charaDetail = CharactorDetailModule.Initialize(receiver.gameObject, "setSelect", CharactorDetailModule.Mode.ItemWindow ,data, panel.transform, new Vector3(400, 540, 0));
			charaDetail.transform.localScale = Setting.ItemInfomationWindow.Scale;

		// Playing runs on the controller's cached objects, and the loop yields one frame at a time
		// until contentsFade.next turns false.
		contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone);
		while (contentsFade.next) yield return null;
		
		// The message box appears only after the contents have finished fading in.
		if (!string.IsNullOrEmpty(msg))
		{
			showInfomationBox();
		}
	}
}
