using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;
using BookCommunityClient.AuthWS;

namespace BookCommunityClient
{
	public partial class MainFrm : System.Windows.Forms.Form
	{
		internal bool m_IsOnline = true;
		internal string m_authTicket;
		internal AuthService m_authSvc = new AuthService();
		internal DataService m_dataSvc = new DataService();
		private IAsyncResult m_asyncResultLogin;
		internal UserInformation CurrentUserInfo;
		internal int CurrentSelectedID = -1;
		internal BookInformation CurrentBookInfo;
		private UISearchTypeEnum searchTypeCurrent;
		private Panel pnlCurrent;
		private Panel pnlCurrentDetail;
		private ProgressBar m_ProgressBar;
		internal DataSetBook DsBook = new DataSetBook();
		internal DataSetMessage DsMessage = new DataSetMessage();
		internal DataSetOnlineInfo DsOnlineInfo = new DataSetOnlineInfo();
		internal DataSetShareInfo DsShareInfo = new DataSetShareInfo();
		internal DataSetUserInfo DsUserInfo = new DataSetUserInfo();
		internal string MyDocuemntPathString = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + System.IO.Path.DirectorySeparatorChar;
		internal int DataSetsAutoUpdateInterval = 10000;

		private System.ComponentModel.IContainer components;
		private MainMenu mnuMain;
		private MenuItem miFile;
		private MenuItem miLogout;
		private StatusBar stbMain;
		private StatusBarPanel sbpAction;
		private Timer tmrUpdateDB;
		internal ImageList ilRatingIcon;
		private ImageList ilToolBar;
		private Panel pnlLogin;
		private TextBox tbxUserName_Login;
		private TextBox tbxPassword_Login;
		private Button btnLogin_Login;
		private Label lblError_Login;
		private ProgressBar pgbLogin_Login;
		private Panel pnlAll;
		private ToolBar tbrMain;
		private ToolBarButton tbbRegister;
		private ToolBarButton tbbQuickSearch;
		private ToolBarButton tbbRequest;
		private ToolBarButton tbbOnline;
		private Panel pnlQuickSearch;
		private TextBox tbxQuickSearch;
		private ComboBox cbbQuickSearch;
		private Button btnSearch;
		private Panel pnlNavigate;
		private LinkLabel lkbHome;
		private LinkLabel lkbRequestNew;
		private LinkLabel lkbHistory;
		private LinkLabel lkbLendList;
		private LinkLabel lkbBorrowList;
		private LinkLabel lkbAdvancedSearch;
		private Panel pnlHome;
		private Label lblWelcome_Home;
		private ListView lstNotification;
		private ListView lstNewBooks;
		private Panel pnlSearchResult;
		private Label lblCaption_SearchResult;
		private DataGrid dgSearchResult;
		private Panel pnlBookDetail_SearchResult;
		private Label lblBookNameChn_BookDetail;
		private Label lblBookNameEng_BookDetail;
		private Label lblAuthor_BookDetail;
		private Label lblTranslator_BookDetail;
		private Label lblPress_BookDetail;
		private Label lblISBN_BookDetail;
		private Label lblStatus_BookDetail;
		private LinkLabel llbOwner_BookDetail;
		private TextBox tbxSummary_BookDetail;
		private TextBox tbxIndex_BookDetail;
		private Panel pnlUserDetail_SearchResult;
		private Label lblUserName_UserDetail;
		private Label lblRealName_UserDetail;
		private Label lblAddress_UserDetail;
		private Label lblEmail_UserDetail;
		private Label lblMobilePhone_UserDetail;
		private Label lblHomePhone_UserDetail;
		private Label lblWorkPhone_UserDetail;
		private Label lblCompany_UserDetail;
		private Label lblCompanyAddress_UserDetail;
		private PictureBox pbxCredit_UserDetail;
		private Panel pnlMessageDetail_SearchResult;
		private Label lblMessageFrom_MessageDetail;
		private Label lblMessageTo_MessageDetail;
		private Label lblTitle_MessageDetail;
		private Label lblDate_MessageDetail;
		private RichTextBox rtbBody_MessageDetail;
		private Panel pnlShareDetail_SearchResult;
		private Label lblBookNameChn_ShareInfo;
		private Label lblBookNameEng_ShareInfo;
		private LinkLabel llbShareFrom_ShareInfo;
		private LinkLabel llbShareTo_ShareInfo;
		private Label lblPlanStartDate_ShareInfo;
		private Label lblPlanEndDate_ShareInfo;
		private Label lblActualStartDate_ShareInfo;
		private Label lblActualEndDate_ShareInfo;
		private PictureBox pbxDepreciation_ShareInfo;
		private Panel pnlAdvancedSearch;
		private TextBox tbxBookNameChn_AdvSearch;
		private TextBox tbxBookNameEng_AdvSearch;
		private TextBox tbxAuthor_AdvSearch;
		private TextBox tbxTranslator_AdvSearch;
		private TextBox tbxPress_AdvSearch;
		private TextBox tbxISBN_AdvSearch;
		private TextBox tbxSummary_AdvSearch;
		private Button btnSearch_AdvSearch;
		private Button btnClear_AdvSearch;

		public MainFrm()
		{
			InitializeComponent();
			this.pnlCurrent = this.pnlHome;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[STAThread]
		static void Main()
		{
			// The program calls the service synchronously on the UI thread; Mono's HttpWebRequest
			// would continue on an installed UI synchronization context and wait there for good.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			Application.Run(new MainFrm());
		}

		/// <summary>
		/// Puts a caption label before each control, one row of 26 pixels each, from (x, y) down.
		/// </summary>
		internal static void layoutRows(Control parent, int x, int y, int width, string[] captions, params Control[] controls)
		{
			for(int i = 0; i < controls.Length; i++)
			{
				Label caption = new Label();
				caption.Text = captions[i];
				caption.Location = new Point(x, y + i * 26);
				caption.Size = new Size(70, 20);
				controls[i].Location = new Point(x + 72, y + i * 26);
				controls[i].Size = new Size(width, 20);
				parent.Controls.Add(caption);
				parent.Controls.Add(controls[i]);
			}
		}

		private static Panel detailPanel()
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Right;
			panel.Width = 270;
			panel.Visible = false;
			return panel;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mnuMain = new MainMenu();
			this.miFile = new MenuItem("系统(&S)");
			this.miLogout = new MenuItem("注销(&L)", new EventHandler(this.miLogout_Click));
			this.stbMain = new StatusBar();
			this.sbpAction = new StatusBarPanel();
			this.tmrUpdateDB = new Timer(this.components);
			this.ilRatingIcon = new ImageList(this.components);
			this.ilToolBar = new ImageList(this.components);
			this.pnlLogin = new Panel();
			this.tbxUserName_Login = new TextBox();
			this.tbxPassword_Login = new TextBox();
			this.btnLogin_Login = new Button();
			this.lblError_Login = new Label();
			this.pgbLogin_Login = new ProgressBar();
			this.pnlAll = new Panel();
			this.tbrMain = new ToolBar();
			this.tbbRegister = new ToolBarButton("登记图书");
			this.tbbQuickSearch = new ToolBarButton("快速搜索");
			this.tbbRequest = new ToolBarButton("借阅申请");
			this.tbbOnline = new ToolBarButton("我要脱机");
			this.pnlQuickSearch = new Panel();
			this.tbxQuickSearch = new TextBox();
			this.cbbQuickSearch = new ComboBox();
			this.btnSearch = new Button();
			this.pnlNavigate = new Panel();
			this.lkbHome = new LinkLabel();
			this.lkbRequestNew = new LinkLabel();
			this.lkbHistory = new LinkLabel();
			this.lkbLendList = new LinkLabel();
			this.lkbBorrowList = new LinkLabel();
			this.lkbAdvancedSearch = new LinkLabel();
			this.pnlHome = new Panel();
			this.lblWelcome_Home = new Label();
			this.lstNotification = new ListView();
			this.lstNewBooks = new ListView();
			this.pnlSearchResult = new Panel();
			this.lblCaption_SearchResult = new Label();
			this.dgSearchResult = new DataGrid();
			this.pnlBookDetail_SearchResult = detailPanel();
			this.lblBookNameChn_BookDetail = new Label();
			this.lblBookNameEng_BookDetail = new Label();
			this.lblAuthor_BookDetail = new Label();
			this.lblTranslator_BookDetail = new Label();
			this.lblPress_BookDetail = new Label();
			this.lblISBN_BookDetail = new Label();
			this.lblStatus_BookDetail = new Label();
			this.llbOwner_BookDetail = new LinkLabel();
			this.tbxSummary_BookDetail = new TextBox();
			this.tbxIndex_BookDetail = new TextBox();
			this.pnlUserDetail_SearchResult = detailPanel();
			this.lblUserName_UserDetail = new Label();
			this.lblRealName_UserDetail = new Label();
			this.lblAddress_UserDetail = new Label();
			this.lblEmail_UserDetail = new Label();
			this.lblMobilePhone_UserDetail = new Label();
			this.lblHomePhone_UserDetail = new Label();
			this.lblWorkPhone_UserDetail = new Label();
			this.lblCompany_UserDetail = new Label();
			this.lblCompanyAddress_UserDetail = new Label();
			this.pbxCredit_UserDetail = new PictureBox();
			this.pnlMessageDetail_SearchResult = detailPanel();
			this.lblMessageFrom_MessageDetail = new Label();
			this.lblMessageTo_MessageDetail = new Label();
			this.lblTitle_MessageDetail = new Label();
			this.lblDate_MessageDetail = new Label();
			this.rtbBody_MessageDetail = new RichTextBox();
			this.pnlShareDetail_SearchResult = detailPanel();
			this.lblBookNameChn_ShareInfo = new Label();
			this.lblBookNameEng_ShareInfo = new Label();
			this.llbShareFrom_ShareInfo = new LinkLabel();
			this.llbShareTo_ShareInfo = new LinkLabel();
			this.lblPlanStartDate_ShareInfo = new Label();
			this.lblPlanEndDate_ShareInfo = new Label();
			this.lblActualStartDate_ShareInfo = new Label();
			this.lblActualEndDate_ShareInfo = new Label();
			this.pbxDepreciation_ShareInfo = new PictureBox();
			this.pnlAdvancedSearch = new Panel();
			this.tbxBookNameChn_AdvSearch = new TextBox();
			this.tbxBookNameEng_AdvSearch = new TextBox();
			this.tbxAuthor_AdvSearch = new TextBox();
			this.tbxTranslator_AdvSearch = new TextBox();
			this.tbxPress_AdvSearch = new TextBox();
			this.tbxISBN_AdvSearch = new TextBox();
			this.tbxSummary_AdvSearch = new TextBox();
			this.btnSearch_AdvSearch = new Button();
			this.btnClear_AdvSearch = new Button();
			// menu, status bar, timer, image lists
			this.miFile.MenuItems.Add(this.miLogout);
			this.mnuMain.MenuItems.Add(this.miFile);
			this.stbMain.ShowPanels = true;
			this.stbMain.Panels.Add(this.sbpAction);
			this.sbpAction.AutoSize = StatusBarPanelAutoSize.Spring;
			this.tmrUpdateDB.Tick += new EventHandler(this.tmrUpdateDB_Tick);
			for(int i = 0; i < 5; i++)
			{
				this.ilRatingIcon.Images.Add(new Bitmap(16, 16));
				this.ilToolBar.Images.Add(new Bitmap(16, 16));
			}
			// pnlLogin
			this.pnlLogin.Dock = DockStyle.Fill;
			layoutRows(this.pnlLogin, 250, 180, 160, new string[] { "用户名:", "密码:" }, this.tbxUserName_Login, this.tbxPassword_Login);
			this.tbxPassword_Login.PasswordChar = '*';
			this.tbxUserName_Login.TextChanged += new EventHandler(this.tbxUserName_Login_TextChanged);
			this.tbxPassword_Login.TextChanged += new EventHandler(this.tbxPassword_Login_TextChanged);
			this.btnLogin_Login.Text = "登录";
			this.btnLogin_Login.Enabled = false;
			this.btnLogin_Login.Location = new Point(322, 240);
			this.btnLogin_Login.Click += new EventHandler(this.btnLogin_Login_Click);
			this.lblError_Login.Text = "用户名或密码错误，请重新输入。";
			this.lblError_Login.ForeColor = Color.Red;
			this.lblError_Login.Location = new Point(250, 275);
			this.lblError_Login.Size = new Size(240, 20);
			this.lblError_Login.Visible = false;
			this.pgbLogin_Login.Location = new Point(250, 300);
			this.pgbLogin_Login.Size = new Size(232, 16);
			this.pgbLogin_Login.Visible = false;
			this.pnlLogin.Controls.AddRange(new Control[] { this.btnLogin_Login, this.lblError_Login, this.pgbLogin_Login });
			// tbrMain
			this.tbrMain.ImageList = this.ilToolBar;
			this.tbrMain.ShowToolTips = true;
			this.tbrMain.TextAlign = ToolBarTextAlign.Right;
			this.tbrMain.Buttons.AddRange(new ToolBarButton[] { this.tbbRegister, this.tbbQuickSearch, this.tbbRequest, this.tbbOnline });
			this.tbbRegister.ImageIndex = 0;
			this.tbbQuickSearch.ImageIndex = 1;
			this.tbbQuickSearch.Pushed = true;
			this.tbbRequest.ImageIndex = 2;
			this.tbbRequest.Enabled = false;
			this.tbbOnline.ImageIndex = 4;
			this.tbrMain.ButtonClick += new ToolBarButtonClickEventHandler(this.tbrMain_ButtonClick);
			// pnlQuickSearch
			this.pnlQuickSearch.Dock = DockStyle.Top;
			this.pnlQuickSearch.Height = 32;
			layoutRows(this.pnlQuickSearch, 8, 6, 220, new string[] { "快速搜索:" }, this.tbxQuickSearch);
			this.cbbQuickSearch.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbbQuickSearch.Items.AddRange(new object[] { "图书", "会员" });
			this.cbbQuickSearch.SelectedIndex = 0;
			this.cbbQuickSearch.Location = new Point(306, 6);
			this.cbbQuickSearch.Width = 80;
			this.btnSearch.Text = "搜索";
			this.btnSearch.Location = new Point(394, 5);
			this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
			this.pnlQuickSearch.Controls.AddRange(new Control[] { this.cbbQuickSearch, this.btnSearch });
			// pnlNavigate
			this.pnlNavigate.Dock = DockStyle.Left;
			this.pnlNavigate.Width = 110;
			this.pnlNavigate.BackColor = Color.AliceBlue;
			LinkLabel[] links = new LinkLabel[] { this.lkbHome, this.lkbRequestNew, this.lkbHistory, this.lkbLendList, this.lkbBorrowList, this.lkbAdvancedSearch };
			string[] linkTexts = new string[] { "首页", "回复请求", "历史消息", "借出信息", "借入信息", "高级搜索" };
			for(int i = 0; i < links.Length; i++)
			{
				links[i].Text = linkTexts[i];
				links[i].Location = new Point(12, 16 + i * 30);
			}
			this.pnlNavigate.Controls.AddRange(links);
			this.lkbHome.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbHome_LinkClicked);
			this.lkbRequestNew.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbRequestNew_LinkClicked);
			this.lkbHistory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbHistory_LinkClicked);
			this.lkbLendList.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbLendList_LinkClicked);
			this.lkbBorrowList.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbBorrowList_LinkClicked);
			this.lkbAdvancedSearch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lkbAdvancedSearch_LinkClicked);
			// pnlHome
			this.pnlHome.Dock = DockStyle.Fill;
			this.lblWelcome_Home.Text = "欢迎您，";
			this.lblWelcome_Home.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
			this.lblWelcome_Home.Location = new Point(12, 10);
			this.lblWelcome_Home.Size = new Size(500, 24);
			ListView[] lists = new ListView[] { this.lstNotification, this.lstNewBooks };
			string[] listTexts = new string[] { "今日提醒", "新书上架" };
			for(int i = 0; i < lists.Length; i++)
			{
				lists[i].View = View.Details;
				lists[i].Columns.Add(listTexts[i], 400, HorizontalAlignment.Left);
				lists[i].Location = new Point(12, 40 + i * 200);
				lists[i].Size = new Size(640, 190);
			}
			this.pnlHome.Controls.AddRange(new Control[] { this.lblWelcome_Home, this.lstNotification, this.lstNewBooks });
			this.pnlHome.VisibleChanged += new EventHandler(this.pnlHome_VisibleChanged);
			// pnlSearchResult
			this.pnlSearchResult.Dock = DockStyle.Fill;
			this.pnlSearchResult.Visible = false;
			this.lblCaption_SearchResult.Dock = DockStyle.Top;
			this.lblCaption_SearchResult.Height = 22;
			this.lblCaption_SearchResult.Font = new Font(this.Font, FontStyle.Bold);
			this.dgSearchResult.Dock = DockStyle.Fill;
			this.dgSearchResult.ReadOnly = true;
			this.dgSearchResult.CaptionVisible = false;
			this.dgSearchResult.CurrentCellChanged += new EventHandler(this.dgSearchResult_CurrentCellChanged);
			this.dgSearchResult.MouseDown += new MouseEventHandler(this.dgSearchResult_MouseDown);
			this.dgSearchResult.DoubleClick += new EventHandler(this.dgSearchResult_DoubleClick);
			layoutRows(this.pnlBookDetail_SearchResult, 4, 8, 180, new string[] { "中文书名:", "英文书名:", "作者:", "译者:", "出版社:", "ISBN:", "状态:", "拥有者:", "简介:" },
				this.lblBookNameChn_BookDetail, this.lblBookNameEng_BookDetail, this.lblAuthor_BookDetail, this.lblTranslator_BookDetail, this.lblPress_BookDetail, this.lblISBN_BookDetail, this.lblStatus_BookDetail, this.llbOwner_BookDetail, this.tbxSummary_BookDetail);
			layoutRows(this.pnlBookDetail_SearchResult, 4, 300, 180, new string[] { "目录:" }, this.tbxIndex_BookDetail);
			this.tbxSummary_BookDetail.Multiline = this.tbxIndex_BookDetail.Multiline = true;
			this.tbxSummary_BookDetail.ReadOnly = this.tbxIndex_BookDetail.ReadOnly = true;
			this.tbxSummary_BookDetail.Height = this.tbxIndex_BookDetail.Height = 80;
			this.llbOwner_BookDetail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llbOwner_BookDetail_LinkClicked);
			this.pnlBookDetail_SearchResult.VisibleChanged += new EventHandler(this.pnlBookDetail_SearchResult_VisibleChanged);
			layoutRows(this.pnlUserDetail_SearchResult, 4, 8, 180, new string[] { "用户名:", "真实姓名:", "地址:", "电子邮件:", "手机:", "家庭电话:", "工作电话:", "公司:", "公司地址:", "信用:" },
				this.lblUserName_UserDetail, this.lblRealName_UserDetail, this.lblAddress_UserDetail, this.lblEmail_UserDetail, this.lblMobilePhone_UserDetail, this.lblHomePhone_UserDetail, this.lblWorkPhone_UserDetail, this.lblCompany_UserDetail, this.lblCompanyAddress_UserDetail, this.pbxCredit_UserDetail);
			layoutRows(this.pnlMessageDetail_SearchResult, 4, 8, 180, new string[] { "发件人:", "收件人:", "标题:", "发送时间:", "内容:" },
				this.lblMessageFrom_MessageDetail, this.lblMessageTo_MessageDetail, this.lblTitle_MessageDetail, this.lblDate_MessageDetail, this.rtbBody_MessageDetail);
			this.rtbBody_MessageDetail.ReadOnly = true;
			this.rtbBody_MessageDetail.Height = 160;
			layoutRows(this.pnlShareDetail_SearchResult, 4, 8, 180, new string[] { "中文书名:", "英文书名:", "拥有者:", "借阅者:", "计划借阅:", "计划还书:", "实际借阅:", "实际还书:", "磨损:" },
				this.lblBookNameChn_ShareInfo, this.lblBookNameEng_ShareInfo, this.llbShareFrom_ShareInfo, this.llbShareTo_ShareInfo, this.lblPlanStartDate_ShareInfo, this.lblPlanEndDate_ShareInfo, this.lblActualStartDate_ShareInfo, this.lblActualEndDate_ShareInfo, this.pbxDepreciation_ShareInfo);
			this.pnlSearchResult.Controls.AddRange(new Control[] { this.dgSearchResult, this.pnlBookDetail_SearchResult, this.pnlUserDetail_SearchResult, this.pnlMessageDetail_SearchResult, this.pnlShareDetail_SearchResult, this.lblCaption_SearchResult });
			// pnlAdvancedSearch
			this.pnlAdvancedSearch.Dock = DockStyle.Fill;
			this.pnlAdvancedSearch.Visible = false;
			layoutRows(this.pnlAdvancedSearch, 20, 20, 260, new string[] { "中文书名:", "英文书名:", "作者:", "译者:", "出版社:", "ISBN:", "简介:" },
				this.tbxBookNameChn_AdvSearch, this.tbxBookNameEng_AdvSearch, this.tbxAuthor_AdvSearch, this.tbxTranslator_AdvSearch, this.tbxPress_AdvSearch, this.tbxISBN_AdvSearch, this.tbxSummary_AdvSearch);
			this.btnSearch_AdvSearch.Text = "搜索";
			this.btnSearch_AdvSearch.Location = new Point(92, 210);
			this.btnSearch_AdvSearch.Click += new EventHandler(this.btnSearch_AdvSearch_Click);
			this.btnClear_AdvSearch.Text = "清除";
			this.btnClear_AdvSearch.Location = new Point(180, 210);
			this.btnClear_AdvSearch.Click += new EventHandler(this.btnClear_AdvSearch_Click);
			this.pnlAdvancedSearch.Controls.AddRange(new Control[] { this.btnSearch_AdvSearch, this.btnClear_AdvSearch });
			// pnlAll
			this.pnlAll.Dock = DockStyle.Fill;
			this.pnlAll.Visible = false;
			this.pnlAll.Controls.AddRange(new Control[] { this.pnlHome, this.pnlSearchResult, this.pnlAdvancedSearch, this.pnlNavigate, this.pnlQuickSearch, this.tbrMain });
			// MainFrm
			this.ClientSize = new Size(800, 560);
			this.Menu = this.mnuMain;
			this.Text = "图书共享系统";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.AddRange(new Control[] { this.pnlAll, this.pnlLogin, this.stbMain });
			this.Load += new EventHandler(this.MainFrm_Load);
		}
	}
}
