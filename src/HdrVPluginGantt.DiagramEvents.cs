/*
 * Couples two Gantt diagrams, the main one GanttD and the money one GanttDMoney, and the task grid
 * GanttDG to a host through m_InterfaceEvents. Mouse, selection and paint events on the controls
 * are passed on to the host as the selected item's "ind" property, the item's id string.
 * Mouse-down on the main diagram records the point of a left double click in MDbClick. The custom
 * relation painter then hit-tests each drawn segment against that point and starts tmrEditRelation
 * with the clicked relation's endpoints. Public methods let the host switch the table layout,
 * column sets, done-task visibility, milestones, editing state and selection.
 */
using System;
using System.Windows.Forms;
using RemObjects.Hydra;
using System.Drawing;
using KS.Gantt;
using System.Drawing.Drawing2D;
using RemObjects.Hydra.CrossPlatform;



namespace GanttPlugin
{
    public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, IHYCrossPlatformInterface
    {

        //================================================

        string GetTaskIconsHint(KS.Gantt.GanttDataGrid AGrid, KS.Gantt.Gantt AGantt, KS.Gantt.GanttItem AGi, KS.Gantt.GanttDataColumn AGc)
        {
            // Builds a hint of up to two lines for a grid row: the task's status label, a line
            // break, then a priority label. Returns an empty string when the row, the column, the
            // "ind" id or the task lookup is missing, or when the item is not a TaskItem.
            string res = "";
            object st;

            if (AGi == null || AGc == null) return res;

            // "ind" holds the item id that the plugin uses everywhere; the grid row is mapped back
            // to the diagram item through it.
            st = AGrid.GetItemProperty(AGi, "ind");
            if (st == null) return res;
            
            KS.Gantt.GanttItem item;
            KS.Gantt.TaskItem task;

            // The id is resolved against AGantt, so the hint reflects the diagram's item rather
            // than the grid row object.
            item = GetItemByID(AGantt, st.ToString());
            if (item == null) { return res; }
            
            if (item is KS.Gantt.TaskItem)
            {
                task = (item as KS.Gantt.TaskItem);

                // Done returns straight after its label, so a finished task's hint has no line
                // break and no priority. Any status not listed falls back to the same text as
                // Assigned.
                switch (task.Status)
                {
                    case KS.Gantt.TaskItem.TaskStates.Assigned:
                        {
                            res += "Назначена";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskStates.Confirmed:
                        {
                            res += "Подтверждена";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskStates.Delayed:
                        {
                            res += "Отложена";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskStates.Refused:
                        {
                            res += "Отменена";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskStates.Done:
                        {
                            res += "Выполнена";
                            return res;
                        }
                    default:
                        {
                            res += "Назначена";
                            break;
                        }
                }

                res += "\r\n";

                // Normal adds nothing, so a Normal-priority task yields the status followed by a
                // trailing "\r\n". VeryHigh shares High's text and VeryLow shares Low's, so each
                // pair reads the same.
                switch (task.Priority)
                {
                    case KS.Gantt.TaskItem.TaskPriorities.VeryHigh:
                        {
                            res += "Высокий приоритет";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskPriorities.High:
                        {
                            res += "Высокий приоритет";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskPriorities.Normal:
                        {
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskPriorities.Low:
                        {
                            res += "Низкий приоритет";
                            break;
                        }
                    case KS.Gantt.TaskItem.TaskPriorities.VeryLow:
                        {
                            res += "Низкий приоритет";
                            break;
                        }
                }

            }
            return res;
        }

        /// <summary>
        /// Shows the full Text of the row's item as a floating hint when the mouse is over the
        /// grid's "Text" column. It remembers the column position and Y of the last hint so the
        /// hint is not re-shown on every mouse move.
        /// </summary>
        private void OnHintGanttDG(KS.Gantt.Gantt AGantt, KS.Gantt.GanttDataGrid AGanttDG, int AX, int AY)
        {
            try
            {
                // No hint while a cell edit or the officer combo box is open, because the hint
                // would cover the editor.
                if (IsTableEditing()) return;

                int Rw = GanttDG.RowIndexFromPoint(AY);
                KS.Gantt.GanttItem gi = GanttD.ItemByRowIndex(Rw);
                // Texts shorter than 200 characters hide any hint and return. Only long texts,
                // which likely don't fit the cell, get the popup; an item with null Text goes on
                // to the hint logic.
                if (gi != null && gi.Text != null && gi.Text.Length < 200)
                {
                    HintControl.Hide(GanttDG);
                    return;
                }

                // A single selected diagram item is deselected on every hover that gets this far.
                if (GanttD.SelectedItems.Count == 1)
                    GanttD.SelectedItems[0].Selected = false;

                KS.Gantt.GanttDataColumn gic = GanttDG.ColumnFromPoint(AX);

                // Only the column and Y are compared to the last shown hint. Moving along X inside
                // the same column and row keeps the current hint; a null column counts as "same
                // column".
                if (!((gic == null || mLastHintShowedGridColumn == gic.Position) &&
                    AY == mLastHintShowedY))
                {
                    // результат меняется не для данной позиции
                    HintControl.Hide(GanttDG);
                    if (gi != null && gic != null && gic.Key == "Text")
                    {
                        // The grid is disabled while the hint is shown. It is re-enabled at the
                        // end of the method and in the catch, so it never stays disabled after
                        // this call.
                        GanttDG.Enabled = false;
                        HintControl.Show(gi.Text, GanttDG, new Point(AX, AY - 10));

                        mLastHintShowedGridColumn = gic.Position;
                        mLastHintShowedX = AX;
                        mLastHintShowedY = AY;
                    }
                }
            }
            catch
            {
                // Every exception from the hint logic is swallowed here; the only recovery is
                // re-enabling the grid.
                GanttDG.Enabled = true;
            }
            GanttDG.Enabled = true;
        }

        private void GanttDG_MouseMove(object sender, MouseEventArgs e)
        {
            // The grid's mouse position is used directly as the point for row and column lookup in
            // OnHintGanttDG.
            OnHintGanttDG(GanttD, GanttDG, e.X, e.Y);
        }

        private void GanttDGMoney_MouseMove(object sender, MouseEventArgs e)
        {
        }




        /// <summary>
        /// Paint is used as a change detector. When the visible date range differs from the last
        /// one seen, the host gets the new interval once and the top scroll panel is resized to the
        /// header height.
        /// </summary>
        private void GanttD_Paint(object sender, PaintEventArgs e)
        {
            if ((mLastStartDT != GanttD.StartDate) || (mLastEndDT != GanttD.EndDate))
            {
                mLastStartDT = GanttD.StartDate;
                mLastEndDT = GanttD.EndDate;

                if (m_InterfaceEvents != null)

                    m_InterfaceEvents.OnDateTimeIntervalChanged(GetTimeInterval(GanttD.StartDate, GanttD.EndDate));

                // Keeps pnlTopScroll the same height as the diagram header, so in table mode 1 it
                // covers exactly the header area.
                this.pnlTopScroll.Height = GanttD.HeaderManager.Height;
            }

        }

        /// <summary>
        /// Same range-change detection for the money diagram, with its own last-seen dates. Both
        /// diagrams report through the same host callback, and the top scroll panel is not touched.
        /// </summary>
        private void GanttDMoney_Paint(object sender, PaintEventArgs e)
        {
            if ((mLastStartDTMoney != GanttDMoney.StartDate) || (mLastEndDTMoney != GanttDMoney.EndDate))
            {
                mLastStartDTMoney = GanttDMoney.StartDate;
                mLastEndDTMoney = GanttDMoney.EndDate;

                if (m_InterfaceEvents != null)
                    m_InterfaceEvents.OnDateTimeIntervalChanged(GetTimeInterval(GanttDMoney.StartDate, GanttDMoney.EndDate));
            }
        }

        /// <summary>
        /// Right click on a main-diagram item opens the host's context menu. Nothing happens when
        /// no host is attached.
        /// </summary>
        private void GanttD_ItemClick(object sender, GanttItemMouseEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.Mouse.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (m_InterfaceEvents != null)
                    {
                        if (!e.Item.Selected)
                        {
                            GanttD.SelectedItems.Clear();
                            GanttD.SelectNone();
                            // Clicking an item outside the current selection replaces the
                            // selection with that item alone. Clicking an already selected item
                            // keeps a multi-selection intact for the menu.
                            AddToSelected(e.Item.GetProperty("ind").ToString());
                        }
                        SelectItemDG(e.Item.GetProperty("ind").ToString());
                        // false marks the request as coming from the main diagram; the money
                        // diagram passes true.
                        m_InterfaceEvents.OnPopupMenuGanntItem(false, e.Item.GetProperty("ind").ToString());
                    }

                }
            }

        }

        /// <summary>
        /// The money diagram only raises the menu request; it neither changes the selection nor
        /// syncs the grid.
        /// </summary>
        private void GanttDMoney_ItemClick(object sender, GanttItemMouseEventArgs e)
        {
            if (e.Item != null)
            {
                if (e.Mouse.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (m_InterfaceEvents != null)
                        m_InterfaceEvents.OnPopupMenuGanntItem(true, e.Item.GetProperty("ind").ToString());
                }
            }
        }

        /// <summary>
        /// Forwards the newly selected item's id to the host; items without an "ind" property are
        /// ignored.
        /// </summary>
        private void GanttD_ItemSelected(object sender, GanttItemCancelEventArgs e)
        {
            if (m_InterfaceEvents != null)
            {
                if (e.Item != null)
                {
                    if (e.Item.GetProperty("ind") != null)
                        m_InterfaceEvents.OnDiagramTaskSelected(e.Item.GetProperty("ind").ToString());
                }

            }
        }

        private void GanttDMoney_ItemSelected(object sender, GanttItemCancelEventArgs e)
        {
            if (m_InterfaceEvents != null)
            {
                if (e.Item != null)
                {
                    if (e.Item.GetProperty("ind") != null)
                        m_InterfaceEvents.OnDiagramTaskSelected(e.Item.GetProperty("ind").ToString());
                }

            }
        }


        private void GanttD_SelectionChanged(object sender)
        {

        }

        /// <summary>
        /// Only the money diagram reports selection changes to the host.
        /// </summary>
        private void GanttDMoney_SelectionChanged(object sender)
        {

            if (m_InterfaceEvents != null)
            {
                m_InterfaceEvents.OnDiagramSelectionChanged();
            }
        }


        private void GanttD_AfterDrawItem(object sender, GanttItemDrawEventArgs e)
        {

        }



        /// <summary>
        /// Arranges GanttDG, GanttD, panelSplitter and pnlTopScroll inside panelGantt. Mode 0 shows
        /// the diagram alone, mode 1 the table almost alone, and mode 2 both side by side at the
        /// splitter; any other value changes nothing.
        /// </summary>
        public void SetTableView(int ATableViewMode)
        {
            switch (ATableViewMode)
            {
                // Diagram only: the grid and splitter are hidden and the diagram fills the panel
                // width and follows every edge on resize.
                case 0:
                    {
                        GanttDG.Visible = false;
                        panelSplitter.Visible = false;
                        GanttD.Left = 0;
                        GanttD.Width = panelGantt.Width;
                        this.pnlTopScroll.Visible = false;
                        GanttD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                        break;
                    }
                case 1:
                    {
                        int newWidth = 0;
                        // Estimates whether the diagram needs a vertical scrollbar. Example: 20
                        // tasks and 2 groups at row height 20 plus a 40 px header gives 440 + 40 =
                        // 480; on a 400 px tall diagram that is true.
                        bool hasScrollBar = 
                            GanttD.Tasks.Count * GanttD.RowHeight + GanttD.Groups.Count * GanttD.RowHeight
                            + GanttD.HeaderManager.Height
                            > GanttD.Height;

                        // Without a scrollbar the diagram is shrunk to a 1 px strip at the right
                        // edge; with one it keeps 18 px, so its scrollbar stays usable for the
                        // grid.
                        if (hasScrollBar == false)
                        {
                            newWidth = 1;
                            GanttD.Width = newWidth;

                            GanttD.Left = panelGantt.Width - newWidth;
                        }
                        else
                        {
                            newWidth = 18;
                            GanttD.Width = newWidth;
                            GanttD.Left = panelGantt.Width - newWidth;
                        }

                        panelSplitter.Visible = false;
                        GanttDG.Visible = true;
                        // The table mode shows every column, undoing SetShortColumnList.
                        SetLongColumnList();
                        GanttDG.Width = panelGantt.Width - newWidth;
                        GanttDG.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                        GanttD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

                        // With a scrollbar, pnlTopScroll is raised above the header of the narrow
                        // diagram and tmrReDraw is started.
                        if (hasScrollBar)
                        {
                            this.pnlTopScroll.Visible = true;
                            this.pnlTopScroll.BringToFront();
                            tmrReDraw.Enabled = true;
                        }
                        break;
                    }
                // Split view: the grid ends at the splitter's left edge and the diagram starts
                // right after the splitter and takes the rest of the width. Only the diagram
                // stretches to the right on resize.
                case 2:
                    {
                        GanttDG.Visible = true;
                        GanttDG.Left = 0;

                        panelSplitter.Visible = true;
                        GanttD.Left = panelSplitter.Left + panelSplitter.Width;
                        GanttD.Width = panelGantt.Width - GanttD.Left;

                        GanttDG.Width = panelSplitter.Left;
                        GanttDG.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                        GanttD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                        this.pnlTopScroll.Visible = false;
                        // The diagram's date bounds are reset once it is visible again at full
                        // size.
                        SetGanttMaxMinDateRange();
                        break;
                    }
            }
        }


        /// <summary>
        /// Hides column 0 and every column from index 5 on, so only columns 1 to 4 stay visible.
        /// With 8 columns, indexes 0, 5, 6 and 7 are hidden; columns are never made visible here.
        /// </summary>
        public void SetShortColumnList()
        {
            GanttDG.TaskColumns[0].Visible = false;// ID
            for (int t = 5; t < GanttDG.TaskColumns.Count; t++)
            {
                GanttDG.TaskColumns[t].Visible = false;
            }
        }

        /// <summary>
        /// Restores visibility of every task column.
        /// </summary>
        public void SetLongColumnList()
        {
            for (int t = 0; t < GanttDG.TaskColumns.Count; t++)
            {
                GanttDG.TaskColumns[t].Visible = true;
            }
        }

        /// <summary>
        /// Shows or hides tasks that are fully complete; all other tasks keep their current
        /// visibility.
        /// </summary>
        public void SetDoneTasksView(bool AEnabled)
        {
            for (int t = 0; t < GanttD.Tasks.Count; t++)
            {
                KS.Gantt.TaskItem task = GanttD.Tasks[t];
                // Only an exact PercentDone of 1.0 counts as done, so 0.999 stays visible
                // regardless of AEnabled.
                if (task.PercentDone == 1.0)
                {
                    task.Visible = AEnabled;
                }
            }
        }
        //======================================

        private void GanttD_MouseDown(object sender, MouseEventArgs e)
        {
            // A left double click stores its position for the relation painter; the repaint makes
            // GanttD_BeforeDrawRelation hit-test it.
            if (((e.Clicks == 2) && (e.Button == System.Windows.Forms.MouseButtons.Left)))
            {
                MDbClick.X = e.X;
                MDbClick.Y = e.Y;
                GanttD.Invalidate();
            }
            else
            {
                // (0,0) means "no pending double click": IsDbClickOnRelation tests it through
                // Point.IsEmpty. A double click exactly at (0,0) is therefore indistinguishable
                // from none.
                MDbClick.X = 0;
                MDbClick.Y = 0;
            }

            // Repaints on every mouse down, so a cleared MDbClick is also applied on the next
            // relation drawing.
            GanttD.Invalidate();
        }

        private void GanttD_MouseMove(object sender, MouseEventArgs e)
        {
            // Any mouse move over the diagram closes the grid's text hint.
            HintControl.Hide(GanttDG);

        }

        /// <summary>
        /// Hit-tests the pending double click against one axis-aligned connector segment and ORs
        /// the result into AResult. Once true it stays true for the remaining segments of the
        /// relation.
        /// </summary>
        private void IsDbClickOnRelation(Point AStartP, Point AEndP, ref bool AResult)
        {
            Point Temp;

            // An earlier segment already matched, so the flag is left as it is.
            if (AResult)
            {

            }
            else
            {
                // No double click is pending, so nothing can match.
                if (MDbClick.IsEmpty)
                {
                    AResult = false;
                }
                else
                {
                    // For a vertical segment the endpoints are ordered top to bottom; the swap
                    // only affects the local copies.
                    if (AStartP.X == AEndP.X)
                    {
                        if (AStartP.Y > AEndP.Y)
                        {
                            Temp = AEndP;
                            AEndP = AStartP;
                            AStartP = Temp;
                        }

                        // The click must lie within 2 px of the line and strictly between the
                        // ends. Example: segment (100,50)-(100,80) and click (102,60) give |2| < 3
                        // and 50 < 60 < 80, so it matches; a click at Y 50 does not.
                        AResult = (Math.Abs(MDbClick.X - AEndP.X) < 3) &&
                              ((MDbClick.Y > AStartP.Y) && (MDbClick.Y < AEndP.Y));
                    }
                    else
                    {
                        if (AStartP.Y == AEndP.Y)
                        {
                            if (AStartP.X > AEndP.X)
                            {
                                Temp = AEndP;
                                AEndP = AStartP;
                                AStartP = Temp;
                            }

                            AResult = (Math.Abs(MDbClick.Y - AEndP.Y) < 3) &&
                                  ((MDbClick.X > AStartP.X) && (MDbClick.X < AEndP.X));
                        }
                        else
                        {
                            // Diagonal segments are never reported as hit; the painter only draws
                            // horizontal and vertical runs.
                            AResult = false;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Replaces the default drawing of relation types 0 to 3 with orthogonal blue connectors.
        /// Only the last segment gets the bigArrow cap, and e.Cancel suppresses the library's own
        /// line. Each drawn segment is hit-tested so a double click on a connector queues a
        /// relation edit.
        /// </summary>
        private void GanttD_BeforeDrawRelation(object sender, GanttRelationDrawEventArgs e)
        {

            Pen p = new Pen(Color.Blue, 2);

            // Item1 is the start of the drawn relation and Item2 its end; their ids are also what
            // the edit timer receives.
            string AStart = e.Item1.GetProperty("ind").ToString();
            string AEnd  = e.Item2.GetProperty("ind").ToString();

            // The ids are passed end first, start second; type 2 is drawn from Item1's right edge,
            // type 1 from its left or right edge, type 0 toward Item2's right edge and type 3 into
            // Item2's left edge.
            int RelationType = GetRelationType(AEnd, AStart);
            // Collects whether any segment of this relation contains the pending double click.
            bool DbClicked = false;
            // RelationType определяет тип отношения между объектом источник зависимости и объектом ссылки
            if (RelationType == 2)
            {
                // If Item2 ends more than 19 px after Item1, the connector leaves Item1's right
                // edge at Y + 8 and runs right, then turns vertically into Item2. Example: rights
                // 200 and 250 differ by 50, so this branch is used.
                if ((e.Item2.Bounds.Right - e.Item1.Bounds.Right) > 19)
                {
                    p1.X = e.Item1.Bounds.Right;
                    p1.Y = e.Item1.Bounds.Y + 8;

                    if (e.Item2.Bounds.X <= e.Item1.Bounds.Right)
                        p2.X = p1.X + 6;
                    else
                        p2.X = e.Item2.Bounds.X;
                    p2.Y = p1.Y;
                    e.Graphics.DrawLine(p, p1, p2);
                    IsDbClickOnRelation(p1, p2, ref DbClicked);

                    p1.X = p2.X;
                    if (e.Item2.Bounds.X >= e.Item1.Bounds.X)
                        p1.Y = e.Item2.Bounds.Y;
                    else
                        p1.Y = e.Item2.Bounds.Y + 16;

                    // The pen is shared by all segments, so the arrow cap is set just before the
                    // final segment is drawn.
                    p.CustomEndCap = bigArrow;

                    e.Graphics.DrawLine(p, p2, p1);
                    IsDbClickOnRelation(p2, p1, ref DbClicked);
                }
                else
                {
                    // Otherwise the path depends on whether Item1 starts left of Item2 and lies
                    // above it. With more than 20 px between their starts, the vertical drop goes
                    // straight at Item2's X; with less, the line detours 10 px left of Item1.
                    if ((e.Item1.Bounds.X <= e.Item2.Bounds.X) && (e.Item1.Bounds.Y < e.Item2.Bounds.Y))
                    {
                        if ((e.Item2.Bounds.X - e.Item1.Bounds.X) > 20)
                        {
                            p1.X = e.Item2.Bounds.X;
                            p1.Y = e.Item1.Bounds.Y + 16;

                            p2.X = p1.X;
                            p2.Y = e.Item2.Bounds.Y + 8;

                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                            p1.Y = p2.Y;
                            p1.X = e.Item2.Bounds.X;

                            p.CustomEndCap = bigArrow;

                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);
                        }
                        else
                        {
                            p1.X = e.Item1.Bounds.X;
                            p1.Y = e.Item1.Bounds.Y + 8;

                            p2.X = e.Item1.Bounds.X - 10;
                            p2.Y = p1.Y;
                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 8;
                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);

                            p2.X = e.Item2.Bounds.X;
                            p2.Y = p1.Y;

                            p.CustomEndCap = bigArrow;

                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);
                        }
                    }
                    else
                    {
                        if ((e.Item1.Bounds.X - e.Item2.Bounds.X) > 20)
                        {
                            p1.X = e.Item1.Bounds.X;
                            p1.Y = e.Item1.Bounds.Y + 8;

                            p2.X = e.Item2.Bounds.X + 6;
                            p2.Y = p1.Y;

                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 16;

                            p.CustomEndCap = bigArrow;

                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);
                        }
                        else
                        {
                            p1.X = e.Item1.Bounds.X;
                            p1.Y = e.Item1.Bounds.Y + 8;

                            p2.X = e.Item2.Bounds.X - 12;
                            p2.Y = p1.Y;

                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 8;

                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);

                            p2.Y = p1.Y;
                            p2.X = e.Item2.Bounds.X;

                            p.CustomEndCap = bigArrow;
                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);
                        }
                    }
                }
                // Cancelling stops the library from drawing its own line over the custom one.
                e.Cancel = true;
            }


            // RelationType определяет тип отношения между объектом источник зависимости и объектом ссылки
            // 3 два объекта зависимы по окончанию, но источник зависимости является ссылкой, т.е. за ним располагается второй объект
            if (RelationType == 3)
            {
                // Type 3 with Item1 starting more than 20 px right of Item2 uses a two-segment
                // path: left along Item1's level to 10 px past Item2's start, then down or up to
                // Item2's Y + 16 with the arrow.
                if ((e.Item1.Bounds.X > e.Item2.Bounds.X) && (Math.Abs(e.Item1.Bounds.X - e.Item2.Bounds.X) > 20))
                {
                    p1.X = e.Item1.Bounds.X;
                    p1.Y = e.Item1.Bounds.Y + 8;

                    p2.X = e.Item2.Bounds.X + 10;
                    p2.Y = p1.Y;

                    e.Graphics.DrawLine(p, p1, p2);
                    IsDbClickOnRelation(p1, p2, ref DbClicked);
                    p.CustomEndCap = bigArrow;

                    p1.X = p2.X;
                    p1.Y = e.Item2.Bounds.Y + 16;
                    e.Graphics.DrawLine(p, p2, p1);
                    IsDbClickOnRelation(p2, p1, ref DbClicked);
                }
                else
                {
                    // Starts closer than 20 px: a short horizontal stub goes to 14 px left of
                    // Item2, then the path turns vertical and enters Item2's left edge.
                    if (Math.Abs(e.Item2.Bounds.X - e.Item1.Bounds.X) < 20)
                    {
                        p1.X = e.Item1.Bounds.X;
                        p1.Y = e.Item1.Bounds.Y + 8;

                        p2.X = e.Item2.Bounds.X - 14;
                        p2.Y = e.Item1.Bounds.Y + 8;

                        e.Graphics.DrawLine(p, p1, p2);
                        IsDbClickOnRelation(p1, p2, ref DbClicked);
                    }
                    else
                    {
                        // Otherwise no first segment is drawn; the vertical run starts 1 px inside
                        // Item1's left edge at its Y + 16.
                        p2.X = e.Item1.Bounds.X + 1;
                        p2.Y = e.Item1.Bounds.Y + 16;
                    }

                    p1.X = p2.X;
                    p1.Y = e.Item2.Bounds.Y + 8;
                    e.Graphics.DrawLine(p, p2, p1);
                    IsDbClickOnRelation(p2, p1, ref DbClicked);

                    p2.Y = p1.Y;
                    p2.X = e.Item2.Bounds.X;
                    p.CustomEndCap = bigArrow;

                    e.Graphics.DrawLine(p, p1, p2);
                    IsDbClickOnRelation(p1, p2, ref DbClicked);
                }
                e.Cancel = true;
            }
            // RelationType определяет тип отношения между объектом источник зависимости и объектом ссылки
            // 1 два объекта зависимы по окончанию, но источник зависимости является ссылкой, т.е. за ним располагается второй объект
            else
            {
                // Type 1 draws from Item1 toward the right edge of Item2.
                if (RelationType == 1)
                {
                    // Item1 starts inside Item2's span. If its start is under 15 px from Item2's
                    // start, the line loops 15 px left of Item2 and enters its left edge;
                    // otherwise it steps 10 px left and drops onto Item2's Y + 16.
                    if ((e.Item1.Bounds.X < e.Item2.Bounds.Right) && (e.Item1.Bounds.X >= e.Item2.Bounds.X))
                    {
                        p1.X = e.Item1.Bounds.X;
                        p1.Y = e.Item1.Bounds.Y + 8;

                        if ((e.Item1.Bounds.X - e.Item2.Bounds.X) < 15)
                            p2.X = e.Item2.Bounds.X - 15;
                        else
                            p2.X = p1.X - 10;

                        p2.Y = p1.Y;

                        e.Graphics.DrawLine(p, p1, p2);
                        IsDbClickOnRelation(p1, p2, ref DbClicked);

                        if ((e.Item1.Bounds.X - e.Item2.Bounds.X) < 15)
                        {
                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 8;

                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);

                            p2.Y = p1.Y;
                            p2.X = e.Item2.Bounds.X;
                            p.CustomEndCap = bigArrow;
                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);
                        }
                        else
                        {
                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 16;

                            p.CustomEndCap = bigArrow;
                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);
                        }
                    }
                    else
                    {
                        // Item1 starts outside Item2's span. The line leaves Item1's right edge
                        // when Item1 starts earlier or ends earlier than Item2, else its left
                        // edge.
                        if ((e.Item1.Bounds.X < e.Item2.Bounds.X) || (e.Item1.Bounds.Right < e.Item2.Bounds.Right))
                            p1.X = e.Item1.Bounds.Right;
                        else
                            p1.X = e.Item1.Bounds.X;
                        p1.Y = e.Item1.Bounds.Y + 8;

                        if ((e.Item1.Bounds.X < e.Item2.Bounds.X) && (e.Item1.Bounds.Right > e.Item2.Bounds.Right))
                        {
                            p2.Y = e.Item2.Bounds.Y + 8;
                            p2.X = p1.X;
                        }
                        else
                        {
                            p2.X = e.Item2.Bounds.Right - 5;
                            p2.Y = p1.Y;
                        }
                        e.Graphics.DrawLine(p, p1, p2);
                        IsDbClickOnRelation(p1, p2, ref DbClicked);

                        if ((e.Item1.Bounds.X < e.Item2.Bounds.X) && (e.Item1.Bounds.Right > e.Item2.Bounds.Right))
                        {
                            p1.Y = p2.Y;
                            p1.X = e.Item2.Bounds.Right;
                        }
                        else
                        {
                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 16;
                        }
                        p.CustomEndCap = bigArrow;

                        e.Graphics.DrawLine(p, p2, p1);
                        IsDbClickOnRelation(p2, p1, ref DbClicked);
                    }
                    // Type 1 is always cancelled here, whichever sub-path was drawn.
                    e.Cancel = true;
                }
                else
                {
                    // 0 - два объекта завсимы по началу
                    if (RelationType == 0)
                    {
                        // Type 0 with right edges within 20 px, or a narrow Item2 (under 20 px)
                        // lying wholly after Item1: the line runs 15 px past Item2's right edge,
                        // drops, and turns back into that edge.
                        if ((Math.Abs(e.Item1.Bounds.Right - e.Item2.Bounds.Right) < 20) || ((e.Item2.Bounds.Width < 20) && (e.Item2.Bounds.X > e.Item1.Bounds.Right)))
                        {
                            p1.X = e.Item1.Bounds.Right;
                            p1.Y = e.Item1.Bounds.Y + 8;

                            p2.X = e.Item2.Bounds.Right + 15;
                            p2.Y = e.Item1.Bounds.Y + 8;

                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                            p1.X = p2.X;
                            p1.Y = e.Item2.Bounds.Y + 8;
                            e.Graphics.DrawLine(p, p2, p1);
                            IsDbClickOnRelation(p2, p1, ref DbClicked);

                            p2.Y = p1.Y;
                            p2.X = e.Item2.Bounds.Right;
                            p.CustomEndCap = bigArrow;
                            e.Graphics.DrawLine(p, p1, p2);
                            IsDbClickOnRelation(p1, p2, ref DbClicked);

                        }
                        else
                        {
                            // линия между источником и ссылкой
                            if (e.Item1.Bounds.Right < e.Item2.Bounds.Right)
                            {
                                // Item1 ends before Item2: the line runs along Item1's level to 5
                                // px inside Item2's right edge, then drops onto Item2's top or Y +
                                // 16.
                                p2.X = e.Item1.Bounds.Right;
                                p2.Y = e.Item1.Bounds.Y + 8;

                                p1.X = e.Item2.Bounds.Right - 5;
                                p1.Y = p2.Y;
                                e.Graphics.DrawLine(p, p2, p1);
                                IsDbClickOnRelation(p2, p1, ref DbClicked);

                                if (e.Item1.Bounds.X <= e.Item2.Bounds.X)
                                    p2.Y = e.Item2.Bounds.Y;
                                else
                                    p2.Y = e.Item2.Bounds.Y + 16;

                                p2.X = p1.X;

                                p.CustomEndCap = bigArrow;
                                e.Graphics.DrawLine(p, p1, p2);
                                IsDbClickOnRelation(p1, p2, ref DbClicked);
                            }
                            else
                            {
                                p2.X = e.Item1.Bounds.Right;
                                p2.Y = e.Item1.Bounds.Y + 8;

                                p1.X = p2.X;
                                p1.Y = e.Item2.Bounds.Y + 8;
                                e.Graphics.DrawLine(p, p2, p1);
                                IsDbClickOnRelation(p2, p1, ref DbClicked);

                                p2.Y = p1.Y;
                                p2.X = e.Item2.Bounds.Right;
                                p.CustomEndCap = bigArrow;
                                e.Graphics.DrawLine(p, p1, p2);
                                IsDbClickOnRelation(p1, p2, ref DbClicked);
                            }
                        }

                        e.Cancel = true;
                    }
                }
            }

            // The pen is created per relation and released here; bigArrow stays shared across
            // calls.
            p.Dispose();

            // A hit consumes the double click, so the next repaint won't match again. The edit
            // itself is deferred to tmrEditRelation, which runs 200 ms later with the stored
            // endpoint ids.
            if (DbClicked)
            {
                MDbClick.X = 0;
                MDbClick.Y = 0;

                AEditRelationFromAct = AStart;
                AEditRelationToAct = AEnd;
                tmrEditRelation.Interval = 200;
                tmrEditRelation.Enabled = true;
            }
        }


        /// <summary>
        /// Sets the milestone flag both on the task and as its "IsMilestone" property, so both
        /// values agree. Unknown keys and non-task items are ignored.
        /// </summary>
        public void SetActionAsMilestone(string AKey, bool AIsMileStone)
        {
            KS.Gantt.GanttItem gitem = GetItemByID(GanttD, AKey);

            if ((gitem != null) && (gitem is TaskItem))
            {
                ((gitem as TaskItem)).IsMilestone = AIsMileStone;
                (gitem as TaskItem).SetProperty("IsMilestone", AIsMileStone);
            }
        }

        //=======================================
        public bool IsTableEditing()
        {
            // Counts as editing while a grid cell editor is open or the officer combo box is
            // shown; hints and other actions check this.
            return (GanttDG.IsEditing || cbOfficer.Visible);
        }
        /// <summary>
        /// ADoSave is passed through to the grid's EndEdit. The officer combo is closed and its
        /// pending-assignment flag cleared whether or not the edit is saved.
        /// </summary>
        public void TableEditingCancel(bool ADoSave)
        {
            GanttDG.EndEdit(ADoSave);
            DoSetOfficer = false;
            cbOfficer.Visible = false;
        }

        /// <summary>
        /// Toggles rather than adds: calling it on an already selected item deselects it. Unknown
        /// keys do nothing.
        /// </summary>
        public void AddToSelected(string AActionKey)
        {
            KS.Gantt.GanttItem gitem = GetItemByID(GanttD, AActionKey);
            if (gitem != null)
            {
                if (gitem.Selected)
                    gitem.Selected = false;
                else
                    gitem.Selected = true;

            }
        }

        public bool IsTableFocused()
        {
            return GanttDG.Focused;
        }

        public bool IsDiagramFocused()
        {
            return GanttD.Focused;
        }


        /// <summary>
        /// The tooltip shows the item's text, its date range in short date format, and its
        /// "Duration_" property, each on its own line.
        /// </summary>
        private string GanttD_ItemTooltip(object sender, GanttItemEventArgs e)
        {
            return e.Item.Text + "\n" + e.Item.StartDate.ToShortDateString() + " - " + e.Item.EndDate.ToShortDateString() + "\n" + e.Item.GetProperty("Duration_").ToString();
        }

    }
}
