/*
 * Feeds key presses to the plug-in, mostly through its protected OnKeyDown and OnKeyUp. Each test
 * checks which host callbacks a key raises and how the selection, the item counts or the shown
 * date range change. Insert and Shift+Insert create an item, at the top level or under the
 * selected item, and only while the host allows it. Other shortcuts map to delete, level changes,
 * filtering and relation requests. Plus and minus zoom the diagram, the arrows move the selected
 * row within its bounds, and raw key messages sent to the table reach the plug-in.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class KeyTests
    {
        private static void Down(Harness h, Keys keys) { Harness.Raise(h.Plugin, "OnKeyDown", new KeyEventArgs(keys)); }

        private static void Up(Harness h, Keys keys) { Harness.Raise(h.Plugin, "OnKeyUp", new KeyEventArgs(keys)); }

        [Fact]
        public void KeysReachTheHost()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);

                // Insert acts on key up. It must add a third task and select it, at row index 2.
                Up(h, Keys.Insert);
                Assert.Contains("DoCreateNewAction()", h.Host.Calls);
                Assert.Equal(3, h.Plugin.GetTasksCount());
                Assert.Equal(2, h.Plugin.GetSelectedRowIndex());
                h.Plugin.SelectItemDG("a");
                // With a selected, Shift+Insert passes a's key, and the new item lands under a,
                // which makes a the only group.
                Up(h, Keys.Insert | Keys.Shift);
                Assert.Contains("DoCreateNewAction(a)", h.Host.Calls);
                Assert.Equal(1, h.Plugin.GetGroupsCount());
                h.Host.Allow = false;
                Up(h, Keys.Insert);
                // After the refused Insert only the two earlier creation calls are recorded, and
                // the count stays at 4: three tasks plus the group a.
                Assert.Equal(2, h.Host.Calls.FindAll(c => c.StartsWith("DoCreateNewAction")).Count);
                Assert.Equal(4, h.Plugin.GetTasksCount() + h.Plugin.GetGroupsCount());
                h.Host.Allow = true;

                Up(h, Keys.F2);
                Assert.Contains("DoEditValue()", h.Host.Calls);
                Assert.Equal("Text", h.Plugin.GetSelectedColumn());
                Down(h, Keys.Delete);
                Down(h, Keys.Left | Keys.Alt | Keys.Shift);
                Down(h, Keys.Right | Keys.Alt | Keys.Shift);
                Down(h, Keys.F | Keys.Control);
                h.Plugin.SelectItemDG("b");
                Down(h, Keys.L | Keys.Alt);
                h.Plugin.AddToSelected("a");
                Down(h, Keys.L | Keys.Alt);
                // Because && binds tighter than ||, the filter drops creation and edit calls but
                // keeps filter notices. Alt+L yields only one DoCreateRelation: the first press
                // has just b selected, the second has both a and b.
                Assert.Equal(new[] { "DoDeleteItem()", "DoIncLevel()", "DoDecLevel()", "OnFilterTextChanged(%Ctrl+F%)", "DoCreateRelation()" },
                    h.Host.Calls.FindAll(c => c.StartsWith("Do") && !c.StartsWith("DoCreateNew") && !c.StartsWith("DoEdit") || c.StartsWith("OnFilter")));
            }
        }

        [Fact]
        public void PlusMinusZoomAndUpDownMoveTheRow()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                Down(h, Keys.Add);
                // The shown range Day-1 to Day+20 spans 21 days. One zoom-in step must move the
                // start forward by a quarter of that span (5.25 days), to Day+4.25; zooming out
                // then brings the end back to Day+20. Both checks compare to 6 decimal places.
                Assert.Equal(Harness.Day.AddDays(4.25).ToOADate(), h.Plugin.GetDiagramStartDate(), 6);
                Down(h, Keys.Subtract);
                Assert.Equal(Harness.Day.AddDays(20).ToOADate(), h.Plugin.GetDiagramEndDate(), 6);

                h.Plugin.SelectItemDGRow(0);
                h.Plugin.SetDiagramFocus();
                Down(h, Keys.Down);
                Assert.Equal(1, h.Plugin.GetSelectedRowIndex());
                // Down on the last row (index 1) must leave the selection there.
                Down(h, Keys.Down);
                Assert.Equal(1, h.Plugin.GetSelectedRowIndex());
                Down(h, Keys.Up);
                Assert.Equal(0, h.Plugin.GetSelectedRowIndex());
            }
        }

        [Fact]
        public void KeyTypedInTheTableGoesThroughThePluginFirst()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                h.Plugin.SelectItemDGRow(0);
                h.Plugin.SetTableFocus();
                Harness.Pump();
                // Each key is sent to the table's WndProc as a raw window message with the key
                // code in wParam, which is the route a real key press takes, instead of calling
                // protected handlers.
                MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (Keys key in new[] { Keys.Down, Keys.Down, Keys.Delete })
                    wndProc.Invoke(h.Table, new object[] { Message.Create(h.Table.Handle, 0x100, (IntPtr)key, IntPtr.Zero) });
                // Two Downs from row 0 must stop at the last row (1), and Delete must reach the
                // host as DoDeleteItem.
                Assert.Equal(1, h.Plugin.GetSelectedRowIndex());
                Assert.Contains("DoDeleteItem()", h.Host.Calls);
            }
        }
    }
}
