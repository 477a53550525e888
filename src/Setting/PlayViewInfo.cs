/*
 * Holds a root with the same name and z as MusicInfo.Design but at y 0, an AnimationTime of 150,
 * and opposite ±20 y offsets for Enemy and Me.
 */
using UnityEngine;

namespace Setting {
	public static class PlayViewInfo {

		public static mDesign Design = new mDesign(
			"MusicListInfomationPanel",
			new Vector3(0, 0, -9),
			mDesign.PositionType.RELATIVE
			);
		
		public static int AnimationTime = 150;

		public static Vector3 EnemyOffeset = new Vector3(0, -20, 0);  	
		public static Vector3 MeOffeset = new Vector3(0, 20, 0);  	
	}
}
