/*
 * Builds an XmlDocument whose only root element, IgnoredErrors in the given namespace, holds
 * ignored abbreviation records. Each public GetXmlDoc makes a fresh document and root. It then
 * turns the item held from construction, a single item, or a sequence of items into one markup
 * string: one AbbreviationCheckerIgnoredError fragment per record, placed into the shared wrapper
 * format. That string is assigned to the root's InnerText, so it is stored as text rather than as
 * child elements and is escaped when the document is written out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions.IgnoredItem;
using Symenex.IQ.Extensions.IgnoredItem.Interfaces;

namespace Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation
{
    public class IgnoredErrorXmlDocCreator : IIgnoredItemXmlDocCreator
    {
        /// <summary>
        /// Set only by the two-argument constructor. With the one-argument constructor it stays
        /// null, and the parameterless GetXmlDoc then throws when the record's properties are read.
        /// </summary>
        private readonly IgnoredAbbreviationWithPunctuation _ignoredAbbreviationWithPunctuation;
        private readonly XNamespace _namespaceToUse;

        /// <summary>
        /// Chains to the namespace-only constructor so that both fields are set.
        /// </summary>
        public IgnoredErrorXmlDocCreator(IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation, XNamespace namespaceToUse)
            : this(namespaceToUse)
        {
            _ignoredAbbreviationWithPunctuation = ignoredAbbreviationWithPunctuation;
        }

        public IgnoredErrorXmlDocCreator(XNamespace namespaceToUse)
        {
            _namespaceToUse = namespaceToUse;
        }

        public XmlDocument GetXmlDoc()
        {
            var doc = new XmlDocument();
            var root = CreateRootNode(doc);
            CreateElementNode(root, _ignoredAbbreviationWithPunctuation);
            return doc;
        }


        private XmlNode CreateRootNode(XmlDocument doc)
        {
            // Each call creates the root in a new document, so documents returned earlier are
            // never changed.
            var root = doc.CreateElement("IgnoredErrors", _namespaceToUse.NamespaceName);
            doc.AppendChild(root);
            return root;
        }

        private void CreateElementNode(XmlNode root, IgnoredAbbreviationWithPunctuation abbreviationCheckerIgnoredError)
        {
            root.InnerText = GetXmlString(abbreviationCheckerIgnoredError);
        }

        private string GetXmlString(IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation)
        {
            return String.Format(TextExtendedIQ.WORD_NAMESPACE_WRAPPER, GetXmlStringWithoutMainWrapper(ignoredAbbreviationWithPunctuation));            
        }



        public XmlDocument GetXmlDoc(IgnoredItem ignoredItem)
        {
            if (ignoredItem == null)
            {
                throw new ArgumentNullException(@"ignoredItem is null");
            }

            var doc = new XmlDocument();
            var root = CreateRootNode(doc);
            // An item of another type becomes null here, and building its fragment then throws
            // instead of skipping it.
            CreateElementNode(root, ignoredItem as IgnoredAbbreviationWithPunctuation);
            return doc;
        }

        public XmlDocument GetXmlDoc(IEnumerable<IgnoredItem> ignoredTerms)
        {
            if (ignoredTerms == null)
            {
                throw new ArgumentNullException(@"IgnoredAbbreviationWithPunctuation is null");
            }

            var doc = new XmlDocument();
            var root = CreateRootNode(doc);
            // An empty sequence still yields the wrapper, with nothing inside it.
            CreateElementNode(root, ignoredTerms);
            return doc;
        }

        private void CreateElementNode(XmlNode root, IEnumerable<IgnoredItem> ignoredTerms)
        {
            root.InnerText = GetXmlString(ignoredTerms);
        }

        private string GetXmlString(IEnumerable<IgnoredItem> ignoredTerms)
        {
            var sb = new StringBuilder(); 
            foreach (var item in ignoredTerms)
            {
                // Fragments are appended in enumeration order with no separator. Each item must be
                // an IgnoredAbbreviationWithPunctuation, since any other type becomes null and its
                // fragment cannot be built.
                sb.Append(GetXmlStringWithoutMainWrapper(item as IgnoredAbbreviationWithPunctuation));
            }
            return String.Format(TextExtendedIQ.WORD_NAMESPACE_WRAPPER, sb);
        }

        private string GetXmlStringWithoutMainWrapper(IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation)
        {
            var sb = new StringBuilder();

            // Values go through string.Format unchanged, in this fixed element order: Id,
            // PositionedParagraphId, Abbr, Date, UserWhoIgnoredError.
            sb.Append(string.Format("<Id>{0}</Id>", ignoredAbbreviationWithPunctuation.Id));
            sb.Append(string.Format("<PositionedParagraphId>{0}</PositionedParagraphId>", ignoredAbbreviationWithPunctuation.SerializedPositionedParagraphId));
            sb.Append(string.Format("<Abbr>{0}</Abbr>", ignoredAbbreviationWithPunctuation.AbbreviationWithPunctuation.Text));
            sb.Append(string.Format("<Date>{0}</Date>", GetDateInCustomUsFormat(ignoredAbbreviationWithPunctuation.DateWhenItemWasIgnored)));
            sb.Append(string.Format("<UserWhoIgnoredError>{0}</UserWhoIgnoredError>", ignoredAbbreviationWithPunctuation.UserWhoIgnoredItem));
            return String.Format("<AbbreviationCheckerIgnoredError>{0}</AbbreviationCheckerIgnoredError>", sb);
        }

        /// <summary>
        /// Pads month and day to two digits and the year to four, each behind a letter marker, so
        /// month 3, day 5 and year 7 give M03D05Y0007. The time of day is dropped.
        /// </summary>
        private string GetDateInCustomUsFormat(DateTime dateTime)
        {
            var month = dateTime.Month;
            var day = dateTime.Day;
            var year = dateTime.Year;
            return string.Format(@"M{0:d2}D{1:d2}Y{2:d4}", month, day, year);
        }
    }
}
