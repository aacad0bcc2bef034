/*
 * Adapter for ignored abbreviations with punctuation that turns items into markup strings through
 * the supplied IIgnoredItemXmlDocCreator, either for a whole collection or for a single item.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions.IgnoredItem;
using Symenex.IQ.Extensions.IgnoredItem.Interfaces;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
	public class IgnoredAbbreviationWithPunctuationListAdapter : IgnoredItemListAdapter
	{
		public IgnoredAbbreviationWithPunctuationListAdapter(DocumentIQ documentIQ, XNamespace namespaceToUse, IgnoredItemFactory ignoredItemFactory, IIgnoredItemXmlDocCreator ignoredItemXmlDocCreator) : base(documentIQ, namespaceToUse, ignoredItemFactory, ignoredItemXmlDocCreator)
		{}

		protected override bool IgnoredItemMatches(IgnoredItem ignoredTerm, IgnoredItem otherIgnoredTerm)
		{
			return true;
		}

		protected override string GetXmlString(IEnumerable<IgnoredItem> ignoredTerms)
		{
			// Returns the creator's document as its InnerXml string; the single-item overload
			// below does the same for one item.
			var ignoredItemsXmlDoc = this.IgnoredItemXmlDocCreator.GetXmlDoc(ignoredTerms);
			return ignoredItemsXmlDoc.InnerXml;
		}


		protected override string GetXmlString(IgnoredItem ignoredTerm)
		{
			var ignoredItemXmlDoc = this.IgnoredItemXmlDocCreator.GetXmlDoc(ignoredTerm);
			return ignoredItemXmlDoc.InnerXml;
		}
	}
}
