/*
 * Sets up the Other-mode message write page; unlike the send page, its key ends in Page and its
 * tenth initData argument is true. setInit chains setInitEndProcess into setInitEnd through
 * mResource.Thread.main.
 */
using System;
using System.Collections;
using UnityEngine;

public class OtherMessageWriteMD : PageModule {

	public OtherMessageWriteMD() {
	}

	protected override void initData() {
		base.initData(
			"OtherMessageWritePage",
			"IconMessage",
			Localization.Get("OtherMessageWritePage"),
			Localization.Get("OtherMessagePage"),
			false,
			ModeData.Mode.Other,
			false,
			false,
			true,
			true,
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
		// Skipped when isError is set, which leaves mResource.Thread.main as it was.
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
