/*
 * Paragraph-scoped filter that turns abbreviation groups, read from run data under the not-ignored
 * list key, into a two-level result: one parent per abbreviation text and a child per flagged
 * occurrence. CreateDataResult builds an empty result with its header and three menu commands.
 * Process then hands the document, documentIQ and dataObjectIQ to the shared ignore handler and
 * fills that result. Two of the commands rewrite the text. Each sends three document requests in a
 * fixed order: delete the group's selection, insert new text, then re-analyze the paragraph that
 * holds the group's first word.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using System.Windows.Forms;
using Symenex.IQ.Build;
using Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation;

namespace Symenex.EditingMistakes
{
    public partial class StandardPunctuation : IFilter
    {
        /// <summary>
        /// Written only through the write-only Document property and passed on to the ignore
        /// handler in Process.
        /// </summary>
        private object _document;

        #region Properties

        /// <summary>
        /// Uses the runtime type name, which also keys the caption stored in
        /// DataObjectIQ.DataDescriptions.
        /// </summary>
        public string Id
        {
            get { return GetType().Name; }
        }

        public eRunScope RunScope
        {
            get { return eRunScope.Paragraph; }
        }

        public string[] PreProcessors
        {
            // A new array is built on each read, so a caller cannot change what later callers see.
            get
            {
                return new string[] { "LocateAbbreviationsWithPunctuation" };
            }
        }

        public object Document
        {
            set
            {
                _document = value;
            }
        }
        /// <summary>
        /// ReplaceManually inserts this value when its dialog returns OK. That dialog is given this
        /// instance. Starts as an empty string.
        /// </summary>
        public string ReplaceText
        {
            get
            {
                return _replaceText;
            }
            set
            {
                _replaceText = value;
            }
        }

        #endregion
        #region Private/Protected Methods

        /// <summary>
        /// Shared with the Ignore menu command. Process sets its DocumentIQ, DataObjectIQ and
        /// Document, so Ignore relies on Process having run first.
        /// </summary>
        private readonly AbbreviationWithPunctuationIgnoreHandler _ignoreErrorHandler = new AbbreviationWithPunctuationIgnoreHandler();
        private string _replaceText = string.Empty;

        #endregion
        #region Public Methods

        public DataResult CreateDataResult(string stringCaption, Dispatcher dispatcher)
        {
            DataResult dataResult = new DataResult(Id, dispatcher);
            dataResult.ResultComparisonGroups = DocumentIQ.GetComparisonGroupTextPosition();
            dataResult.RemoveChildless = true;
            dataResult.RemoveResultChildrenCount = 2;
            // Add-or-overwrite keeps one caption per Id: a second call with a new caption replaces
            // the old one instead of throwing on the duplicate key.
            if (!DataObjectIQ.DataDescriptions.ContainsKey(Id))
            {
                DataObjectIQ.DataDescriptions.Add(Id, stringCaption);
            }
            else
            {
                DataObjectIQ.DataDescriptions[Id] = stringCaption;
            }
            dataResult.Header = DataObjectIQ.GetTitleDescription(DataObjectIQ.DataDescriptions, Id, string.Empty);
            dataResult.DataDelegates = GetMenuCommands();
            return dataResult;
        }

        public void Process(DataResult dataResult, DocumentIQ documentIQ, DataObjectIQ dataObjectIQ, Dispatcher dispatcher)
        {
            // The handler is filled before results load, so a later Ignore click works against
            // this run's objects.
            _ignoreErrorHandler.DocumentIQ = documentIQ;
            _ignoreErrorHandler.DataObjectIQ = dataObjectIQ;
            _ignoreErrorHandler.Document = _document;

            // The returned DataResult is the same object, filled in place, so the return value is
            // not needed.
            StandardPunctuation.LoadResultsStandardPunctuation(dataResult, dataObjectIQ, dispatcher);
        }

        private static DataResult LoadResultsStandardPunctuation(DataResult dataResult, DataObjectIQ dataObjectIQ, Dispatcher dispatcher)
        {
            // The run data must be a List<GroupWordsIQ>. Another type throws InvalidCastException
            // at the cast, and null throws when the foreach starts.
            List<GroupWordsIQ> abbreviationWithPunctuationGroupWords = (List<GroupWordsIQ>)dataObjectIQ.GetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST.ToString());
            foreach (GroupWordsIQ abbreviationIQ in abbreviationWithPunctuationGroupWords)
            {
                // The parent group is named by the abbreviation text alone. Two occurrences of
                // "e.g." therefore fall under one parent when Results already holds an equal key.
                GroupWordsIQ textGroupWordsIQ = new GroupWordsIQ(abbreviationIQ.Text, abbreviationIQ.Text, dispatcher);
                textGroupWordsIQ.ResultComparisonGroups = DocumentIQ.GetComparisonGroupPosition();
                if (!dataResult.Results.ContainsKey(textGroupWordsIQ))
                {
                    dataResult.AddGroupWordsIQ(ref textGroupWordsIQ);
                }
                // The lookup comes after the conditional add, so both branches continue with the
                // instance stored in Results, not the new one.
                GroupWordsIQ existingTextGroupWordsIQ = dataResult.Results[textGroupWordsIQ];
                GroupWordsIQ flaggedGroupWordsIQ = new GroupWordsIQ(abbreviationIQ.Words, eGroupWordsIQType.STANDARD_PUNCTUATION, dispatcher);

                flaggedGroupWordsIQ.Type = eGroupWordsIQType.STANDARD_PUNCTUATION;
                // A child equal to one already present is disposed instead of added, so repeats
                // are not listed twice.
                if (!existingTextGroupWordsIQ.Children.ContainsKey(flaggedGroupWordsIQ))
                {
                    existingTextGroupWordsIQ.AddGroupWordsIQ(flaggedGroupWordsIQ);
                }
                else
                {
                    flaggedGroupWordsIQ.Dispose();
                }
            }
            return dataResult;
        }

        /// <summary>
        /// Maps menu positions 1 to 3 to one named command each. Every entry is an array of
        /// [action, enabled check], both taking the selected group.
        /// </summary>
        private Dictionary<int, Dictionary<string, object[]>> GetMenuCommands()
        {
            Dictionary<int, Dictionary<string, object[]>> menuCommands = new Dictionary<int, Dictionary<string, object[]>>();

            Dictionary<string, object[]> menuInfo = new Dictionary<string, object[]>();
            menuInfo.Add("Ignore", new object[2] { new Function_Bool_1P_GroupWordsIQ(_ignoreErrorHandler.Ignore), new Function_Bool_1P_GroupWordsIQ(CheckIfNavigationActive) });
            menuCommands.Add(1, menuInfo);

            // Each menu position gets a dictionary of its own, holding its one command.
            menuInfo = new Dictionary<string, object[]>();
            menuInfo.Add("Use Open Punctuation", new object[2] { new Function_Bool_1P_GroupWordsIQ(UseOpenPunctuation), new Function_Bool_1P_GroupWordsIQ(CheckIfNavigationActive) });
            menuCommands.Add(2, menuInfo);

            menuInfo = new Dictionary<string, object[]>();
            menuInfo.Add("Replace Manually", new object[2] { new Function_Bool_1P_GroupWordsIQ(ReplaceManually), new Function_Bool_1P_GroupWordsIQ(CheckIfNavigationActive) });
            menuCommands.Add(3, menuInfo);
            
            return menuCommands;
        }

        /// <summary>
        /// Returns true only when the group has words and the dialog closes with OK. The dialog is
        /// disposed after it closes, whatever the result.
        /// </summary>
        public bool ReplaceManually(GroupWordsIQ groupWordsIQ)
        {
            bool processed = false;
            if (groupWordsIQ.Words.Count > 0)
            {
                FrmReplaceManually frmReplaceManually = new FrmReplaceManually(this);
                frmReplaceManually.ShowDialog();
                if (frmReplaceManually.DialogResult == DialogResult.OK)
                {
                    //delete the word
                    using (IQEventArgs eventArgs = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.TEXT_SELECTION_DELETE, null, groupWordsIQ, null))
                    {
                        // Deletion comes first so that the insert that follows is not mixed with
                        // the old abbreviation text.
                        groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs);
                    }
                    //use our punctuation
                    using (IQEventArgs eventArgs2 = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.INSERT, null, _replaceText, null))
                    {
                        groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs2);
                    }
                    using (IQEventArgs eventArgs3 = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.REANALYZE, null, new List<string>() { groupWordsIQ.FirstWord.Sentence.Paragraph.Position.Id }, null)) 
                    {
                        // Re-analysis is asked for by paragraph Id, taken from the group's first
                        // word.
                        groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs3);
                    }
                    processed = true;
                }
                frmReplaceManually.Dispose();
            }
            return processed;
        }

        /// <summary>
        /// Strips every period from the first word's text. For example, "e.g." becomes "eg" and
        /// "etc." becomes "etc".
        /// </summary>
        public bool UseOpenPunctuation(GroupWordsIQ groupWordsIQ)
        {
            bool processed = false;
            if (groupWordsIQ.Words.Count > 0)
            {
                //correct our punctuation
                string correctedPunctuation = groupWordsIQ.FirstWord.Text.Replace(".", "");

                //if the abbreviation was the last word on a line add a period
                if (groupWordsIQ.LastWord.NextWord.Position.WordIndex == 0)
                {
                    // When the word after the group has WordIndex 0, one period is put back, so
                    // "etc." in that position stays "etc.".
                    correctedPunctuation += ".";
                }

                //delete the word
                using (IQEventArgs eventArgs = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.TEXT_SELECTION_DELETE, null, groupWordsIQ, null))
                {
                    groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs);
                }
                //use our punctuation
                using (IQEventArgs eventArgs2 = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.INSERT, null, correctedPunctuation, null))
                {
                    groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs2);
                }
                using (IQEventArgs eventArgs3 = new IQEventArgs("", eDocumentObject.WORD, eDocumentOperation.REANALYZE, null, new List<string>() { groupWordsIQ.FirstWord.Sentence.Paragraph.Position.Id }, null)) 
                {
                    groupWordsIQ.FirstWord.Sentence.Paragraph.Document.InformationRequest(eventArgs3);
                }
                // Reports true once the three requests are sent. Nothing checks their outcome.
                processed = true;
            }
            return processed;
        }

        /// <summary>
        /// Enabled check paired with all three menu commands: true only when Words is non-null and
        /// has at least one entry.
        /// </summary>
        public bool CheckIfNavigationActive(GroupWordsIQ groupWordsIQ)
        {
            return groupWordsIQ.Words != null && groupWordsIQ.Words.Count > 0;
        }
        #endregion
    }
}
