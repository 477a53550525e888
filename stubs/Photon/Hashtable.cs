// Stand-in for Photon PUN (not the real library): ExitGames.Client.Photon.Hashtable, the key/value table of room and player properties.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>A dictionary whose indexer answers null for a missing key, as the callers read it.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key] {
			get {
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}

		/// <summary>Merges <paramref name="changes"/> in: a null value removes its key, any other value is set.</summary>
		internal void Merge(Hashtable changes)
		{
			if (changes == null) {
				return;
			}
			foreach (KeyValuePair<object, object> pair in changes) {
				if (pair.Value == null) {
					Remove(pair.Key);
				}
				else {
					base[pair.Key] = pair.Value;
				}
			}
		}
	}
}
