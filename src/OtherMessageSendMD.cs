/*
 * Sets up the Other-mode message send page, whose second title is the localized OtherMessagePage
 * text rather than empty. setInit runs setInitEndProcess and then points mResource.Thread.main at
 * setInitEnd, or at an error step if it throws.
 */
using System;
using System.Collections;
using UnityEngine;

public class OtherMessageSendMD : PageModule {

	public OtherMessageSendMD() {
	}

	protected override void initData() {
		base.initData(
			"OtherMessageSend",
			"IconMessage",
			Localization.Get("OtherMessageSendPage"),
			Localization.Get("OtherMessagePage"),
			false,
			ModeData.Mode.Other,
			false,
			false,
			true,
			false,
			false,
			new mDefine[]{

			},
			new mDefine[]{

			}
		);
	}
	

	protected override void setFrame() {
		base.setFrame();
	}

	protected override IEnumerator setInit( bool overwrite ) {
        try {
								setInitEndProcess();
        } catch( Exception e ) {
            mResource.Thread.main = Error( Localization.Get( e.Message ) ); yield break;
        };
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
