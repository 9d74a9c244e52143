/*
 * A DataGrid text column that paints its own cells: with format "d" it shows values as short
 * dates, the grid's current row gets the table style's selection colors, and, when flagged, past
 * dates in other rows are drawn in red. Edit has an empty body, so a cell opens no text box.
 */
namespace BookCommunityClient
{

	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class DataGridTextBoxColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		/// <summary>
		/// Set only by the five-argument constructor; while false, Paint never checks dates.
		/// </summary>
		private bool m_IsRedIfOverDue = false;

		public DataGridTextBoxColumn(string format, string headerText, string mappingName, int width)
		{
			this.Format = format;
			this.HeaderText = headerText;
			this.MappingName = mappingName;
			this.Width = width;
		}


		public DataGridTextBoxColumn(string format, string headerText, string mappingName, int width, bool isRedIfOverDue)
		{
			this.Format = format;
			this.HeaderText = headerText;
			this.MappingName = mappingName;
			this.Width = width;
			m_IsRedIfOverDue = isRedIfOverDue;
		}


		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool isReadOnly, string instantText, bool cellIsVisible)
		{
		}


		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			object obj = this.GetColumnValueAtRow(source, rowNum);
			
			// If the value can't be converted, the catch keeps the raw value.
			if(this.Format == "d")
			{
				try
				{
					obj = String.Format("{0:d}", Convert.ToDateTime(obj));
				}
				catch {}
			}

			// The current row always uses selection colors, so overdue dates there are not red.
			if(this.DataGridTableStyle.DataGrid.CurrentRowIndex == rowNum)
			{
				using(SolidBrush selectionBackBrush = new SolidBrush(this.DataGridTableStyle.SelectionBackColor), selectionForeBrush = new SolidBrush(this.DataGridTableStyle.SelectionForeColor))
				{
					g.FillRectangle(selectionBackBrush, bounds);
					g.DrawString(Convert.ToString(obj), this.DataGridTableStyle.DataGrid.Font, selectionForeBrush, bounds.X + 2, bounds.Y + 2);
				}
			}
			else
			{
				g.FillRectangle(backBrush, bounds);

				if(m_IsRedIfOverDue)
				{
					try
					{
						// Compares dates only, so a value due today stays in the normal color; an
						// unconvertible value goes to the catch and is drawn normally.
						if(Convert.ToDateTime(obj).Date < DateTime.Now.Date)
							g.DrawString(Convert.ToString(obj), this.DataGridTableStyle.DataGrid.Font, Brushes.Red, bounds.X + 2, bounds.Y + 2);
						else
							g.DrawString(Convert.ToString(obj), this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds.X + 2, bounds.Y + 2);
					}
					catch
					{
						g.DrawString(Convert.ToString(obj), this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds.X + 2, bounds.Y + 2);
					}
				}
				else
					g.DrawString(Convert.ToString(obj), this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds.X + 2, bounds.Y + 2);
			}
		}
	}
}
