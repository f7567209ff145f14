using System;
using System.Linq;
using LORRIRIA.FileFormat;
using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;
using Xunit;

namespace LORRIRIA.Tests
{
    public class ReportTests
    {
        private static PhantomReport Report(string title)
        {
            var report = new PhantomReport { Title = title, Comment = "batch 7" };
            report.Children.StartTime = new DateTime(2026, 5, 4, 9, 0, 0);
            return report;
        }

        // The report file class holds a WPF image, the header an OperatingSystem and the markers a
        // brush, none of which Mono serializes: the file's report bins are tested without them.
        [Fact]
        public void ReportFileContent_IsWrittenAndReadBack()
        {
            PhantomReport report = Report("Oven run");
            report.TimeMarkers.Add(new TimeMarkerCollection { Name = "Phases" });

            var bins = new ByteBinSerializerHelper();
            bins.StoreObject(report);
            var read = ((ByteBinSerializerHelper)Helper_Classes.SerializerHelper.DeserializeFromFile(
                Helper_Classes.SerializerHelper.SerializeToFile(bins))).FetchReportByKey(0);

            Assert.Equal("Oven run", read.Title);
            Assert.Equal("batch 7", read.Comment);
            Assert.Equal(new DateTime(2026, 5, 4, 9, 0, 0), read.StartTime);
            Assert.Equal("Phases", read.TimeMarkers.Single().Name);
            Assert.Equal(ReportType.CollectionHeader, read.Type);
        }

        [Serializable]
        private class TestCollection : MTReportCollection
        {
            public TestCollection() { }

            protected TestCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }

            // What AddReport does for a report of the database, for a report made here.
            public void Add(MTReport report)
            {
                _helper.StoreObject(report);
                Previews.Add(new ReportFileDB(this) { Title = report.Title, Type = report.Type, ReportID = Previews.Count });
            }
        }

        // Reports and series share the bins; a report is fetched by its place among the reports,
        // and takes that place as its key.
        [Fact]
        public void ReportCollection_IsSavedAndReopened()
        {
            var collection = new TestCollection();
            collection.Add(Report("Collection"));
            PhantomReport withSeries = Report("Run A");
            withSeries.Children.Add(TestSeries.Of(new DateTime(2026, 5, 4, 9, 0, 0), VelleNix.Units.TemperatureC.Instance, 60, 20, 21));
            collection.Add(withSeries);
            collection.Add(Report("Run B"));

            MTReportCollection read = MTReportCollection.Deserialize(collection.Serialize());

            Assert.Equal("Collection", read.Name);
            Assert.Equal(new[] { "Collection", "Run A", "Run B" }, read.Previews.Select(p => p.Title));
            MTReport runB = read.Previews[2].GetReport();
            Assert.Equal("Run B", runB.Title);
            Assert.Empty(runB.Children);
            Assert.Equal(2, runB.DatabaseKey);

            // A fetched member's series are written anew when it is saved; the collection then
            // writes its file, which has no name here (and needs WPF).
            MTReport runA = read.Previews[1].GetReport();
            runA.Children[0].Title = "probe 1b";
            TestSeries probe2 = TestSeries.Of(new DateTime(2026, 5, 4, 9, 0, 0), VelleNix.Units.TemperatureC.Instance, 60, 22);
            probe2.Title = "probe 2";
            runA.Children.Add(probe2);
            Assert.ThrowsAny<Exception>(() => runA.Saved = true);
            MTReport reopened = MTReportCollection.Deserialize(read.Serialize()).Previews[1].GetReport();
            Assert.Equal(new[] { "probe 1b", "probe 2" }, reopened.Children.Select(c => c.Title));
        }

        [Fact]
        public void TimeMarkers_AreAddedAfterTheLatestAndRemovedDownToOne()
        {
            PhantomReport report = Report("Oven run");
            var markers = new TimeMarkerCollection();
            var vm = new TimeMarkerCollectionVM(markers, report);
            Assert.Equal(report.StartTime, markers.Markers.Single().Time);

            markers.Markers[0].Time = new DateTime(2026, 5, 4, 10, 0, 0);
            vm.AddLineCommand.Execute(null);
            Assert.Equal(new DateTime(2026, 5, 4, 10, 1, 0), vm.SelectedItem.Time);

            Assert.True(vm.RemoveLineCommand.CanExecute(null));
            vm.RemoveLineCommand.Execute(null);
            Assert.Single(markers.Markers);
            Assert.False(vm.RemoveLineCommand.CanExecute(null));
        }

        [Fact]
        public void SeriesValueFormat_FollowsThePrecision()
        {
            Assert.Equal("#,##0", ViewStateBase.GetValueStringFormat(0));
            Assert.Equal("#,##0.000", ViewStateBase.GetValueStringFormat(3));
        }
    }
}
