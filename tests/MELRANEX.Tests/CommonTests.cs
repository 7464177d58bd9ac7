using System.Collections;
using MELRANEX.Common;
using Xunit;

namespace Tests
{
    public class PageTests
    {
        [Fact]
        public void PageIsSavedLoadedUpdatedAndDeleted()
        {
            string name = Db.Unique("page");
            Page page = new Page { PageName = name, PageLink = "Pages/" + name + ".aspx" };
            Assert.True(page.Save());
            int id = Db.Int("SELECT PageID FROM Pages WHERE PageName = @p0", name);

            Page loaded = new Page(id);
            Assert.Equal(id, loaded.PageID);
            Assert.Equal("Pages/" + name + ".aspx", loaded.PageLink);

            loaded.PageLink = "Pages/Other.aspx";
            Assert.True(loaded.Update());
            Assert.Equal("Pages/Other.aspx", new Page().LoadByID(id).PageLink);

            Assert.True(loaded.Delete());
            Assert.Equal(0, new Page(id).PageID);
            Assert.False(loaded.Delete());
        }
    }
}
