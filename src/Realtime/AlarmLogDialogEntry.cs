/*
 * Holds one alarm log entry: the rule that fired, the time it fired and view models of the
 * conditions that were met, and serializes these three under fixed keys. During deserialization
 * the conditions go into a holding field and are moved to Conditions only in the OnDeserialized
 * callback, once the whole object graph is complete. Reading the trigger time also stamps it onto
 * the rule as its LastTrigger.
 */
using LORRIRIA.Alarming;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORRIRIA.Realtime
{
    [Serializable]
    public class AlarmLogDialogEntry : ISerializable
    {
        private const string AlarmRuleSerializationName = "AlarmRule";
        private const string MetConditionsSerializationName = "MetConditions";
        private const string TriggerTimeSerializationName = "TriggerTime";

        /// <summary>
        /// Holds the conditions between the serialization constructor and OnDeserialized, and is
        /// null at all other times.
        /// </summary>
        private IEnumerable<AlarmConditionViewModel> _deserializedMetConditions;
        private IEnumerable<AlarmConditionViewModel> _conditions;
        private AlarmRule _alarmRule;
        private DateTime _triggerTime;

        public AlarmLogDialogEntry(AlarmRule rule, DateTime triggerTime, IEnumerable<AlarmConditionViewModel> metConditions)
        {
            _alarmRule = rule;
            _triggerTime = triggerTime;
            _conditions = metConditions;
        }

        public AlarmLogDialogEntry(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case AlarmRuleSerializationName:
                        _alarmRule = (AlarmRule)info.GetValue(entry.Name, typeof(AlarmRule));
                        break;
                    case MetConditionsSerializationName:
                        // The collection may not be fully filled in yet while this constructor
                        // runs, so it is parked in the holding field instead of in _conditions.
                        _deserializedMetConditions = (IEnumerable<AlarmConditionViewModel>)info.GetValue(entry.Name, typeof(IEnumerable<AlarmConditionViewModel>));
                        break;
                    case TriggerTimeSerializationName:
                        _triggerTime = info.GetDateTime(entry.Name);
                        // This needs the rule entry to come before the trigger time in the stored
                        // order, which GetObjectData's write order gives, or _alarmRule is still
                        // null here.
                        _alarmRule.LastTrigger = _triggerTime;
                        break;
                }
            }
        }

        public AlarmRule AlarmRule { get { return _alarmRule; } }
        public DateTime TriggerTime { get { return _triggerTime; } }
        public IEnumerable<AlarmConditionViewModel> Conditions { get { return _conditions; } }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(AlarmRuleSerializationName, _alarmRule);
            info.AddValue(MetConditionsSerializationName, _conditions);
            info.AddValue(TriggerTimeSerializationName, _triggerTime);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _conditions = _deserializedMetConditions;
            // Clearing the holding field leaves _conditions as the only reference the entry keeps
            // to the collection.
            _deserializedMetConditions = null;
        }
    }
}
