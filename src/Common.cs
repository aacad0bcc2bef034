/*
 * Builds the ignored-item record for one abbreviation whose punctuation the user chose to keep. It
 * pulls the not-ignored and already-ignored abbreviation lists from the run data, keeps only
 * entries in the same paragraph and with the same run markup as the target, and sorts them
 * together by document position. ParagraphIdIQ then gives the target's serialized positioned
 * paragraph id among them. That id, the target's parent run markup and the Word user name go to
 * the factory.
 */
using System.Collections.Generic;
using Symenex.IQ.Build;
using Microsoft.Office.Interop.Word;
using Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation;
using Symenex.IQ.Extensions.IgnoredItem;

namespace Symenex.EditingMistakes
{
	public static class Common
	{
		/// <summary>
		/// Run-data key under which the live IgnoredAbbreviationWithPunctuationList is stored;
		/// AbbreviationWithPunctuationIgnoreHandler reads the list by this key.
		/// </summary>
		public const string IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST =
			"IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST";
		/// <summary>
		/// Member names, turned into strings with ToString, are the run-data keys of the two
		/// abbreviation lists read below.
		/// </summary>
		public enum eAbbreviationWithPuntuationListType
		{
			ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST,
			ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST
		}

		internal static IgnoredAbbreviationWithPunctuation CreateIgnoredAbbreviationWithPunctuation(
			GroupWordsIQ abbreviationWithStandardPunctuationToIgnore,
			IgnoredAbbreviationWithPunctuationFactory ignoredErrorFactory, Document document,
			DataObjectIQ dataObjectIQ)
		{
			// Both lists must already be in run data; a missing key gives null here, and the
			// foreach in GetInstancesOfAbbreviationsWithPunctuation then throws.
			var abbreviationsWithPuntuationNotIgnored = (List<GroupWordsIQ>)dataObjectIQ.GetRunData(eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST.ToString());
			var abbreviationsWithPuntuationIgnored = (List<GroupWordsIQ>) dataObjectIQ.GetRunData(eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST.ToString());
			
			var instancesOfAbbreviationsWithPuntuationNotIgnored = GetInstancesOfAbbreviationsWithPunctuation(abbreviationsWithPuntuationNotIgnored, abbreviationWithStandardPunctuationToIgnore);
			var instancesOfAbbreviationsWithPuntuationIgnored = GetInstancesOfAbbreviationsWithPunctuation(abbreviationsWithPuntuationIgnored, abbreviationWithStandardPunctuationToIgnore);
				
			string serializedPositionedParagraphId = GetSerializedPositionedParagraphId(abbreviationWithStandardPunctuationToIgnore, instancesOfAbbreviationsWithPuntuationNotIgnored, instancesOfAbbreviationsWithPuntuationIgnored);

			var abbreviationWithPunctuation = new AbbreviationWithPunctuation(abbreviationWithStandardPunctuationToIgnore.Parent.RunsAllWordML);

			// document.Parent is the Word application object, and its UserName becomes the user
			// recorded with the item.
			return ignoredErrorFactory.CreateIgnoredStandardPunctuation(serializedPositionedParagraphId, abbreviationWithPunctuation, document.Parent.UserName);
		}

		private static string GetSerializedPositionedParagraphId(GroupWordsIQ abbreviationToIgnore, IEnumerable<GroupWordsIQ> abbreviationsWithPunctuationExcludingIgnoredOnes, IEnumerable<GroupWordsIQ> ignoredAbbrevtionsWithPunctuation)
		{
			List<GroupWordsIQ> abbreviations = new List<GroupWordsIQ>();
			abbreviations.AddRange(abbreviationsWithPunctuationExcludingIgnoredOnes);
			abbreviations.AddRange(ignoredAbbrevtionsWithPunctuation);
			// Sorting merges both lists into one sequence in document order, so an ignored
			// instance earlier in the paragraph comes before a later not-ignored one, whichever
			// list each came from.
			abbreviations.Sort(DocumentIQ.GetComparisonGroupPosition());

			return ParagraphIdIQ.GetParagraphIdIQPositionedSerialized(abbreviations, abbreviationToIgnore);
		}

		private static IEnumerable<GroupWordsIQ> GetInstancesOfAbbreviationsWithPunctuation(
			List<GroupWordsIQ> abbreviationsWithPunctuation,
			GroupWordsIQ abbreviationWithStandardPunctuationToIgnore)
		{
			List<GroupWordsIQ> instances = new List<GroupWordsIQ>();
			foreach (GroupWordsIQ abbreviationWithPunctuation in abbreviationsWithPunctuation)
			{
				// Entries with null or empty text are dropped. A kept entry must share the
				// target's first-word position id and have run markup equal, by ordinal
				// comparison, to the full run markup of the target's parent.
				if (!string.IsNullOrEmpty(abbreviationWithPunctuation.Text)
				    && AbbreviationsAreInTheSameParagraph(abbreviationWithStandardPunctuationToIgnore, abbreviationWithPunctuation)
				    && AbbreviationsAreOfTheSameParent(abbreviationWithStandardPunctuationToIgnore, abbreviationWithPunctuation))
				{
					instances.Add(abbreviationWithPunctuation);
				}
			}
			return instances;
		}
		private static bool AbbreviationsAreOfTheSameParent(GroupWordsIQ abbreviationWithStandardPunctuationToIgnore, GroupWordsIQ abbreviationWithPunctuation)
		{
			return string.CompareOrdinal(abbreviationWithPunctuation.RunsWordML, abbreviationWithStandardPunctuationToIgnore.Parent.RunsAllWordML) == 0;
		}


		private static bool AbbreviationsAreInTheSameParagraph(GroupWordsIQ abbreviationWithStandardPunctuationToIgnore,
			GroupWordsIQ abbreviationWithPunctuation)
		{
			return abbreviationWithPunctuation.FirstWord.Position.Id == abbreviationWithStandardPunctuationToIgnore.FirstWord.Position.Id;
		}
	}
}
