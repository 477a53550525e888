/*
 * Calls the server function "GoogleInAppPurchase" with the purchase token wrapped as {"token":
 * token}, logs the "returnedValue" string from the result, and returns false.
 */
using KiiCorp.Cloud.Storage;
using JsonOrg;
using UnityEngine;

/// <summary>
/// Kii Server Function 系ヘッダー
/// </summary>
public static class KiiLoaderServer
{
	public static bool InAppPurchaseCheck(string token){
		KiiServerCodeEntry entry = Kii.ServerCodeEntry("GoogleInAppPurchase");
		JsonObject jsonObject = new JsonObject();
		jsonObject.Put("token", token);
		KiiServerCodeEntryArgument argument = KiiServerCodeEntryArgument.NewArgument(jsonObject);
		KiiServerCodeExecResult kiiServerCodeExecResult = entry.Execute(argument);
		JsonObject returnedValue = kiiServerCodeExecResult.ReturnedValue;
		Debug.Log(returnedValue.GetString("returnedValue"));
		return false;
	}
}
