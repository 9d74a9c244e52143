/*
 * These tests check that ProgressControl shows the average of the numeric DataMember column of its
 * DataTable and recomputes it when rows are added or changed. An empty table or a string column
 * leaves it at 0, whichever of the two properties is set first.
 */
using System.Data;
using System.Reflection;
using QuameRen.Controls.ProgressControl;
using Xunit;

public class ProgressControlTests
{
	static int Shown(ProgressControl p)
	{
		// Reads the private m_Value field by reflection; renaming that field breaks these tests.
		return (int)typeof(ProgressControl).GetField("m_Value", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
	}

	static DataTable Table(params object[] values)
	{
		DataTable t = new DataTable();
		t.Columns.Add("N", typeof(int));
		t.Columns.Add("S", typeof(string));
		foreach (object v in values)
			t.Rows.Add(v, "x" + v);
		return t;
	}

	[Fact]
	public void ShowsAverageAndFollowsRows()
	{
		DataTable t = Table(40, 50, 61);
		ProgressControl p = new ProgressControl();
		p.DataTable = t;
		p.DataMember = "N";
		// 40 + 50 + 61 = 151 over 3 rows gives 50; adding 89 makes 240 / 4 = 60, and changing that
		// row to 9 makes 160 / 4 = 40.
		Assert.Equal(50, Shown(p));
		t.Rows.Add(89, "");
		Assert.Equal(60, Shown(p));
		t.Rows[3]["N"] = 9;
		Assert.Equal(40, Shown(p));
	}

	[Fact]
	public void EmptyOrNonNumericColumnLeavesZero()
	{
		ProgressControl p = new ProgressControl();
		p.DataMember = "N";
		p.DataTable = Table();
		Assert.Equal(0, Shown(p));
		p.DataTable = Table(40, 50, 61);
		Assert.Equal(50, Shown(p));
		p.DataMember = "S";
		Assert.Equal(0, Shown(p));
	}
}
