/*
 * Checks task relations from the host's side: creating one, reading its type, count and
 * parameters, following previous and next tasks, replacing a relation, and deleting one or all.
 * The asserts show that a pair of tasks keeps a single relation, whichever order the keys are
 * given in.
 */
using Xunit;

namespace GanttPlugin.Tests
{
    public class RelationTests
    {
        [Fact]
        public void HostCreatesAndReadsRelations()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 3, 5);
                // A relation from a to b with type 0 is counted on b, and a becomes b's previous
                // task.
                h.Plugin.CreateRelation("a", "b", 0);
                Assert.Equal(0, h.Plugin.GetRelationType("a", "b"));
                Assert.Equal(1, h.Plugin.GetRelationTaskCount("b"));
                string from;
                int type;
                bool soft;
                // Index 0 yields from "a", type 0 and soft true. Index 1 lies past the count, so
                // the call returns false.
                Assert.True(h.Plugin.GetRelationTaskParamsByIndex("b", 0, out from, out type, out soft));
                Assert.Equal("a", from);
                Assert.Equal(0, type);
                Assert.True(soft);
                Assert.False(h.Plugin.GetRelationTaskParamsByIndex("b", 1, out from, out type, out soft));
                Assert.Equal("a", h.Plugin.GetTaskPrev("b"));

                // The host's DoEditRelation call is waited for with Pump rather than expected
                // straight after the create.
                Harness.Pump(() => h.Host.Calls.Contains("DoEditRelation(b,a,True)"));
                Assert.Contains("DoEditRelation(b,a,True)", h.Host.Calls);
            }
        }

        [Fact]
        public void PrevAndNextFollowOnlyTheGivenTasksRelations()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 3, 5);
                h.Add("c", 0, 2);
                h.Add("d", 0, 2);
                h.Plugin.CreateRelation("a", "b", 0);
                // Type 2 reverses the direction: c's previous task is d and c has no next. Where
                // there is none, the answer is an empty string.
                h.Plugin.CreateRelation("c", "d", 2);
                Assert.Equal("b", h.Plugin.GetTaskNext("a"));
                Assert.Equal("", h.Plugin.GetTaskNext("c"));
                Assert.Equal("d", h.Plugin.GetTaskPrev("c"));
                Assert.Equal("", h.Plugin.GetTaskPrev("a"));
            }
        }

        [Fact]
        public void RelationWaysAndTheirDeletion()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                h.Add("b", 3, 5);
                for (int way = 0; way < 4; way++)
                {
                    // Each new way replaces the earlier relation of the pair: the type reads back
                    // with the keys in either order, and b's count stays 1.
                    h.Plugin.CreateRelation("a", "b", way);
                    Assert.Equal(way, h.Plugin.GetRelationType("b", "a"));
                    Assert.Equal(1, h.Plugin.GetRelationTaskCount("b"));
                }
                h.Plugin.CreateRelation("a", "b", 2);
                Assert.Equal("a", h.Plugin.GetTaskNext("b"));
                // Way 7 lies outside 0 to 3 and reads back as type 1.
                h.Plugin.CreateRelation("a", "b", 7);
                Assert.Equal(1, h.Plugin.GetRelationType("a", "b"));

                // Deleting with the keys reversed still removes the relation, and -1 then means no
                // relation.
                h.Plugin.DeleteRelation("b", "a");
                Assert.Equal(-1, h.Plugin.GetRelationType("a", "b"));

                h.Plugin.CreateRelation("b", "a", 0);
                // Creating a relation in the other direction afterwards leaves only the latest
                // type, 3.
                h.Plugin.CreateRelation("a", "b", 3);
                Assert.Equal(3, h.Plugin.GetRelationType("a", "b"));
                h.Plugin.DeleteAllRelation("b");
                Assert.Equal(0, h.Plugin.GetRelationTaskCount("b"));
            }
        }
    }
}
