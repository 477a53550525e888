// Stand-in for Unibill's bundled JSON reader (not the real library): jsonDecode reads receipts the same way
// MiniJSON.Json.Deserialize does.
namespace Unibill.Impl
{
	public static class MiniJSON
	{
		public static object jsonDecode(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
