// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// the table beside the chart. Its rows are the chart's rows; it keeps its columns and selection for
// real, and draws, selects and edits cells plainly; written from how src/ uses it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace KS.Gantt
{
    /// <summary>
    /// Lays out the visible task columns left to right after TaskIndent, shifted sideways by
    /// ScrollOffsetX, and takes its rows, row height, header height and vertical scroll from the
    /// Gantt set in GanttControl, repainting whenever that chart is invalidated. OnPaint colors
    /// each row as selected, group or plain, writes each cell through GetItemProperty and
    /// FormatValue, and then draws the header over the rows. A mouse press selects a row and
    /// column, and a left double click on an editable cell opens a TextBox through BeginEdit. Enter
    /// saves and Escape discards through EndEdit, and the next mouse press also saves. StoreValue
    /// parses the text by the column's EditType before writing it to the item. Up and Down move the
    /// selected row. BeginInit and EndInit do nothing.
    /// </summary>
    public class GanttDataGrid : Control, ISupportInitialize
    {
        public delegate void BeforeEditEventHandler(object sender, GanttItemCancelEventArgs e);
        public delegate void UpdatingItemEventHandler(object sender, GanttItemCancelEventArgs e);
        public delegate void ItemUpdatedEventHandler(object sender, GanttItemEventArgs e);

        public enum GanttDataGridSelectionModes { FullRowSelect, CellsAndItemRange }

        public event BeforeEditEventHandler BeforeEdit;
        public event UpdatingItemEventHandler UpdatingItem;
        public event ItemUpdatedEventHandler ItemUpdated;
        public event EventHandler SelectedRowIndexChanged;
        public event EventHandler SelectedColumnIndexChanged;

        private Gantt ganttControl;
        private GanttDataColumnCollection taskColumns = new GanttDataColumnCollection();
        private BackgroundStyle groupRowColor = new BackgroundStyle(Color.Gainsboro);
        private BackgroundStyle rowColor = new BackgroundStyle();
        private BackgroundStyle selectedRowColor = new BackgroundStyle(Color.LightSteelBlue);
        private GlossyBackgroundStyle headerBackground = new GlossyBackgroundStyle();
        private LineStyle headerBorder = new LineStyle();
        private LineStyle rowBorder = new LineStyle(Color.LightGray);
        private ForegroundStyle headerForeground = new ForegroundStyle();
        private int selectedRowIndex = -1;
        private int selectedColumnIndex = -1;
        private int scrollOffsetX;
        private GanttItem editItem;
        private GanttDataColumn editColumn;

        public GanttDataGrid()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
        }

        public BorderStyle BorderStyle { get; set; }
        public GanttDataGridSelectionModes SelectionMode { get; set; }
        public int TaskIndent { get; set; } = 10;
        public GanttDataColumnCollection ResourceColumns { get; } = new GanttDataColumnCollection();
        public Control EditControl { get; private set; }
        public bool IsEditing { get { return EditControl != null; } }

        // Styles and columns that the designer sets from resources keep their own object when handed null.
        public GanttDataColumnCollection TaskColumns { get { return taskColumns; } set { taskColumns = value ?? taskColumns; } }
        public BackgroundStyle GroupRowColor { get { return groupRowColor; } set { groupRowColor = value ?? groupRowColor; } }
        public BackgroundStyle RowColor { get { return rowColor; } set { rowColor = value ?? rowColor; } }
        public BackgroundStyle SelectedRowColor { get { return selectedRowColor; } set { selectedRowColor = value ?? selectedRowColor; } }
        public GlossyBackgroundStyle HeaderBackground { get { return headerBackground; } set { headerBackground = value ?? headerBackground; } }
        public LineStyle HeaderBorder { get { return headerBorder; } set { headerBorder = value ?? headerBorder; } }
        public LineStyle RowBorder { get { return rowBorder; } set { rowBorder = value ?? rowBorder; } }
        public ForegroundStyle HeaderForeground { get { return headerForeground; } set { headerForeground = value ?? headerForeground; } }

        // The chart whose rows the table shows.
        public Gantt GanttControl
        {
            get { return ganttControl; }
            set
            {
                ganttControl = value;
                if (value != null) value.Invalidated += (sender, e) => Invalidate();
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        #region Selection

        public int SelectedRowIndex
        {
            get { return selectedRowIndex; }
            set
            {
                if (value == selectedRowIndex) return;
                selectedRowIndex = value;
                Invalidate();
                if (SelectedRowIndexChanged != null) SelectedRowIndexChanged(this, EventArgs.Empty);
            }
        }

        public int SelectedColumnIndex
        {
            get { return selectedColumnIndex; }
            set
            {
                if (value == selectedColumnIndex) return;
                selectedColumnIndex = value;
                Invalidate();
                if (SelectedColumnIndexChanged != null) SelectedColumnIndexChanged(this, EventArgs.Empty);
            }
        }

        public void ResetSelection()
        {
            SelectedRowIndex = -1;
        }

        public void SelectItem(GanttItem item)
        {
            GanttControl.SelectGanttItem(item);
            SelectedRowIndex = item.RowIndex;
        }

        #endregion

        #region Columns, values and geometry

        private IEnumerable<GanttDataColumn> VisibleColumns { get { return TaskColumns.Where(c => c.Visible); } }

        public GanttDataColumn ColumnFromColumnIndex(int index)
        {
            return index >= 0 && index < TaskColumns.Count ? TaskColumns[index] : null;
        }

        public object GetItemProperty(GanttItem item, string key)
        {
            switch (key)
            {
                case "Text": return item.Text;
                case "StartDate": return item.StartDate;
                case "EndDate": return item.EndDate;
                default: return item.GetProperty(key);
            }
        }

        // 0 or less; the columns scroll sideways no further than their total width.
        public int ScrollOffsetX
        {
            get { return scrollOffsetX; }
            set
            {
                scrollOffsetX = Math.Max(Math.Min(0, Width - TotalWidth()), Math.Min(0, value));
                Invalidate();
            }
        }

        public int ScrollOffsetY
        {
            get { return GanttControl.ScrollOffsetY; }
            set { GanttControl.ScrollOffsetY = value; }
        }

        public int TotalWidth()
        {
            return TaskIndent + VisibleColumns.Sum(c => c.Width);
        }

        private int ColumnLeft(GanttDataColumn column)
        {
            return TaskIndent + ScrollOffsetX + VisibleColumns.TakeWhile(c => c != column).Sum(c => c.Width);
        }

        public GanttDataColumn ColumnFromPoint(int x)
        {
            return VisibleColumns.FirstOrDefault(c => x >= ColumnLeft(c) && x < ColumnLeft(c) + c.Width);
        }

        public int RowIndexFromPoint(int y)
        {
            if (y < GanttControl.HeaderManager.Height) return -1;
            int row = (y - GanttControl.RowTop(0)) / GanttControl.RowHeight;
            return row <= GanttControl.MaxRowIndex ? row : -1;
        }

        public Rectangle CellBoundsFromPoint(int x, int y)
        {
            GanttDataColumn column = ColumnFromPoint(x);
            int row = RowIndexFromPoint(y);
            if (column == null || row < 0) return Rectangle.Empty;
            return new Rectangle(ColumnLeft(column), GanttControl.RowTop(row), column.Width, GanttControl.RowHeight);
        }

        public void EnsureColumnVisible(GanttDataColumn column)
        {
            if (column == null || !column.Visible) return;
            int left = ColumnLeft(column);
            if (left < TaskIndent)
                ScrollOffsetX += TaskIndent - left;
            else if (left + column.Width > Width)
                ScrollOffsetX -= left + column.Width - Width;
        }

        private static string FormatValue(object value, GanttDataColumn column, string format)
        {
            if (value == null) return "";
            ValueListItem listItem = column.ValueList.FirstOrDefault(v => v.Value != null && v.Value.ToString() == value.ToString());
            if (column.EditType == GanttEditTypes.ComboBoxEditor && listItem != null) return listItem.Text;
            IFormattable formattable = value as IFormattable;
            try
            {
                return formattable != null && !string.IsNullOrEmpty(format) ? formattable.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int header = GanttControl.HeaderManager.Height;
            g.Clear(BackColor);
            for (int row = 0; row <= GanttControl.MaxRowIndex; row++)
            {
                GanttItem item = GanttControl.ItemByRowIndex(row);
                Rectangle r = new Rectangle(0, GanttControl.RowTop(row), Width, GanttControl.RowHeight);
                if (r.Bottom < header || r.Top > Height) continue;
                (row == SelectedRowIndex ? SelectedRowColor : item is GroupItem ? GroupRowColor : RowColor).FillRectangle(g, r);
                RowBorder.DrawLine(g, new Point(0, r.Bottom - 1), new Point(Width, r.Bottom - 1));
                foreach (GanttDataColumn column in VisibleColumns)
                    using (SolidBrush brush = new SolidBrush(ForeColor))
                        g.DrawString(FormatValue(GetItemProperty(item, column.Key), column, column.DisplayFormatString), Font, brush,
                            new RectangleF(ColumnLeft(column) + 2, r.Y + 4, column.Width - 4, r.Height - 4));
            }
            HeaderBackground.FillRectangle(g, new Rectangle(0, 0, Width, header));
            foreach (GanttDataColumn column in VisibleColumns)
            {
                int left = ColumnLeft(column);
                using (SolidBrush brush = new SolidBrush(HeaderForeground.Color))
                    g.DrawString(column.Caption, Font, brush, new RectangleF(left + 2, 4, column.Width - 4, header - 4));
                HeaderBorder.DrawLine(g, new Point(left + column.Width - 1, 0), new Point(left + column.Width - 1, header));
            }
            HeaderBorder.DrawLine(g, new Point(0, header - 1), new Point(Width, header - 1));
            base.OnPaint(e);
        }

        #endregion

        #region Mouse, keys and editing

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (IsEditing) EndEdit(true);
            Focus();
            int row = RowIndexFromPoint(e.Y);
            GanttDataColumn column = ColumnFromPoint(e.X);
            if (row >= 0) SelectedRowIndex = row;
            if (column != null) SelectedColumnIndex = column.Position;
            if (e.Clicks == 2 && e.Button == MouseButtons.Left && row >= 0 && column != null && column.CanEdit)
                BeginEdit(GanttControl.ItemByRowIndex(row), column);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.Down && SelectedRowIndex < GanttControl.MaxRowIndex) SelectedRowIndex++;
            if (e.KeyCode == Keys.Up && SelectedRowIndex > 0) SelectedRowIndex--;
        }

        // A double click opens a TextBox over the cell, unless BeforeEdit cancels it.
        private void BeginEdit(GanttItem item, GanttDataColumn column)
        {
            GanttItemCancelEventArgs args = new GanttItemCancelEventArgs(item);
            if (BeforeEdit != null) BeforeEdit(this, args);
            if (args.Cancel) return;
            editItem = item;
            editColumn = column;
            TextBox box = new TextBox();
            box.Bounds = new Rectangle(ColumnLeft(column), GanttControl.RowTop(item.RowIndex), column.Width, GanttControl.RowHeight);
            box.Text = FormatValue(GetItemProperty(item, column.Key), column, column.EditFormatString);
            box.KeyDown += EditControl_KeyDown;
            EditControl = box;
            Controls.Add(box);
            box.Focus();
        }

        private void EditControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Enter);
                e.Handled = true;
            }
        }

        // Saving asks UpdatingItem, stores the value as the column's EditType reads it and reports ItemUpdated.
        public void EndEdit(bool save)
        {
            if (!IsEditing) return;
            Control box = EditControl;
            if (save)
            {
                GanttItemCancelEventArgs args = new GanttItemCancelEventArgs(editItem);
                if (UpdatingItem != null) UpdatingItem(this, args);
                if (!args.Cancel && StoreValue(editItem, editColumn, box.Text) && ItemUpdated != null)
                    ItemUpdated(this, new GanttItemEventArgs(editItem));
            }
            EditControl = null;
            Controls.Remove(box);
            box.Dispose();
            GanttControl.Invalidate();
        }

        private bool StoreValue(GanttItem item, GanttDataColumn column, string text)
        {
            object value = text;
            DateTime date;
            double number;
            bool check;
            switch (column.EditType)
            {
                case GanttEditTypes.DateEditor:
                case GanttEditTypes.TimeEditor:
                    if (!DateTime.TryParseExact(text, column.EditFormatString ?? "", CultureInfo.CurrentCulture, DateTimeStyles.None, out date) && !DateTime.TryParse(text, out date))
                        return false;
                    value = date;
                    break;
                case GanttEditTypes.NumberEditor:
                case GanttEditTypes.DurationEditor:
                    if (!double.TryParse(text, out number)) return false;
                    value = number;
                    break;
                case GanttEditTypes.CheckBoxEditor:
                    if (!bool.TryParse(text, out check)) return false;
                    value = check;
                    break;
                case GanttEditTypes.ComboBoxEditor:
                    ValueListItem listItem = column.ValueList.FirstOrDefault(v => v.Text == text);
                    if (listItem != null) value = listItem.Value;
                    break;
            }
            if (column.Key == "Text") item.Text = text;
            else if (column.Key == "StartDate" && value is DateTime) item.StartDate = (DateTime)value;
            else if (column.Key == "EndDate" && value is DateTime) item.EndDate = (DateTime)value;
            else item.SetProperty(column.Key, value);
            return true;
        }

        #endregion
    }
}
