/*
 * Two page modules share one shape. initData passes each page's fixed names, localized title and
 * flags to the PageModule base, and setFrame adds nothing to the base. setInit ends
 * pre-initialization by handing the main thread slot either an error coroutine or setInitEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayDMConfimationMD : PageModule {
	//コンストラクタ
	public PlayDMConfimationMD() {}
	
	protected override void initData() {
		//データセット
		base.initData("PlayVSConfimation", "IVS",
			Localization.Get("PlayConfimationVSPage"),
			Localization.Get("VSMode"),
			false,
			ModeData.Mode.Play,false,false,true,true,false,
			new mDefine[]{},
			new mDefine[]{}
		);
	}
	
	protected override void setFrame() {
		//実体化マネージャー設定
		base.setFrame();
	}
	
	//前初期化
	protected override IEnumerator setInit(bool overwrite){
		//前初期化終了処理
		try {setInitEndProcess();}
		catch(System.Exception e) {
			// The exception message is used as a localization key, and yield break ends the
			// coroutine so that setInitEnd is never scheduled after a failure.
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}
		//終了処理
		if(!isError) mResource.Thread.main=setInitEnd(overwrite);
	}/*IEnumerator*/
}

public class PlayDMPreConfimationMD : PageModule {
	//コンストラクタ
	public PlayDMPreConfimationMD() {}
	
	protected override void initData() {
		//データセット
		base.initData("PlayDMPreConfimation", "IDM",
			Localization.Get("PlayPreConfimationDMPage"),
			Localization.Get("DMMode"),
			false,
			ModeData.Mode.Play,false,false,true,true,false,
			new mDefine[]{},
			new mDefine[]{}
		);
	}
	
	protected override void setFrame() {
		//実体化マネージャー設定
		base.setFrame();
	}
	
	//前初期化
	protected override IEnumerator setInit(bool overwrite){
		//前初期化終了処理
		try {setInitEndProcess();}
		catch(System.Exception e) {
			// Same ending as above: on failure only the error coroutine is scheduled.
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}
		//終了処理
		if(!isError) mResource.Thread.main=setInitEnd(overwrite);
	}/*IEnumerator*/
}
