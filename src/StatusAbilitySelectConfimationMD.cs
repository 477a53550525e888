/*
 * Configures the Status-mode ability selection confirmation page, which shares the
 * StatusAbilityDetail key and icon but shows its own localized title.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusAbilitySelectConfimationMD : PageModule {

	public StatusAbilitySelectConfimationMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusAbilityDetail",
			"IStatus",
			Localization.Get("StatusAbilitySelectConfimation"),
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
		// Runs only when setInitEndProcess returned normally and isError is false; overwrite
		// passes straight to setInitEnd.
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
