/*
 * Tallies values into XML-serializable counters. ItemVoter keeps one ItemVote per distinct string
 * with how often it was added. ChannelInfoUsageStatistic keeps a running count, minimum, maximum
 * and sum of doubles.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// How often each value was seen, saved as XML.
    /// </summary>
    public class ItemVoter
    {
        public List<ItemVote> Votes { get; set; } = new List<ItemVote>();

        public void AddOrUpdate(string item)
        {
            // Linear search by string equality, so a null item matches an earlier null item.
            var vote = Votes.FirstOrDefault(a => a.Item == item);
            if (vote == null)
                Votes.Add(vote = new ItemVote { Item = item });
            vote.Count++;
        }
    }

    public class ItemVote
    {
        [XmlAttribute("Item")]
        public string Item { get; set; }

        [XmlAttribute("Count")]
        public int Count { get; set; }
    }

    /// <summary>
    /// Count, smallest, largest and total of the values seen, saved as XML attributes.
    /// </summary>
    public class ChannelInfoUsageStatistic
    {
        [XmlAttribute("Count")]
        public int Count { get; set; }

        [XmlAttribute("Min")]
        public double Min { get; set; }

        [XmlAttribute("Max")]
        public double Max { get; set; }

        [XmlAttribute("Sum")]
        public double Sum { get; set; }

        public void UpdateValues(double value)
        {
            // The first value sets Min and Max outright, since the defaults of 0 would otherwise
            // win. For example, 5 then 3 gives Min 3 and Max 5.
            Min = Count == 0 ? value : System.Math.Min(Min, value);
            Max = Count == 0 ? value : System.Math.Max(Max, value);
            Sum += value;
            Count++;
        }
    }
}
