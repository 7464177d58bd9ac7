/*
 * Runs one satisfaction-rate stored procedure per method and returns the procedure's whole DataSet
 * to the caller, picking no table from it. Each call builds its own Database from the configured
 * connection string, so the methods share no state and may be called in any order. The parameter
 * names here must match the ones each procedure declares. Range, list and ID arguments pass
 * through unchecked, so empty or out-of-range values reach the database as they are.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MELRANEX.Common;

namespace MELRANEX.Dashboard.BusinessLayer.WebService
{
    /// <summary>
    /// The application's service layer: each method runs its SP_SERVICE_GET_* procedure directly
    /// and returns the whole DataSet, since no service host exists to call.
    /// </summary>
    public class Service
    {
        #region Public Methods

        /// <summary>
        /// Rate for one institution over a month span within a single year. StartMonth and EndMonth
        /// are sent as given, with no check that they lie in 1 to 12 or that start comes before
        /// end.
        /// </summary>
        public DataSet GetInstitutionBasedSatisfactionRate(int InstitutionID, int SurveyType, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_INSTITUTION_BASED_SATISFACTION_RATE);

            Database.AddInParameter(Command, "@pintInstitutionID", DbType.Int32, InstitutionID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Same shape as the institution rate, but keyed by city ID, so the procedure rather than
        /// this code decides which institutions count toward the city.
        /// </summary>
        public DataSet GetCityBasedSatisfactionRate(int CityID, int SurveyType, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_CITY_BASED_SATISFACTION_RATE);

            Database.AddInParameter(Command, "@pintCityID", DbType.Int32, CityID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Province counterpart of the city rate; only the ID parameter's name and the procedure
        /// constant differ.
        /// </summary>
        public DataSet GetProvinceBasedSatisfactionRate(int ProvinceID, int SurveyType, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_PROVINCE_BASED_SATISFACTION_RATE);

            Database.AddInParameter(Command, "@pintProvinceID", DbType.Int32, ProvinceID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Adds an institution-type filter to the city query. The procedure returns one row per
        /// sub-area rather than a single total, which is why the method name ends in List.
        /// </summary>
        public DataSet GetCityBasedSatisfactionRateList(int CityID, int InstitutionTypeID, int SurveyType, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_CITY_BASED_SATISFACTION_RATE_LIST);

            Database.AddInParameter(Command, "@pintCityID", DbType.Int32, CityID);
            Database.AddInParameter(Command, "@pintInstitutionTypeID", DbType.Int32, InstitutionTypeID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Province version of the list query with the same institution-type filter; the argument
        /// order matches the city variant, so the two can be swapped by changing only the first ID.
        /// </summary>
        public DataSet GetProvinceBasedSatisfactionRateList(int ProvinceID, int InstitutionTypeID, int SurveyType, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_PROVINCE_BASED_SATISFACTION_RATE_LIST);

            Database.AddInParameter(Command, "@pintProvinceID", DbType.Int32, ProvinceID);
            Database.AddInParameter(Command, "@pintInstitutionTypeID", DbType.Int32, InstitutionTypeID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Argument order differs from the methods above: SurveyType and Year come before the ID
        /// list. The list is a comma-joined string such as "12,15", sent whole as one String
        /// parameter; nothing here splits or validates it.
        /// </summary>
        public DataSet GetInstitutionListBasedSatisfactionRateList(int SurveyType, int Year, string InstitutionIDList, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_INST_LIST_BASED_SATISFACTION_RATE_LIST);

            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pstrInstitutionIDList", DbType.String, InstitutionIDList);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// The institution type comes first here and Year follows the city list. Callers that reuse
        /// the order of another method will bind values to the wrong parameters without any error
        /// in this code.
        /// </summary>
        public DataSet GetCityListBasedSatisfactionRateList(int InstitutionTypeID, int SurveyType, string CityIDList, int Year, int StartMonth, int EndMonth)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_CITY_LIST_BASED_SATISFACTION_RATE_LIST);

            Database.AddInParameter(Command, "@pintInstitutionTypeID", DbType.Int32, InstitutionTypeID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pstrCityIDList", DbType.String, CityIDList);
            Database.AddInParameter(Command, "@pintYear", DbType.Int32, Year);
            Database.AddInParameter(Command, "@pintStartMonth", DbType.Int32, StartMonth);
            Database.AddInParameter(Command, "@pintEndMonth", DbType.Int32, EndMonth);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Takes a year span instead of a single year with a month span, so the procedure receives
        /// no month bounds at all.
        /// </summary>
        public DataSet GetInstitutionBasedSatisfactionRateMonthlyList(int InstitutionID, int SurveyType, int StartYear, int EndYear)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_INST_BASED_SATISFACTION_RATE_MONTHLY_LIST);

            Database.AddInParameter(Command, "@pintInstitutionID", DbType.Int32, InstitutionID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintStartYear", DbType.Int32, StartYear);
            Database.AddInParameter(Command, "@pintEndYear", DbType.Int32, EndYear);

            return Database.ExecuteDataSet(Command);
        }

        /// <summary>
        /// Same year-span parameters as the monthly list, but the procedure groups the results by
        /// department.
        /// </summary>
        public DataSet GetInstitutionDepartmentBasedSatisfactionRateList(int InstitutionID, int SurveyType, int StartYear, int EndYear)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_SERVICE_GET_INST_DEPT_BASED_SATISFACTION_RATE_LIST);

            Database.AddInParameter(Command, "@pintInstitutionID", DbType.Int32, InstitutionID);
            Database.AddInParameter(Command, "@pintSurveyType", DbType.Int32, SurveyType);
            Database.AddInParameter(Command, "@pintStartYear", DbType.Int32, StartYear);
            Database.AddInParameter(Command, "@pintEndYear", DbType.Int32, EndYear);

            return Database.ExecuteDataSet(Command);
        }
        #endregion
    }
}
