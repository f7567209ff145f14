/*
 * Holds one alarm rule: a name, an enabled flag, whether all or any of its conditions must hold,
 * how often its actions repeat, and collections of AlarmCondition and AlarmAction. A new rule
 * starts enabled and requiring all conditions, with one empty condition and one empty action.
 * HasTriggered and LastTrigger carry runtime trigger state that is not serialized. Clone builds a
 * separate rule whose conditions and actions are basic clones, with Amount, Reading, Contact and
 * ExecutablePath copied on top.
 */
using LORRIRIA.Properties;
using MTCommon;
using MTCommon.Extensions;
using System;
using System.Collections.ObjectModel;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmRule : NotifyPropertyChangedBase, ICloneable
    {
        #region Private Fields

        private bool _enabled;
        private bool _allConditions;
        private AlarmActionFrequency _actionFrequency;
        /// <summary>
        /// By default custom actions repeat every 1 minute.
        /// </summary>
        private int _customAlarmActionTime = 1;
        private AlarmRuleThresholdInterval _customAlarmActionInterval = AlarmRuleThresholdInterval.Minutes;
        /// <summary>
        /// Trigger state exists only at runtime and is left out of serialization.
        /// </summary>
        [NonSerialized]
        private bool _triggered;
        [NonSerialized]
        private DateTime _lastTrigger = DateTimeExtensions.MinValueUTC;

        #endregion //Private Fields

        #region Constructor
        /// <summary>
        /// Each new rule holds one blank condition and one blank action, so the collections are
        /// never empty at first.
        /// </summary>
        public AlarmRule()
        {
            AlarmConditions = new ObservableCollection<AlarmCondition>();
            AlarmConditions.Add(new AlarmCondition());
            Actions = new ObservableCollection<AlarmAction>();
            Actions.Add(new AlarmAction());
            Enabled = true;
            AllConditions = true;
        }
        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public string Name { get => _name; set
            {
                if (value != _name)
                {
                    _name = value;
                }
                OnPropertyChanged(nameof(Name));
            } }
        private string _name = string.Empty;

        /// <summary>
        /// Gets or sets the enabled state
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged(nameof(Enabled));                
            }
        }

        /// <summary>
        /// Gets or sets whether the rule has to satisfy all conditions or any condition
        /// </summary>
        public bool AllConditions
        {
            get { return _allConditions; }
            set
            {
                _allConditions = value;
                OnPropertyChanged(nameof(AllConditions));
            }
        }
        
        /// <summary>
        /// Gets or sets the state of the alarm action frequency
        /// </summary>
        public AlarmActionFrequency ActionFrequency
        {
            get { return _actionFrequency; }
            set
            {
                _actionFrequency = value;
                OnPropertyChanged(nameof(ActionFrequency));
            }
        }

        public int CustomAlarmActionTime
        {
            get { return _customAlarmActionTime; }
            set
            {
                _customAlarmActionTime = value;
                OnPropertyChanged(nameof(CustomAlarmActionTime));
            }
        }

        public AlarmRuleThresholdInterval CustomAlarmActionInterval
        {
            get { return _customAlarmActionInterval; }
            set
            {
                _customAlarmActionInterval = value;
                OnPropertyChanged(nameof(CustomAlarmActionInterval));
            }
        }

        /// <summary>
        /// Gets or sets the observable collection of alarm conditions
        /// </summary>
        public ObservableCollection<AlarmCondition> AlarmConditions { get => _alarmConditions; set => _alarmConditions = value; }

        /// <summary>
        /// Gets or sets the observable collection of alarm actions
        /// </summary>
        public ObservableCollection<AlarmAction> Actions { get => _actions; set => _actions = value; }

        /// <summary>
        /// Replacing either collection raises no property change; only edits inside an
        /// ObservableCollection raise notices.
        /// </summary>
        private ObservableCollection<AlarmCondition> _alarmConditions;
        private ObservableCollection<AlarmAction> _actions;

        /// <summary>
        /// Plain accessors that raise no change notice.
        /// </summary>
        public bool HasTriggered { get => _triggered; set => _triggered = value; }
        public DateTime LastTrigger { get => _lastTrigger; set => _lastTrigger = value; }

        #endregion //Properties

        #region Methods
        /// <summary>
        /// Create a copy of the rule
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Trigger state is copied too, so the clone carries the same triggered flag and last
            // trigger time as the source. The default condition and action made by the constructor
            // are discarded when the collections are replaced below.
            AlarmRule clone = new AlarmRule()
            {
                Name = Name,
                Enabled = Enabled,
                AllConditions = AllConditions,
                ActionFrequency = ActionFrequency,
                CustomAlarmActionTime = CustomAlarmActionTime,
                CustomAlarmActionInterval = CustomAlarmActionInterval,
                HasTriggered = HasTriggered,
                LastTrigger = LastTrigger,
            };

            //Add condition clones
            clone.AlarmConditions = new ObservableCollection<AlarmCondition>();
            // GetBasicClone leaves Reading at 0 and Amount at 1, so both are copied here from the
            // source condition.
            foreach (AlarmCondition condition in this.AlarmConditions)
            {
                AlarmCondition tempClone = (AlarmCondition)condition.GetBasicClone();
                tempClone.Amount = condition.Amount;
                tempClone.Reading = condition.Reading;
                clone.AlarmConditions.Add(tempClone);
            }

            //Add action clones
            clone.Actions = new ObservableCollection<AlarmAction>();
            foreach (AlarmAction action in this.Actions)
            {
                // Contact and ExecutablePath are set on top of the basic clone.
                AlarmAction tempClone = (AlarmAction)action.GetBasicClone();
                tempClone.Contact = action.Contact;
                tempClone.ExecutablePath = action.ExecutablePath;
                clone.Actions.Add(tempClone);
            }

            return clone;
        }
        #endregion //Methods
    }
}
