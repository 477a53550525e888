/// <summary>
/// The character view's modes; a mode is the slot number UnitViewModule.Initialize shows.
/// </summary>
public static class charactor {
	public static class Mode {
		public const int NonEquipment = 0;
	}
}
