using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LORRIRIA.Alarming;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Workflows;
using VelleNix.Units;

namespace LORRIRIA
{
    /// <summary>
    /// The program's preferences. Each value is kept in one file in the preferences folder and is
    /// written back whenever a value is assigned.
    /// </summary>
    public static class Preferences
    {
        private static Dictionary<string, object> _values;

        /// <summary>
        /// The folder the user's preferences are kept in; the application data folder until the
        /// settings name another.
        /// </summary>
        public static string PrefDir
        {
            get
            {
                string dir = Settings.Default.PrefDir;
                return string.IsNullOrEmpty(dir)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PrivateLabel.PrivateLabel.LabelingInformation.DirectoryRelativePath)
                    : dir;
            }
        }

        public static ObservableCollection<AlarmAcknowledgementCommentTemplate> AlarmCommentTemplates
        {
            get { return Get(nameof(AlarmCommentTemplates), () => new ObservableCollection<AlarmAcknowledgementCommentTemplate>()); }
            set { Set(nameof(AlarmCommentTemplates), value); }
        }

        /// <summary>
        /// The alarm rules checked on real-time readings.
        /// </summary>
        public static ObservableCollection<AlarmRule> AlarmRules
        {
            get { return Get(nameof(AlarmRules), () => new ObservableCollection<AlarmRule>()); }
            set { Set(nameof(AlarmRules), value); }
        }

        /// <summary>
        /// The people e-mail can be sent to.
        /// </summary>
        public static ObservableCollection<Contact> Contacts
        {
            get { return Get(nameof(Contacts), () => new ObservableCollection<Contact>()); }
            set { Set(nameof(Contacts), value); }
        }

        public static EmailTestNotificationSettings EmailTestSettings
        {
            get { return Get(nameof(EmailTestSettings), () => new EmailTestNotificationSettings()); }
            set { Set(nameof(EmailTestSettings), value); }
        }

        /// <summary>
        /// The workflows, run by the WorkflowScheduler started with the main window.
        /// </summary>
        public static ObservableCollection<WorkFlow> Workflows
        {
            get { return Get(nameof(Workflows), () => new ObservableCollection<WorkFlow>()); }
            set { Set(nameof(Workflows), value); }
        }

        /// <summary>
        /// The retry and failure e-mail settings of every workflow that does not override them.
        /// </summary>
        public static WorkflowSettings DefaultWorkflowSettings
        {
            get { return Get(nameof(DefaultWorkflowSettings), () => new WorkflowSettings()); }
            set { Set(nameof(DefaultWorkflowSettings), value); }
        }

        /// <summary>
        /// The statistics a new statistics report starts with.
        /// </summary>
        public static StatisticCollection DefaultStatistics
        {
            get { return Get(nameof(DefaultStatistics), () => new StatisticCollection()); }
            set { Set(nameof(DefaultStatistics), value); }
        }

        /// <summary>
        /// The dataset list's column layout; empty until the user changes it.
        /// </summary>
        public static ObservableCollection<ColumnInfo> DatasetGridColumnInfo
        {
            get { return Get(nameof(DatasetGridColumnInfo), () => new ObservableCollection<ColumnInfo>()); }
            set { Set(nameof(DatasetGridColumnInfo), value); }
        }

        /// <summary>
        /// The units offered, one group per unit type.
        /// </summary>
        public static ObservableCollection<UnitGroup> Units
        {
            get { return Get(nameof(Units), () => new ObservableCollection<UnitGroup>(Unit.AllUnits.GroupBy(a => a.Type).Select(a => new UnitGroup(a.Key, a)))); }
        }

        private static string FilePath
        {
            get { return Path.Combine(PrefDir, "Preferences", "Preferences.dat"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? (Dictionary<string, object>)SerializerHelper.DeserializePreferencesFile(FilePath, true)
                        : new Dictionary<string, object>();
                return _values;
            }
        }

        /// <summary>
        /// The stored value, or a new default that is stored from then on.
        /// </summary>
        private static T Get<T>(string name, Func<T> createDefault)
        {
            object value;
            if (!Values.TryGetValue(name, out value) || !(value is T))
                Values[name] = value = createDefault();
            return (T)value;
        }

        private static void Set(string name, object value)
        {
            Values[name] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            SerializerHelper.SerializePreferencesFile(FilePath, Values, true);
        }
    }
}
