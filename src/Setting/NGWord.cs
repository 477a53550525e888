/*
 * Fills NGWordList with the first column of each non-empty CSV row, read from the bundled file in
 * Init or from text in Add.
 */
using static FixedSetting;

namespace Setting
{
	public static class NGWord
	{
		public static NGWordList NGWordList = default (NGWordList);
		
		public static void Init ()
		{
			string[] list = CSV.Parser.Parse (CSVData.NGWordDataPath);
			NGWordList = new NGWordList (true);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				NGWordList.set (word [0]);
			}
		}
		public static void Add (string path)
		{
			string[] list = CSV.Parser.ParseText (path);
			// Add builds a fresh list, so words loaded earlier by Init or a previous Add are
			// discarded.
			NGWordList = new NGWordList (true);

			foreach (var line in list) {
				if (string.IsNullOrEmpty (line))
					continue;

				string[] word = CSV.Parser.SplitCsvLine (line);

				NGWordList.set (word [0]);
			}
		}
	}
}
