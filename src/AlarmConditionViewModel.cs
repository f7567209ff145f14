/*
 * Pairs alarm conditions with lists of MetAlarmCondition results. AlarmConditionParametersPair
 * collects results in a mutable list and prints the condition with one tab-indented line per
 * result. AlarmConditionViewModel is a read-only view of a condition, whether it is met, and its
 * results. It serializes through ISerializable: GetObjectData writes the three values under fixed
 * names, the serialization constructor reads them back, and OnDeserialized builds the read-only
 * results once the object graph is complete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using MTCommon;
using LORRIRIA.Alarming;

namespace LORRIRIA
{
    public class AlarmConditionParametersPair
    {
        private readonly AlarmCondition _condition;

        private readonly IList<MetAlarmCondition> _deviceResults;


        public AlarmConditionParametersPair(AlarmCondition condition)
        {
            _condition = condition;
            _deviceResults = new List<MetAlarmCondition>();
        }

        public AlarmCondition Condition { get { return _condition; } }

        public IList<MetAlarmCondition> DeviceResults { get { return _deviceResults; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(_condition.ToString());

            foreach (var result in _deviceResults)
                sb.AppendLine("\t" + result.ToString());

            return sb.ToString();
        }
    }

    [Serializable]
    public class AlarmConditionViewModel : NotifyPropertyChangedBase, ISerializable
    {

        private const string ConditionSerializationName = "Condition";
        private const string ResultsSerializationName = "Results";
        private const string IsMetSerializationName = "IsMet";

        private IEnumerable<MetAlarmCondition> _deserializedResults;

        private AlarmCondition _condition;
        private ReadOnlyCollection<MetAlarmCondition> _results;
        private bool _isMet;

        public AlarmConditionViewModel(SerializationInfo info, StreamingContext context)
        {
            // Walking the entries, rather than asking for each name, skips unknown names and
            // tolerates missing ones. A stream without Results leaves Results null.
            SerializationInfoEnumerator e = info.GetEnumerator();
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;
                switch (entry.Name)
                {
                    case ConditionSerializationName:
                        _condition = (AlarmCondition)info.GetValue(ConditionSerializationName, typeof(AlarmCondition));
                        break;
                    case ResultsSerializationName:
                        // The stored array is kept only as a sequence here and copied in
                        // OnDeserialized, because during deserialization the objects it refers to
                        // may not be fully restored yet.
                        _deserializedResults = (IEnumerable<MetAlarmCondition>)info.GetValue(ResultsSerializationName, typeof(IEnumerable<MetAlarmCondition>));
                        break;
                    case IsMetSerializationName:
                        _isMet = info.GetBoolean(IsMetSerializationName);
                        break;
                    default:
                        break;
                }
            }
        }

        public AlarmConditionViewModel(AlarmCondition condition, bool isMet, IList<MetAlarmCondition> conditionResults)
        {
            _condition = condition;
            _isMet = isMet;
            // ReadOnlyCollection wraps the caller's list without copying it, so later changes to
            // that list show through Results.
            _results = new ReadOnlyCollection<MetAlarmCondition>(conditionResults);
        }

        public AlarmCondition Condition { get { return _condition; } }
        public ReadOnlyCollection<MetAlarmCondition> Results { get { return _results; } }
        public bool IsMet { get { return _isMet; } }


        public void AnnotateDataset(string annotation)
        {
            foreach (var result in Results)
                result.Annotate(annotation);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ConditionSerializationName, this.Condition);
            // ToArray copies the results into a plain array, so the stream holds an array rather
            // than the ReadOnlyCollection wrapper.
            info.AddValue(ResultsSerializationName, this.Results.ToArray());
            info.AddValue(IsMetSerializationName, this.IsMet);
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (_deserializedResults != null)
            {
                // ToList copies the deserialized sequence, and clearing the field drops the
                // temporary reference.
                _results = new ReadOnlyCollection<MetAlarmCondition>(_deserializedResults.ToList());
                _deserializedResults = null;
            }
        }
    }
}
