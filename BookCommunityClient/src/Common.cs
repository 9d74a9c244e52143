/*
 * Declares the delegates, enums and data-holder class shared across the forms. It lets an assembly
 * named Tests reach internal members such as layoutRows and dateText.
 */
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace BookCommunityClient
{
	public delegate void DelegateUIMethodWhileAsyncCall();
	public delegate void DelegateUIMethodWhileAsyncCallWithString(string message);
	public delegate void DelegateUIMethodWhileAsyncCallWithTable(System.Data.DataTable table);
	public delegate void DelegateUIMethodWhileAsyncCallWithDataSets(System.Data.DataSet target, System.Data.DataSet source);

	public enum MessageTypeEnum
	{
		/// <summary>
		/// RequestFrm stores this name, through ToString, in MESSAGE_INFO.MessageType.
		/// </summary>
		REQUEST
	}

	/// <summary>
	/// The book whose detail the main window shows.
	/// </summary>
	public class BookInformation
	{
		/// <summary>
		/// Filled from a book row and read by RequestFrm for the book's ID, owner and names.
		/// </summary>
		public int ID;
		public int Owner;
		public string Author;
		public string BookNameChn;
		public string BookNameEng;
		public string ISBN;
		public string Press;
		public string Status;
		public string Translator;
		public string Summary;
		public string Contents;
		public string CoverPage;
		public int CurrentShareInfo;
	}
}

namespace BookCommunityClient.DataWS
{
	/// <summary>
	/// The values MESSAGE_INFO.HasRead holds.
	/// </summary>
	public enum ReadedMark
	{
		/// <summary>
		/// HasRead is an int column, so these values are cast to int when written or compared.
		/// </summary>
		UNREAD = 0,
		READED = 1
	}
}
