using System;
using System.Drawing;
using System.Windows.Forms;
using QuameRen.Controls.ChartControl;

class Program
{
	[STAThread]
	static void Main()
	{
		CustomChart chart = new CustomChart();
		chart.Dock = DockStyle.Fill;
		chart.List.Add(new ChartItem(50, Color.SteelBlue));
		chart.List.Add(new ChartItem(30, Color.Khaki));
		chart.List.Add(new ChartItem(20, Color.IndianRed));
		chart.ClickItem += delegate(object sender, ClickItemEventArgs e) { Console.WriteLine("clicked item " + e.SelectedItem); };
		Form form = new Form();
		form.Text = "CustomChart";
		form.ClientSize = new Size(160, 320);
		form.Controls.Add(chart);
		Application.Run(form);
	}
}
