/*
 * Configures the Status-mode ability detail page; its seventh initData argument is true and its
 * ninth false, the reverse of the Scout copy. setInit sends mResource.Thread.main to setInitEnd
 * after setInitEndProcess, or to Error on an exception.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusAbilityDetailMD : PageModule {

	public StatusAbilityDetailMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusAbilityDetail",
			"IStatus",
			Localization.Get("StatusAbilityDetailPage"),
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
