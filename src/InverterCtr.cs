using System;
using System.Drawing;
using System.Windows.Forms;

namespace InverterView
{
    /// <summary>
    /// One inverter's tile: serial, state, four "title value unit" lines and the day's load curve,
    /// all painted by the tile itself, so a double-click anywhere on it raises its DoubleClick.
    /// </summary>
    public class InverterCtr : UserControl
    {
        private const Int32 cWattPoint = 182;
        private const Int32 cWattMax = 120;

        public Byte Bindex;

        // 0 the serial, 1 to 4 the four readings.
        private String[] sValue = { "", "", "", "", "" };
        private String[,] sTitle = new String[4, 2] { { "", "" }, { "", "" }, { "", "" }, { "", "" } };
        private String sState = "";
        private Byte bState = 2;
        // Percent of rated load per point of the day (8 minutes each).
        private Int32[] iWatt = new Int32[cWattPoint];
        // Colours of the states 0 waiting, 1 normal, 2 lost and 3 fault.
        private Color[] StateColor = { Color.Purple, Color.LimeGreen, Color.Gray, Color.Red };

        public InverterCtr()
        {
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            DoubleBuffered = true;
        }

        public void UpInvV(Int32 i, String text)
        {
            sValue[i] = text;
            Invalidate();
        }

        public void UpState(Byte state, String text)
        {
            bState = state;
            sState = text;
            Invalidate();
        }

        public void ShowPText(String[,] text)
        {
            sTitle = text;
            Invalidate();
        }

        public void InitalWatt()
        {
            Array.Clear(iWatt, 0, cWattPoint);
            Invalidate();
        }

        public void GraphWatt(Int32 x, Int32 percent)
        {
            iWatt[x] = Math.Max(0, Math.Min(cWattMax, percent));
            Invalidate();
        }

        private String ReadingLine(Int32 i)
        {
            return sTitle[i, 0] + sValue[i + 1] + " " + sTitle[i, 1];
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Int32 lineH = Math.Max(13, Height / 9);
            using (Font font = new Font("Arial", lineH * 0.75f, GraphicsUnit.Pixel))
            using (Font bold = new Font(font, FontStyle.Bold))
            using (Pen curve = new Pen(Color.RoyalBlue, 2))
            {
                g.DrawString(sValue[0], bold, Brushes.Navy, 4, 3);
                Color stateColor = (bState < StateColor.Length) ? StateColor[bState] : Color.Gray;
                using (Brush stateBrush = new SolidBrush(stateColor))
                {
                    SizeF stateSize = g.MeasureString(sState, font);
                    g.FillEllipse(stateBrush, ClientSize.Width - stateSize.Width - lineH - 4, 3 + lineH / 4, lineH / 2, lineH / 2);
                    g.DrawString(sState, font, stateBrush, ClientSize.Width - stateSize.Width - 4, 3);
                }
                for (Int32 i = 0; i < 4; i++)
                {
                    g.DrawString(ReadingLine(i), font, Brushes.Black, 4, 3 + lineH * (i + 1));
                }

                // The curve fills the rest of the tile: 0..120 % of rated load over the day's points.
                Rectangle area = new Rectangle(4, 6 + lineH * 5, ClientSize.Width - 9, ClientSize.Height - lineH * 5 - 10);
                g.DrawRectangle(Pens.LightGray, area);
                Point[] line = new Point[cWattPoint];
                for (Int32 x = 0; x < cWattPoint; x++)
                {
                    line[x] = new Point(area.Left + x * area.Width / (cWattPoint - 1),
                        area.Bottom - iWatt[x] * area.Height / cWattMax);
                }
                g.DrawLines(curve, line);
            }
        }
    }
}
