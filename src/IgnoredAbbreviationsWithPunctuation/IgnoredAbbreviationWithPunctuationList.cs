/*
 * In-memory list of ignored abbreviations, kept in step with its adapter. Two items count as the
 * same when both their serialized positioned paragraph ids and their abbreviation texts are equal
 * under ordinal comparison.
 */
using System;
using System.Linq;
using Symenex.IQ.Extensions.IgnoredItem;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class IgnoredAbbreviationWithPunctuationList : IgnoredItemList
	{
		public IgnoredAbbreviationWithPunctuationList(IgnoredItemListAdapter ignoredItemListAdapter) : base(ignoredItemListAdapter){}


		public override bool ThereIsIgnoredItemInIgnoredItemList(IgnoredItem ignoredAbbreviationWithPunctuation)
		{
			// Null means there is nothing to look up, so the answer is false.
			if (ignoredAbbreviationWithPunctuation == null) return false;
			return IgnoredItems.Where(item => PositionedParagraphIdMatches(item as IgnoredAbbreviationWithPunctuation, ignoredAbbreviationWithPunctuation as IgnoredAbbreviationWithPunctuation))
													.Any(item => AbbreviationMatches(item as IgnoredAbbreviationWithPunctuation, ignoredAbbreviationWithPunctuation as IgnoredAbbreviationWithPunctuation));
		}

		private bool AbbreviationMatches(IgnoredAbbreviationWithPunctuation item, IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation)
		{
			return string.Compare(item.AbbreviationWithPunctuation.Text, ignoredAbbreviationWithPunctuation.AbbreviationWithPunctuation.Text, StringComparison.Ordinal) == 0;
		}

		public override void Delete(IgnoredItem ignoredAbbreviationWithPunctuation)
		{
			// Scanning from the end removes the last matching item and then stops, so at most one
			// item goes per call.
			for (int i = IgnoredItems.Count - 1; i >= 0; i--)
			{
				var ignoredError = IgnoredItems[i] as IgnoredAbbreviationWithPunctuation;
				if(AbbreviationMatches(ignoredAbbreviationWithPunctuation as IgnoredAbbreviationWithPunctuation, ignoredError) && PositionedParagraphIdMatches(ignoredAbbreviationWithPunctuation as IgnoredAbbreviationWithPunctuation, ignoredError))
				{
					IgnoredItems.RemoveAt(i);
					// The adapter is given the same index, which relies on the adapter holding its
					// items in the same order as IgnoredItems.
					this.IgnoredItemListAdapter.DeleteIgnoredItem(i);
					return;
				}
			}
		}

		private bool PositionedParagraphIdMatches(IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation, IgnoredAbbreviationWithPunctuation otherIgnoredAbbreviationWithPunctuation)
		{
			return string.Compare(ignoredAbbreviationWithPunctuation.SerializedPositionedParagraphId, otherIgnoredAbbreviationWithPunctuation.SerializedPositionedParagraphId, StringComparison.Ordinal) == 0;
		}
	}
}
