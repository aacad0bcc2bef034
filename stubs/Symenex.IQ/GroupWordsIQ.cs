// Stand-in for the analysis engine's word groups (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// A run of words, or (with no words) a group standing for a text, such as a results heading.
    /// Two groups are equal when their text and the position of their first word are equal.
    /// </summary>
    public class GroupWordsIQ : IDisposable
    {
        private readonly string _text;

        public GroupWordsIQ(List<WordIQ> words, eGroupWordsIQType type, Dispatcher dispatcher)
        {
            Words = new List<WordIQ>(words);
            Type = type;
            Children = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
        }

        public GroupWordsIQ(string text, string caption, Dispatcher dispatcher)
            : this(new List<WordIQ>(), eGroupWordsIQType.Summary, dispatcher)
        {
            _text = text;
        }

        public List<WordIQ> Words { get; private set; }
        public eGroupWordsIQType Type { get; set; }
        public GroupWordsIQ Parent { get; private set; }
        public Dictionary<GroupWordsIQ, GroupWordsIQ> Children { get; private set; }

        /// <summary>The order in which the children are shown.</summary>
        public IComparer<GroupWordsIQ> ResultComparisonGroups { get; set; }

        public WordIQ FirstWord
        {
            get { return Words.FirstOrDefault(); }
        }

        public WordIQ LastWord
        {
            get { return Words.LastOrDefault(); }
        }

        /// <summary>
        /// For words, the paragraph's text from the first word's start to the last word's end;
        /// else the text the group stands for.
        /// </summary>
        public string Text
        {
            get
            {
                if (Words.Count == 0)
                {
                    return _text;
                }
                if (FirstWord.ParagraphText != LastWord.ParagraphText)
                {
                    return string.Concat(Words.Select(word => word.Text));
                }
                return FirstWord.ParagraphText.Substring(FirstWord.Start, LastWord.End - FirstWord.Start);
            }
        }

        public int CharCount
        {
            get { return Text.Length; }
        }

        /// <summary>The text with each upper-case letter as A, lower-case as a and digit as 9.</summary>
        public string PatternContent
        {
            get
            {
                return new string(Text.Select(c => char.IsUpper(c) ? 'A' : char.IsLower(c) ? 'a' : char.IsDigit(c) ? '9' : c).ToArray());
            }
        }

        /// <summary>The WordML run holding the text of the group's words.</summary>
        public string RunsWordML
        {
            get { return Words.Count == 0 ? string.Empty : GetRun(Text); }
        }

        /// <summary>The WordML run holding the group's whole text, words or not.</summary>
        public string RunsAllWordML
        {
            get { return GetRun(Text); }
        }

        private static string GetRun(string text)
        {
            string escaped = text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
            return "<w:r><w:t xml:space=\"preserve\">" + escaped + "</w:t></w:r>";
        }

        public void InsertWord(WordIQ word, int index)
        {
            Words.Insert(index, word);
        }

        public void AddWord(WordIQ word)
        {
            Words.Add(word);
        }

        public void AddGroupWordsIQ(GroupWordsIQ child)
        {
            child.Parent = this;
            Children.Add(child, child);
        }

        public GroupWordsIQ CreateCopy()
        {
            GroupWordsIQ copy = new GroupWordsIQ(_text, _text, null) { Type = Type };
            copy.Words.AddRange(Words);
            return copy;
        }

        public override bool Equals(object obj)
        {
            GroupWordsIQ other = obj as GroupWordsIQ;
            if (other == null || (Words.Count == 0) != (other.Words.Count == 0) || Text != other.Text)
            {
                return false;
            }
            return Words.Count == 0 || (FirstWord.Position.Id == other.FirstWord.Position.Id && FirstWord.Position.WordIndex == other.FirstWord.Position.WordIndex);
        }

        public override int GetHashCode()
        {
            return Words.Count == 0 ? Text.GetHashCode() : (Text + "|" + FirstWord.Position.Id + ":" + FirstWord.Position.WordIndex).GetHashCode();
        }

        /// <summary>Lets go of the words and the children.</summary>
        public void Dispose()
        {
            Words.Clear();
            Children.Clear();
            Parent = null;
        }
    }
}
