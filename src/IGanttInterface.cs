/*
 * Declares the contract through which a host drives the Gantt plugin across the Hydra
 * cross-platform boundary. Through it the host builds tasks, columns, relations and calendars,
 * reads and sets item properties, and controls view, selection, zoom and printing. Items are
 * addressed by string keys and positions by int indexes. Dates cross as double rather than
 * DateTime, colors and bitmaps cross as int, and several results come back through out parameters.
 * No member takes or returns an array or list.
 */
using RemObjects.Hydra;
using RemObjects.Hydra.CrossPlatform;
using System.Runtime.InteropServices;

namespace GanttPlugin
{
    /// <summary>
    /// As with COM interfaces, the GUID and the order of members form the binary contract that the
    /// host binds to.
    /// </summary>
    [GuidAttribute("6F3BE1DB-00B0-4629-968C-A08042D1C4E9")]
    public interface IGanttInterface : IHYCrossPlatformInterface
    {
        void Init();

        /// <summary>
        /// Gives the plugin the callback object of the host. This is the only member that takes an
        /// IGanttInterfaceEvents.
        /// </summary>
        void SetInterfaceEvents(IGanttInterfaceEvents AInterface);
        void Clear();
        void DoTestFunc(string AParam);

        string AddTask(string ATaskName, double AStartDate, double AEndDate, 
            string AKey, string ARecordID, string AParentTaskKey);

        string AddColumn(string AKey, string ACaption, int AType);

        void SetColumnParams(int AColDGType, string AKey,
            bool AAutoMinWidth, bool ACanEdit, int AMinWidth, int AWidth);

        void SetItemPropertyText(string AKey, string APropertyKey, string AText);

        void SetItemName(string AKey, string AItemName);

        int AddImage(int AhBitmap, bool Transparent);
        void SetImageIndex(string AKey, int AImageIndex);

        void SetPriority(string AKey, int ATaskPriority);
        int GetPriority(string AKey);
        void SetTaskStatus(string AKey, int ATaskStatus);
        int GetTaskStatus(string AKey);

        /// <summary>
        /// The value-list members take both a column-type int and a column key, while
        /// SetColumnVisible and GetColumnWidth take the key alone.
        /// </summary>
        void AddColumnValueListItem(int AColDGType, string AKey, string AName, string AObject);
        string GetColumnValueListDataString(int AColDGType, string AKey, int AIndex);
        void ClearColumnValueList(int AColDGType, string AKey);

        /// <summary>
        /// Colors and border width are plain ints, the same form that SetDeadlinedColor uses for
        /// its color.
        /// </summary>
        void SetItemStyle(string AKey, int ABackColor, int ABorderColor, int ABorderWidth);

        /// <summary>
        /// A relation is addressed by the ordered pair of from and to keys, and the int AWay sets
        /// its kind. GetRelationType returns an int for the same pair.
        /// </summary>
        void CreateRelation(string AKeyFrom, string AKeyTo, int AWay);
        void DeleteRelation(string AKeyFrom, string AKeyTo);
        int GetRelationType(string AKeyFrom, string AKeyTo);

        void DeleteAllRelation(string AKey);

        int GetViewMode();
        void SetViewMode(int AViewMode);
        void SetTaskType(string AKey, int ATaskType);
        void SetFindText(string AText);
        string GetFindText();
        int GetTasksCount();
        string FindByText(string AText);
        void SetItemFocus(string AKey);
        void BeginUpdate();
        void EndUpdate();
        string GetItemPropertyText(string AKey, string APropertyKey);
        /// <summary>
        /// The ByIndex getters take a position instead of a key, like GetTaskByIndex, with
        /// GetTasksCount giving the number of tasks.
        /// </summary>
        string GetTaskPropertyTextByIndex(int AIndex, string APropertyKey);
        double GetItemPropertyDateTime(string AKey, string APropertyKey);
        double GetTaskPropertyDateTimeByIndex(int AIndex, string APropertyKey);
        void SetItemPropertyDateTime(string AKey, string APropertyKey, double ADate);
        void SetItemFont(string AKey, string AFontName, int AFontStyle, int AFontSize);
        void SetItemPropertyBoolean(string AKey, string APropertyKey, bool AValue);
        bool GetItemPropertyBoolean(string AKey, string APropertyKey);
        /// <summary>
        /// Because no list can be returned, the selection is read as a count followed by one key
        /// per index.
        /// </summary>
        int GetCountSelected();
        string GetSelectedItemByIndex(int AItemIndex);
        string GetTaskByIndex(int AIndex);

        /// <summary>
        /// Calendars are addressed by int index. AddCalendar and FindCalendarByName both return
        /// ints, and day-of-week values are ints as well.
        /// </summary>
        int GetCalendarCount();
        string GetCalendarName(int AIndex);
        int AddCalendar(string AName, string ADescription);
        int FindCalendarByName(string ACalendarText);
        bool IsWorkDayInCalendar(int ACalIndex, int ADayOfWeek);
        bool SetWorkDayInCalendar(int ACalIndex, int ADayOfWeek, bool AIs);
        int GetWorkingHourListCount(int ACalIndex, int ADayOfWeek);
        /// <summary>
        /// Reads one working-hour entry of a day through two out doubles and a bool result.
        /// GetWorkingHourListCount gives how many entries that day has to step through.
        /// </summary>
        bool GetWorkingHourInDayOfCalendar(int ACalIndex, int ADayOfWeek, int AHourItem, out double AStartHour, out double AEndHour);
        bool SetWorkingHourInDayOfCalendar(int ACalIndex, int ADayOfWeek, int AHourItem, double AStartHour, double AEndHour);

        string GetTaskCalendar(string ATaskKey);
        void SetTaskCalendar(string ATaskKey, int ACalIndex);
        /// <summary>
        /// Unlike SetTaskCalendar, this takes the calendar name as a string rather than an index.
        /// </summary>
        void SetTaskCalendarColumnValue(string ATaskKey, string ACalendarName);

        void SetSplitterImage(int AhBitmap, bool Transparent);
        void DeleteCalendar(int ACalIndex);

        void SetGrayTextFinder(string AGrayText);
        void SelectItemDGRow(int ARowIndex);

        int GetSelectedRowIndex();
        string GetSelectedItemInDG();

        void RepaintGantt();
        void PrintGantt();
        void PrintGanttPreview();
        /// <summary>
        /// The parameters follow the order of fields in the private ivcPrintParams struct, with the
        /// two range dates as doubles. The PrintRange, FromPage and ToPage fields of that struct
        /// have no parameter here.
        /// </summary>
        void SetPrintParams(bool APrintAll, bool APrintTable, int AScale, double AStartDateRange, 
            double AEndDateRange, string APages, bool AEverywhereHeaders, bool APageIndeces,
            bool AHeader, string AProjectNameText, string AProjectDescriptionText, string AProjectOrganizationNameText);
        double GetTaskPercentDone(string AKey);
        void SetTaskPercentDone(string AKey, double ANewPercent);
        void RefreshAll();
        bool IsFindTextFocused();
        void SetFindTextFocus();
        void ShowSetupPageSettings();
        /// <summary>
        /// Both ends of the range come back through out doubles rather than a return value.
        /// </summary>
        void GetGanttDateRange(out double AStartDate, out double AEndDate);
        string GetSelectedColumn();
        string GetColumnListDataString(string AColumnKey, string AColumnValueText);
        int GetSelectedItemTypeInDG();
        void SetTimeInterval(int AInterval);
        int GetRelationTaskCount(string ATaskToKey);
        /// <summary>
        /// Relations that end at a task are read one at a time. GetRelationTaskCount gives the
        /// count, and this method is then called once per index. The from key, the int type and the
        /// soft flag come back through out parameters.
        /// </summary>
        bool GetRelationTaskParamsByIndex(string ATaskToKey, int AIndex, out string ATaskFrom, 
            out int ARelationType, out bool ASoft);

        /// <summary>
        /// An exception carries a date as a double and a flag for working or non-working.
        /// ClearCalendarExceptions takes the same calendar index.
        /// </summary>
        void AddCalendarException(int ACalendarIndex, double ADate, bool AWorkingDay);

        void ClearCalendarExceptions(int ACelandarIndex);

        void SetDeadlinedColor(int ABackColor);
        bool IsItemExists(string AItemKey);
        /// <summary>
        /// An item can be removed either by the record id passed to AddTask as ARecordID or by its
        /// key.
        /// </summary>
        void DeleteItemByRecordID(string ARecordID);
        void DeleteItem(string AKey);
        string GetItemParentKey(string AKey);
        string GetTaskPrev(string AKey);
        string GetTaskNext(string AKey);

        void SetColumnVisible(string AColumnKey, bool AVisible);
        bool GetColumnVisible(string AColumnKey);
        void SetDiagramWarningMessage(string AText, bool AVisible);
        void SetTableView(int ATableViewMode);
        void SetDoneTasksView(bool AEnabled);
        int GetGroupsCount();
        void SetWorkDayOfWeek(int ADay, bool AWorked);
        void SetWorkTime(double AStartTime, double AEndTime);
        void SetActionAsMilestone(string AKey, bool AIsMileStone);
        void SetTableFocus();
        void SetDiagramFocus();
        bool IsTableEditing();
        void TableEditingCancel(bool ADoSave);
        void AddToSelected(string AActionKey);
        bool IsTableFocused();
        bool IsDiagramFocused();
        void SortTasksBy(int ACondition);
        void SetGanttMaxMinDateRange();
        void SetShortColumnList();
        void SetLongColumnList();
        bool IsActionExist(string Akey);
        bool IsGroupWithoutChilds(string AKey);
        void MoveToNewParent(string AKey, string ANewParent);
        string GetItemKeyByRow(int ARow);
        void SelectItemDG(string AKey);
        int GetColumnWidth(string AKey);
        void SetColumnWidth(string AKey, int AWidth);
        int GetSplitterPosition();
        void SetSplitterPosition(int APos);
        bool IsMaxZoom();
        void EnableZoom(bool AEnabled);
        void ShowWeeks(bool ADo);
        void ShowHours(bool ADo);
        /// <summary>
        /// Each end of the diagram range is set and read as a double, one end per call.
        /// </summary>
        void SetDiagramStartDate(double ADate);
        void SetDiagramEndDate(double ADate);
        double GetDiagramStartDate();
        double GetDiagramEndDate();
        int GetItemRowIndex(string AKey);
        int GetTableRowCount();
        bool IsItemVisible(string AKey);
        void ScrollUp();
        void ScrollDown();
        void ZoomIn();
        void ZoomOut();
    }
}
