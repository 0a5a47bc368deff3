/*
 * Checks that FileNameHelper splits a chosen save path into the file name with its extension and
 * the full path without that extension.
 */
using OrganizeYourSearch.Helpers;
using Xunit;

namespace OrganizeYourSearch.Tests
{
    public class FileNameHelperTests
    {
        [Fact]
        public void SavingPutsTheDocumentInAFolderOfItsOwnName()
        {
            // As SaveBinding_Executed names the folder and the file it writes.
            string chosen = @"C:\Users\me\Documents\OYS\report.xaml";

            Assert.Equal("report.xaml", FileNameHelper.GetFileNameOnlyWithExtension(chosen));
            Assert.Equal(@"C:\Users\me\Documents\OYS\report", FileNameHelper.RemoveExtension(chosen));
            // The dot in the folder "OYS.2" is kept, so a path whose last part has no extension
            // comes back unchanged.
            Assert.Equal(@"C:\Users\me\Documents\OYS.2\report", FileNameHelper.RemoveExtension(@"C:\Users\me\Documents\OYS.2\report"));
        }
    }
}
