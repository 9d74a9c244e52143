namespace QuameRen.Controls.ChartControl
{
    internal static class ConstValues
    {
        // Room kept around the chart for an item drawn out of line.
        public const int ExpandSize = 10;
    }
}
