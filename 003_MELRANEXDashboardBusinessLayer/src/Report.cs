/*
 * Fetches report data for a KPI from the Service class in the WebService namespace. The Kpis value
 * chooses the service method, and that method's arguments are read by position from Parameters.
 * Each branch converts the loose parameters to the types the method takes, calls it, and keeps
 * only the first table of the returned DataSet. The caller must therefore know how many arguments
 * each KPI needs and in what order to pass them.
 */
using System;
using System.Data;
using MELRANEX.Dashboard.BusinessLayer.WebService;
using MELRANEX.Common;

namespace MELRANEX.Dashboard.BusinessLayer
{
    public class Report
    {
        /// <summary>
        /// Returns an empty DataTable with no columns when the value has no case, when the service
        /// returns null, or when the DataSet holds no tables. Callers can test Rows.Count rather
        /// than null.
        /// </summary>
        public static DataTable LoadData(Kpis Kpi, params object[] Parameters)
        {
            DataSet _DataSet;
            DataTable _DataTable = new DataTable();
            Service _Service = new Service();
            // Each case assigns _DataTable only on success, so a failed branch leaves the empty
            // table created above.
            switch (Kpi)
            {
                case Kpis.GetInstitutionBasedSatisfactionRate:
                    // Five integer arguments are read from Parameters[0] to [4]. Fewer elements
                    // throw IndexOutOfRangeException, and extra ones are ignored. A string such as
                    // "12" becomes 12 through Convert.ToInt32.
                    _DataSet = _Service.GetInstitutionBasedSatisfactionRate(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetCityBasedSatisfactionRate:
                    _DataSet = _Service.GetCityBasedSatisfactionRate(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetProvinceBasedSatisfactionRate:
                    _DataSet = _Service.GetProvinceBasedSatisfactionRate(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetCityBasedSatisfactionRateList:
                    // The city and province List variants take a sixth integer, so Parameters
                    // needs at least six elements.
                    _DataSet = _Service.GetCityBasedSatisfactionRateList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]), Convert.ToInt32(Parameters[5]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetProvinceBasedSatisfactionRateList:
                    _DataSet = _Service.GetProvinceBasedSatisfactionRateList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]), Convert.ToInt32(Parameters[5]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetInstitutionListBasedSatisfactionRateList:
                    // Parameters[2] goes through Convert.ToString rather than Convert.ToInt32, so
                    // it may hold text; the other four arguments stay integers.
                    _DataSet = _Service.GetInstitutionListBasedSatisfactionRateList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToString(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetCityListBasedSatisfactionRateList:
                    // Uses the same string third argument as the institution list case, but takes
                    // six arguments in all.
                    _DataSet = _Service.GetCityListBasedSatisfactionRateList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToString(Parameters[2]), Convert.ToInt32(Parameters[3]), Convert.ToInt32(Parameters[4]), Convert.ToInt32(Parameters[5]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
                case Kpis.GetInstitutionBasedSatisfactionRateMonthlyList:
                    // The monthly and department cases read only four integers, Parameters[0] to
                    // [3].
                    _DataSet = _Service.GetInstitutionBasedSatisfactionRateMonthlyList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;

                case Kpis.GetInstitutionDepartmentBasedSatisfactionRateList:
                    _DataSet = _Service.GetInstitutionDepartmentBasedSatisfactionRateList(Convert.ToInt32(Parameters[0]), Convert.ToInt32(Parameters[1]), Convert.ToInt32(Parameters[2]), Convert.ToInt32(Parameters[3]));
                    if (_DataSet != null && _DataSet.Tables.Count > 0)
                    {
                        _DataTable = _DataSet.Tables[0];
                    }

                    break;
            }
            // Only Tables[0] is kept; any further tables the service returns are dropped.
            return _DataTable;
        }
    }
}
