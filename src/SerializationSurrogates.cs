/*
 * These serialization surrogates handle a rate unit and a report's series collection. The unit
 * surrogate reuses the unit's own serialization methods. The collection surrogate needs the
 * streaming context's Context to be an ISerializerDestination. When writing, each series is stored
 * through it and only the returned ids are kept, together with the date range packed into bytes.
 * When reading, each series is fetched back by id and the range is reapplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static VelleNix.Device;
using VelleNix.Units;
using Serialization = System.Runtime.Serialization;
using System.Runtime.Serialization;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using System.Windows;
using System.Data;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports.Grid;
using LORRIRIA.Reports.Alarms;

internal sealed class RateUnitSurrogate : ISerializationSurrogate
{
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        RateUnit unit = obj as RateUnit;
        unit.GetObjectData(info, context);
    }

    public object SetObjectData(object obj, SerializationInfo info,
                      StreamingContext context, ISurrogateSelector selector)
    {

        // A new unit is built from info instead of filling obj, so the returned object is the one
        // the formatter uses.
        return new RateUnit(info, context);
    }
}


internal sealed class DataViewChildrenCollectionSurrogate : ISerializationSurrogate
{
    public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
    {
        DataViewChildrenCollection collection = obj as DataViewChildrenCollection;
        var childIds = collection.Select(dsvs => (context.Context as ISerializerDestination).StoreObject(dsvs)).ToArray();
        List<DateRangeViewModel> dateRanges = new List<DateRangeViewModel>();
        // The range is wrapped in a one-item list, the same list form that SetObjectData
        // deserializes.
        dateRanges.Add(collection.DateRangeVM);
        info.AddValue("IDSVS", childIds);
        info.AddValue("DatesShown", SerializerHelper.SerializeToDB(dateRanges));
    }

    public object SetObjectData(Object obj, SerializationInfo info,
                      StreamingContext context, ISurrogateSelector selector)
    {
        DataViewChildrenCollection retVal = new DataViewChildrenCollection();

        List<DateRangeViewModel> dateRangeViewModels = new List<DateRangeViewModel>();
        // Entries are matched by name, so a missing entry is skipped. With no ids the collection
        // stays empty, and with no range it keeps its defaults.
        foreach (SerializationEntry sei in info)
        {
            switch (sei.Name)
            {
                case "IDSVS":
                    {
                        var ids = info.GetValue("IDSVS", typeof(long[])) as long[];
                        retVal.AddMany(ids.Select(i => (context.Context as ISerializerDestination).FetchDSVS(i)));
                        break;
                    }
                case "DatesShown":
                    {
                        dateRangeViewModels = (List<DateRangeViewModel>)SerializerHelper.DeserializeFromDB(info.GetValue("DatesShown", typeof(byte[])) as byte[]);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        if ((dateRangeViewModels != null))
        {
            // If several ranges are present, each one overwrites the previous; the writer stores
            // exactly one.
            foreach (DateRangeViewModel item in dateRangeViewModels)
            {
                retVal.StartTime = item.StartDate;
                retVal.EndTime = item.EndDate;
                retVal.TimeVisibility = item.Visible;
            }
        }
        return retVal;
    }

}
