/*
 * These tests call the data web service directly through its generated proxy. Each test makes
 * fresh members with Member.New and passes the ticket from Member.Login to every call. Tests build
 * typed DataSets, send them through the Update methods and read server-assigned values such as IDs
 * and member names from the returned DataSet. They then confirm the effect through the search,
 * message, share and home queries. Random GUID keys in the text fields keep each test's rows apart
 * from other data on the same server, so searches can assert exact row counts.
 */
using System;
using System.Data;
using System.IO;
using BookCommunityClient.AuthWS;
using Xunit;

namespace BookCommunityClient.DataWS
{
	public class DataServiceTests
	{
		/// <summary>
		/// xUnit builds a new instance of the test class for each test, so every test gets its own
		/// proxy.
		/// </summary>
		readonly DataService svc = new DataService();

		// A book of a new member, stored through UpdateBookInfo; its ID is the server's.
		DataSetBook.BOOK_INFORow NewBook(UserInformation owner, string ticket, string key)
		{
			DataSetBook ds = new DataSetBook();
			// The key is a 32-character hex string from the Guid "N" format, so Substring(0, 13)
			// always has enough characters; only the row the server sends back carries the book's
			// real ID.
			ds.BOOK_INFO.AddBOOK_INFORow("书" + key, "Book " + key, "Author " + key, null, "Press", key.Substring(0, 13), "About " + key, null, null, "FREE", owner.ID, null, 0);
			return this.svc.UpdateBookInfo(ticket, ds).BOOK_INFO[0];
		}

		[Fact]
		public void UpdateBookInfo_NegativeIdIsInserted_PositiveAddedIsUpdated_DeletedIsRemoved()
		{
			UserInformation a = Member.New();
			string t = Member.Login(a);
			string key = Guid.NewGuid().ToString("N");
			// As the client's sync does: send, then Clear + Merge what comes back.
			DataSetBook local = new DataSetBook();
			local.BOOK_INFO.AddBOOK_INFORow("书" + key, "Book", null, null, null, null, null, null, null, "FREE", a.ID, null, 0);
			// A row added locally and not yet sent carries a negative ID, which the service reads
			// as an insert.
			Assert.True(local.BOOK_INFO[0].ID < 0);
			DataSetBook back = this.svc.UpdateBookInfo(t, local);
			// Clearing before Merge matters: the returned row has a new positive ID, so merging
			// without Clear would leave the negative-ID row beside it and Assert.Single would
			// fail.
			local.Clear();
			local.Merge(back);
			Assert.Single(local.BOOK_INFO);
			int id = local.BOOK_INFO[0].ID;
			Assert.True(id > 0);
			Assert.Equal(a.UserName, local.BOOK_INFO[0].Ownername);
			// After Clear and Merge the local set holds the server's row with no pending changes.
			Assert.False(local.HasChanges());

			// Rows read back from the offline XML file arrive as added, with their server IDs.
			local.BOOK_INFO[0].BookNameEng = "Changed";
			string file = Path.GetTempFileName();
			// WriteXml without a DiffGram mode writes only current values, so ReadXml loads each
			// row as Added while keeping its positive server ID.
			local.WriteXml(file);
			DataSetBook offline = new DataSetBook();
			offline.ReadXml(file);
			Assert.Equal(DataRowState.Added, offline.BOOK_INFO[0].RowState);
			// An Added row with a positive ID is applied as an update: the ID stays the same, and
			// a search by key still finds one row with the changed English name.
			back = this.svc.UpdateBookInfo(t, offline);
			Assert.Equal(id, back.BOOK_INFO[0].ID);
			DataSetBook found = this.svc.SearchBooksFuzzy(t, key);
			Assert.Single(found.BOOK_INFO);
			Assert.Equal("Changed", found.BOOK_INFO[0].BookNameEng);

			// Delete only marks the row Deleted; sent back, it is removed on the server, the
			// returned table is empty and the key finds nothing.
			found.BOOK_INFO[0].Delete();
			Assert.Empty(this.svc.UpdateBookInfo(t, found).BOOK_INFO);
			Assert.Empty(this.svc.SearchBooksFuzzy(t, key).BOOK_INFO);
		}

		[Fact]
		public void SearchBooks_FuzzyOnAnyTextField_ExactlyOnEveryFilledField()
		{
			UserInformation a = Member.New();
			string t = Member.Login(a);
			string key = Guid.NewGuid().ToString("N");
			int id = this.NewBook(a, t, key).ID;
			// The fuzzy search uses a 20-character slice from inside the key, so the match is on
			// part of a text field rather than the whole value.
			Assert.Equal(id, Only(this.svc.SearchBooksFuzzy(t, key.Substring(4, 20)).BOOK_INFO)["ID"]);
			// Empty strings leave a field out of the exact search; name and author both match, and
			// the row carries the owner's user name.
			Assert.Equal(a.UserName, Only(this.svc.SearchBooksExactly(t, "Book " + key, "", "Author " + key, "", "", "", "").BOOK_INFO)["Ownername"]);
			// A single filled field that differs is enough to return no rows.
			Assert.Empty(this.svc.SearchBooksExactly(t, "Book " + key, "", "Someone else", "", "", "", "").BOOK_INFO);
		}

		[Fact]
		public void GetNewBooks_HoldsTheBookJustRegistered()
		{
			UserInformation a = Member.New();
			string t = Member.Login(a);
			string key = Guid.NewGuid().ToString("N");
			this.NewBook(a, t, key);
			// The key holds only hex digits, so building the Select filter by concatenation needs
			// no quote escaping.
			DataRow[] rows = this.svc.GetNewBooks(t).Tables["NewBooks"].Select("BookNameEng='Book " + key + "'");
			Assert.Equal(a.UserName, Assert.Single(rows)["Username"]);
			Assert.Equal("Author " + key, rows[0]["Author"]);
		}

		[Fact]
		public void Search_GetUserDetailInfo_UpdateUserInfo()
		{
			UserInformation a = Member.New();
			string t = Member.Login(a);
			// Search matches part of the user name: dropping the first two characters still finds
			// exactly this member.
			DataSetUserInfo found = this.svc.Search(t, a.UserName.Substring(2));
			Assert.Equal(a.ID, Only(found.USER_INFO)["ID"]);
			DataSetUserInfo ds = this.svc.GetUserDetailInfo(t, a.ID);
			Assert.Equal(a.UserName, ds.USER_INFO[0].UserName);
			ds.USER_INFO[0].Credit = 5;
			// The changed Credit comes back from UpdateUserInfo and is also seen by the auth
			// service for the same ticket. The final login checks the member can still sign in
			// after the user row is written back.
			Assert.Equal(5, this.svc.UpdateUserInfo(t, ds).USER_INFO[0].Credit);
			Assert.Equal(5, new AuthService().GetUserInfo(t).Credit);
			Assert.NotNull(Member.Login(a));
		}

		[Fact]
		public void Messages_SenderIsTheTicketsMember_NewOnesAreTheUnread()
		{
			UserInformation a = Member.New(), b = Member.New();
			string ta = Member.Login(a), tb = Member.Login(b);
			DataSetMessage ds = new DataSetMessage();
			// Only the receiver b is set on the row; the returned row names a as sender, taken
			// from the ticket ta.
			ds.MESSAGE_INFO.AddMESSAGE_INFORow(b.ID, null, null, "借书", "请借我", DateTime.Now, 0, "REQUEST", 0);
			DataSetMessage.MESSAGE_INFORow sent = this.svc.UpdateMessageInfo(ta, ds).MESSAGE_INFO[0];
			Assert.True(sent.ID > 0);
			Assert.Equal(a.UserName, sent.Sender);
			Assert.Equal(b.UserName, sent.Receiver);

			DataSetMessage fresh = this.svc.GetMyNewMessages(tb);
			Assert.Equal(sent.ID, Only(fresh.MESSAGE_INFO)["ID"]);
			// Marking the message read and sending it back with b's ticket removes it from b's new
			// list but keeps it in b's full list.
			fresh.MESSAGE_INFO[0].HasRead = (int)ReadedMark.READED;
			this.svc.UpdateMessageInfo(tb, fresh);
			Assert.Empty(this.svc.GetMyNewMessages(tb).MESSAGE_INFO);
			Assert.Equal(sent.ID, Only(this.svc.GetMyMessages(tb).MESSAGE_INFO)["ID"]);
			// The sender's own list stays empty, so GetMyMessages holds what the ticket's member
			// received, not what it sent.
			Assert.Empty(this.svc.GetMyMessages(ta).MESSAGE_INFO);
		}

		[Fact]
		public void ShareInfo_RequestThenBorrowThenReturn_HomeInfoFiltersByStatus()
		{
			UserInformation a = Member.New(), b = Member.New();
			string ta = Member.Login(a), tb = Member.Login(b);
			int book = this.NewBook(a, ta, Guid.NewGuid().ToString("N")).ID;
			// Borrower b requests a's book for seven days from today; the share starts in QUEUE
			// with both member names filled and no actual end date.
			DataSetShareInfo req = this.svc.InsertSingleRequestShareInfo(tb, book, b.ID, a.ID, DateTime.Today, DateTime.Today.AddDays(7));
			DataSetShareInfo.SHARE_INFORow row = req.SHARE_INFO[0];
			Assert.True((int)req.SHARE_INFO[0]["ID"] > 0);
			Assert.Equal("QUEUE", row.Status);
			Assert.Equal(a.UserName, row.Owner);
			Assert.Equal(b.UserName, row.Borrower);
			Assert.True(row.IsActualEndDateNull());
			Assert.Equal(row.ID, Only(this.svc.GetMyRelatedShareInfo(ta).SHARE_INFO)["ID"]);
			// A queued request shows only in the borrower's InQueue table.
			AssertHome(tb, 0, 0, 1);
			AssertHome(ta, 0, 0, 0);

			DataSetShareInfo mine = this.svc.GetMyRelatedShareInfo(tb);
			mine.SHARE_INFO[0].Status = "BORROWED";
			mine.SHARE_INFO[0].ActualBeginDate = DateTime.Today;
			// The borrower moves the share to BORROWED; b then has one BorrowIn row, and a has one
			// BorrowOut row naming b as ReceiverUsername.
			Assert.Equal("BORROWED", this.svc.UpdateShareInfo(tb, mine).SHARE_INFO[0].Status);
			AssertHome(tb, 1, 0, 0);
			AssertHome(ta, 0, 1, 0);
			Assert.Equal(b.UserName, this.svc.GetMyHomeInfo(ta).Tables["BorrowOut"].Rows[0]["ReceiverUsername"]);

			mine = this.svc.GetMyRelatedShareInfo(ta);
			mine.SHARE_INFO[0].Status = "RETURNED";
			// Once the owner marks the share RETURNED, it leaves every home table on both sides.
			this.svc.UpdateShareInfo(ta, mine);
			AssertHome(tb, 0, 0, 0);
			AssertHome(ta, 0, 0, 0);
		}

		/// <summary>
		/// Fails the test unless the table has exactly one row, then returns that row for column
		/// checks.
		/// </summary>
		static DataRow Only(DataTable table)
		{
			Assert.Equal(1, table.Rows.Count);
			return table.Rows[0];
		}

		/// <summary>
		/// Checks the row counts of the three home tables in the order borrow in, borrow out,
		/// queue.
		/// </summary>
		void AssertHome(string ticket, int borrowIn, int borrowOut, int inQueue)
		{
			DataSet home = this.svc.GetMyHomeInfo(ticket);
			Assert.Equal(borrowIn, home.Tables["BorrowIn"].Rows.Count);
			Assert.Equal(borrowOut, home.Tables["BorrowOut"].Rows.Count);
			Assert.Equal(inQueue, home.Tables["InQueue"].Rows.Count);
		}

		[Fact]
		public void UpdateOnlineInfo_NewRowGetsServerId()
		{
			DataSetOnlineInfo ds = new DataSetOnlineInfo();
			// The row is added with no values; the check is only that the server gives it a
			// positive ID.
			ds.ONLINE_INFO.AddONLINE_INFORow();
			Assert.True(this.svc.UpdateOnlineInfo(Member.Login(Member.New()), ds).ONLINE_INFO[0].ID > 0);
		}

		[Fact]
		public void EveryOperation_BadTicketGivesNull()
		{
			string bad = "not-a-ticket";
			Assert.Null(this.svc.SearchBooksFuzzy(bad, "a"));
			Assert.Null(this.svc.SearchBooksExactly(bad, "a", "", "", "", "", "", ""));
			Assert.Null(this.svc.Search(bad, "a"));
			Assert.Null(this.svc.GetUserDetailInfo(bad, 1));
			Assert.Null(this.svc.GetMyMessages(bad));
			// A null ticket gets the same null answer as a malformed one.
			Assert.Null(this.svc.GetMyNewMessages(null));
			Assert.Null(this.svc.GetMyRelatedShareInfo(bad));
			Assert.Null(this.svc.GetMyHomeInfo(bad));
			Assert.Null(this.svc.GetNewBooks(bad));
			Assert.Null(this.svc.InsertSingleRequestShareInfo(bad, 1, 1, 1, DateTime.Today, DateTime.Today));
			Assert.Null(this.svc.UpdateBookInfo(bad, new DataSetBook()));
			Assert.Null(this.svc.UpdateMessageInfo(bad, new DataSetMessage()));
			Assert.Null(this.svc.UpdateShareInfo(bad, new DataSetShareInfo()));
			Assert.Null(this.svc.UpdateUserInfo(bad, new DataSetUserInfo()));
			Assert.Null(this.svc.UpdateOnlineInfo(bad, new DataSetOnlineInfo()));
		}
	}
}
