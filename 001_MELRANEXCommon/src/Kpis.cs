/*
 * Numbered KPI kinds from 1 to 9. Members 1 to 8 share their names with the sp_ServiceLayer_
 * procedures in Constants, and member 9 pairs with the shortened Dept name.
 */
namespace MELRANEX.Common
{
    public enum Kpis
    {
        GetInstitutionBasedSatisfactionRate = 1,
        GetCityBasedSatisfactionRate        = 2,
        GetProvinceBasedSatisfactionRate    = 3,
        
        GetCityBasedSatisfactionRateList        = 4,
        GetProvinceBasedSatisfactionRateList    = 5,
        
        GetInstitutionListBasedSatisfactionRateList     = 6,
        GetCityListBasedSatisfactionRateList            = 7,
        GetInstitutionBasedSatisfactionRateMonthlyList  = 8,
        GetInstitutionDepartmentBasedSatisfactionRateList = 9
    }
}
