/*
 * A page module for the message view that has no content of its own beyond the shared page setup,
 * init and frame handling of PageModule.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;

public class MessageViewMD : PageModule {

	public MessageViewMD() {
	}

	protected override void initData() {
		base.initData(
			"MessageView", 
			"IconMessage",
			Localization.Get("MessageViewPage"), string.Empty, false, ModeData.Mode.Other, false, false, true, true, false, 
			new mDefine[] {}, new mDefine[] {});
	}

	protected override void setFrame() {
		base.setFrame();
	}

	/// <summary>
	/// Init errors are shown through Error on the main thread; the init end runs only if nothing
	/// set isError.
	/// </summary>
	protected override IEnumerator setInit(bool overwrite) {
		try {
			setInitEndProcess();
		} catch(System.Exception e) {
			mResource.Thread.main = Error(Localization.Get(e.Message));
			yield break;
		}

		if (!isError) {
			mResource.Thread.main = setInitEnd(overwrite);
		}
	}
}
