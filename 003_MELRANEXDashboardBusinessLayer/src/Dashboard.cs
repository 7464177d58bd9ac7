/*
 * Loads the KPIs shown on one user's dashboard. The constructor stores the user ID and then calls
 * a stored procedure with it as the only parameter. One Kpi is built per returned row and placed
 * in a SortedList keyed by KpiID. UserID must therefore be set before LoadKpis runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Collections;
using MELRANEX.Common;

namespace MELRANEX.Dashboard.BusinessLayer
{
    public class Dashboard
    {
        #region Private Variables

        SortedList _kpis;
        int _userID;

        #endregion

        #region Constructors

        public Dashboard(int UserID)
        {
            this.UserID = UserID;
            // Kpis is null, not an empty list, when the procedure returns no rows for the user, so
            // callers must check it before iterating.
            Kpis = LoadKpis();
        }

        #endregion

        #region Public Properties

        public SortedList Kpis
        {
            get { return _kpis; }
            set { _kpis = value; }
        }

        public int UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }        
        #endregion

        #region Private Methods

        /// <summary>
        /// The keys are integers, so the list iterates in ascending KpiID order. A KpiID returned
        /// twice makes SortedList.Add throw an ArgumentException.
        /// </summary>
        private SortedList LoadKpis()
        {
            Kpi Kpi;
            SortedList TempSortedList = new SortedList();
            Database Database = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand Command = Database.GetStoredProcCommand(Constants.SP_DASHBOARD_DASHBOARD_KPIS_LOAD_BY_USER_ID);

            Database.AddInParameter(Command, "@pintUserID", DbType.Int32, UserID);

            DataSet Result = new DataSet();
            Result = Database.ExecuteDataSet(Command);

            if (Result.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow Row in Result.Tables[0].Rows)
                {
                    Kpi = new Kpi(Convert.ToInt32(Row["KpiID"].ToString()));
                    TempSortedList.Add(Convert.ToInt32(Row["KpiID"].ToString()), Kpi);
                }
            }

            if (null != Result)
            {
                Result = null;
            }

            if (TempSortedList != null && TempSortedList.Count > 0)
            {
                return TempSortedList;
            }
            else
                return null;
        }
        #endregion
    }
}
