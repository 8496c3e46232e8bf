/*
 * Checks the regex find and replace helpers and the file size formatting.
 */
using DorlaNix.Units;
using Xunit;

namespace DorlaNix.Tests
{
	/// <summary>The helpers of src/Units.</summary>
	public class UnitsTests
	{
		[Fact]
		public void RegexHelpersFindAndReplaceOnlyWhereTheTermIs()
		{
			cRegex regex = new cRegex();
			Assert.False(regex.RegexFindTest("x", "abc"));
			Assert.True(regex.RegexFindTest("b", "abc"));
			Assert.Equal("aXc", regex.RegexText("b", "X", "abc"));
		}

		[Fact]
		public void FileSizesKeepTheirFraction()
		{
			// 1610612736 is 1.5 × 1024³ and 2621440 is 2.5 × 1024²; the expected strings use
			// current-culture formatting, so the separators match.
			Assert.Equal(1.5.ToString("#,##0.00") + " GB", cFilesInfo.GetFileSize(1610612736L));
			Assert.Equal(2.5.ToString("#,##0.0") + " MB", cFilesInfo.GetFileSize(2621440L));
		}
	}
}
