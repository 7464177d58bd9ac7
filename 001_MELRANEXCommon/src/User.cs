/*
 * Holds a user account with its roles and the pages it may open, stored through stored procedures.
 * The ID constructor reads the user row, then loads Roles, which builds Role objects with their
 * own pages, and AuthorizedPages, which PublicPage.OnLoad scans to allow or refuse a request.
 * Static CheckLogin and CheckUserLock query by username without an instance. Save and Update write
 * the user row first and then its role links, following Role's insert-then-link and
 * delete-then-reinsert steps.
 */
using System;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace MELRANEX.Common
{
	public class User
	{
		private int _userID;
		private string _username;
		private string _password;
		private string _name;
		private string _surname;
		/// <summary>
		/// The date fields stay at DateTime.MinValue when the loaded column is empty, and Save and
		/// Update send that value as it is.
		/// </summary>
		private DateTime _logindate;
		private DateTime _lastLoginDate;
		private int _institutionID;
		private bool _isLocked;
		private int _falseAttemptsCount;
		/// <summary>
		/// Roles is keyed by RoleID with Role values; AuthorizedPages is keyed by PageID with Page
		/// values.
		/// </summary>
		private Hashtable _roles;
		private Hashtable _authorizedPages;

		public User(int ID)
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_LOAD);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, ID);
			DataSet ds = new DataSet();
			ds = db.ExecuteDataSet(cmd);
			// With no matching row, every field keeps its default and Roles and AuthorizedPages
			// stay null; PublicPage.OnLoad treats a null AuthorizedPages as unauthorized.
			if (ds.Tables[0].Rows.Count > 0)
			{
				UserID = ID;
				Username = ds.Tables[0].Rows[0]["Username"].ToString();
				Password = ds.Tables[0].Rows[0]["Password"].ToString();
				Name = ds.Tables[0].Rows[0]["Name"].ToString();
				Surname = ds.Tables[0].Rows[0]["Surname"].ToString();

				// A database NULL becomes an empty string through ToString, so these checks leave
				// nullable columns at their defaults instead of passing them to Convert.
				if (ds.Tables[0].Rows[0]["LoginDate"].ToString() !="")
				{
					LoginDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["LoginDate"].ToString());
				}
				if (ds.Tables[0].Rows[0]["LastLoginDate"].ToString() !="")
				{
					LastLoginDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastLoginDate"].ToString());
				}
				if (ds.Tables[0].Rows[0]["InstitutionID"].ToString() !="")
				{
					InstitutionID = Convert.ToInt32(ds.Tables[0].Rows[0]["InstitutionID"].ToString());
				}
				// IsLocked and FalseAttemptsCount are parsed without an empty check, so those
				// columns must hold values, such as "True" or "False" for the flag.
				IsLocked = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsLocked"].ToString());
				FalseAttemptsCount = Convert.ToInt32(ds.Tables[0].Rows[0]["FalseAttemptsCount"].ToString());
				// UserID was set above and both loaders read it, so they must run after that
				// assignment.
				Roles = LoadRolesByID();
				AuthorizedPages = LoadAuthorizedPagesByID();
			}
			if (null != ds)
			{
				ds = null;
			}
		}

		public User()
		{
		}

		public int InstitutionID
		{
			get{ return _institutionID; }
			set{ _institutionID = value; }
		}

		public bool IsLocked
		{
			get{ return _isLocked; }
			set{ _isLocked = value; }
		}

		public DateTime LastLoginDate
		{
			get{ return _lastLoginDate; }
			set{ _lastLoginDate = value; }
		}

		public DateTime LoginDate
		{
			get{ return _logindate; }
			set{ _logindate = value; }
		}
		
		public string Name
		{
			get{ return _name; }
			set{ _name = value; }
		}
		
		public string Surname
		{
			get{ return _surname; }
			set{ _surname = value; }
		}
		
		public int UserID
		{
			get{ return _userID; }
			set{ _userID = value; }
		}

		public string Username
		{
			get{ return _username; }
			set{ _username = value; }
		}

		public string Password
		{
			get{ return _password; }
			set{ _password = value; }
		}

		public int FalseAttemptsCount
		{
			get{ return _falseAttemptsCount; }
			set{ _falseAttemptsCount = value; }
		}

		public Hashtable Roles
		{
			get{ return _roles; }
			set{ _roles = value; }
		}

		public Hashtable AuthorizedPages
		{
			get{ return _authorizedPages; }
			set{ _authorizedPages = value; }
		}

		public User LoadByID(int ID)
		{
			User user = new User(ID);
			return user;
		}

		/// <summary>
		/// Returns an empty table when the user has no roles. Each row triggers a full Role load,
		/// which in turn loads that role's pages; a duplicate RoleID makes Hashtable.Add throw.
		/// </summary>
		public Hashtable LoadRolesByID()
		{
			Role role;
			Hashtable roles;
			DataSet ds;
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_ROLES_LOAD_BY_USER_ID);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);
			ds = new DataSet();
			roles = new Hashtable();
			role = new Role();
			ds = db.ExecuteDataSet(cmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				foreach(DataRow dr in ds.Tables[0].Rows)
				{
					role = new Role(Convert.ToInt32(dr["RoleID"].ToString()));
					roles.Add(role.RoleID, role);
				}
			}
			if (null != ds)
			{
				ds = null;
			}
			if (null != role)
			{
				role = null;
			}
			return roles;
		}

		/// <summary>
		/// Runs one Page query for each row linked to this UserID and keys the results by PageID;
		/// an empty result gives an empty table, not null.
		/// </summary>
		public Hashtable LoadAuthorizedPagesByID()
		{
			Page page;
			Hashtable pages;
			DataSet ds;
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_PAGES_LOAD_BY_USER_ID);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);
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

		public bool Save()
		{
			int userID = 0;

			// A returned ID of 0 or less marks a failed insert, and no role links are written
			// then. Roles must be non-null for the link step, and only role links are written, not
			// AuthorizedPages.
			userID = this.SaveUserInfo();
			if (userID > 0)
			{
				this.UserID = userID;
				return this.SaveUserRoles();
			}
			else
				return false;
		}

		public bool Delete()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_DELETE);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Role links are replaced only after the user row update affects at least one row.
		/// </summary>
		public bool Update()
		{
			if (this.UpdateUserInfo())
			{
				return this.UpdateUserRoles();
			}
			else
				return false;
		}

		/// <summary>
		/// Returns the UserID of the first row matching both username and password, or 0 when none
		/// match, so 0 means a failed login.
		/// </summary>
		public static int CheckLogin(string Username, string Password)
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_LOAD_BY_USERNAME_PASSWORD);

			db.AddInParameter(cmd, "@pstrUsername", DbType.String, Username);
			db.AddInParameter(cmd, "@pstrPassword", DbType.String, Password);
			DataSet ds = new DataSet();
			
			ds = db.ExecuteDataSet(cmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				return  Convert.ToInt32(ds.Tables[0].Rows[0]["UserID"].ToString());
			}
			else
				return 0;
		}

		private int SaveUserInfo()
		{
			int userID = 0;

			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_INSERT);

			db.AddInParameter(cmd, "@pstrUsername", DbType.String, this.Username);
			db.AddInParameter(cmd, "@pstrPassword", DbType.String, this.Password);
			db.AddInParameter(cmd, "@pstrName", DbType.String, this.Name);
			db.AddInParameter(cmd, "@pstrSurname", DbType.String, this.Surname);
			db.AddInParameter(cmd, "@pdteLoginDate", DbType.DateTime, this.LoginDate);
			db.AddInParameter(cmd, "@pdteLastLoginDate", DbType.DateTime, this.LastLoginDate);
			db.AddInParameter(cmd, "@pintInstitutionID", DbType.Int32, this.InstitutionID);
			db.AddInParameter(cmd, "@pbitIsLocked", DbType.Boolean, this.IsLocked);
			db.AddInParameter(cmd, "@pintFalseAttemptsCount", DbType.Int32, this.FalseAttemptsCount);
			// The insert procedure's scalar result is read as the new user ID.
			userID = Convert.ToInt32(db.ExecuteScalar(cmd));
			return userID;			
		}

		private bool SaveUserRoles()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd;
			// Stops at the first link insert with no affected rows and returns false, and links
			// inserted before it remain; an empty Roles returns true.
			foreach (DictionaryEntry de in this.Roles)
			{
				cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_ROLES_INSERT);
				db.AddInParameter(cmd, "@intUserID",  DbType.Int32, this.UserID);
				db.AddInParameter(cmd, "@intRoleID", DbType.Int32, ((Role)de.Value).RoleID);
				if (db.ExecuteNonQuery(cmd) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends every scalar field, so defaults left from a partial load are written back as they
		/// are.
		/// </summary>
		private bool  UpdateUserInfo()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_UPDATE);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);
			db.AddInParameter(cmd, "@pstrUsername", DbType.String, this.Username);
			db.AddInParameter(cmd, "@pstrPassword", DbType.String, this.Password);
			db.AddInParameter(cmd, "@pstrName", DbType.String, this.Name);
			db.AddInParameter(cmd, "@pstrSurname", DbType.String, this.Surname);
			db.AddInParameter(cmd, "@pdteLoginDate", DbType.DateTime, this.LoginDate);
			db.AddInParameter(cmd, "@pdteLastLoginDate", DbType.DateTime, this.LastLoginDate);
			db.AddInParameter(cmd, "@pintInstitutionID", DbType.Int32, this.InstitutionID);
			db.AddInParameter(cmd, "@pbitIsLocked", DbType.Boolean, this.IsLocked);
			db.AddInParameter(cmd, "@pintFalseAttemptsCount", DbType.Int32, this.FalseAttemptsCount);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		private bool UpdateUserRoles()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_ROLES_DELETE);
			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);		
			// Deleting zero links is accepted, so a user who had no roles can still be updated
			// before the links are reinserted.
			if(db.ExecuteNonQuery(cmd) >= 0)
			{
				return this.SaveUserRoles();
			}
			else
				return false;
		}

		/// <summary>
		/// Writes only LoginDate for this UserID, using whatever value the property currently
		/// holds, so set it before calling; returns true when at least one row changed.
		/// </summary>
		public bool UpdateLoginDate()
		{
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_LOGIN_DATE_UPDATE);

			db.AddInParameter(cmd, "@pintUserID", DbType.Int32, this.UserID);
			db.AddInParameter(cmd, "@pdteLoginDate", DbType.DateTime, this.LoginDate);
			if (db.ExecuteNonQuery(cmd) > 0)
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns the procedure's scalar as an int, or 0 when it comes back as database NULL,
		/// which ToString turns into an empty string.
		/// </summary>
		public static int CheckUserLock(string Username)
		{
			int falseAttemptsCount = 0;
			Database db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand cmd = db.GetStoredProcCommand(Constants.SP_COMMON_USER_LOCK_CONTROL);

			db.AddInParameter(cmd, "@pstrUsername", DbType.String, Username);
			if (db.ExecuteScalar(cmd).ToString() != "")
			{
				falseAttemptsCount = Convert.ToInt32(db.ExecuteScalar(cmd));
			}
			return falseAttemptsCount;

		}
	}
}
