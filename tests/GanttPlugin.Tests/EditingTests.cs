/*
 * Drives the table's in-place editing as a user would, by raising its protected mouse and key
 * handlers, and checks both the host's callbacks and the stored values. A double click on a cell
 * opens its editor, and Enter commits the text through OnCanEditItem and OnItemUpdating. Either
 * the host or the plug-in can stop an edit. The Officer column edits in a separate combo box
 * filled from the column's value list. A task name too long for its cell is shown as a tooltip
 * hint.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class EditingTests
    {
        /// <summary>
        /// Returns a point inside a cell. The x position starts after the task indent and adds the
        /// widths of every column left of the named one; the y position steps down one row height
        /// per row below the header. The +2 and +5 offsets keep the point off the cell borders.
        /// </summary>
        private static Point Cell(Harness h, string column, int row)
        {
            int x = h.Table.TaskIndent + 2;
            // A column key that is not in TaskColumns makes the index run past the list and throw.
            for (int i = 0; h.Table.TaskColumns[i].Key != column; i++)
                x += h.Table.TaskColumns[i].Width;
            return new Point(x, h.Chart.HeaderManager.Height + row * h.Chart.RowHeight + 5);
        }

        /// <summary>
        /// Opens the cell's editor with a double click, puts the text in the edit control and ends
        /// with the given key; callers pass Enter to commit.
        /// </summary>
        private static void Edit(Harness h, string column, int row, string text, Keys key)
        {
            Harness.Raise(h.Table, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Cell(h, column, row), 2));
            h.Table.EditControl.Text = text;
            Harness.Raise(h.Table.EditControl, "OnKeyDown", new KeyEventArgs(key));
        }

        [Fact]
        public void UserEditsACellAndTheHostHearsIt()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                Harness.Raise(h.Table, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Cell(h, "Text", 0), 2));
                Assert.True(h.Plugin.IsTableEditing());
                // The plain text editor is expected to limit input to 255 characters.
                Assert.Equal(255, ((TextBox)h.Table.EditControl).MaxLength);
                h.Table.EditControl.Text = "Dig";
                Harness.Raise(h.Table.EditControl, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.False(h.Plugin.IsTableEditing());
                Assert.Equal("Dig", h.Plugin.GetItemPropertyText("a", "Text"));
                // The filter keeps only item callbacks starting with On. The host must hear the
                // permission check, then the proposed value, then the update, in exactly that
                // order.
                Assert.Equal(new[] { "OnCanEditItem(a,Text)", "OnItemUpdating(a,Text,Dig)", "OnItemUpdated(a,0,Text)" },
                    h.Host.Calls.FindAll(c => c.StartsWith("On") && c.Contains("Item")));

                // Dates are typed as yyyy.MM.dd. Moving the start one day later also moves the
                // finish, so an update to PlanedFinish must be reported too.
                Edit(h, "StartDate", 0, Harness.Day.AddDays(1).ToString("yyyy.MM.dd"), Keys.Enter);
                Assert.Equal(Harness.Day.AddDays(1).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartDate"));
                Assert.Contains("OnItemUpdated(a,0,PlanedFinish)", h.Host.Calls);
            }
        }

        [Fact]
        public void HostOrUserCanStopAnEdit()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                // While CancelUpdating is set, committing with Enter must leave the name at the
                // Harness's "Task a".
                h.Host.CancelUpdating = true;
                Edit(h, "Text", 0, "Refused", Keys.Enter);
                Assert.Equal("Task a", h.Plugin.GetItemPropertyText("a", "Text"));
                h.Host.CancelUpdating = false;

                Harness.Raise(h.Table, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Cell(h, "Text", 0), 2));
                h.Table.EditControl.Text = "Dropped";
                // TableEditingCancel(false) must close the editor without storing the text
                // "Dropped".
                h.Plugin.TableEditingCancel(false);
                Assert.False(h.Plugin.IsTableEditing());
                Assert.Equal("Task a", h.Plugin.GetItemPropertyText("a", "Text"));

                // Once the host's Allow flag is off, a double click must not start editing.
                h.Host.Allow = false;
                Harness.Raise(h.Table, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Cell(h, "Text", 0), 2));
                Assert.False(h.Plugin.IsTableEditing());
            }
        }

        [Fact]
        public void OfficerColumnEditsInItsComboBox()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2, "", "Ivanov");
                Harness.Raise(h.Table, "OnMouseDown", Harness.Mouse(MouseButtons.Left, Cell(h, "Officer", 0), 2));
                ComboBox combo = h.Field<ComboBox>("cbOfficer");
                // This column edits in the plug-in's own combo box, not in the table's edit
                // control, so the plug-in reports that editing is under way while the table does
                // not.
                Assert.True(combo.Visible && h.Plugin.IsTableEditing() && !h.Table.IsEditing);
                // The entries are the names the Harness added to the Officer value list, in the
                // order they were added.
                Assert.Equal(new object[] { "Ivanov", "Petrov", "Sidorov", "Zimin" }, combo.Items.Cast<object>());
                combo.SelectedIndex = 3;
                Harness.Raise(combo, "OnKeyDown", new KeyEventArgs(Keys.Return));
                // The edit is expected to end only after focus returns to the table and queued
                // events have been pumped.
                h.Table.Focus();
                Harness.Pump();
                Assert.False(h.Plugin.IsTableEditing());
                // The stored value is the list item's value, not its shown name. The Harness
                // builds that value from the name's length and first letter, so Zimin (5 letters)
                // gives 5Z.
                Assert.Equal("5Z", h.Plugin.GetItemPropertyText("a", "Officer"));
                Assert.Contains("OnItemUpdated(a,0,Officer)", h.Host.Calls);
            }
        }

        [Fact]
        public void LongTaskNameShowsAsAHint()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 0, 2);
                // At 250 characters b's name overflows the Text column. a's short name in row 0
                // must not produce a hint.
                string longName = new string('x', 250);
                h.Plugin.SetItemName("b", longName);
                // Mono's ToolTip.Show puts the text in its own tooltip window
                Control window = (Control)typeof(ToolTip).GetField("tooltip_window", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(h.Field<ToolTip>("HintControl"));
                // Hovering row 0 must leave the tooltip window hidden; hovering row 1 must show it
                // with the whole long name as its text.
                Harness.Raise(h.Table, "OnMouseMove", Harness.Mouse(MouseButtons.None, Cell(h, "Text", 0)));
                Assert.False(window.Visible);
                Harness.Raise(h.Table, "OnMouseMove", Harness.Mouse(MouseButtons.None, Cell(h, "Text", 1)));
                Assert.True(window.Visible);
                Assert.Equal(longName, window.Text);
            }
        }
    }
}
