/*
 * Ignoring an occurrence removes it from the children and adds it to the ignored run-data list.
 * This test checks that the ignore records written on save come back on reopening with the same
 * ids, positions, text, date and user. When an ignored text no longer occurs in the file, its
 * record is dropped. Shown prints each child as text@paragraphId:wordIndex; Records reads the
 * records from the run data.
 */
using System;
using System.IO;
using System.Linq;
using Symenex.EditingMistakes.Host;
using Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation;
using Xunit;
using static Symenex.EditingMistakes.Common.eAbbreviationWithPuntuationListType;

namespace Symenex.EditingMistakes.Tests
{
    public class IgnoreTests
    {
        private static IgnoredAbbreviationWithPunctuation[] Records(EditingMistakesHost host)
        {
            var list = (IgnoredAbbreviationWithPunctuationList)host.DataObjectIQ.GetRunData(Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST);
            return list.IgnoredItems.Cast<IgnoredAbbreviationWithPunctuation>().ToArray();
        }

        private static string Shown(EditingMistakesHost host)
        {
            return string.Join(" ", host.Children.Select(child => child.Text + "@" + child.FirstWord.Position.Id + ":" + child.FirstWord.Position.WordIndex));
        }

        [Fact]
        public void IgnoredOccurrenceStaysIgnoredAfterReopeningUntilItsTextIsGone()
        {
            using (TestDocument document = new TestDocument("The U.S.A. and the U.S.A. again.", "Also e.g. here."))
            {
                TestDocument.ResetSettings(search: true);
                var host = document.Open();
                Assert.Equal("U.S.A.@0:1 U.S.A.@0:5 e.g.@1:1", Shown(host));

                // Child 2 is the second "U.S.A." at word 5; after it is removed, child 2 is
                // "e.g.".
                Assert.True(host.Invoke("Ignore", 2));
                Assert.Equal("U.S.A.@0:1 e.g.@1:1", Shown(host));
                var ignored = TestDocument.RunDataList(host, ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST).Single();
                Assert.Equal(5, ignored.FirstWord.Position.WordIndex);
                Assert.True(host.Invoke("Ignore", 2));
                Assert.Equal("U.S.A.@0:1", Shown(host));
                var records = Records(host);
                host.DocumentIQ.Save();

                var reopened = document.Open();
                Assert.Equal("U.S.A.@0:1", Shown(reopened));
                Assert.Equal(2, TestDocument.RunDataList(reopened, ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST).Count);
                var readBack = Records(reopened);
                Assert.Equal(records.Select(record => record.Id), readBack.Select(record => record.Id));
                // A position is the paragraph id and the index among that paragraph's groups: the
                // second "U.S.A." is index 1 of the two in paragraph 0, giving "0:1", and "e.g."
                // is the only group in paragraph 1, giving "1:0".
                Assert.Equal(new[] { "0:1", "1:0" }, readBack.Select(record => record.SerializedPositionedParagraphId));
                // The stored text is the occurrence wrapped in a run element with preserved
                // spacing.
                Assert.Equal(new[] { "U.S.A.", "e.g." }.Select(text => "<w:r><w:t xml:space=\"preserve\">" + text + "</w:t></w:r>"),
                    readBack.Select(record => record.AbbreviationWithPunctuation.Text));
                Assert.All(readBack, record => Assert.Equal(DateTime.Today, record.DateWhenItemWasIgnored));
                Assert.All(readBack, record => Assert.Equal(Environment.UserName, record.UserWhoIgnoredItem));

                // "e.g." becomes "eg", so that record no longer matches anything, while the
                // ignored "U.S.A." still does.
                File.WriteAllLines(document.FilePath, new[] { "The U.S.A. and the U.S.A. again.", "Also eg here." });
                var edited = document.Open();
                Assert.Equal(new[] { records[0].Id }, Records(edited).Select(record => record.Id));
                // Splitting on the escaped closing tag and subtracting one counts the records left
                // in the custom XML part: one.
                Assert.Equal(1, edited.DocumentIQ.CustomXmlParts.Single().Split(new[] { "&lt;/AbbreviationCheckerIgnoredError&gt;" }, StringSplitOptions.None).Length - 1);
                Assert.Equal("U.S.A.@0:1", Shown(edited));
            }
        }
    }
}
