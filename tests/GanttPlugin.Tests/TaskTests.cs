/*
 * Checks how the host builds and changes the task tree: adding tasks and children, counts and row
 * order, deleting by key or by record id, and moving to another parent. It also checks how a task
 * that receives a child turns into a group. The asserts show that a group's dates follow its
 * children and that the host hears these changes through OnItemUpdated.
 */
using System;
using System.Linq;
using Xunit;

namespace GanttPlugin.Tests
{
    public class TaskTests
    {
        [Fact]
        public void HostBuildsTasksAndGroups()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                // Adding c under a turns a into a group, so the counts become 3 tasks (b, c, d)
                // and 1 group (a).
                h.Add("c", 2, 5, "a");
                h.Add("d", 3, 4, "a");
                // Children's dates change a's start and finish, and the host is told about both.
                Assert.Contains("OnItemUpdated(a,0,StartDate)", h.Host.Calls);
                Assert.Contains("OnItemUpdated(a,0,PlanedFinish)", h.Host.Calls);

                Assert.Equal(3, h.Plugin.GetTasksCount());
                Assert.Equal(1, h.Plugin.GetGroupsCount());
                Assert.True(h.Plugin.IsItemExists("a") && h.Plugin.IsActionExist("c"));
                Assert.False(h.Plugin.IsItemExists("z"));
                // Task index 0 is b, because a is now a group.
                Assert.Equal("b", h.Plugin.GetTaskByIndex(0));
                Assert.Equal("a", h.Plugin.GetItemParentKey("d"));
                Assert.Equal("", h.Plugin.GetItemParentKey("b"));

                // rows: top-level tasks, then groups with their children right under them
                Assert.Equal(new[] { "b", "a", "c", "d" }, new[] { 0, 1, 2, 3 }.Select(r => h.Plugin.GetItemKeyByRow(r)));
                Assert.Equal(2, h.Plugin.GetItemRowIndex("c"));
                // Four rows give 3 here, and an empty chart gives -1 after Clear.
                Assert.Equal(3, h.Plugin.GetTableRowCount());
                Assert.True(h.Plugin.IsItemVisible("d"));

                h.Plugin.Clear();
                Assert.Equal(0, h.Plugin.GetTasksCount() + h.Plugin.GetGroupsCount());
                Assert.False(h.Plugin.IsItemExists("a"));
                Assert.Equal(-1, h.Plugin.GetTableRowCount());
            }
        }

        [Fact]
        public void HostDeletesAndMovesItems()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                h.Add("c", 2, 5, "a");
                h.Add("d", 0, 1);

                h.Plugin.DeleteItem("d");
                Assert.False(h.Plugin.IsItemExists("d"));

                // Calls is cleared so that only what the move reports is checked.
                h.Host.Calls.Clear();
                h.Plugin.MoveToNewParent("b", "a");
                Assert.Equal("a", h.Plugin.GetItemParentKey("b"));
                // Taking in b changes a's finish, which the host must hear about.
                Assert.Contains("OnItemUpdated(a,0,PlanedFinish)", h.Host.Calls);
                h.Plugin.MoveToNewParent("b", "");
                Assert.Equal("", h.Plugin.GetItemParentKey("b"));

                Assert.False(h.Plugin.IsGroupWithoutChilds("a"));
                // Deleting c by its record id leaves a with no children. IsGroupWithoutChilds then
                // answers true for a, while IsItemExists answers false.
                h.Plugin.DeleteItemByRecordID("rec-c");
                Assert.False(h.Plugin.IsItemExists("c"));
                Assert.True(h.Plugin.IsGroupWithoutChilds("a"));
                Assert.False(h.Plugin.IsItemExists("a"));

                // a deleted group's children move up to its parent
                h.Add("g", 0, 9);
                h.Add("s", 1, 5, "g");
                h.Add("e", 2, 3, "s");
                // Deleting s moves e up under g, and e takes the row right after g.
                h.Plugin.DeleteItem("s");
                Assert.Equal("g", h.Plugin.GetItemParentKey("e"));
                Assert.True(h.Plugin.IsItemVisible("e"));
                Assert.Equal(h.Plugin.GetItemRowIndex("g") + 1, h.Plugin.GetItemRowIndex("e"));
            }
        }

        [Fact]
        public void TaskThatGetsAChildBecomesAGroupKeepingItsKeyAndProperties()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Plugin.SetItemPropertyText("a", "Note", "keep me");
                h.Plugin.SetItemPropertyDateTime("a", "Deadline", Harness.Day.AddDays(9).ToOADate());
                // Adding a child turns a into a GroupItem but keeps its key, its Note, its record
                // id and its Deadline.
                h.Add("c", 3, 6, "a");

                Assert.IsType<KS.Gantt.GroupItem>(h.Item("a"));
                Assert.Equal("keep me", h.Plugin.GetItemPropertyText("a", "Note"));
                Assert.Equal("rec-a", h.Plugin.GetItemPropertyText("a", "recordid"));
                Assert.Equal(Harness.Day.AddDays(9).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "Deadline"));
                // The group's dates now come from its child, days 3 to 6, replacing a's own days 0
                // to 2.
                Assert.Equal(Harness.Day.AddDays(3).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartDate"));
                Assert.Equal(Harness.Day.AddDays(6).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "PlanedFinish"));
            }
        }

        [Fact]
        public void DeleteItemByRecordIdIgnoresCaseForTasksAndGroups()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 1, 3);
                h.Add("c", 2, 5, "b");
                // Record ids match whatever their case. Deleting group b also lifts its child c to
                // the top level at row 0.
                h.Plugin.DeleteItemByRecordID("REC-A");
                h.Plugin.DeleteItemByRecordID("Rec-B");
                Assert.False(h.Plugin.IsItemExists("a"));
                Assert.False(h.Plugin.IsItemExists("b"));
                Assert.True(h.Plugin.IsItemExists("c"));
                Assert.Equal("", h.Plugin.GetItemParentKey("c"));
                Assert.Equal(0, h.Plugin.GetItemRowIndex("c"));
            }
        }
    }
}
