/*
 * Shows one DsBook row from the main window in read-only labels and text boxes. The constructor
 * builds the controls first, then finds the row by ID and copies each column in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 图书详情：显示 DsBook 中一本书的资料。
	/// </summary>
	public class BookDetailFrm : System.Windows.Forms.Form
	{
		private Label lblBookNameChn;
		private Label lblBookNameEng;
		private Label lblAuthor;
		private Label lblTranslator;
		private Label lblPress;
		private Label lblISBN;
		private Label lblStatus;
		private Label lblOwner;
		private TextBox tbxSummary;
		private TextBox tbxContents;

		public BookDetailFrm(MainFrm mainFrm, int id)
		{
			InitializeComponent();
			DataSetBook.BOOK_INFORow book = mainFrm.DsBook.BOOK_INFO.FindByID(id);
			// If no row has this ID, the form still opens with every field blank.
			if(book == null)
				return;
			// The `as string` cast turns a DBNull column into null instead of throwing, so that
			// field is simply left empty.
			this.lblBookNameChn.Text = book["BookNameChn"] as string;
			this.lblBookNameEng.Text = book["BookNameEng"] as string;
			this.lblAuthor.Text = book["Author"] as string;
			this.lblTranslator.Text = book["Translator"] as string;
			this.lblPress.Text = book["Press"] as string;
			this.lblISBN.Text = book["ISBN"] as string;
			this.lblStatus.Text = book["Status"] as string;
			this.lblOwner.Text = book["Ownername"] as string;
			this.tbxSummary.Text = book["Summary"] as string;
			this.tbxContents.Text = book["Contents"] as string;
		}

		private void InitializeComponent()
		{
			this.lblBookNameChn = new Label();
			this.lblBookNameEng = new Label();
			this.lblAuthor = new Label();
			this.lblTranslator = new Label();
			this.lblPress = new Label();
			this.lblISBN = new Label();
			this.lblStatus = new Label();
			this.lblOwner = new Label();
			this.tbxSummary = new TextBox();
			this.tbxContents = new TextBox();
			MainFrm.layoutRows(this, 12, 12, 260, new string[] { "中文书名:", "英文书名:", "作者:", "译者:", "出版社:", "ISBN:", "状态:", "拥有者:" },
				this.lblBookNameChn, this.lblBookNameEng, this.lblAuthor, this.lblTranslator, this.lblPress, this.lblISBN, this.lblStatus, this.lblOwner);
			MainFrm.layoutRows(this, 12, 220, 260, new string[] { "简介:" }, this.tbxSummary);
			MainFrm.layoutRows(this, 12, 292, 260, new string[] { "目录:" }, this.tbxContents);
			this.tbxSummary.Multiline = this.tbxContents.Multiline = true;
			this.tbxSummary.ReadOnly = this.tbxContents.ReadOnly = true;
			this.tbxSummary.Height = this.tbxContents.Height = 64;
			this.ClientSize = new Size(360, 368);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "图书详情";
		}
	}
}
