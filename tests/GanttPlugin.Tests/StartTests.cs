/*
 * Checks the plug-in right after the harness creates it: the table and the diagram are visible,
 * the view mode is 1, and the calendar answers true for (0, 1) and false for (0, 0).
 */
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class StartTests
    {
        [Fact]
        public void HostCreatesInitsAndShowsThePlugin()
        {
            using (Harness h = new Harness(true))
            {
                Assert.True(h.Table.Visible && h.Chart.Visible);
                Assert.Equal(1, h.Plugin.GetViewMode());
                Assert.True(h.Plugin.IsWorkDayInCalendar(0, 1));
                Assert.False(h.Plugin.IsWorkDayInCalendar(0, 0));
            }
        }
    }
}
