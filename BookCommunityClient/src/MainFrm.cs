/*
 * Drives the main window of a book-sharing client: a login panel, a home page of loan notices and
 * new books, and a search view whose grid drives detail panels. Login hashes the password, asks
 * the auth service for a ticket asynchronously, and animates a progress bar on a worker thread
 * until the call ends. Callbacks marshal their UI work back with Invoke. The ticket (m_authTicket)
 * and the online flag (m_IsOnline) gate every service call. The search type chosen when results
 * are loaded (searchTypeCurrent) decides how a grid row is mapped back to an ID and which detail
 * panel is filled.
 */
using System;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;
using BookCommunityClient.DataWS;
using BookCommunityClient.AuthWS;

namespace BookCommunityClient
{
	#region UISearchType
	/// <summary>
	/// Tells the result grid what kind of rows it shows. BOOK and USER are set by quick search;
	/// MESSAGE and HISTORY rows fill the message detail; LEND and BORROW rows fill the share-info
	/// detail.
	/// </summary>
	public enum UISearchTypeEnum
	{
		BOOK,
		USER,
		MESSAGE,
		HISTORY,
		LEND,
		BORROW
	}

	#endregion

	public partial class MainFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Hides the panel recorded in pnlCurrent, shows the new one and records it. If the new
		/// panel is already current, it is hidden and shown again, so its VisibleChanged handler
		/// fires with Visible true a second time. For pnlHome this reloads the home lists each time
		/// the Home link is clicked.
		/// </summary>
		private void panel_switch(Panel panel)
		{
			panel_switch(panel, pnlCurrent);
			pnlCurrent =panel;
		}
		/// <summary>
		/// Changes Visible only when it actually differs, so no needless VisibleChanged events are
		/// raised. Either argument may be null.
		/// </summary>
		private void panel_switch(Panel panelNew,Panel panelOld)
		{			
			if (panelOld != null && panelOld.Visible == true)
					panelOld.Visible = false;
			
			if (panelNew != null && panelNew.Visible == false)
				panelNew.Visible = true;
		}

		/// <summary>
		/// Unlike panel_switch, the new panel is stored even when it is null, so a later call has
		/// no panel to hide.
		/// </summary>
		private void panel_detail_switch(Panel panel)
		{			
			if (pnlCurrentDetail != null)
				pnlCurrentDetail.Visible = false;
			
			pnlCurrentDetail = panel;

			if (panel != null && panel.Visible == false)
				panel.Visible = true;
		}
		/// <summary>
		/// Login is enabled only while both user name and password are non-empty. Any edit also
		/// hides a login error left from a failed attempt.
		/// </summary>
		private void enable_btnLogin()
		{
			if(tbxUserName_Login.Text != null && tbxUserName_Login.Text!="" && tbxPassword_Login.Text != null && tbxPassword_Login.Text!="")
				btnLogin_Login.Enabled = true;
			else
				btnLogin_Login.Enabled = false;

			if(lblError_Login.Visible)
				lblError_Login.Visible = false;
		}

		/// <summary>
		/// An id of 0 or less clears every field. A positive id must exist in DsUserInfo, because
		/// the row found is used without a check.
		/// </summary>
		private void fill_user_detail(int id)
		{			
			if (id > 0)
			{
                DataSetUserInfo.USER_INFORow current_user_info = DsUserInfo.USER_INFO.FindByID(id);

                // The "as string" casts turn DBNull columns into null, which leaves the label
                // empty.
                lblAddress_UserDetail.Text = current_user_info["Address"] as string;
                lblCompany_UserDetail.Text = current_user_info["Company"] as string;
                lblCompanyAddress_UserDetail.Text = current_user_info["CompanyAddress"] as string;
                lblEmail_UserDetail.Text = current_user_info["Email"] as string;
                lblHomePhone_UserDetail.Text = current_user_info["HomePhone"] as string;
                lblMobilePhone_UserDetail.Text = current_user_info["MobilePhone"] as string;
                lblRealName_UserDetail.Text = current_user_info["RealName"] as string;
                lblUserName_UserDetail.Text = current_user_info["UserName"] as string;
                lblWorkPhone_UserDetail.Text = current_user_info["WorkPhone"] as string;
                // Credit is treated as a 1-based rating into the icon list, so Credit 3 shows
                // ilRatingIcon.Images[2].
                pbxCredit_UserDetail.Image = ilRatingIcon.Images[current_user_info.Credit - 1];
            }
			else
			{
				lblAddress_UserDetail.Text = null;
				lblCompany_UserDetail.Text = null;
				lblCompanyAddress_UserDetail.Text = null;
				lblEmail_UserDetail.Text = null;
				lblHomePhone_UserDetail.Text = null;
				lblMobilePhone_UserDetail.Text = null;
				lblRealName_UserDetail.Text = null;
				lblUserName_UserDetail.Text = null;
				lblWorkPhone_UserDetail.Text = null;
				pbxCredit_UserDetail.Image = null;
			}			
		}

		private void fill_message_detail(int id)
		{		
			if (id > 0)
			{
				DataSetMessage.MESSAGE_INFORow current_message = DsMessage.MESSAGE_INFO.FindByID(id);
				
				// A missing or non-string sender is shown as the system literal instead of a user
				// name.
				if(current_message["Sender"] is System.DBNull || !(current_message["Sender"] is string))
					lblMessageFrom_MessageDetail.Text = "SYSTEM";
				else
					lblMessageFrom_MessageDetail.Text = current_message["Sender"] as string;
				lblMessageTo_MessageDetail.Text = current_message["Receiver"] as string;
				lblTitle_MessageDetail.Text = current_message["Title"] as string;
				// SendDate is cast directly, so this row must have a date.
				lblDate_MessageDetail.Text = ((DateTime)current_message["SendDate"]).ToLongDateString();
				rtbBody_MessageDetail.Text = current_message["Body"] as string;	
			}
			else
			{
				lblMessageFrom_MessageDetail.Text = String.Empty;
				lblMessageTo_MessageDetail.Text = String.Empty;
                lblTitle_MessageDetail.Text = String.Empty;
				lblDate_MessageDetail.Text = String.Empty;
				rtbBody_MessageDetail.Text = String.Empty;
			}		

		}
		/// <summary>
		/// Fills the loan (share record) panel for a grid row, or clears it for an id of 0 or less.
		/// </summary>
		private void fill_shareinfo_detail(int id)
		{		
			if (id > 0)
			{
                DataSetShareInfo.SHARE_INFORow current_shareinfo = DsShareInfo.SHARE_INFO.FindByID(id);

                lblBookNameChn_ShareInfo.Text=current_shareinfo["BookNameChn"] as string;
                lblBookNameEng_ShareInfo.Text=current_shareinfo["BookNameEng"] as string;
                lblPlanEndDate_ShareInfo.Text=current_shareinfo.PlanEndDate.ToLongDateString();
                lblPlanStartDate_ShareInfo.Text=current_shareinfo.PlanBeginDate.ToLongDateString();
                // The actual dates and the depreciation are nullable in the typed row, so each is
                // checked with its Is...Null method before being read.
                if(!current_shareinfo.IsActualEndDateNull())
                    lblActualEndDate_ShareInfo.Text = current_shareinfo.ActualEndDate.ToLongDateString();
                else
                    lblActualEndDate_ShareInfo.Text = string.Empty; 
                if(!current_shareinfo.IsActualBeginDateNull())
                    lblActualStartDate_ShareInfo.Text = current_shareinfo.ActualBeginDate.ToLongDateString();
                else
                    lblActualStartDate_ShareInfo.Text = string.Empty; 
                if(!current_shareinfo.IsDepreciationNull())
                    pbxDepreciation_ShareInfo.Image=ilRatingIcon.Images[current_shareinfo.Depreciation-1];
                else
                    pbxDepreciation_ShareInfo.Image = null;
                llbShareFrom_ShareInfo.Text=current_shareinfo["Owner"] as string;
                llbShareTo_ShareInfo.Text=current_shareinfo["Borrower"] as string;
            }
			else
			{
				lblBookNameChn_ShareInfo.Text=string.Empty;
				lblBookNameEng_ShareInfo.Text=string.Empty;
				lblPlanEndDate_ShareInfo.Text=string.Empty;
				lblPlanStartDate_ShareInfo.Text=string.Empty;
                lblActualEndDate_ShareInfo.Text = string.Empty;
                lblActualStartDate_ShareInfo.Text = string.Empty;
                pbxDepreciation_ShareInfo.Image=null;
				llbShareFrom_ShareInfo.Text=string.Empty;
				llbShareTo_ShareInfo.Text=string.Empty;
			}		

		}
		private void fill_book_detail(int id)
		{			
			if (id > 0)
			{
                DataSetBook.BOOK_INFORow current_book = DsBook.BOOK_INFO.FindByID(id);

                lblAuthor_BookDetail.Text = current_book["Author"] as string;
                lblBookNameChn_BookDetail.Text = current_book["BookNameChn"] as string;
                lblBookNameEng_BookDetail.Text = current_book["BookNameEng"] as string;
                lblISBN_BookDetail.Text = current_book["ISBN"] as string;
                lblPress_BookDetail.Text = current_book["Press"] as string;
                lblStatus_BookDetail.Text = current_book["Status"] as string;
                lblTranslator_BookDetail.Text = current_book["Translator"] as string;
                tbxSummary_BookDetail.Text = current_book["Summary"] as string;
                tbxIndex_BookDetail.Text = current_book["Contents"] as string;
                llbOwner_BookDetail.Text = current_book["Ownername"] as string;

                // CurrentBookInfo is created on first use and then reused. The owner link and
                // other forms read the selected book from it.
                if(CurrentBookInfo == null)
                    CurrentBookInfo = new BookInformation();

                CurrentBookInfo.ID = (int)current_book["ID"]; 
                CurrentBookInfo.Owner = (int)current_book["Owner"];
                CurrentBookInfo.Author = current_book["Author"] as string;
                CurrentBookInfo.BookNameChn = current_book["BookNameChn"] as string;
                CurrentBookInfo.BookNameEng = current_book["BookNameEng"] as string;
                CurrentBookInfo.ISBN = current_book["ISBN"] as string;
                CurrentBookInfo.Press = current_book["Press"] as string;
                CurrentBookInfo.Status = current_book["Status"] as string;
                CurrentBookInfo.Translator = current_book["Translator"] as string;
                CurrentBookInfo.Summary = current_book["Summary"] as string;
                CurrentBookInfo.Contents = current_book["Contents"] as string;
                CurrentBookInfo.CoverPage = current_book["CoverPage"] as string;
                // A DBNull current share record is stored as -1, so readers must treat -1 as "not
                // lent out".
                CurrentBookInfo.CurrentShareInfo = current_book["CurrentShareInfo"] is System.DBNull ? -1: (int)current_book["CurrentShareInfo"];

            }
			else
			{
                // Clearing CurrentBookInfo means the owner link handler has no book to read until
                // a positive id is filled again.
                this.CurrentBookInfo = null;

				lblAuthor_BookDetail.Text = string.Empty;
				lblBookNameChn_BookDetail.Text = string.Empty;
				lblBookNameEng_BookDetail.Text = string.Empty;
				lblISBN_BookDetail.Text = string.Empty;
				lblPress_BookDetail.Text = string.Empty;
				lblStatus_BookDetail.Text = string.Empty;
				lblTranslator_BookDetail.Text = string.Empty;
				tbxSummary_BookDetail.Text = string.Empty;
				tbxIndex_BookDetail.Text = string.Empty;
			}		
		}
		/// <summary>
		/// Puts a search's books in DsBook in place of the earlier results, keeping the local changes
		/// (books just registered) that the sync has not sent yet.
		/// </summary>
		private void mergeBookResult(DataSetBook result)
		{
			// Changes are captured before Clear, which discards them. They are merged last so
			// local rows win over server rows with the same key.
			DataSet changes = DsBook.GetChanges();
			DsBook.Clear();
			DsBook.Merge(result);
			if(changes != null)
				DsBook.Merge(changes);
		}
		#region Event Handler
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are picked by position, so reordering the toolbar changes which action runs:
			// 0 opens the register form, 1 toggles quick search, 2 opens the request form and 3
			// toggles online mode.
			switch (this.tbrMain.Buttons.IndexOf(e.Button))
			{
				case 0:
					BookRegisterFrm s = new BookRegisterFrm(this);
					s.Show();
					break;
				case 1:
					// The chained assignment keeps the button's pushed state equal to the panel's
					// new visibility.
					pnlQuickSearch.Visible = e.Button.Pushed = !pnlQuickSearch.Visible;
					break;
				case 2:
					RequestFrm request = new RequestFrm(this);
					request.Show();

					break;
				case 3:
					// Pushed means offline here. The pushed state sets image 3 and clears
					// m_IsOnline, and the released state sets image 4 and sets it.
					this.tbbOnline.Pushed = !this.tbbOnline.Pushed;
					if (this.tbbOnline.Pushed)
					{
						this.tbbOnline.ImageIndex = 3;
						this.tbbOnline.Text = "我要联机";
						this.m_IsOnline = false;
					}
					else
					{
						this.tbbOnline.ImageIndex = 4;
						this.tbbOnline.Text = "我要脱机";
						this.m_IsOnline = true;
					}
					break;
			}
		}
		private void lkbHome_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			panel_switch(this.pnlHome);
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Combo index 0 searches books and 1 searches users. Any other index only switches to
			// the result panel.
			int rowCount = -1;
			ShowProgressBar("正在搜索\"" + this.tbxQuickSearch.Text + "\"...");
			switch(this.cbbQuickSearch.SelectedIndex)
			{
				case 0:
					// The detail panel and searchTypeCurrent are set before the service call. They
					// stay set even when the search is refused offline or returns null.
					panel_detail_switch(this.pnlBookDetail_SearchResult);
					this.searchTypeCurrent = UISearchTypeEnum.BOOK;
					if(m_IsOnline)
					{
						// The call is synchronous on the UI thread, so the window does not respond
						// until the service answers.
						DataSetBook tempDataSet = m_dataSvc.SearchBooksFuzzy(m_authTicket,this.tbxQuickSearch.Text.Trim());
						if (tempDataSet != null)
						{
							dgSearchResult.TableStyles.Clear();
							// Table styles are replaced before binding so the grid shows the book
							// column layout, not the one from a previous user search.
							dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForBook());
							mergeBookResult(tempDataSet);
							// A grid whose table was cleared and filled again keeps its old rows until
							// it is bound anew.
							dgSearchResult.DataSource = null;
							dgSearchResult.DataSource = DsBook.BOOK_INFO;
							// The first row in the view is selected, so its detail is visible at
							// once. An empty result passes -1, which clears the detail panel.
							rowCount = DsBook.BOOK_INFO.DefaultView.Count;
							if (rowCount > 0) 
								CurrentSelectedID = (int)(DsBook.BOOK_INFO[0]["ID"]);
							else 
								CurrentSelectedID = -1;
							fill_book_detail(CurrentSelectedID);
						}
					}
					else
						MessageBox.Show("由于离线状态不支持搜索操作，因此我们很抱歉的通知您，您的搜索请求无法完成。", "操作失败");
					break;
				case 1:
					panel_detail_switch(this.pnlUserDetail_SearchResult);
					this.searchTypeCurrent = UISearchTypeEnum.USER;
					if(m_IsOnline)
					{
						// User search works like book search but replaces DsUserInfo outright,
						// with no local changes kept.
						DataSetUserInfo tempDataSet = m_dataSvc.Search(m_authTicket, this.tbxQuickSearch.Text.Trim());
                        if(tempDataSet != null)
                        {
                            dgSearchResult.TableStyles.Clear();
                            dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForUser());
                            DsUserInfo.Clear();
                            DsUserInfo.Merge(tempDataSet);
                            dgSearchResult.DataSource = null;
                            dgSearchResult.DataSource = DsUserInfo.USER_INFO;
                            rowCount = DsUserInfo.USER_INFO.DefaultView.Count;
                            if (rowCount > 0)
                                CurrentSelectedID = (int)(DsUserInfo.USER_INFO[0]["ID"]);
                            else
                                CurrentSelectedID = -1;
                            fill_user_detail(CurrentSelectedID);
                        }
					}
					else
						MessageBox.Show("由于离线状态不支持搜索操作，因此我们很抱歉的通知您，您的搜索请求无法完成。", "操作失败");
					break;
			}
			// The progress bar is hidden whether the search succeeded, was refused offline or
			// returned nothing.
			HideProgressBar();
			panel_switch(this.pnlSearchResult);
		}
		#endregion
        /// <summary>
        /// Moves the bar 3 steps at a time and wraps to 0 after passing 90. For example 90 becomes
        /// 93, and the next tick resets it to 0.
        /// </summary>
        private void incrementProgressBarWhileLogin()
        {
            if (pgbLogin_Login.Value <= 90)
                pgbLogin_Login.Value += 3;
            else
                pgbLogin_Login.Value = 0;
        }

        private void beforeShowProgressBarWhileLogin()
        {
            pgbLogin_Login.Value = 0;
            pgbLogin_Login.Visible = true;
        }

        private void afterShowProgressBarWhileLogin()
        {
            pgbLogin_Login.Visible = false;
        }

        /// <summary>
        /// Runs on its own thread and touches the bar only through Invoke. The loop ticks about
        /// every 20 ms and stops once there is no pending login call, the call has completed, or a
        /// ticket is already set.
        /// </summary>
        private void showProgressBarWhileLogin()
        {
            Invoke(new DelegateUIMethodWhileAsyncCall(beforeShowProgressBarWhileLogin));
            while (true)
            {
                Thread.Sleep(20);
                Invoke(new DelegateUIMethodWhileAsyncCall(incrementProgressBarWhileLogin));
                if ((m_asyncResultLogin == null || m_asyncResultLogin.IsCompleted) || m_authTicket != null)
                    break;
            }
            Invoke(new DelegateUIMethodWhileAsyncCall(afterShowProgressBarWhileLogin));
        }

        /// <summary>
        /// Runs on the service callback thread. A failed call is ignored, so CurrentUserInfo keeps
        /// whatever value it had before.
        /// </summary>
        private void RetriveCurrentUserInfoCallBack(IAsyncResult ar)
        {
            try
            {
                CurrentUserInfo = m_authSvc.EndGetUserInfo(ar);
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Invoked on the UI thread after a ticket arrives. It swaps the login panel for the main
        /// panel and clears the password box.
        /// </summary>
        private void passAuthLogin()
        {
            this.lblWelcome_Home.Text = "欢迎您，" + this.tbxUserName_Login.Text + "！";

            this.pnlLogin.Visible = false;
            this.tbxPassword_Login.Text = "";
            this.pnlAll.Visible = true;

            if (m_IsOnline)
            {
                // Both requests are started without waiting. Each result is handled by its own
                // callback, and the ticket from this login is passed to both.
                m_authSvc.BeginGetUserInfo(m_authTicket, new AsyncCallback(RetriveCurrentUserInfoCallBack), m_authSvc);
                m_dataSvc.BeginGetMyRelatedShareInfo(m_authTicket, new AsyncCallback(getShareInfoCallBack), m_dataSvc);
            }

            // The update timer starts only after a successful login, so any work it does can rely
            // on a ticket being set.
            this.tmrUpdateDB.Start();
        }
        /// <summary>
        /// Keeps the user name, clears and focuses the password box, and shows the error label
        /// until enable_btnLogin hides it on the next edit.
        /// </summary>
        private void failAuthLogin()
        {
            this.tbxPassword_Login.Text = "";
            this.tbxPassword_Login.Focus();
            this.lblError_Login.Visible = true;
        }
        /// <summary>
        /// Runs on the callback thread, so every UI change goes through Invoke.
        /// </summary>
        private void authLoginAsyncCallBack(IAsyncResult ar)
        {
            try
            {
                this.m_authTicket = m_authSvc.EndGetAuthorizationTicket(ar);
            }
            catch(System.Exception ex)
            {
                // On a service exception the message is shown and the method returns, leaving
                // m_authTicket unchanged and neither panel switched.
                Invoke(new DelegateUIMethodWhileAsyncCallWithString(showLoginError), new object[1] { ex.Message });
                return;
			}
			// A null ticket means the credentials were rejected, while any ticket counts as a
			// pass.
			if(this.m_authTicket != null)
				Invoke(new DelegateUIMethodWhileAsyncCall(passAuthLogin));
			else
				Invoke(new DelegateUIMethodWhileAsyncCall(failAuthLogin));
		}
		private void showLoginError(string message)
		{
			MessageBox.Show(this, message, "登录失败");
		}
		private void btnLogin_Login_Click(object sender, System.EventArgs e)
		{
			string uid = this.tbxUserName_Login.Text;
			string password = this.tbxPassword_Login.Text;

			// The password is hashed before it is sent. UnicodeEncoding gives its UTF-16
			// little-endian bytes.
			UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
			
			Byte[] unicodeBytes = unicodeEncoding.GetBytes(password);
            // MD5 gives 16 bytes. BitConverter.ToString writes them as uppercase hex pairs joined
            // by hyphens, a 47-character string such as "0A-1B-...".
            Byte[] encodedBytes = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(unicodeBytes);
            password = BitConverter.ToString(encodedBytes);
            // The progress thread starts before m_asyncResultLogin is assigned below, and its loop
            // reads that field on every tick.
            Thread threadLogin = new Thread(new ThreadStart(showProgressBarWhileLogin));
            threadLogin.Start();

            // Offline, no request is sent and the field is left null. That ends the progress loop,
            // and the login panel stays up.
            if (m_IsOnline)
				this.m_asyncResultLogin = this.m_authSvc.BeginGetAuthorizationTicket(uid, password,new AsyncCallback(authLoginAsyncCallBack), this.m_authSvc);
			else
				this.m_asyncResultLogin = null;

		}


		private void miLogout_Click(object sender, System.EventArgs e)
		{
			// Logging out only asks for confirmation and then clears the ticket and pending call.
			// Cached datasets are left as they are.
			if (DialogResult.Yes == MessageBox.Show(this,"如果你正在脱机状态，系统可能无法完成你所做的操作。\n您确认要注销吗？","注销 图书共享系统", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
			{
				m_asyncResultLogin = null;
				m_authTicket = null;
				this.pnlAll.Visible = false;
				this.pnlLogin.Visible = true;
				this.tbxUserName_Login.SelectAll();
				this.tbxUserName_Login.Focus();
			}
		}

		private void tbxUserName_Login_TextChanged(object sender, System.EventArgs e)
		{
			enable_btnLogin();
		}

		private void tbxPassword_Login_TextChanged(object sender, System.EventArgs e)
		{
			enable_btnLogin();
		}
		/// <summary>
		/// Builds the home notice list from three tables returned by one service call: books the
		/// user borrowed, books lent out, and queued loans. Each group gets a colored header item
		/// and a blank spacer item.
		/// </summary>
		private void processTodayNotice()
		{
			ShowProgressBar("获取今日信息...");
			if (m_IsOnline)
			{
				DataSet ds = null;

				// A service exception is swallowed and treated like a null result, which hides the
				// bar and leaves the list as it was.
				try
				{
					ds = this.m_dataSvc.GetMyHomeInfo(m_authTicket);
				}
				catch(Exception)
				{
				}
				if(ds == null)
				{
					HideProgressBar();
					return;
				}

				// ownerTemplate is reset before each group, though Replace returns new strings and
				// never changes it.
				string ownerTemplate = "[@borrower] 向 [@owner] 借的 <<[@bookname]>> ,";
				string generalTemplate1 = "还有 [@num] 天到期";
				string generalTemplate2 = "已经过期 [@num] 天了";
				string maxString =string.Empty;
				lstNotification.Items.Clear();
				//What I Borrowed
				if(ds.Tables["BorrowIn"].Rows.Count > 0)
				{
					string tempString = "您当前借阅的书籍包括;";
					ListViewItem lvi = new ListViewItem(tempString);
					lvi.ForeColor = Color.Maroon;
					this.lstNotification.Items.Add(lvi);
					foreach(DataRow row in ds.Tables["BorrowIn"].Rows)
					{
						// In this group the user is the borrower, so that placeholder gets the
						// literal for "you" and the owner comes from the row.
						string firstPart = ownerTemplate.Replace("[@borrower]","您");
						firstPart = firstPart.Replace("[@owner]",row["OwnerUsername"].ToString());
						firstPart = firstPart.Replace("[@bookname]",row["BookNameChn"].ToString());

						// Days left until the planned end date, counted from midnight today and
						// truncated to whole days. An end date 3 days ahead gives 3, and one 2
						// days past gives -2, shown as 2 days overdue. A due date of today (0)
						// uses the overdue text with 0.
						int nDays = ((DateTime)row["PlanEndDate"] - DateTime.Today).Days;

						string secPart;
						if(nDays >0)
							secPart = generalTemplate1.Replace("[@num]",nDays.ToString());
						else
							secPart = generalTemplate2.Replace("[@num]",(-nDays).ToString());

						tempString = "    " + firstPart + secPart;
						this.lstNotification.Items.Add(tempString);
						// The longest entry by character count is kept so the single column can
						// later be sized to fit it.
						if(maxString.Length <tempString.Length)
							maxString = tempString;
					}
					this.lstNotification.Items.Add(" ");

				}
				ownerTemplate = "[@borrower] 向 [@owner] 借的 <<[@bookname]>> ,";
				if(ds.Tables["BorrowOut"].Rows.Count > 0)
				{
					string tempString = "您当前出借的书籍包括;";
					ListViewItem lvi = new ListViewItem(tempString);
					lvi.ForeColor = Color.Maroon;
					this.lstNotification.Items.Add(lvi);
					foreach(DataRow row in ds.Tables["BorrowOut"].Rows)
					{
						// Lent-out rows put the receiver in the borrower slot and the user as
						// owner.
						string firstPart = ownerTemplate.Replace("[@borrower]",row["ReceiverUsername"].ToString());
						firstPart = firstPart.Replace("[@owner]","您");
						firstPart = firstPart.Replace("[@bookname]",row["BookNameChn"].ToString());

						int nDays = ((DateTime)row["PlanEndDate"] - DateTime.Today).Days;

						string secPart;
						if(nDays >0)
							secPart = generalTemplate1.Replace("[@num]",nDays.ToString());
						else
							secPart = generalTemplate2.Replace("[@num]",(-nDays).ToString());

						tempString = "    " + firstPart + secPart;
						this.lstNotification.Items.Add(tempString);
						if(maxString.Length <tempString.Length)
							maxString = tempString;
					}
					this.lstNotification.Items.Add(" ");

				}

				ownerTemplate = "[@borrower] 向 [@owner] 借的 <<[@bookname]>> ,";
				if(ds.Tables["InQueue"].Rows.Count > 0)
				{
					string tempString = "您即将借阅的书籍包括;";
					ListViewItem lvi = new ListViewItem(tempString);
					lvi.ForeColor = Color.Maroon;
					this.lstNotification.Items.Add(lvi);
					foreach(DataRow row in ds.Tables["InQueue"].Rows)
					{
						// Queued rows name both the receiver and the owner from the row.
						string firstPart = ownerTemplate.Replace("[@borrower]",row["ReceiverUsername"].ToString());
						firstPart = firstPart.Replace("[@owner]",row["OwnerUsername"].ToString());
						firstPart = firstPart.Replace("[@bookname]",row["BookNameChn"].ToString());

						int nDays = ((DateTime)row["PlanEndDate"] - DateTime.Today).Days;

						string secPart;
						if(nDays >0)
							secPart = generalTemplate1.Replace("[@num]",nDays.ToString());
						else
							secPart = generalTemplate2.Replace("[@num]",(-nDays).ToString());

						tempString = "    " + firstPart  + secPart;
						this.lstNotification.Items.Add(tempString);
						if(maxString.Length <tempString.Length)
							maxString = tempString;
					}
					this.lstNotification.Items.Add(" ");

				}
				// The text is measured with a Graphics created from an image file in the working
				// directory. Image.FromFile throws if that file is missing.
				if(this.lstNotification.Items.Count > 0)
				{
					Image img;
					img = Image.FromFile("UseToMessure.jpg");
					Graphics g = Graphics.FromImage(img);
					// The first item is a group header, and its font is used for the measurement.
					SizeF size = g.MeasureString(maxString,this.lstNotification.Items[0].Font);
					g.Dispose();
					img.Dispose();
					this.lstNotification.Tag = maxString;
					// The column gets the measured width plus 1 pixel, and Tag keeps the string
					// that set it.
					this.lstNotification.Columns[0].Width = (int)size.Width+ 1;
				}

			}
			HideProgressBar();
		}
		
		/// <summary>
		/// Lists newly registered books on the home page, with the whole build inside a try. Any
		/// failure is swallowed, and the bar is still hidden below.
		/// </summary>
		private void processNewBooks()
		{
			ShowProgressBar("获取登入新书...");
			if (m_IsOnline)
			{
				DataSet ds = null;

				try
				{
					ds = this.m_dataSvc.GetNewBooks(m_authTicket);

					if(ds == null)
					{
						HideProgressBar();
						return;
					}
					string template = "[@Author] 所著的 <<[@BookNameChn]([@BookNameEng])>> 可以借阅了！\r\n如果有兴趣，可以联系 [@username] 网友";
					string maxString = string.Empty;
					this.lstNewBooks.Items.Clear();
					if(ds.Tables["NewBooks"].Rows.Count > 0)
					{
						foreach(DataRow row in ds.Tables["NewBooks"].Rows)
						{
							// A DBNull column gives null here, and Replace with null removes the
							// placeholder. A book with no English name shows as "<<Name()>>".
							string s = template.Replace("[@Author]",row["Author"] as string);
							s = s.Replace("[@BookNameChn]",row["BookNameChn"] as string);
							s = s.Replace("[@BookNameEng]",row["BookNameEng"] as string);
							s = s.Replace("[@username]",row["Username"] as string);

							this.lstNewBooks.Items.Add(s);
							if(maxString.Length <s.Length)
								maxString = s;
						}
						// The spacer is added after the books, so Items[0] is still a book entry
						// when the font is read below.
						this.lstNewBooks.Items.Add(" ");
						Image img;
						img = Image.FromFile("UseToMessure.jpg");
						Graphics g = Graphics.FromImage(img);
						SizeF size = g.MeasureString(maxString,this.lstNewBooks.Items[0].Font);
						g.Dispose();
						img.Dispose();
						this.lstNewBooks.Tag = maxString;
						this.lstNewBooks.Columns[0].Width = (int)size.Width+ 1;
					}
				}
				catch(Exception)
				{
				}
			}
			HideProgressBar();
		}
		private void pnlHome_VisibleChanged(object sender, System.EventArgs e)
		{
			// Both lists are rebuilt synchronously each time the home panel becomes visible,
			// including when panel_switch re-shows it.
			if(this.pnlHome.Visible)
			{
				processTodayNotice();
				processNewBooks();
			}
		}

		/// <summary>
		/// Maps the grid's current row back to a record ID, using the kind set when the results
		/// were loaded.
		/// </summary>
		private void dgSearchResult_CurrentCellChanged(object sender, System.EventArgs e)
		{
			switch(this.searchTypeCurrent)
			{
				case UISearchTypeEnum.BOOK:
					int rowNum = this.dgSearchResult.CurrentCell.RowNumber;
                    // The row number is looked up in DefaultView because the grid shows the view's
                    // order. After a column sort, raw table order would give the wrong ID.
                    DataRowView dataRowView = DsBook.BOOK_INFO.DefaultView[rowNum];
                    int id = (int)dataRowView.Row["ID"];
					this.CurrentSelectedID = id;
					fill_book_detail(id);
					break;
				case UISearchTypeEnum.USER:

					int rowNum1 = this.dgSearchResult.CurrentCell.RowNumber;
                    DataRowView dataRowView1 = DsUserInfo.USER_INFO.DefaultView[rowNum1];
                    int id1 = (int)dataRowView1.Row["ID"];
					this.CurrentSelectedID = id1;
					fill_user_detail(this.CurrentSelectedID);
					break;
				case UISearchTypeEnum.MESSAGE:

					int rowNum2 = this.dgSearchResult.CurrentCell.RowNumber;
                    // Message and history rows are read from whatever table is bound to the grid,
                    // and both fill the message panel.
                    DataRowView dataRowView2 = ((DataTable)this.dgSearchResult.DataSource).DefaultView[rowNum2];
                    int id2 = (int)dataRowView2.Row["ID"];
					this.CurrentSelectedID = id2;
					fill_message_detail(this.CurrentSelectedID);
					break;
				case UISearchTypeEnum.HISTORY:
					int rowNum3 = this.dgSearchResult.CurrentCell.RowNumber;
                    DataRowView dataRowView3 = ((DataTable)this.dgSearchResult.DataSource).DefaultView[rowNum3];
                    int id3 = (int)dataRowView3.Row["ID"];
					this.CurrentSelectedID = id3;
					fill_message_detail(this.CurrentSelectedID);
					break;
				case UISearchTypeEnum.LEND:
					int rowNum4 = this.dgSearchResult.CurrentCell.RowNumber;
					DataTable dt4 = this.dgSearchResult.DataSource as DataTable;
					// Loan rows stop quietly when the grid is not bound to a DataTable.
					if(null == dt4)
						return;
                    DataRowView dataRowView4 = dt4.DefaultView[rowNum4];
                    int id4 = (int)dataRowView4.Row["ID"];
					this.CurrentSelectedID = id4;
					fill_shareinfo_detail(this.CurrentSelectedID);
					break;
				case UISearchTypeEnum.BORROW:
					int rowNum5 = this.dgSearchResult.CurrentCell.RowNumber;
					DataTable dt5 = this.dgSearchResult.DataSource as DataTable;
					if(null == dt5)
						return;
                    DataRowView dataRowView5 = dt5.DefaultView[rowNum5];
                    int id5 = (int)dataRowView5.Row["ID"];
					this.CurrentSelectedID = id5;
					fill_shareinfo_detail(this.CurrentSelectedID);
					break;
			}
		}

		private void llbOwner_BookDetail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Relies on CurrentBookInfo set by fill_book_detail. The owner ID also becomes the
			// current selection before the user form opens.
			int id = this.CurrentBookInfo.Owner;
			this.CurrentSelectedID = id;
			UserDetailFrm userDetailFrm = new UserDetailFrm(this,this.CurrentSelectedID);
			userDetailFrm.Show();
		}

		private void pnlBookDetail_SearchResult_VisibleChanged(object sender, System.EventArgs e)
		{
			// The request toolbar button is usable only while a book detail is on screen.
			this.tbbRequest.Enabled = this.pnlBookDetail_SearchResult.Visible;
		}
				
		private void	ShowProgressBar(string message)
		{
			// The bar is created once, on first use, and placed inside the status bar.
			if (this.m_ProgressBar == null)
			{
				this.m_ProgressBar  = new ProgressBar();
				this.stbMain.Controls.Add(m_ProgressBar);
				this.m_ProgressBar.Width  = 100;
				this.m_ProgressBar.Anchor = AnchorStyles.Bottom |  AnchorStyles.Right;
				this.m_ProgressBar.Height  = 16;
				// The bar is right-aligned inside sbpAction with a 10-pixel margin and centered
				// vertically plus one pixel. With a 22-pixel status bar, y = (22 - 16) / 2 + 1 =
				// 4.
				this.m_ProgressBar.Location = new Point(sbpAction.Width - m_ProgressBar.Width - 10, (this.stbMain.Height - m_ProgressBar.Height) /2 + 1);
			}
			this.sbpAction.Text  = message;
			this.m_ProgressBar.Visible  = true;
			m_ProgressBar.Value  = 0;

			// Each call starts a new background thread to animate the bar. As a background thread,
			// it cannot keep the process alive when the window closes.
			Thread thread  = new Thread(new ThreadStart(BackGroundIncrementProgressBar));
			thread.IsBackground  = true;
			thread.Name = "Progress Bar";
			thread.Start();
		}

		/// <summary>
		/// Steps through Invoke while Value is below 80: 0, 8, ..., 72, 80. From 80 it only sleeps,
		/// and the loop ends only once Value is set to exactly 100 elsewhere.
		/// </summary>
		private void	BackGroundIncrementProgressBar()
		{
			while(m_ProgressBar.Value != 100)
			{
				if(m_ProgressBar.Value < 80)
					Invoke(new DelegateUIMethodWhileAsyncCall(incrementProgressBar));
				Thread.Sleep(100);
			}
		}

		private void	incrementProgressBar()
		{
			// Runs on the UI thread through Invoke. Called only below 80, it never pushes Value
			// above 80.
			m_ProgressBar.Value+=8;
		}
	}
}
