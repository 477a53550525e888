using System;
using System.IO;
using Xunit;

public class CSVParserTests
{
	/// <summary>
	/// Setting.Help.Init reads its table from Resources through CSV.Parser: a quoted field keeps its
	/// commas, its doubled quotes and its line break, and the record after it is still read.
	/// </summary>
	[Fact]
	public void TheHelpTableKeepsAQuotedFieldWithCommasQuotesAndALineBreak()
	{
		string resources = Path.Combine(Path.GetTempPath(), "csv-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(resources, "Data"));
		File.WriteAllText(Path.Combine(resources, "Data", "HelpData.csv"),
			"CsvShop,ショップ,\"Prizm, gold and \"\"tickets\"\"\r\non two lines\",http://jp/shop,http://en/shop,http://sp/shop\r\n" +
			"\r\n" +
			"CsvScout,スカウト,Scout help,http://jp/scout,http://en/scout,http://sp/scout\r\n");
		string before = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try {
			Setting.Help.Init();

			Assert.Equal("Prizm, gold and \"tickets\"\r\non two lines", Setting.Help.Data["CsvShop"].text.textData["English"]);
			Assert.Equal("http://en/shop", Setting.Help.Data["CsvShop"].help.urlData["English"]);
			Assert.Equal("Scout help", Setting.Help.Data["CsvScout"].text.textData["English"]);
		} finally {
			// the table is static: the game's own help list (the boot tests) must not see these rows
			Setting.Help.Data.Remove("CsvShop");
			Setting.Help.Data.Remove("CsvScout");
			Environment.SetEnvironmentVariable("GAME_RESOURCES", before);
		}
	}
}
