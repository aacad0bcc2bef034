/*
 * Finds only "U.S.A." and "e.g." in a paragraph that also holds a lone initial, a decimal number,
 * an ellipsis and a title. Nothing is found with the switch off. The document is opened again
 * after switching, because the setting takes effect in the new host.
 */
using System.Linq;
using Xunit;
using static Symenex.EditingMistakes.Common.eAbbreviationWithPuntuationListType;

namespace Symenex.EditingMistakes.Tests
{
    public class SearchTests
    {
        [Fact]
        public void SearchKeepsOnlyAbbreviationsWithStandardPunctuationWhileSwitchedOn()
        {
            using (TestDocument document = new TestDocument("The U.S.A. and e.g. this. A. 3.5 wait... Dr. Smith came."))
            {
                TestDocument.ResetSettings(search: true);
                var host = document.Open();
                Assert.Equal(new[] { "U.S.A.", "e.g." }, TestDocument.RunDataList(host, ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST).Select(group => group.Text));
                Assert.Empty(TestDocument.RunDataList(host, ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST));

                TestDocument.ResetSettings(search: false);
                host = document.Open();
                Assert.Empty(TestDocument.RunDataList(host, ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST));
                Assert.Empty(TestDocument.RunDataList(host, ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST));
            }
        }
    }
}
