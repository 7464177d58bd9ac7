/*
 * Maps one KPI type row to an object and back through stored procedures on the configured
 * connection. The ID constructor loads a row, while the parameterless one starts an empty object
 * for Save. Update and Delete act on the row named by KpiTypeID. Each method creates its own
 * Database object, so no connection state is kept between calls.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using MELRANEX.Common;

namespace MELRANEX.Dashboard.BusinessLayer
{
    public class KpiType
    {
        #region Private Variables

        private int _kpiTypeID;
        private string _kpiTypeName;

        #endregion

        #region Constructors

        /// <summary>
        /// If the procedure returns no rows, the fields keep their defaults: KpiTypeID 0 and a null
        /// KpiTypeName. Callers can check KpiTypeID to see whether the lookup found anything.
        /// </summary>
        public KpiType(int ID)
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_KPI_TYPE_LOAD);

            Database.AddInParameter(Command, "@pintKpiTypeID", DbType.Int32, ID);

            DataSet Result = new DataSet();
            Result = Database.ExecuteDataSet(Command);

            if (Result.Tables[0].Rows.Count > 0)
            {
                KpiTypeID = ID;
                KpiTypeName = Result.Tables[0].Rows[0]["KpiTypeName"].ToString();
            }

            if (null != Result)
            {
                Result = null;
            }
        }

        public KpiType()
        { }

        #endregion 

        #region Public Properties

        public int KpiTypeID
        {
            get { return _kpiTypeID; }
            set { _kpiTypeID = value; }
        }

        public string KpiTypeName
        {
            get { return _kpiTypeName; }
            set { _kpiTypeName = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts using only the name. The new row's ID is not read back, so this object's
        /// KpiTypeID is unchanged after saving.
        /// </summary>
        public bool Save()
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_KPI_TYPE_INSERT);

            Database.AddInParameter(Command, "@pstrKpiTypeName", DbType.String, KpiTypeName);

            // Success means at least one affected row; a reported count of 0 or -1 gives false.
            if (Database.ExecuteNonQuery(Command) > 0)
            {
                return true;
            }
            else
                return false;
        }

        public bool Update()
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_KPI_TYPE_UPDATE);

            Database.AddInParameter(Command, "@pintKpiTypeID", DbType.Int32, KpiTypeID);
            Database.AddInParameter(Command, "@pstrKpiTypeName", DbType.String, KpiTypeName);

            if (Database.ExecuteNonQuery(Command) > 0)
            {
                return true;
            }
            else
                return false;
        }

        public bool Delete()
        {
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_KPI_TYPE_DELETE);

            Database.AddInParameter(Command, "@pintKpiTypeID", DbType.Int32, KpiTypeID);

            if (Database.ExecuteNonQuery(Command) > 0)
            {
                return true;
            }
            else
                return false;
        }
        #endregion

        #region Load Methods

        /// <summary>
        /// Returns a new object and leaves this instance untouched, so an existing instance is
        /// needed only to reach the method.
        /// </summary>
        public KpiType LoadByID(int ID)
        {
            KpiType KpiType = new KpiType(ID);
            return KpiType;
        }

        #endregion

    }
}
