// Stand-in for NGUI (not the real library): UIInput, a text field on a label. It keeps its value, label,
// limits, keyboard and input types and validator, shows the value in its label, and runs onChange when the
// value changes and onSubmit when it is submitted. Typing comes from UICamera.Type (stand-in only).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public enum KeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	/// <summary>Checks a typed character: returns the character to add, or 0 to drop it.</summary>
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public KeyboardType keyboardType = KeyboardType.Default;
	/// <summary>Most characters; 0 means no limit.</summary>
	public int characterLimit = 0;
	public Color activeTextColor = Color.white;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	/// <summary>The text; setting a new one shows it in the label and runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>Whether this input has the focus (is UICamera's selected object).</summary>
	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	/// <summary>Adds one typed character at the end, through the validator and the character limit.</summary>
	internal void Insert(char c)
	{
		if (onValidate != null) c = onValidate(mValue, mValue.Length, c);
		if (c == 0) return;
		if (characterLimit > 0 && mValue.Length >= characterLimit) return;
		value = mValue + c;
	}

	/// <summary>Runs onSubmit, as the keyboard's return key does.</summary>
	internal void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
