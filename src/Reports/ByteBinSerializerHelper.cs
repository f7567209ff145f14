using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Where a report's series are stored while the report is serialized: each is kept apart and
    /// referred to by the id it gets.
    /// </summary>
    public interface ISerializerDestination
    {
        long StoreObject(ViewStateBase view);
        long StoreObject(IReportModifications report);
        ViewStateBase FetchDSVS(long id);
    }

    public class ReportSavedEventArgs : EventArgs
    {
        public ReportSavedEventArgs(MTReport report)
        {
            Report = report;
        }

        public MTReport Report { get; private set; }
    }

    /// <summary>
    /// Reports and their series as separate serialized bins: a report file or collection holds
    /// one of these. A series shared by reports is stored once.
    /// </summary>
    [Serializable]
    public class ByteBinSerializerHelper : ISerializerDestination
    {
        private readonly List<byte[]> _bins = new List<byte[]>();
        /// <summary>
        /// The bins of the stored reports, in the order they were stored: a report's key is its
        /// place here.
        /// </summary>
        private readonly List<long> _reports = new List<long>();

        [NonSerialized]
        private Dictionary<object, long> _stored;
        [NonSerialized]
        private Dictionary<long, object> _fetched;
        /// <summary>
        /// While a fetched report is saved again: the objects already written anew in that save.
        /// </summary>
        [NonSerialized]
        private HashSet<object> _written;

        [field: NonSerialized]
        public event EventHandler<ReportSavedEventArgs> ReportSaved;

        private Dictionary<object, long> Stored
        {
            get { return _stored ?? (_stored = new Dictionary<object, long>()); }
        }

        private Dictionary<long, object> Fetched
        {
            get { return _fetched ?? (_fetched = new Dictionary<long, object>()); }
        }

        private BinaryFormatter CreateFormatter()
        {
            var selector = new SurrogateSelector();
            var context = new StreamingContext(StreamingContextStates.File, this);
            selector.AddSurrogate(typeof(DataViewChildrenCollection), context, new DataViewChildrenCollectionSurrogate());
            selector.AddSurrogate(typeof(RateUnit), context, new RateUnitSurrogate());
            return new BinaryFormatter(selector, context);
        }

        private long Store(object item)
        {
            long id;
            bool held = Stored.TryGetValue(item, out id);
            if (held && (_written == null || !_written.Add(item)))
                return id;
            if (!held)
            {
                id = _bins.Count;
                _bins.Add(null);
                Stored[item] = id;
                Fetched[id] = item;
                _written?.Add(item);
            }
            _bins[(int)id] = Serialize(item);
            return id;
        }

        private byte[] Serialize(object item)
        {
            using (var stream = new MemoryStream())
            {
                CreateFormatter().Serialize(stream, item);
                return stream.ToArray();
            }
        }

        private object Fetch(long id)
        {
            object item;
            if (!Fetched.TryGetValue(id, out item))
            {
                using (var stream = new MemoryStream(_bins[(int)id]))
                    item = CreateFormatter().Deserialize(stream);
                Fetched[id] = item;
                Stored[item] = id;
            }
            return item;
        }

        public long StoreObject(ViewStateBase view)
        {
            return Store(view);
        }

        public ViewStateBase FetchDSVS(long id)
        {
            return (ViewStateBase)Fetch(id);
        }

        public long StoreObject(IReportModifications report)
        {
            long id = Store(report);
            if (!_reports.Contains(id))
                _reports.Add(id);
            return id;
        }

        /// <summary>
        /// The report stored under the key, which it takes as its own; saving it again stores it
        /// anew and raises ReportSaved.
        /// </summary>
        public MTReport FetchReportByKey(int key)
        {
            int id = (int)_reports[key];
            var report = (MTReport)Fetch(id);
            report.DatabaseKey = key;
            report.IsInCollectionFile = true;
            report.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != "Saved" || !report.Saved)
                    return;
                _written = new HashSet<object> { report };
                try { _bins[id] = Serialize(report); }
                finally { _written = null; }
                ReportSaved?.Invoke(this, new ReportSavedEventArgs(report));
            };
            return report;
        }
    }
}
