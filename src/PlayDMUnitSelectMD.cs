/*
 * A unit selection page module with nothing beyond its base. It registers its page data and ends
 * pre-initialization like the other play pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayDMUnitSelectMD : PageModule {
	//コンストラクタ
	public PlayDMUnitSelectMD() {}
	
	protected override void initData() {
		//データセット
		base.initData("PlayDMUnitSelect", "IDM",
			Localization.Get("PlayUnitSelectPage"),
			Localization.Get("DMMode"),
			false,
			ModeData.Mode.Play,false,false,false,false,false,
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
			// On failure the main thread slot gets the error coroutine instead of setInitEnd.
			mResource.Thread.main=Error(Localization.Get(e.Message));
			yield break;
		}
		//終了処理
		if(!isError) mResource.Thread.main=setInitEnd(overwrite);
	}/*IEnumerator*/
}
