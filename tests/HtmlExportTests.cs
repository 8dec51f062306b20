using Xunit;

namespace ValteNex.Tests
{
	public class HtmlExportTests
	{
		[Fact]
		public void UsageOnWrongArgumentCount()
		{
			Assert.Equal(1, MindMapDocument2Html.MainClass.Main(new string[0]));
		}
	}
}
