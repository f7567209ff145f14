/*
 * Tracks how a logging device is used, keeps screen rectangles comparable by value, and holds one
 * shared statistics object for the whole process. UpdateInfoStart reads a Device when it is
 * started. It raises one counter for each supported feature that is enabled, then the counter for
 * the start type, then records the thermocouple type and reading rate in ItemVoter instances.
 * StatisticsManager loads saved statistics once, in its static constructor, and creates a new
 * object when Load returns null. CheckAndPost posts that object and replaces it once the
 * collection period runs past 30 days, but only while the user setting allows collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleNix;
using LORRIRIA.Properties;

namespace LORRIRIA.UsageStatistics
{
    /// <summary>
    /// Usage counters for one logger model: the int counters are written as XML attributes, while
    /// the nested statistic, the voters and the channel list become child elements.
    /// </summary>
    [Serializable]
    public class LoggerInfoUsageStatistic
    {
        [System.Xml.Serialization.XmlAttribute("Model")]
        public int Model { get; set; }

        [System.Xml.Serialization.XmlAttribute("ConnectionCount")]
        public int ConnectionCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("ErrorCount")]
        public int ErrorCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("FullStartCount")]
        public int FullStartCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("BatchStartCount")]
        public int BatchStartCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("QuickStartCount")]
        public int QuickStartCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("RealTimeStartCount")]
        public int RealTimeStartCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("StopCount")]
        public int StopCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("DownloadCount")]
        public int DownloadCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("ResetCount")]
        public int ResetCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("TotalRealtimePoints")]
        public int TotalRealtimePoints { get; set; }

        [System.Xml.Serialization.XmlAttribute("WrapStarts")]
        public int WrapStarts { get; set; }

        [System.Xml.Serialization.XmlAttribute("PushbuttonStarts")]
        public int PushbuttonStarts { get; set; }

        [System.Xml.Serialization.XmlAttribute("DelayStarts")]
        public int DelayStarts { get; set; }

        [System.Xml.Serialization.XmlAttribute("DelayStops")]
        public int DelayStops { get; set; }

        [System.Xml.Serialization.XmlAttribute("TriggerStarts")]
        public int TriggerStarts { get; set; }

        [System.Xml.Serialization.XmlAttribute("AlarmStarts")]
        public int AlarmStarts { get; set; }

        [System.Xml.Serialization.XmlAttribute("PasswordStarts")]
        public int PasswordStarts { get; set; }

        /// <summary>
        /// These start as non-null instances, so UpdateInfoStart can call AddOrUpdate without null
        /// checks. Deserialization through the default constructor also runs these initializers.
        /// </summary>
        public ChannelInfoUsageStatistic ReadingCount { get; set; } = new ChannelInfoUsageStatistic();
        public ItemVoter TCType { get; set; } = new ItemVoter();
        public ItemVoter ReadingRate { get; set; } = new ItemVoter();
        public List<ChannelInfoUsageStatistic> ChannelStats { get; set; } = new List<ChannelInfoUsageStatistic>();

        /// <summary>
        /// The checks are independent, so one start can raise several counters. For example, a
        /// start with wraparound on, a password set and an enabled alarm adds one each to
        /// WrapStarts, PasswordStarts and AlarmStarts. A feature counts only when the device
        /// supports it and it is enabled.
        /// </summary>
        public void UpdateInfoStart(Device sender, UsageStatistics.StartType type)
        {
            if (sender.Features.HasWraparound && sender.IsWrapEnabled)
            {
                WrapStarts++;
            }
            if (sender.Features.HasPushButtonStart && sender.IsPushbuttonEnabled)
            {
                PushbuttonStarts++;
            }
            var devStartTime = sender.StartDate.ToUniversalTime();
            var now = DateTime.UtcNow;

            // Both times are compared in UTC, and there is a two-minute margin. A start date one
            // minute ahead counts as an immediate start; one five minutes ahead counts as a
            // delayed start.
            if (devStartTime > now.AddMinutes(2))
            {
                DelayStarts++;
            }
            // Any stop date at or before Extensions.MTEPOCH is not counted.
            if (sender.Features.HasStopDate && sender.StopDate > Extensions.MTEPOCH)
            {
                DelayStops++;
            }
            if (sender.Features.HasPassword && sender.IsPasswordSet)
            {
                PasswordStarts++;
            }
            // The alarm counter rises at most once per start, however many channels have an
            // enabled alarm.
            if (sender.Channels.Any(a => a.HasAlarmSettings && a.AlarmSettings.Status.IsEnabled))
            {
                AlarmStarts++;
            }
            if (sender.Features.TriggerFeatures.HasTrigger)
            {
                // Any one of the five enabled trigger directions counts the start once.
                if (sender.TriggerSettings.Status.IsHighTriggerEnabled || sender.TriggerSettings.Status.IsLowTriggerEnabled ||
                    sender.TriggerSettings.Status.IsXAxisTriggerEnabled || sender.TriggerSettings.Status.IsYAxisTriggerEnabled ||
                    sender.TriggerSettings.Status.IsZAxisTriggerEnabled)
                {
                    TriggerStarts++;
                }
            }
            // A start type not listed here leaves every start-type counter unchanged.
            switch (type)
            {
                case UsageStatistics.StartType.FullStart:
                    FullStartCount++;
                    break;
                case UsageStatistics.StartType.BatchStart:
                    BatchStartCount++;
                    break;
                case UsageStatistics.StartType.QuickStart:
                    QuickStartCount++;
                    break;
                case UsageStatistics.StartType.RealTimeStart:
                    RealTimeStartCount++;
                    break;
            }
            if (sender.Features.DeviceType == Device.SpecialDeviceType.Thermocouple)
            {
                TCType.AddOrUpdate(sender.ThermocoupleType.ToString());
            }
            // The value is recorded under the string form of ReadingRate.Seconds, so rates with
            // the same Seconds value share one key.
            ReadingRate.AddOrUpdate(sender.ReadingRate.Seconds.ToString());
        }
    }

    public class ScreenBounds
    {
        [System.Xml.Serialization.XmlAttribute("X")]
        public int X { get; set; }

        [System.Xml.Serialization.XmlAttribute("Y")]
        public int Y { get; set; }

        [System.Xml.Serialization.XmlAttribute("Width")]
        public int Width { get; set; }

        [System.Xml.Serialization.XmlAttribute("Height")]
        public int Height { get; set; }

        public static ScreenBounds FromRectangle(System.Drawing.Rectangle rect)
        {
            return new ScreenBounds
            {
                X = rect.X,
                Y = rect.Y,
                Width = rect.Width,
                Height = rect.Height
            };
        }

        /// <summary>
        /// Equals and the == operator compare the same four fields, so they always agree. A null or
        /// a non-ScreenBounds argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ScreenBounds))
                return false;

            var p = (ScreenBounds)obj;

            return p.X == this.X && p.Y == this.Y && p.Width == this.Width && p.Height == this.Height;
        }

        public static bool operator ==(ScreenBounds left, ScreenBounds right)
        {
            // ReferenceEquals is used here because a == null test would call this operator again
            // and recurse without end.
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;

            return left.X == right.X
                && left.Y == right.Y
                && left.Width == right.Width
                && left.Height == right.Height;
        }

        public static bool operator !=(ScreenBounds left, ScreenBounds right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is shifted by a different amount (13, 26 or 7 bits), so swapping
                // fields usually changes the hash. For example, X=1 and Y=1 with zero size gives 1
                // ^ 8192 = 8193. Equal bounds always give equal hashes.
                return this.X
                        ^ ((this.Y << 13) | (this.Y >> 19))
                        ^ ((this.Width << 26) | (this.Width >> 6))
                        ^ ((this.Height << 7) | (this.Height >> 25));
            }
        }
    }

    public static class StatisticsManager
    {
        /// <summary>
        /// Only CheckAndPost replaces this after startup, so callers should read it again rather
        /// than cache the reference.
        /// </summary>
        public static UsageStatistics UsageStats { get; private set; }
        /// <summary>
        /// The static constructor runs once, before the first member access, so UsageStats is never
        /// null afterwards.
        /// </summary>
        static StatisticsManager()
        {
            UsageStats = UsageStatistics.Load();
            if (UsageStats == null)
            {
                UsageStats = new UsageStatistics();
            }
        }

        public static void CheckAndPost()
        {
            if (Settings.Default.CollectUsageStatistics)
            {
                // This uses local time and a strict comparison. Collection started 31 days ago
                // posts now; exactly 30.0 days does not post yet. After posting, the old instance
                // is thrown away and a new one is created.
                if ((DateTime.Now - UsageStats.StartOfCollection).TotalDays > 30)
                {
                    UsageStats.Post();
                    UsageStats = new UsageStatistics();
                }
            }
        }
    }
}
