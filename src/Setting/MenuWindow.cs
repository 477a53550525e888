namespace Setting
{
	/// <summary>
	/// Menu pop-up of one to four icon buttons on one row (the Window.One to Four positions), so it
	/// keeps the short height.
	/// </summary>
	public static class MenuWindow
	{
		public static int Height = 500;
	}
}
