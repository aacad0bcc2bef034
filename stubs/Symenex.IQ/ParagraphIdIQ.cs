// Stand-in for the analysis engine's paragraph ids (the engine can't be had here).
using System.Collections.Generic;
using System.Linq;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// A paragraph's id with a position among the matching groups of that paragraph; serialized
    /// as "id:position", several joined by ';'.
    /// </summary>
    public class ParagraphIdIQ
    {
        public enum eMatchOption { ParagraphIdAndPositionInParagraph }

        public ParagraphIdIQ(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
        public int PositionInParagraph { get; set; }

        /// <summary>The text of the group the id was copied for.</summary>
        public string Detail { get; private set; }

        public ParagraphIdIQ CopyWithDetail(GroupWordsIQ groupWordsIQ)
        {
            return new ParagraphIdIQ(Id) { Detail = groupWordsIQ.Text };
        }

        /// <summary>
        /// The target's paragraph id and its index among the groups of that paragraph, which come
        /// sorted; the target is found by equality.
        /// </summary>
        public static string GetParagraphIdIQPositionedSerialized(List<GroupWordsIQ> groupWordsIQs, GroupWordsIQ target)
        {
            string id = target.FirstWord.Position.Id;
            int position = groupWordsIQs.Where(group => group.FirstWord.Position.Id == id).ToList().IndexOf(target);
            return id + ":" + position;
        }

        public static List<ParagraphIdIQ> GetParagraphIdIQPositioned(string serialized)
        {
            return serialized.Split(';').Select(entry =>
            {
                int colon = entry.LastIndexOf(':');
                return new ParagraphIdIQ(entry.Substring(0, colon)) { PositionInParagraph = int.Parse(entry.Substring(colon + 1)) };
            }).ToList();
        }

        /// <summary>
        /// True when a live entry has the id and position of a saved one; index is then that live
        /// entry's index.
        /// </summary>
        public static bool ValidateObject(List<ParagraphIdIQ> live, List<ParagraphIdIQ> saved, eMatchOption matchOption, ref int index)
        {
            for (int i = 0; i < live.Count; i++)
            {
                if (saved.Any(entry => entry.Id == live[i].Id && entry.PositionInParagraph == live[i].PositionInParagraph))
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }
    }
}
