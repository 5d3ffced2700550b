/*
 * Drives the diagram with raised mouse events and checks the order of host callbacks and the dates
 * that result. A click selects a bar, and a right press asks the host for its popup menu. A drag
 * moves or resizes a bar by whole days once the host agrees, a refused drag changes nothing, and a
 * group bar can only be selected. Right-button release in the table, the wheel, the bar tooltip
 * and keeping the scroll across a zoom are checked as well.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class MouseTests
    {
        // What the host heard, less the shown range's changes that painting reports.
        private static string[] Heard(Harness h)
        {
            return h.Host.Calls.FindAll(c => !c.StartsWith("OnDateTimeIntervalChanged")).ToArray();
        }

        /// <summary>
        /// Sends a left-button press, a single move and a release at the target, which is the
        /// smallest sequence the chart treats as a drag.
        /// </summary>
        private static void Drag(Harness h, Point from, Point to)
        {
            Harness.Raise(h.Chart, "OnMouseDown", Harness.Mouse(MouseButtons.Left, from));
            Harness.Raise(h.Chart, "OnMouseMove", Harness.Mouse(MouseButtons.Left, to));
            Harness.Raise(h.Chart, "OnMouseUp", Harness.Mouse(MouseButtons.Left, to));
        }

        [Fact]
        public void UserClicksAndDragsBars()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 4, 6);
                Rectangle a = h.Item("a").Bounds;
                // a spans two days, so half its width in pixels is one day.
                int day = a.Width / 2;

                Harness.Raise(h.Chart, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Harness.Middle(a)));
                Harness.Raise(h.Chart, "OnMouseUp", Harness.Mouse(MouseButtons.Left, Harness.Middle(a)));
                Assert.True(h.Chart.Focused);
                // A single click must produce a selection callback, then a selection-changed
                // notice, then mouse-up, in that order.
                Assert.Equal(new[] { "OnDiagramTaskSelected(a)", "OnDiagramSelectionChanged()", "OnDiagramMouseUp(1)" }, Heard(h));
                Harness.Raise(h.Chart, "OnMouseDown", Harness.Mouse(MouseButtons.Right, Harness.Middle(h.Item("b").Bounds)));
                // A right press on b must request b's popup menu.
                Assert.Contains("OnPopupMenuGanntItem(False,b)", h.Host.Calls);

                h.Host.Calls.Clear();
                // Dragging a's middle two days to the right must move its start to Day+2. The host
                // is asked OnCanMovingItems before both dates are updated, and afterwards hears
                // OnSomeItemsMouseEdited.
                Drag(h, Harness.Middle(a), Harness.Middle(a) + new Size(2 * day, 0));
                Assert.Equal(Harness.Day.AddDays(2).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartDate"));
                Assert.Equal(new[] { "OnDiagramTaskSelected(a)", "OnDiagramSelectionChanged()", "OnCanMovingItems()", "OnItemUpdated(a,0,StartDate)",
                    "OnItemUpdated(a,0,PlanedFinish)", "OnSomeItemsMouseEdited()", "OnDiagramMouseUp(1)" }, Heard(h));

                a = h.Item("a").Bounds;
                // Grabbing the bar's last pixel resizes it instead of moving it: one day to the
                // right takes the finish from Day+4 to Day+5, and the start stays at Day+2.
                Drag(h, new Point(a.Right - 1, a.Y + 5), new Point(a.Right - 1 + day, a.Y + 5));
                Assert.Contains("OnCanResizingItems()", h.Host.Calls);
                Assert.Equal(Harness.Day.AddDays(2).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartDate"));
                Assert.Equal(Harness.Day.AddDays(5).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "PlanedFinish"));

                h.Host.Allow = false;
                // With Allow off, a three-day drag must leave the start at Day+2.
                Drag(h, Harness.Middle(a), Harness.Middle(a) + new Size(3 * day, 0));
                Assert.Equal(Harness.Day.AddDays(2).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartDate"));

                // a group's bar spans its children: a press selects it, a drag changes nothing
                h.Host.Allow = true;
                // Adding c under b makes b a group.
                h.Add("c", 1, 3, "b");
                h.Host.Calls.Clear();
                Drag(h, Harness.Middle(h.Item("b").Bounds), Harness.Middle(h.Item("b").Bounds) + new Size(2 * day, 0));
                Assert.Equal("b", h.Plugin.GetSelectedItemByIndex(0));
                // Apart from selecting b, the drag must raise no permission, update or edit
                // callback.
                Assert.DoesNotContain(h.Host.Calls, c => c.StartsWith("OnCan") || c.StartsWith("OnItemUpdated") || c.StartsWith("OnSomeItems"));
            }
        }

        [Fact]
        public void MouseUpWheelAndTooltip()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                Harness.Raise(h.Table, "OnMouseUp", Harness.Mouse(MouseButtons.Right, new Point(20, 5)));
                Harness.Raise(h.Chart, "OnMouseWheel", Harness.Mouse(MouseButtons.None, new Point(20, 60), 0, -120));
                // The table's right-button release and the chart's wheel, with its delta, must
                // both reach the host, and nothing else may be heard.
                Assert.Equal(new[] { "OnDataGridMouseUp(2,True)", "DoMouseWheel(-120)" }, Heard(h));

                Harness.Raise(h.Chart, "OnMouseMove", Harness.Mouse(MouseButtons.None, Harness.Middle(h.Item("a").Bounds)));
                ToolTip tip = (ToolTip)typeof(KS.Gantt.Gantt).GetField("toolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Chart);
                // The bar tooltip is expected to show the name, then the start and end in short
                // date format, then the Duration_ text from the Harness, each on its own line.
                Assert.Equal("Task a\n" + Harness.Day.ToShortDateString() + " - " + Harness.Day.AddDays(2).ToShortDateString() + "\n2 d", tip.GetToolTip(h.Chart));

                // a zoom keeps the rows where the wheel scrolled them
                for (int i = 0; i < 20; i++)
                    h.Add("t" + i, 0, 2);
                Harness.Raise(h.Chart, "OnMouseWheel", Harness.Mouse(MouseButtons.None, new Point(20, 60), 0, -120));
                h.Plugin.ZoomIn();
                // With 21 rows, one wheel step scrolls down by one row height, and ZoomIn must
                // keep that offset.
                Assert.Equal(-h.Chart.RowHeight, h.Chart.ScrollOffsetY);
            }
        }
    }
}
