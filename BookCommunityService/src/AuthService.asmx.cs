/*
 * Issues login tickets for a web service and uses them to read and change user records held in SQL
 * Server through stored procedures. GetAuthorizationTicket authenticates, encrypts a forms ticket
 * that carries the user ID, and caches it. GetUserInfo and ChangePassword first pass the ticket
 * through IsTicketValid, then decrypt it to recover the ID. InsertUser needs no ticket, and every
 * method uses the one connection built in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.Services;
using Microsoft.ApplicationBlocks.Data;
using BookCommunityClient.AuthWS;

namespace BookCommunityService
{
	/// <summary>
	/// Summary description for AuthService.
	/// </summary>
	[WebService(Namespace="http://www.BookCommunity.org")]
	public class AuthService : System.Web.Services.WebService
	{
		/// <summary>
		/// Built once per service instance from the dbConn.ConnectionString app setting; each web
		/// method closes it in a finally block so it is not left open whether the call succeeds or
		/// throws.
		/// </summary>
		internal SqlConnection dbConn;
		private System.ComponentModel.IContainer components = null;
	
		public AuthService()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			AppSettingsReader AppReader = new AppSettingsReader();
			this.dbConn = new SqlConnection();
			// dbConn
			this.dbConn.ConnectionString = (string) AppReader.GetValue("dbConn.ConnectionString", typeof(string));		

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);		
		}


		[WebMethod]
		public string GetAuthorizationTicket(string userName, string password)
		{
			string uidString = null;
			try
			{
				// The scalar from the procedure becomes the user ID string; when no value comes
				// back it stays null and the method returns null below.
				uidString = SqlHelper.ExecuteScalar(dbConn, "AuthenticateUser", userName, password)?.ToString();
			}
			finally
			{
				dbConn.Close();
			}

			if(uidString == null)
			{
				// Authentication failed
				return null;
			}

			string ticket;
			FormsAuthenticationTicket authTicket;
			try
			{
				// The ticket name holds the user ID string, which the other methods parse back
				// with Int32.Parse.
				authTicket = new FormsAuthenticationTicket(uidString, false, 1);
				ticket = FormsAuthentication.Encrypt(authTicket);			
				// Store ticket in cache
				AppSettingsReader AppReader = new AppSettingsReader();
				int timeout = (int)AppReader.GetValue("AuthenticationTicket.Timeout", typeof(int));
				// Keyed by the encrypted ticket text, with an absolute expiry and no sliding
				// renewal: a timeout of 20 makes the ticket stop working 20 minutes after issue,
				// however often it is used.
				Context.Cache.Insert(ticket, uidString, null, DateTime.Now.AddMinutes(timeout), TimeSpan.Zero);
				return ticket;
			}
			catch(Exception) 
			{
				// Any failure while building, encrypting or caching the ticket, including a
				// missing or non-integer timeout setting, is reported the same way as a failed
				// login.
				return null;
			}
		}

		[WebMethod]
		public UserInformation GetUserInfo(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;

			FormsAuthenticationTicket authTicket;
			int UID;

			authTicket = FormsAuthentication.Decrypt(ticket);
			UID = Int32.Parse(authTicket.Name);

			DataSet userInfoSet;
			try
			{
				// Constructing info set from database
				userInfoSet = SqlHelper.ExecuteDataset(dbConn, "GetUserInfo", UID);
			}
			finally
			{
				dbConn.Close();
			}
			UserInformation userInfo = new UserInformation();
			
			// Expects at least one row; string columns turn DBNull into null through as, while
			// Credit and ID are cast directly and so must hold integers.
			DataRow dr = userInfoSet.Tables[0].Rows[0];
			userInfo.Address = dr["Address"] as string;
			userInfo.Company = dr["Company"] as string;
			userInfo.CompanyAddress = dr["CompanyAddress"] as string;
			userInfo.Credit = (int)dr["Credit"];
			userInfo.Email = dr["Email"] as string;
			userInfo.HomePhone = dr["HomePhone"] as string;
			userInfo.ID = (int)dr["ID"];
			userInfo.MobilePhone = dr["MobilePhone"] as string;
			userInfo.RealName = dr["RealName"] as string;
			userInfo.UserName = dr["UserName"] as string;
			userInfo.WorkPhone = dr["WorkPhone"] as string;
			return userInfo;
		}

		[WebMethod]
		public int InsertUser(UserInformation userInfo)
		{
			try
			{
				object newUserIDObject = SqlHelper.ExecuteScalar(dbConn, "UserInfoInsertCommand",
					userInfo.RealName,
					userInfo.UserName,
					userInfo.Password,
					userInfo.Address,
					userInfo.Email,
					userInfo.MobilePhone,
					userInfo.HomePhone,
					userInfo.WorkPhone,
					userInfo.Company,
					userInfo.CompanyAddress,
					userInfo.Credit
					);

				// Callers get -1 when no scalar comes back, 0 on a duplicate key, and otherwise
				// the new user's ID.
				if(newUserIDObject == null) return -1;
				return System.Convert.ToInt32(newUserIDObject.ToString());
			}
			catch(SqlException sqle)
			{
				// Primary key violation
				if(sqle.Number == 2627) return 0;
				throw sqle;
			}
			finally
			{
				dbConn.Close();
			}
		}

		[WebMethod]
		public UserInformation ChangePassword(string ticket, UserInformation userInfo)
		{
			if(!IsTicketValid(ticket, false)) return null;

			FormsAuthenticationTicket authTicket;
			int UID;

			authTicket = FormsAuthentication.Decrypt(ticket);
			UID = Int32.Parse(authTicket.Name);

			int rowChanged = 0;
			try
			{
				rowChanged = SqlHelper.ExecuteNonQuery(dbConn, "ChangePassword", UID, userInfo.Password);
			}
			finally
			{
				dbConn.Close();
			}
			// Success means exactly one updated row, and the caller's own object is returned
			// unchanged.
			if(rowChanged == 1)return userInfo;
			return null;			
		}

		private bool IsTicketValid(string ticket, bool IsAdminCall)
		{
			if(ticket == null)return false;

			// Presence in the cache decides validity, so a ticket expires when its cache entry
			// does.
			if(Context.Cache[ticket] == null)
			{
				// Ticket timed out
				return false;
			}

			FormsAuthenticationTicket authTicket = FormsAuthentication.Decrypt(ticket);
			int UID = Int32.Parse(authTicket.Name);
		
			DataSet userInfoSet;
			try
			{
				userInfoSet = SqlHelper.ExecuteDataset(dbConn, "GetUserInfo", UID);
			}
			finally
			{
				dbConn.Close();
			}
			DataRow dr = userInfoSet.Tables[0].Rows[0];

			return true;
		}

	}
}
