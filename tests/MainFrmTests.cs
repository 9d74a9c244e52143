/*
 * These tests cover MainFrm's own pages: login, quick and advanced search, the detail panels, the
 * message and share lists, the toolbar, sync and logout. Each test sets up members and data on the
 * server through ClientHarness and the Data proxy, then opens a MainFrm. It checks controls found
 * by name as well as the public DataSets and fields the form exposes. Several tests go offline
 * with toolbar button 3 and then check what the lists show from data already loaded. A dialog is
 * handled by Answer, which is given the caption and button before the action that shows the
 * dialog.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using BookCommunityClient;
using BookCommunityClient.AuthWS;
using BookCommunityClient.DataWS;
using Xunit;
using static ClientHarness;

public class MainFrmTests
{
	[Fact]
	public void Login_NeedsBothBoxes_WrongPasswordShowsError_RightShowsHomeWithNotices()
	{
		UserInformation owner = Member.New(), me = Member.New();
		string name = "书" + Key();
		// Share is called with the owner, the borrower, a book name and BORROWED; the home notice
		// later reports that loan to me.
		Share(owner, me, name, "BORROWED");
		using(MainFrm f = Start(Path.GetTempPath()))
		{
			Get<TextBox>(f, "tbxUserName_Login").Text = me.UserName;
			// The login button stays disabled until both boxes hold text.
			Assert.False(Get<Button>(f, "btnLogin_Login").Enabled);
			Get<TextBox>(f, "tbxPassword_Login").Text = "wrong";
			Assert.True(Get<Button>(f, "btnLogin_Login").Enabled);
			Click(f, "btnLogin_Login");
			// Pump is given the condition the login must reach; a wrong password shows the error
			// label and keeps the main panel hidden.
			Pump(() => Get<Label>(f, "lblError_Login").Visible);
			Assert.False(Get<Panel>(f, "pnlAll").Visible);
			Get<TextBox>(f, "tbxPassword_Login").Text = "pw";
			Click(f, "btnLogin_Login");
			Pump(() => Get<Panel>(f, "pnlAll").Visible);
			Assert.False(Get<Panel>(f, "pnlLogin").Visible);
			Assert.Contains(me.UserName, Get<Label>(f, "lblWelcome_Home").Text);
			Assert.Equal("您当前借阅的书籍包括;", Get<ListView>(f, "lstNotification").Items[0].Text);
			// The notice list opens with a heading row, then one line for the borrowed book giving
			// the lender, the title and the days left.
			Assert.Equal("    您 向 " + owner.UserName + " 借的 <<" + name + ">> ,还有 5 天到期", Get<ListView>(f, "lstNotification").Items[1].Text);
			Assert.StartsWith("Author " + name + " 所著的 <<" + name + "(Eng " + name + ")>>", Get<ListView>(f, "lstNewBooks").Items[0].Text);
		}
	}

	[Fact]
	public void QuickSearch_BooksThenMembers_GridMoveRefreshesDetail_OfflineRefuses()
	{
		UserInformation me = Member.New();
		string key = Key(), t = Member.Login(me);
		NewBook(t, me.ID, "甲" + key);
		NewBook(t, me.ID, "乙" + key);
		using(MainFrm f = Login(me))
		{
			Get<TextBox>(f, "tbxQuickSearch").Text = key;
			Click(f, "btnSearch");
			DataGrid grid = Get<DataGrid>(f, "dgSearchResult");
			// The grid is bound to the very table object in DsBook, so both show the same rows.
			Assert.Same(f.DsBook.BOOK_INFO, grid.DataSource);
			Assert.Equal(2, f.DsBook.BOOK_INFO.Rows.Count);
			Assert.True(Get<Panel>(f, "pnlSearchResult").Visible);
			Assert.Equal(f.DsBook.BOOK_INFO[0].BookNameChn, Get<Label>(f, "lblBookNameChn_BookDetail").Text);
			Assert.Equal(me.UserName, Get<LinkLabel>(f, "llbOwner_BookDetail").Text);
			Assert.True(Get<ToolBarButton>(f, "tbbRequest").Enabled);
			// Moving the current cell to row 1 updates the book detail labels and CurrentBookInfo.
			grid.CurrentCell = new DataGridCell(1, 0);
			Assert.Equal(f.DsBook.BOOK_INFO[1].BookNameChn, Get<Label>(f, "lblBookNameChn_BookDetail").Text);
			Assert.Equal(f.DsBook.BOOK_INFO[1].ID, f.CurrentBookInfo.ID);
			string other = Key();
			NewBook(t, me.ID, "丙" + other);
			Get<TextBox>(f, "tbxQuickSearch").Text = other;
			Click(f, "btnSearch");
			// The new search replaces the previous two rows instead of adding to them.
			Assert.Single(f.DsBook.BOOK_INFO.Rows);
			DoubleClick(f, 0);
			Assert.Equal("丙" + other, Get<Label>(Opened<BookDetailFrm>(), "lblBookNameChn").Text);

			Get<ComboBox>(f, "cbbQuickSearch").SelectedIndex = 1;
			Get<TextBox>(f, "tbxQuickSearch").Text = me.UserName;
			Click(f, "btnSearch");
			// A member search rebinds the grid to DsUserInfo and disables the request button that
			// was enabled while books were shown.
			Assert.Same(f.DsUserInfo.USER_INFO, grid.DataSource);
			Assert.Equal(me.UserName, Get<Label>(f, "lblUserName_UserDetail").Text);
			Assert.False(Get<ToolBarButton>(f, "tbbRequest").Enabled);

			ToolBar(f, 3);
			// Button 3 takes the client offline; a search then brings up the failure dialog, which
			// Answer closes with OK and records in refused[0].
			bool[] refused = Answer("操作失败", DialogResult.OK);
			Click(f, "btnSearch");
			Assert.True(refused[0]);
		}
	}

	[Fact]
	public void AdvancedSearch_MatchesFilledFields_ClearEmptiesThem()
	{
		UserInformation me = Member.New();
		string key = Key();
		NewBook(Member.Login(me), me.ID, "书" + key);
		using(MainFrm f = Login(me))
		{
			Click(f, "lkbAdvancedSearch");
			Assert.True(Get<Panel>(f, "pnlAdvancedSearch").Visible);
			Get<TextBox>(f, "tbxBookNameChn_AdvSearch").Text = "书" + key;
			Get<TextBox>(f, "tbxAuthor_AdvSearch").Text = "Author 书" + key;
			Click(f, "btnSearch_AdvSearch");
			Assert.True(Get<Panel>(f, "pnlSearchResult").Visible);
			Assert.Equal("书" + key, Get<Label>(f, "lblBookNameChn_BookDetail").Text);
			Click(f, "lkbAdvancedSearch");
			// Clear empties all seven advanced-search boxes; each box name is built from its
			// field.
			Click(f, "btnClear_AdvSearch");
			foreach(string box in new string[] { "BookNameChn", "BookNameEng", "Author", "Translator", "Press", "ISBN", "Summary" })
				Assert.Equal("", Get<TextBox>(f, "tbx" + box + "_AdvSearch").Text);
		}
	}

	[Fact]
	public void DetailPanels_OnlyTheListsOwnShows_WhenOpenedFromAnotherPage()
	{
		UserInformation me = Member.New();
		using(MainFrm f = Login(me))
		{
			Get<TextBox>(f, "tbxQuickSearch").Text = me.UserName;
			Click(f, "btnSearch");
			Get<ComboBox>(f, "cbbQuickSearch").SelectedIndex = 1;
			Click(f, "btnSearch");
			Click(f, "lkbAdvancedSearch");
			Click(f, "lkbRequestNew");
			// After moving through books, members, advanced search and new requests, only the
			// message detail panel is visible.
			foreach(string panel in new string[] { "Book", "User", "Message", "Share" })
				Assert.Equal(panel == "Message", Get<Panel>(f, "pnl" + panel + "Detail_SearchResult").Visible);
		}
	}

	[Fact]
	public void Messages_NewAndHistory_OfflineFilterLocalData()
	{
		UserInformation owner = Member.New(), me = Member.New();
		string title = "标题" + Key();
		DataSetMessage ds = new DataSetMessage();
		foreach(string t in new string[] { title, title + "二" })
			ds.MESSAGE_INFO.AddMESSAGE_INFORow(me.ID, null, null, t, "正文", DateTime.Now, 0, "REQUEST", 0).SetShareInfoNull();
		Data.UpdateMessageInfo(Member.Login(owner), ds);
		using(MainFrm f = Login(me))
		{
			Click(f, "lkbRequestNew");
			Assert.Equal("回复请求", Get<Label>(f, "lblCaption_SearchResult").Text);
			Assert.Equal(title, Get<Label>(f, "lblTitle_MessageDetail").Text);
			Assert.Equal(owner.UserName, Get<Label>(f, "lblMessageFrom_MessageDetail").Text);
			Click(f, "lkbHistory");
			Assert.Equal("历史消息", Get<Label>(f, "lblCaption_SearchResult").Text);
			Assert.Equal(title, Get<Label>(f, "lblTitle_MessageDetail").Text);

			// The first message is marked read only in the local DataSet and the client then goes
			// offline. The new-requests list then holds just the second message, while history
			// still holds both.
			f.DsMessage.MESSAGE_INFO[0].HasRead = (int)ReadedMark.READED;
			ToolBar(f, 3);
			Click(f, "lkbRequestNew");
			Assert.Single(((DataTable)Get<DataGrid>(f, "dgSearchResult").DataSource).Rows);
			DoubleClick(f, 0);
			Assert.Equal(title + "二", Get<Label>(Opened<MessageFrm>(), "lblTitle").Text);
			Click(f, "lkbHistory");
			Assert.Equal(2, ((DataTable)Get<DataGrid>(f, "dgSearchResult").DataSource).Rows.Count);
		}
	}

	[Fact]
	public void LendAndBorrowLists_ShowTheSharesOfEachSide()
	{
		UserInformation owner = Member.New(), me = Member.New();
		string name = "书" + Key();
		// Share returns the share's ID, used below to match the single row each side sees.
		int id = Share(owner, me, name, "BORROWED");
		foreach(UserInformation who in new UserInformation[] { owner, me })
			using(MainFrm f = Login(who))
			{
				Click(f, who == owner ? "lkbLendList" : "lkbBorrowList");
				Assert.Equal(who == owner ? "借出信息" : "借入信息", Get<Label>(f, "lblCaption_SearchResult").Text);
				DataTable shown = (DataTable)Get<DataGrid>(f, "dgSearchResult").DataSource;
				Assert.Equal(id, (int)((DataRow)Assert.Single(shown.Rows))["ID"]);
				Assert.Equal(name, Get<Label>(f, "lblBookNameChn_ShareInfo").Text);
				// Both sides show the borrower in the ShareTo link.
				Assert.Equal(me.UserName, Get<LinkLabel>(f, "llbShareTo_ShareInfo").Text);
				// Offline, switching to the other list and back still finds the same single row.
				ToolBar(f, 3);
				Click(f, who == owner ? "lkbBorrowList" : "lkbLendList");
				Click(f, who == owner ? "lkbLendList" : "lkbBorrowList");
				Assert.Equal(id, (int)((DataRow)Assert.Single(((DataTable)Get<DataGrid>(f, "dgSearchResult").DataSource).Rows))["ID"]);
			}
	}

	[Fact]
	public void Toolbar_TogglesQuickSearchAndOnline()
	{
		using(MainFrm f = Login(Member.New()))
		{
			// Button 1 toggles the quick-search panel and its Pushed state; button 3 toggles
			// m_IsOnline and the button's text.
			ToolBarButton quick = Get<ToolBar>(f, "tbrMain").Buttons[1];
			ToolBar(f, 1);
			Assert.False(Get<Panel>(f, "pnlQuickSearch").Visible);
			Assert.False(quick.Pushed);
			ToolBar(f, 1);
			Assert.True(Get<Panel>(f, "pnlQuickSearch").Visible);
			ToolBar(f, 3);
			Assert.False(f.m_IsOnline);
			Assert.Equal("我要联机", Get<ToolBarButton>(f, "tbbOnline").Text);
			ToolBar(f, 3);
			Assert.True(f.m_IsOnline);
			Assert.Equal("我要脱机", Get<ToolBarButton>(f, "tbbOnline").Text);
		}
	}

	[Fact]
	public void Sync_OnlineUploadsLocalChanges_OfflineWritesXmlReadAtNextStart()
	{
		UserInformation me = Member.New();
		string key = Key(), dir;
		using(MainFrm f = Login(me))
		{
			dir = f.MyDocuemntPathString;
			// The new row has no server ID yet; Sync must give it one and must raise RowChanged
			// only on the UI thread.
			f.DsBook.BOOK_INFO.AddBOOK_INFORow("书" + key, "", "", "", "", "", "", "", "", "", me.ID, me.UserName, 0);
			bool changedOffTheUIThread = false;
			// InvokeRequired is true when the handler runs on a thread other than the form's, so
			// any such change sets the flag.
			f.DsBook.BOOK_INFO.RowChanged += delegate { changedOffTheUIThread |= f.InvokeRequired; };
			Sync(f);
			Assert.False(changedOffTheUIThread);
			Assert.Single(Data.SearchBooksFuzzy(Member.Login(me), key).BOOK_INFO.Rows);
			Assert.True(f.DsBook.BOOK_INFO[0].ID > 0);
			// Offline, Sync writes one XML file per DataSet into the document path. The file names
			// are appended to that path directly, so it must end with a separator.
			ToolBar(f, 3);
			Sync(f);
			foreach(string file in new string[] { "Book", "Message", "OnlineInfo", "ShareInfo", "UserInfo" })
				Assert.True(File.Exists(dir + file + ".xml"));
		}
		// A new MainFrm started from the same folder loads the book back from that XML.
		using(MainFrm f = Start(dir))
			Assert.Equal("书" + key, f.DsBook.BOOK_INFO[0].BookNameChn);
	}

	[Fact]
	public void Logout_ReturnsToLogin_LoginOfflineEndsItsProgressBar()
	{
		using(MainFrm f = Login(Member.New()))
		{
			ToolBar(f, 3);
			// Logout asks for confirmation; answering Yes returns to the login panel and drops the
			// ticket.
			bool[] asked = Answer("注销 图书共享系统", DialogResult.Yes);
			Get<MenuItem>(f, "miLogout").PerformClick();
			Assert.True(asked[0]);
			Assert.True(Get<Panel>(f, "pnlLogin").Visible);
			Assert.False(Get<Panel>(f, "pnlAll").Visible);
			Assert.Null(f.m_authTicket);
			ProgressBar bar = Get<ProgressBar>(f, "pgbLogin_Login");
			// The bar is reset to 0, so the wait below needs the next login to move it and then
			// hide it.
			bar.Value = 0;
			Get<TextBox>(f, "tbxPassword_Login").Text = "pw";
			Click(f, "btnLogin_Login");
			Pump(() => bar.Value > 0 && !bar.Visible);
		}
	}
}
