using LORRIRIA.Helper_Classes;
using Xunit;

namespace LORRIRIA.Tests
{
    // The folder view models derive from a WPF command-binding base and the dataset preview holds
    // a WPF image, and EF reads relationships by loading every type of the program: none of them
    // loads under Mono, so their rules are not reachable here.
    public class ExplorerTests
    {
        [Fact]
        public void FileNameSanitizerReplacesForbiddenCharacters()
        {
            Assert.Equal("Run 1_2", UIResponseHelpers.SanitizeStringForFileName("Run 1/2"));
        }
    }
}
