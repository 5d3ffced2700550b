/*
 * Checks the find box text and the filters that hide rows: the done-task view, sorting, and
 * FindByText. FindByText returns the matching key and hides every row that neither matches nor
 * holds a match.
 */
using Xunit;

namespace GanttPlugin.Tests
{
    public class SearchTests
    {
        [Fact]
        public void HostSearchesFiltersAndSorts()
        {
            using (Harness h = new Harness(true))
            {
                h.Plugin.SetFindText("road");
                Assert.Equal("road", h.Plugin.GetFindText());
                // Null puts back the default gray text. SetGrayTextFinder replaces that text, and
                // GetFindText then returns it.
                h.Plugin.SetFindText(null);
                Assert.Equal("Поиск", h.Plugin.GetFindText());
                h.Plugin.SetGrayTextFinder("Find");
                Assert.Equal("Find", h.Plugin.GetFindText());
                // the find box sits in a panel that the designer hides
                h.Plugin.SetFindTextFocus();
                Assert.False(h.Plugin.IsFindTextFocused());

                h.Add("a", 0, 2);
                h.Add("b", 0, 2);
                // PercentDone 100 makes a a done task, so hiding done tasks hides it.
                h.Plugin.SetItemPropertyText("a", "PercentDone", "100");
                h.Plugin.SetDoneTasksView(false);
                Assert.False(h.Plugin.IsItemVisible("a"));
                h.Plugin.SortTasksBy(1);
                Assert.Equal("b", h.Plugin.GetTaskByIndex(0));
                h.Plugin.SetDoneTasksView(true);
                Assert.True(h.Plugin.IsItemVisible("a"));

                // The search ignores case. Besides returning b, it also hides a, even though done
                // tasks are shown again.
                Assert.Equal("b", h.Plugin.FindByText("TASK B"));
                Assert.False(h.Plugin.IsItemVisible("a"));
                // With no match the result is empty and every row, b included, is hidden.
                Assert.Equal("", h.Plugin.FindByText("nothing"));
                Assert.False(h.Plugin.IsItemVisible("b"));
            }
        }

        [Fact]
        public void FindByTextKeepsTheParentsOfAMatch()
        {
            using (Harness h = new Harness(true))
            {
                h.Add("g", 0, 9);
                h.Add("s", 0, 9, "g");
                h.Add("hit", 0, 2, "s");
                h.Add("miss", 0, 2, "s");
                h.Add("other", 0, 2);
                h.Plugin.SetItemName("hit", "Pour the concrete");
                // The match keeps its whole parent chain visible, g and s, while its sibling and
                // the other top-level task are hidden.
                Assert.Equal("hit", h.Plugin.FindByText("concrete"));
                Assert.True(h.Plugin.IsItemVisible("g") && h.Plugin.IsItemVisible("s") && h.Plugin.IsItemVisible("hit"));
                Assert.False(h.Plugin.IsItemVisible("miss") || h.Plugin.IsItemVisible("other"));
                // Only the three visible rows have keys, so row 3 gives an empty string.
                Assert.Equal(new[] { "g", "s", "hit", "" }, new[] { h.Plugin.GetItemKeyByRow(0), h.Plugin.GetItemKeyByRow(1), h.Plugin.GetItemKeyByRow(2), h.Plugin.GetItemKeyByRow(3) });
            }
        }
    }
}
