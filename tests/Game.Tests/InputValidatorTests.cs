using UnityEngine;
using Xunit;

public class InputValidatorTests
{
	/// <summary>
	/// The name field of the user name change form, set on a UIInput as mLayout.setInput does:
	/// typed kana and digits stay, a space and a symbol are dropped.
	/// </summary>
	[Fact]
	public void TheNameFieldKeepsLettersOfAnyScriptAndDropsSpacesAndSymbols()
	{
		EngineLoop.Reset();
		InputText.InputTextStructure form = Setting.UserNameChange.FormList["Name"];
		UIInput input = new GameObject("Name").AddComponent<UIInput>();
		input.characterLimit = form.limitHigh;
		input.onValidate = form.validator;
		input.isSelected = true;

		UICamera.Type("ユニ ット!42");

		Assert.Equal("ユニット42", input.value);
	}
}
