/*
 * Hosts a web service class that has no web methods yet; its constructor runs an empty
 * InitializeComponent, and Dispose releases the component container only when one exists.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;

namespace BookCommunityService
{
	/// <summary>
	/// Summary description for BookCommunity.
	/// </summary>
	public class BookCommunity : System.Web.Services.WebService
	{
		private System.ComponentModel.IContainer components = null;
	
		public BookCommunity()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);		
		}
	}
}
