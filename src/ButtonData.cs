/// <summary>
/// One button of a MenuWindow: its label, its icon sprite, and the ID the receiver reports when it
/// is pressed.
/// </summary>
public class ButtonData
{
	public string title;
	public string image;
	public string functionID;
}
