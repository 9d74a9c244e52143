#region Using directives

using System.Drawing;

#endregion

namespace QuameRen.Controls.ChartControl
{
    internal abstract class ChartDrawing
    {
        protected CustomChart m_Parent;

        protected ChartDrawing(CustomChart parent)
        {
            m_Parent = parent;
        }

        public abstract void LayoutItems(Rectangle rc);

        public abstract void DrawShape(Graphics g, Brush br, Rectangle rc, ChartItem item);

        public abstract void DrawEmptyChart(Graphics g, Rectangle rc);
    }
}
