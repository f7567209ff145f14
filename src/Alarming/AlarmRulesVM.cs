using System;
using System.Collections.Generic;
using System.Linq;
using MTControls.Helpers;
using VelleNix;
using static VelleNix.Device;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// The rules of Preferences.AlarmRules in the ItemManagementDialog. A condition watches one of
    /// the registered devices, or any device of a model; every new condition starts on the first.
    /// </summary>
    public class AlarmRulesVM : PreferenceListVM<AlarmRule>
    {
        public AlarmRulesVM()
            : this(DeviceRegistry.Devices.Select(d => new ConditionDevice(d))
                .Concat(Enum.GetValues(typeof(DeviceModel)).Cast<DeviceModel>().Where(m => m != DeviceModel.Unknown).Select(m => new ConditionDevice(m))).ToList())
        {
        }

        private AlarmRulesVM(IList<ConditionDevice> devices)
            : base("Alarm rules", Preferences.AlarmRules, () => NewRule(devices[0]))
        {
            Devices = devices;
            AddConditionCommand = new RelayCommand(o => SelectedItem.AlarmConditions.Add(new AlarmCondition { ConditionDevice = Devices[0] }));
            AddActionCommand = new RelayCommand(o => SelectedItem.Actions.Add(new AlarmAction()));
            // A rule keeps at least one condition, since a rule of none would always be met.
            RemovePartCommand = new RelayCommand(o => { SelectedItem.AlarmConditions.Remove(o as AlarmCondition); SelectedItem.Actions.Remove(o as AlarmAction); },
                o => o is AlarmAction || SelectedItem.AlarmConditions.Count > 1);
            NoReadingsCommand = new RelayCommand(o =>
            {
                var condition = (AlarmCondition)o;
                condition.ConditionIndex = condition.IsNoReadingsCheck ? 0 : condition.ConditionDevice.Device.Channels.Count;
            });
        }

        public static Array Thresholds { get; } = Enum.GetValues(typeof(AlarmRuleThreshold));

        public static Array Intervals { get; } = Enum.GetValues(typeof(AlarmRuleThresholdInterval));

        public static Array Frequencies { get; } = Enum.GetValues(typeof(AlarmActionFrequency));

        public static Array ActionKinds { get; } = Enum.GetValues(typeof(AlarmRuleAction));

        public IList<ConditionDevice> Devices { get; }

        public RelayCommand AddConditionCommand { get; }

        public RelayCommand AddActionCommand { get; }

        public RelayCommand RemovePartCommand { get; }

        /// <summary>
        /// Switches a condition between its device's first channel and the no-readings check.
        /// </summary>
        public RelayCommand NoReadingsCommand { get; }

        private static AlarmRule NewRule(ConditionDevice device)
        {
            var rule = new AlarmRule { Name = "New alarm rule" };
            rule.AlarmConditions[0].ConditionDevice = device;
            return rule;
        }
    }
}
