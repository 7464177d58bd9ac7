/*
 * Loads one indicator row by ID with the dashboard KPI load procedure and exposes its ID, name and
 * type. The constructor fills the properties from the first row of the first result table. It
 * builds the type with a second database load through the KpiType constructor. When no row comes
 * back, the properties keep their defaults: 0, null and null.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using MELRANEX.Common;

namespace MELRANEX.Dashboard.BusinessLayer
{
    /// <summary>
    /// Wraps one indicator row; its KpiID is the value of the indicator's Kpis member.
    /// </summary>
    public class Kpi
    {
        #region Private Variables

        private int _kpiID;
        private string _kpiName;
        private KpiType _kpiType;

        #endregion

        #region Constructors

        public Kpi(int ID)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_KPI_LOAD);

            Database.AddInParameter(Command, "@pintKpiID", DbType.Int32, ID);

            DataSet Result = new DataSet();
            Result = Database.ExecuteDataSet(Command);

            if (Result.Tables[0].Rows.Count > 0)
            {
                // KpiID is taken from the argument rather than from the row, and only when a row
                // was found.
                KpiID = ID;
                KpiName = Result.Tables[0].Rows[0]["KpiName"].ToString();
                KpiType = new KpiType(Convert.ToInt32(Result.Tables[0].Rows[0]["KpiTypeID"].ToString()));
            }

            if (null != Result)
            {
                Result = null;
            }
        }

        #endregion

        #region Public Properties

        public int KpiID
        {
            get { return _kpiID; }
            set { _kpiID = value; }
        }

        public string KpiName
        {
            get { return _kpiName; }
            set { _kpiName = value; }
        }

        public KpiType KpiType
        {
            get { return _kpiType; }
            set { _kpiType = value; }
        }

        #endregion
    }
}
