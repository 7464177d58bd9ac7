/*
 * Holds one page record, read and written through stored procedures named in Constants. The ID
 * constructor fills it from the load procedure. Save inserts by name and link, Update rewrites all
 * three fields by ID, and Delete removes by ID. Each of these reports success as a positive
 * affected-row count from ExecuteNonQuery.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace MELRANEX.Common
{
	public class Page
	{
		private int _pageID;
		private string _pageName;
		private string _pageLink;

		public Page(int ID)
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_PAGE_LOAD);

			db.AddInParameter(cmd, "@pintPageID", DbType.Int32, ID);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(cmd);
			// When no row matches, the object keeps its defaults: PageID 0, with a null name and
			// link.
			if (ds.Tables[0].Rows.Count > 0)
			{
				PageID = ID;
				PageName = ds.Tables[0].Rows[0]["PageName"].ToString();
				PageLink = ds.Tables[0].Rows[0]["PageLink"].ToString();
			}
			if (null != ds)
			{
				ds = null;
			}

		}

		public Page()
		{
		}

		public int PageID
		{
			get{ return _pageID; }
			set{ _pageID = value; }
		}

		public string PageName
		{
			get{ return _pageName; }
			set{ _pageName = value; }
		}

		public string PageLink
		{
			get{ return _pageLink; }
			set{ _pageLink = value; }
		}

		public bool Save()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_PAGE_INSERT);

			db.AddInParameter(cmd, "@pstrPageName", DbType.String, this.PageName);
			db.AddInParameter(cmd, "@pstrPageLink", DbType.String, this.PageLink);
			// Returns false when the procedure reports no affected rows; the new ID is not read
			// back, so PageID is unchanged after an insert.
			if(db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;

		}

		public bool Delete()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_PAGE_DELETE);


			db.AddInParameter(cmd, "@pintPageID", DbType.Int32, this.PageID);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		public bool Update()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_PAGE_UPDATE);

			db.AddInParameter(cmd, "@pintPageID", DbType.Int32, this.PageID);
			db.AddInParameter(cmd, "@pstrPageName", DbType.String, this.PageName);
			db.AddInParameter(cmd, "@pstrPageLink", DbType.String, this.PageLink);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Builds and returns a separate instance; this object is left as it was.
		/// </summary>
		public Page LoadByID(int ID)
		{
			Page page = new Page(ID);
			return page;
		}
	}
}
