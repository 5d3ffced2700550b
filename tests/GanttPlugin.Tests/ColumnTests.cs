/*
 * Checks the plug-in's column methods: the type number given to AddColumn picks the edit type, and
 * a duplicate key gives an empty string. Widths, visibility and the short and long column lists
 * are read back by key. Value lists map stored values to display texts.
 */
using KS.Gantt;
using Xunit;

namespace GanttPlugin.Tests
{
    public class ColumnTests
    {
        [Fact]
        public void HostAddsAndShapesColumns()
        {
            using (Harness h = new Harness())
            {
                string[] keys = { "id", "StartDate", "StartTime", "Done", "Officer", "PercentDone", "Duration", "Text" };
                // Type numbers 0 to 7 index both keys and edits; AddColumn answers with the key it
                // added.
                for (int type = 0; type < keys.Length; type++)
                    Assert.Equal(keys[type], h.Plugin.AddColumn(keys[type], "caption " + type, type));
                Assert.Equal("", h.Plugin.AddColumn("Text", "again", 7));

                GanttEditTypes[] edits = { GanttEditTypes.None, GanttEditTypes.DateEditor, GanttEditTypes.TimeEditor, GanttEditTypes.CheckBoxEditor,
                    GanttEditTypes.ComboBoxEditor, GanttEditTypes.NumberEditor, GanttEditTypes.DurationEditor, GanttEditTypes.TextEditor };
                for (int type = 0; type < keys.Length; type++)
                    Assert.Equal(edits[type], h.Table.TaskColumns.ColumnByKey(keys[type]).EditType);
                Assert.False(h.Table.TaskColumns.ColumnByKey("id").CanEdit);
                Assert.Equal(150, h.Plugin.GetColumnWidth("Text"));
                Assert.Equal(105, h.Plugin.GetColumnWidth("Done"));

                // The width read back is the last argument, 60.
                h.Plugin.SetColumnParams(0, "Done", false, false, 20, 60);
                Assert.Equal(60, h.Plugin.GetColumnWidth("Done"));
                h.Plugin.SetColumnWidth("Done", 70);
                Assert.Equal(70, h.Plugin.GetColumnWidth("Done"));

                h.Plugin.SetColumnVisible("Officer", false);
                Assert.False(h.Plugin.GetColumnVisible("Officer"));
                // The long list shows the hidden "Officer" again; the short list hides "id" and
                // "PercentDone" but keeps "Officer".
                h.Plugin.SetLongColumnList();
                Assert.True(h.Plugin.GetColumnVisible("Officer"));
                h.Plugin.SetShortColumnList();
                Assert.False(h.Plugin.GetColumnVisible("id"));
                Assert.True(h.Plugin.GetColumnVisible("Officer"));
                Assert.False(h.Plugin.GetColumnVisible("PercentDone"));
            }
        }

        [Fact]
        public void ColumnValueListsMapValuesToTexts()
        {
            using (Harness h = new Harness())
            {
                h.Plugin.AddColumn("Officer", "Officer", 4);
                // Each item is a text followed by its value. Position 1 gives the second text, and
                // a lookup by the unknown value "9" gives "". A lookup by "7" also gives "" once
                // the list is cleared.
                h.Plugin.AddColumnValueListItem(0, "Officer", "Ivanov", "7");
                h.Plugin.AddColumnValueListItem(0, "Officer", "Petrov", "8");
                Assert.Equal("Petrov", h.Plugin.GetColumnValueListDataString(0, "Officer", 1));
                Assert.Equal("Ivanov", h.Plugin.GetColumnListDataString("Officer", "7"));
                Assert.Equal("", h.Plugin.GetColumnListDataString("Officer", "9"));
                h.Plugin.ClearColumnValueList(0, "Officer");
                Assert.Equal("", h.Plugin.GetColumnListDataString("Officer", "7"));
            }
        }
    }
}
