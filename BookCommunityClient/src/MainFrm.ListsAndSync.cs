/*
 * Drives the main form's list views and its background data sync. The four link handlers fill the
 * shared result grid. Online they first pull rows from the data service into the cached typed data
 * sets. Each then binds the grid to a table, selects the first row's ID (or -1) for the detail
 * panel, and sets searchTypeCurrent, which the grid's double-click handler uses to choose the
 * table to read and the form to open. A timer-driven worker runs on a pool thread: online it
 * pushes each changed data set to the service and swaps in the reply through Invoke, offline it
 * writes the five data sets to XML files that the load handler reads back.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace BookCommunityClient
{
	/// <summary>
	/// MainFrm 的摘要说明。
	/// </summary>
	public partial class MainFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Keeps the bar up for about half a second before hiding it: 17 passes of a 30 ms sleep,
		/// each followed by DoEvents so the form keeps repainting, with the value forced to 100 on
		/// pass 15 so the bar shows full for the last passes. The worker calls it through Invoke,
		/// so this wait runs on the UI thread.
		/// </summary>
		private void HideProgressBar()
		{
			for(int i = 0; i < 17; i++)
			{
				System.Threading.Thread.Sleep(30);
				Application.DoEvents();
				if(i == 15)
				{
					m_ProgressBar.Value = 100;
				}
			}
			this.m_ProgressBar.Visible = false;
			sbpAction.Text = string.Empty;
		}

		/// <summary>
		/// Lists unread messages addressed to the current user. Online, the service's new messages
		/// replace everything in DsMessage before binding, so any list later built offline from
		/// DsMessage sees only that set. Offline, a copy of DsMessage is filtered instead and the
		/// cache is left untouched.
		/// </summary>
		private void lkbRequestNew_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int count = -1;
			this.ShowProgressBar("正在获取回复申请数据");
			// Set before binding, because dgSearchResult_MouseDown reads it to decide how a
			// double-clicked row is handled.
			this.searchTypeCurrent = UISearchTypeEnum.MESSAGE;
			this.panel_detail_switch(this.pnlMessageDetail_SearchResult);
			if(this.m_IsOnline)
			{
				DataWS.DataSetMessage dsTemp = this.m_dataSvc.GetMyNewMessages(this.m_authTicket);
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForMessage());
					// Clear followed by Merge swaps the cached rows for the reply instead of
					// adding to them.
					this.DsMessage.Clear();
					this.DsMessage.Merge(dsTemp);
					// Setting the source to null first makes the grid rebind even when it already
					// shows this same table.
					this.dgSearchResult.DataSource = null;
					this.dgSearchResult.DataSource = this.DsMessage.MESSAGE_INFO;
					// The first row's ID becomes the selection; with no rows, -1 is passed to
					// stand for no selection.
					count = this.DsMessage.MESSAGE_INFO.DefaultView.Count;
					if(count > 0)
					{
						this.CurrentSelectedID = (int)this.DsMessage.MESSAGE_INFO[0]["ID"];
						fill_message_detail(this.CurrentSelectedID);
					}
					else
					{
						this.CurrentSelectedID = -1;
						fill_message_detail(-1);
					}
				}	
			}
			else
			{
				// Copy gives a separate data set holding the same rows, so the removals below
				// leave DsMessage whole.
				DataWS.DataSetMessage dsTemp = (DataWS.DataSetMessage)this.DsMessage.Copy();
				// Select() returns an array of rows, so rows can be removed from the table while
				// this loop walks that array.
				foreach(DataWS.DataSetMessage.MESSAGE_INFORow message in dsTemp.MESSAGE_INFO.Select())
				{
					if(message == null)
					{
						continue;
					}
					// A row stays only when it is unread and addressed to the current user; for
					// example, a read row sent to this user and an unread row sent to someone else
					// are both dropped.
					if(message.HasRead == (int)DataWS.ReadedMark.READED || message.MessageTo != this.CurrentUserInfo.ID)
					{
						dsTemp.MESSAGE_INFO.RemoveMESSAGE_INFORow(message);
					}
				}
				
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForMessage());
					this.dgSearchResult.DataSource = dsTemp.MESSAGE_INFO;
					count = dsTemp.MESSAGE_INFO.DefaultView.Count;
					if(count > 0)
					{
						this.CurrentSelectedID = (int)dsTemp.MESSAGE_INFO[0]["ID"];
						fill_message_detail(this.CurrentSelectedID);
					}
					else
					{
						this.CurrentSelectedID = -1;
						fill_message_detail(-1);
					}
				}	
			}

			this.HideProgressBar();
			this.panel_switch(this.pnlSearchResult);
			this.lblCaption_SearchResult.Text = "回复请求";
		}

		/// <summary>
		/// Same flow as lkbRequestNew_LinkClicked, except that online it fetches all of the user's
		/// messages, and offline it keeps read messages too, filtering by recipient only.
		/// </summary>
		private void lkbHistory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int count = -1;
			this.ShowProgressBar("正在获取历史消息数据");
			// HISTORY has no case in dgSearchResult_MouseDown, so double-clicking a row in this
			// list opens no form.
			this.searchTypeCurrent = UISearchTypeEnum.HISTORY;
			this.panel_detail_switch(this.pnlMessageDetail_SearchResult);
			if(this.m_IsOnline)
			{
				DataWS.DataSetMessage dsTemp = this.m_dataSvc.GetMyMessages(this.m_authTicket);
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForMessage());
					this.DsMessage.Clear();
					this.DsMessage.Merge(dsTemp);
					this.dgSearchResult.DataSource = null;
					this.dgSearchResult.DataSource = this.DsMessage.MESSAGE_INFO;
					count = this.DsMessage.MESSAGE_INFO.DefaultView.Count;
					if(count > 0)
					{
						this.CurrentSelectedID = (int)this.DsMessage.MESSAGE_INFO[0]["ID"];
						fill_message_detail(this.CurrentSelectedID);
					}
					else
					{
						this.CurrentSelectedID = -1;
						fill_message_detail(-1);
					}
				}	
			}
			else
			{
				DataWS.DataSetMessage dsTemp = (DataWS.DataSetMessage)this.DsMessage.Copy();
				foreach(DataWS.DataSetMessage.MESSAGE_INFORow message in dsTemp.MESSAGE_INFO.Select())
				{
					if(message == null)
					{
						continue;
					}
					if(message.MessageTo != this.CurrentUserInfo.ID)
					{
						dsTemp.MESSAGE_INFO.RemoveMESSAGE_INFORow(message);
					}
				}
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForMessage());
					this.dgSearchResult.DataSource = dsTemp.MESSAGE_INFO;
					count = dsTemp.MESSAGE_INFO.DefaultView.Count;
					if(count > 0)
					{
						this.CurrentSelectedID = (int)dsTemp.MESSAGE_INFO[0]["ID"];
						fill_message_detail(this.CurrentSelectedID);
					}
					else
					{
						this.CurrentSelectedID = -1;
						fill_message_detail(-1);
					}
				}	
			}

			this.HideProgressBar();
			this.panel_switch(this.pnlSearchResult);
			this.lblCaption_SearchResult.Text = "历史消息";
		}

		/// <summary>
		/// Lists share records the current user has lent out. Online, the service rows are merged
		/// into DsShareInfo without clearing it, so rows already cached stay. The list is then
		/// built from DsShareInfo whether or not the fetch ran, and the table style is reset only
		/// when the fetch returns data.
		/// </summary>
		internal void lkbLendList_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int count = -1;
			this.ShowProgressBar("正在获取借出的讯息");
			this.searchTypeCurrent = UISearchTypeEnum.LEND;
			this.panel_detail_switch(this.pnlShareDetail_SearchResult);
			if(this.m_IsOnline)
			{
				DataWS.DataSetShareInfo dsTemp = this.m_dataSvc.GetMyRelatedShareInfo(this.m_authTicket);
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForLendShareInfo());
					this.DsShareInfo.Merge(dsTemp);
				}	
			}
			// Filter example: for user ID 7 the expression reads ShareFrom=7 AND (Status='QUEUE'
			// OR Status='BORROWED' OR Status='RETURNED'), so records in any other status are left
			// out.
			System.Data.DataRow[] drTemp = this.DsShareInfo.SHARE_INFO.Select("ShareFrom=" + this.CurrentUserInfo.ID + " AND (Status='" + 
				"QUEUE" + 
				"' OR Status='" + 
				"BORROWED" + 
				"' OR Status='" + 
				"RETURNED" + "')");
			// Clone copies only the schema. ImportRow then copies each matched row in, so the grid
			// shows a detached table and edits made there do not reach DsShareInfo.
			System.Data.DataTable _tableShareInfo = this.DsShareInfo.SHARE_INFO.Clone();
			foreach(System.Data.DataRow row in drTemp)
			{
				if(row == null)
				{
					continue;
				}
				_tableShareInfo.ImportRow(row);
			}
			this.dgSearchResult.DataSource = _tableShareInfo;
			count = _tableShareInfo.DefaultView.Count;
			if(count > 0)
			{
				// The first imported row gives the initial selection; -1 means the list is empty.
				this.CurrentSelectedID = (int)_tableShareInfo.Rows[0]["ID"];
				fill_shareinfo_detail(this.CurrentSelectedID);
			}
			else
			{
				this.CurrentSelectedID = -1;
				fill_shareinfo_detail(-1);
			}


			this.HideProgressBar();
			this.panel_switch(this.pnlSearchResult);
			this.lblCaption_SearchResult.Text = "借出信息";
		}

		/// <summary>
		/// Mirrors the lend list, but matches ShareTo instead of ShareFrom and uses the borrow
		/// table style, so it lists records lent to the current user.
		/// </summary>
		private void lkbBorrowList_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			int count = -1;
			this.ShowProgressBar("正在获取借入的讯息");
			this.searchTypeCurrent = UISearchTypeEnum.BORROW;
			this.panel_detail_switch(this.pnlShareDetail_SearchResult);
			if(this.m_IsOnline)
			{
				DataWS.DataSetShareInfo dsTemp = this.m_dataSvc.GetMyRelatedShareInfo(this.m_authTicket);
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForBorrowShareInfo());
					this.DsShareInfo.Merge(dsTemp);
				}	
			}
			// The borrow list, like the lend list, is rebuilt from DsShareInfo even offline or when
			// the service returns null.
			System.Data.DataRow[] drTemp = this.DsShareInfo.SHARE_INFO.Select("ShareTo=" + this.CurrentUserInfo.ID + " AND (Status='" + 
				"QUEUE" + 
				"' OR Status='" + 
				"BORROWED" + 
				"' OR Status='" + 
				"RETURNED" + "')");
			System.Data.DataTable _tableShareInfo = this.DsShareInfo.SHARE_INFO.Clone();
			foreach(System.Data.DataRow row in drTemp)
			{
				if(row == null)
				{
					continue;
				}
				_tableShareInfo.ImportRow(row);
			}
			this.dgSearchResult.DataSource = _tableShareInfo;
			count = _tableShareInfo.DefaultView.Count;
			if(count > 0)
			{
				this.CurrentSelectedID = (int)_tableShareInfo.Rows[0]["ID"];
				fill_shareinfo_detail(this.CurrentSelectedID);
			}
			else
			{
				this.CurrentSelectedID = -1;
				fill_shareinfo_detail(-1);
			}


			this.HideProgressBar();
			this.panel_switch(this.pnlSearchResult);
			this.lblCaption_SearchResult.Text = "借入信息";
		}
		

		/// <summary>
		/// Only switches panels; the search itself runs from btnSearch_AdvSearch_Click.
		/// </summary>
		private void lkbAdvancedSearch_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.panel_switch(this.pnlAdvancedSearch);
		}

		private void dgSearchResult_DoubleClick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Runs on a thread-pool thread started by tmrUpdateDB_Tick or MainFrm_Load, so UI work
		/// goes through Invoke. Online, data sets are synced in a fixed order: books, messages,
		/// online info, share info, user info. Each one with changes is sent whole to its Update
		/// method. When the service replies, the set is replaced by the reply, and the grid is
		/// rebound if it shows that table.
		/// </summary>
		private void updateDataBaseWorker()
		{
			if(this.m_IsOnline)
			{
				try
				{
					if(this.DsBook.HasChanges())
					{
						this.Invoke(new DelegateUIMethodWhileAsyncCallWithString(this.ShowProgressBar),
							new object[1] { "正在同步[书籍信息]..." });
						DataWS.DataSetBook dsTemp = this.m_dataSvc.UpdateBookInfo(this.m_authTicket, this.DsBook);
						if(dsTemp != null)
						{
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsBook, dsTemp });
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithTable(this.rebindSearchResult), new object[1] { this.DsBook.BOOK_INFO });
						}
						this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
					}
					if(DsMessage.HasChanges())
					{
						this.Invoke(new DelegateUIMethodWhileAsyncCallWithString(this.ShowProgressBar),
							new object[1] { "正在同步[消息信息]..." });
						// GetChanges(Added) yields a separate data set holding only added message
						// rows, or null when there are none; the check below covers both cases.
						System.Data.DataSet dsUpdateMessages = this.DsMessage.GetChanges(System.Data.DataRowState.Added);
						if(dsUpdateMessages != null && 
							dsUpdateMessages.Tables.Count > 0 && 
							dsUpdateMessages.Tables[0].Rows.Count > 0)
						{
							for(int i = 0; i < dsUpdateMessages.Tables[0].Rows.Count; i++)
							{
								System.Data.DataRow row = dsUpdateMessages.Tables[0].Rows[i];
								// Only REQUEST messages are handled. The type is stored as the
								// enum member's name, so the comparison is against the string
								// REQUEST.
								if(row["MessageType"] as string != System.Enum.GetName(typeof(MessageTypeEnum), MessageTypeEnum.REQUEST))
								{
									continue;
								}
								// A null ShareInfo reads as 0 and is skipped, as is any positive
								// ID. Only negative IDs go on; these point at a share row held
								// only locally.
								int shareInfoID = (row["ShareInfo"] is DBNull) ? 0 : (int)row["ShareInfo"];
								if(shareInfoID >= 0)
								{
									continue;
								}
								// Each local placeholder is created on the server from its Book,
								// ShareTo, ShareFrom and planned dates. The placeholder row is
								// then removed, the server's row is merged in, and the message is
								// pointed at the server's ID. This runs before UpdateMessageInfo
								// so that the message is sent with the new ID instead of the
								// negative one.
								DataWS.DataSetShareInfo.SHARE_INFORow phantomShareInfo = this.DsShareInfo.SHARE_INFO.FindByID(shareInfoID);
								DataWS.DataSetShareInfo dsTempShareInfo = this.m_dataSvc.InsertSingleRequestShareInfo(this.m_authTicket, phantomShareInfo.Book, phantomShareInfo.ShareTo, phantomShareInfo.ShareFrom, phantomShareInfo.PlanBeginDate, phantomShareInfo.PlanEndDate);
								DsShareInfo.SHARE_INFO.RemoveSHARE_INFORow(phantomShareInfo);
								this.DsShareInfo.Merge(dsTempShareInfo);
								this.DsMessage.MESSAGE_INFO.FindByID((int)row["ID"]).ShareInfo = (int)dsTempShareInfo.SHARE_INFO[0]["ID"];
							}
						}
						DataWS.DataSetMessage dsTemp = this.m_dataSvc.UpdateMessageInfo(this.m_authTicket, this.DsMessage);
						if(dsTemp != null)
						{
							// After a successful update, DsMessage is refilled from a fresh fetch
							// of new messages rather than from the update reply.
							dsTemp = this.m_dataSvc.GetMyNewMessages(this.m_authTicket);
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsMessage, dsTemp });
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithTable(this.rebindSearchResult), new object[1] { this.DsMessage.MESSAGE_INFO });
						}
						this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
					}
					if(DsOnlineInfo.HasChanges())
					{
						this.Invoke(new DelegateUIMethodWhileAsyncCallWithString(this.ShowProgressBar),
							new object[1] { "正在同步[在线资料信息]..." });
						DataWS.DataSetOnlineInfo dsTemp = this.m_dataSvc.UpdateOnlineInfo(this.m_authTicket, this.DsOnlineInfo);
						if(dsTemp != null)
						{
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsOnlineInfo, dsTemp });
						}
						this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
					}
					if(DsShareInfo.HasChanges())
					{
						this.Invoke(new DelegateUIMethodWhileAsyncCallWithString(this.ShowProgressBar),
							new object[1] { "正在同步[共享信息]..." });
						DataWS.DataSetShareInfo dsTemp = this.m_dataSvc.UpdateShareInfo(this.m_authTicket, this.DsShareInfo);
						if(dsTemp != null)
						{
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsShareInfo, dsTemp });
						}
						this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
					}
					if(DsUserInfo.HasChanges())
					{
						this.Invoke(new DelegateUIMethodWhileAsyncCallWithString(this.ShowProgressBar),
							new object[1] { "正在同步[用户信息]..." });
						DataWS.DataSetUserInfo dsTemp = this.m_dataSvc.UpdateUserInfo(this.m_authTicket, this.DsUserInfo);
						if(dsTemp != null)
						{
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsUserInfo, dsTemp });
							this.Invoke(new DelegateUIMethodWhileAsyncCallWithTable(this.rebindSearchResult), new object[1] { this.DsUserInfo.USER_INFO });
						}
						this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
					}
				}
				catch(System.Exception)
				{
					// A failure ends the run at that step, after the bar is hidden. Data sets not
					// yet reached keep their changes, so the next tick picks them up again.
					this.Invoke(new DelegateUIMethodWhileAsyncCall(this.HideProgressBar));
				}
			}
			else
			{
				// Offline, the five data sets are saved under MyDocuemntPathString with the same
				// file names that MainFrm_Load reads back.
				DsBook.WriteXml(MyDocuemntPathString + "Book.xml");
				DsMessage.WriteXml(MyDocuemntPathString + "Message.xml");
				DsOnlineInfo.WriteXml(MyDocuemntPathString + "OnlineInfo.xml");
				DsShareInfo.WriteXml(MyDocuemntPathString + "ShareInfo.xml");
				DsUserInfo.WriteXml(MyDocuemntPathString + "UserInfo.xml");
			}
			// The timer is restarted only here, after the work is done; since tmrUpdateDB_Tick
			// stops it before starting a run, runs never overlap.
			this.Invoke(new DelegateUIMethodWhileAsyncCall(this.tmrUpdateDB.Start));
		}

		/// <summary>
		/// Replaces a data set's rows by the service's. The worker and the callbacks call it through Invoke,
		/// so that the tables the UI binds and edits change on the UI thread only.
		/// </summary>
		private void replaceDataSet(System.Data.DataSet target, System.Data.DataSet source)
		{
			// Clearing first makes the result hold the source's rows alone; Merge by itself would
			// keep target rows that the source lacks.
			target.Clear();
			target.Merge(source);
		}

		/// <summary>
		/// Binds the result grid anew to a table the worker has just replaced,
		/// when the grid shows that table, so that its rows are not left stale.
		/// </summary>
		private void rebindSearchResult(System.Data.DataTable table)
		{
			// This is a reference comparison, so a grid bound to a filtered copy or an imported
			// table, as the offline message lists and the share lists are, is left alone.
			if(this.dgSearchResult.DataSource == table)
			{
				this.dgSearchResult.DataSource = null;
				this.dgSearchResult.DataSource = table;
			}
		}

		private void tmrUpdateDB_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so that no further tick fires while the worker runs. Calling
			// BeginInvoke on the delegate runs the worker on a thread-pool thread with no
			// callback.
			this.tmrUpdateDB.Stop();
			DelegateUIMethodWhileAsyncCall updateDB = new DelegateUIMethodWhileAsyncCall(this.updateDataBaseWorker);
			updateDB.BeginInvoke(null, null);
		}

		/// <summary>
		/// Completes an asynchronous GetMyRelatedShareInfo call; AsyncState has to carry the
		/// DataService proxy that began it. The reply replaces DsShareInfo on the UI thread. A
		/// failed fetch throws before that replace, and the empty catch leaves DsShareInfo as it
		/// was.
		/// </summary>
		private void getShareInfoCallBack(IAsyncResult ar)
		{
			try
			{
				DataWS.DataService dataSvc = ar.AsyncState as DataWS.DataService;
				DataWS.DataSetShareInfo dsTemp = dataSvc.EndGetMyRelatedShareInfo(ar);
				this.Invoke(new DelegateUIMethodWhileAsyncCallWithDataSets(this.replaceDataSet), new object[2] { this.DsShareInfo, dsTemp });
			}
			catch(Exception)
			{
			}
		}

		private void MainFrm_Load(object sender, System.EventArgs e)
		{
			// The interval is set here, before any worker run can restart the timer.
			this.tmrUpdateDB.Interval = this.DataSetsAutoUpdateInterval;
			#region Load data from local, if there were.
			// Local files are loaded only when all five exist, so the data sets are never filled
			// from a partial save.
			if(System.IO.File.Exists(MyDocuemntPathString + "Book.xml") && 
				System.IO.File.Exists(MyDocuemntPathString + "Message.xml") && 
				System.IO.File.Exists(MyDocuemntPathString + "OnlineInfo.xml") && 
				System.IO.File.Exists(MyDocuemntPathString + "ShareInfo.xml") && 
				System.IO.File.Exists(MyDocuemntPathString + "UserInfo.xml") )
			{
				DsBook.ReadXml(MyDocuemntPathString + "Book.xml");
				DsMessage.ReadXml(MyDocuemntPathString + "Message.xml");
				DsOnlineInfo.ReadXml(MyDocuemntPathString + "OnlineInfo.xml");
				DsShareInfo.ReadXml(MyDocuemntPathString + "ShareInfo.xml");
				DsUserInfo.ReadXml(MyDocuemntPathString + "UserInfo.xml");
			}
			#endregion
			#region Update data 
			// Online, one sync starts at once in the background, and its end starts the timer for
			// later runs. Offline, nothing is started here.
			if(this.m_IsOnline)
			{
				DelegateUIMethodWhileAsyncCall updateDB = new DelegateUIMethodWhileAsyncCall(this.updateDataBaseWorker);
				updateDB.BeginInvoke(null, null);
			}
			#endregion
		}

		/// <summary>
		/// A double left click on a cell opens a form for that row. searchTypeCurrent, set by
		/// whichever list filled the grid, selects the table the row index is read from and the
		/// form to open.
		/// </summary>
		private void dgSearchResult_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Clicks == 2 && e.Button == System.Windows.Forms.MouseButtons.Left 
				&& this.dgSearchResult.HitTest(e.X, e.Y).Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
			{
				switch(this.searchTypeCurrent)
				{
					case UISearchTypeEnum.BOOK:
						#region 
					{
						
						int r = this.dgSearchResult.CurrentCell.RowNumber;
						// The row number indexes DsBook's default view, which lines up with the
						// grid because the book search binds BOOK_INFO itself.
						System.Data.DataRowView v = this.DsBook.BOOK_INFO.DefaultView[r];
						int id = (int)v.Row["ID"];
						this.CurrentSelectedID = id;
						this.fill_book_detail(CurrentSelectedID);
						BookDetailFrm bdfrm = new BookDetailFrm(this, id);
						bdfrm.Show();
					}
						#endregion
						break;
					case UISearchTypeEnum.USER:
						#region
					{
						int r = this.dgSearchResult.CurrentCell.RowNumber;
						System.Data.DataRowView v = this.DsUserInfo.USER_INFO.DefaultView[r];
						int id = (int)v.Row["ID"];
						this.CurrentSelectedID = id;
						this.fill_user_detail(CurrentSelectedID);
						UserDetailFrm udfrm = new UserDetailFrm(this, id);
						udfrm.Show();
					}
						#endregion
						break;
					case UISearchTypeEnum.MESSAGE:
						#region
					{
						int r = this.dgSearchResult.CurrentCell.RowNumber;
						// The row is read from the grid's own table, because the message lists may
						// bind a filtered copy rather than DsMessage.
						System.Data.DataRowView v = ((System.Data.DataTable)this.dgSearchResult.DataSource).DefaultView[r];
						int id = (int)v.Row["ID"];
						this.CurrentSelectedID = id;
						MessageFrm mfrm = new MessageFrm(this, id);
						mfrm.Show();
					}
						#endregion
						break;
					case UISearchTypeEnum.LEND:
						#region 
					{
						int r = this.dgSearchResult.CurrentCell.RowNumber;
						// The lend and borrow lists bind an imported table, so the row is read
						// from it; if the source is not a DataTable, the click is ignored.
						System.Data.DataTable dt = this.dgSearchResult.DataSource as System.Data.DataTable;
						if(dt == null)
							return;
						System.Data.DataRowView v = dt.DefaultView[r];
						int id = (int)v.Row["ID"];
						this.CurrentSelectedID = id;
						ReturnFrm rfrm = new ReturnFrm(this, id);
						rfrm.Show();
					}
						#endregion
						break;
					case UISearchTypeEnum.BORROW:
						#region 
					{
						int r = this.dgSearchResult.CurrentCell.RowNumber;
						System.Data.DataTable dt = this.dgSearchResult.DataSource as System.Data.DataTable;
						if(dt == null)
							return;
						System.Data.DataRowView v = dt.DefaultView[r];
						int id = (int)v.Row["ID"];
						this.CurrentSelectedID = id;
						BorrowFrm rfrm = new BorrowFrm(this, id);
						rfrm.Show();
					}
						#endregion
						break;
				}
			}
		}

		private void clearAdvSearch()
		{
			this.tbxAuthor_AdvSearch.Clear();
			this.tbxBookNameChn_AdvSearch.Clear();
			this.tbxBookNameEng_AdvSearch.Clear();
			this.tbxISBN_AdvSearch.Clear();
			this.tbxPress_AdvSearch.Clear();
			this.tbxSummary_AdvSearch.Clear();
			this.tbxTranslator_AdvSearch.Clear();
		}
		private void btnClear_AdvSearch_Click(object sender, System.EventArgs e)
		{
			this.clearAdvSearch();
		}

		private void btnSearch_AdvSearch_Click(object sender, System.EventArgs e)
		{
			// Search needs the service, so offline it only shows a notice.
			if(!this.m_IsOnline)
			MessageBox.Show("由于离线状态不支持搜索操作，因此我们很抱歉的通知您，您的搜索请求无法完成。", "操作失败");
			else
			{
				int count = -1;
				this.ShowProgressBar("正在进行高级搜索...");
				this.panel_detail_switch(this.pnlBookDetail_SearchResult);
				this.searchTypeCurrent = UISearchTypeEnum.BOOK;		//!important
				// Each field is trimmed before it is sent to the service.
				DataWS.DataSetBook dsTemp = this.m_dataSvc.SearchBooksExactly(this.m_authTicket,
					this.tbxBookNameEng_AdvSearch.Text.Trim(), 
					this.tbxBookNameChn_AdvSearch.Text.Trim(), 
					this.tbxAuthor_AdvSearch.Text.Trim(), 
					this.tbxTranslator_AdvSearch.Text.Trim(), 
					this.tbxPress_AdvSearch.Text.Trim(), 
					this.tbxISBN_AdvSearch.Text.Trim(), 
					this.tbxSummary_AdvSearch.Text.Trim());
				if(dsTemp != null)
				{
					this.dgSearchResult.TableStyles.Clear();
					this.dgSearchResult.TableStyles.Add(TableStyleGenerator.GetStyleForBook());
					// Search results replace the earlier ones in DsBook; local changes not yet synced stay.
					this.mergeBookResult(dsTemp);
					this.dgSearchResult.DataSource = null;
					this.dgSearchResult.DataSource = this.DsBook.BOOK_INFO;
					// The first book's ID is selected, or -1 when the search finds nothing;
					// fill_book_detail receives either value.
					count = this.DsBook.BOOK_INFO.DefaultView.Count;
					if(count > 0)
						this.CurrentSelectedID = (int)this.DsBook.BOOK_INFO[0]["ID"];
					else
						this.CurrentSelectedID = -1;
					this.fill_book_detail(this.CurrentSelectedID);
				}
				// The bar is also hidden when the service returns null, in which case the grid is
				// left as it was.
				this.HideProgressBar();	
				this.panel_switch(this.pnlSearchResult);		
			}
		}

	}
}
