// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the arguments of the chart's and the table's events, written from how src/ uses them.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace KS.Gantt
{
    public class GanttCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class GanttItemEventArgs : EventArgs
    {
        public GanttItem Item { get; }

        public GanttItemEventArgs(GanttItem item)
        {
            Item = item;
        }
    }

    public class GanttItemCancelEventArgs : GanttItemEventArgs
    {
        public bool Cancel { get; set; }

        public GanttItemCancelEventArgs(GanttItem item) : base(item) { }
    }

    public class GanttItemMouseEventArgs : GanttItemEventArgs
    {
        public MouseEventArgs Mouse { get; }

        public GanttItemMouseEventArgs(GanttItem item, MouseEventArgs mouse) : base(item)
        {
            Mouse = mouse;
        }
    }

    public class GanttItemDrawEventArgs : GanttItemCancelEventArgs
    {
        public Graphics Graphics { get; }

        public GanttItemDrawEventArgs(GanttItem item, Graphics graphics) : base(item)
        {
            Graphics = graphics;
        }
    }

    public class GanttRelationDrawEventArgs : EventArgs
    {
        // Item1 is the relation's Task, Item2 the task that holds the relation.
        public TaskItem Item1 { get; }
        public TaskItem Item2 { get; }
        public Graphics Graphics { get; }
        public bool Cancel { get; set; }

        public GanttRelationDrawEventArgs(TaskItem item1, TaskItem item2, Graphics graphics)
        {
            Item1 = item1;
            Item2 = item2;
            Graphics = graphics;
        }
    }
}
