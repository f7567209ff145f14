/*
 * Checks the readings layout written by the data exporters and the signed elapsed-time text of
 * TimeDeltaSyncObject. The layout test puts its own ExcelPackage into the exporter's private pkg
 * field and calls the non-public LayOutReadings by reflection. It then saves and reopens the
 * workbook so the cells are read as stored.
 */
using System;
using System.IO;
using System.Reflection;
using LORRIRIA.Exporters;
using LORRIRIA.Reports.Grid;
using OfficeOpenXml;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class GridExportTests
    {
        [Fact]
        public void ExcelExport_WritesHeadersUnitsAndValuesByTime()
        {
            var t0 = new DateTime(2024, 3, 1, 8, 0, 0);
            var grid = new MTGrid { Title = "Oven run" };
            var probeA = TestSeries.Of(t0, TemperatureC.Instance, 60, 20.5, 21.0);
            var probeB = TestSeries.Of(t0.AddMinutes(1), TemperatureC.Instance, 60, 30.0);
            probeA.Title = "Probe A";
            probeB.Title = "Probe B";
            grid.Children.Add(probeA);
            grid.Children.Add(probeB);
            // The settings that give the time format do not load here, so the readings are laid
            // out into the exporter's workbook without the time formats and the chart.
            var exporter = new OpenXmlExporter(grid);
            var pkgField = typeof(OpenXmlExporter).GetField("pkg", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var written = new ExcelPackage())
            {
                pkgField.SetValue(exporter, written);
                // LayOutReadings is looked up on the base DataExporter and run against the package
                // set just above.
                typeof(DataExporter).GetMethod("LayOutReadings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, null);
                var stream = new MemoryStream();
                // Saving to a stream and reopening checks what was serialized, not just the cells
                // held in memory.
                written.SaveAs(stream);
                stream.Position = 0;
                using (var pkg = new ExcelPackage(stream))
                {
                    var sheet = pkg.Workbook.Worksheets[1];
                    // Expected layout: the title in A1, series titles in row 6 from column C, and
                    // units in row 7. After that comes one row per time from row 8, with the time
                    // as an OLE date in column B.
                    Assert.Equal("Oven run", sheet.Cells[1, 1].Value);
                    Assert.Equal("Probe A", sheet.Cells[6, 3].Value);
                    Assert.Equal("Probe B", sheet.Cells[6, 4].Value);
                    Assert.Equal("\u00B0C", sheet.Cells[7, 3].Value);
                    Assert.Equal(t0, DateTime.FromOADate((double)sheet.Cells[8, 2].Value));
                    Assert.Equal(20.5, sheet.Cells[8, 3].Value);
                    // Probe B starts a minute later, so its cell at the first time is empty.
                    Assert.Null(sheet.Cells[8, 4].Value);
                    Assert.Equal(21.0, sheet.Cells[9, 3].Value);
                    Assert.Equal(30.0, sheet.Cells[9, 4].Value);
                    // The row times are the times of all series merged: t0 from Probe A alone, and
                    // t0 plus one minute from both.
                    Assert.Equal(new DateTime[] { t0, t0.AddMinutes(1) }, MTGrid.ReadingsByTime(grid.Children).Keys);
                }
            }
        }

        [Fact]
        public void TimeDelta_SignsTimesBeforeAndAfterTheEpoch()
        {
            // Times before the epoch get a minus sign and times after it a plus, while the epoch
            // itself is unsigned. With a one-second step no fraction is shown.
            var sync = new TimeDeltaSyncObject
            {
                Epoch = new DateTime(2024, 3, 1, 10, 0, 0, DateTimeKind.Utc),
                StartTime = new DateTime(2024, 3, 1, 9, 30, 0, DateTimeKind.Utc),
                EndTime = new DateTime(2024, 3, 1, 12, 15, 0, DateTimeKind.Utc),
                MinTimeDeltaSeconds = 1
            };
            Assert.Equal("-00:30:00", sync.GetTimeSpanString(sync.StartTime));
            Assert.Equal("+02:15:00", sync.GetTimeSpanString(sync.EndTime));
            Assert.Equal("00:00:00", sync.GetTimeSpanString(sync.Epoch));
        }
    }
}
