/*
 * Checks the shape of the result the analysis builds: its header, one entry per distinct text with
 * one child per occurrence, and a menu of three commands. Each command's enable check accepts an
 * occurrence but not the entry that groups occurrences. The test also checks that analysing the
 * same document again adds no children.
 */
using System.Linq;
using Symenex.EditingMistakes.Host;
using Symenex.IQ.Build;
using Xunit;

namespace Symenex.EditingMistakes.Tests
{
    public class ResultsTests
    {
        [Fact]
        public void ResultsListOneEntryPerTextWithAChildPerOccurrenceAndAMenuOfThreeCommands()
        {
            using (TestDocument document = new TestDocument("The U.S.A. and e.g. this.", "Back in the U.S.A. again."))
            {
                TestDocument.ResetSettings(search: true);
                EditingMistakesHost host = document.Open();
                DataResult result = host.DataResult;

                Assert.Equal("Standard punctuation", result.Header);
                // The entries are sorted with the result's own comparer, which puts "U.S.A."
                // before "e.g.".
                var entries = result.Results.Keys.OrderBy(group => group, result.ResultComparisonGroups).ToList();
                Assert.Equal(new[] { "U.S.A.", "e.g." }, entries.Select(group => group.Text));
                Assert.Equal(new[] { "0", "1" }, entries[0].Children.Keys.Select(child => child.FirstWord.Position.Id).OrderBy(id => id));
                Assert.Single(entries[1].Children);

                // A second pass over the same paragraphs, as on re-analysis, adds no duplicates.
                new StandardPunctuation().Process(result, host.DocumentIQ, host.DataObjectIQ, null);
                // Still the two occurrences, one per paragraph.
                Assert.Equal(2, entries[0].Children.Count);

                // The menu is keyed by position 1 to 3, and each position holds a single entry
                // keyed by its caption.
                Assert.Equal(new[] { 1, 2, 3 }, result.DataDelegates.Keys.OrderBy(key => key));
                Assert.Equal(new[] { "Ignore", "Use Open Punctuation", "Replace Manually" },
                    result.DataDelegates.OrderBy(position => position.Key).Select(position => position.Value.Single().Key));
                foreach (object[] command in result.DataDelegates.Values.Select(position => position.Values.Single()))
                {
                    // Slot 1 of each command's object array holds the check that enables it.
                    var enabled = (Function_Bool_1P_GroupWordsIQ)command[1];
                    Assert.True(enabled(entries[1].Children.Keys.Single()));
                    Assert.False(enabled(entries[1]));
                }

                // A later caption replaces the earlier one.
                Assert.Equal("Punctuation", new StandardPunctuation().CreateDataResult("Punctuation", null).Header);
            }
        }
    }
}
