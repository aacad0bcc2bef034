/*
 * Turns stored ignored-item markup into IgnoredAbbreviationWithPunctuation objects, and creates
 * new ones when the user ignores an abbreviation. Tags are matched in their entity-escaped form,
 * so the parser reads the markup as escaped text. It takes each value between a start tag and an
 * end tag through the inherited GetValue.
 */
using System;
using System.Collections.Generic;
using Symenex.IQ.Extensions.IgnoredItem;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class IgnoredAbbreviationWithPunctuationFactory : IgnoredItemFactory
	{
		/// <summary>
		/// The Abbr tags hold the abbreviation's run markup text.
		/// </summary>
		private readonly string _abbrStartTag = string.Format("{0}Abbr{1}", "&lt;", "&gt;");
		private readonly string _abbrEndTag = string.Format("{0}/Abbr{1}", "&lt;", "&gt;");
		public override IgnoredItem GetIgnoredItem(string ignoredErrorXml)
		{
			// The stored id must parse as a Guid, or the constructor throws.
			Guid id = new Guid(this.GetValue(ignoredErrorXml, IdStartTag, IdEndTag));
			string abbreviationWithPuntuation = this.GetValue(ignoredErrorXml, _abbrStartTag, _abbrEndTag);
			DateTime dateWhenErrorWasIgnored = this.GetDateTime(this.GetValue(ignoredErrorXml, DateStartTag, DateEndTag));
			string userWhoIgnoredError = this.GetValue(ignoredErrorXml, UserWhoIgnoredErrorStartTag, UserWhoIgnoredErrorEndTag);
			string positionedParagraphId = this.GetValue(ignoredErrorXml, PositionedParagraphIdStartTag, PositionedParagraphIdEndTag);

			return new IgnoredAbbreviationWithPunctuation(id)
			           	{
							AbbreviationWithPunctuation = new AbbreviationWithPunctuation(abbreviationWithPuntuation),
							DateWhenItemWasIgnored = dateWhenErrorWasIgnored,
							UserWhoIgnoredItem = userWhoIgnoredError,
							SerializedPositionedParagraphId = positionedParagraphId
			           	};
		}

		public IgnoredAbbreviationWithPunctuation CreateIgnoredStandardPunctuation(string paragraphId, AbbreviationWithPunctuation abbreviationWithPunctuation, string userWhoIgnoredError)
		{
			// Each call gets a new Guid and the local current time.
			return new IgnoredAbbreviationWithPunctuation(Guid.NewGuid())
			       	{
			       		AbbreviationWithPunctuation = abbreviationWithPunctuation,
			       		SerializedPositionedParagraphId = paragraphId,
			       		DateWhenItemWasIgnored = DateTime.Now,
			       		UserWhoIgnoredItem = userWhoIgnoredError
			       	};
		}

		/// <summary>
		/// Reads every AbbreviationCheckerIgnoredError block, as IgnoredErrorXmlDocCreator writes
		/// them, in order. Input with no start tag gives an empty list.
		/// </summary>
		public override IEnumerable<IgnoredItem> GetIgnoredItems(string ignoredItemXml)
		{
			var ignoredAbbreviationWithPunctuationList = new List<IgnoredAbbreviationWithPunctuation>();
			string ignoredErrorStartTag = string.Format("{0}AbbreviationCheckerIgnoredError{1}", "&lt;", "&gt;");
			string ignoredErrorEndTag = string.Format("{0}/AbbreviationCheckerIgnoredError{1}", "&lt;", "&gt;");
			int indexOfStartTagToUse = ignoredItemXml.IndexOf(ignoredErrorStartTag, StringComparison.Ordinal);
			int indexOfEndTagToUse = ignoredItemXml.IndexOf(ignoredErrorEndTag, StringComparison.Ordinal);
			var itemXmlToParse = ignoredItemXml;
			while(indexOfStartTagToUse != -1)
			{
				// Takes the text between the tags. With the 39-character start tag at index 0 and
				// the end tag at index 50, the inner value is 11 characters long, starting at
				// index 39.
				var valueWithoutMainTags = itemXmlToParse.Substring(indexOfStartTagToUse + ignoredErrorStartTag.Length, indexOfEndTagToUse - (indexOfStartTagToUse + ignoredErrorStartTag.Length));
				ignoredAbbreviationWithPunctuationList.Add(this.GetIgnoredItem(valueWithoutMainTags) as IgnoredAbbreviationWithPunctuation);
				// Cuts the text after the 40-character end tag, so the next search starts past
				// this block; in that example the rest begins at index 90.
				itemXmlToParse = itemXmlToParse.Substring(ignoredErrorEndTag.Length + indexOfEndTagToUse);
				indexOfStartTagToUse = itemXmlToParse.IndexOf(ignoredErrorStartTag, StringComparison.Ordinal);
				indexOfEndTagToUse = itemXmlToParse.IndexOf(ignoredErrorEndTag, StringComparison.Ordinal);
			}
			return ignoredAbbreviationWithPunctuationList;
		}
	}
}
