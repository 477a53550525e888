/*
 * Sets up the practice user-select page under Play mode, with a localized PracticeMode second
 * title and a true eleventh initData argument. setInit finishes setup through setInitEndProcess
 * and hands mResource.Thread.main the next step.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayPracticeUserSelectMD : PageModule {

	public PlayPracticeUserSelectMD() {
	}

	protected override void initData() {
		base.initData(
			"PlayPracticeUserSelect",
			"IPractice",
			Localization.Get("PlayUserSelectPage"),
			Localization.Get("PracticeMode"),
			false,
			ModeData.Mode.Play,
			false,
			false,
			true,
			false,
			true,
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
						// Logs the stack trace before the localized error step replaces the
						// coroutine.
						Debug.Log( e.StackTrace );
            mResource.Thread.main = Error( Localization.Get( e.Message ) ); yield break;
        };
		if( !isError ) mResource.Thread.main = setInitEnd( overwrite );
    }

}
