using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BookCommunityClient;
using BookCommunityClient.AuthWS;
using BookCommunityClient.DataWS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives MainFrm as a user does: its own controls, their wired events, the running service.
public static class ClientHarness
{
	/// <summary>
	/// One proxy shared by every test; DisableTestParallelization above keeps tests from using it,
	/// or the UI thread, at the same time.
	/// </summary>
	public static readonly DataService Data = new DataService();

	public static int NewBook(string ticket, int owner, string name)
	{
		DataSetBook ds = new DataSetBook();
		// Only the owner ID varies besides the name-derived texts, so a search on the name finds
		// this book.
		ds.BOOK_INFO.AddBOOK_INFORow(name, "Eng " + name, "Author " + name, "", "Press", "ISBN", "Summary " + name, "", "", "", owner, "", 0);
		return Data.UpdateBookInfo(ticket, ds).BOOK_INFO[0].ID;
	}

	// A share of owner's new book to borrower with the status given; returns its ID.
	public static int Share(UserInformation owner, UserInformation borrower, string name, string status)
	{
		// The borrower makes the request and sets the status, both with the borrower's ticket.
		string t = Member.Login(borrower);
		int book = NewBook(Member.Login(owner), owner.ID, name);
		// Ends five days from today, which the home page reports as 5 days left.
		DataSetShareInfo ds = Data.InsertSingleRequestShareInfo(t, book, borrower.ID, owner.ID, DateTime.Today, DateTime.Today.AddDays(5));
		ds.SHARE_INFO[0].Status = status;
		return Data.UpdateShareInfo(t, ds).SHARE_INFO[0].ID;
	}

	public static string Key()
	{
		return Guid.NewGuid().ToString("N").Substring(0, 12);
	}

	public static T Get<T>(object o, string name)
	{
		// Looks up fields on the runtime type only, so the field must be declared on that type
		// itself.
		return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	public static void Call(object o, string method, params object[] args)
	{
		Type t = o.GetType();
		// Climbs to the first type whose lookup finds the method; a name no type declares ends in
		// a NullReferenceException once BaseType runs out.
		while(t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null)
			t = t.BaseType;
		t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
	}

	public static void Pump(Func<bool> done)
	{
		// A 30-second deadline makes a stuck wait fail the test instead of hanging it.
		DateTime end = DateTime.Now.AddSeconds(30);
		while(!done())
		{
			Assert.True(DateTime.Now < end, "timed out");
			// The test thread is the form's UI thread, so timer ticks and marshalled callbacks run
			// only inside DoEvents.
			Application.DoEvents();
			Thread.Sleep(20);
		}
	}

	public static void Click(MainFrm f, string control)
	{
		object c = Get<object>(f, control);
		// Anything that is not a Button is treated as a LinkLabel.
		if(c is Button)
			((Button)c).PerformClick();
		else
			Call(c, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
	}

	public static T Opened<T>() where T : Form
	{
		// With several open forms of type T, the last one in OpenForms wins.
		T found = null;
		foreach(Form form in Application.OpenForms)
			if(form is T)
				found = (T)form;
		Assert.NotNull(found);
		return found;
	}

	public static void DoubleClick(MainFrm f, int row)
	{
		DataGrid grid = Get<DataGrid>(f, "dgSearchResult");
		grid.CurrentCell = new DataGridCell(row, 0);
		System.Drawing.Rectangle r = grid.GetCellBounds(row, 0);
		// A click count of 2, two pixels inside the cell, is what the grid takes as a double-click
		// on that row.
		Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, r.X + 2, r.Y + 2, 0));
	}

	public static void ToolBar(MainFrm f, int index)
	{
		ToolBar bar = Get<ToolBar>(f, "tbrMain");
		Call(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(bar.Buttons[index]));
	}

	// One background sync pass: the timer's tick, then wait until the worker starts the timer again.
	public static void Sync(MainFrm f)
	{
		System.Windows.Forms.Timer timer = Get<System.Windows.Forms.Timer>(f, "tmrUpdateDB");
		Call(timer, "OnTick", EventArgs.Empty);
		// Enabled again marks the end of the pass, since the worker re-enables the timer when it
		// finishes.
		Pump(() => timer.Enabled);
	}

	// Answers the next message box titled caption with result; returns a flag set when it was seen.
	public static bool[] Answer(string caption, DialogResult result)
	{
		// An array lets the tick handler set the flag after this method has returned.
		bool[] seen = new bool[1];
		System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
		// The timer ticks only while messages are pumped, which includes the modal loop of the box
		// being waited for.
		t.Interval = 100;
		t.Tick += delegate
		{
			foreach(Form form in Application.OpenForms)
				if(form.Text == caption)
				{
					seen[0] = true;
					t.Stop();
					// Setting DialogResult closes the modal box and returns result to its caller.
					form.DialogResult = result;
					return;
				}
		};
		t.Start();
		return seen;
	}

	public static MainFrm Start(string documents)
	{
		System.IO.Directory.CreateDirectory(documents);
		MainFrm f = new MainFrm();
		// One hour (3,600,000 ms), so no sync runs on its own during a test; passes happen only
		// through Sync.
		f.DataSetsAutoUpdateInterval = 3600000;
		f.MyDocuemntPathString = documents;
		f.Show();
		// Waits for start-up to enable the sync timer before the test drives the form.
		Pump(() => Get<System.Windows.Forms.Timer>(f, "tmrUpdateDB").Enabled);
		return f;
	}

	public static MainFrm Login(UserInformation info)
	{
		// A documents folder per member keeps one member's offline XML from being loaded for
		// another.
		MainFrm f = Start(System.IO.Path.GetTempPath() + info.UserName + System.IO.Path.DirectorySeparatorChar);
		Get<TextBox>(f, "tbxUserName_Login").Text = info.UserName;
		Get<TextBox>(f, "tbxPassword_Login").Text = "pw";
		Click(f, "btnLogin_Login");
		Pump(() => Get<Panel>(f, "pnlAll").Visible && f.CurrentUserInfo != null);
		return f;
	}
}
