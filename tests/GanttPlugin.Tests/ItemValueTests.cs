/*
 * Sets item values through the plug-in's host-facing methods and reads them back, with no form
 * shown. It checks text, boolean and date properties, looked up both by key and by task index. A
 * percent set as 75 must read back as 0.75 on the main chart and on the GanttDMoney chart. Other
 * tests cover how a bar's finish follows FactEndTime, how a group's percent comes from its
 * children, and the range kept for priority and status.
 */
using KS.Gantt;
using Xunit;

namespace GanttPlugin.Tests
{
    public class ItemValueTests
    {
        [Fact]
        public void HostSetsAndReadsItemValues()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Plugin.SetItemPropertyText("a", "Text", "Renamed");
                h.Plugin.SetItemPropertyText("a", "PercentDone", "40");
                h.Plugin.SetItemPropertyText("a", "Comment", "note");
                h.Plugin.SetItemPropertyBoolean("a", "Done", true);
                Assert.Equal("Renamed", h.Plugin.GetItemPropertyText("a", "Text"));
                Assert.Equal("40", h.Plugin.GetItemPropertyText("a", "PercentDone"));
                // Row index 0 reaches the same task as key "a", since it is the only task added.
                Assert.Equal("note", h.Plugin.GetTaskPropertyTextByIndex(0, "Comment"));
                Assert.True(h.Plugin.GetItemPropertyBoolean("a", "Done"));
                // A boolean property that was never set reads as false.
                Assert.False(h.Plugin.GetItemPropertyBoolean("a", "Other"));

                h.Plugin.SetItemName("a", "Named");
                Assert.Equal("Named", h.Plugin.GetTaskPropertyTextByIndex(0, "Text"));
                h.Plugin.SetTaskPercentDone("a", 75);
                // SetTaskPercentDone takes a whole percent, but GetTaskPercentDone returns a
                // fraction, so 75 reads back as 0.75.
                Assert.Equal(0.75, h.Plugin.GetTaskPercentDone("a"));
                // The value must also reach the item with the same key on the second chart,
                // GanttDMoney.
                Assert.Equal(0.75, ((TaskItem)h.Plugin.GetItemByID(h.Field<Gantt>("GanttDMoney"), "a")).PercentDone);

                h.Plugin.SetItemPropertyDateTime("a", "StartDate", Harness.Day.AddDays(1).ToOADate());
                h.Plugin.SetItemPropertyDateTime("a", "PlanedFinish", Harness.Day.AddDays(4).ToOADate());
                h.Plugin.SetItemPropertyDateTime("a", "Checked", Harness.Day.AddDays(3).ToOADate());
                // The StartDate that was set here must read back under the StartTime name as well.
                Assert.Equal(Harness.Day.AddDays(1).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "StartTime"));
                Assert.Equal(Harness.Day.AddDays(4).ToOADate(), h.Plugin.GetTaskPropertyDateTimeByIndex(0, "PlanedFinish"));
                Assert.Equal(Harness.Day.AddDays(3).ToOADate(), h.Plugin.GetTaskPropertyDateTimeByIndex(0, "Checked"));
            }
        }

        [Fact]
        public void BarEndsAtTheLaterOfPlanedFinishAndFactEndTime()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                // The planned finish is Day+2 and FactEndTime is set to Day+5, so PlanedFinish
                // must now read Day+5.
                h.Plugin.SetItemPropertyDateTime("a", "FactEndTime", Harness.Day.AddDays(5).ToOADate());
                Assert.Equal(Harness.Day.AddDays(5).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "PlanedFinish"));
                h.Plugin.SetItemPropertyDateTime("a", "PlanedFinish", Harness.Day.AddDays(7).ToOADate());
                Assert.Equal(Harness.Day.AddDays(7).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "PlanedFinishTime"));
                // A planned finish of Day+7 wins over the fact end. Setting it back to Day+3 still
                // reads Day+5, so the reported finish is the later of the two dates.
                h.Plugin.SetItemPropertyDateTime("a", "PlanedFinish", Harness.Day.AddDays(3).ToOADate());
                Assert.Equal(Harness.Day.AddDays(5).ToOADate(), h.Plugin.GetItemPropertyDateTime("a", "PlanedFinish"));
            }
        }

        [Fact]
        public void GroupPercentDoneIsTheMeanOfItsChildren()
        {
            using (Harness h = new Harness())
            {
                // g holds t1 and the subgroup s; s holds t2 and t3.
                h.Add("g", 0, 9);
                h.Add("t1", 0, 2, "g");
                h.Add("s", 0, 9, "g");
                h.Add("t2", 0, 2, "s");
                h.Add("t3", 0, 2, "s");
                h.Plugin.SetItemPropertyText("t1", "PercentDone", "100");
                h.Plugin.SetItemPropertyText("t2", "PercentDone", "50");
                h.Plugin.SetItemPropertyText("t3", "PercentDone", "0");
                // s is the mean of t2 and t3: (50 + 0) / 2 = 25. g is the mean of its direct
                // children t1 and s: (100 + 25) / 2 = 62.5, which differs from the mean over all
                // three tasks (50).
                Assert.Equal("25", h.Plugin.GetItemPropertyText("s", "PercentDone"));
                Assert.Equal("62.5", h.Plugin.GetItemPropertyText("g", "PercentDone"));
            }
        }

        [Fact]
        public void HostSetsTaskAttributes()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                // A new task starts with priority 2 and status 0.
                Assert.Equal(2, h.Plugin.GetPriority("a"));
                Assert.Equal(0, h.Plugin.GetTaskStatus("a"));
                for (int i = 0; i < 5; i++)
                {
                    h.Plugin.SetPriority("a", i);
                    h.Plugin.SetTaskStatus("a", i);
                    Assert.Equal(i, h.Plugin.GetPriority("a"));
                    Assert.Equal(i, h.Plugin.GetTaskStatus("a"));
                }
                // Values 0 to 4 are kept as set. After 9 the priority reads back as 2, not as the
                // previous 4.
                h.Plugin.SetPriority("a", 9);
                Assert.Equal(2, h.Plugin.GetPriority("a"));

                // Type code 2 is expected to give FixedUnits.
                h.Plugin.SetTaskType("a", 2);
                Assert.Equal(TaskItem.TaskTypes.FixedUnits, ((TaskItem)h.Item("a")).TaskType);

                h.Plugin.SetActionAsMilestone("a", true);
                Assert.Equal(GanttItemType.Milestone, h.Item("a").ItemType);
                Assert.True(h.Plugin.GetItemPropertyBoolean("a", "IsMilestone"));
            }
        }
    }
}
