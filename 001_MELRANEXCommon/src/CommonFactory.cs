/*
 * Static data helpers built on Enterprise Library. Each Get method resolves the Database from the
 * connection string named in Constants, builds a stored-procedure command from a Constants name
 * and adds at most one Int32 input parameter. It then runs ExecuteDataSet and returns the first
 * table, with one call to the database for each request. The file also holds two string checks and
 * a builder for a one-row satisfaction table.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace MELRANEX.Common
{
    public static class CommonFactory
    {
        /// <summary>
        /// Dataset.Tables[0] throws IndexOutOfRangeException if the procedure returns no result
        /// set. The same holds for every Get method here.
        /// </summary>
        public static DataTable GetCityListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_CITY_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetProvinceListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_PROVINCE_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetProvinceListByCityID(int CityID)
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_PROVINCE_LOAD_BY_CITY);
            // The parameter name must match the one the procedure declares exactly, or the call
            // fails at execution. The city ID is sent as DbType.Int32.
            database.AddInParameter(cmd, "@pintCityID", DbType.Int32, CityID);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetDistrictListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_DISTRICT_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        /// <summary>
        /// Same pattern as GetProvinceListByCityID, one level down: the table holds rows the
        /// procedure returns for a single province ID.
        /// </summary>
        public static DataTable GetDistrictListByProvinceID(int ProvinceID)
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_DISTRICT_LOAD_BY_PROVINCE);
            database.AddInParameter(cmd, "@pintProvinceID", DbType.Int32, ProvinceID);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetInstitutionListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_INSTITUTION_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetInstitutionListByDistrictID(int DistrictID)
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_INSTITUTION_LOAD_BY_DISTRICT);
            database.AddInParameter(cmd, "@pintDistrictID", DbType.Int32, DistrictID);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetInstitutionDetailListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_INSTITUTION_DETAIL_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetDepartmentListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_DEPARTMENT_LOADALL);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetInstitutionHierarchyByID(int InstitutionID)
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_INSTITUTION_HIERARCHY_LOAD);
            database.AddInParameter(cmd, "@pintInstitutionID", DbType.Int32, InstitutionID);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        public static DataTable GetInstitutionTypeListAll()
        {
            Database database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            System.Data.Common.DbCommand cmd = database.GetStoredProcCommand(Constants.SP_COMMON_INSTITUTION_TYPE_LOAD);

            DataSet dSet = new DataSet();

            dSet = database.ExecuteDataSet(cmd);
            return dSet.Tables[0];
        }

        /// <summary>
        /// Left-pads with zeros to three characters: "7" becomes "007", "42" becomes "042", and
        /// "123" or "1234" come back unchanged. At most two zeros are added, and a null input
        /// throws NullReferenceException.
        /// </summary>
        public static string ThreeDigit(string strInput)
        {
            if (strInput.Length < 3)
            {
                if (strInput.Length < 2)
                {
                    strInput = "0" + strInput;
                }
                strInput = "0" + strInput;
            }
            return strInput;
        }

        /// <summary>
        /// Accepts only the ASCII digits '0' (48) through '9' (57), so "123" passes while "-1",
        /// "1.5" and "12a" fail at the first other character. A null input throws.
        /// </summary>
        public static bool IsNumeric(String value)
        {
            foreach (Char digit in value)
            {
                if (digit < 48 || digit > 57)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a table with exactly one row, where Rate and NumberOfSurvey are both zero. The
        /// columns get no DataType and so default to string, which stores each zero as "0".
        /// </summary>
        public static DataTable GetEmptySatisfactionDataTable()
        {
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn("Rate");
            dt.Columns.Add(dc);
            dc = new DataColumn("NumberOfSurvey");
            dt.Columns.Add(dc);
            DataRow dr = dt.NewRow();
            dr["Rate"] = 0;
            dr["NumberOfSurvey"] = 0;
            dt.Rows.Add(dr);
            return dt;
        }
    }
}
