// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the chart. It keeps its items, rows, selection, calendars and shown range for real, and draws
// and answers the mouse plainly; written from how src/ uses it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using KS.Gantt.Calendars;
using Calendar = KS.Gantt.Calendars.Calendar;

namespace KS.Gantt
{
    public class HeaderLine
    {
        public bool Visible { get; set; }
    }

    public class HeaderManager
    {
        public const int LineHeight = 20;

        public HeaderLine HourHeader { get; } = new HeaderLine();

        // Months and days (or weeks), and a line of hours when HourHeader is visible.
        public int Height { get { return LineHeight * (HourHeader.Visible ? 3 : 2); } }
    }

    public class Gantt : Control, ISupportInitialize
    {
        public delegate void ItemClickEventHandler(object sender, GanttItemMouseEventArgs e);
        public delegate void ItemSelectedEventHandler(object sender, GanttItemCancelEventArgs e);
        public delegate void SelectionChangedEventHandler(object sender);
        public delegate string ItemTooltipEventHandler(object sender, GanttItemEventArgs e);
        public delegate void DeletingItemEventHandler(object sender, GanttItemCancelEventArgs e);
        public delegate void BeforeDrawItemEventHandler(object sender, GanttItemDrawEventArgs e);
        public delegate void AfterDrawItemEventHandler(object sender, GanttItemDrawEventArgs e);
        public delegate void BeforeDrawRelationEventHandler(object sender, GanttRelationDrawEventArgs e);
        public delegate void BeforeMovingItemsEventHandler(object sender, GanttCancelEventArgs e);
        public delegate void BeforeResizingItemsEventHandler(object sender, GanttCancelEventArgs e);

        public enum TooltipDisplayOptions { ShowBoth, AdjacentToBar }
        public enum ViewModes { Task, TaskView = Task, Resource }
        public enum ZoomLevels { Day }
        public enum ResourceViewFilters { ResourceBarsAndGantt }
        public enum ItemTextDisplayModes { AdjacentToBar }

        public event ItemClickEventHandler ItemClick;
        public event ItemSelectedEventHandler ItemSelected;
        public event SelectionChangedEventHandler SelectionChanged;
        public event ItemTooltipEventHandler ItemTooltip;
        public event DeletingItemEventHandler DeletingItem;
        public event BeforeDrawItemEventHandler BeforeDrawItem;
        public event AfterDrawItemEventHandler AfterDrawItem;
        public event BeforeDrawRelationEventHandler BeforeDrawRelation;
        public event BeforeMovingItemsEventHandler BeforeMovingItems;
        public event EventHandler ItemsMoved;
        public event BeforeResizingItemsEventHandler BeforeResizingItems;
        public event EventHandler ItemsResized;

        private readonly List<GanttItem> rows = new List<GanttItem>();
        private readonly ToolTip toolTip = new ToolTip();
        private int layoutSuspended;
        private int scrollOffsetY;
        private DateTime startDate = DateTime.Today;
        private DateTime endDate = DateTime.Today.AddMonths(1);
        private GanttItem dragItem;
        private GanttItem tooltipItem;
        private Point dragStart;
        private bool dragResize;

        private BackgroundStyle barAreaFormatStyle, headerBackgroundStyle;
        private BarFormatStyle defaultBarFormatStyle, defaultGroupLineStyle, dimmedBarFormatStyle, resourceBarStyle;
        private LineStyle gridLineStyle, todayLineStyle;
        private HeaderFormatStyle hourFormatStyle, minuteFormatStyle, monthFormatStyle, weekendFormatStyle, weekFormatStyle, yearFormatStyle;

        public Gantt()
        {
            Tasks = new GanttItemCollection<TaskItem>(this);
            Groups = new GanttItemCollection<GroupItem>(this);
            DefaultCalendar = new Calendar { Text = "Standard" };
            CalendarList.Add(DefaultCalendar);
            SetDefaultStyles();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
        }

        public GanttItemCollection<TaskItem> Tasks { get; }
        public GanttItemCollection<GroupItem> Groups { get; }
        public SelectedItemCollection SelectedItems { get; } = new SelectedItemCollection();
        public List<Calendar> CalendarList { get; } = new List<Calendar>();
        public Calendar DefaultCalendar { get; }
        public HeaderManager HeaderManager { get; } = new HeaderManager();

        public BorderStyle BorderStyle { get; set; }
        public int BarHeight { get; set; } = 18;
        public int RowHeight { get; set; } = 24;
        public TooltipDisplayOptions BarTooltips { get; set; }
        public string DurationSuffix { get; set; }
        public ImageList GanttItemImages { get; set; }
        public Granularities Granularity { get; set; }
        public int MaxUndoLevels { get; set; }
        public Size PercentBarDeflate { get; set; }
        public bool ShowWeeks { get; set; }
        public string WeekPrefix { get; set; } = "";
        public bool ShowIcons { get; set; }
        public bool TodayLineVisible { get; set; }
        public bool MinMaxLinesVisible { get; set; }
        public bool ShowWorkingHours { get; set; }
        public bool GridLines { get; set; }
        public bool AllowItemAddNew { get; set; }
        public bool AllowZoom { get; set; }
        public TaskItem.DurationTypes DefaultDurationType { get; set; }
        public TaskItem.TaskTypes DefaultTaskType { get; set; }
        public ZoomLevels MaxZoomLevel { get; set; }
        public ResourceViewFilters ResourceViewFilter { get; set; }
        public ItemTextDisplayModes ItemTextDisplay { get; set; }
        public ViewModes ViewMode { get; set; }

        // Styles that the designer sets from resources keep their own object when handed null.
        public BackgroundStyle BarAreaFormatStyle { get { return barAreaFormatStyle; } set { barAreaFormatStyle = value ?? barAreaFormatStyle; } }
        public BackgroundStyle HeaderBackgroundStyle { get { return headerBackgroundStyle; } set { headerBackgroundStyle = value ?? headerBackgroundStyle; } }
        public BarFormatStyle DefaultBarFormatStyle { get { return defaultBarFormatStyle; } set { defaultBarFormatStyle = value ?? defaultBarFormatStyle; } }
        public BarFormatStyle DefaultGroupLineStyle { get { return defaultGroupLineStyle; } set { defaultGroupLineStyle = value ?? defaultGroupLineStyle; } }
        public BarFormatStyle DimmedBarFormatStyle { get { return dimmedBarFormatStyle; } set { dimmedBarFormatStyle = value ?? dimmedBarFormatStyle; } }
        public BarFormatStyle ResourceBarStyle { get { return resourceBarStyle; } set { resourceBarStyle = value ?? resourceBarStyle; } }
        public LineStyle GridLineStyle { get { return gridLineStyle; } set { gridLineStyle = value ?? gridLineStyle; } }
        public LineStyle TodayLineStyle { get { return todayLineStyle; } set { todayLineStyle = value ?? todayLineStyle; } }
        public HeaderFormatStyle HourFormatStyle { get { return hourFormatStyle; } set { hourFormatStyle = value ?? hourFormatStyle; } }
        public HeaderFormatStyle MinuteFormatStyle { get { return minuteFormatStyle; } set { minuteFormatStyle = value ?? minuteFormatStyle; } }
        public HeaderFormatStyle MonthFormatStyle { get { return monthFormatStyle; } set { monthFormatStyle = value ?? monthFormatStyle; } }
        public HeaderFormatStyle WeekendFormatStyle { get { return weekendFormatStyle; } set { weekendFormatStyle = value ?? weekendFormatStyle; } }
        public HeaderFormatStyle WeekFormatStyle { get { return weekFormatStyle; } set { weekFormatStyle = value ?? weekFormatStyle; } }
        public HeaderFormatStyle YearFormatStyle { get { return yearFormatStyle; } set { yearFormatStyle = value ?? yearFormatStyle; } }
        public HeaderFormatStyle DayFormatStyle { get; private set; }
        public LineStyle RelationLineStyle { get; private set; }
        public LineStyle MinMaxLineStyle { get; private set; }
        public LineStyle HeaderBottomLine { get; private set; }

        public void SetDefaultStyles()
        {
            barAreaFormatStyle = new BackgroundStyle();
            headerBackgroundStyle = new BackgroundStyle(Color.WhiteSmoke);
            defaultBarFormatStyle = new BarFormatStyle();
            defaultGroupLineStyle = new BarFormatStyle();
            dimmedBarFormatStyle = new BarFormatStyle();
            resourceBarStyle = new BarFormatStyle();
            gridLineStyle = new LineStyle();
            todayLineStyle = new LineStyle(Color.Red);
            hourFormatStyle = new HeaderFormatStyle();
            minuteFormatStyle = new HeaderFormatStyle();
            monthFormatStyle = new HeaderFormatStyle();
            weekendFormatStyle = new HeaderFormatStyle();
            weekFormatStyle = new HeaderFormatStyle();
            yearFormatStyle = new HeaderFormatStyle();
            DayFormatStyle = new HeaderFormatStyle();
            RelationLineStyle = new LineStyle(Color.Blue);
            MinMaxLineStyle = new LineStyle();
            HeaderBottomLine = new LineStyle();
        }

        public void BeginInit() { }

        public void EndInit() { }

        #region Items and rows

        private IEnumerable<GanttItem> AllItems { get { return Tasks.Cast<GanttItem>().Concat(Groups); } }

        public void AddTask(TaskItem task)
        {
            Tasks.Add(task);
        }

        public GroupItem AddGroup(string text)
        {
            GroupItem group = new GroupItem { Text = text };
            Groups.Add(group);
            return group;
        }

        public void ClearData()
        {
            SelectedItems.Clear();
            Tasks.Clear();
            Groups.Clear();
        }

        // A removed group's children move up to its parent and stay.
        internal void Detach(GanttItem item)
        {
            foreach (GanttItem child in item.children.ToList())
                child.ParentItem = item.ParentItem;
            SelectedItems.Remove(item);
            item.ParentItem = null;
            item.Owner = null;
            item.RowIndex = -1;
        }

        internal void ItemsChanged()
        {
            if (layoutSuspended == 0)
                AutoArrangeRows();
            Invalidate();
        }

        public void SuspendItemLayout()
        {
            layoutSuspended++;
        }

        public void ResumeItemLayout()
        {
            if (layoutSuspended > 0) layoutSuspended--;
            AutoArrangeRows();
            Invalidate();
        }

        // Visible items in tree order get rows 0, 1, 2 and on; hidden ones, and those in hidden groups, get -1.
        public void AutoArrangeRows()
        {
            rows.Clear();
            foreach (GanttItem item in AllItems)
                item.RowIndex = -1;
            foreach (GanttItem item in AllItems.Where(i => i.ParentItem == null).ToList())
                PlaceRow(item);
        }

        private void PlaceRow(GanttItem item)
        {
            if (!item.Visible || item.Owner != this) return;
            item.RowIndex = rows.Count;
            rows.Add(item);
            foreach (GanttItem child in item.children)
                PlaceRow(child);
        }

        // Only soft relations are made, and they move nothing.
        public void AutoMoveItems()
        {
            AutoArrangeRows();
        }

        public GanttItem ItemByRowIndex(int row)
        {
            return row >= 0 && row < rows.Count ? rows[row] : null;
        }

        public int MaxRowIndex { get { return rows.Count - 1; } }

        public DateTime MinDate { get { return AllItems.Any() ? AllItems.Min(i => i.StartDate) : DateTime.Today; } }

        public DateTime MaxDate { get { return AllItems.Any() ? AllItems.Max(i => i.EndDate) : DateTime.Today; } }

        #endregion

        #region Selection

        public void SelectNone()
        {
            SelectedItems.Clear();
            Invalidate();
        }

        public void SelectGanttItem(GanttItem item)
        {
            item.Selected = true;
            Invalidate();
        }

        public void SelectGanttItem(GanttItem item, bool primary)
        {
            if (primary)
            {
                SelectedItems.Remove(item);
                SelectedItems.Insert(0, item);
            }
            SelectGanttItem(item);
        }

        #endregion

        #region Range, scrolling and geometry

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; Invalidate(); }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; Invalidate(); }
        }

        // 0 or less; a value past either end is held at that end.
        public int ScrollOffsetY
        {
            get { return scrollOffsetY; }
            set
            {
                int min = Math.Min(0, Height - HeaderManager.Height - rows.Count * RowHeight);
                scrollOffsetY = Math.Max(min, Math.Min(0, value));
                Invalidate();
            }
        }

        public int TotalHeight()
        {
            return HeaderManager.Height + rows.Count * RowHeight;
        }

        private double DaysShown { get { return Math.Max((endDate - startDate).TotalDays, 1.0 / 24); } }

        public DateTime x2Date(int x)
        {
            return startDate.AddDays(DaysShown * x / Math.Max(Width, 1));
        }

        internal int Date2x(DateTime date)
        {
            double x = (date - startDate).TotalDays * Width / DaysShown;
            return (int)Math.Round(Math.Max(-100000, Math.Min(100000, x)));
        }

        internal int RowTop(int row)
        {
            return HeaderManager.Height + row * RowHeight + ScrollOffsetY;
        }

        internal Rectangle ItemBounds(GanttItem item)
        {
            if (item.RowIndex < 0) return Rectangle.Empty;
            int x = Date2x(item.StartDate);
            int y = RowTop(item.RowIndex) + (RowHeight - BarHeight) / 2;
            if (item.ItemType == GanttItemType.Milestone)
                return new Rectangle(x - BarHeight / 2, y, BarHeight, BarHeight);
            return new Rectangle(x, y, Math.Max(Date2x(item.EndDate) - x, 1), BarHeight);
        }

        public void ZoomIn()
        {
            if (AllowZoom) Zoom(0.5);
        }

        public void ZoomOut()
        {
            if (AllowZoom) Zoom(2);
        }

        private void Zoom(double factor)
        {
            double days = (endDate - startDate).TotalDays;
            DateTime middle = startDate.AddDays(days / 2);
            startDate = middle.AddDays(-days * factor / 2);
            endDate = middle.AddDays(days * factor / 2);
            Invalidate();
        }

        public void ZoomToFit()
        {
            startDate = MinDate;
            endDate = MaxDate;
            Invalidate();
        }

        public void CenterNow()
        {
            TimeSpan length = endDate - startDate;
            startDate = DateTime.Now.AddTicks(-length.Ticks / 2);
            endDate = startDate + length;
            Invalidate();
        }

        public void ScrollUp()
        {
            ScrollOffsetY += RowHeight;
        }

        public void ScrollDown()
        {
            ScrollOffsetY -= RowHeight;
        }

        public void EnsureItemVisible(GanttItem item)
        {
            if (item.RowIndex < 0) return;
            int top = RowTop(item.RowIndex);
            if (top < HeaderManager.Height)
                ScrollOffsetY -= top - HeaderManager.Height;
            else if (top + RowHeight > Height)
                ScrollOffsetY -= top + RowHeight - Height;
        }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            DrawHeader(g);
            g.SetClip(new Rectangle(0, HeaderManager.Height, Width, Math.Max(0, Height - HeaderManager.Height)), System.Drawing.Drawing2D.CombineMode.Intersect);
            foreach (GanttItem item in rows.ToList())
            {
                GanttItemDrawEventArgs args = new GanttItemDrawEventArgs(item, g);
                if (BeforeDrawItem != null) BeforeDrawItem(this, args);
                if (!args.Cancel) DrawBar(g, item);
                if (AfterDrawItem != null) AfterDrawItem(this, args);
            }
            foreach (TaskItem task in Tasks.Where(t => t.RowIndex >= 0).ToList())
                foreach (TaskRelation relation in task.Dependencies.Where(r => r.Task.Owner == this && r.Task.RowIndex >= 0).ToList())
                {
                    GanttRelationDrawEventArgs args = new GanttRelationDrawEventArgs(relation.Task, task, g);
                    if (BeforeDrawRelation != null) BeforeDrawRelation(this, args);
                    Rectangle from = relation.Task.Bounds, to = task.Bounds;
                    if (!args.Cancel)
                        RelationLineStyle.DrawLine(g, new Point(from.Right, from.Y + from.Height / 2), new Point(to.X, to.Y + to.Height / 2));
                }
            base.OnPaint(e);
        }

        private void DrawBar(Graphics g, GanttItem item)
        {
            Rectangle b = item.Bounds;
            if (item.ItemType == GanttItemType.Milestone)
                item.FormatStyle.BackgroundStyle.FillPolygon(g, new[] { new Point(b.X, b.Y + b.Height / 2), new Point(b.X + b.Width / 2, b.Y),
                    new Point(b.Right, b.Y + b.Height / 2), new Point(b.X + b.Width / 2, b.Bottom) }, b);
            else
                item.FormatStyle.BackgroundStyle.FillRectangle(g, b);
            using (Pen pen = new Pen(item.FormatStyle.BorderStyle.Color, item.FormatStyle.BorderStyle.LineWidth))
                g.DrawRectangle(pen, b);
        }

        private void DrawHeader(Graphics g)
        {
            int line = HeaderManager.LineHeight;
            HeaderBackgroundStyle.FillRectangle(g, new Rectangle(0, 0, Width, HeaderManager.Height));
            DrawScale(g, 0, 30, d => new DateTime(d.Year, d.Month, 1).AddMonths(1), d => d.ToString("MMMM yyyy"));
            if (ShowWeeks)
                DrawScale(g, line, 7, d => d.Date.AddDays(7 - ((int)d.DayOfWeek + 6) % 7),
                    d => WeekPrefix + CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday));
            else
                DrawScale(g, line, 1, d => d.Date.AddDays(1), d => d.Day.ToString());
            if (HeaderManager.HourHeader.Visible)
                DrawScale(g, 2 * line, 1.0 / 24, d => d.Date.AddHours(d.Hour + 1), d => d.Hour.ToString());
            g.DrawLine(Pens.Gray, 0, HeaderManager.Height - 1, Width, HeaderManager.Height - 1);
        }

        // One line of the header: a cell for each unit of time, labelled where it is wide enough.
        private void DrawScale(Graphics g, int y, double unitDays, Func<DateTime, DateTime> next, Func<DateTime, string> label)
        {
            int line = HeaderManager.LineHeight;
            if (DaysShown / unitDays > Width / 3.0) return;
            for (DateTime d = startDate; d < endDate; d = next(d))
            {
                int x1 = Date2x(d), x2 = Date2x(next(d));
                g.DrawLine(Pens.Gray, x2, y, x2, y + line);
                string text = label(d);
                if (g.MeasureString(text, Font).Width < x2 - x1)
                    g.DrawString(text, Font, Brushes.Black, x1 + 2, y + 3);
            }
        }

        #endregion

        #region Mouse

        private GanttItem ItemAt(Point point)
        {
            foreach (GanttItem item in rows)
            {
                Rectangle bounds = item.Bounds;
                bounds.Inflate(2, 2);
                if (bounds.Contains(point)) return item;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            GanttItem item = ItemAt(e.Location);
            if (item == null) return;
            if (e.Button == MouseButtons.Left)
            {
                GanttItemCancelEventArgs args = new GanttItemCancelEventArgs(item);
                if (ItemSelected != null) ItemSelected(this, args);
                if (!args.Cancel)
                {
                    if ((ModifierKeys & Keys.Control) == 0) SelectNone();
                    SelectGanttItem(item);
                    if (SelectionChanged != null) SelectionChanged(this);
                }
                dragItem = item is GroupItem ? null : item;
                dragStart = e.Location;
                dragResize = e.X >= item.Bounds.Right - 4;
            }
            if (ItemClick != null) ItemClick(this, new GanttItemMouseEventArgs(item, e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            GanttItem item = dragItem == null ? ItemAt(e.Location) : null;
            if (item != tooltipItem)
            {
                tooltipItem = item;
                toolTip.SetToolTip(this, item != null && ItemTooltip != null ? ItemTooltip(this, new GanttItemEventArgs(item)) : null);
            }
        }

        // Dragging a bar moves the selected items by whole days; dragging its right end resizes them.
        // A group's bar spans its children and does not drag.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            GanttItem item = dragItem;
            dragItem = null;
            int days = item == null ? 0 : (int)Math.Round((x2Date(e.X) - x2Date(dragStart.X)).TotalDays);
            if (days != 0 && e.Button == MouseButtons.Left)
            {
                GanttCancelEventArgs args = new GanttCancelEventArgs();
                if (dragResize && BeforeResizingItems != null) BeforeResizingItems(this, args);
                if (!dragResize && BeforeMovingItems != null) BeforeMovingItems(this, args);
                if (!args.Cancel)
                {
                    foreach (GanttItem selected in SelectedItems.ToList())
                    {
                        if (!dragResize) selected.StartDate = selected.StartDate.AddDays(days);
                        selected.EndDate = selected.EndDate.AddDays(days) < selected.StartDate ? selected.StartDate : selected.EndDate.AddDays(days);
                    }
                    Invalidate();
                    EventHandler done = dragResize ? ItemsResized : ItemsMoved;
                    if (done != null) done(this, EventArgs.Empty);
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ScrollOffsetY += e.Delta / 120 * RowHeight;
            base.OnMouseWheel(e);
        }

        #endregion
    }
}
