/*
 * Builds a borrow request for the book in MainFrm.CurrentBookInfo. The constructor copies the
 * book's ID, owner and names into fields and labels. Submit creates a QUEUE share row and a
 * REQUEST message to the owner that points at that share row. Both rows go only into the main
 * window's datasets; nothing here calls the service.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 借阅申请：为主窗口当前显示的书加入一条本地 QUEUE 共享行（负 ID）和一条发给拥有者的 REQUEST 消息，
	/// 由后台同步先经 InsertSingleRequestShareInfo 换成服务器的共享行再上传消息。
	/// </summary>
	public class RequestFrm : System.Windows.Forms.Form
	{
		private MainFrm m_MainFrm;
		private int m_BookID;
		private int m_OwnerID;
		private Label lblBookNameChn;
		private Label lblBookNameEng;
		private Label lblOwner;
		private DateTimePicker dtpPlanBegin;
		private DateTimePicker dtpPlanEnd;
		private Button btnSubmit;

		public RequestFrm(MainFrm mainFrm)
		{
			this.m_MainFrm = mainFrm;
			InitializeComponent();
			BookInformation book = mainFrm.CurrentBookInfo;
			// With no current book the submit button stays disabled, and m_BookID and m_OwnerID
			// keep their default of 0.
			this.btnSubmit.Enabled = book != null;
			if(book == null)
				return;
			this.m_BookID = book.ID;
			this.m_OwnerID = book.Owner;
			this.lblBookNameChn.Text = book.BookNameChn;
			this.lblBookNameEng.Text = book.BookNameEng;
			DataSetBook.BOOK_INFORow row = mainFrm.DsBook.BOOK_INFO.FindByID(book.ID);
			// The owner's name comes from DsBook. If the book's row is absent, the label stays
			// blank and that blank is copied into the share's Owner and the message's Receiver.
			if(row != null)
				this.lblOwner.Text = row["Ownername"] as string;
		}

		private void InitializeComponent()
		{
			this.lblBookNameChn = new Label();
			this.lblBookNameEng = new Label();
			this.lblOwner = new Label();
			this.dtpPlanBegin = new DateTimePicker();
			this.dtpPlanEnd = new DateTimePicker();
			this.btnSubmit = new Button();
			MainFrm.layoutRows(this, 12, 12, 200, new string[] { "中文书名:", "英文书名:", "拥有者:", "借阅日期:", "还书日期:" },
				this.lblBookNameChn, this.lblBookNameEng, this.lblOwner, this.dtpPlanBegin, this.dtpPlanEnd);
			this.dtpPlanEnd.Value = DateTime.Today.AddDays(7);
			this.btnSubmit.Text = "提交";
			this.btnSubmit.Location = new Point(84, 148);
			this.btnSubmit.Click += new EventHandler(this.btnSubmit_Click);
			this.Controls.Add(this.btnSubmit);
			this.ClientSize = new Size(300, 184);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "借阅申请";
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			MainFrm m = this.m_MainFrm;
			DataSetShareInfo.SHARE_INFORow share = m.DsShareInfo.SHARE_INFO.NewSHARE_INFORow();
			share.Book = this.m_BookID;
			share.ShareFrom = this.m_OwnerID;
			share.ShareTo = m.CurrentUserInfo.ID;
			// `.Date` drops the time of day, so both plan dates are at midnight. The end picker
			// starts at today plus 7 days.
			share.PlanBeginDate = this.dtpPlanBegin.Value.Date;
			share.PlanEndDate = this.dtpPlanEnd.Value.Date;
			share.Status = "QUEUE";
			share.BookNameChn = this.lblBookNameChn.Text;
			share.BookNameEng = this.lblBookNameEng.Text;
			share.Owner = this.lblOwner.Text;
			share.Borrower = m.CurrentUserInfo.UserName;
			DataSetMessage.MESSAGE_INFORow message = m.DsMessage.MESSAGE_INFO.NewMESSAGE_INFORow();
			message.MessageTo = this.m_OwnerID;
			message.Sender = share.Borrower;
			message.Receiver = share.Owner;
			message.Title = "借阅申请：<<" + share.BookNameChn + ">>";
			// The body is built from the share's fields rather than the controls, so it matches
			// exactly what the share row holds.
			message.Body = share.Borrower + " 希望在 " + share.PlanBeginDate.ToLongDateString() + " 至 " + share.PlanEndDate.ToLongDateString() + " 借阅您的 <<" + share.BookNameChn + ">>。";
			message.SendDate = DateTime.Now;
			message.HasRead = (int)ReadedMark.UNREAD;
			message.MessageType = MessageTypeEnum.REQUEST.ToString();
			// Links the message to the share through the ID the new share row holds before it is
			// added to its table.
			message.ShareInfo = share.ID;
			// The message goes in first: a sync that runs between the two adds then fails to find
			// the share row and retries next tick, instead of sending the share row on its own.
			m.DsMessage.MESSAGE_INFO.AddMESSAGE_INFORow(message);
			// The share row joins the dataset only after the message row that refers to it.
			m.DsShareInfo.SHARE_INFO.AddSHARE_INFORow(share);
			this.Close();
		}
	}
}
