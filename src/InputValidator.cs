/// <summary>
/// Checks for UIInput.OnValidate: each gets the text so far, the place of the new character and the
/// character, and gives the character back when its field allows it, or 0 to drop it.
/// </summary>
public static class InputValidator
{
	private static bool isAsciiLetterOrDigit(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
	}

	/// <summary>
	/// Passwords and friend codes: ASCII letters and digits.
	/// </summary>
	public static char Alphanumeric(string text, int charIndex, char addedChar)
	{
		return isAsciiLetterOrDigit(addedChar) ? addedChar : (char)0;
	}

	/// <summary>
	/// Phone numbers: ASCII digits.
	/// </summary>
	public static char Integer(string text, int charIndex, char addedChar)
	{
		return (addedChar >= '0' && addedChar <= '9') ? addedChar : (char)0;
	}

	/// <summary>
	/// Mail addresses: ASCII letters, digits and . _ - +, and one @.
	/// </summary>
	public static char Email(string text, int charIndex, char addedChar)
	{
		if (addedChar == '@') return text.IndexOf('@') < 0 ? addedChar : (char)0;
		return (isAsciiLetterOrDigit(addedChar) || "._-+".IndexOf(addedChar) >= 0) ? addedChar : (char)0;
	}

	/// <summary>
	/// Item code boxes: letters and digits, ASCII or full width; the code is narrowed
	/// (mUtil.String2Narrow) before it is checked.
	/// </summary>
	public static char ItemCode(string text, int charIndex, char addedChar)
	{
		if (isAsciiLetterOrDigit(addedChar)) return addedChar;
		if (addedChar >= '\uFF01' && addedChar <= '\uFF5E' && isAsciiLetterOrDigit((char)(addedChar - 0xFEE0))) return addedChar;
		return (char)0;
	}

	/// <summary>
	/// Present words: any visible ASCII character, no spaces.
	/// </summary>
	public static char PresentWord(string text, int charIndex, char addedChar)
	{
		return (addedChar > ' ' && addedChar <= '~') ? addedChar : (char)0;
	}

	/// <summary>
	/// Unit and player names: letters and digits of any script (kana and kanji included), no spaces
	/// or symbols.
	/// </summary>
	public static char UnitName(string text, int charIndex, char addedChar)
	{
		return char.IsLetterOrDigit(addedChar) ? addedChar : (char)0;
	}

	/// <summary>
	/// Account names: as UnitName, and _ - . as well.
	/// </summary>
	public static char UserName(string text, int charIndex, char addedChar)
	{
		return (char.IsLetterOrDigit(addedChar) || "_-.".IndexOf(addedChar) >= 0) ? addedChar : (char)0;
	}
}
