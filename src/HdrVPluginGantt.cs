/*
 * Hosts two linked Gantt chart and grid pairs: a main pair (GanttD/GanttDG) that is shown, and a
 * second "Money" pair that starts hidden but receives every task and task column added through the
 * public methods. The same "ind" key is stored on both copies of a task, so GetItemByID can match
 * them across diagrams, and SynchronizeMoneyDiagram uses that key to copy edited values from the
 * main pair. Keyboard input and item updates go to the host through the IGanttInterfaceEvents
 * object. SetInterfaceEvents must be called before the host object is needed, because it is used
 * without null checks. Init must run before SetWorkTime and SetWorkDayOfWeek, because Init resets
 * the working hours.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RemObjects.Hydra;
using KS.Gantt;
using KS.Gantt.Calendars;
using System.Drawing.Printing;

namespace GanttPlugin
{
    [PluginAttribute()]
    [VisualPluginAttribute()]
    public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface
    {
        private BarFormatStyle mBFS;
        private const string VERSION_INFO = "Версия 2.2.0.0 от 23.08.2018";
        private const string STR_GROUPOFCHILDS = "Дочерние задачи";
        /// <summary>
        /// Host callback object. It is null until SetInterfaceEvents is called. The key handlers
        /// and AddTaskG (when a parent key is given) call it unchecked.
        /// </summary>
        private IGanttInterfaceEvents m_InterfaceEvents = null;
        private TaskComp m_tc = null;
        private ResourceComp m_rc = null;
        private bool m_panelSplitterMove = false;
        private bool m_textFilterEnabled = false;
        private string m_EditColumn = "";
        private bool m_FirstPrint = true;
        private bool m_PrintInPreview = true;
        private bool m_PreviewOpened = false;
        private int m_CurrentPrintPage = 0;
        private int m_CurrentPrintRangePage = 0;
        private int m_XNextDGPage = 0;
        private int m_YNextDGPage = 0;
        private ivcPrintParams m_PrintParams;
        private ivcGanttRestoreParams m_GanttRestoreParams;
        private int m_PrintedAreaHeight = 0;
        private int m_PrintedAreaWidth = 0;
        private bool m_DGPrinting = false;
        private int m_PageIndecesSize = 0;
        private int m_TotalHeight = 0;
        private bool m_OnePage = false;
        private int m_AllPrintedDGArea = 0;

        /// <summary>
        /// Position and grid column of the last hint shown. The constructor sets the column and Y
        /// to -1, meaning no hint has been shown yet.
        /// </summary>
        private int mLastHintShowedGridColumn;
        private int mLastHintShowedX;
        private int mLastHintShowedY;

        private DateTime mLastStartDT;
        private DateTime mLastEndDT;

        private DateTime mLastStartDTMoney;
        private DateTime mLastEndDTMoney;

        /// <summary>
        /// Working-day start and end, in hours, passed to each new WorkingHour. Both stay 0.0 until
        /// Init sets them to 0 and 24.
        /// </summary>
        double mStartWork;
        double mEndWork;

        private Rectangle Cell_Rect;

        private KS.Gantt.Gantt GanttD;
        private KS.Gantt.GanttDataGrid GanttDG;
        private System.Windows.Forms.TextBox tbFindText;
        private System.Windows.Forms.Panel panelFilterText;
        private System.Windows.Forms.Panel panelGantt;
        private System.Windows.Forms.Panel panelSplitter;
        private KS.Gantt.Gantt GanttDMoney;
        private KS.Gantt.GanttDataGrid GanttDGMoney;
        private System.Drawing.Printing.PrintDocument printGanttDocument;
        private System.Windows.Forms.PageSetupDialog pageganttSetupDialog;
        private System.Windows.Forms.PictureBox pbGanttPicture;
        private System.Windows.Forms.PrintDialog GanttPrintDialog;
        private System.Windows.Forms.PrintPreviewDialog GanttPrintPreviewDialog;
        private System.Windows.Forms.ToolTip HintControl;
        private System.Windows.Forms.Label lbDiagramBottomMessage;
        private System.Windows.Forms.Timer tmrEditRelation;
        private System.Windows.Forms.ComboBox cbOfficer;
        private System.Windows.Forms.Panel pnlTopScroll;
        private System.Windows.Forms.Panel pnlCellTop;
        private System.Windows.Forms.Panel pnlCellRight;
        private System.Windows.Forms.Panel pnlCellLeft;
        private System.Windows.Forms.Panel pnlCellBottom;
        private System.Windows.Forms.Timer tmrHint;
        private System.Windows.Forms.Timer tmrReDraw;
        public System.Windows.Forms.ImageList imList;

        System.Drawing.Drawing2D.AdjustableArrowCap bigArrow = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 5);
        Point p1 = new Point(), p2 = new Point();
        Point MDbClick = new Point(0,0);
        /// <summary>
        /// Keys ("ind") of the two ends of the last dependency added, stored by
        /// Dependencies_ListChanged just before it starts tmrEditRelation.
        /// </summary>
        string AEditRelationFromAct = "";
        string AEditRelationToAct = "";
        bool DoSetOfficer = true;
        private int PrevColIndex = 0;
        private int PrevScrollOffsetX = 0;
        private int m_scrollpos = 0;
        private System.ComponentModel.IContainer components = null;

        public HdrVPluginGantt()
            : base()
        {
            // InitializeComponent must run first, because it creates every control that the rest
            // of the constructor touches.
            InitializeComponent();
            m_InterfaceEvents = null;

            m_tc = new TaskComp();
            m_tc.Condition = 0;

            m_rc = new ResourceComp();
            m_rc.Condition = 0;

            m_panelSplitterMove = false;
            pbGanttPicture.Visible = false;
            imList.Images.Clear();

            // Only the main pair is visible at start. AddTask and AddColumn still fill the hidden
            // Money pair, so both stay structurally in step.
            GanttDMoney.Visible = false;
            GanttDGMoney.Visible = false;

            GanttD.Visible = true;
            GanttDG.Visible = true;

            SetGrayTextFinder("Поиск");

            mLastHintShowedGridColumn = -1;
            mLastHintShowedY = -1;

            mLastStartDT = DateTime.Now;
            mLastEndDT = DateTime.Now;

            mLastStartDTMoney = DateTime.Now;
            mLastEndDTMoney = DateTime.Now;

            // Both diagram and grid pairs get the same defaults, so a later switch between them
            // shows a consistent layout.
            SetGanttDefaults(GanttD, GanttDG);
            SetGanttDefaults(GanttDMoney, GanttDGMoney);

            mBFS = new BarFormatStyle();

            // With KeyPreview on, FormKeyDown and FormKeyUp see keys before the focused grid or
            // chart does. This lets them swallow keys by setting Handled.
            KeyPreview = true;

            KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormKeyDown);
            KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormKeyUp);

            // Builds a square bitmap whose sides both equal the system cursor width, and stretches
            // the standard hand cursor into it. The result is turned into a custom cursor through
            // an icon handle. The Graphics and the bitmap are disposed once the icon exists.
            Bitmap bm = new Bitmap(System.Windows.Forms.SystemInformation.CursorSize.Width, System.Windows.Forms.SystemInformation.CursorSize.Width);
            Rectangle rc = new Rectangle(0, 0, bm.Width, bm.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm);
            System.Windows.Forms.Cursors.Hand.DrawStretched(g, rc);

            myCursorHand = new Cursor(bm.GetHicon());
            g.Dispose();
            bm.Dispose();

        }

        private System.Windows.Forms.Cursor myCursorHand;

        /// <summary>
        /// On key release, Insert asks the host to create an action, and F2 starts editing the
        /// "Text" column. Insert does nothing when the host reports that editing is not allowed.
        /// </summary>
        private void FormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                if (!m_InterfaceEvents.CanEditGantt())
                    return;
                string AParentID = "";

                // With Shift held, the new action is created under the selected row. Otherwise an
                // empty parent ID is passed, which the host receives as "no parent".
                if (e.Shift)
                    AParentID = GetSelectedItemInDG();

                string LastActionID = m_InterfaceEvents.DoCreateNewAction(AParentID);
                GanttDG.Focus();

                // The new action is found by the ID the host returns. If no item in the main
                // diagram has that ID, the row selection is left unchanged.
                KS.Gantt.GanttItem Action = GetItemByID(GanttD, LastActionID);
                if (Action != null)
                    GanttDG.SelectedRowIndex = Action.RowIndex;

                GanttD.ScrollDown();
                // The "Text" column becomes the selected cell only when it is visible, so an
                // immediate edit lands on the name.
                if (GanttDG.TaskColumns.ColumnByKey("Text").Visible)
                    GanttDG.SelectedColumnIndex = GanttDG.TaskColumns.ColumnByKey("Text").Position;
            }

            if (e.KeyCode == Keys.F2)
            {
                // Scans all task columns for key "Text". For each match it selects the column and
                // asks the host to start editing.
                for (int i = 0; i < GanttDG.TaskColumns.Count; i++)
                {
                    if (GanttDG.TaskColumns[i].Key == "Text")
                    {
                        GanttDG.SelectedColumnIndex = GanttDG.TaskColumns[i].Position;
                        m_InterfaceEvents.DoEditValue();
                    }
                }
            }
        }

        /// <summary>
        /// Each key combination below is tested with its own if, not else-if. Combinations that are
        /// handled set Handled so the grid does not also act on them. The Up and Down branches may
        /// return early.
        /// </summary>
        public void FormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left && e.Alt == true && e.Shift == true)
            {
                m_InterfaceEvents.DoIncLevel();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Right && e.Alt == true && e.Shift == true)
            {
                m_InterfaceEvents.DoDecLevel();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Delete)
            {
                // Delete is marked handled even while a cell is being edited, but the host deletes
                // the item only when no table edit is in progress.
                if (!IsTableEditing()) m_InterfaceEvents.DoDeleteItem();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.F && e.Control)
            {
                // Ctrl+F sends the marker text "%Ctrl+F%" through the filter-text callback, rather
                // than a real filter string.
                m_InterfaceEvents.OnFilterTextChanged("%Ctrl+F%");
                e.Handled = true;
            }
            if (e.Alt && e.KeyCode == Keys.L)
            {
                // Alt+L creates a relation only when at least two items are selected in the main
                // diagram.
                if (this.GanttD.SelectedItems.Count > 1) m_InterfaceEvents.DoCreateRelation();
            }
            // Ctrl+Z is swallowed here, and no other action is taken.
            if (e.KeyCode == Keys.Z && e.Control)
            {
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Down)
            {
                // While a cell is being edited, Down is swallowed and the method returns, so the
                // later key checks are skipped.
                if (IsTableEditing())
                {
                    e.Handled = true;
                    return;
                }

                if (GanttDG.Focused)
                {
                    // When the grid has focus and already sits on the last row (MaxRowIndex),
                    // selection is moved one row back. For example, with MaxRowIndex 10 and row 10
                    // selected, the selection becomes 9. Handled is not set, so the grid still
                    // receives the key.
                    if (GanttDG.SelectedRowIndex == GanttD.MaxRowIndex)
                        GanttDG.SelectedRowIndex = GanttD.MaxRowIndex - 1;
                }
                else
                {
                    // When focus is elsewhere, the selection is moved down here, stopping at
                    // MaxRowIndex. Both controls are then repainted so the highlight stays in
                    // step.
                    if (GanttDG.SelectedRowIndex != GanttD.MaxRowIndex)
                        GanttDG.SelectedRowIndex = GanttDG.SelectedRowIndex + 1;

                    GanttD.Invalidate();
                    GanttDG.Invalidate();
                }

            }
            if (e.KeyCode == Keys.Up)
            {
                if (IsTableEditing())
                {
                    e.Handled = true;
                    return;
                }

                if (GanttDG.Focused)
                {
                    // Mirror of the Down case. When the grid has focus and row 0 is selected, the
                    // selection is set to row 1 before the grid receives the key.
                    if (GanttDG.SelectedRowIndex == 0)
                        GanttDG.SelectedRowIndex = 1;
                }
                else
                {
                    if (GanttDG.SelectedRowIndex != 0)
                        GanttDG.SelectedRowIndex = GanttDG.SelectedRowIndex - 1;

                    GanttD.Invalidate();
                    GanttDG.Invalidate();
                }
            }

            if (e.KeyCode == Keys.Subtract && !IsTableEditing())
            {
                // AllowZoom is switched on only around the ZoomOut call and switched off again
                // right after it.
                GanttD.AllowZoom = true;
                GanttD.ZoomOut();
                GanttD.AllowZoom = false;
            }

            if (e.KeyCode == Keys.Add && !IsTableEditing())
            {
                GanttD.AllowZoom = true;
                GanttD.ZoomIn();
                GanttD.AllowZoom = false;
            }
        }

        /// <summary>
        /// Clear all gantt tasks and data
        /// </summary>
        public void Clear()
        {
            // Clears the data of both diagrams, so the hidden Money copy stays in step with the
            // main one.
            GanttD.ClearData();
            GanttDMoney.ClearData();
        }

        /// <summary>
        /// Init plugin
        /// </summary>
        public void Init()
        {
            // The hours must be set before the calendars, because SetDefaultWorkDay reads them.
            // With these values each worked day gets WorkingHour(0, 24).
            mStartWork = 0;
            mEndWork = 24.0;

            InitDefaultCalendar(GanttD);
            InitDefaultCalendar(GanttDMoney);
        }

        /// <summary>
        /// Only the calendar at index 0 is configured. Monday to Friday are worked and Saturday and
        /// Sunday are not, all using the current mStartWork and mEndWork.
        /// </summary>
        private void InitDefaultCalendar(Gantt AGanttD)
        {
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Friday, true);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Monday, true);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Thursday, true);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Tuesday, true);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Wednesday, true);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Saturday, false);
            SetDefaultWorkDay(AGanttD.CalendarList[0], DayOfWeek.Sunday, false);
        }

        /// <summary>
        /// Applies the same day setting to both diagrams, using whatever working hours are stored
        /// at the time of the call.
        /// </summary>
        public void SetWorkDayOfWeek(int ADay, bool AWorked)
        {
            DayOfWeek day = GetDayOfWeekFromInt(ADay);

            SetDefaultWorkDay(GanttD.CalendarList[0], day, AWorked);
            SetDefaultWorkDay(GanttDMoney.CalendarList[0], day, AWorked);
        }

        /// <summary>
        /// Only stores the hours. Calendars change only when SetDefaultWorkDay runs again, through
        /// SetWorkDayOfWeek or Init, and Init overwrites these values with 0 and 24.
        /// </summary>
        public void SetWorkTime(double AStartTime, double AEndTime)
        {
            mStartWork = AStartTime;
            mEndWork = AEndTime;
        }

        private void SetDefaultWorkDay(Calendar ACal, DayOfWeek ADay, bool AWorked)
        {
            // Existing hours are cleared first so that repeated calls do not pile up hour ranges.
            // A day that is not worked ends up with no hours at all.
            ACal.WorkingDays.ClearWorkingHours(ADay);
            ACal.SetWorkingDay(ADay, AWorked);

            if (AWorked)
                ACal.AddWorkingHour(ADay, new WorkingHour(mStartWork, mEndWork));
        }

        /// <summary>
        /// Set plugin callback object
        /// </summary>
        /// <param name="AInterfaceEvents">Interface object to the plugin host</param>
        public void SetInterfaceEvents(IGanttInterfaceEvents AInterfaceEvents)
        {
            m_InterfaceEvents = AInterfaceEvents;
        }

        public void DoTestFunc(String AParam)
        {
            // Only the parameter "version_info" is recognised. Any other value does nothing.
            if (AParam == "version_info")
                MessageBox.Show(VERSION_INFO);
        }

        /// <summary>
        /// Поиск объекта по его ID среди задач и групп
        /// </summary>
        /// <param name="AGanttD">Диаграмма поиска</param>
        /// <param name="AItemID">ID элемента для поиска</param>
        /// <returns>Найденный элемент</returns>
        public GanttItem GetItemByID(Gantt AGanttD, String AItemID)
        {
            // Ищем запись по ключу
            if (AItemID != null && AItemID != "")
            {
                // Tasks are scanned before groups, and the first item whose "ind" matches exactly
                // (ordinal comparison) is returned. A null or empty ID, or no match, gives null.
                // Because ConvertActionToGroup copies properties, a task turned into a group is
                // still found under its old key.
                for (int i = 0; i < AGanttD.Tasks.Count; i++)
                {
                    if (AGanttD.Tasks[i].GetProperty("ind") != null && AGanttD.Tasks[i].GetProperty("ind").ToString().Equals(AItemID, System.StringComparison.Ordinal))
                    {
                        return AGanttD.Tasks[i];
                    }
                }

                for (int i = 0; i < AGanttD.Groups.Count; i++)
                {
                    if (AGanttD.Groups[i].GetProperty("ind") != null && AGanttD.Groups[i].GetProperty("ind").ToString().Equals(AItemID, System.StringComparison.Ordinal))
                    {
                        return AGanttD.Groups[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns self group of TaskItem if it exists
        /// </summary>
        /// <param name="ATask">TaskItem</param>
        /// <returns>Self GroupItem if task transformed to group item or null</returns>
        public GroupItem GetSelfGroup(TaskItem ATask)
        {
            // A task's "self group" is its parent when the parent's text equals the task's text
            // exactly. For example, task "Build" under group "Build" returns that group, while
            // under "Phase 1" it returns null. A null ATask throws.
            if (ATask.ParentItem != null && ATask.ParentItem.Text.Equals(ATask.Text, System.StringComparison.Ordinal))
                return ATask.ParentItem;
            return null;
        }

        /// <summary>
        /// Returns group of childs of TaskItem if it exists
        /// </summary>
        /// <param name="ATask">TaskItem</param>
        /// <returns>Group of childs if ATask has it or return null</returns>
        public GroupItem GetChildsGroup(TaskItem ATask)
        {
            // Looks only at the direct children of the self group, returning the first one whose
            // text equals STR_GROUPOFCHILDS. If that child is not a GroupItem, the cast throws
            // InvalidCastException.
            GroupItem lSelfGroup = GetSelfGroup(ATask);
            if (lSelfGroup != null)
            {
                for (int i = 0; i < lSelfGroup.ChildCount; i++)
                {
                    if (lSelfGroup.ChildItems[i].Text.Equals(STR_GROUPOFCHILDS, StringComparison.Ordinal))
                        return (GroupItem)lSelfGroup.ChildItems[i];
                }
            }
            return null;
        }

        public bool HasSelfGroup(TaskItem Task)
        {
            if (Task != null)
            {
                // Same parent-text test as GetSelfGroup, but a null task gives false instead of
                // throwing.
                if ( Task.ParentItem != null && Task.ParentItem.Text.Equals( Task.Text, System.StringComparison.Ordinal) )
                {
                    return true;
                }                    
            }
            return false;
        }

        /// <summary>
        /// Replaces a task with a group of the same text under the same parent. The group takes all
        /// of the task's properties through XML, so "ind" and "recordid" carry over, and it gets
        /// image 1 where tasks use 0.
        /// </summary>
        private GroupItem ConvertActionToGroup(Gantt AGanttD, TaskItem ATask)
        {
            GroupItem NewGroup = AGanttD.AddGroup(ATask.Text);

            if (ATask.ParentItem != null)
            {
                ATask.ParentItem.AddChild(NewGroup);
            }

            // Properties are copied before the task is removed from Tasks, while it is still
            // complete.
            NewGroup.SetPropertiesXML(ATask.GetPropertiesXML());
            NewGroup.ImageIndex = 1;

            AGanttD.Tasks.Remove(ATask);

            return NewGroup;
        }

        public string AddTaskG(Gantt AGanttD, GanttDataGrid AGanttDG, 
            String ATaskName, double AStartDate, double AEndDate, 
            String AKey, String ARecordID, String AParentTaskKey)
        {
            // Any table edit in progress is cancelled first, so adding rows cannot clash with an
            // open cell editor.
            if (IsTableEditing())
                TableEditingCancel(true);

            // The parent is looked up before the new task is added, so the new task cannot be
            // picked as its own parent.
            GanttItem Parent = GetItemByID(AGanttD, AParentTaskKey);
            TaskItem Task = new TaskItem();
            

            // Every new task reports added dependencies to Dependencies_ListChanged.
            Task.Dependencies.ListChanged += Dependencies_ListChanged;
            DateTime sd = DateTime.FromOADate(AStartDate);
            DateTime ed = DateTime.FromOADate(AEndDate);

            Task.Text = ATaskName;
            Task.StartDate = sd;
            Task.EndDate = ed;
            // PlanedFinish and PlanedFinishTime both hold the full end DateTime. Separate date and
            // time columns can then show their own parts of one value.
            Task.SetProperty("PlanedFinish", ed);
            Task.SetProperty("PlanedFinishTime", ed);
            Task.SetProperty("ind", AKey);
            Task.SetProperty("recordid", ARecordID);
            Task.EndDateRule = DateRules.FinishToStart;
            Task.StartDateRule = DateRules.FinishToStart;
            Task.RowIndex = 0;
            Task.ImageIndex = 0;
            AGanttD.AddTask(Task);
            
            // A group parent simply adopts the task. A task parent is first turned into a group by
            // ConvertActionToGroup. Layout is suspended while items are re-parented.
            if (Parent != null)
            {
                if (Parent is GroupItem)
                {
                    GroupItem GroupTask = (GroupItem)Parent;
                    AGanttD.SuspendItemLayout();
                    GroupTask.AddChild(Task);
                    AGanttD.ResumeItemLayout();
                }
                else
                {
                    AGanttD.SuspendItemLayout();
                    GroupItem NewGroup = ConvertActionToGroup(AGanttD, (TaskItem)Parent);
                    NewGroup.AddChild(Task);
                    AGanttD.ResumeItemLayout();
                }

                // The host is told that the parent's start and planned finish may have changed,
                // passing item type 0.
                m_InterfaceEvents.OnItemUpdated(AParentTaskKey, 0, "StartDate");
                m_InterfaceEvents.OnItemUpdated(AParentTaskKey, 0, "PlanedFinish");
            }

            // This block always inspects the main GanttD, whichever diagram was passed in. When
            // the chart is collapsed to width 1 and the rows overflow, it is widened to 18 pixels
            // at the panel's right edge to make room for the scroll bar. For example, 20 items at
            // RowHeight 20 plus a 40-pixel header give 440, which exceeds a height of 400. The
            // grid takes the rest of the width, and pnlTopScroll covers the header area above the
            // scroll bar.
            if (GanttD.Width == 1)
            {
                bool hasScrollBar = (GanttD.Tasks.Count + GanttD.Groups.Count) * GanttD.RowHeight + GanttD.HeaderManager.Height > GanttD.Height;
                if ( hasScrollBar )
                {
                    GanttD.Width = 18;
                    GanttD.Left = panelGantt.Width - GanttD.Width;
                    GanttDG.Width = panelGantt.Width - 18;

                    pnlTopScroll.Height = GanttD.HeaderManager.Height;
                    pnlTopScroll.Width = 18;
                    pnlTopScroll.Top = GanttD.Top;
                    pnlTopScroll.Left = GanttD.Left;
                    pnlTopScroll.Visible = true; 
                }
            }

            return AKey;
        }

        /// <summary>
        /// Acts only on added dependencies. It finds the owning task in the main GanttD by
        /// comparing dependency lists, so lists that belong to Money-diagram tasks find no match.
        /// It stops at the first match.
        /// </summary>
        void Dependencies_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                for (int i = 0; i < GanttD.Tasks.Count; i++)
                {
                    if (sender.Equals(GanttD.Tasks[i].Dependencies))
                    {
                        // Both keys are read before any removal, because RemoveAt would invalidate
                        // e.NewIndex.
                        string FromAct = GanttD.Tasks[i].GetProperty("ind").ToString();
                        string ToAct = GanttD.Tasks[i].Dependencies[e.NewIndex].Task.GetProperty("ind").ToString();

                        // A dependency whose Tag is null is removed at once. Only dependencies
                        // with a Tag set stay in the list, yet the keys are stored in either case.
                        if (GanttD.Tasks[i].Dependencies[e.NewIndex].Tag == null)
                            GanttD.Tasks[i].Dependencies.RemoveAt(e.NewIndex);

                        AEditRelationFromAct = FromAct;
                        AEditRelationToAct = ToAct;

                        // Starts tmrEditRelation after 199 ms with the two stored keys.
                        tmrEditRelation.Interval = 199;
                        tmrEditRelation.Enabled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Add task to Gantt by ID
        /// </summary>
        /// <param name="ATaskName">Task name</param>
        /// <param name="AStartDate">Task start date in OADate</param>
        /// <param name="AEndDate">Task end date in OADate</param>
        /// <param name="AKey">Unique gantt ID</param>
        /// <param name="ARecordID">Unique database record ID</param>
        /// <param name="AParentTaskKey">Parent gantt ID</param>
        /// <returns>Unique gantt ID</returns>
        public String AddTask(String ATaskName, 
            double AStartDate, double AEndDate, 
            String AKey, String ARecordID, String AParentTaskKey)
        {
            // The Money diagram is filled first with the same key, then the main one. Only the
            // main diagram's result is returned, and it equals AKey.
            AddTaskG(GanttDMoney, GanttDGMoney, ATaskName, AStartDate, AEndDate, AKey, ARecordID, AParentTaskKey);

            return AddTaskG(GanttD, GanttDG, ATaskName, AStartDate, AEndDate, AKey, ARecordID, AParentTaskKey);
        }

        private string AddColumnG(GanttDataGrid AGanttDG, String AKey, String ACaption, int AType)
        {
            // If the grid returns no column, an empty string is returned and nothing is
            // configured.
            GanttDataColumn gc = AGanttDG.TaskColumns.Add(AKey, ACaption);
            if (gc == null) 
                return "";

            // The type code chooses the editor: 1 date, 2 time, 3 check box, 4 combo box, 5
            // number, 6 duration, 7 text. Any other value gives a column that cannot be edited in
            // place. Date columns show the short date ("d") but are edited as yyyy.MM.dd.
            switch (AType)
            {
                case 1:
                    gc.EditType = GanttEditTypes.DateEditor;
                    gc.DisplayFormatString = "d";
                    gc.EditFormatString = "yyyy.MM.dd";
                    break;
                case 2:
                    gc.EditType = GanttEditTypes.TimeEditor;
                    gc.DisplayFormatString = "t";
                    gc.EditFormatString = "HH:mm";
                    break;
                case 3:
                    gc.EditType = GanttEditTypes.CheckBoxEditor;
                    break;
                case 4:
                    gc.EditType = GanttEditTypes.ComboBoxEditor;
                    break;
                case 5:
                    gc.EditType = GanttEditTypes.NumberEditor;
                    break;
                case 6:
                    gc.EditType = GanttEditTypes.DurationEditor;
                    gc.DisplayFormatString = "d";
                    gc.EditFormatString = "dd дней";
                    break;
                case 7:
                    gc.EditType = GanttEditTypes.TextEditor;
                    break;
                default :
                    gc.EditType = GanttEditTypes.None;
                    break;
            }
            
            gc.ShowValueForTaskItem = true;
            gc.ShowValueForGroupItem = true;
            gc.ShowValueForMilestone = true;
            gc.ShowValueForResourceItem = false;
            // Only the "id" column is read-only. "Text" is 150 pixels wide, and every other column
            // is 105.
            gc.CanEdit = (AKey != "id");
            if (AKey == "Text")
                gc.Width = 150;
            else
                gc.Width = 105;
            
            return AKey;
        }

        public String AddColumn(String AKey, String ACaption, int AType)
        {
            // The Money grid gets the column first. The main grid's result is returned.
            AddColumnG(GanttDGMoney, AKey, ACaption, AType);
            return AddColumnG(GanttDG, AKey, ACaption, AType);
        }

        /// <summary>
        /// Works like AddColumnG, but on the resource columns of a single grid. Date and time both
        /// display "yyyy.MM.dd HH:mm", and duration displays "h". No edit format, width or CanEdit
        /// is set here.
        /// </summary>
        public String AddResourceColumnG(GanttDataGrid AGanttDG, String AKey, String ACaption, int AType)
        {
            GanttDataColumn gc = AGanttDG.ResourceColumns.Add(AKey, ACaption);
            if (gc == null) 
                return "";

            switch (AType)
            {
                case 1:
                    gc.EditType = GanttEditTypes.DateEditor;
                    gc.DisplayFormatString = "yyyy.MM.dd HH:mm";
                    break;
                case 2:
                    gc.EditType = GanttEditTypes.TimeEditor;
                    gc.DisplayFormatString = "yyyy.MM.dd HH:mm";
                    break;
                case 3:
                    gc.EditType = GanttEditTypes.CheckBoxEditor;
                    break;
                case 4:
                    gc.EditType = GanttEditTypes.ComboBoxEditor;
                    break;
                case 5:
                    gc.EditType = GanttEditTypes.NumberEditor;
                    break;
                case 6:
                    gc.EditType = GanttEditTypes.DurationEditor;
                    gc.DisplayFormatString = "h";
                    break;
                case 7:
                    gc.EditType = GanttEditTypes.TextEditor;
                    break;
                default :
                    gc.EditType = GanttEditTypes.None;
                    break;
            }
            
            // Show for all gantt items
            gc.ShowValueForTaskItem = true;
            gc.ShowValueForGroupItem = true;
            gc.ShowValueForMilestone = true;
            gc.ShowValueForResourceItem = true;
            
            return AKey;
        }

        public void SetColumnParams(int AColDGType, String AKey, bool AAutoMinWidth, bool ACanEdit, int AMinWidth, int AWidth)
        {
            GanttDataColumn Column;
            // 0 selects the main grid's task columns, 1 its resource columns, and 2 the Money
            // grid's resource columns. No code reaches the Money task columns. Any other value, or
            // an unknown key, leaves everything unchanged.
            switch (AColDGType)
            {
                case 0 :
                    Column = GanttDG.TaskColumns.ColumnByKey(AKey);
                    break;
                case 1:
                    Column = GanttDG.ResourceColumns.ColumnByKey(AKey);
                    break;
                case 2:
                    Column = GanttDGMoney.ResourceColumns.ColumnByKey(AKey);
                    break;
                default :
                    return;
            }

            if (Column != null)
            {
                Column.AutoMinWidth = AAutoMinWidth;
                Column.CanEdit = ACanEdit;
                Column.MinWidth = AMinWidth;
                Column.Width = AWidth;
            }
        }

        private int GetGanttItemType(GanttItem AItem)
        {
            // Maps the item kind to a numeric code: task 0, milestone 1, group 2, anything else
            // -1.
            switch (AItem.ItemType)
            {
                case GanttItemType.TaskItem: return 0;
                case GanttItemType.GroupItem: return 2;
                case GanttItemType.MilestoneItem: return 1;
                default: return -1;
            }
        }

        private void SynchronizeMoneyDiagram(String AKey, int AItemType, String AColumnKey)
        {
            GanttItem Obj, ObjMoney = null;

            // Runs only for a non-empty key and column key, and only in view mode 1. Both diagrams
            // must hold an item with that key, because the lookups' results are used without a
            // null check.
            if (AKey != null && AColumnKey != null)
                if (AKey != "" && AColumnKey != "")
                    if (GetViewMode() == 1)
                    {
                        Obj = GetItemByID(GanttD, AKey);
                        ObjMoney = GetItemByID(GanttDMoney, AKey);
                        // Text and dates are copied as item fields. StartDate and StartTime both
                        // map to StartDate, and PlanedFinish and PlanedFinishTime both map to
                        // EndDate. Any other column key is copied as a property of the same name.
                        if (AColumnKey.Equals("Text", StringComparison.Ordinal))
                            ObjMoney.Text = Obj.Text;
                        else if (AColumnKey.Equals("StartDate", StringComparison.Ordinal) || AColumnKey.Equals("StartTime", StringComparison.Ordinal))
                            ObjMoney.StartDate = Obj.StartDate;
                        else if (AColumnKey.Equals("PlanedFinish", StringComparison.Ordinal) || AColumnKey.Equals("PlanedFinishTime", StringComparison.Ordinal))
                            ObjMoney.EndDate = Obj.EndDate;
                        else
                            ObjMoney.SetProperty(AColumnKey, Obj.GetProperty(AColumnKey));
                    }
        }
    }
}
