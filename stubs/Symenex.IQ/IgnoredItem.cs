// Stand-in for the analysis engine's ignore records (the engine can't be had here). The records
// of one kind live in the document's custom XML part of their namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Symenex.IQ.Build;
using Symenex.IQ.Extensions.IgnoredItem.Interfaces;

namespace Symenex.IQ.Extensions.IgnoredItem.Interfaces
{
    public interface IIgnoredItemXmlDocCreator
    {
        XmlDocument GetXmlDoc(IgnoredItem ignoredItem);
        XmlDocument GetXmlDoc(IEnumerable<IgnoredItem> ignoredItems);
    }
}

namespace Symenex.IQ.Extensions.IgnoredItem
{
    public class IgnoredItem
    {
        public IgnoredItem(Guid id)
        {
            Id = id;
        }

        public IgnoredItem(Guid id, string paragraphId, DateTime dateWhenItemWasIgnored, string userWhoIgnoredItem) : this(id)
        {
            SerializedPositionedParagraphId = paragraphId;
            DateWhenItemWasIgnored = dateWhenItemWasIgnored;
            UserWhoIgnoredItem = userWhoIgnoredItem;
        }

        public Guid Id { get; private set; }
        public string SerializedPositionedParagraphId { get; set; }
        public DateTime DateWhenItemWasIgnored { get; set; }
        public string UserWhoIgnoredItem { get; set; }

        /// <summary>The live group the record applies to in this run.</summary>
        public GroupWordsIQ GroupWordsIQ { get; set; }
    }

    /// <summary>Reads records from their stored text, where the tags stand escaped.</summary>
    public abstract class IgnoredItemFactory
    {
        protected const string IdStartTag = "&lt;Id&gt;";
        protected const string IdEndTag = "&lt;/Id&gt;";
        protected const string DateStartTag = "&lt;Date&gt;";
        protected const string DateEndTag = "&lt;/Date&gt;";
        protected const string UserWhoIgnoredErrorStartTag = "&lt;UserWhoIgnoredError&gt;";
        protected const string UserWhoIgnoredErrorEndTag = "&lt;/UserWhoIgnoredError&gt;";
        protected const string PositionedParagraphIdStartTag = "&lt;PositionedParagraphId&gt;";
        protected const string PositionedParagraphIdEndTag = "&lt;/PositionedParagraphId&gt;";

        public abstract IgnoredItem GetIgnoredItem(string ignoredItemXml);

        public abstract IEnumerable<IgnoredItem> GetIgnoredItems(string ignoredItemXml);

        /// <summary>The text between the tags, decoded once from XML escaping; empty when absent.</summary>
        protected string GetValue(string xml, string startTag, string endTag)
        {
            int start = xml.IndexOf(startTag, StringComparison.Ordinal);
            if (start < 0)
            {
                return string.Empty;
            }
            start += startTag.Length;
            return WebUtility.HtmlDecode(xml.Substring(start, xml.IndexOf(endTag, start, StringComparison.Ordinal) - start));
        }

        /// <summary>Reads a date written as M12D14Y2026.</summary>
        protected DateTime GetDateTime(string date)
        {
            return DateTime.ParseExact(date, "'M'MM'D'dd'Y'yyyy", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The records of a document, in the order they are stored.</summary>
    public abstract class IgnoredItemList
    {
        protected IgnoredItemList(IgnoredItemListAdapter ignoredItemListAdapter)
        {
            IgnoredItemListAdapter = ignoredItemListAdapter;
            IgnoredItems = new List<IgnoredItem>();
        }

        public List<IgnoredItem> IgnoredItems { get; private set; }
        public IgnoredItemListAdapter IgnoredItemListAdapter { get; private set; }

        public void LoadIgnoredItems()
        {
            IgnoredItems.Clear();
            IgnoredItems.AddRange(IgnoredItemListAdapter.GetIgnoredItems());
        }

        /// <summary>Appends and stores the record, unless the list holds it already.</summary>
        public void Add(IgnoredItem ignoredItem)
        {
            if (!ThereIsIgnoredItemInIgnoredItemList(ignoredItem))
            {
                IgnoredItems.Add(ignoredItem);
                IgnoredItemListAdapter.AddIgnoredItem(ignoredItem);
            }
        }

        public abstract bool ThereIsIgnoredItemInIgnoredItemList(IgnoredItem ignoredItem);

        public abstract void Delete(IgnoredItem ignoredItem);
    }

    /// <summary>
    /// Keeps the records in the document's custom XML part of its namespace, as the text that
    /// GetXmlString gives, and reads them back through the factory.
    /// </summary>
    public abstract class IgnoredItemListAdapter
    {
        private readonly DocumentIQ _documentIQ;
        private readonly XNamespace _namespace;
        private readonly IgnoredItemFactory _ignoredItemFactory;

        protected IgnoredItemListAdapter(DocumentIQ documentIQ, XNamespace namespaceToUse, IgnoredItemFactory ignoredItemFactory, IIgnoredItemXmlDocCreator ignoredItemXmlDocCreator)
        {
            _documentIQ = documentIQ;
            _namespace = namespaceToUse;
            _ignoredItemFactory = ignoredItemFactory;
            IgnoredItemXmlDocCreator = ignoredItemXmlDocCreator;
        }

        public IIgnoredItemXmlDocCreator IgnoredItemXmlDocCreator { get; private set; }

        protected abstract bool IgnoredItemMatches(IgnoredItem ignoredItem, IgnoredItem otherIgnoredItem);

        protected abstract string GetXmlString(IEnumerable<IgnoredItem> ignoredItems);

        protected abstract string GetXmlString(IgnoredItem ignoredItem);

        public List<IgnoredItem> GetIgnoredItems()
        {
            int part = FindPart();
            return part < 0 ? new List<IgnoredItem>() : _ignoredItemFactory.GetIgnoredItems(_documentIQ.CustomXmlParts[part]).ToList();
        }

        public void AddIgnoredItem(IgnoredItem ignoredItem)
        {
            List<IgnoredItem> ignoredItems = GetIgnoredItems();
            ignoredItems.Add(ignoredItem);
            Store(ignoredItems.Count == 1 ? GetXmlString(ignoredItem) : GetXmlString(ignoredItems));
        }

        public void DeleteIgnoredItem(int index)
        {
            List<IgnoredItem> ignoredItems = GetIgnoredItems();
            ignoredItems.RemoveAt(index);
            Store(GetXmlString(ignoredItems));
        }

        private int FindPart()
        {
            return _documentIQ.CustomXmlParts.FindIndex(part => XElement.Parse(part).Name.Namespace == _namespace);
        }

        private void Store(string xml)
        {
            int part = FindPart();
            if (part < 0)
            {
                _documentIQ.CustomXmlParts.Add(xml);
            }
            else
            {
                _documentIQ.CustomXmlParts[part] = xml;
            }
        }
    }
}
