/*
 * Finds abbreviations written with periods in the paragraphs queued for processing, records each
 * one as an instance under an AbbreviationPunctuation description, and splits the results into
 * ignored and not-ignored lists kept in the run data. Process drives a fixed order of steps. It
 * lazily creates the persisted ignored-error list and the two result lists, scans for candidates
 * for each description, and then reconciles the ignored entries against the instances just found
 * before it filters them. The ignored list, the two result lists and the descriptions all live in
 * DataObjectIQ run data, so they last across calls and can be read by other code using the same
 * keys. Reconciliation has to come before filtering, because filtering compares instances with the
 * GroupWordsIQ copies that reconciliation attaches to each ignored entry.
 */
namespace Symenex.EditingMistakes
{
    using Symenex.IQ.Build;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Threading;
    using Symenex.IQ.Extensions.IgnoredItem;
    using System.Xml.Linq;

    using Symenex.EditingMistakes.IgnoredAbbreviationsWithPunctuation;
    using Symenex.EditingMistakes.ViewModels;

    public class LocateAbbreviationsWithPunctuation : IPreProcessor
    {
        /// <summary>
        /// Read once from EditingMistakeSettings when the preprocessor is constructed, so changing
        /// the setting later has no effect on an existing instance.
        /// </summary>
        private bool _boolEnforceSearchForStandardPunctuation = EditingMistakeSettings.EnforceSearchForStandardPunctuation;

        private object _document;
        /// <summary>
        /// Uses the runtime type name, so a derived class reports its own name.
        /// </summary>
        public string Id { get { return GetType().Name; } }
        /// <summary>
        /// Returns a new empty array on every call, so no preprocessors are declared.
        /// </summary>
        string[] IPreProcessor.PreProcessors { get { return new string[] { }; } }
        public eRunScope RunScope { get { return eRunScope.Document; } }

        public void Process(DocumentIQ documentIQ, List<ParagraphIQ> paragraphsIQ, DataObjectIQ dataObjectIQ, Dispatcher dispatcher)
        {
            // Both creators build their data only when the run data key is absent, so later runs
            // on the same DataObjectIQ reuse the loaded ignored list and the same two list
            // objects.
            CreateAndCacheIgnoredErrorList(dataObjectIQ, documentIQ);
            CreateCachedListsForAbbreviationsWithIgnoredAndNotIgnoredError(dataObjectIQ);

            // When the setting is off nothing is scanned, and the cached result lists keep
            // whatever they held from earlier runs.
            if (_boolEnforceSearchForStandardPunctuation)
            {
                List<DescriptionIQ> ldescriptionIQStandardPunctuation = dataObjectIQ.GetRunDescriptions(eDescriptionType.AbbreviationPunctuation);
                // With no configured description, a single wildcard description is stored under
                // the enum's string key so that scanning still runs;
                // GetAllInstancesOfAbbreviationsWithPunctuation later reads the descriptions back
                // through GetRunDescriptions.
                if (ldescriptionIQStandardPunctuation == null || ldescriptionIQStandardPunctuation.Count == 0)
                {
                    ldescriptionIQStandardPunctuation = new List<DescriptionIQ>();
                    ldescriptionIQStandardPunctuation.Add(new DescriptionIQ(dataObjectIQ, "*", "*", "*", "", false, false, false, false, false,
                        eDescriptionType.AbbreviationPunctuation, eDescriptionSubType.NONE, false, String.Empty, String.Empty, String.Empty));
                    dataObjectIQ.DescriptionsByType[eDescriptionType.AbbreviationPunctuation.ToString()] = ldescriptionIQStandardPunctuation;
                }
                if (ldescriptionIQStandardPunctuation.Count > 0)
                {
                    // The paragraphs to scan come from run data under this key, not from the
                    // paragraphsIQ argument.
                    List<ParagraphIQ> lParagraphsToProcess = (List<ParagraphIQ>)dataObjectIQ.GetRunData("rd_list_paragraphs_to_process");
                    Hashtable hashtableAbbreviations;
                    // Known abbreviations from the StandardPunctuation side filter suppress
                    // candidates; if the filter or its entry is missing, an empty table is used
                    // and nothing is suppressed.
                    if (dataObjectIQ.SideFiltersRun.ContainsKey(eSideFilterType.StandardPunctuation) &&
                        dataObjectIQ.SideFiltersRun[eSideFilterType.StandardPunctuation].ContainsKey("Abbreviations"))
                    {
                        hashtableAbbreviations = (Hashtable)dataObjectIQ.SideFiltersRun[eSideFilterType.StandardPunctuation]["Abbreviations"][eSideFilterTriggersCollectionType.Basic];
                    }
                    else
                    {
                        hashtableAbbreviations = new Hashtable();
                    }
                    // Title keys widen acceptance, so a matching candidate is accepted even
                    // without a period as its second pattern character; if the entry is missing,
                    // no title can match.
                    Hashtable hashtableTitles;
                    if (dataObjectIQ.SideFiltersRun.ContainsKey(eSideFilterType.StandardPunctuation) &&
                        dataObjectIQ.SideFiltersRun[eSideFilterType.StandardPunctuation].ContainsKey("Titles"))
                    {
                        hashtableTitles = (Hashtable)dataObjectIQ.SideFiltersRun[eSideFilterType.StandardPunctuation]["Titles"][eSideFilterTriggersCollectionType.Basic];
                    }
                    else
                    {
                        hashtableTitles = new Hashtable();
                    }
                    // Each description is filled from the same paragraphs and tables, so with
                    // several descriptions each one receives its own instances of the same
                    // abbreviations.
                    foreach (DescriptionIQ descriptionIQ in ldescriptionIQStandardPunctuation)
                    {
                        LoadResultsStandardPunctuation(descriptionIQ, lParagraphsToProcess, hashtableAbbreviations, hashtableTitles, dispatcher);
                    }
                    {
                        // Instances are gathered only after every description is filled;
                        // reconciliation then refreshes or deletes ignored entries, and both
                        // filters below depend on the copies it attaches.
                        List<GroupWordsIQ> instancesOfAbbreviationWithPunctuation = GetAllInstancesOfAbbreviationsWithPunctuation(dataObjectIQ);
                        RemoveInvalidErrorsFromCachedIgnoredErrorListsAndMapToLiveGroupWordsIQ
                            (dataObjectIQ, instancesOfAbbreviationWithPunctuation);
                        PopulateCachedAbbreviationWithPuntuationListExcludingIgnored(dataObjectIQ, instancesOfAbbreviationWithPunctuation);
                        PopulateCachedIgnoredAbbreviationWithPunctuationList(dataObjectIQ, instancesOfAbbreviationWithPunctuation);
                    }
                }
            }
        }

        /// <summary>
        /// Empties and refills, in place, the list stored by
        /// CreateCachedListsForAbbreviationsWithIgnoredAndNotIgnoredError, so anything holding that
        /// list object sees the new contents; the list must already exist in run data.
        /// </summary>
        private void PopulateCachedIgnoredAbbreviationWithPunctuationList(DataObjectIQ dataObjectIQ, List<GroupWordsIQ> instancesOfAbbreviationWithPunctuation)
        {
            List<GroupWordsIQ> ignoredAbbreviationsWithPunctuation = GetIgnoredAbbreviationsWithPunctuation(dataObjectIQ, instancesOfAbbreviationWithPunctuation);
            List<GroupWordsIQ> ignoredAbbreviations = (List<GroupWordsIQ>)dataObjectIQ.GetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST.ToString());
            ignoredAbbreviations.Clear();
            ignoredAbbreviations.AddRange(ignoredAbbreviationsWithPunctuation);
        }

        /// <summary>
        /// Refills the not-ignored list in place. Both filters use
        /// AbbreviationFoundInIgnoredErrorList on the same unchanged ignored list, so each found
        /// instance ends up in exactly one of the two lists.
        /// </summary>
        private void PopulateCachedAbbreviationWithPuntuationListExcludingIgnored(DataObjectIQ dataObjectIQ, List<GroupWordsIQ> instancesOfAbbreviationWithPunctuation)
        {
            List<GroupWordsIQ> abbreviatonsWithPunctuationExcludingIgnoredOnes =
                      GetAbbreviatonsWithPunctuationExcludingIgnoredOnes(dataObjectIQ, instancesOfAbbreviationWithPunctuation);

            List<GroupWordsIQ> notIgnoredAbbreviations = (List<GroupWordsIQ>)dataObjectIQ.GetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST.ToString());
            notIgnoredAbbreviations.Clear();
            notIgnoredAbbreviations.AddRange(abbreviatonsWithPunctuationExcludingIgnoredOnes);
        }

        /// <summary>
        /// Keeps the input order and adds each instance for which no ignored entry matches.
        /// </summary>
        private List<GroupWordsIQ> GetAbbreviatonsWithPunctuationExcludingIgnoredOnes(DataObjectIQ dataObjectIQ, IEnumerable<GroupWordsIQ> instancesOfAbbreviationWithPunctuation)
        {
            IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList;
            GetCachedIgnoredErrorLists(dataObjectIQ, out ignoredAbbreviationWithPunctuationList);
            List<GroupWordsIQ> abbreviatonsWithPunctuationExcludingIgnoredOnes = new List<GroupWordsIQ>();
            foreach (GroupWordsIQ abbreviation in instancesOfAbbreviationWithPunctuation)
            {
                if (!AbbreviationFoundInIgnoredErrorList(ignoredAbbreviationWithPunctuationList, abbreviation))
                {
                    abbreviatonsWithPunctuationExcludingIgnoredOnes.Add(abbreviation);
                }
            }
            return abbreviatonsWithPunctuationExcludingIgnoredOnes;
        }

        /// <summary>
        /// Matching uses GetHashCode alone: an instance counts as ignored when its hash equals that
        /// of the GroupWordsIQ that reconciliation attached to some ignored entry. An empty ignored
        /// list matches nothing.
        /// </summary>
        private bool AbbreviationFoundInIgnoredErrorList(IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList, GroupWordsIQ abbreviation)
        {
            return ignoredAbbreviationWithPunctuationList.IgnoredItems.Any(ignoredError => ignoredError.GroupWordsIQ.GetHashCode() == abbreviation.GetHashCode());
        }

        /// <summary>
        /// Mirror of GetAbbreviatonsWithPunctuationExcludingIgnoredOnes: keeps, in input order,
        /// exactly the instances that the other method drops.
        /// </summary>
        private List<GroupWordsIQ> GetIgnoredAbbreviationsWithPunctuation(DataObjectIQ dataObjectIQ, IEnumerable<GroupWordsIQ> instancesOfAbbreviationWithPunctuation)
        {
            IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList;
            GetCachedIgnoredErrorLists(dataObjectIQ, out ignoredAbbreviationWithPunctuationList);
            List<GroupWordsIQ> ignoredAbbreviationsWithPunctuation = new List<GroupWordsIQ>();
            foreach (GroupWordsIQ abbreviation in instancesOfAbbreviationWithPunctuation)
            {
                if (AbbreviationFoundInIgnoredErrorList(ignoredAbbreviationWithPunctuationList, abbreviation))
                {
                    ignoredAbbreviationsWithPunctuation.Add(abbreviation);
                }
            }
            return ignoredAbbreviationsWithPunctuation;
        }

        /// <summary>
        /// Lazy create and cache the metadata for the ignored error lists
        /// </summary>
        /// <param name="dataObjectIQ">document data object</param>
        /// <param name="documentIQ">document model object encapsulating the in memory document representation of the word document </param>
        private void CreateAndCacheIgnoredErrorList(DataObjectIQ dataObjectIQ, DocumentIQ documentIQ)
        {
            if (dataObjectIQ.GetRunData(Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST) == null)
            {
                XNamespace ignoredXNamespace = "Symenex.EditingMistakes.IgnoredErrors";
                IgnoredErrorXmlDocCreator ignoredErrorXmlDocCreator = new IgnoredErrorXmlDocCreator(ignoredXNamespace);
                IgnoredAbbreviationWithPunctuationFactory ignoredAbbreviationWithPunctuationFactory = new IgnoredAbbreviationWithPunctuationFactory();
                IgnoredAbbreviationWithPunctuationListAdapter adapter = new IgnoredAbbreviationWithPunctuationListAdapter
                    (documentIQ, ignoredXNamespace, ignoredAbbreviationWithPunctuationFactory, ignoredErrorXmlDocCreator);
                IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList = new IgnoredAbbreviationWithPunctuationList(adapter);
                ignoredAbbreviationWithPunctuationList.LoadIgnoredItems();
                dataObjectIQ.SetRunData(Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST, ignoredAbbreviationWithPunctuationList);
            }
        }

        /// <summary>
        /// Fill out the metadata structure that holds onto the ignored abbreviations with punctuation
        /// </summary>
        private static void GetCachedIgnoredErrorLists(DataObjectIQ dataObjectIQ, out IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList)
        {
            ignoredAbbreviationWithPunctuationList = (IgnoredAbbreviationWithPunctuationList)dataObjectIQ.GetRunData(Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST);
            if (ignoredAbbreviationWithPunctuationList == null)
            {
                throw new ArgumentNullException(String.Format("{0} not set in dataObjectIQ", Common.IGNORED_ABBREVIATIONS_WITH_STANDARD_PUNCTUATION_LIST));
            }
        }

        /// <summary>
        /// Only the not-ignored key is checked, but both lists are created together, so the ignored
        /// list exists whenever the not-ignored one does.
        /// </summary>
        private void CreateCachedListsForAbbreviationsWithIgnoredAndNotIgnoredError(DataObjectIQ dataObjectIQ)
        {
            if (dataObjectIQ.GetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST.ToString()) == null)
            {
                List<GroupWordsIQ> abbreviations = new List<GroupWordsIQ>();
                dataObjectIQ.SetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_NOT_IGNORED_LIST.ToString(), abbreviations);
                List<GroupWordsIQ> ignoredAbbreviations = new List<GroupWordsIQ>();
                dataObjectIQ.SetRunData(Common.eAbbreviationWithPuntuationListType.ABBREVIATIONS_WITH_PUNCTUATION_IGNORED_LIST.ToString(), ignoredAbbreviations);
            }
        }

        /// <summary>
        /// Flattens the keys of every instance of every AbbreviationPunctuation description, in
        /// description order; a group stored under two descriptions appears twice.
        /// </summary>
        private List<GroupWordsIQ> GetAllInstancesOfAbbreviationsWithPunctuation(DataObjectIQ dataObjectIQ)
        {
            List<GroupWordsIQ> groupWordsIQs = new List<GroupWordsIQ>();
            List<DescriptionIQ> runDescriptions = dataObjectIQ.GetRunDescriptions(eDescriptionType.AbbreviationPunctuation);
            foreach (DescriptionIQ descriptionIQ in runDescriptions)
            {
                foreach (var instance in descriptionIQ.Instances)
                {
                    foreach (GroupWordsIQ groupWordsIQ in instance.Value.Keys)
                    {
                        groupWordsIQs.Add(groupWordsIQ);
                    }
                }
            }
            return groupWordsIQs;
        }
        private void RemoveInvalidErrorsFromCachedIgnoredErrorListsAndMapToLiveGroupWordsIQ
            (DataObjectIQ dataObjectIQ, List<GroupWordsIQ> instancesOfAbbreviationWithPunctuation)
        {
            IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList;
            GetCachedIgnoredErrorLists(dataObjectIQ, out ignoredAbbreviationWithPunctuationList);
            RemoveInvalidErrorsFromCachedIgnoredErrorListsAndMapToLiveGroupWordsIQ(instancesOfAbbreviationWithPunctuation, ignoredAbbreviationWithPunctuationList);
        }

        /// <summary>
        /// Re-binds each persisted ignored entry to a live instance. Instances with the same text
        /// are grouped by paragraph, each group is sorted and numbered by occurrence, and
        /// ValidateObject compares these numbered ids with the entry's serialized ids. Example: an
        /// entry saved for the second "e.g." of paragraph P, with "e.g." found twice in P and once
        /// in Q, gives groups P numbered 0,1 and Q numbered 0. An entry that no group satisfies is
        /// deleted.
        /// </summary>
        private void RemoveInvalidErrorsFromCachedIgnoredErrorListsAndMapToLiveGroupWordsIQ(List<GroupWordsIQ> instancesOfAbbreviationWithPunctuation, IgnoredAbbreviationWithPunctuationList ignoredAbbreviationWithPunctuationList)
        {
            // One index serves every entry and group; it is passed by ref to ValidateObject and
            // then used to pick the instance from the sorted group.
            int index = 0;
            // Walks the entries from last to first, so Delete removes an entry without shifting
            // the ones still to be visited.
            for (int i = ignoredAbbreviationWithPunctuationList.IgnoredItems.Count - 1; i >= 0; i--)
            {
                IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation = ignoredAbbreviationWithPunctuationList.IgnoredItems[i] as IgnoredAbbreviationWithPunctuation;
                List<ParagraphIdIQ> idIQs = ParagraphIdIQ.GetParagraphIdIQPositioned(ignoredAbbreviationWithPunctuation.SerializedPositionedParagraphId);
                List<GroupWordsIQ> ignoredAbbreviationsWithPunctuation = GetAllInstancesOfIgnoredAbbreviationsWithPunctuation(instancesOfAbbreviationWithPunctuation, ignoredAbbreviationWithPunctuation);
                bool found = false;
                Dictionary<string, List<GroupWordsIQ>> instancesByParagraphIds = GetInstancesByParagraphIds(ignoredAbbreviationsWithPunctuation);
                foreach (KeyValuePair<string, List<GroupWordsIQ>> paragraphIdGroupWords in instancesByParagraphIds)
                {
                    List<GroupWordsIQ> instancesInParagraph = paragraphIdGroupWords.Value;
                    // Sorting first makes the occurrence numbers from GetLiveList follow the order
                    // given by GetComparisonGroupPosition.
                    instancesInParagraph.Sort(DocumentIQ.GetComparisonGroupPosition());
                    List<ParagraphIdIQ> liveList = GetLiveList(instancesInParagraph);
                    if (ParagraphIdIQ.ValidateObject(liveList, idIQs, ParagraphIdIQ.eMatchOption.ParagraphIdAndPositionInParagraph, ref index))
                    {
                        // A copy, not the live instance, is attached to the entry, and the first
                        // accepted group ends the search for this entry.
                        GroupWordsIQ copy = instancesInParagraph[index].CreateCopy();
                        ignoredAbbreviationWithPunctuation.GroupWordsIQ = copy;
                        found = true;
                        break;
                    }
                }
                // Entries whose text or position no longer occurs among the live instances are
                // removed from the ignored list.
                if (!found)
                {
                    ignoredAbbreviationWithPunctuationList.Delete(ignoredAbbreviationWithPunctuation);
                }
            }
        }

        /// <summary>
        /// Groups by the first word's Position.Id and keeps the input order inside each group.
        /// </summary>
        private Dictionary<string, List<GroupWordsIQ>> GetInstancesByParagraphIds(IEnumerable<GroupWordsIQ> ignoredAbbreviationsWithPunctuation)
        {
            Dictionary<string, List<GroupWordsIQ>> paragraphIdGroupWordsIQs = new Dictionary<string, List<GroupWordsIQ>>();
            foreach (GroupWordsIQ groupWordsIQ in ignoredAbbreviationsWithPunctuation)
            {
                if (!paragraphIdGroupWordsIQs.ContainsKey(groupWordsIQ.FirstWord.Position.Id))
                {
                    List<GroupWordsIQ> groupWordsInParagraph = new List<GroupWordsIQ> { groupWordsIQ };
                    paragraphIdGroupWordsIQs.Add(groupWordsIQ.FirstWord.Position.Id, groupWordsInParagraph);
                }
                else paragraphIdGroupWordsIQs[groupWordsIQ.FirstWord.Position.Id].Add(groupWordsIQ);
            }

            return paragraphIdGroupWordsIQs;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of the entry's stored text with each instance's
        /// RunsWordML, so an instance that differs only in letter case does not match.
        /// </summary>
        private List<GroupWordsIQ> GetAllInstancesOfIgnoredAbbreviationsWithPunctuation
            (IEnumerable<GroupWordsIQ> allInstancesOfAbbreviationWithPunctuation, IgnoredAbbreviationWithPunctuation ignoredAbbreviationWithPunctuation)
        {
            List<GroupWordsIQ> ignoredAbbreviationsWithPunctuation = new List<GroupWordsIQ>();
            foreach (GroupWordsIQ abbreviationWithPunctuation in allInstancesOfAbbreviationWithPunctuation)
            {
                if (String.Compare(ignoredAbbreviationWithPunctuation.AbbreviationWithPunctuation.Text, abbreviationWithPunctuation.RunsWordML, StringComparison.Ordinal) == 0)
                {
                    ignoredAbbreviationsWithPunctuation.Add(abbreviationWithPunctuation);
                }
            }
            return ignoredAbbreviationsWithPunctuation;
        }
         
        /// <summary>
        /// Numbers the entries by their occurrence within a paragraph: for [a in P, b in P, c in Q]
        /// the positions are 0, 1, 0. The counter resets whenever two adjacent entries sit in
        /// different paragraphs, so each paragraph's entries must be next to each other.
        /// </summary>
        private List<ParagraphIdIQ> GetLiveList(List<GroupWordsIQ> ignoredAbbreviationsWithPunctuation)
        {
            List<ParagraphIdIQ> liveList = new List<ParagraphIdIQ>();
            int occurenceInParagraph = 0;
            for (int i = 0; i < ignoredAbbreviationsWithPunctuation.Count; i++)
            {
                GroupWordsIQ current = ignoredAbbreviationsWithPunctuation[i];
                if (i != 0)
                {
                    GroupWordsIQ previous = ignoredAbbreviationsWithPunctuation[i - 1];
                    if (previous.FirstWord.Sentence.Paragraph != current.FirstWord.Sentence.Paragraph)
                    {
                        occurenceInParagraph = 0;
                    }
                    else
                    {
                        occurenceInParagraph += 1;
                    }
                }
                ParagraphIdIQ paragraphIdIQ = current.FirstWord.Sentence.Paragraph.ParagraphId.CopyWithDetail(current);
                paragraphIdIQ.PositionInParagraph = occurenceInParagraph;
                liveList.Add(paragraphIdIQ);
            }
            return liveList;
        }

        /// <summary>
        /// Scans the given paragraphs for period words, grows each grouped result into a candidate
        /// abbreviation, filters it, and adds the accepted ones as instances of descriptionIQ.
        /// </summary>
        private static void LoadResultsStandardPunctuation(DescriptionIQ descriptionIQ, List<ParagraphIQ> listAddedParagraphs,
         Hashtable ignoredAbbreviations, Hashtable titles, Dispatcher dispatcher)
        {
            List<WordIQ> resultsPeriods = DocumentIQ.ApplyFilters(listAddedParagraphs, ".", eCompareType.NONE);
            List<GroupWordsIQ> groupWordsResultsPeriods = DocumentIQ.GetGroupWords(resultsPeriods, dispatcher);

            // One shared "." group is the definition key for every instance this call adds.
            GroupWordsIQ periodWord = new GroupWordsIQ(".", ".", dispatcher);
            foreach (GroupWordsIQ candidate in groupWordsResultsPeriods)
            {
                // A group that ends in a lone period gets the preceding word inserted at the
                // front, so "Dr" and "." become the candidate "Dr.".
                if (candidate.LastWord.Text == ".")
                {
                    candidate.InsertWord(candidate.LastWord.PreviousWord, 0);
                }
                // A candidate must have at least three characters, no double period, and no ASCII
                // digits: "Dr." passes, "A." is too short, and "3.5" contains digits.
                if (candidate.CharCount >= 3 && !candidate.Text.Contains("..") && !HasNumbers(candidate.Text))
                {
                    if (candidate.LastWord.NextWord.Text == ".") //if there is a . after abbreviation, add this to the abbreviation
                    {
                        candidate.AddWord(candidate.LastWord.NextWord);
                    }
                    // A case-insensitive exact match with any known abbreviation key suppresses
                    // the candidate, so "dr." is suppressed by a key "Dr.".
                    if (!ignoredAbbreviations.Keys.Cast<string>().Any(key => String.Compare(candidate.Text, key, StringComparison.OrdinalIgnoreCase) == 0))
                    {
                        // Accepted when the second character of PatternContent is a period, or
                        // when the text equals a title key, ignoring case.
                        if (candidate.PatternContent.ToCharArray()[1] == '.' ||
                            titles.Keys.Cast<string>().Any(key => String.Compare(candidate.Text, key, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            // A new group is built over the candidate's words and then retyped, so
                            // the stored instance is a separate object from the candidate.
                            GroupWordsIQ abbreviationWordsIQ = new GroupWordsIQ(candidate.Words, eGroupWordsIQType.Summary, dispatcher);
                            abbreviationWordsIQ.Type = eGroupWordsIQType.Description_Wordds;
                            bool boolCreated = false;
                            bool boolMergedWithExisting = false;
                            descriptionIQ.AddDefinitionInstance(periodWord, ref boolCreated, abbreviationWordsIQ, ref boolMergedWithExisting);
                            // The candidate is disposed only when the description merged the new
                            // group into an existing instance.
                            if (boolMergedWithExisting) candidate.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts only the ASCII characters '0' to '9'; an empty string returns false.
        /// </summary>
        private static bool HasNumbers(string str)
        {
            foreach (char character in str)
            {
                if (character >= '0' && character <= '9') return true;
            }
            return false;
        }

        /// <summary>
        /// Write-only; the assigned object is kept in _document.
        /// </summary>
        public object Document
        {
            set { _document = value; }
        }
    }
}
