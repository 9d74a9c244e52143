/*
 * Collects a new book's fields and, on save, adds them as a new row to the main window's DsBook
 * table, owned by the logged-in user. The form sends nothing itself and closes right after the row
 * is added.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BookCommunityClient.DataWS;

namespace BookCommunityClient
{
	/// <summary>
	/// 登记图书：新书作为本地行加入 DsBook，由后台同步经 UpdateBookInfo 上传。
	/// </summary>
	public class BookRegisterFrm : System.Windows.Forms.Form
	{
		private MainFrm m_MainFrm;
		private TextBox tbxBookNameChn;
		private TextBox tbxBookNameEng;
		private TextBox tbxAuthor;
		private TextBox tbxTranslator;
		private TextBox tbxPress;
		private TextBox tbxISBN;
		private TextBox tbxSummary;
		private TextBox tbxContents;
		private Button btnSave;

		public BookRegisterFrm(MainFrm mainFrm)
		{
			this.m_MainFrm = mainFrm;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.tbxBookNameChn = new TextBox();
			this.tbxBookNameEng = new TextBox();
			this.tbxAuthor = new TextBox();
			this.tbxTranslator = new TextBox();
			this.tbxPress = new TextBox();
			this.tbxISBN = new TextBox();
			this.tbxSummary = new TextBox();
			this.tbxContents = new TextBox();
			this.btnSave = new Button();
			MainFrm.layoutRows(this, 12, 12, 260, new string[] { "中文书名:", "英文书名:", "作者:", "译者:", "出版社:", "ISBN:" },
				this.tbxBookNameChn, this.tbxBookNameEng, this.tbxAuthor, this.tbxTranslator, this.tbxPress, this.tbxISBN);
			MainFrm.layoutRows(this, 12, 168, 260, new string[] { "简介:" }, this.tbxSummary);
			MainFrm.layoutRows(this, 12, 240, 260, new string[] { "目录:" }, this.tbxContents);
			this.tbxSummary.Multiline = this.tbxContents.Multiline = true;
			this.tbxSummary.Height = this.tbxContents.Height = 64;
			this.btnSave.Text = "保存";
			this.btnSave.Location = new Point(84, 316);
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.Controls.Add(this.btnSave);
			this.ClientSize = new Size(360, 352);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "登记图书";
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// NewBOOK_INFORow creates a detached row with the table's schema. It joins the table
			// only at AddBOOK_INFORow, so an exception while the fields are filled leaves DsBook
			// unchanged.
			DataSetBook.BOOK_INFORow book = this.m_MainFrm.DsBook.BOOK_INFO.NewBOOK_INFORow();
			// Trim strips surrounding whitespace, so a box holding only spaces is stored as an
			// empty string.
			book.BookNameChn = this.tbxBookNameChn.Text.Trim();
			book.BookNameEng = this.tbxBookNameEng.Text.Trim();
			book.Author = this.tbxAuthor.Text.Trim();
			book.Translator = this.tbxTranslator.Text.Trim();
			book.Press = this.tbxPress.Text.Trim();
			book.ISBN = this.tbxISBN.Text.Trim();
			book.Summary = this.tbxSummary.Text.Trim();
			book.Contents = this.tbxContents.Text.Trim();
			// CurrentUserInfo must be non-null when Save is clicked, because both owner columns
			// are read from it.
			book.Owner = this.m_MainFrm.CurrentUserInfo.ID;
			book.Ownername = this.m_MainFrm.CurrentUserInfo.UserName;
			this.m_MainFrm.DsBook.BOOK_INFO.AddBOOK_INFORow(book);
			this.Close();
		}
	}
}
