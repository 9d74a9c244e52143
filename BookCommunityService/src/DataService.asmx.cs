using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.Services;
using Microsoft.ApplicationBlocks.Data;

namespace BookCommunityService
{
	/// <summary>
	/// Books, members, messages and share rows for the client; every call takes the ticket AuthService gave.
	/// </summary>
	[WebService(Namespace="http://www.BookCommunity.org")]
	public class DataService : System.Web.Services.WebService
	{
		internal SqlConnection dbConn;
		private System.ComponentModel.IContainer components = null;

		public DataService()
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
		public DataSetBook SearchBooksFuzzy(string ticket, string keyword)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetBook)this.Fill(new DataSetBook(), "SearchBooksFuzzy", keyword);
		}

		[WebMethod]
		public DataSetBook SearchBooksExactly(string ticket, string BookNameEng, string BookNameChn, string Author, string Translator, string Press, string ISBN, string Summary)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetBook)this.Fill(new DataSetBook(), "SearchBooksExactly", BookNameEng, BookNameChn, Author, Translator, Press, ISBN, Summary);
		}

		[WebMethod]
		public DataSetUserInfo Search(string ticket, string searchValue)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetUserInfo)this.Fill(new DataSetUserInfo(), "SearchUserInfo", searchValue);
		}

		[WebMethod]
		public DataSetUserInfo GetUserDetailInfo(string ticket, int id)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetUserInfo)this.Fill(new DataSetUserInfo(), "GetUserInfo", id);
		}

		[WebMethod]
		public DataSetMessage GetMyMessages(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetMessage)this.Fill(new DataSetMessage(), "GetMyMessages", this.GetUID(ticket), 0);
		}

		[WebMethod]
		public DataSetMessage GetMyNewMessages(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetMessage)this.Fill(new DataSetMessage(), "GetMyMessages", this.GetUID(ticket), 1);
		}

		[WebMethod]
		public DataSetShareInfo GetMyRelatedShareInfo(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetShareInfo)this.Fill(new DataSetShareInfo(), "GetMyRelatedShareInfo", this.GetUID(ticket));
		}

		[WebMethod]
		public DataSet GetMyHomeInfo(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;
			DataSet ds = this.Execute("GetMyHomeInfo", this.GetUID(ticket));
			ds.Tables[0].TableName = "BorrowIn";
			ds.Tables[1].TableName = "BorrowOut";
			ds.Tables[2].TableName = "InQueue";
			return ds;
		}

		[WebMethod]
		public DataSet GetNewBooks(string ticket)
		{
			if(!IsTicketValid(ticket, false)) return null;
			DataSet ds = this.Execute("GetNewBooks");
			ds.Tables[0].TableName = "NewBooks";
			return ds;
		}

		[WebMethod]
		public DataSetShareInfo InsertSingleRequestShareInfo(string ticket, int book, int shareTo, int shareFrom, DateTime planBeginDate, DateTime planEndDate)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetShareInfo)this.Fill(new DataSetShareInfo(), "ShareInfoInsertCommand", book, shareFrom, shareTo, planBeginDate, planEndDate, null, null, null, "QUEUE");
		}

		[WebMethod]
		public DataSetBook UpdateBookInfo(string ticket, DataSetBook dsBook)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetBook)this.Update(dsBook, "BookInfo", new object[0], "BookNameChn", "BookNameEng", "Author", "Translator", "Press", "ISBN", "Summary", "Contents", "CoverPage", "Status", "Owner", "CurrentShareInfo");
		}

		[WebMethod]
		public DataSetMessage UpdateMessageInfo(string ticket, DataSetMessage dsMessage)
		{
			if(!IsTicketValid(ticket, false)) return null;
			// A new message's sender is the ticket's member.
			return (DataSetMessage)this.Update(dsMessage, "MessageInfo", new object[] { this.GetUID(ticket) }, "MessageTo", "Title", "Body", "SendDate", "HasRead", "MessageType", "ShareInfo");
		}

		[WebMethod]
		public DataSetShareInfo UpdateShareInfo(string ticket, DataSetShareInfo dsShareInfo)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetShareInfo)this.Update(dsShareInfo, "ShareInfo", new object[0], "Book", "ShareFrom", "ShareTo", "PlanBeginDate", "PlanEndDate", "ActualBeginDate", "ActualEndDate", "Depreciation", "Status");
		}

		[WebMethod]
		public DataSetUserInfo UpdateUserInfo(string ticket, DataSetUserInfo dsUserInfo)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetUserInfo)this.Update(dsUserInfo, "UserInfo", new object[0], "RealName", "UserName", "Password", "Address", "Email", "MobilePhone", "HomePhone", "WorkPhone", "Company", "CompanyAddress", "Credit");
		}

		[WebMethod]
		public DataSetOnlineInfo UpdateOnlineInfo(string ticket, DataSetOnlineInfo dsOnlineInfo)
		{
			if(!IsTicketValid(ticket, false)) return null;
			return (DataSetOnlineInfo)this.Update(dsOnlineInfo, "OnlineInfo", new object[0]);
		}

		/// <summary>
		/// Applies each row by its state through the procedures nameInsertCommand(first, columns), nameUpdateCommand(ID, columns)
		/// and nameDeleteCommand(ID), and gives the rows sent as now stored. Only a negative ID is a new row: rows the client read
		/// back from its offline files arrive as added with their server IDs.
		/// </summary>
		private DataSet Update(DataSet ds, string name, object[] first, params string[] columns)
		{
			DataSet result = ds.Clone();
			foreach(DataRow row in ds.Tables[0].Rows)
			{
				if(row.RowState == DataRowState.Unchanged)
					result.Tables[0].ImportRow(row);
				else if(row.RowState == DataRowState.Deleted)
					this.Fill(result, name + "DeleteCommand", row["ID", DataRowVersion.Original]);
				else
				{
					bool isNew = (int)row["ID"] < 0;
					ArrayList values = new ArrayList(isNew ? first : new object[] { row["ID"] });
					foreach(string column in columns)
						values.Add(row.Table.Columns.Contains(column) ? row[column] : null);
					this.Fill(result, name + (isNew ? "InsertCommand" : "UpdateCommand"), values.ToArray());
				}
			}
			return result;
		}

		// Adds the procedure's rows to the typed DataSet's table, taking the columns the table has.
		private DataSet Fill(DataSet ds, string spName, params object[] values)
		{
			DataTable table = ds.Tables[0];
			foreach(DataTable result in this.Execute(spName, values).Tables)
				foreach(DataRow dr in result.Rows)
				{
					DataRow row = table.NewRow();
					foreach(DataColumn column in table.Columns)
						if(result.Columns.Contains(column.ColumnName)) row[column] = dr[column.ColumnName];
					table.Rows.Add(row);
				}
			ds.AcceptChanges();
			return ds;
		}

		private DataSet Execute(string spName, params object[] values)
		{
			try
			{
				return SqlHelper.ExecuteDataset(dbConn, spName, values);
			}
			finally
			{
				dbConn.Close();
			}
		}

		private int GetUID(string ticket)
		{
			return Int32.Parse(FormsAuthentication.Decrypt(ticket).Name);
		}

		private bool IsTicketValid(string ticket, bool IsAdminCall)
		{
			if(ticket == null || Context.Cache[ticket] == null) return false;
			return this.Fill(new DataSetUserInfo(), "GetUserInfo", this.GetUID(ticket)).Tables[0].Rows.Count == 1;
		}
	}
}
