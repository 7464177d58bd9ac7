/*
 * Holds a role and the pages granted to it, stored through stored procedures. Loading by ID reads
 * the role row and then loads one Page for each linked page ID. Save inserts the role, takes its
 * new ID and then inserts one role-page link for each entry in Pages. Update rewrites the role row
 * and replaces all its links by deleting and reinserting them. Both stop and return false at the
 * first call that fails its row-count check.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Collections;

namespace MELRANEX.Common
{
	public class Role
	{
		private int _roleID;
		private string _roleName;
		private string _roleDescription;
		/// <summary>
		/// Pages are keyed by PageID, and each value is a Page; SaveRolePages casts every value to
		/// Page.
		/// </summary>
		private Hashtable _pages;

		public Role(int ID)
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_LOAD);

			db.AddInParameter(cmd, "@pintRoleID", DbType.Int32, ID);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(cmd);
			// RoleID must be set before LoadPagesByID runs, because that query reads this.RoleID;
			// with no matching row, Pages stays null.
			if (ds.Tables[0].Rows.Count > 0)
			{
				RoleID = ID;
				RoleName = ds.Tables[0].Rows[0]["RoleName"].ToString();
				RoleDescription = ds.Tables[0].Rows[0]["RoleDescription"].ToString();
				Pages = LoadPagesByID();
			}
			if (null != ds)
			{
				ds = null;
			}
		}

		public Role()
		{
		}

		public int RoleID
		{
			get{ return _roleID; }
			set{ _roleID = value; }
		}

		public string RoleName
		{
			get{ return _roleName; }
			set{ _roleName = value; }
		}

		public string RoleDescription
		{
			get{ return _roleDescription; }
			set{ _roleDescription = value; }
		}

		public Hashtable Pages
		{
			get{ return _pages; }
			set{ _pages = value; }
		}

		public bool Save()
		{
			int roleID = 0;

			roleID = this.SaveRoleInfo();
			// An ID of 0 or less means the insert failed, so no links are written; otherwise
			// RoleID takes the new ID before the link inserts read it.
			if (roleID > 0)
			{
				this.RoleID = roleID;
				return this.SaveRolePages();
			}
			else
				return false;
		}

		public bool Delete()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_DELETE);

			db.AddInParameter(cmd, "@pintRoleID", DbType.Int32, this.RoleID);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
			    return false;
		}

		public bool Update()
		{
			if (this.UpdateRoleInfo())
			{
				// Links are replaced only after the role row update affects at least one row.
				return this.UpdateRolePages();
			}
			else
				return false;
		}

		public Role LoadByID(int ID)
		{
			Role role = new Role(ID);
			return role;
		}

		/// <summary>
		/// Runs one Page load query for each linked row, so a role with 5 pages costs 6 database
		/// calls. It returns an empty Hashtable, not null, when the role has no pages;
		/// Hashtable.Add throws if two rows share a PageID.
		/// </summary>
		public Hashtable LoadPagesByID()
		{
			Page page;
			Hashtable pages;
			DataSet ds;
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_PAGES_LOAD_BY_ROLE_ID);

			db.AddInParameter(cmd, "@pintRoleID", DbType.Int32, this.RoleID);
			ds = new DataSet();
			pages = new Hashtable();
			page = new Page();
			ds = db.ExecuteDataSet(cmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					page = new Page(Convert.ToInt32(dr["PageID"].ToString()));
					pages.Add(page.PageID, page);
				}
			}
			if (null != ds)
			{
				ds = null;
			}
			if (null != page)
			{
				page = null;
			}
			return pages;
		}

		private int SaveRoleInfo()
		{
			int roleID = 0;

			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_INSERT);

			db.AddInParameter(cmd, "@pstrRoleName", DbType.String, this.RoleName);
			db.AddInParameter(cmd, "@pstrRoleDescription", DbType.String, this.RoleDescription);
			// The insert procedure's scalar result is taken as the new role ID.
			roleID = Convert.ToInt32(db.ExecuteScalar(cmd));
			return roleID;			
		}

		private bool SaveRolePages()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd;
			// Pages must be non-null here; an empty table inserts nothing and returns true. A
			// failed link insert returns false at once, and links inserted before it remain.
			foreach (DictionaryEntry de in this.Pages)
			{
				cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_PAGES_INSERT);
				db.AddInParameter(cmd, "@intRoleID",  DbType.Int32, this.RoleID);
				db.AddInParameter(cmd, "@intPageID", DbType.Int32, ((Page)de.Value).PageID);
				if (db.ExecuteNonQuery(cmd) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		private bool  UpdateRoleInfo()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_UPDATE);

			db.AddInParameter(cmd, "@pintRoleID", DbType.Int32, this.RoleID);
			db.AddInParameter(cmd, "@pstrRoleName",  DbType.String, this.RoleName);
			db.AddInParameter(cmd, "@pstrRoleDescription", DbType.String, this.RoleDescription);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		private bool UpdateRolePages()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_ROLE_PAGES_DELETE);
			db.AddInParameter(cmd, "@pintRoleID", DbType.Int32, this.RoleID);		
			// Zero deleted rows still counts as success, so a role that had no links can still be
			// updated.
			if(db.ExecuteNonQuery(cmd) >= 0)
			{
				return this.SaveRolePages();
			}
			else
				return false;
		}
	}
}
