using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OrganizeYourSearch.Tests
{
    // DataDirectory is the process's own setting, so these tests run one at a time, in one class.
    public class TagsDataProviderTests
    {
        private readonly string databasePath;

        public TagsDataProviderTests()
        {
            // Each test works on a copy of the shipped, empty database in a fresh folder.
            string folder = Path.Combine(Path.GetTempPath(), "oys-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            this.databasePath = Path.Combine(folder, "OrgYrSrch.s3db");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "OrgYrSrch.s3db"), this.databasePath);
            // Points DataDirectory at the fresh folder, so every provider created in this test
            // opens that copy.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
        }

        [Fact]
        public void TaggingStoresPassagesUnderANewTag()
        {
            // As WPFApplication opens the database and WinInsertTag.btnTag_Click then LstTags_SelectionChanged tag the selection.
            TagsDataProvider database = new TagsDataProvider();
            long tagId = database.InsertIntoTags("climate");
            TagInstanceDetail first = new TagInstanceDetail(0, 0, 0, 12, @"C:\docs\report\report.xaml", "REPORT", "sea level rise");
            first.TagId = tagId;
            database.InsertIntoTagInstanceDetails(first);
            TagInstanceDetail second = new TagInstanceDetail(0, 0, 0, 5, @"C:\docs\notes\notes.xaml", "NOTES", "drought");
            second.TagId = tagId;
            database.InsertIntoTagInstanceDetails(second);

            // Sorting by InstanceId makes the expected order the insertion order, whatever order
            // the query returns.
            var instances = database.GetTagInstances(tagId).OrderBy(i => i.InstanceId).ToList();

            Assert.Equal(2, instances.Count);
            Assert.All(instances, i => Assert.Equal(tagId, i.TagId));
            Assert.Equal(new[] { @"C:\docs\report\report.xaml", @"C:\docs\notes\notes.xaml" }, instances.Select(i => i.Location));
            Assert.Equal(new[] { "REPORT", "NOTES" }, instances.Select(i => i.DocTitle));
            Assert.Equal(new[] { "sea level rise", "drought" }, instances.Select(i => i.Description));
            Assert.Equal(new[] { 12L, 5L }, instances.Select(i => i.EndPoint));
            Assert.Equal(0L, instances[0].StartPoint);
            // Two passages were stored under this tag; the int overload must report 2 for it.
            Assert.Equal(2, database.ExecuteNonQuery((int)tagId));
        }

        [Fact]
        public void TagCloudFindsTagsByPartOfTheNameSizedByFrequency()
        {
            TagsDataProvider writer = new TagsDataProvider();
            Tag(writer, "economy", 1);
            Tag(writer, "ecology", 3);
            Tag(writer, "history", 2);

            // TagCloud reads through the database the program opened at its start, after the tagging.
            TagsDataProvider database = new TagsDataProvider();
            // "eco" matches by part of the name, so "history" is left out.
            var tags = database.GetTags("eco").OrderBy(t => t.TagName).ToList();

            Assert.Equal(new[] { "ecology", "economy" }, tags.Select(t => t.TagName));
            Assert.Equal(new[] { 3L, 1L }, tags.Select(t => t.CurrentFreq));
            // The expected sizes grow by 4 per passage: 1 gives 12, 2 gives 16, 3 gives 20.
            Assert.Equal(new[] { 20, 12 }, tags.Select(t => t.SizeFactor));
            Assert.Equal(16, database.GetTags("history").Single().SizeFactor);
        }

        [Fact]
        public void GetTagsReportsADatabaseWithoutItsTables()
        {
            TagsDataProvider database = new TagsDataProvider();
            database.ExecuteNonQuery("drop table TagInstanceDetails");

            // xUnit's Throws requires exactly Exception, not a subclass of it.
            Exception error = Assert.Throws<Exception>(() => database.GetTags(""));

            Assert.StartsWith("From SQLiteDatabase.GetTags()", error.Message);
        }

        [Fact]
        public void EachCallLeavesTheDatabaseClosed()
        {
            // As WPFApplication opens the database, WinInsertTag tags a passage and TagCloud lists the tag's passages.
            TagsDataProvider database = new TagsDataProvider();
            long tagId = database.InsertIntoTags("climate");
            // The description is stored as null.
            database.InsertIntoTagInstanceDetails(new TagInstanceDetail(0, tagId, 0, 4, @"C:\docs\a\a.xaml", "A", null));
            Assert.Equal(0, this.OpenHandles());

            // A passage without a description cannot be read back.
            Assert.Throws<Exception>(() => database.GetTagInstances(tagId));
            // The handle must be released even when the read fails.
            Assert.Equal(0, this.OpenHandles());
        }

        private int OpenHandles()
        {
            // The handles this process holds on the database file, as Linux lists them.
            return new DirectoryInfo("/proc/self/fd").GetFiles().Count(fd => fd.LinkTarget == this.databasePath);
        }

        /// <summary>
        /// Stores one passage per count, so each tag's frequency equals passages.
        /// </summary>
        private static void Tag(TagsDataProvider database, string tagName, int passages)
        {
            long tagId = database.InsertIntoTags(tagName);
            for (int i = 0; i < passages; i++)
            {
                database.InsertIntoTagInstanceDetails(new TagInstanceDetail(0, tagId, 0, 4, @"C:\docs\a\a.xaml", "A", "text"));
            }
        }
    }
}
