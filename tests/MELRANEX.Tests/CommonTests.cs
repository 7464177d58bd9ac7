/*
 * Tests the MELRANEX.Common entities Page, Role and User, and the lookup and helper methods of
 * CommonFactory, against a real database. Rows are created through the entities' own Save methods
 * or through the raw SQL helpers in Db, then read back with fresh loads to check what was stored.
 * Names carry a unique suffix, so each run works with its own rows alongside data left by earlier
 * runs.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using MELRANEX.Common;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Inserts a page by plain SQL and returns its new ID, so role and user tests do not depend
        /// on Page.Save returning one.
        /// </summary>
        static int NewPage(string link)
        {
            return Db.Insert("INSERT INTO Pages (PageName, PageLink) VALUES (@p0, @p1)", Db.Unique("page"), link);
        }

        /// <summary>
        /// Each Pages entry is keyed by page ID and holds a Page loaded by that ID. The callers
        /// then read role.RoleID, so Save must write the generated ID back onto the object.
        /// </summary>
        static Role NewRole(params int[] pageIDs)
        {
            Role role = new Role { RoleName = Db.Unique("role"), RoleDescription = "described", Pages = new Hashtable() };
            foreach (int id in pageIDs)
                role.Pages.Add(id, new Page(id));
            Assert.True(role.Save());
            return role;
        }

        /// <summary>
        /// Hashtable enumeration order is unspecified, so keys are sorted before comparing; a key
        /// that is not an int makes Cast throw.
        /// </summary>
        static int[] Keys(Hashtable table)
        {
            return table.Keys.Cast<int>().OrderBy(k => k).ToArray();
        }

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
            Assert.False(loaded.Update());
        }

        [Fact]
        public void RoleIsSavedWithPagesAndUpdateReplacesThem()
        {
            // Update must replace the role's page set rather than merge into it: a role saved with
            // page first and updated with only page second must load with second alone.
            int first = NewPage("Pages/First.aspx"), second = NewPage("Pages/Second.aspx");
            Role role = NewRole(first);
            Assert.True(role.RoleID > 0);

            Role loaded = new Role(role.RoleID);
            Assert.Equal(role.RoleName, loaded.RoleName);
            Assert.Equal(new[] { first }, Keys(loaded.Pages));
            Assert.Equal("Pages/First.aspx", ((Page)loaded.Pages[first]).PageLink);

            loaded.RoleDescription = "changed";
            loaded.Pages = new Hashtable { { second, new Page(second) } };
            Assert.True(loaded.Update());
            Role updated = new Role().LoadByID(role.RoleID);
            Assert.Equal("changed", updated.RoleDescription);
            Assert.Equal(new[] { second }, Keys(updated.Pages));

            Assert.True(updated.Delete());
            Assert.Equal(0, new Role(role.RoleID).RoleID);
            // Deleting a role must also remove its RolePages rows, not just the role row.
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM RolePages WHERE RoleID = @p0", role.RoleID));

            // A role saved with no pages must still accept pages on a later Update.
            Role bare = NewRole();
            bare.Pages = new Hashtable { { first, new Page(first) } };
            Assert.True(bare.Update());
            Assert.Equal(new[] { first }, Keys(new Role(bare.RoleID).Pages));
        }

        [Fact]
        public void UserIsSavedWithRolesAndGetsTheirPagesOnce()
        {
            // The two roles share one page, so AuthorizedPages must hold the union of both roles'
            // pages with each page once: shared plus extra, not shared twice. Dropping the second
            // role leaves only shared.
            int shared = NewPage("Pages/Shared.aspx"), extra = NewPage("Pages/Extra.aspx");
            Role first = NewRole(shared), second = NewRole(shared, extra);
            User user = new User
            {
                Username = Db.Unique("user"), Password = "pw", Name = "Ada", Surname = "Lovelace", InstitutionID = 7,
                Roles = new Hashtable { { first.RoleID, first }, { second.RoleID, second } }
            };
            Assert.True(user.Save());

            User loaded = new User(user.UserID);
            Assert.Equal(user.Username, loaded.Username);
            Assert.Equal("Lovelace", loaded.Surname);
            Assert.Equal(7, loaded.InstitutionID);
            Assert.False(loaded.IsLocked);
            Assert.Equal(new[] { first.RoleID, second.RoleID }, Keys(loaded.Roles));
            Assert.Equal(new[] { shared, extra }, Keys(loaded.AuthorizedPages));

            loaded.Name = "Augusta";
            loaded.Roles = new Hashtable { { first.RoleID, first } };
            Assert.True(loaded.Update());
            User updated = new User().LoadByID(user.UserID);
            Assert.Equal("Augusta", updated.Name);
            Assert.Equal(new[] { shared }, Keys(updated.AuthorizedPages));

            Assert.True(updated.Delete());
            // A load of a deleted user leaves UserID at 0 and Roles null rather than an empty
            // table.
            User gone = new User(user.UserID);
            Assert.Equal(0, gone.UserID);
            Assert.Null(gone.Roles);
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM UserRoles WHERE UserID = @p0", user.UserID));

            User bare = new User { Username = Db.Unique("user"), Password = "pw", Roles = new Hashtable() };
            Assert.True(bare.Save());
            bare.Roles = new Hashtable { { first.RoleID, first } };
            Assert.True(bare.Update());
            Assert.Equal(new[] { first.RoleID }, Keys(new User(bare.UserID).Roles));
        }

        [Fact]
        public void LoginCountsFalseAttemptsAndLocksAtThree()
        {
            User user = new User { Username = Db.Unique("login"), Password = "secret", Roles = new Hashtable() };
            Assert.True(user.Save());

            Assert.Equal(0, User.CheckLogin(user.Username, "wrong"));
            Assert.Equal(1, User.CheckUserLock(user.Username));
            Assert.Equal(user.UserID, User.CheckLogin(user.Username, "secret"));
            Assert.Equal(0, User.CheckUserLock(user.Username));

            for (int i = 0; i < 2; i++)
                User.CheckLogin(user.Username, "wrong");
            Assert.Equal(2, User.CheckUserLock(user.Username));
            Assert.False(new User(user.UserID).IsLocked);
            User.CheckLogin(user.Username, "wrong");
            Assert.Equal(3, User.CheckUserLock(user.Username));
            Assert.True(new User(user.UserID).IsLocked);
            Assert.Equal(0, User.CheckLogin(user.Username, "secret"));

            Assert.Equal(0, User.CheckLogin("nobody-" + user.Username, "secret"));
            Assert.Equal(0, User.CheckUserLock("nobody-" + user.Username));
        }

        [Fact]
        public void UpdateLoginDateKeepsThePreviousOne()
        {
            User user = new User { Username = Db.Unique("dates"), Password = "pw", Roles = new Hashtable() };
            Assert.True(user.Save());
            DateTime first = new DateTime(2026, 3, 1, 9, 30, 0), second = new DateTime(2026, 3, 2, 10, 45, 0);

            user.LoginDate = first;
            Assert.True(user.UpdateLoginDate());
            user.LoginDate = second;
            Assert.True(user.UpdateLoginDate());

            User loaded = new User(user.UserID);
            Assert.Equal(second, loaded.LoginDate);
            Assert.Equal(first, loaded.LastLoginDate);
        }

        [Fact]
        public void LookupsFilterOneLevelAndOrderByName()
        {
            string tag = Db.Unique("");
            int city = Db.City("City" + tag);
            int otherCity = Db.City("Other" + tag);
            int provinceB = Db.Province("B" + tag, city);
            int provinceA = Db.Province("A" + tag, city);
            Db.Province("C" + tag, otherCity);
            int district = Db.District("District" + tag, provinceA);
            Db.District("Elsewhere" + tag, provinceB);
            int type = Db.InstitutionType("Type" + tag);
            int institution = Db.Institution("Hospital" + tag, district, type);
            int department = Db.Department("Department" + tag);

            Assert.Equal(new[] { provinceA, provinceB }, Ids(CommonFactory.GetProvinceListByCityID(city), "ProvinceID"));
            Assert.Equal(new[] { district }, Ids(CommonFactory.GetDistrictListByProvinceID(provinceA), "DistrictID"));
            Assert.Equal(new[] { institution }, Ids(CommonFactory.GetInstitutionListByDistrictID(district), "InstitutionID"));

            Assert.Contains(city, Ids(CommonFactory.GetCityListAll(), "CityID"));
            Assert.Contains(provinceB, Ids(CommonFactory.GetProvinceListAll(), "ProvinceID"));
            Assert.Contains(district, Ids(CommonFactory.GetDistrictListAll(), "DistrictID"));
            Assert.Contains(institution, Ids(CommonFactory.GetInstitutionListAll(), "InstitutionID"));
            Assert.Contains(type, Ids(CommonFactory.GetInstitutionTypeListAll(), "InstitutionTypeID"));
            Assert.Contains(department, Ids(CommonFactory.GetDepartmentListAll(), "DepartmentID"));
            string[] cities = CommonFactory.GetCityListAll().Rows.Cast<DataRow>().Select(r => r["CityName"].ToString()).ToArray();
            // The city names must already be in case-insensitive order as returned.
            Assert.Equal(cities.OrderBy(n => n, StringComparer.OrdinalIgnoreCase), cities);

            DataRow detail = CommonFactory.GetInstitutionDetailListAll().Select("InstitutionID = " + institution).Single();
            Assert.Equal("Type" + tag, detail["InstitutionTypeName"]);
            Assert.Equal("City" + tag, detail["CityName"]);

            // The hierarchy walks one level up at each step, from institution to district,
            // province and city, and gives one row. An ID that does not exist gives an empty table
            // rather than null.
            DataTable hierarchy = CommonFactory.GetInstitutionHierarchyByID(institution);
            Assert.Single(hierarchy.Rows);
            Assert.Equal("District" + tag, hierarchy.Rows[0]["DistrictName"]);
            Assert.Equal("A" + tag, hierarchy.Rows[0]["ProvinceName"]);
            Assert.Equal(city, Convert.ToInt32(hierarchy.Rows[0]["CityID"]));
            Assert.Empty(CommonFactory.GetInstitutionHierarchyByID(-1).Rows);
        }

        /// <summary>
        /// Keeps row order, so the equality checks above also test the sort order.
        /// </summary>
        static int[] Ids(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[column])).ToArray();
        }

        [Fact]
        public void HelpersPadCheckDigitsAndBuildTheEmptyRate()
        {
            Assert.Equal("007", CommonFactory.ThreeDigit("7"));
            Assert.Equal("042", CommonFactory.ThreeDigit("42"));
            Assert.Equal("1234", CommonFactory.ThreeDigit("1234"));
            Assert.True(CommonFactory.IsNumeric("0123"));
            Assert.False(CommonFactory.IsNumeric("12a"));
            Assert.False(CommonFactory.IsNumeric("-1"));

            DataTable empty = CommonFactory.GetEmptySatisfactionDataTable();
            Assert.Single(empty.Rows);
            Assert.Equal("0", empty.Rows[0]["Rate"]);
            Assert.Equal("0", empty.Rows[0]["NumberOfSurvey"]);
        }
    }
}
