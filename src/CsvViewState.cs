/*
 * Builds a series view state from a comma-separated file the user picks, keeping one number and
 * one timestamp per line in two parallel lists. Both lists are written to serialization and
 * restored from it under the keys "Values" and "Time". Status entries are exposed through a helper
 * whose length follows the value count. Unit changes and annotations do nothing here, and every
 * unit is accepted.
 */
using static VelleNix.Device;
using VelleNix.Units;
using Microsoft.Win32;
using LORRIRIA;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

[Serializable]
internal sealed class CsvViewState : ViewStateBase
{
    public CsvViewState() : base()
    {
        OpenFileDialog fd = new OpenFileDialog();
        // If the dialog is cancelled, no file is read and the lists keep their starting contents.
        if (fd.ShowDialog().GetValueOrDefault())
        {
            string[] lines = File.ReadAllLines(fd.FileName);

            List<DateTime> time = new List<DateTime>();
            List<DBox> values = new List<DBox>();
            foreach (var line in lines)
            {
                // The value must be in field 0 and the timestamp in field 1, and both are parsed
                // with the current culture. A blank line, a header row or a line with fewer than
                // two fields throws.
                var items = line.Split(',');
                time.Add(DateTime.Parse(items[1]));
                values.Add(new DBox(Double.Parse(items[0])));
            }
            // The two lists grow in step, so index i of the values pairs with index i of Time.
            this._values = new ObservableCollection<DBox>(values);
            this._rawValues = time;
        }
        ValueStringFormat = "0.00";
    }

    private CsvViewState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
        this._values = new ObservableCollection<DBox>((DBox[])info.GetValue("Values", typeof(DBox[])));
        this._rawValues = new List<DateTime>((DateTime[])info.GetValue("Time", typeof(DateTime[])));
        // The format is set in both constructors, so a restored state formats its values the same
        // way as a newly loaded one.
        ValueStringFormat = "0.00";
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("Values", this._values.ToArray());
        info.AddValue("Time", this._rawValues.ToArray());
    }
    public override System.Collections.Generic.IList<DateTime> Time
    {
        get { return this._rawValues; }
    }
    List<DateTime> _rawValues = new List<DateTime>();

    public override System.Collections.Generic.IList<ReadingStatus> Status
    {
        // The helper is created on first use. Its count lambda reads _values on every call, so it
        // follows a value list that is replaced later.
        get { if (_status == null) _status = new LORRIRIA.Helper_Classes.IteratorHelper<ReadingStatus>(_rawStatus, () => this._values.Count); return _status; }
    }

    LORRIRIA.Helper_Classes.IteratorHelper<ReadingStatus> _status;
    Dictionary<int, ReadingStatus> _rawStatus = new Dictionary<int, ReadingStatus>();
    private IList<AlarmTypes> _alarms = new List<AlarmTypes>(); // read only list of alarms information

    public override IList<AlarmTypes> Alarms
    {
        get { return _alarms; }
    }

    private int GetSetLength()
    {
        return this._values.Count;
    }
    protected override void PrepareValues()
    {

    }

    protected override void OnUnitChanged()
    {

    }

    public override string ChannelHeaderText
    {
        get
        {
            return LORRIRIA.Properties.Resources.ChannelHeaderCSV;
        }
    }

    protected override void GetAnnotations()
    {

    }

    protected override bool ValidateUnit(Unit selection)
    {
        return true;
    }
}
