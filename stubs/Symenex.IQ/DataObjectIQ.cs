// Stand-in for the analysis engine's run data and results (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    /// <summary>The data of one open document, kept across runs.</summary>
    public class DataObjectIQ
    {
        private readonly Dictionary<string, object> _runData = new Dictionary<string, object>();

        /// <summary>Fills the side filters from the settings storage's SideFilter rows.</summary>
        public DataObjectIQ(TermDefinitionStorage storage)
        {
            DescriptionsByType = new Dictionary<string, List<DescriptionIQ>>();
            SideFiltersRun = new Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Hashtable>>>();
            foreach (DataRow row in storage.SideFilter.Rows)
            {
                eSideFilterType filterType;
                eSideFilterTriggersCollectionType collectionType;
                if (row.RowState == DataRowState.Deleted
                    || !Enum.TryParse(row["FilterType"].ToString(), out filterType)
                    || !Enum.TryParse(row["TriggerCollectionType"].ToString(), out collectionType))
                {
                    continue;
                }
                if (!SideFiltersRun.ContainsKey(filterType))
                {
                    SideFiltersRun[filterType] = new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Hashtable>>();
                }
                string tag = row["Tag"].ToString();
                if (!SideFiltersRun[filterType].ContainsKey(tag))
                {
                    SideFiltersRun[filterType][tag] = new Dictionary<eSideFilterTriggersCollectionType, Hashtable>();
                }
                if (!SideFiltersRun[filterType][tag].ContainsKey(collectionType))
                {
                    SideFiltersRun[filterType][tag][collectionType] = new Hashtable();
                }
                string trigger = row["T0"].ToString();
                SideFiltersRun[filterType][tag][collectionType][trigger] = trigger;
            }
        }

        /// <summary>Captions of the results lists, by id.</summary>
        public static Dictionary<string, string> DataDescriptions { get; } = new Dictionary<string, string>();

        public static string GetTitleDescription(Dictionary<string, string> descriptions, string id, string suffix)
        {
            return descriptions[id] + suffix;
        }

        /// <summary>The descriptions of this run, by eDescriptionType name.</summary>
        public Dictionary<string, List<DescriptionIQ>> DescriptionsByType { get; private set; }

        /// <summary>Trigger texts by filter type, tag and trigger collection type.</summary>
        public Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Hashtable>>> SideFiltersRun { get; private set; }

        public object GetRunData(string key)
        {
            object value;
            return _runData.TryGetValue(key, out value) ? value : null;
        }

        public void SetRunData(string key, object value)
        {
            _runData[key] = value;
        }

        public List<DescriptionIQ> GetRunDescriptions(eDescriptionType type)
        {
            List<DescriptionIQ> descriptions;
            return DescriptionsByType.TryGetValue(type.ToString(), out descriptions) ? descriptions : null;
        }
    }

    /// <summary>A description with its instances: definition group, then its instance groups.</summary>
    public class DescriptionIQ
    {
        /// <summary>The engine's settings of a description are not used here.</summary>
        public DescriptionIQ(DataObjectIQ dataObjectIQ, string text1, string text2, string text3, string text4,
            bool option1, bool option2, bool option3, bool option4, bool option5, eDescriptionType type,
            eDescriptionSubType subType, bool option6, string detail1, string detail2, string detail3)
        {
            Instances = new Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>>();
        }

        public Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> Instances { get; private set; }

        /// <summary>
        /// Files the instance under the definition. merged: an equal instance was already there and
        /// stays; created: the instance was filed as a new entry.
        /// </summary>
        public void AddDefinitionInstance(GroupWordsIQ definition, ref bool created, GroupWordsIQ instance, ref bool merged)
        {
            if (!Instances.ContainsKey(definition))
            {
                Instances[definition] = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
            }
            merged = Instances[definition].ContainsKey(instance);
            created = !merged;
            if (created)
            {
                Instances[definition][instance] = instance;
            }
        }
    }

    /// <summary>A results list: its header, menu, and result groups keyed by group.</summary>
    public class DataResult
    {
        public DataResult(string id, Dispatcher dispatcher)
        {
            Results = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
        }

        public string Header { get; set; }

        /// <summary>Menu position, then the entry's label and its action and enable check.</summary>
        public Dictionary<int, Dictionary<string, object[]>> DataDelegates { get; set; }

        /// <summary>Result groups without children are not shown.</summary>
        public bool RemoveChildless { get; set; }

        public int RemoveResultChildrenCount { get; set; }

        /// <summary>The order in which the result groups are shown.</summary>
        public IComparer<GroupWordsIQ> ResultComparisonGroups { get; set; }

        public Dictionary<GroupWordsIQ, GroupWordsIQ> Results { get; private set; }

        /// <summary>Adds the group, or hands back the equal one already there.</summary>
        public void AddGroupWordsIQ(ref GroupWordsIQ groupWordsIQ)
        {
            GroupWordsIQ existing;
            if (Results.TryGetValue(groupWordsIQ, out existing))
            {
                groupWordsIQ = existing;
            }
            else
            {
                Results.Add(groupWordsIQ, groupWordsIQ);
            }
        }
    }
}
