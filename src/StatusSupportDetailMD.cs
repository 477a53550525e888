/*
 * Configures the Status-mode support detail page, whose flags match the ability selection
 * confirmation page. setInit runs setInitEndProcess; an exception ends the coroutine with an Error
 * step, and otherwise setInitEnd becomes mResource.Thread.main unless isError is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusSupportDetailMD : PageModule {

	public StatusSupportDetailMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusSupportDetail",
			"IStatus",
			Localization.Get("StatusSupportDetailPage"),
			string.Empty,
			false,
			ModeData.Mode.Status,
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
