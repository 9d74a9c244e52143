/*
 * These tests drive the client's forms as a user would, through ClientHarness helpers that log in,
 * press toolbar buttons and click controls, and through Opened, which fetches the form a step
 * brings up. Server state is then read with the Data proxy, usually after a Sync call. The tests
 * check both the labels the forms show and the rows the service holds afterwards.
 */
using System.Data;
using System.Windows.Forms;
using BookCommunityClient;
using BookCommunityClient.AuthWS;
using BookCommunityClient.DataWS;
using Xunit;
using static ClientHarness;

// The seven forms, opened from MainFrm as a user opens them; their changes reach the service through MainFrm's sync.
public class FormsTests
{
	/// <summary>
	/// Picks the quick-search kind by combo index (the tests use 0 for books and 1 for members),
	/// fills the box and presses search.
	/// </summary>
	static void Search(MainFrm f, int type, string text)
	{
		Get<ComboBox>(f, "cbbQuickSearch").SelectedIndex = type;
		Get<TextBox>(f, "tbxQuickSearch").Text = text;
		Click(f, "btnSearch");
	}

	[Fact]
	public void RegisterBook_IsSyncedAndFoundBySearch()
	{
		UserInformation me = Member.New();
		string key = Key();
		using(MainFrm f = Login(me))
		{
			ToolBar(f, 0);
			BookRegisterFrm form = Opened<BookRegisterFrm>();
			Get<TextBox>(form, "tbxBookNameChn").Text = "书" + key;
			Get<Button>(form, "btnSave").PerformClick();
			Search(f, 0, Key());
			Sync(f);
			Search(f, 0, key);
			// The detail labels show the synced book with the owner name filled in from the
			// server.
			Assert.Equal("书" + key, Get<Label>(f, "lblBookNameChn_BookDetail").Text);
			Assert.Equal(me.UserName, Get<LinkLabel>(f, "llbOwner_BookDetail").Text);
		}
	}

	[Fact]
	public void BookAndMemberDetail_FromGridAndOwnerLink()
	{
		UserInformation owner = Member.New(), me = Member.New();
		string key = Key();
		NewBook(Member.Login(owner), owner.ID, "书" + key);
		using(MainFrm f = Login(me))
		{
			Search(f, 0, key);
			// Double-clicking grid row 0 opens the detail form for that row, and the owner link on
			// the main page opens the owner's member detail.
			DoubleClick(f, 0);
			Assert.Equal("书" + key, Get<Label>(Opened<BookDetailFrm>(), "lblBookNameChn").Text);
			Click(f, "llbOwner_BookDetail");
			Assert.Equal(owner.UserName, Get<Label>(Opened<UserDetailFrm>(), "lblUserName").Text);
			Search(f, 1, me.UserName);
			DoubleClick(f, 0);
			Assert.Equal(me.UserName, Get<Label>(Opened<UserDetailFrm>(), "lblUserName").Text);
		}
	}

	[Fact]
	public void Request_Message_Borrow_Return_ReachTheService()
	{
		UserInformation owner = Member.New(), me = Member.New();
		string key = Key(), t = Member.Login(owner);
		NewBook(t, owner.ID, "书" + key);
		using(MainFrm f = Login(me))
		{
			Search(f, 0, key);
			ToolBar(f, 2);
			// The request is made on the book shown in the search results; after Sync, the owner
			// has a new REQUEST message whose ShareInfo points to a share in QUEUE.
			Get<Button>(Opened<RequestFrm>(), "btnSubmit").PerformClick();
			Sync(f);
			DataSetMessage.MESSAGE_INFORow request = Data.GetMyNewMessages(t).MESSAGE_INFO[0];
			Assert.Equal("REQUEST", request.MessageType);
			Assert.Equal("QUEUE", Data.GetMyRelatedShareInfo(t).SHARE_INFO.FindByID(request.ShareInfo).Status);
			Click(f, "lkbBorrowList");
			DoubleClick(f, 0);
			// The borrower confirms the borrow from the borrow list; after Sync, the same share
			// reads BORROWED on the server.
			Get<Button>(Opened<BorrowFrm>(), "btnBorrow").PerformClick();
			Sync(f);
			Assert.Equal("BORROWED", Data.GetMyRelatedShareInfo(t).SHARE_INFO.FindByID(request.ShareInfo).Status);
		}
		using(MainFrm g = Login(owner))
		{
			Click(g, "lkbRequestNew");
			DoubleClick(g, 0);
			Assert.Equal(me.UserName, Get<Label>(Opened<MessageFrm>(), "lblMessageFrom").Text);
			// Opening the message in MessageFrm and then syncing leaves the owner with no new
			// messages.
			Sync(g);
			Assert.Empty(Data.GetMyNewMessages(t).MESSAGE_INFO.Rows);
			Click(g, "lkbLendList");
			DoubleClick(g, 0);
			Get<Button>(Opened<ReturnFrm>(), "btnReturn").PerformClick();
			// No Sync runs between the click and these checks: the return is on the service and in
			// the grid right after ReturnFrm's button.
			Assert.Equal("RETURNED", Data.GetMyRelatedShareInfo(t).SHARE_INFO[0].Status);
			Assert.Equal("RETURNED", ((DataTable)Get<DataGrid>(g, "dgSearchResult").DataSource).Rows[0]["Status"]);
		}
	}

	[Fact]
	public void Sync_ReplacingTheShownMessages_LeavesTheGridWorkingWhenTheFocusLeaves()
	{
		UserInformation owner = Member.New(), me = Member.New();
		DataSetMessage ds = new DataSetMessage();
		for(int i = 0; i < 2; i++)
			ds.MESSAGE_INFO.AddMESSAGE_INFORow(owner.ID, null, null, "请求" + i, "正文", System.DateTime.Now, 0, "REQUEST", 0).SetShareInfoNull();
		Data.UpdateMessageInfo(Member.Login(me), ds);
		using(MainFrm f = Login(owner))
		{
			Click(f, "lkbRequestNew");
			DataGrid grid = Get<DataGrid>(f, "dgSearchResult");
			// Row 1 is opened and the grid is given focus before Sync replaces the messages. Focus
			// must then move to the search box, and history must still list both messages.
			DoubleClick(f, 1);
			f.Activate();
			Assert.True(grid.Focus());
			Sync(f);
			Assert.True(Get<TextBox>(f, "tbxQuickSearch").Focus());
			Click(f, "lkbHistory");
			Assert.Equal(2, ((DataTable)grid.DataSource).Rows.Count);
		}
	}
}
