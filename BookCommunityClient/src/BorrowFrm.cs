/*
 * Shows one DsShareInfo row and lets the borrower confirm taking the book. The constructor fills
 * labels from the row found by ID and enables the button only for QUEUE status. The click handler
 * finds the same row again by the stored ID, stamps today's date and sets BORROWED in place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 借阅（借阅方）：显示 DsShareInfo 中的一条共享信息；排队中的书可登记取书，状态改为 BORROWED，由后台同步上传。
	/// </summary>
	public class BorrowFrm : System.Windows.Forms.Form
	{
		private MainFrm m_MainFrm;
		private int m_ID;
		private Label lblBookNameChn;
		private Label lblBookNameEng;
		private Label lblOwner;
		private Label lblBorrower;
		private Label lblPlanStartDate;
		private Label lblPlanEndDate;
		private Label lblActualStartDate;
		private Label lblStatus;
		private Button btnBorrow;

		public BorrowFrm(MainFrm mainFrm, int id)
		{
			this.m_MainFrm = mainFrm;
			this.m_ID = id;
			InitializeComponent();
			DataSetShareInfo.SHARE_INFORow share = mainFrm.DsShareInfo.SHARE_INFO.FindByID(id);
			if(share == null)
				return;
			this.lblBookNameChn.Text = share["BookNameChn"] as string;
			this.lblBookNameEng.Text = share["BookNameEng"] as string;
			this.lblOwner.Text = share["Owner"] as string;
			this.lblBorrower.Text = share["Borrower"] as string;
			this.lblPlanStartDate.Text = dateText(share["PlanBeginDate"]);
			this.lblPlanEndDate.Text = dateText(share["PlanEndDate"]);
			this.lblActualStartDate.Text = dateText(share["ActualBeginDate"]);
			this.lblStatus.Text = share["Status"] as string;
			// If the row is missing, the constructor has already returned and the button stays
			// disabled as InitializeComponent left it.
			this.btnBorrow.Enabled = this.lblStatus.Text == "QUEUE";
		}

		/// <summary>
		/// Any value that is not a DateTime, such as DBNull, gives an empty string. For example, a
		/// share with no actual begin date shows a blank label.
		/// </summary>
		internal static string dateText(object value)
		{
			return value is DateTime ? ((DateTime)value).ToLongDateString() : string.Empty;
		}

		private void InitializeComponent()
		{
			this.lblBookNameChn = new Label();
			this.lblBookNameEng = new Label();
			this.lblOwner = new Label();
			this.lblBorrower = new Label();
			this.lblPlanStartDate = new Label();
			this.lblPlanEndDate = new Label();
			this.lblActualStartDate = new Label();
			this.lblStatus = new Label();
			this.btnBorrow = new Button();
			MainFrm.layoutRows(this, 12, 12, 200, new string[] { "中文书名:", "英文书名:", "拥有者:", "借阅者:", "计划借阅:", "计划还书:", "实际借阅:", "状态:" },
				this.lblBookNameChn, this.lblBookNameEng, this.lblOwner, this.lblBorrower, this.lblPlanStartDate, this.lblPlanEndDate, this.lblActualStartDate, this.lblStatus);
			this.btnBorrow.Text = "确认借阅";
			this.btnBorrow.Location = new Point(84, 226);
			this.btnBorrow.Enabled = false;
			this.btnBorrow.Click += new EventHandler(this.btnBorrow_Click);
			this.Controls.Add(this.btnBorrow);
			this.ClientSize = new Size(300, 262);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "借阅";
		}

		private void btnBorrow_Click(object sender, System.EventArgs e)
		{
			// The row is looked up again by m_ID rather than kept from the constructor. The button
			// can only be enabled when that lookup succeeded.
			DataSetShareInfo.SHARE_INFORow share = this.m_MainFrm.DsShareInfo.SHARE_INFO.FindByID(this.m_ID);
			share.ActualBeginDate = DateTime.Today;
			// The edits stay in DsShareInfo as a modified row; closing the form does not undo
			// them.
			share.Status = "BORROWED";
			this.Close();
		}
	}
}
