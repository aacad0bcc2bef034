/*
 * Records a user's choice to ignore one abbreviation with punctuation. Ignore first adds a new
 * item to the IgnoredAbbreviationWithPunctuationList stored in DataObjectIQ, then raises an
 * information request on the abbreviation's document naming its paragraph. DataObjectIQ and
 * Document must be set before Ignore is called; Dispose clears them.
 */
using System;
using System.Collections.Generic;
using Symenex.IQ.Build;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class AbbreviationWithPunctuationIgnoreHandler : IDisposable 
    {
		private readonly IgnoredAbbreviationWithPunctuationFactory _ignoredErrorFactory = new IgnoredAbbreviationWithPunctuationFactory();
		public DocumentIQ DocumentIQ { get; set; }
		public object Document { get; set; }
		public DataObjectIQ DataObjectIQ { get; set; }

		public bool Ignore(GroupWordsIQ groupWordsIQ)
		{
			// The list is updated before the request is raised, so the item is already stored when
			// the request runs.
			this.AddAbbrevationWithPunctuationToIgnoreList(groupWordsIQ);
			var runsToSend = "";
			var documentObject = eDocumentObject.DOC_UT_TERMS_USED_NOT_DEFINED;
			var operation = eDocumentOperation.DOC_UT_IGNORE_ABBREVIATION_WITH_PUNCTUATION;
			var positionedParagraphsIds = new List<string>();
			positionedParagraphsIds.Add(groupWordsIQ.FirstWord.Sentence.Paragraph.Position.Id);
			using (var eventArgs = new IQEventArgs(runsToSend, documentObject, operation, null, positionedParagraphsIds, null))
			{
				groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs);
			}
			// Returns true whenever no exception was thrown.
			return true;
		}

		private void AddAbbrevationWithPunctuationToIgnoreList(GroupWordsIQ abbreviationWithStandardPunctuationToIgnore)
		{
			var dataObject = DataObjectIQ.GetRunData(Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST);
			if(dataObject == null)
			{
				// Throws rather than creating a list, so the list must be placed in run data
				// beforehand.
				throw new ArgumentNullException(string.Format("{0} not set in dataObjectIQ", Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST));
			}
			// Document must hold a Word interop Document, or the cast throws.
			var ignoredAbbreviationWithPunctuation = Common.CreateIgnoredAbbreviationWithPunctuation(abbreviationWithStandardPunctuationToIgnore, _ignoredErrorFactory, (Microsoft.Office.Interop.Word.Document)this.Document, DataObjectIQ);
			var ignoredAbbreviationsWithPunctuationList = (IgnoredAbbreviationWithPunctuationList) dataObject;
			ignoredAbbreviationsWithPunctuationList.Add(ignoredAbbreviationWithPunctuation);
		}

		public void Dispose()
		{
			DocumentIQ = null;
			Document = null;
			DataObjectIQ = null;
		}
	}
}
