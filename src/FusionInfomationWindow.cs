/*
 * Shows the details of one fusion entry, found by data in Setting.Fusion.Data, with a localized
 * explanation and a close button. setWindow builds a frame titled with that entry's name, the
 * contents panel and a prewarmed fade. setShow creates a FusionDetailModule inside the contents
 * and fades it in. Item and character picks in that module come back through the receiver's
 * setSelectItem and setSelectChara, which use itemFunction and charaFunction instead of
 * functionName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FusionInfomationWindow : Window {

	//モード
	public enum Mode
	{
		Edit,
		Normal,
		Select,
	}

	/*--------------------------------------------------------
	 [初期化]
	--------------------------------------------------------*/

	//アセットロードを使用する場合
	public bool isLoadUse=false;

	public FusionInfomationWindow.Mode mode;

	//ウィンドウオープン時に指定
	public string charaFunction;
	public string itemFunction;
	/// <summary>
	/// Passed unchanged to FusionDetailModule.Initialize.
	/// </summary>
	public string observer;
	/// <summary>
	/// Key into Setting.Fusion.Data; setWindow and set both look up the entry's name with it, so it
	/// must exist there.
	/// </summary>
	public string data;
	public mButton close;

	public bool disableLeader;

	/*--------------------------------------------------------
	 [インスタンスフィールド]
	--------------------------------------------------------*/

	//基本ラベル
	public UILabel infomation;
	public UIInput label;

	//ボタン
	public GenericButton closeButton;

	public FusionDetailModule fusionDetail;
	public EffectController<Fade> contentsFade;

	/*--------------------------------------------------------
	 [生成]
	--------------------------------------------------------*/

	public FusionInfomationWindow(GameObject parent,string Back,string CharaMethod,string TunerMethod,string ID,string Chara,mButton Close)
	{
		// Parameter order differs from set: ID fills data and Chara fills observer, while Back
		// becomes the functionName.
		this.target = parent;
		this.functionName = Back;
		this.charaFunction = CharaMethod;
		this.itemFunction = TunerMethod;
		this.observer = Chara;
		this.mode = FusionInfomationWindow.Mode.Normal;
		this.data = ID;
		this.close = Close;
	}

	/// <summary>
	/// Takes data before observer, unlike the constructor. It needs titleLabel and closeButton from
	/// an earlier build, and only reinitialises without calling setContents.
	/// </summary>
	public FusionInfomationWindow set(GameObject target,string functionName,string charaFunction,string itemFunction,string data,string observer,mButton close)
	{
		this.target = target;
		this.functionName = functionName;
		this.charaFunction = charaFunction;
		this.itemFunction = itemFunction;
		this.observer = observer;
		this.mode = FusionInfomationWindow.Mode.Normal;
		this.data = data;
		this.close = close;

		this.titleLabel.text = Setting.Fusion.Data[this.data].text.name;
		this.closeButton.text = close.label;


		this.reiniWindow(this.controller);

		return this;
	}

	public override void iniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,controller,new GameObject().AddComponent<FusionInfomationWindowReceiver>() as WindowReceiver);
	}

	public override void reiniWindow(WindowController controller)
	{
		base.iniWindow(this.target,this.functionName,this.controller,this.receiver);
	}

	public override void setWindow(UIPanel panel)
	{
		// Without a receiver from iniWindow nothing is built.
		if(this.receiver==null) return;
		this.functionValue = this.close.functionID;
		((FusionInfomationWindowReceiver)this.receiver).init(this);

		this.setFrame(Setting.Fusion.Data[this.data].text.name,Setting.FusionInfomationWindow.Height,this.close.functionID,panel);

		//説明
		this.infomation = mLayout.setLabel(Setting.FusionInfomationWindow.Infomation.clone.set(Localization.Get("FusionDetailExplain")).set(panel.transform));

		this.setContentsPanel();

		this.contentsFade = EffectController<Fade>.Prewarm(this.controller.gameObject,"ContentsFade",new Fade(this.contents,0,255,mTransform.EASETYPE.NONE),EffectController.EffectOption.Manual);

		this.closeButton = GenericButton.Initialize(1,this.receiver.gameObject,"setClose",(string.IsNullOrEmpty(this.close.image)?"CloseIcon":this.close.image),this.close.label,null,GenericButton.Mode.BigMenuWindow,Setting.ColorSet.Red.c,false,panel.transform,this.buttonPos+Setting.Window.One.Button01);
	}

	public override IEnumerator setShow()
	{
		// A new detail module is created on each setShow; its setSelectItem and setSelectChara
		// callbacks are methods of the receiver.
		this.fusionDetail = FusionDetailModule.Initialize(this.receiver.gameObject,null,"setSelectItem","setSelectChara",FusionDetailModule.Mode.FusionDetail,this.data,this.observer,this.contents.transform,new Vector3(400f,540f,0f));
		this.fusionDetail.transform.localScale = Setting.FusionInfomationWindow.Scale;

		this.contentsFade.Play(this.controller.cachedGameObject,this.controller.cachedTransform,(long)Setting.Window.AnimationTimeFade,this.contentsFade.clone,EffectController.TimeResource.Time);

		// Waits until the fade reports no further step.
		while(this.contentsFade.next)
		{
			yield return null;
		}
	}

}
