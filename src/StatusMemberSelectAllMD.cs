/*
 * Configures the Status-mode all-members select page with the same flags as the single member
 * select page. setInit logs any exception's stack trace before switching mResource.Thread.main to
 * an error step.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusMemberSelectAllMD : PageModule {

	/// <summary>
	/// NGUI drag-scroll component reference, protected so derived modules can reach it.
	/// </summary>
	protected UIDragScrollView scrollPanel;

	public StatusMemberSelectAllMD() {
	}

	protected override void initData() {
		base.initData(
			"StatusMemberSelectAll",
			"IStatus",
			Localization.Get("StatusMemberSelectAllPage"),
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
						Debug.Log( e.StackTrace );
            mResource.Thread.main = Error( Localization.Get( e.Message ) ); yield break;
        };
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
