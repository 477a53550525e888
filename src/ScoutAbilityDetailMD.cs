/*
 * Registers a Scout-mode page that reuses the StatusAbilityDetail key, icon and title. setInit
 * runs setInitEndProcess; a throw routes mResource.Thread.main to Error with the message as
 * localization key, and otherwise setInitEnd follows unless isError is set.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScoutAbilityDetailMD : PageModule {

	public ScoutAbilityDetailMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusAbilityDetail",
			"IStatus",
			Localization.Get("StatusAbilityDetailPage"),
			string.Empty,
			false,
			ModeData.Mode.Scout,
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
