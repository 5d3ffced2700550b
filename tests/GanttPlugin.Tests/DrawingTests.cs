/*
 * Renders the plug-in to a bitmap through the Harness and checks single pixels. Task bars must
 * take the colour given to SetItemStyle, a milestone must draw as a diamond, a group bar must be
 * dark, and an officer's name must appear to the right of that task's bar. A second test expects a
 * relation line drawn in blue, and a double click on that line must make the plug-in ask the host
 * to edit the relation.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// A pixel counts as dark when every channel is under 100, so text and group bars can be
        /// found without fixing their exact colour.
        /// </summary>
        private static bool Dark(Color c) { return c.R < 100 && c.G < 100 && c.B < 100; }

        [Fact]
        public void PluginDrawsBarsMilestonesGroupsAndOfficers()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 3, "", "Ivanov");
                h.Add("m", 5, 5);
                h.Add("g", 0, 9);
                h.Add("c", 1, 4, "g");
                h.Plugin.SetItemStyle("a", 0x0000FF, 0, 1);
                h.Plugin.SetItemStyle("m", 0x00FF00, 0, 1);
                h.Plugin.SetTaskPercentDone("a", 100);
                h.Plugin.SetActionAsMilestone("m", true);
                h.Plugin.SetItemFont("a", "Verdana", 1, 10);
                h.Plugin.SetImageIndex("a", 3);
                h.Plugin.SetDeadlinedColor(0x00FFFF);

                Bitmap bitmap = h.Draw(h.Chart);
                Rectangle a = h.Item("a").Bounds, m = h.Item("m").Bounds, g = h.Item("g").Bounds, c = h.Item("c").Bounds;
                // SetItemStyle was given 0x0000FF and pure red is expected here, so the style
                // colour carries red in its low byte.
                Assert.Equal(Color.FromArgb(255, 0, 0), bitmap.GetPixel(Harness.Middle(a).X, Harness.Middle(a).Y));
                Color diamond = bitmap.GetPixel(Harness.Middle(m).X, Harness.Middle(m).Y);
                Assert.True(diamond.G > 200 && diamond.R < 100, diamond.ToString());
                // A point just inside the corner of the milestone's bounds lies outside the
                // diamond, so it must stay white background.
                Assert.Equal(Color.FromArgb(255, 255, 255), bitmap.GetPixel(m.X + 1, m.Y + 1));
                Assert.True(Dark(bitmap.GetPixel(g.X + 10, g.Y + 8)));
                // Some dark pixel must lie within 60 pixels right of bar a and in its top 12 rows,
                // because a has officer Ivanov. c keeps the Harness's default officer, so nothing
                // dark may appear beside c.
                Assert.Contains(Enumerable.Range(a.Right + 2, 60), x => Enumerable.Range(a.Y, 12).Any(y => Dark(bitmap.GetPixel(x, y))));
                Assert.DoesNotContain(Enumerable.Range(c.Right + 2, 60), x => Enumerable.Range(c.Y, 12).Any(y => Dark(bitmap.GetPixel(x, y))));
            }
        }

        [Fact]
        public void PluginDrawsRelationLinesAndADoubleClickOnOneAsksToEditIt()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 4, 8);
                h.Plugin.CreateRelation("a", "b", 0);
                Rectangle a = h.Item("a").Bounds, b = h.Item("b").Bounds;
                // The point sits halfway between the right edges of a and b (less 5 pixels), 8
                // pixels into a's row, where the test expects the blue a-to-b relation line to
                // pass.
                Point onLine = new Point((a.Right + b.Right - 5) / 2, a.Y + 8);
                Assert.Equal(Color.FromArgb(0, 0, 255), h.Draw(h.Chart).GetPixel(onLine.X, onLine.Y));

                Harness.Raise(h.Chart, "OnMouseDown", Harness.Mouse(MouseButtons.Left, onLine, 2));
                h.Draw(h.Chart);
                // The edit request may only arrive after queued messages are handled, so events
                // are pumped until it is recorded or two seconds pass.
                Harness.Pump(() => h.Host.Calls.Contains("DoEditRelation(a,b,False)"));
                Assert.Contains("DoEditRelation(a,b,False)", h.Host.Calls);
            }
        }
    }
}
