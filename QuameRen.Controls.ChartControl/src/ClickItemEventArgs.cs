/*
 * Passes the integer for the selected chart item to handlers of the click delegate declared at the
 * end, which get the sender with it.
 */
#region Using directives

using System;

#endregion

namespace QuameRen.Controls.ChartControl
{
    public class ClickItemEventArgs : EventArgs
    {
        private int m_SelItem;

        public ClickItemEventArgs(int item)
        {
            this.SelectedItem = item;
        }

        public int SelectedItem
        {
            get { return m_SelItem; }
            set { m_SelItem = value; }
        }
    }

    public delegate void ClickItemEventHandler(object sender, ClickItemEventArgs e);
}
