using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 会员详情：资料取自 DsUserInfo，不在其中时联机经 GetUserDetailInfo 取得。
	/// </summary>
	public class UserDetailFrm : System.Windows.Forms.Form
	{
		private Label lblUserName;
		private Label lblRealName;
		private Label lblAddress;
		private Label lblEmail;
		private Label lblMobilePhone;
		private Label lblHomePhone;
		private Label lblWorkPhone;
		private Label lblCompany;
		private Label lblCompanyAddress;
		private PictureBox pbxCredit;

		public UserDetailFrm(MainFrm mainFrm, int id)
		{
			InitializeComponent();
			DataSetUserInfo.USER_INFORow user = mainFrm.DsUserInfo.USER_INFO.FindByID(id);
			// The service is asked only when the local lookup misses and the client is online.
			// Offline, a missing user leaves the form blank.
			if(user == null && mainFrm.m_IsOnline)
			{
				DataSetUserInfo ds = mainFrm.m_dataSvc.GetUserDetailInfo(mainFrm.m_authTicket, id);
				if(ds != null)
					user = ds.USER_INFO.FindByID(id);
			}
			if(user == null)
				return;
			this.lblUserName.Text = user["UserName"] as string;
			this.lblRealName.Text = user["RealName"] as string;
			this.lblAddress.Text = user["Address"] as string;
			this.lblEmail.Text = user["Email"] as string;
			this.lblMobilePhone.Text = user["MobilePhone"] as string;
			this.lblHomePhone.Text = user["HomePhone"] as string;
			this.lblWorkPhone.Text = user["WorkPhone"] as string;
			this.lblCompany.Text = user["Company"] as string;
			this.lblCompanyAddress.Text = user["CompanyAddress"] as string;
			// Credit picks a rating icon counting from 1, so credit 3 shows Images[2]. Credit must
			// lie between 1 and the image count.
			if(!user.IsCreditNull())
				this.pbxCredit.Image = mainFrm.ilRatingIcon.Images[user.Credit - 1];
		}

		private void InitializeComponent()
		{
			this.lblUserName = new Label();
			this.lblRealName = new Label();
			this.lblAddress = new Label();
			this.lblEmail = new Label();
			this.lblMobilePhone = new Label();
			this.lblHomePhone = new Label();
			this.lblWorkPhone = new Label();
			this.lblCompany = new Label();
			this.lblCompanyAddress = new Label();
			this.pbxCredit = new PictureBox();
			MainFrm.layoutRows(this, 12, 12, 240, new string[] { "用户名:", "真实姓名:", "地址:", "电子邮件:", "手机:", "家庭电话:", "工作电话:", "公司:", "公司地址:", "信用:" },
				this.lblUserName, this.lblRealName, this.lblAddress, this.lblEmail, this.lblMobilePhone, this.lblHomePhone, this.lblWorkPhone, this.lblCompany, this.lblCompanyAddress, this.pbxCredit);
			this.ClientSize = new Size(340, 278);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "会员详情";
		}
	}
}
