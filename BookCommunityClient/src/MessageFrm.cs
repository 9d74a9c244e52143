/*
 * Shows one DsMessage row by ID and, as a side effect of opening, marks it READED in the dataset.
 * An unknown ID leaves every field blank and changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 消息：显示 DsMessage 中的一条消息并将其标为已读，由后台同步经 UpdateMessageInfo 上传。
	/// </summary>
	public class MessageFrm : System.Windows.Forms.Form
	{
		private Label lblMessageFrom;
		private Label lblMessageTo;
		private Label lblTitle;
		private Label lblDate;
		private TextBox tbxBody;

		public MessageFrm(MainFrm mainFrm, int id)
		{
			InitializeComponent();
			DataSetMessage.MESSAGE_INFORow message = mainFrm.DsMessage.MESSAGE_INFO.FindByID(id);
			if(message == null)
				return;
			// A null Sender column is shown as SYSTEM.
			this.lblMessageFrom.Text = message.IsSenderNull() ? "SYSTEM" : message.Sender;
			this.lblMessageTo.Text = message["Receiver"] as string;
			this.lblTitle.Text = message["Title"] as string;
			this.lblDate.Text = message.SendDate.ToLongDateString();
			this.tbxBody.Text = message["Body"] as string;
			// A null HasRead counts as unread. The comparison skips the write when the row is
			// already READED, so an already-read row is left unmodified.
			if(message.IsHasReadNull() || message.HasRead != (int)ReadedMark.READED)
				message.HasRead = (int)ReadedMark.READED;
		}

		private void InitializeComponent()
		{
			this.lblMessageFrom = new Label();
			this.lblMessageTo = new Label();
			this.lblTitle = new Label();
			this.lblDate = new Label();
			this.tbxBody = new TextBox();
			MainFrm.layoutRows(this, 12, 12, 280, new string[] { "发件人:", "收件人:", "标题:", "发送时间:", "内容:" },
				this.lblMessageFrom, this.lblMessageTo, this.lblTitle, this.lblDate, this.tbxBody);
			this.tbxBody.Multiline = true;
			this.tbxBody.ReadOnly = true;
			this.tbxBody.ScrollBars = ScrollBars.Vertical;
			this.tbxBody.Height = 120;
			this.ClientSize = new Size(380, 248);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "消息";
		}
	}
}
