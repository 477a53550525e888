/*
 * Shared, mutable static list holding four bet values, starting at zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Setting {
	public static class GoldList {
		#region Setting
		public static List<int> BetList = new List<int>{ 0, 100, 500, 1000 };
		#endregion
	}
}
