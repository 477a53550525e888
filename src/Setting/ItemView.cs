namespace Setting
{
	using UnityEngine;

	/// <summary>
	/// Absolute position (400, 640) places the module by screen coordinates rather than by its
	/// parent. The KeyLabelBox module uses the same point.
	/// </summary>
	public static class ItemView
	{
		/// <summary>
		/// 位置設定
		/// </summary>
		public static mDesign Design = new mDesign
		(
			"ItemViewModule",
			new Vector3(400, 640, 0),
			mDesign.PositionType.ABSOLUTE
		);

		/// <summary>
		/// Items start at (-225, -75) and step by Grid. For example, the fourth item sits at x -225
		/// + 3 × 150 = 225. GridChange widens the step to 160 while scrolling.
		/// </summary>
		public static mDesign Contents = new mDesign
		(
			"Contents",
			new Vector3(0, 0, 0),
			mDesign.PositionType.RELATIVE
		);

		/// <summary>
		/// 位置設定
		/// </summary>
		public static Vector3 Position = new Vector3(-225, -75, 0);

		/// <summary>
		/// 横グリッド
		/// </summary>
		public static Vector3 Grid = new Vector3(150, 0, 0);

		/// <summary>
		/// 横グリッド変更
		/// </summary>
		/// <remarks>
		/// スクロールをしても間隔が変更されないのでスクロール時に適用する
		/// </remarks>
		public static Vector3 GridChange = new Vector3(160, 0, 0);
	}
}
