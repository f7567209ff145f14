using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    // ViewStateBase's constructor reads the settings, which do not resolve here, so test series
    // are made without running constructors.
    [Serializable]
    internal class TestSeries : ViewStateBase
    {
        private List<DateTime> _time;

        /// <summary>
        /// Values one step apart from start, in the given unit.
        /// </summary>
        public static TestSeries Of(DateTime start, Unit unit, int stepSeconds, params double[] values)
        {
            var s = (TestSeries)FormatterServices.GetUninitializedObject(typeof(TestSeries));
            s._time = values.Select((v, i) => start.AddSeconds(i * stepSeconds)).ToList();
            s._values = new Collection<DBox>(values.Select(v => new DBox(v)).ToList());
            s._currentUnit = s.ViewBaseUnit = unit;
            s.Precision = 1;
            s.UpdateRange();
            s.Annotations = new AnnotationDictionary();
            return s;
        }

        /// <summary>
        /// The series with the given resolution.
        /// </summary>
        public TestSeries WithResolution(double resolution)
        {
            Resolution = resolution;
            return this;
        }

        /// <summary>
        /// A titled series with reading times only.
        /// </summary>
        public static TestSeries At(string title, params DateTime[] time)
        {
            var s = (TestSeries)FormatterServices.GetUninitializedObject(typeof(TestSeries));
            s._time = time.ToList();
            s.Title = title;
            s.Annotations = new AnnotationDictionary();
            return s;
        }

        // The base's deserializing constructor reads the settings too, so a stored test series is
        // read back through a reference that makes it anew with its title.
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.SetType(typeof(Stored));
        }

        [Serializable]
        private sealed class Stored : ISerializable, IObjectReference
        {
            private readonly string _title;
            private Stored(SerializationInfo info, StreamingContext context) { _title = info.GetString("Title"); }
            public void GetObjectData(SerializationInfo info, StreamingContext context) => throw new NotSupportedException();
            public object GetRealObject(StreamingContext context) => At(_title);
        }

        public override IList<DateTime> Time => _time;
        public override IList<ReadingStatus> Status => null;
        public override IList<AlarmTypes> Alarms => null;
        public override string ChannelHeaderText => Title;
        protected override void PrepareValues() { }
        protected override bool ValidateUnit(Unit newUnit) => true;
        protected override void OnUnitChanged() { }
        protected override void GetAnnotations() { }
    }
}
