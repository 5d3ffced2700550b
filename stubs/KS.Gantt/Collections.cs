// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the chart's lists of tasks, groups and selected items, written from how src/ uses them.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KS.Gantt
{
    public class GanttItemCollection<T> : Collection<T> where T : GanttItem
    {
        private readonly Gantt owner;

        internal GanttItemCollection(Gantt owner) : base(new List<T>())
        {
            this.owner = owner;
        }

        public void Sort(IComparer<T> comparer)
        {
            ((List<T>)Items).Sort(comparer);
            owner.ItemsChanged();
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
            owner.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            owner.Detach(item);
            owner.ItemsChanged();
        }

        protected override void ClearItems()
        {
            List<T> items = new List<T>(this);
            base.ClearItems();
            foreach (T item in items)
                owner.Detach(item);
            owner.ItemsChanged();
        }
    }

    public class SelectedItemCollection : Collection<GanttItem>
    {
        protected override void InsertItem(int index, GanttItem item)
        {
            base.InsertItem(index, item);
            item.selected = true;
        }

        protected override void RemoveItem(int index)
        {
            this[index].selected = false;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (GanttItem item in this)
                item.selected = false;
            base.ClearItems();
        }
    }
}
