/*
 * Holds an abbreviation's run markup as Text; ignore-list matching compares it ordinally.
 */
namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class AbbreviationWithPunctuation
	{
		public string Text { get; set; }

		public AbbreviationWithPunctuation(string abbreviationWithPunctuationAsRuns)
		{
			this.Text = abbreviationWithPunctuationAsRuns;
		}
	}
}
