namespace Setting
{
	/// <summary>
	/// Numbers of the "error" value in the server's answers (Controller.ErrorCodeProcess). 0 is no
	/// error; communication faults count from 100, faults of the sent data from 200.
	/// </summary>
	public static class ErrorCode
	{
		public static class Comunicate
		{
			public const int Failure = 100;
			public const int DataInvalid = 101;
			public const int Maintenance = 102;
			public const int ServiceStop = 103;
		}

		public static class Data
		{
			public const int ItemCodeUsed = 200;
			public const int ItemCodeInvalid = 201;
			public const int PresentWordUsed = 202;
			public const int PresentWordInvalid = 203;
			public const int FriendCodeUsed = 204;
			public const int FriendCodeInvalid = 205;
			public const int FriendCodeUnUsed = 206;
			public const int MoneyNotEnough = 207;
			public const int VersionInvalid = 208;
		}
	}
}
