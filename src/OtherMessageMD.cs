/*
 * Configures the Other-mode message page: initData gives the base class its key, icon, localized
 * title and flags, and setInit decides which step mResource.Thread.main runs next.
 */
using System;
using System.Collections;
using UnityEngine;

public class OtherMessageMD : PageModule {

	public OtherMessageMD() {
	}

	protected override void initData() {
		base.initData(
			"OtherMessage",
			"IconMessage",
			Localization.Get("OtherMessagePage"),
			string.Empty,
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
            // The exception message is used as a localization key, and yield break skips the
            // setInitEnd handoff.
            mResource.Thread.main = Error( Localization.Get( e.Message ) ); yield break;
        };
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
