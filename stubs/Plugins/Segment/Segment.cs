// Stand-in for the Segment conversion-report SDK (not the real library): keeps what is reported and sends
// nothing anywhere.
using System.Collections.Generic;

public class Segment
{
	/// <summary>Every report made in this process, oldest first: the key and its parameters (null when none).</summary>
	static readonly List<KeyValuePair<string, Dictionary<string, object>>> reports = new List<KeyValuePair<string, Dictionary<string, object>>>();

	string enabledKey;

	public void SetEnabled(string key)
	{
		enabledKey = key;
	}

	public void Report(string key)
	{
		Report(key, null);
	}

	public void Report(string key, Dictionary<string, object> param)
	{
		reports.Add(new KeyValuePair<string, Dictionary<string, object>>(key, param == null ? null : new Dictionary<string, object>(param)));
	}
}
