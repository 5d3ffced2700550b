// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the chart's items (tasks, groups, resources) and the relations between tasks, written from how src/ uses them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using KS.Gantt.Calendars;
using Calendar = KS.Gantt.Calendars.Calendar;

namespace KS.Gantt
{
    /// <summary>
    /// Chart items keep their Text, dates and a name-to-value property bag, which GetPropertiesXML
    /// and SetPropertiesXML write and read as XML, using invariant-culture text and round-trip
    /// dates. Setting ParentItem moves an item between groups' child lists. A GroupItem with
    /// children reports the earliest child start and the latest child end as its own dates.
    /// Visible, Selected, ParentItem, Bounds and a task's Calendar go through the owning Gantt when
    /// there is one; with no owner, Selected is kept on the item and Bounds is empty.
    /// TaskRelationCollection finds relations by the task they point to, and RemoveTask removes
    /// every match.
    /// </summary>
    public enum GanttItemType
    {
        TaskItem, Task = TaskItem,
        GroupItem,
        MilestoneItem, Milestone = MilestoneItem,
        ResourceItem, Resource = ResourceItem
    }

    public enum DateRules { FinishToStart }

    public enum TaskRelationTypes { EndStart, FinishStart = EndStart, EndEnd, StartStart, StartEnd }

    public enum TaskRelationModes { Soft }

    public class GanttItem
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        internal readonly List<GanttItem> children = new List<GanttItem>();
        private GroupItem parentItem;
        private bool visible = true;
        internal bool selected;
        internal Gantt Owner;

        public string Key { get; } = Guid.NewGuid().ToString();
        public string Text { get; set; } = "";
        public virtual DateTime StartDate { get; set; } = DateTime.Today;
        public virtual DateTime EndDate { get; set; } = DateTime.Today;
        public int RowIndex { get; set; } = -1;
        public int ImageIndex { get; set; }
        public BarFormatStyle FormatStyle { get; } = new BarFormatStyle();
        public virtual GanttItemType ItemType { get { return GanttItemType.TaskItem; } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Owner != null) Owner.ItemsChanged();
            }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (Owner == null)
                    selected = value;
                else if (value && !selected)
                    Owner.SelectedItems.Add(this);
                else if (!value)
                    Owner.SelectedItems.Remove(this);
            }
        }

        public GroupItem ParentItem
        {
            get { return parentItem; }
            set
            {
                if (parentItem != null) parentItem.children.Remove(this);
                parentItem = value;
                if (value != null) value.children.Add(this);
                if (Owner != null) Owner.ItemsChanged();
            }
        }

        public IList<GanttItem> ChildItems { get { return children.AsReadOnly(); } }

        public int ChildCount { get { return children.Count; } }

        // The bar: from StartDate to EndDate in the middle of its row; empty while the item has no row.
        public Rectangle Bounds { get { return Owner == null ? Rectangle.Empty : Owner.ItemBounds(this); } }

        public object GetProperty(string name)
        {
            object value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        public void SetProperty(string name, object value)
        {
            properties[name] = value;
        }

        public string GetPropertiesXML()
        {
            return new XElement("Properties", properties.Where(p => p.Value != null).Select(p => new XElement("Property",
                new XAttribute("Name", p.Key), new XAttribute("Type", p.Value.GetType().FullName),
                p.Value is DateTime ? ((DateTime)p.Value).ToString("o") : Convert.ToString(p.Value, CultureInfo.InvariantCulture)))).ToString();
        }

        public void SetPropertiesXML(string xml)
        {
            foreach (XElement p in XElement.Parse(xml).Elements("Property"))
            {
                Type type = Type.GetType((string)p.Attribute("Type"));
                SetProperty((string)p.Attribute("Name"), type == typeof(DateTime)
                    ? DateTime.Parse(p.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                    : Convert.ChangeType(p.Value, type, CultureInfo.InvariantCulture));
            }
        }
    }

    public class TaskItem : GanttItem
    {
        public enum TaskPriorities { Lowest, Below_Normal, Normal, High, Highest, VeryLow, Low, VeryHigh }
        public enum TaskStates { Not_Started, Waiting, Needs_Attention, In_Progress, Completed, Assigned, Confirmed, Delayed, Refused, Done }
        public enum TaskTypes { Fixed, FixedDuration, FixedUnits, DurationDriven }
        public enum DurationTypes { Work }

        public double PercentDone { get; set; }
        public TaskPriorities Priority { get; set; } = TaskPriorities.Normal;
        public TaskStates Status { get; set; }
        public TaskTypes TaskType { get; set; }
        public bool IsMilestone { get; set; }
        public DateRules StartDateRule { get; set; }
        public DateRules EndDateRule { get; set; }
        public TaskRelationCollection Dependencies { get; } = new TaskRelationCollection();
        public string CalendarKey { get; set; }

        public override GanttItemType ItemType
        {
            get { return IsMilestone ? GanttItemType.Milestone : GanttItemType.Task; }
        }

        public Calendar Calendar
        {
            get
            {
                if (Owner == null) return null;
                return Owner.CalendarList.FirstOrDefault(c => c.Key == CalendarKey) ?? Owner.DefaultCalendar;
            }
        }
    }

    public class GroupItem : GanttItem
    {
        public override GanttItemType ItemType { get { return GanttItemType.GroupItem; } }

        // While it has children a group spans from their earliest start to their latest end.
        public override DateTime StartDate
        {
            get { return children.Count > 0 ? children.Min(c => c.StartDate) : base.StartDate; }
            set { base.StartDate = value; }
        }

        public override DateTime EndDate
        {
            get { return children.Count > 0 ? children.Max(c => c.EndDate) : base.EndDate; }
            set { base.EndDate = value; }
        }

        public void AddChild(GanttItem item)
        {
            item.ParentItem = this;
        }

        public void RemoveChild(string key)
        {
            GanttItem child = children.FirstOrDefault(c => c.Key == key);
            if (child != null) child.ParentItem = null;
        }
    }

    public class ResourceItem : GanttItem
    {
        public override GanttItemType ItemType { get { return GanttItemType.Resource; } }
    }

    public class TaskRelation
    {
        // The task that the task holding this relation depends on.
        public TaskItem Task { get; }
        public TaskRelationTypes TaskRelationType { get; set; }
        public TaskRelationModes TaskRelationMode { get; set; }
        public bool IsCriticalPath { get; set; }
        public object Tag { get; set; }

        public TaskRelation(TaskItem task)
        {
            Task = task;
        }
    }

    public class TaskRelationCollection : BindingList<TaskRelation>
    {
        public bool ContainsTask(TaskItem task)
        {
            return FindTask(task) != null;
        }

        public TaskRelation FindTask(TaskItem task)
        {
            return this.FirstOrDefault(r => r.Task == task);
        }

        public void RemoveTask(TaskItem task)
        {
            for (TaskRelation r = FindTask(task); r != null; r = FindTask(task))
                Remove(r);
        }
    }
}
