// Stand-in for the analysis engine's document model (the engine and Word can't be had here).
// A document is a UTF-8 text file, one paragraph a line; its custom XML parts are kept beside it
// in FILE.customxml, one part a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    public class DocumentIQ
    {
        private readonly string _path;
        private ParagraphIQ _cursorParagraph;
        private int _cursorOffset;

        public DocumentIQ(string path)
        {
            _path = path;
            Paragraphs = File.ReadAllLines(path, Encoding.UTF8).Select((text, index) => new ParagraphIQ(this, index, text)).ToList();
            CustomXmlParts = File.Exists(CustomXmlPath) ? File.ReadAllLines(CustomXmlPath, Encoding.UTF8).ToList() : new List<string>();
            Paragraphs.ForEach(paragraph => paragraph.ReadWords());
            LinkWords();
        }

        /// <summary>Raised when the document asks the host to run the modules again.</summary>
        public event EventHandler RunRequested;

        public List<ParagraphIQ> Paragraphs { get; private set; }

        public List<string> CustomXmlParts { get; private set; }

        private string CustomXmlPath
        {
            get { return _path + ".customxml"; }
        }

        public void Save()
        {
            File.WriteAllLines(_path, Paragraphs.Select(paragraph => paragraph.Text), new UTF8Encoding(false));
            if (CustomXmlParts.Count > 0)
            {
                File.WriteAllLines(CustomXmlPath, CustomXmlParts, new UTF8Encoding(false));
            }
            else
            {
                File.Delete(CustomXmlPath);
            }
        }

        /// <summary>
        /// Does what Word and the engine would: deletes a group's text and leaves the cursor there,
        /// inserts text at the cursor, reads paragraphs' words again; a re-analysis and any other
        /// request (such as an ignore) ask the host to run the modules again.
        /// </summary>
        public void InformationRequest(IQEventArgs eventArgs)
        {
            switch (eventArgs.DocumentOperation)
            {
                case eDocumentOperation.TEXT_SELECTION_DELETE:
                    GroupWordsIQ group = (GroupWordsIQ)eventArgs.Data;
                    _cursorParagraph = group.FirstWord.Sentence.Paragraph;
                    _cursorOffset = group.FirstWord.Start;
                    _cursorParagraph.Text = _cursorParagraph.Text.Remove(_cursorOffset, group.LastWord.End - _cursorOffset);
                    return;
                case eDocumentOperation.INSERT:
                    string text = (string)eventArgs.Data;
                    _cursorParagraph.Text = _cursorParagraph.Text.Insert(_cursorOffset, text);
                    _cursorOffset += text.Length;
                    return;
                case eDocumentOperation.REANALYZE:
                    foreach (string id in (List<string>)eventArgs.Data)
                    {
                        Paragraphs[int.Parse(id)].ReadWords();
                    }
                    LinkWords();
                    break;
            }
            RunRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Links the words across paragraphs and ends them with an empty end mark.</summary>
        private void LinkWords()
        {
            List<WordIQ> words = Paragraphs.SelectMany(paragraph => paragraph.Words).ToList();
            words.Add(new WordIQ(null, Paragraphs.Count.ToString(), 0, string.Empty, 0, 0));
            for (int i = 0; i < words.Count; i++)
            {
                words[i].PreviousWord = i > 0 ? words[i - 1] : null;
                words[i].NextWord = i + 1 < words.Count ? words[i + 1] : null;
            }
        }

        /// <summary>The words of the paragraphs, in document order, whose text contains the text.</summary>
        public static List<WordIQ> ApplyFilters(List<ParagraphIQ> paragraphsIQ, string text, eCompareType compareType)
        {
            return paragraphsIQ.SelectMany(paragraph => paragraph.Words).Where(word => word.Text.Contains(text)).ToList();
        }

        public static List<GroupWordsIQ> GetGroupWords(List<WordIQ> words, Dispatcher dispatcher)
        {
            return words.Select(word => new GroupWordsIQ(new List<WordIQ> { word }, eGroupWordsIQType.Summary, dispatcher)).ToList();
        }

        /// <summary>Orders groups by paragraph, then by the index of their first word.</summary>
        public static IComparer<GroupWordsIQ> GetComparisonGroupPosition()
        {
            return Comparer<GroupWordsIQ>.Create(ComparePosition);
        }

        /// <summary>Orders groups by text (ordinal), then by position.</summary>
        public static IComparer<GroupWordsIQ> GetComparisonGroupTextPosition()
        {
            return Comparer<GroupWordsIQ>.Create((x, y) =>
            {
                int byText = string.CompareOrdinal(x.Text, y.Text);
                return byText != 0 ? byText : ComparePosition(x, y);
            });
        }

        private static int ComparePosition(GroupWordsIQ x, GroupWordsIQ y)
        {
            if (x.FirstWord == null || y.FirstWord == null)
            {
                return 0;
            }
            int byParagraph = x.FirstWord.Sentence.Paragraph.Index.CompareTo(y.FirstWord.Sentence.Paragraph.Index);
            return byParagraph != 0 ? byParagraph : x.FirstWord.Position.WordIndex.CompareTo(y.FirstWord.Position.WordIndex);
        }
    }

    public class ParagraphIQ
    {
        internal ParagraphIQ(DocumentIQ document, int index, string text)
        {
            Document = document;
            Index = index;
            Text = text;
            Position = new PositionIQ(index.ToString(), 0);
            ParagraphId = new ParagraphIdIQ(Position.Id);
            Sentence = new SentenceIQ(this);
        }

        public DocumentIQ Document { get; private set; }
        internal int Index { get; private set; }
        public string Text { get; internal set; }
        public PositionIQ Position { get; private set; }
        public ParagraphIdIQ ParagraphId { get; private set; }
        public List<WordIQ> Words { get; private set; }

        /// <summary>The paragraph is one sentence.</summary>
        internal SentenceIQ Sentence { get; private set; }

        /// <summary>
        /// Splits the text on white space; in each piece, letters and digits joined by single inner
        /// periods make one word, a run of periods makes one word, any other character is a word.
        /// </summary>
        internal void ReadWords()
        {
            Words = new List<WordIQ>();
            string text = Text;
            int i = 0;
            while (i < text.Length)
            {
                int start = i;
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                if (char.IsLetterOrDigit(text[i]))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || (text[i] == '.' && i + 1 < text.Length && char.IsLetterOrDigit(text[i + 1]))))
                    {
                        i++;
                    }
                }
                else if (text[i] == '.')
                {
                    while (i < text.Length && text[i] == '.')
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
                Words.Add(new WordIQ(Sentence, Position.Id, Words.Count, text, start, i));
            }
        }
    }

    public class SentenceIQ
    {
        internal SentenceIQ(ParagraphIQ paragraph)
        {
            Paragraph = paragraph;
        }

        public ParagraphIQ Paragraph { get; private set; }
    }

    public class PositionIQ
    {
        internal PositionIQ(string id, int wordIndex)
        {
            Id = id;
            WordIndex = wordIndex;
        }

        /// <summary>The id of the paragraph.</summary>
        public string Id { get; private set; }

        /// <summary>The word's index in its paragraph, 0 for the first.</summary>
        public int WordIndex { get; private set; }
    }

    public class WordIQ
    {
        internal WordIQ(SentenceIQ sentence, string paragraphId, int wordIndex, string paragraphText, int start, int end)
        {
            Sentence = sentence;
            Position = new PositionIQ(paragraphId, wordIndex);
            ParagraphText = paragraphText;
            Start = start;
            End = end;
        }

        public string Text
        {
            get { return ParagraphText.Substring(Start, End - Start); }
        }

        public WordIQ PreviousWord { get; internal set; }
        public WordIQ NextWord { get; internal set; }
        public SentenceIQ Sentence { get; private set; }
        public PositionIQ Position { get; private set; }

        /// <summary>The paragraph's text when the word was read, and the word's place in it.</summary>
        internal string ParagraphText { get; private set; }
        internal int Start { get; private set; }
        internal int End { get; private set; }
    }

    public class IQEventArgs : EventArgs, IDisposable
    {
        /// <summary>Keeps the operation and its data; the other arguments are not used here.</summary>
        public IQEventArgs(string runs, eDocumentObject documentObject, eDocumentOperation documentOperation, object source, object data, object tag)
        {
            DocumentOperation = documentOperation;
            Data = data;
        }

        public eDocumentOperation DocumentOperation { get; private set; }
        public object Data { get; private set; }

        public void Dispose()
        {
            Data = null;
        }
    }

    public static class TextExtendedIQ
    {
        /// <summary>Wraps {0} in an element that declares the WordprocessingML namespace as w.</summary>
        public const string WORD_NAMESPACE_WRAPPER = "<w:body xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">{0}</w:body>";
    }
}
