/*
 * Runs the console host's Main on a document path with optional command arguments, capturing what
 * it writes to Console.Out. The test checks that the commands were applied and saved, and what is
 * listed when no command is given.
 */
using System;
using System.IO;
using Symenex.EditingMistakes.Host;
using Xunit;

namespace Symenex.EditingMistakes.Tests
{
    public class HostTests
    {
        private static string RunHost(params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, EditingMistakesHost.Main(args));
            }
            finally
            {
                // Restored in finally so a failing assert does not leave later tests writing into
                // this buffer.
                Console.SetOut(console);
            }
            // Carriage returns are dropped so the expected strings can use "\n" alone.
            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void HostCarriesOutTheCommandsAndSavesTheDocument()
        {
            using (TestDocument document = new TestDocument("We met in the U.S.A. in May.", "The U.S.A. army, e.g. its band."))
            {
                TestDocument.ResetSettings(search: true);
                // "open 1" fixes the first "U.S.A.". Children are then renumbered, so "ignore 2"
                // reaches "e.g.", leaving only the second "U.S.A." in the listing.
                string output = RunHost(document.FilePath, "open", "1", "ignore", "2");
                Assert.Contains("> Use Open Punctuation 1\n", output);
                Assert.Equal(new[] { "We met in the USA in May.", "The U.S.A. army, e.g. its band." }, File.ReadAllLines(document.FilePath));
                // The ignore record is kept in a ".customxml" file beside the document, not in its
                // text.
                Assert.Contains("AbbreviationCheckerIgnoredError", File.ReadAllText(document.FilePath + ".customxml"));

                Assert.Equal("Standard punctuation\n  U.S.A.\n    1. line 2, word 2\nMenu: Ignore, Use Open Punctuation, Replace Manually\n",
                    RunHost(document.FilePath));
            }
        }
    }
}
