using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using VelleNix.Channels;
using VelleNix.Units;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    // The statistics paginator and its preview wrapper are WPF DocumentPaginators, and the print
    // view model, StatsGridPrintSource and CustomDataGrid need WPF too, so none of them loads
    // under Mono; their rows, the layout rule and the unit choice are pure.
    [Collection("Preferences")]
    public class StatisticsPrintAndGridTests
    {
        [Fact]
        public void DatasetSummaryRow_GivesFirstAndLastReadingAndCount()
        {
            var t0 = new DateTime(2026, 5, 4, 10, 0, 0);
            var row = new DatasetSummaryVM(TestSeries.At("oven", t0, t0.AddMinutes(1), t0.AddMinutes(2)));
            Assert.Equal(new object[] { t0, t0.AddMinutes(2), 3 }, DatasetSummaryVM.Columns.Select(c => c.GetValue(row)));
            Assert.Equal("oven", DatasetSummaryVM.ReoccurringColumns.Single().GetValue(row));

            var empty = new DatasetSummaryVM(TestSeries.At("empty"));
            Assert.Null(empty.FirstReading);
            Assert.Equal(0, empty.Readings);
        }

        [Fact]
        public void SavedLayout_OrdersItsColumnsFirst_ThenTheOthersInColumnOrder()
        {
            var layout = new[]
            {
                new ColumnInfo { Header = "Serial", DisplayIndex = 2 },
                new ColumnInfo { Header = "Gone", DisplayIndex = 0 },
                new ColumnInfo { Header = "Name", DisplayIndex = 1 },
            };
            // Name and Serial take 0 and 1; Start and End, which the layout misses, follow.
            Assert.Equal(new[] { 2, 0, 3, 1 }, ColumnInfo.GetDisplayIndices(new[] { "Start", "Name", "End", "Serial" }, layout));
            Assert.Equal(new[] { 0, 1 }, ColumnInfo.GetDisplayIndices(new[] { "A", "B" }, new ColumnInfo[0]));
        }

        [Fact]
        public void PreferenceUnit_CustomThenPreferredThenDisplay()
        {
            // Preferences read their file from the settings' folder, which doesn't resolve here,
            // so the stored values are given directly.
            var units = new ObservableCollection<UnitGroup>
            {
                new UnitGroup(UnitType.Temperature, new Unit[] { TemperatureF.Instance, TemperatureC.Instance }),
                new UnitGroup(UnitType.Humidity, new Unit[] { HumidityA.Instance, HumidityRH.Instance }),
            };
            typeof(Preferences).GetField("_values", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Dictionary<string, object> { { "Units", units } });

            var celsius = new Channel(TemperatureC.Instance);
            Assert.Same(TemperatureC.Instance, UnitConverter.GetPreferenceUnit(celsius, false, false));
            Assert.Same(TemperatureF.Instance, UnitConverter.GetPreferenceUnit(celsius, true, false));
            // No custom unit: the preferred one still applies.
            Assert.Same(TemperatureF.Instance, UnitConverter.GetPreferenceUnit(celsius, true, true));
            // The preferred unit must convert from the display unit: relative humidity is kept.
            Assert.Same(HumidityRH.Instance, UnitConverter.GetPreferenceUnit(new Channel(HumidityRH.Instance), true, false));

            var scaled = new EngineeringUnit("oven units", TemperatureC.Instance, 2, 0);
            Assert.Same(scaled, UnitConverter.GetPreferenceUnit(new Channel(scaled), true, true));
        }
    }
}
