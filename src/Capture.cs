/*
 * Turns this object to six fixed local rotations one after another and saves a screenshot at each
 * one, starting a single coroutine from Start. The rotations are four yaw turns of 0, 90, 180 and
 * 270 degrees and then pitches of 90 and 270. Each step waits one second before the capture and
 * two seconds after it, so the run takes 18 seconds.
 */
using UnityEngine;
using System.Collections;

public class Capture : MonoBehaviour
{

	void Start () {
		StartCoroutine( capture() );
	}
	
	IEnumerator capture(){
		
		transform.localEulerAngles = new Vector3(0,0,0);
		// The wait lets frames render with the new rotation before the capture is requested.
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("f.png");
		
		yield return new WaitForSeconds(2.0f);
		transform.localEulerAngles = new Vector3(0,90,0);
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("l.png");
		
		yield return new WaitForSeconds(2.0f);
		transform.localEulerAngles = new Vector3(0,180,0);
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("b.png");
		
		yield return new WaitForSeconds(2.0f);
		transform.localEulerAngles = new Vector3(0,270,0);
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("r.png");
		
		yield return new WaitForSeconds(2.0f);
		// The last two steps pitch instead of yaw, so these views look along the vertical axis.
		transform.localEulerAngles = new Vector3(90,0,0);
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("d.png");
		
		yield return new WaitForSeconds(2.0f);
		transform.localEulerAngles = new Vector3(270,0,0);
		yield return new WaitForSeconds(1.0f);
		Application.CaptureScreenshot("u.png");
		
		yield return new WaitForSeconds(2.0f);
		
	}
}
