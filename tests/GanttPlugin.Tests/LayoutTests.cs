/*
 * Checks how the host and the user lay out the plug-in's table beside its diagram: table views,
 * the splitter position and dragging it, hiding the table, and a bottom warning label. Further
 * tests set time scales and check the shown range and the host's reports of it. They also cover
 * zooming and its limit, the extra header row for hours, and scrolling the rows one row height at
 * a time.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class LayoutTests
    {
        [Fact]
        public void HostAndUserLayOutTableAndDiagram()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                Panel panel = h.Field<Panel>("panelGantt"), splitter = h.Field<Panel>("panelSplitter");

                // View 1 reads back as view mode 3 and gives the table the whole panel width, less
                // one pixel.
                h.Plugin.SetTableView(1);
                Assert.Equal(3, h.Plugin.GetViewMode());
                Assert.Equal(panel.Width - 1, h.Table.Width);

                // View 2 reads back as view mode 1, with the table and the diagram side by side.
                h.Plugin.SetTableView(2);
                Assert.Equal(1, h.Plugin.GetViewMode());
                h.Plugin.SetSplitterPosition(300);
                Assert.Equal(300, h.Plugin.GetSplitterPosition());
                Assert.Equal(300, h.Table.Width);
                // The chart must start directly after the splitter, at the table width plus the
                // splitter width.
                Assert.Equal(300 + splitter.Width, h.Chart.Left);

                // after the drag both sides paint themselves whole
                Harness.Pump();
                bool tableWhole = false, chartWhole = false;
                // These handlers record whether any later paint covered each control's whole
                // client area, not just a strip of it.
                h.Table.Paint += (sender, e) => tableWhole |= e.ClipRectangle.Contains(h.Table.ClientRectangle);
                h.Chart.Paint += (sender, e) => chartWhole |= e.ClipRectangle.Contains(h.Chart.ClientRectangle);
                Harness.Raise(splitter, "OnMouseDown", Harness.Mouse(MouseButtons.Left, new System.Drawing.Point(2, 50)));
                // A left-button press on the splitter followed by a move must take the position
                // from 300 to 340 and resize the table to match.
                Harness.Raise(splitter, "OnMouseMove", Harness.Mouse(MouseButtons.Left, new System.Drawing.Point(splitter.Width / 2 + 40, 50)));
                Assert.Equal(340, h.Plugin.GetSplitterPosition());
                Assert.Equal(340, h.Table.Width);
                Harness.Pump(() => tableWhole && chartWhole);
                Assert.True(tableWhole && chartWhole);
                // A requested position of 5 must come back as 100.
                h.Plugin.SetSplitterPosition(5);
                Assert.Equal(100, h.Plugin.GetSplitterPosition());

                // View 0 hides the table and gives the chart the whole panel from x = 0.
                h.Plugin.SetTableView(0);
                Assert.False(h.Table.Visible);
                Assert.Equal(0, h.Chart.Left);
                Assert.Equal(panel.Width, h.Chart.Width);
                h.Plugin.SetTableView(1);
                Assert.True(h.Table.Visible);

                // With true as the second argument, the message label must become visible with the
                // given text.
                h.Plugin.SetDiagramWarningMessage("Weekend!", true);
                Label message = h.Field<Label>("lbDiagramBottomMessage");
                Assert.True(message.Visible);
                Assert.Equal("Weekend!", message.Text);
            }
        }

        [Fact]
        public void HostSetsTheTimeScaleAndHearsWhenTheShownRangeChanges()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 5, 9);
                double start, end;
                // Scales 0 and 1 are expected to show 1 day and 7 days, both starting at Day.
                int[] days = { 1, 7 };
                for (int interval = 0; interval < 2; interval++)
                {
                    h.Plugin.SetTimeInterval(interval);
                    h.Plugin.GetGanttDateRange(out start, out end);
                    Assert.Equal(Harness.Day.ToOADate(), start);
                    Assert.Equal(Harness.Day.AddDays(days[interval]).ToOADate(), end);
                    h.Plugin.RefreshAll();
                    // After RefreshAll, the last thing the host heard must be the current scale.
                    Assert.Equal("OnDateTimeIntervalChanged(" + interval + ")", h.Host.Calls[h.Host.Calls.Count - 1]);
                }
                // Scales 2, 3 and 4 must put the end one month, three months and one year after
                // Day.
                h.Plugin.SetTimeInterval(2);
                Assert.Equal(Harness.Day.AddMonths(1).ToOADate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.SetTimeInterval(3);
                Assert.Equal(Harness.Day.AddMonths(3).ToOADate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.SetTimeInterval(4);
                Assert.Equal(Harness.Day.AddYears(1).ToOADate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.RepaintGantt();
                // The report for scale 4 may only come through the message loop, so events are
                // pumped until it is recorded.
                Harness.Pump(() => h.Host.Calls.Contains("OnDateTimeIntervalChanged(4)"));
                Assert.Contains("OnDateTimeIntervalChanged(4)", h.Host.Calls);
                // Scale -1 must show a range that contains the current time.
                h.Plugin.SetTimeInterval(-1);
                Assert.InRange(DateTime.Now.ToOADate(), h.Plugin.GetDiagramStartDate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.SelectItemDG("b");
                h.Plugin.SetTimeInterval(0);
                // With b selected, scale 0 must start the range at b's start, Day+5.
                Assert.Equal(Harness.Day.AddDays(5).ToOADate(), h.Plugin.GetDiagramStartDate());

                h.Plugin.SetGanttMaxMinDateRange();
                Assert.Equal(Harness.Day.AddDays(-1).ToOADate(), h.Plugin.GetDiagramStartDate());
                // The tasks run from Day (a) to Day+9 (b), and the expected range Day-1 to Day+10
                // adds one day on each side.
                Assert.Equal(Harness.Day.AddDays(10).ToOADate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.ZoomIn();
                // The span is 11 days, so one zoom-in step moves the start forward a quarter of it
                // (2.75 days), to Day+1.75; zooming out must restore the end at Day+10.
                Assert.Equal(Harness.Day.AddDays(1.75).ToOADate(), h.Plugin.GetDiagramStartDate(), 6);
                h.Plugin.ZoomOut();
                Assert.Equal(Harness.Day.AddDays(10).ToOADate(), h.Plugin.GetDiagramEndDate(), 6);
                Assert.False(h.Plugin.IsMaxZoom());
                h.Plugin.SetDiagramEndDate(Harness.Day.AddYears(8).ToOADate());
                // An eight-year range counts as the largest zoom, so zooming out afterwards must
                // leave the end unchanged.
                Assert.True(h.Plugin.IsMaxZoom());
                h.Plugin.ZoomOut();
                Assert.Equal(Harness.Day.AddYears(8).ToOADate(), h.Plugin.GetDiagramEndDate());
                h.Plugin.EnableZoom(true);

                int header = h.Chart.HeaderManager.Height;
                h.Plugin.ShowHours(true);
                // Showing hours must add 20 pixels to the diagram header.
                Assert.Equal(header + 20, h.Chart.HeaderManager.Height);
                h.Plugin.ShowWeeks(true);
            }
        }

        [Fact]
        public void HostScrollsRows()
        {
            using (Harness h = new Harness(true))
            {
                for (int i = 0; i < 40; i++)
                    h.Add("t" + i, 0, 2);
                h.Plugin.SelectItemDGRow(3);
                h.Plugin.ScrollDown();
                // With 40 rows the diagram can scroll. One step down shifts it by one row height
                // (the offset goes negative), and the selected row index then reads -1.
                Assert.Equal(-h.Chart.RowHeight, h.Chart.ScrollOffsetY);
                Assert.Equal(-1, h.Plugin.GetSelectedRowIndex());
                h.Plugin.ScrollUp();
                h.Plugin.ScrollUp();
                // Two steps up from one row down must stop at offset 0.
                Assert.Equal(0, h.Chart.ScrollOffsetY);
            }
        }
    }
}
