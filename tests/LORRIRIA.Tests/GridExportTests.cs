using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LORRIRIA.Exporters;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Grid;
using OfficeOpenXml;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    /// <summary>A series of fixed readings, made without the settings-reading base ctor.</summary>
    internal class FixedSeries : ViewStateBase
    {
        private List<DateTime> _time;
        private string _header;

        public static FixedSeries Make(string header, Unit unit, DateTime[] times, double[] values)
        {
            var s = (FixedSeries)FormatterServices.GetUninitializedObject(typeof(FixedSeries));
            s._header = header;
            s._time = times.ToList();
            s._values = new Collection<DBox>(values.Select(v => new DBox(v)).ToList());
            s._currentUnit = unit;
            return s;
        }

        public override IList<DateTime> Time => _time;
        public override IList<ReadingStatus> Status => null;
        public override IList<AlarmTypes> Alarms => null;
        public override string ChannelHeaderText => _header;
        protected override void PrepareValues() { }
        protected override bool ValidateUnit(Unit newUnit) => true;
        protected override void OnUnitChanged() { }
        protected override void GetAnnotations() { }
    }

    public class GridExportTests
    {
        [Fact]
        public void ExcelExport_WritesHeadersUnitsAndValuesByTime()
        {
            var t0 = new DateTime(2024, 3, 1, 8, 0, 0);
            var grid = new MTGrid { Title = "Oven run" };
            grid.Children.Add(FixedSeries.Make("Probe A", TemperatureC.Instance, new[] { t0, t0.AddMinutes(1) }, new[] { 20.5, 21.0 }));
            grid.Children.Add(FixedSeries.Make("Probe B", TemperatureC.Instance, new[] { t0.AddMinutes(1) }, new[] { 30.0 }));
            // The settings that give the time format do not load here, so the readings are laid
            // out into the exporter's workbook without the time formats and the chart.
            var exporter = new OpenXmlExporter(grid);
            var pkgField = typeof(OpenXmlExporter).GetField("pkg", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var written = new ExcelPackage())
            {
                pkgField.SetValue(exporter, written);
                typeof(DataExporter).GetMethod("LayOutReadings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, null);
                var stream = new MemoryStream();
                written.SaveAs(stream);
                stream.Position = 0;
                using (var pkg = new ExcelPackage(stream))
                {
                    var sheet = pkg.Workbook.Worksheets[1];
                    Assert.Equal("Oven run", sheet.Cells[1, 1].Value);
                    Assert.Equal("Probe A", sheet.Cells[6, 3].Value);
                    Assert.Equal("Probe B", sheet.Cells[6, 4].Value);
                    Assert.Equal("\u00B0C", sheet.Cells[7, 3].Value);
                    Assert.Equal(t0, DateTime.FromOADate((double)sheet.Cells[8, 2].Value));
                    Assert.Equal(20.5, sheet.Cells[8, 3].Value);
                    Assert.Null(sheet.Cells[8, 4].Value);
                    Assert.Equal(21.0, sheet.Cells[9, 3].Value);
                    Assert.Equal(30.0, sheet.Cells[9, 4].Value);
                    Assert.Equal(new DateTime[] { t0, t0.AddMinutes(1) }, MTGrid.ReadingsByTime(grid.Children).Keys);
                }
            }
        }
    }
}
