// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the table's columns and their value lists, written from how src/ uses them.
using System.Collections.ObjectModel;
using System.Linq;

namespace KS.Gantt
{
    public enum GanttEditTypes { None, TextEditor, NumberEditor, DateEditor, TimeEditor, DurationEditor, CheckBoxEditor, ComboBoxEditor }

    public class ValueListItem
    {
        public string Text { get; }
        public object Value { get; }

        public ValueListItem(string text, object value)
        {
            Text = text;
            Value = value;
        }
    }

    public class ValueList : Collection<ValueListItem>
    {
    }

    public class GanttDataColumn
    {
        internal GanttDataColumnCollection Owner;

        public string Key { get; }
        public string Caption { get; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; }
        public bool AutoMinWidth { get; set; }
        public bool CanEdit { get; set; } = true;
        public GanttEditTypes EditType { get; set; }
        public string DisplayFormatString { get; set; }
        public string EditFormatString { get; set; }
        public bool ShowValueForTaskItem { get; set; } = true;
        public bool ShowValueForGroupItem { get; set; } = true;
        public bool ShowValueForMilestone { get; set; } = true;
        public bool ShowValueForResourceItem { get; set; } = true;
        public ValueList ValueList { get; } = new ValueList();

        public GanttDataColumn(string key, string caption)
        {
            Key = key;
            Caption = caption;
        }

        // Its place among the columns.
        public int Position { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
    }

    public class GanttDataColumnCollection : Collection<GanttDataColumn>
    {
        // The new column, or null when a column with that key is already there.
        public GanttDataColumn Add(string key, string caption)
        {
            if (ColumnByKey(key) != null) return null;
            GanttDataColumn column = new GanttDataColumn(key, caption);
            Add(column);
            return column;
        }

        public GanttDataColumn ColumnByKey(string key)
        {
            return this.FirstOrDefault(c => c.Key == key);
        }

        protected override void InsertItem(int index, GanttDataColumn item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
        }
    }
}
