/*
 * Checks selection and focus as the host drives them: focusing an item, selecting by row or by
 * key, the item type of a selected milestone, multi-selection, and switching focus between the
 * table and the diagram.
 */
using Xunit;

namespace GanttPlugin.Tests
{
    public class SelectionTests
    {
        [Fact]
        public void HostSelectsItems()
        {
            using (Harness h = new Harness(true))
            {
                h.Plugin.AddColumn("Text", "Name", 7);
                h.Plugin.AddColumn("StartDate", "Start", 1);
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                h.Add("m", 2, 2);
                // A milestone reads back as item type 1 and a plain task as 0.
                h.Plugin.SetActionAsMilestone("m", true);

                h.Plugin.SetItemFocus("b");
                Assert.Equal(1, h.Plugin.GetSelectedRowIndex());
                Assert.Equal("b", h.Plugin.GetSelectedItemInDG());

                // Selecting a row by index also reports the Text column as the selected column.
                h.Plugin.SelectItemDGRow(2);
                Assert.Equal("m", h.Plugin.GetSelectedItemInDG());
                Assert.Equal(1, h.Plugin.GetSelectedItemTypeInDG());
                Assert.Equal("Text", h.Plugin.GetSelectedColumn());

                h.Plugin.SelectItemDG("a");
                Assert.Equal(0, h.Plugin.GetSelectedItemTypeInDG());
                Assert.Equal(1, h.Plugin.GetCountSelected());
                Assert.Equal("a", h.Plugin.GetSelectedItemByIndex(0));
                // AddToSelected appends b at index 1, and an index past the count gives an empty
                // string.
                h.Plugin.AddToSelected("b");
                Assert.Equal(2, h.Plugin.GetCountSelected());
                Assert.Equal("b", h.Plugin.GetSelectedItemByIndex(1));
                Assert.Equal("", h.Plugin.GetSelectedItemByIndex(2));
                // Adding b a second time takes it out of the selection again, leaving 1.
                h.Plugin.AddToSelected("b");
                Assert.Equal(1, h.Plugin.GetCountSelected());
                Assert.Contains("OnSelectedRowIndexChanged()", h.Host.Calls);
            }
        }

        [Fact]
        public void HostMovesTheFocus()
        {
            using (Harness h = new Harness(true))
            {
                h.Plugin.SetTableFocus();
                // Pump lets the focus change happen before it is read. The table and the diagram
                // never report focus at the same time.
                Harness.Pump();
                Assert.True(h.Plugin.IsTableFocused());
                Assert.False(h.Plugin.IsDiagramFocused());
                h.Plugin.SetDiagramFocus();
                Harness.Pump();
                Assert.True(h.Plugin.IsDiagramFocused());
                Assert.False(h.Plugin.IsTableFocused());
            }
        }
    }
}
