/*
 * Holds only this window's height of 750; the class defines no designs or scale.
 */
using UnityEngine;


namespace Setting
{
    public static class SkillExchangeWindow
    {
		public static int Height = 750;
	}
}
