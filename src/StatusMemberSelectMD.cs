/*
 * Configures the Status-mode member select page, with an empty second title and a true seventh
 * initData argument. setInit runs setInitEndProcess, then replaces mResource.Thread.main with
 * setInitEnd, or with a localized Error if that call throws.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusMemberSelectMD : PageModule {

	public StatusMemberSelectMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusMemberSelect",
			"IStatus",
			Localization.Get("StatusMemberSelectPage"),
			string.Empty,
			false,
			ModeData.Mode.Status,
			true,
			false,
			false,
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
