#region Using directives

using System.Drawing;

#endregion

namespace QuameRen.Controls.ChartControl
{
    public class ChartItem
    {
        public ChartItem(int value, Color color)
        {
            this.Value = value;
            this.Color = color;
        }

        public int Value { get; set; }

        public Color Color { get; set; }

        public float StartPos { get; set; }

        public float SweepSize { get; set; }

        public Point ExpandOffset { get; set; }

        public Point CenterPoint { get; set; }
    }
}
