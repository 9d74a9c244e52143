/*
 * A Windows Forms control that draws a vertical bar, filled from the bottom to the average of one
 * numeric column of a bound DataTable, read as a percentage. Setting DataTable or DataMember, or
 * any ListChanged event from the table's default view, runs DataBind. DataBind recomputes the
 * average into m_Value and invalidates the control. Painting then draws the background bar, a
 * meter whose height is that percentage of the bar, and, if ShowPercent is set, the number. No
 * value is computed until both the table and the member are set, in either order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QuameRen.Controls.ProgressControl
{
    public class ProgressControl : UserControl
    {
        /// <summary>
        /// BorderSize is the margin taken from each side of the control. ShadowSize is both the
        /// shadow offset and how far the bar is shifted up and left.
        /// </summary>
        private const int BorderSize = 10;
        private const int ShadowSize = 3;

        /// <summary>
        /// Average percent written only by DataBind; a value of 0 or less draws no meter.
        /// </summary>
        private int m_Value;

        private bool m_ShowPercent;

        private Color m_ProgressBackColor;

        private Color m_ProgressBarColor;

        private DataView m_DataView;
        private string m_DataMember;

        // Required by the Windows Form Designer
        private IContainer components;

        [Browsable(false)]
        [Description("Table used for data binding.")]
        public DataTable DataTable
        {
            set
            {
                // Detach from the previous view so changes to the old table no longer trigger a
                // rebind.
                if (m_DataView != null)
                    m_DataView.ListChanged -= OnDataChanged;
                m_DataView = value.DefaultView;
                m_DataView.ListChanged += OnDataChanged;

                // Rebinds at once; this does nothing while DataMember is still empty.
                DataBind();
            }
        }

        [Browsable(false)]
        [Description("Field in table used for binding.")]
        public string DataMember
        {
            set
            {
                m_DataMember = value;

                DataBind();
            }
        }

        [DefaultValue("Khaki"), Category("Appearance"), Description("Back color of progress bar.")]
        public Color ProgressBackColor
        {
            get
            {
                return m_ProgressBackColor;
            }
            set
            {
                m_ProgressBackColor = value;
                Invalidate();
            }
        }

        [DefaultValue("SteelBlue"), Category("Appearance"), Description("Progress bar color.")]
        public Color ProgressBarColor
        {
            get
            {
                return m_ProgressBarColor;
            }
            set
            {
                m_ProgressBarColor = value;
                Invalidate();
            }
        }

        [DefaultValue(false), Category("Appearance"), Description("Show item percent.")]
        public bool ShowPercent
        {
            get
            {
                return m_ShowPercent;
            }
            set
            {
                m_ShowPercent = value;
                Invalidate();
            }
        }

        public ProgressControl()
        {
            // Resizing repaints because every bar dimension is derived from Width and Height.
            Resize += ProgressControl_Resize;
            Paint += ProgressControl_Paint;

            m_ShowPercent = true;
            m_ProgressBackColor = Color.Khaki;
            m_ProgressBarColor = Color.SteelBlue;

            m_DataView = null;
            m_DataMember = string.Empty;

            InitializeComponent();

            // Together these route all drawing through the Paint handler on a double buffer, so
            // each repaint does not flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            Name = "ProgressControl";
            Size = new Size(112, 112);
        }

        private void ProgressControl_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void ProgressControl_Paint(object sender, PaintEventArgs e)
        {
            // Draw progress
            DrawProgress(e.Graphics);
        }

        private void DrawProgress(Graphics g)
        {
            // A control no larger than the border leaves no room for a bar, so only the background
            // is cleared.
            if (Width <= BorderSize || Height <= BorderSize)
            {
                g.Clear(BackColor);
                return;
            }

            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            var barWidth = checked(Width - 2 * BorderSize);
            // With the default 112x112 size: barWidth = 92, (112 - 92) / 2 = 10, minus 3 gives
            // barLeft = 7, and barTop = 7. The shift keeps the shadow, drawn up to 3 pixels down
            // and right, inside the border.
            var barLeft = checked((int)Math.Round((Width - barWidth) / 2.0) - ShadowSize);
            const int barTop = BorderSize - ShadowSize;
            var barHeight = checked(Height - 2 * BorderSize);
            var barRect = new Rectangle(barLeft, barTop, barWidth, barHeight);


            // Draw bar
            DrawBar(g, barRect.Left, barRect.Top, barRect.Width, barRect.Height, m_ProgressBackColor);

            if (m_Value > 0)
            {
                // Draw meter
                var y = checked((int)Math.Round(barRect.Height * m_Value / 100.0));
                // The meter's top is raised from the bar bottom by y. For example, m_Value 40 on a
                // 92-pixel bar gives 36.8, rounded to 37.
                DrawBar(g, barRect.Left, checked(barRect.Bottom - y), barRect.Width, y, m_ProgressBarColor);

                // Draw percent
                if (ShowPercent)
                {
                    DrawPercent(g, barRect.Left, checked(barRect.Bottom - y), barRect.Width, y);
                }
            }
        }

        private void DrawBar(Graphics g, int x, int y, int width, int height, Color color)
        {
            // Draw shadow
            var hatch = new HatchBrush(HatchStyle.Percent50, color);
            // Hatched copies are drawn at offsets 3, 2, 1 and 0, forming a stepped shadow down and
            // to the right; the gradient below then covers the offset-0 copy.
            for (var i = ShadowSize; i >= 0; i--)
            {
                checked
                {
                    g.FillRectangle(hatch, x + i, y + i, width, height);
                }
            }
            hatch.Dispose();

            // Draw bar
            var rect = new Rectangle(x, y, width, height);
            var brush = new LinearGradientBrush(rect, color, GetHighlightColor(color),
                LinearGradientMode.Horizontal);
            g.FillRectangle(brush, x, y, width, height);
            brush.Dispose();
        }

        private void DrawPercent(Graphics g, int x, int y, int width, int height)
        {
            var percent = m_Value + "%";
            // The text is centred in the meter rectangle, so it can spill past a meter shorter
            // than the text.
            var sz = g.MeasureString(percent, Font).ToSize();
            checked
            {
                using (var brush = new SolidBrush(ForeColor))
                    g.DrawString(percent, Font, brush, (float)(x + (width - sz.Width) / 2.0),
                        (float)(y + (height - sz.Height) / 2.0));
            }
        }

        private Color GetHighlightColor(Color color)
        {
            // Each channel is scaled by 1.5 and capped at 255, and alpha is forced to opaque. For
            // example, SteelBlue (70,130,180) becomes (105,195,255).
            return checked(Color.FromArgb(255, Math.Min(255, (int)Math.Round(color.R * 1.5f)),
                Math.Min(255, (int)Math.Round(color.G * 1.5f)), Math.Min(255, (int)Math.Round(color.B * 1.5f))));
        }

        private void OnDataChanged(object sender, ListChangedEventArgs args)
        {
            DataBind();
        }

        private void DataBind()
        {
            if (m_DataView is null | m_DataMember.Length == 0)
            {
                return;
            }

            // Reset first so any failure below leaves 0 rather than a stale value.
            m_Value = 0;

            try
            {
                var totalValue = 0;
                foreach (DataRowView current in m_DataView)
                {
                    // A DBNull or non-numeric cell throws, and so does an overflowing sum; the
                    // empty catch swallows it and the value stays 0.
                    totalValue = checked(totalValue + Convert.ToInt32(current[m_DataMember]));
                }

                // Example: cells 20, 50 and 80 give 150 / 3 = 50. An empty view gives 0 / 0.0 =
                // NaN, and the checked cast of NaN throws, so the value stays 0.
                m_Value = checked((int)Math.Round(totalValue / (double)m_DataView.Count));
            }
            catch (Exception)
            {
            }

            // Repaint even after a swallowed exception, so the reset value is shown.
            Invalidate();
        }
    }
}
