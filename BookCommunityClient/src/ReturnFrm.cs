using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 归还（出借方）：显示 DsShareInfo 中的一条共享信息；借出中的书可登记归还日期和磨损，状态改为 RETURNED。
	/// </summary>
	public class ReturnFrm : System.Windows.Forms.Form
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
		private Label lblActualEndDate;
		private Label lblStatus;
		private NumericUpDown nudDepreciation;
		private Button btnReturn;

		public ReturnFrm(MainFrm mainFrm, int id)
		{
			this.m_MainFrm = mainFrm;
			this.m_ID = id;
			InitializeComponent();
			// An id not in DsShareInfo leaves the form blank with Return disabled, as set in
			// InitializeComponent.
			DataSetShareInfo.SHARE_INFORow share = mainFrm.DsShareInfo.SHARE_INFO.FindByID(id);
			if(share == null)
				return;
			this.lblBookNameChn.Text = share["BookNameChn"] as string;
			this.lblBookNameEng.Text = share["BookNameEng"] as string;
			this.lblOwner.Text = share["Owner"] as string;
			this.lblBorrower.Text = share["Borrower"] as string;
			this.lblPlanStartDate.Text = BorrowFrm.dateText(share["PlanBeginDate"]);
			this.lblPlanEndDate.Text = BorrowFrm.dateText(share["PlanEndDate"]);
			this.lblActualStartDate.Text = BorrowFrm.dateText(share["ActualBeginDate"]);
			this.lblActualEndDate.Text = BorrowFrm.dateText(share["ActualEndDate"]);
			this.lblStatus.Text = share["Status"] as string;
			// A null depreciation leaves the control at its Minimum of 1.
			if(!share.IsDepreciationNull())
				this.nudDepreciation.Value = share.Depreciation;
			// Only a BORROWED share can be returned. Any other status keeps both controls
			// disabled.
			this.btnReturn.Enabled = this.nudDepreciation.Enabled = this.lblStatus.Text == "BORROWED";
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
			this.lblActualEndDate = new Label();
			this.lblStatus = new Label();
			this.nudDepreciation = new NumericUpDown();
			this.btnReturn = new Button();
			MainFrm.layoutRows(this, 12, 12, 200, new string[] { "中文书名:", "英文书名:", "拥有者:", "借阅者:", "计划借阅:", "计划还书:", "实际借阅:", "实际还书:", "状态:", "磨损:" },
				this.lblBookNameChn, this.lblBookNameEng, this.lblOwner, this.lblBorrower, this.lblPlanStartDate, this.lblPlanEndDate, this.lblActualStartDate, this.lblActualEndDate, this.lblStatus, this.nudDepreciation);
			this.nudDepreciation.Minimum = 1;
			this.nudDepreciation.Maximum = 5;
			this.nudDepreciation.Enabled = false;
			this.btnReturn.Text = "确认归还";
			this.btnReturn.Location = new Point(84, 278);
			this.btnReturn.Enabled = false;
			this.btnReturn.Click += new EventHandler(this.btnReturn_Click);
			this.Controls.Add(this.btnReturn);
			this.ClientSize = new Size(300, 314);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "归还";
		}

		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			MainFrm m = this.m_MainFrm;
			DataSetShareInfo.SHARE_INFORow share = m.DsShareInfo.SHARE_INFO.FindByID(this.m_ID);
			share.ActualEndDate = DateTime.Today;
			share.Depreciation = (int)this.nudDepreciation.Value;
			share.Status = "RETURNED";
			// Online, the lend list merges the service's rows over DsShareInfo, which would put the
			// old values back over this change before the sync sends it; so it is sent first.
			if(m.m_IsOnline)
				m.m_dataSvc.UpdateShareInfo(m.m_authTicket, (DataSetShareInfo)m.DsShareInfo.GetChanges(System.Data.DataRowState.Modified));
			// This refresh runs after the send, so the merged rows already carry RETURNED.
			m.lkbLendList_LinkClicked(null, null);
			this.Close();
		}
	}
}
