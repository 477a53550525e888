namespace Setting
{
	/// <summary>
	/// Names of the flags kept in mStatus and mProgress, and of the keys kept in PlayerPrefs.
	/// A key that mResource.DeleteSaveData keeps has the name Main.SaveKey* lists for it.
	/// </summary>
	public static class Flag
	{
		/// <summary>
		/// 操作可能状態
		/// </summary>
		public static class Control
		{
			public const string Enable					= "Enable";
			public const string EnableGame				= "EnableGame";
			public const string EnablePush				= "EnablePush";
			public const string EnableTutorialWindow	= "EnableTutorialWindow";
			public const string EnableWindow			= "EnableWindow";
		}

		/// <summary>
		/// 処理中状態
		/// </summary>
		public static class Process
		{
			public const string CSVLoadProcess			= "CSVLoadProcess";
			public const string FirstProcess			= "FirstProcess";
			public const string GameCharaLoad			= "GameCharaLoad";
			public const string GameExitProcess			= "GameExitProcess";
			public const string GameProcess				= "GameProcess";
			public const string ImageLoading			= "ImageLoading";
			public const string LoadProcess				= "LoadProcess";
			public const string PageProcess				= "PageProcess";
			public const string PurchaseProcess			= "PurchaseProcess";
			public const string SceneProcess			= "SceneProcess";
			public const string StaminaCure				= "StaminaCure";
			public const string TitleReturn				= "TitleReturn";
			public const string WindowExit				= "WindowExit";
		}

		/// <summary>
		/// 状態、保存キー
		/// </summary>
		public static class State
		{
			public const string AllSelect				= "AllSelect";
			public const string AllowMode				= "AllowMode";
			public const string BaseDownloadList		= "BaseDownloadList";
			public const string DownloadList			= "DownloadList";
			public const string GamePause				= "GamePause";
			public const string ImageLoad				= "ImageLoad";
			public const string NetworkWaiting			= "NetworkWaiting";
			public const string Restart					= "Restart";
			public const string TitleRestart			= "TitleRestart";
			public const string Tutorial				= "Tutorial";
			public const string UseUnit					= "UseUnit";
			/// <summary>
			/// The timing offset saved with PlayerPrefs.SetFloat, under the name Main.SaveKeyFloat keeps.
			/// </summary>
			public const string UserTiming				= "UserTimingAdjust";
		}

		/// <summary>
		/// 表示状態
		/// </summary>
		public static class View
		{
			public const string VerifyShow				= "VerifyShow";
			public const string Window					= "Window";
		}
	}
}
