// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the style objects that the chart and the table draw with, written from how src/ uses them.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace KS.Gantt
{
    /// <summary>
    /// Plain style holders: each fill draws one solid color, so Gradient, GlossGradient and Hatch
    /// are stored but not drawn, and FillPolygon ignores its bounds. Lines use the set color, width
    /// and dash style.
    /// </summary>
    public enum Granularities { Daily }

    public class BackgroundStyle
    {
        public Color Color { get; set; }
        public bool Gradient { get; set; }
        public bool GlossGradient { get; set; }
        public bool Hatch { get; set; }

        public BackgroundStyle() : this(Color.White) { }

        public BackgroundStyle(Color color)
        {
            Color = color;
        }

        public void FillRectangle(Graphics g, Rectangle rect)
        {
            using (SolidBrush brush = new SolidBrush(Color))
                g.FillRectangle(brush, rect);
        }

        public void FillPolygon(Graphics g, Point[] points, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Color))
                g.FillPolygon(brush, points);
        }
    }

    public class GlossyBackgroundStyle : BackgroundStyle
    {
    }

    public class ForegroundStyle
    {
        public Color Color { get; set; } = Color.Black;
        public Font Font { get; set; } = SystemFonts.DefaultFont;
    }

    public class LineStyle
    {
        public Color Color { get; set; }
        public DashStyle DashStyle { get; set; }
        public float LineWidth { get; set; } = 1;

        public LineStyle() : this(Color.Gray) { }

        public LineStyle(Color color)
        {
            Color = color;
        }

        public void DrawLine(Graphics g, Point p1, Point p2)
        {
            using (Pen pen = new Pen(Color, LineWidth))
            {
                pen.DashStyle = DashStyle;
                g.DrawLine(pen, p1, p2);
            }
        }
    }

    public class BarFormatStyle
    {
        public ForegroundStyle ForegroundStyle { get; } = new ForegroundStyle();
        public BackgroundStyle BackgroundStyle { get; } = new BackgroundStyle(Color.SteelBlue);
        public LineStyle BorderStyle { get; } = new LineStyle(Color.Black);
        public BackgroundStyle PercentBarFillStyle { get; } = new BackgroundStyle(Color.Navy);
    }

    public class HeaderFormatStyle
    {
        public BackgroundStyle BackgroundStyle { get; } = new BackgroundStyle(Color.WhiteSmoke);
        public LineStyle TopLineStyle { get; } = new LineStyle();
        public LineStyle BottomLineStyle { get; } = new LineStyle();
        public LineStyle VerticalLineStyle { get; } = new LineStyle();
    }
}
