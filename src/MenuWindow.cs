/*
 * Shows a titled menu of one to four choice buttons built from ButtonData, with close giving the
 * close value. Which layout is used depends on the ButtonData slots: setButton checks button04,
 * then button03, then button02, and otherwise builds one button. The constructors only store data.
 * setWindow binds MenuWindowReceiver and builds the frame and the buttons. The set overloads reuse
 * a built window, clear the slots they do not take, update the title and keyboard manager, and
 * rebuild the buttons before reinitialising.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuWindow : Window {

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=false;
	
	//ウィンドウオープン時に指定
	public string title;
	/// <summary>
	/// setButton reads image and title from these slots, and the receiver reads functionID when a
	/// button is pressed. Every layout uses button01, so it must be non-null whenever the buttons
	/// are built.
	/// </summary>
	public ButtonData button01;
	public ButtonData button02;
	public ButtonData button03;
	public ButtonData button04;
	/// <summary>
	/// Supplies the functionID passed to setFrame and set as functionValue in every layout.
	/// </summary>
	public mButton close;
	
	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/
	
	//基本ラベル
	public UILabel msgLabel;
	
	//ボタン
	public GenericButton closeButton;
	/// <summary>
	/// Hold the created buttons so destroyButtons can remove them before the next layout is built.
	/// </summary>
	public GenericButton button01Button;
	public GenericButton button02Button;
	public GenericButton button03Button;
	public GenericButton button04Button;
	
	
	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public MenuWindow()
	{

	}
		
	/// <summary>
	/// The constructors only store data, and nothing is built until setWindow; slots an overload
	/// does not take keep their default null.
	/// </summary>
	public MenuWindow(GameObject target,string functionName,string title,ButtonData button01,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.button01 = button01;
		this.close = close;
	}
	
	public MenuWindow(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.button01 = button01;
		this.button02 = button02;
		this.close = close;
	}
	
	public MenuWindow(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,ButtonData button03,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.button01 = button01;
		this.button02 = button02;
		this.button03 = button03;
		this.close = close;
	}
	
	public MenuWindow(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,ButtonData button03,ButtonData button04,mButton close)
	{	
		this.target = target;
		this.functionName = functionName;
		this.title  = title;
		this.button01 = button01;
		this.button02 = button02;
		this.button03 = button03;
		this.button04 = button04;
		this.close = close;
	}

	/// <summary>
	/// Needs titleLabel, panel and receiver from an earlier build, because it writes the title and
	/// rebuilds the buttons directly.
	/// </summary>
	public MenuWindow set(GameObject target,string functionName,string title,ButtonData button01,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.button01 = button01;
		this.button02 = null;
		this.button03 = null;
		this.button04 = null;
		this.close = close;

		this.titleLabel.text = this.title;
		
		// Copies the controller's keyboard manager into the shared mResource.WinKeyManager only
		// when there is one; otherwise the previous shared value stays.
		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}
		
		// button02 to button04 are cleared by this overload, so values from an earlier call
		// do not decide the layout.
		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
	}

	/// <summary>
	/// Two-button form: button03 and button04 are cleared, so setButton takes the Two layout
	/// whenever button02 is non-null.
	/// </summary>
	public MenuWindow set(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.button01 = button01;
		this.button02 = button02;
		this.button03 = null;
		this.button04 = null;
		this.close = close;

		this.titleLabel.text = this.title;
		
		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}		

		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
	}

	/// <summary>
	/// Clears only button04, so setButton takes the Three layout when button03 is non-null; passing
	/// a null button03 drops to the Two layout.
	/// </summary>
	public MenuWindow set(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,ButtonData button03,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.button01 = button01;
		this.button02 = button02;
		this.button03 = button03;
		this.button04 = null;
		this.close = close;

		this.titleLabel.text = this.title;
		
		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}		

		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
	}

	/// <summary>
	/// Sets all four slots; a null button04 falls through the checks in setButton, for example to
	/// Three when button03 is set.
	/// </summary>
	public MenuWindow set(GameObject target,string functionName,string title,ButtonData button01,ButtonData button02,ButtonData button03,ButtonData button04,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.title = title;
		this.button01 = button01;
		this.button02 = button02;
		this.button03 = button03;
		this.button04 = button04;
		this.close = close;

		this.titleLabel.text = this.title;
		
		if(this.controller.keyboardManager!=null)
		{
			mResource.WinKeyManager = this.controller.keyboardManager;
		}		
		
		this.setButton();

		this.reiniWindow(this.controller);
		
		return this;
	}

	public override void iniWindow(WindowController controller)
	{
        base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<MenuWindowReceiver>() as WindowReceiver);
	}


	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}
	
	public override void setWindow(UIPanel panel)
	{
		// Without a receiver from iniWindow nothing is built.
		if(this.receiver==null) return;
		((MenuWindowReceiver)this.receiver).init(this);
		
		// The frame gets close.functionID; functionValue is set afterwards inside setButton.
		this.setFrame(this.title,Setting.MenuWindow.Height,this.close.functionID,panel);
		
		this.setButton();
	}


	
	/// <summary>
	/// The layout depends on the highest non-null slot, not on how many are set: a non-null
	/// button04 always takes the Four branch, which also reads button02 and button03, so those must
	/// be set too.
	/// </summary>
	public void setButton()
	{
		// Destroys buttons from an earlier layout first, so switching from Four to Two, for
		// example, leaves no old buttons behind.
		this.destroyButtons();

		if(this.button04!=null)
		{
			this.functionValue = this.close.functionID;

			// Four buttons use the Four layout positions Button01 to Button04 with indices 0 to 3
			// and default scaling.
			this.button01Button = GenericButton.Initialize(0,this.receiver.gameObject,"setSelect01",this.button01.image,this.button01.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.Four.Button01);
			this.button02Button = GenericButton.Initialize(1,this.receiver.gameObject,"setSelect02",this.button02.image,this.button02.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Four.Button02);
			this.button03Button = GenericButton.Initialize(2,this.receiver.gameObject,"setSelect03",this.button03.image,this.button03.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Four.Button03);
			this.button04Button = GenericButton.Initialize(3,this.receiver.gameObject,"setSelect04",this.button04.image,this.button04.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Four.Button04);
		}
		else if(this.button03!=null)
		{
			this.functionValue = this.close.functionID;
			
			// The Three layout passes Setting.Three.Button01Scale twice and that scale times 0.85
			// as the last three arguments; a scale of (1,1,1) makes the last one (0.85,0.85,0.85).
			// The other two buttons follow the same pattern with their own scales.
			this.button01Button = GenericButton.Initialize(0,this.receiver.gameObject,"setSelect01",this.button01.image,this.button01.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.Three.Button01,Setting.Three.Button01Scale,Setting.Three.Button01Scale,Setting.Three.Button01Scale*(0.85f));
			this.button02Button = GenericButton.Initialize(1,this.receiver.gameObject,"setSelect02",this.button02.image,this.button02.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Three.Button02,Setting.Three.Button02Scale,Setting.Three.Button02Scale,Setting.Three.Button02Scale*(0.85f));
			this.button03Button = GenericButton.Initialize(2,this.receiver.gameObject,"setSelect03",this.button03.image,this.button03.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Three.Button03,Setting.Three.Button03Scale,Setting.Three.Button03Scale,Setting.Three.Button03Scale*(0.85f));

		}
		else if(this.button02!=null)
		{
			this.functionValue = this.close.functionID;
			
			// The Two layout uses button indices 4 and 5 with the Two positions and scales, and
			// applies the same 0.85 factor to the last argument.
			this.button01Button = GenericButton.Initialize(4,this.receiver.gameObject,"setSelect01",this.button01.image,this.button01.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.Two.Button01,Setting.Two.Button01Scale,Setting.Two.Button01Scale,Setting.Two.Button01Scale*(0.85f));
			this.button02Button = GenericButton.Initialize(5,this.receiver.gameObject,"setSelect02",this.button02.image,this.button02.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos + Setting.Window.Two.Button02,Setting.Two.Button02Scale,Setting.Two.Button02Scale,Setting.Two.Button02Scale*(0.85f));
		}
		else
		{
			// A single button uses index 6 at the One position with no scale arguments; button01
			// is the only slot read.
			this.functionValue = this.close.functionID;

			this.button01Button = GenericButton.Initialize(6,this.receiver.gameObject,"setSelect01",this.button01.image,this.button01.title,null,GenericButton.Mode.MenuWindow,Setting.ColorSet.Red.c,false,this.panel.transform,this.buttonPos+Setting.Window.One.Button01);
		}
	}
	
	/// <summary>
	/// Destroys only the GameObjects, and the fields keep their references; the null checks skip
	/// slots that were never filled.
	/// </summary>
	public void destroyButtons()
	{
		if(this.button01Button!=null) GameObject.Destroy(this.button01Button.gameObject);
		if(this.button02Button!=null) GameObject.Destroy(this.button02Button.gameObject);
		if(this.button03Button!=null) GameObject.Destroy(this.button03Button.gameObject);
		if(this.button04Button!=null) GameObject.Destroy(this.button04Button.gameObject);
	}
	
}
