/*
 * Tests KpiType CRUD, the loading of a user's indicators by Dashboard, and the table that
 * Report.LoadData returns for each Kpis value. Surveys are stored through Survey.Save over a
 * freshly seeded city, province, district and institution tree. Each report's rate and count are
 * then checked against averages worked by hand.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using MELRANEX.Common;
using MELRANEX.Dashboard.BusinessLayer;
using MELRANEX.Survey.BusinessLayer;
using Xunit;

namespace Tests
{
    public class DashboardTests
    {
        [Fact]
        public void KpiTypeIsSavedLoadedUpdatedAndDeleted()
        {
            string name = Db.Unique("type");
            // Save returns only a bool, so the ID is found again by the unique name; after Delete,
            // Update must return false.
            Assert.True(new KpiType { KpiTypeName = name }.Save());
            int id = Db.Int("SELECT KpiTypeID FROM KpiType WHERE KpiTypeName = @p0", name);

            KpiType loaded = new KpiType(id);
            Assert.Equal(id, loaded.KpiTypeID);
            Assert.Equal(name, loaded.KpiTypeName);

            loaded.KpiTypeName = "renamed";
            Assert.True(loaded.Update());
            Assert.Equal("renamed", new KpiType().LoadByID(id).KpiTypeName);

            Assert.True(loaded.Delete());
            Assert.Equal(0, new KpiType(id).KpiTypeID);
            Assert.False(loaded.Update());
        }

        [Fact]
        public void DashboardHoldsTheUsersKpisWithTheirTypes()
        {
            // One past the highest UserID in UserKpi gives a user with no indicator rows yet. KPIs
            // 8 and 1 are inserted in that order, and the keys are still expected in ascending
            // order. The names and types checked below must already exist for IDs 1 and 8.
            int userID = Db.Int("SELECT 1 + COALESCE(MAX(UserID), 0) FROM UserKpi");
            Db.Scalar("INSERT INTO UserKpi (UserID, KpiID) VALUES (@p0, 8), (@p0, 1)", userID);

            Dashboard dashboard = new Dashboard(userID);
            Assert.Equal(new[] { 1, 8 }, dashboard.Kpis.Keys.Cast<int>());
            Kpi monthly = (Kpi)dashboard.Kpis[8];
            Assert.Equal((int)Kpis.GetInstitutionBasedSatisfactionRateMonthlyList, monthly.KpiID);
            Assert.Equal("GetInstitutionBasedSatisfactionRateMonthlyList", monthly.KpiName);
            Assert.Equal("Monthly list", monthly.KpiType.KpiTypeName);
            Assert.Equal("Value", ((Kpi)dashboard.Kpis[1]).KpiType.KpiTypeName);

            // A user with no indicator rows gets a null Kpis rather than an empty one.
            Assert.Null(new Dashboard(userID + 1).Kpis);
        }

        /// <summary>
        /// Department IDs are the keys of the SortedList and the 0 values are not read. Survey and
        /// record date are the same day, and no answers are stored.
        /// </summary>
        static void Store(int institutionID, DateTime date, int totalPoint, SurveyType type, params int[] departments)
        {
            Survey survey = new Survey
            {
                InstitutionID = institutionID, SurveyDate = date, RecordedDate = date, SurveyType = type, TotalPoint = totalPoint,
                Departments = new SortedList(), QuestionAnswers = new SortedList()
            };
            foreach (int department in departments)
                survey.Departments.Add(department, 0);
            Assert.True(survey.Save());
        }

        /// <summary>
        /// Every chosen cell is converted to decimal, so integer and decimal columns both compare
        /// equal to the decimals that Row boxes.
        /// </summary>
        static object[][] Rows(DataTable table, params string[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(r => columns.Select(c => (object)Convert.ToDecimal(r[c])).ToArray()).ToArray();
        }

        static object[] Row(params decimal[] values)
        {
            return values.Cast<object>().ToArray();
        }

        [Fact]
        public void ReportsGiveRateAndCountForEachKpi()
        {
            string tag = Db.Unique("");
            int city = Db.City("City" + tag);
            int emptyCity = Db.City("Empty" + tag);
            int provinceB = Db.Province("B" + tag, city);
            int provinceA = Db.Province("A" + tag, city);
            int districtA = Db.District("DA" + tag, provinceA);
            int districtB = Db.District("DB" + tag, provinceB);
            int hospital = Db.InstitutionType("Hospital" + tag);
            int clinic = Db.InstitutionType("Clinic" + tag);
            int main = Db.Institution("Main" + tag, districtA, hospital);
            int north = Db.Institution("North" + tag, districtB, hospital);
            int small = Db.Institution("Small" + tag, districtA, clinic);
            int surgery = Db.Department("Surgery" + tag);
            int eyes = Db.Department("Eyes" + tag);

            SurveyType type = SurveyType.Yatakli;
            int t = (int)type;
            Store(main, new DateTime(2025, 3, 2), 10, type, surgery);
            Store(main, new DateTime(2025, 3, 20), 20, type, surgery, eyes);
            Store(main, new DateTime(2025, 5, 1), 31, type, eyes);
            Store(main, new DateTime(2024, 12, 31), 99, type);
            Store(main, new DateTime(2025, 3, 3), 77, SurveyType.Poliklinik);
            Store(north, new DateTime(2025, 4, 4), 40, type);
            Store(small, new DateTime(2025, 4, 5), 60, type);

            Assert.Equal(new[] { Row(15, 2) }, Rows(Report.LoadData(Kpis.GetInstitutionBasedSatisfactionRate, main, t, 2025, 1, 4), "Rate", "NumberOfSurvey"));
            // Over all twelve months, (10+20+31)/3 = 20.33 with 3 surveys, so rates come rounded
            // to two places.
            Assert.Equal(new[] { Row(20.33m, 3) }, Rows(Report.LoadData(Kpis.GetInstitutionBasedSatisfactionRate, main, t, 2025, 1, 12), "Rate", "NumberOfSurvey"));
            // With no matching surveys the report still gives a single row of 0 and 0 rather than
            // an empty table.
            Assert.Equal(new[] { Row(0, 0) }, Rows(Report.LoadData(Kpis.GetInstitutionBasedSatisfactionRate, north, t, 2025, 1, 2), "Rate", "NumberOfSurvey"));
            // The city covers all three institutions of either type: 10+20+31+40+60 = 161 over 5
            // gives 32.2. Province A holds main and small: 121/4 = 30.25.
            Assert.Equal(new[] { Row(32.2m, 5) }, Rows(Report.LoadData(Kpis.GetCityBasedSatisfactionRate, city, t, 2025, 1, 12), "Rate", "NumberOfSurvey"));
            Assert.Equal(new[] { Row(30.25m, 4) }, Rows(Report.LoadData(Kpis.GetProvinceBasedSatisfactionRate, provinceA, t, 2025, 1, 12), "Rate", "NumberOfSurvey"));

            Assert.Equal(new[] { Row(provinceA, 20.33m, 3), Row(provinceB, 40, 1) },
                Rows(Report.LoadData(Kpis.GetCityBasedSatisfactionRateList, city, hospital, t, 2025, 1, 12), "ProvinceID", "Rate", "NumberOfSurvey"));
            Assert.Equal(new[] { Row(main, 20.33m, 3) },
                Rows(Report.LoadData(Kpis.GetProvinceBasedSatisfactionRateList, provinceA, hospital, t, 2025, 1, 12), "InstitutionID", "Rate", "NumberOfSurvey"));
            Assert.Equal(new[] { Row(main, 20.33m, 3), Row(small, 60, 1) },
                Rows(Report.LoadData(Kpis.GetInstitutionListBasedSatisfactionRateList, t, 2025, main + "," + small, 1, 12), "InstitutionID", "Rate", "NumberOfSurvey"));
            // The hospital filter drops small, so main and north give 101/4 = 25.25. The city with
            // no surveys yields no row at all, unlike the single-institution case.
            Assert.Equal(new[] { Row(city, 25.25m, 4) },
                Rows(Report.LoadData(Kpis.GetCityListBasedSatisfactionRateList, hospital, t, city + "," + emptyCity, 2025, 1, 12), "CityID", "Rate", "NumberOfSurvey"));
            // Rows are grouped by year and month, so the two surveys in month 3 average to 15, and
            // months with no surveys are absent.
            Assert.Equal(new[] { Row(2024, 12, 99, 1), Row(2025, 3, 15, 2), Row(2025, 5, 31, 1) },
                Rows(Report.LoadData(Kpis.GetInstitutionBasedSatisfactionRateMonthlyList, main, t, 2024, 2025), "Year", "Month", "Rate", "NumberOfSurvey"));
            // Eyes is in the 20 and 31 surveys, giving 25.5. Surgery is in 10 and 20, giving 15.
            // Eyes comes first although its ID is higher, so the rows are ordered by department
            // name.
            Assert.Equal(new[] { Row(eyes, 25.5m, 2), Row(surgery, 15, 2) },
                Rows(Report.LoadData(Kpis.GetInstitutionDepartmentBasedSatisfactionRateList, main, t, 2025, 2025), "DepartmentID", "Rate", "NumberOfSurvey"));

            // An undefined Kpis value gives a table with no rows and no columns.
            DataTable unknown = Report.LoadData((Kpis)99, main);
            Assert.Empty(unknown.Rows);
            Assert.Empty(unknown.Columns);
        }
    }
}
