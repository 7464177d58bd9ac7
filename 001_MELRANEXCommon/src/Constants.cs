/*
 * Names shared across the program: the configuration key of the connection string and the names of
 * stored procedures. The names are grouped as survey, common administration and lookup,
 * service-layer satisfaction rates and dashboard KPIs. Every field is public static and not
 * readonly, so assigning one at run time changes it for every later caller in the application
 * domain. Callers such as CommonFactory pass these strings to GetStoredProcCommand.
 */
using System.Security.Cryptography;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace MELRANEX.Common
{
	/// <summary>
	/// Has only static members, so no instance is needed to read them.
	/// </summary>
	public class Constants
	{
        #region PUBLIC CONSTANT VALUES SECTION

        /// <summary>
        /// The key that DatabaseFactory.CreateDatabase looks up among the configured connection
        /// strings. Every CommonFactory query uses it.
        /// </summary>
        public static string CONNECTION_STRING_NAME = "ConnectionString";

        /// <summary>
        /// Survey procedures for question choices, questions, question groups, surveys, survey
        /// departments and instance answers. Most follow the Insert, UpdateByID, DeleteByID and
        /// LoadByID naming. A value must match a database procedure name exactly, so renaming a
        /// field is harmless, but changing a string has to follow the database.
        /// </summary>
        public static string SP_SURVEY_QUESTION_CHOICE_UPDATE = "sp_Survey_QuestionChoiceUpdateByID";
        public static string SP_SURVEY_QUESTION_CHOICE_DELETE = "sp_Survey_QuestionChoiceDeleteByID";
        public static string SP_SURVEY_QUESTION_CHOICE_INSERT = "sp_Survey_QuestionChoiceInsert";
        public static string SP_SURVEY_QUESTION_CHOICE_LOAD = "sp_Survey_QuestionChoiceLoadByID";
        public static string SP_SURVEY_QUESTION_LOAD = "sp_Survey_QuestionLoadByID";
        public static string SP_SURVEY_QUESTION_DELETE = "sp_Survey_QuestionDeleteByID";
        public static string SP_SURVEY_QUESTION_CHOICE_LOAD_BY_QUESTION_ID = "sp_Survey_QuestionChoiceLoadByQuestionID";
        public static string SP_SURVEY_QUESTION_INSERT = "sp_Survey_QuestionInsert";
        public static string SP_SURVEY_QUESTION_UPDATE = "sp_Survey_QuestionUpdateByID";
        public static string SP_SURVEY_INSTANCE_QUESTION_ANSWER_LOAD = "sp_Survey_InstanceQuestionAnswerLoadByID";
        public static string SP_SURVEY_QUESTION_GROUP_LOAD = "sp_Survey_QuestionGroupLoadByID";
        public static string SP_SURVEY_QUESTION_GROUP_DELETE = "sp_Survey_QuestionGroupDeleteByID";
        public static string SP_SURVEY_QUESTION_LOAD_BY_GROUP_ID = "sp_Survey_QuestionLoadByGroupID";
        public static string SP_SURVEY_QUESTION_GROUP_INSERT = "sp_Survey_QuestionGroupInsert";
        public static string SP_SURVEY_QUESTION_GROUP_UPDATE = "sp_Survey_QuestionGroupUpdateByID";
        public static string SP_SURVEY_QUESTION_GROUP_LOAD_BY_SURVEY_TYPE = "sp_Survey_QuestionGroupLoadBySurveyType";
        /// <summary>
        /// The field says SURVEY_INSTANCE, but the value loads a survey by ID. Look up the string,
        /// not the field name, when tracing a call.
        /// </summary>
        public static string SP_SURVEY_SURVEY_INSTANCE_LOAD = "sp_Survey_SurveyLoadByID";
        public static string SP_SURVEY_SURVEY_DEPARTMENT_LOAD_BY_SURVEY_ID = "sp_Survey_SurveyDepartmentLoadBySurveyID";
        public static string SP_SURVEY_SURVEY_DELETE = "sp_Survey_SurveyDeleteByID";
        public static string SP_SURVEY_SURVEY_INSERT = "sp_Survey_SurveyInsert";
        public static string SP_SURVEY_SURVEY_DEPARTMENT_INSERT = "sp_Survey_SurveyDepartmentInsert";
        public static string SP_SURVEY_INSTANCE_QUESTION_ANSWER_INSERT = "sp_Survey_InstanceQuestionAnswerInsert";
        public static string SP_SURVEY_SURVEY_UPDATE = "sp_Survey_SurveyUpdateByID";
        /// <summary>
        /// Deletes the department links by survey ID rather than by link ID.
        /// SP_SURVEY_SURVEY_DEPARTMENT_INSERT adds them back.
        /// </summary>
        public static string SP_SURVEY_SURVEY_DEPARTMENT_DELETE_BY_SURVEY_ID = "sp_Survey_SurveyDepartmentDeleteBySurveyID";
        public static string SP_SURVEY_INSTANCE_QUESTION_ANSWER_UPDATE = "sp_Survey_InstanceQuestionAnswerUpdateByID";

        /// <summary>
        /// CommonFactory.GetDepartmentListAll runs this without parameters.
        /// </summary>
        public static string SP_COMMON_DEPARTMENT_LOADALL = "sp_Common_DepartmentLoadAll";
        public static string SP_COMMON_INSTITUTION_HIERARCHY_LOAD = "sp_Common_InstitutionHierarchyDetailLoadByID";

        /// <summary>
        /// Procedures for pages, roles and users. The relation names differ between fields and
        /// values: ROLE_PAGES_LOAD_BY_ROLE_ID maps to sp_Common_RolePagesLoadByID, and
        /// USER_ROLES_LOAD_BY_USER_ID maps to sp_Common_UsersRolesLoadByID.
        /// </summary>
        public static string SP_COMMON_PAGE_LOAD = "sp_Common_PageLoadByID";
        public static string SP_COMMON_PAGE_DELETE = "sp_Common_PageDeleteByID";
        public static string SP_COMMON_PAGE_UPDATE = "sp_Common_PageUpdateByID";
        public static string SP_COMMON_PAGE_INSERT = "sp_Common_PageInsert";
        public static string SP_COMMON_ROLE_LOAD = "sp_Common_RoleLoadByID";
        public static string SP_COMMON_ROLE_DELETE = "sp_Common_RoleDeleteByID";
        public static string SP_COMMON_ROLE_UPDATE = "sp_Common_RoleUpdateByID";
        public static string SP_COMMON_ROLE_INSERT = "sp_Common_RoleInsert";
        public static string SP_COMMON_ROLE_PAGES_LOAD_BY_ROLE_ID = "sp_Common_RolePagesLoadByID";
        public static string SP_COMMON_USER_LOAD = "sp_Common_UsersLoadByID";
        public static string SP_COMMON_USER_DELETE = "sp_Common_UsersDeleteByID";
        public static string SP_COMMON_USER_UPDATE = "sp_Common_UsersUpdateByID";
        public static string SP_COMMON_USER_INSERT = "sp_Common_UsersInsert";
        public static string SP_COMMON_USER_ROLES_LOAD_BY_USER_ID = "sp_Common_UsersRolesLoadByID";
        public static string SP_COMMON_USER_PAGES_LOAD_BY_USER_ID = "sp_Common_UsersPagesLoadByID";
        public static string SP_COMMON_USER_LOAD_BY_USERNAME_PASSWORD = "sp_Common_UsersLoadByUsernamePassword";
        /// <summary>
        /// The two Insert procedures here pair with the two delete procedures below. Those delete
        /// by role ID and by user ID, not by single row.
        /// </summary>
        public static string SP_COMMON_ROLE_PAGES_INSERT = "sp_Common_RolePagesInsert";
        public static string SP_COMMON_USER_ROLES_INSERT = "sp_Common_UserRolesInsert";
        public static string SP_COMMON_ROLE_PAGES_DELETE = "sp_Common_RolePagesDeleteByRoleID";
        public static string SP_COMMON_USER_ROLES_DELETE = "sp_Common_UserRolesDeleteByUserID";
        public static string SP_COMMON_USER_LOGIN_DATE_UPDATE = "sp_Common_UserLoginDateUpdateByID";
        /// <summary>
        /// The field says LOCK_CONTROL, but the value names a procedure that sets the locked state
        /// by username.
        /// </summary>
        public static string SP_COMMON_USER_LOCK_CONTROL = "sp_Common_UsersSetLockedByUsername";

        /// <summary>
        /// Despite the SP_SURVEY_SURVEY prefix, both values point at sp_Survey_Instance procedures.
        /// </summary>
        public static string SP_SURVEY_SURVEY_LOAD_BY_INSTITUTION_ID = "sp_Survey_InstanceLoadByInstitutionID";
        public static string SP_SURVEY_SURVEY_AVERAGE_TOTAL_POINT = "sp_Survey_InstanceAverageTotalPointLoadByInstitutionIDSurveyType";
        
        /// <summary>
        /// Lookup procedures run by CommonFactory. The LoadAll ones take no parameter, and the By
        /// ones take a single Int32 ID.
        /// </summary>
        public static string SP_COMMON_INSTITUTION_DETAIL_LOAD = "sp_Common_InstitutionDetailLoadAll";
        public static string SP_COMMON_INSTITUTION_LOAD_BY_DISTRICT = "sp_Common_InstitutionLoadByDistrictID";
        public static string SP_COMMON_INSTITUTION_LOAD = "sp_Common_InstitutionLoadAll";
        public static string SP_COMMON_CITY_LOAD = "sp_Common_CityLoadAll";
        public static string SP_COMMON_PROVINCE_LOAD = "sp_Common_ProvinceLoadAll";
        public static string SP_COMMON_DISTRICT_LOAD = "sp_Common_DistrictLoadAll";
        public static string SP_COMMON_DISTRICT_LOAD_BY_PROVINCE = "sp_Common_DistrictLoadByProvinceID";
        public static string SP_COMMON_PROVINCE_LOAD_BY_CITY = "sp_Common_ProvinceLoadByCityID";

        /// <summary>
        /// Service-layer satisfaction procedures. Each value's suffix after sp_ServiceLayer_
        /// matches a Kpis member name for members 1 to 8. INST in a field name stands for
        /// Institution in the value.
        /// </summary>
        public static string SP_SERVICE_GET_INSTITUTION_BASED_SATISFACTION_RATE = "sp_ServiceLayer_GetInstitutionBasedSatisfactionRate";
        public static string SP_SERVICE_GET_CITY_BASED_SATISFACTION_RATE = "sp_ServiceLayer_GetCityBasedSatisfactionRate";
        public static string SP_SERVICE_GET_PROVINCE_BASED_SATISFACTION_RATE = "sp_ServiceLayer_GetProvinceBasedSatisfactionRate";
        public static string SP_SERVICE_GET_CITY_BASED_SATISFACTION_RATE_LIST = "sp_ServiceLayer_GetCityBasedSatisfactionRateList";
        public static string SP_SERVICE_GET_PROVINCE_BASED_SATISFACTION_RATE_LIST = "sp_ServiceLayer_GetProvinceBasedSatisfactionRateList";
        public static string SP_SERVICE_GET_INST_LIST_BASED_SATISFACTION_RATE_LIST = "sp_ServiceLayer_GetInstitutionListBasedSatisfactionRateList";
        public static string SP_SERVICE_GET_CITY_LIST_BASED_SATISFACTION_RATE_LIST = "sp_ServiceLayer_GetCityListBasedSatisfactionRateList";
        public static string SP_SERVICE_GET_INST_BASED_SATISFACTION_RATE_MONTHLY_LIST = "sp_ServiceLayer_GetInstitutionBasedSatisfactionRateMonthlyList";
        /// <summary>
        /// Has no matching Kpis member, unlike the other service-layer names.
        /// </summary>
        public static string SP_SERVICE_GET_SURVEY_LIST_BY_INSTITUTION_ID = "sp_ServiceLayer_GetSurveyListLoadByInstitutionID";

        /// <summary>
        /// Create, load, update and delete procedures for KPI types and KPIs. Procedure names do
        /// not always keep the field's plural: KPI_TYPE_LOAD maps to sp_Dashboard_KpiTypesLoadByID.
        /// </summary>
        public static string SP_DASHBOARD_KPI_TYPE_LOAD = "sp_Dashboard_KpiTypesLoadByID";
        public static string SP_DASHBOARD_KPI_TYPE_INSERT = "sp_Dashboard_KpiTypeInsert";
        public static string SP_DASHBOARD_KPI_TYPE_UPDATE = "sp_Dashboard_KpiTypeUpdateByID";
        public static string SP_DASHBOARD_KPI_TYPE_DELETE = "sp_Dashboard_KpiTypeDeleteByID";
        public static string SP_DASHBOARD_KPI_LOAD = "sp_Dashboard_KpiLoadByID";
        public static string SP_DASHBOARD_KPI_INSERT = "sp_Dashboard_KpiInsert";
        public static string SP_DASHBOARD_KPI_UPDATE = "sp_Dashboard_KpiUpdateByID";
        public static string SP_DASHBOARD_KPI_DELETE = "sp_Dashboard_KpiDeleteByID";
        /// <summary>
        /// The field says DASHBOARD_KPIS, but the value is sp_Dashboard_UserKpiLoadByUserID.
        /// </summary>
        public static string SP_DASHBOARD_DASHBOARD_KPIS_LOAD_BY_USER_ID = "sp_Dashboard_UserKpiLoadByUserID";

        /// <summary>
        /// CommonFactory.GetInstitutionTypeListAll runs this without parameters.
        /// </summary>
        public static string SP_COMMON_INSTITUTION_TYPE_LOAD = "sp_Common_InstitutionTypeLoadAll";

        /// <summary>
        /// Institution and department satisfaction list, matching
        /// Kpis.GetInstitutionDepartmentBasedSatisfactionRateList (9). "Dept" keeps the name within
        /// the 64 characters that a MariaDB procedure name may have.
        /// </summary>
        public static string SP_SERVICE_GET_INST_DEPT_BASED_SATISFACTION_RATE_LIST = "sp_ServiceLayer_GetInstitutionDeptBasedSatisfactionRateList";
        #endregion
    }
}
