namespace Setting
{
	/// <summary>
	/// Depth (z) of the scale of flat designs: one layer thick, as the other designs' scale z of 1.
	/// </summary>
	public static class Size
	{
		public const int Stack = 1;
	}
}
