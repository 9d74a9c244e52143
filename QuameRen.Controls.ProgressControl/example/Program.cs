using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using QuameRen.Controls.ProgressControl;

class Program
{
	[STAThread]
	static void Main()
	{
		DataTable table = new DataTable();
		table.Columns.Add("Done", typeof(int));
		table.Rows.Add(40);
		table.Rows.Add(50);
		table.Rows.Add(61);
		ProgressControl progress = new ProgressControl();
		progress.Bounds = new Rectangle(10, 10, 112, 240);
		progress.DataTable = table;
		progress.DataMember = "Done";
		Button button = new Button();
		button.Text = "+ 100";
		button.Location = new Point(140, 10);
		button.Click += delegate { table.Rows.Add(100); };
		Form form = new Form();
		form.Text = "ProgressControl";
		form.ClientSize = new Size(240, 260);
		form.Controls.Add(progress);
		form.Controls.Add(button);
		Application.Run(form);
	}
}
