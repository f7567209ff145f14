using System;
using LORRIRIA.Database;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Helper_Classes;
using MTCommon.Extensions;
using Xunit;

namespace LORRIRIA.Tests
{
    // The folder view models derive from a WPF command-binding base and the dataset preview holds
    // a WPF image, and EF reads relationships by loading every type of the program: none of them
    // loads under Mono, so their rules are not reachable here.
    public class ExplorerTests
    {
        [Fact]
        public void RelativeDateNamesTodayYesterdayLastWeekAndOlder()
        {
            Assert.Equal(DatasetRelativeDate.Today, DatasetRelativeDates.Of(DateTime.Now));
            Assert.Equal(DatasetRelativeDate.Yesterday, DatasetRelativeDates.Of(DateTime.Now.AddDays(-1)));
            Assert.Equal(DatasetRelativeDate.LastWeek, DatasetRelativeDates.Of(DateTime.Now.StartOfWeek().Date.AddDays(-7).AddHours(12)));
            Assert.Equal(DatasetRelativeDate.Older, DatasetRelativeDates.Of(DateTime.Now.AddDays(-30)));
        }

        [Fact]
        public void FileNameSanitizerReplacesForbiddenCharacters()
        {
            Assert.Equal("Run 1_2", UIResponseHelpers.SanitizeStringForFileName("Run 1/2"));
        }

        [Fact]
        public void ReportsOfANewFolderAreNotReadFromTheDatabase()
        {
            Assert.False(ReportLoadGate.CanLoadReports(RPTDirectory.CreateRPTDirectory(0, 0, "New", 0, false)));
        }
    }
}
