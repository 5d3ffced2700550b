/*
 * Calendar, working-day and working-hour settings, item deletion, dependency lookups, grid column
 * visibility and the splitter layout are handled here for a plugin that drives two Gantt charts,
 * GanttD and GanttDMoney, next to the task grid GanttDG. Most changing methods apply the same
 * change to both charts and return only GanttD's result, so calendar indexes are expected to match
 * between the two charts. Reads and lookups use GanttD alone. Items are found by key through
 * GetItemByID, or by their "recordid" property when deleting by record. Calendar index -1 stands
 * for a chart's DefaultCalendar in the methods that check for it. The splitter handlers keep the
 * grid to the left of panelSplitter and the diagram to its right.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Collections.Generic;
using RemObjects.Hydra;
using KS.Gantt;
using KS.Gantt.Calendars;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RemObjects.Hydra.CrossPlatform;

namespace GanttPlugin {
	public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, IHYCrossPlatformInterface {
        /// <summary>
        /// An index inside GanttD's calendar list clears that calendar's exceptions in both charts,
        /// and -1 clears both default calendars. Any other value clears nothing.
        /// </summary>
        public void ClearCalendarExceptions(int ACalendarIndex) {
            if ((ACalendarIndex >= 0) && (ACalendarIndex < GanttD.CalendarList.Count)){
                if (GanttD.CalendarList[ACalendarIndex].Exceptions != null) GanttD.CalendarList[ACalendarIndex].Exceptions.Clear();
                if (GanttDMoney.CalendarList[ACalendarIndex].Exceptions != null) GanttDMoney.CalendarList[ACalendarIndex].Exceptions.Clear();
            } else
                if (ACalendarIndex == -1){
                    if (GanttD.DefaultCalendar.Exceptions != null) GanttD.DefaultCalendar.Exceptions.Clear();
                    if (GanttDMoney.DefaultCalendar.Exceptions != null) GanttDMoney.DefaultCalendar.Exceptions.Clear();
                }
            // Init runs whatever the index, even when nothing was cleared.
            Init();
        }

        /// <summary>
        /// ABackColor is a Win32 COLORREF with red in the low byte, so 255 gives pure red for the
        /// mBFS background.
        /// </summary>
        public void SetDeadlinedColor(int ABackColor) {
            mBFS.BackgroundStyle.Color = ColorTranslator.FromWin32(ABackColor);
        }

        /// <summary>
        /// Only GanttD is searched, so an item that exists only in GanttDMoney reports false.
        /// </summary>
        public bool IsItemExists(string AItemKey) {
            return (GetItemByID(GanttD, AItemKey) != null);
        }

        /// <summary>
        /// Each chart is searched on its own, so a record missing from one chart is simply skipped
        /// there.
        /// </summary>
        public void DeleteItemByRecordID(string ARecordID) {
            DeleteItemByRecordIDG(GanttD, ARecordID);
            DeleteItemByRecordIDG(GanttDMoney, ARecordID);
        }

        /// <summary>
        /// The key is looked up separately in each chart, and a chart without it is left unchanged.
        /// </summary>
        public void DeleteItem(string AKey) {
            DeleteItemG(GanttD, AKey);
            DeleteItemG(GanttDMoney, AKey);
        }

        /// <summary>
        /// Any active grid edit is ended before removal. Removal and AutoMoveItems run between
        /// SuspendItemLayout and ResumeItemLayout, so the items are laid out again once on resume.
        /// When the chart ends up with no tasks and no groups, the grid and GanttD selections are
        /// reset, even when AGantt is GanttDMoney.
        /// </summary>
        private void DeleteItemG(Gantt AGantt, string AKey) {
            GanttItem item = GetItemByID(AGantt, AKey);
            if (item != null) {
                if (GanttDG.IsEditing) GanttDG.EndEdit(false);
                AGantt.SuspendItemLayout();
                if (item is TaskItem) AGantt.Tasks.Remove(item as TaskItem); else
                    if (item is GroupItem) AGantt.Groups.Remove(item as GroupItem);
                if ((AGantt.Tasks.Count == 0) && (AGantt.Groups.Count == 0)) {
                    GanttDG.ResetSelection();
                    GanttD.SelectNone();
                }
                AGantt.AutoMoveItems();
                AGantt.ResumeItemLayout();
            }
        }

        /// <summary>
        /// Returns the parent's "ind" property as text. A missing item and a top-level item both
        /// return "".
        /// </summary>
        public string GetItemParentKey(string AKey) {
            GanttItem item = GetItemByID(GanttD, AKey);
            if (item != null)
                if (item.ParentItem != null) return item.ParentItem.GetProperty("ind").ToString();
            return "";
        }

        /// <summary>
        /// First looks for a FinishStart relation among the task's own dependencies and returns
        /// that related task's "ind". Failing that, it scans every GanttD task for a StartStart
        /// relation that points at this task and returns the scanning task's "ind". For example, if
        /// A depends FinishStart on B with ind "5", GetTaskPrev(A) is "5". The first match wins,
        /// and the result is "" when nothing matches.
        /// </summary>
        public string GetTaskPrev(string AKey) {
            GanttItem item = GetItemByID(GanttD, AKey);
            if (item != null)
                if (item is TaskItem) {
                    TaskItem task = item as TaskItem;
                    if (task.Dependencies.Count > 0)
                        foreach (TaskRelation rel in task.Dependencies)
                            if (rel.TaskRelationType == TaskRelationTypes.FinishStart)
                                if (rel.Task != null)
                                    if (rel.Task.GetProperty("ind") != null)
                                        return rel.Task.GetProperty("ind") as string;
                    // This fallback runs only when the task's own dependencies gave no FinishStart
                    // match with an "ind".
                    foreach (TaskItem t in GanttD.Tasks)
                        if (t.Dependencies.Count > 0)
                            foreach (TaskRelation rel in t.Dependencies)
                                if (rel.TaskRelationType == TaskRelationTypes.StartStart)
                                    if (rel.Task == task)
                                        if (t.GetProperty("ind") != null)
                                            return t.GetProperty("ind") as string;
                }
            return "";
        }

        /// <summary>
        /// Mirrors GetTaskPrev with the relation types swapped. A StartStart relation in the task's
        /// own dependencies is checked first, then any task holding a FinishStart relation to this
        /// task. If C depends FinishStart on A, GetTaskNext(A) returns C's "ind".
        /// </summary>
        public string GetTaskNext(string AKey) {
            GanttItem item = GetItemByID(GanttD, AKey);
            if (item != null)
                if (item is TaskItem) {
                    TaskItem task = item as TaskItem;
                    if (task.Dependencies.Count > 0)
                        foreach (TaskRelation rel in task.Dependencies)
                            if (rel.TaskRelationType == TaskRelationTypes.StartStart)
                                if (rel.Task != null)
                                    if (rel.Task.GetProperty("ind") != null)
                                        return rel.Task.GetProperty("ind") as string;
                    foreach (TaskItem t in GanttD.Tasks)
                        if (t.Dependencies.Count > 0)
                            foreach (TaskRelation rel in t.Dependencies)
                                if (rel.TaskRelationType == TaskRelationTypes.FinishStart)
                                    if (rel.Task == task)
                                        if (t.GetProperty("ind") != null)
                                            return t.GetProperty("ind") as string;
                }
            return "";
        }

        /// <summary>
        /// An unknown key changes nothing, but the grid resize handler still runs, so the layout is
        /// recalculated in every case.
        /// </summary>
        public void SetColumnVisible(string AColumnKey, bool AVisible) {
            GanttDataColumn col = GanttDG.TaskColumns.ColumnByKey(AColumnKey);
            if (col != null) {
                col.Visible = AVisible;
                GanttDG.Invalidate();
            }
            GanttDG_Resize(GanttDG, null);
        }

        /// <summary>
        /// An unknown key returns false, which looks the same as a hidden column.
        /// </summary>
        public bool GetColumnVisible(string AColumnKey) {
            GanttDataColumn col = GanttDG.TaskColumns.ColumnByKey(AColumnKey);
            if (col != null) return col.Visible;
            else return false;
        }

        /// <summary>
        /// UpdateSplitterPanels runs afterwards so the panels are laid out again after the message
        /// label is shown or hidden.
        /// </summary>
        public void SetDiagramWarningMessage(string AText, bool AVisible) {
            lbDiagramBottomMessage.Visible = AVisible;
            lbDiagramBottomMessage.Text = AText;
            UpdateSplitterPanels();
        }

        /// <summary>
        /// Tasks are searched before groups, using a case-insensitive ordinal comparison. Only the
        /// first match is removed, so further items sharing the record id stay. Unlike DeleteItemG,
        /// this neither ends grid edits nor resets the selection.
        /// </summary>
        private void DeleteItemByRecordIDG(Gantt AGantt, string ARecordID) {
            GanttItem FindedGanttItem = null;
            foreach (TaskItem task in AGantt.Tasks)
                if (task.GetProperty("recordid") != null)
                    if ((task.GetProperty("recordid") as string).Equals(ARecordID, StringComparison.OrdinalIgnoreCase)) {
                        FindedGanttItem = task;
                        break;
                    }
            if (FindedGanttItem == null)
                foreach (GroupItem group in AGantt.Groups)
                    if (group.GetProperty("recordid") != null)
                        if ((group.GetProperty("recordid") as string).Equals(ARecordID, StringComparison.OrdinalIgnoreCase)) {
                            FindedGanttItem = group;
                            break;
                        }
            if (FindedGanttItem != null) {
                AGantt.SuspendItemLayout();
                if (FindedGanttItem is TaskItem) AGantt.Tasks.Remove(FindedGanttItem as TaskItem); else
                    if (FindedGanttItem is GroupItem) AGantt.Groups.Remove(FindedGanttItem as GroupItem);
                AGantt.AutoMoveItems();
                AGantt.ResumeItemLayout();
            }
        }

        /// <summary>
        /// Uses a case-sensitive ordinal match on GanttD's calendars and returns the first index
        /// that matches, or -1 when none does.
        /// </summary>
        public int FindCalendarByName(string ACalendarText) {
            for (int i = 0; i < GanttD.CalendarList.Count; i++)
                if (GanttD.CalendarList[i].Text.ToString().Equals(ACalendarText, StringComparison.Ordinal)) {
                    return i;
                }
            return -1;
        }

        /// <summary>
        /// Values 0 to 6 follow System.DayOfWeek with Sunday as 0, and 7 also maps to Sunday, so a
        /// Monday-is-1 to Sunday-is-7 numbering works as well. Every other value, such as 8 or -1,
        /// falls back to Monday.
        /// </summary>
        public DayOfWeek GetDayOfWeekFromInt(int ADayOfWeek) {
            switch (ADayOfWeek) {
                case (int)(DayOfWeek.Sunday): return System.DayOfWeek.Sunday;
                case (int)(DayOfWeek.Monday): return System.DayOfWeek.Monday;
                case (int)(DayOfWeek.Tuesday): return System.DayOfWeek.Tuesday;
                case (int)(DayOfWeek.Wednesday): return System.DayOfWeek.Wednesday;
                case (int)(DayOfWeek.Thursday): return System.DayOfWeek.Thursday;
                case (int)(DayOfWeek.Friday): return System.DayOfWeek.Friday;
                case (int)(DayOfWeek.Saturday): return System.DayOfWeek.Saturday;
                case 7: return System.DayOfWeek.Sunday;
                default: return System.DayOfWeek.Monday;
            }
        }

        /// <summary>
        /// Index -1 is not treated as the default calendar here. It returns false, just like an
        /// out-of-range index or a null WorkingDays.
        /// </summary>
        public bool IsWorkDayInCalendar(int ACalIndex, int ADayOfWeek) {
            if ((ACalIndex >= 0) && (ACalIndex < GanttD.CalendarList.Count)) {
                if (GanttD.CalendarList[ACalIndex].WorkingDays != null) return GanttD.CalendarList[ACalIndex].WorkingDays.IsWorkingDay(GetDayOfWeekFromInt(ADayOfWeek));
            }
            return false;
        }

        /// <summary>
        /// If the day is still not reported as working after SetWorkingDay(..., true), a 0 to 24
        /// working hour is added. Returns true once the flag is applied, and false for an index
        /// that is neither valid nor -1.
        /// </summary>
        private bool SetWorkDayInCalendarG(Gantt AGanttD, int ACalIndex, int ADayOfWeek, bool AIs) {
            if ((ACalIndex >= 0) && (ACalIndex < AGanttD.CalendarList.Count)) {
                if (AGanttD.CalendarList[ACalIndex].WorkingDays != null) {
                    AGanttD.CalendarList[ACalIndex].WorkingDays.SetWorkingDay(GetDayOfWeekFromInt(ADayOfWeek), AIs);
                    if ((AIs) && (!(AGanttD.CalendarList[ACalIndex].WorkingDays.IsWorkingDay(GetDayOfWeekFromInt(ADayOfWeek))))) {
                        WorkingHour wh = new WorkingHour(0, 24);
                        AGanttD.CalendarList[ACalIndex].WorkingDays.AddWorkingHour(GetDayOfWeekFromInt(ADayOfWeek), wh);
                    }
                    return true;
                }
            } else
                if (ACalIndex == -1) {
                    AGanttD.DefaultCalendar.WorkingDays.SetWorkingDay(GetDayOfWeekFromInt(ADayOfWeek), AIs);
                    if ((AIs) && (!(AGanttD.DefaultCalendar.WorkingDays.IsWorkingDay(GetDayOfWeekFromInt(ADayOfWeek))))) {
                        WorkingHour wh = new WorkingHour(0, 24);
                        AGanttD.DefaultCalendar.WorkingDays.AddWorkingHour(GetDayOfWeekFromInt(ADayOfWeek), wh);
                    }
                    return true;
                }
            return false;
        }

        /// <summary>
        /// GanttDMoney is updated first and its result is discarded, so the return value reflects
        /// GanttD only.
        /// </summary>
        public bool SetWorkDayInCalendar(int ACalIndex, int ADayOfWeek, bool AIs) {
            SetWorkDayInCalendarG(GanttDMoney, ACalIndex, ADayOfWeek, AIs);
            return SetWorkDayInCalendarG(GanttD, ACalIndex, ADayOfWeek, AIs);
        }

        /// <summary>
        /// Returns -1 for an out-of-range index, including -1, or for a null WorkingDays, so -1 can
        /// be told apart from a day with zero hours.
        /// </summary>
        public int GetWorkingHourListCount(int ACalIndex, int ADayOfWeek) {
            if ((ACalIndex >= 0) && (ACalIndex < GanttD.CalendarList.Count)) {
                if (GanttD.CalendarList[ACalIndex].WorkingDays != null) {
                    return GanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Count;
                }
            }
            return -1;
        }

        /// <summary>
        /// On failure both out values are 0 and the result is false. The default calendar is not
        /// reachable through this method.
        /// </summary>
        public bool GetWorkingHourInDayOfCalendar(int ACalIndex, int ADayOfWeek, int AHourItem, out double AStartHour, out double AEndHour) {
            if ((ACalIndex >= 0) && (ACalIndex < GanttD.CalendarList.Count)) {
                if (GanttD.CalendarList[ACalIndex].WorkingDays != null) {
                    if ((AHourItem >= 0) && (AHourItem < GanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Count)) {
                        AStartHour = GanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].StartHour;
                        AEndHour = GanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].EndHour;
                        return true;
                    }
                }
            }
            AStartHour = 0;
            AEndHour = 0;
            return false;
        }

        /// <summary>
        /// Start and end must differ, or nothing happens and false is returned. Any AHourItem at or
        /// past the day's count appends a new span at the end instead of placing it at that index.
        /// An index from 0 to count-1 overwrites that span in place, and a negative index returns
        /// false. For a day with 2 spans, AHourItem 2 or 99 appends a third span and 1 rewrites the
        /// second.
        /// </summary>
        private bool SetWorkingHourInDayOfCalendarG(Gantt AGanttD, int ACalIndex, int ADayOfWeek, int AHourItem, double AStartHour, double AEndHour) {
            WorkingHour wh;
            if ((ACalIndex >= 0) && (ACalIndex < AGanttD.CalendarList.Count)) {
                if (AGanttD.CalendarList[ACalIndex].WorkingDays != null) {
                    if (AStartHour != AEndHour) {
                        if (AHourItem >= AGanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Count) {
                            wh = new WorkingHour(AStartHour, AEndHour);
                            AGanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Add(wh);
                            return true;
                        } else
                            if (AHourItem >= 0) {
                                AGanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].StartHour = AStartHour;
                                AGanttD.CalendarList[ACalIndex].WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].EndHour = AEndHour;
                                return true;
                            }
                    }
                }
            } else
                if (ACalIndex == -1) {
                    if (AStartHour != AEndHour) {
                        if (AHourItem >= AGanttD.DefaultCalendar.WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Count) {
                            wh = new WorkingHour(AStartHour, AEndHour);
                            AGanttD.DefaultCalendar.WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek)).Add(wh);
                            return true;
                        } else
                            if (AHourItem >= 0) {
                                AGanttD.DefaultCalendar.WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].StartHour = AStartHour;
                                AGanttD.DefaultCalendar.WorkingDays.WorkingHours(GetDayOfWeekFromInt(ADayOfWeek))[AHourItem].EndHour = AEndHour;
                                return true;
                            }
                    }
                }
            return false;
        }

        /// <summary>
        /// Both charts are updated, but only GanttD's success is returned.
        /// </summary>
        public bool SetWorkingHourInDayOfCalendar(int ACalIndex, int ADayOfWeek, int AHourItem, double AStartHour, double AEndHour) {
            SetWorkingHourInDayOfCalendarG(GanttDMoney, ACalIndex, ADayOfWeek, AHourItem, AStartHour, AEndHour);
            return SetWorkingHourInDayOfCalendarG(GanttD, ACalIndex, ADayOfWeek, AHourItem, AStartHour, AEndHour);
        }

        /// <summary>
        /// Returns the assigned calendar's Text, or "" for an unknown key, a group, or a task with
        /// no calendar.
        /// </summary>
        public string GetTaskCalendar(string ATaskKey) {
            GanttItem item = GetItemByID(GanttD, ATaskKey);
            if (item != null) {
                if (item is TaskItem) {
                    if (((TaskItem)(item)).Calendar != null) return ((TaskItem)(item)).Calendar.Text;
                }
            }
            return "";
        }

        /// <summary>
        /// The index must be valid in both charts, and the key must name a task in each. Each task
        /// gets the key of the calendar at that index in its own chart. Unlike
        /// SetTaskCalendarColumnValue, this does not set the "Calendar" property.
        /// </summary>
        public void SetTaskCalendar(string ATaskKey, int ACalIndex) {
            if ((ACalIndex >= 0) && (ACalIndex < GanttD.CalendarList.Count) && (ACalIndex < GanttDMoney.CalendarList.Count)) {
                GanttItem item = GetItemByID(GanttD, ATaskKey);
                GanttItem item_m = GetItemByID(GanttDMoney, ATaskKey);
                if ((item != null) && (item_m != null)) {
                    if ((item is TaskItem) && (item_m is TaskItem)) {
                        ((TaskItem)(item)).CalendarKey = GanttD.CalendarList[ACalIndex].Key;
                        ((TaskItem)(item_m)).CalendarKey = GanttDMoney.CalendarList[ACalIndex].Key;
                    }
                }
            }
        }

        /// <summary>
        /// The name is matched ordinally against GanttD's calendars. The found index sets both
        /// tasks' CalendarKey and is stored as text in their "Calendar" property, so a name at
        /// index 2 stores "2". An unknown name leaves both tasks unchanged.
        /// </summary>
        public void SetTaskCalendarColumnValue(string ATaskKey, string ACalendarName) {
            GanttItem item = GetItemByID(GanttD, ATaskKey);
            GanttItem item_m = GetItemByID(GanttDMoney, ATaskKey);
            if ((item != null) && (item_m != null)) {
                if ((item is TaskItem) && (item_m is TaskItem)) {
                    TaskItem task = item as TaskItem;
                    TaskItem task_m = item_m as TaskItem;
                    int myCalInd = -1;
                    for (int i = 0; i < GanttD.CalendarList.Count; i++)
                        if (GanttD.CalendarList[i].Text.Equals(ACalendarName, StringComparison.Ordinal)) {
                            myCalInd = i;
                            break;
                        }
                    if ((myCalInd != -1) && (myCalInd < GanttD.CalendarList.Count) && (myCalInd < GanttDMoney.CalendarList.Count)) {
                        task.CalendarKey = GanttD.CalendarList[myCalInd].Key;
                        task_m.CalendarKey = GanttDMoney.CalendarList[myCalInd].Key;
                        task.SetProperty("Calendar", myCalInd.ToString());
                        task_m.SetProperty("Calendar", myCalInd.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Any table edit is cancelled before the controls are moved. With panelGantt 800 wide and
        /// the splitter at left 300 and 5 wide, the grid gets width 300, and GanttD gets left 305
        /// and width 495.
        /// </summary>
        public void UpdateSplitterPanels() {
            if (IsTableEditing()) TableEditingCancel(false);

            if ((GanttDG.Visible) && (panelSplitter.Visible)) {
                GanttDG.Left = 0;
                GanttDG.Top = 0;
                GanttDG.Height = panelGantt.Height;
                GanttDG.Width = panelSplitter.Left;
            }

            if (panelSplitter.Visible) {
                GanttD.Left = panelSplitter.Left + panelSplitter.Width;
                GanttD.Top = 0;
                GanttD.Height = panelGantt.Height;
                GanttD.Width = panelGantt.Width - GanttD.Left;
            }
        }

        /// <summary>
        /// Keeps the splitter as tall as the panel it divides.
        /// </summary>
        private void panelGantt_Resize(object sender, EventArgs e) {
            panelSplitter.Top = 0;
            panelSplitter.Height = panelGantt.Height;
        }

        private void panelSplitter_MouseEnter(object sender, EventArgs e) {
        }

        private void panelSplitter_MouseLeave(object sender, EventArgs e) {
        }

        private void panelSplitter_Resize(object sender, EventArgs e) {
            UpdateSplitterPanels();
        }

        private void panelSplitter_SizeChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// When the panel is wider than 200 plus the splitter width, the splitter is clamped to
        /// stay 100 pixels from each edge. With a panel 800 wide and a splitter 5 wide, Left is
        /// held between 100 and 695, so dragging to 750 gives 695. Setting Left raises this event
        /// again, but the value is then in range, so the second pass only lays out again.
        /// </summary>
        private void panelSplitter_LocationChanged(object sender, EventArgs e) {
            if (panelGantt.Width > (100 + panelSplitter.Width + 100)) {
                if (panelSplitter.Left < 100) panelSplitter.Left = 100; else
                    if (panelSplitter.Left > (panelGantt.Width-100-panelSplitter.Width)) panelSplitter.Left = panelGantt.Width-100-panelSplitter.Width;
            }
            UpdateSplitterPanels();
        }

        /// <summary>
        /// Records in m_panelSplitterMove that a splitter drag has started.
        /// </summary>
        private void panelSplitter_MouseDown(object sender, MouseEventArgs e) {
            m_panelSplitterMove = true;
        }
    }
}
