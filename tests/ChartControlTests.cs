using System.Drawing;
using System.Windows.Forms;
using QuameRen.Controls.ChartControl;
using Xunit;

public class ChartControlTests
{
	class Chart : CustomChart
	{
		public void ClickAt(int x, int y) { this.OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
	}

	// Client 60 x 220 less the 10-pixel margin leaves a 40 x 200 bar area.
	static Chart Make(params int[] values)
	{
		Chart chart = new Chart();
		chart.Size = new Size(60, 220);
		foreach (int v in values)
			chart.List.Add(new ChartItem(v, Color.Blue));
		return chart;
	}

	static Bitmap Paint(Chart chart)
	{
		Bitmap bmp = new Bitmap(60, 220);
		chart.DrawToBitmap(bmp, new Rectangle(0, 0, 60, 220));
		return bmp;
	}

	[Fact]
	public void BarsStackFromBottomByShare()
	{
		Chart chart = Make(25, 75);
		Bitmap bmp = Paint(chart);
		Assert.Equal(new[] { 0f, 50f }, new[] { chart.List[0].StartPos, chart.List[1].StartPos });
		Assert.Equal(new[] { 50f, 150f }, new[] { chart.List[0].SweepSize, chart.List[1].SweepSize });
		Assert.Equal(new Point(20, 175), chart.List[0].CenterPoint);
		Assert.Equal(new Point(20, 75), chart.List[1].CenterPoint);
		Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(30, 200).ToArgb());
		Assert.NotEqual(Color.Blue.ToArgb(), bmp.GetPixel(30, 5).ToArgb());
	}

	[Fact]
	public void EmptyChartIsGrayFrame()
	{
		Assert.Equal(Color.DarkGray.ToArgb(), Paint(Make()).GetPixel(10, 100).ToArgb());
		Assert.Equal(Color.DarkGray.ToArgb(), Paint(Make(0, 0)).GetPixel(10, 100).ToArgb());
	}

	[Fact]
	public void ClickRaisesIndexOfBarUnderMouse()
	{
		Chart chart = Make(25, 75);
		int clicked = -1;
		chart.ClickItem += delegate(object s, ClickItemEventArgs e) { clicked = e.SelectedItem; };
		chart.ClickAt(5, 100);
		Assert.Equal(-1, clicked);
		chart.ClickAt(30, 100);
		Assert.Equal(1, clicked);
		chart.ClickAt(30, 200);
		Assert.Equal(0, clicked);
	}
}
