/*
 * Builds the DataGrid table styles the client uses to show its tables of users, messages, books
 * and share records. Each static method creates a new DataGridTableStyle, adds text-box columns,
 * and applies the same header colour, hidden row headers and LemonChiffon alternating rows. A grid
 * applies a style only to the table whose name equals the style's MappingName, so each method only
 * works with data whose table and column names match these strings.
 */
namespace BookCommunityClient
{
	using System.Windows.Forms;
	using System.Drawing;

	public sealed class TableStyleGenerator
	{
		/// <summary>
		/// Three columns, the last 300 wide against 100 for the others; the returned style only
		/// takes effect on a table named USER_INFO.
		/// </summary>
		public static DataGridTableStyle  GetStyleForUser()
		{
			DataGridTableStyle tsUser =new DataGridTableStyle();
			tsUser.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"用户名","UserName",100));
			tsUser.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"真实姓名","RealName",100));
			tsUser.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"地址","Address",300));
			tsUser.HeaderForeColor=SystemColors.ControlText;
			// If the bound table's name differs from this string, the grid ignores the style and
			// falls back to its default layout.
			tsUser.MappingName="USER_INFO";
			// Hiding row headers leaves only the listed columns visible; the same is done in every
			// method below.
			tsUser.RowHeadersVisible=false;
			tsUser.AlternatingBackColor=Color.LemonChiffon;
			return tsUser;
		}

		public static DataGridTableStyle  GetStyleForMessage()
		{
			DataGridTableStyle tsMessage =new DataGridTableStyle();
			tsMessage.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"发件人","Sender",100));
			tsMessage.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"标题","Title",100));
			// SendDate is the only column here given "d" as its first argument; the other columns
			// get null.
			tsMessage.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"发送时间","SendDate",100));
			tsMessage.HeaderForeColor=SystemColors.ControlText;
			tsMessage.MappingName="MESSAGE_INFO";
			tsMessage.RowHeadersVisible=false;
			tsMessage.AlternatingBackColor=Color.LemonChiffon;
			return tsMessage;
		}

		/// <summary>
		/// The Ownername column is the widest at 300; the other three columns are 100 each.
		/// </summary>
		public static DataGridTableStyle  GetStyleForBook()
		{
			DataGridTableStyle tsBook =new DataGridTableStyle();
			tsBook.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"中文书名","BookNameChn",100));
			tsBook.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"英文书名","BookNameEng",100));
			tsBook.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"当前状态","Status",100));
			tsBook.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"拥有者","Ownername",300));
			tsBook.HeaderForeColor=SystemColors.ControlText;
			tsBook.MappingName="BOOK_INFO";
			tsBook.RowHeadersVisible=false;
			tsBook.AlternatingBackColor=Color.LemonChiffon;
			return tsBook;
		}


		/// <summary>
		/// Six columns; the three date columns get "d" as their first argument, and the widths add
		/// up to 465.
		/// </summary>
		public static DataGridTableStyle  GetStyleForShareInfo()
		{
			DataGridTableStyle tsShareInfo =new DataGridTableStyle();
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"借阅者","ShareTo",50));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"计划借阅时间","PlanBeginDate",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"计划还书时间","PlanEndDate",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"实际借阅时间","ActualBeginDate",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"磨损","Depreciation",45));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"当前状态","Status",70));
			tsShareInfo.HeaderForeColor=SystemColors.ControlText;
			// Unlike the other styles, this mapping name is not in upper-case underscore form, so
			// the bound table must use exactly this spelling.
			tsShareInfo.MappingName="BookRelatedShareInfo";
			tsShareInfo.RowHeadersVisible=false;
			tsShareInfo.AlternatingBackColor=Color.LemonChiffon;
			return tsShareInfo;
		}
		/// <summary>
		/// Shows ShareFrom in the third column, where GetStyleForLendShareInfo shows ShareTo; the
		/// other four columns are the same in both.
		/// </summary>
		public static DataGridTableStyle  GetStyleForBorrowShareInfo()
		{
			DataGridTableStyle tsShareInfo =new DataGridTableStyle();
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"中文书名","BookNameChn",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"英文书名","BookNameEng",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"拥有者","ShareFrom",50));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"计划还书时间","PlanEndDate",100));
			tsShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"当前状态","Status",70));
			tsShareInfo.HeaderForeColor=SystemColors.ControlText;
			// GetStyleForLendShareInfo uses the same mapping name, and one grid's TableStyles
			// collection refuses a second style with a matching name, so only one of the two can
			// be in the same grid at a time.
			tsShareInfo.MappingName="SHARE_INFO";
			tsShareInfo.RowHeadersVisible=false;
			tsShareInfo.AlternatingBackColor=Color.LemonChiffon;
			return tsShareInfo;
		}
		public static DataGridTableStyle  GetStyleForLendShareInfo()
		{
			DataGridTableStyle tsLendShareInfo =new DataGridTableStyle();
			tsLendShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"中文书名","BookNameChn",100));
			tsLendShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"英文书名","BookNameEng",100));
			tsLendShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"借阅者","ShareTo",50));
			tsLendShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn("d" ,"计划还书时间","PlanEndDate",100));
			tsLendShareInfo.GridColumnStyles.Add(new DataGridTextBoxColumn(null ,"当前状态","Status",70));
			tsLendShareInfo.HeaderForeColor=SystemColors.ControlText;
			// Same SHARE_INFO mapping as GetStyleForBorrowShareInfo; to switch between them,
			// remove one from the grid's TableStyles before adding the other.
			tsLendShareInfo.MappingName="SHARE_INFO";
			tsLendShareInfo.RowHeadersVisible=false;
			tsLendShareInfo.AlternatingBackColor=Color.LemonChiffon;
			return tsLendShareInfo;
		}
	}
}
