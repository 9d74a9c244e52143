/*
 * Lays out chart items as stacked slices of one vertical bar and paints them from the bottom up.
 * Each slice's height is the item's share of the parent's total value. LayoutItems must run before
 * DrawShape, because DrawShape reads the StartPos and SweepSize it stores.
 */
#region Using directives

using System;
using System.Collections.Generic;

using QuameRen.Controls.ChartControl;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

#endregion

namespace QuameRen.Controls.ChartControl
{
    internal class BarDrawing : ChartDrawing
    {
        public BarDrawing(CustomChart parent) : base(parent)
        { }

        public override void LayoutItems(Rectangle rc)
        {
            if (rc.Width <= 1 || rc.Height <= 1) 
                return;

            float pos = 0;
            foreach (ChartItem item in m_Parent.List)
            {
                item.StartPos = pos;
                // Each slice's height is Value times Height divided by TotalValue, so Value 25,
                // Height 200 and TotalValue 100 give 50 pixels; checked makes an integral overflow
                // throw instead of wrapping.
                item.SweepSize = (float)checked(item.Value * rc.Height) / m_Parent.TotalValue;
                item.ExpandOffset = new Point(ConstValues.ExpandSize, 0);
                // Y is flipped because slices grow upward from the bottom: StartPos 0, SweepSize
                // 50 and Height 200 give y = 175.
                item.CenterPoint = new Point((int)Math.Round((double)rc.Width / 2), rc.Height - (int)Math.Round(item.StartPos + item.SweepSize / 2));

                pos += item.SweepSize;
            }
        }

        public override void DrawShape(Graphics g, Brush br, Rectangle rc, ChartItem item)
        {
            if (rc.Width > 1 && rc.Height > 1)
            {
                // The slice's top edge is the bottom minus its start minus its height, matching
                // the upward layout.
                g.FillRectangle(br, rc.Left, rc.Bottom - (int)Math.Round(item.StartPos) - (int)Math.Round(item.SweepSize), rc.Width, (int)Math.Round(item.SweepSize));
            }
        }

        public override void DrawEmptyChart(Graphics g, Rectangle rc)
        {
            if (rc.Width > 1 && rc.Height > 1)
                using (Pen pen = new Pen(Color.DarkGray))
                    g.DrawRectangle(pen, rc);
        }
    }
}
