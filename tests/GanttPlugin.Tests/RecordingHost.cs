/*
 * Implements the plug-in's event interface for the tests. Each callback leaves a line in Calls
 * that the tests search with Contains, while Allow and CancelUpdating decide what the permission
 * and updating callbacks answer. Plugin must be set before the plug-in asks for a new action,
 * since DoCreateNewAction adds the task through it.
 */
using System.Collections.Generic;
using GanttPlugin;

namespace GanttPlugin.Tests
{
    // The host's side of the plug-in in the tests: records every callback as "Name(arg,arg)".
    public class RecordingHost : IGanttInterfaceEvents
    {
        /// <summary>
        /// Entries are kept in call order. Tests clear the list to look only at later calls.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// One flag answers every permission callback: editing, moving, resizing and CanEditGantt.
        /// </summary>
        public bool Allow = true;
        /// <summary>
        /// Returned as is from OnItemUpdating, false by default.
        /// </summary>
        public bool CancelUpdating;
        public HdrVPluginGantt Plugin;

        private void Record(string name, params object[] args)
        {
            // Arguments are joined by commas with no spaces, bools print as True or False, and a
            // null argument prints as empty. For example, ("DoEditRelation", "b", "a", true) gives
            // "DoEditRelation(b,a,True)".
            Calls.Add(name + "(" + string.Join(",", args) + ")");
        }

        public int OnDebugAction(string AParam) { Record("OnDebugAction", AParam); return 0; }
        /// <summary>
        /// Coordinates are not recorded, so a test can match these calls only by button and header
        /// flag.
        /// </summary>
        public void OnDataGridMouseUp(int AX, int AY, int AButton, bool AHeader) { Record("OnDataGridMouseUp", AButton, AHeader); }
        public void OnDiagramMouseUp(int AX, int AY, int AButton) { Record("OnDiagramMouseUp", AButton); }
        public void OnFilterTextChanged(string AText) { Record("OnFilterTextChanged", AText); }
        public void OnItemUpdated(string AKey, int AItemType, string AColumnKey) { Record("OnItemUpdated", AKey, AItemType, AColumnKey); }
        /// <summary>
        /// Unlike OnItemUpdated, the item type is left out of this record.
        /// </summary>
        public bool OnItemUpdating(string AKey, int AItemType, string AColumnKey, string ANewValue) { Record("OnItemUpdating", AKey, AColumnKey, ANewValue); return CancelUpdating; }
        public bool OnCanEditItem(string AKey, int AItemType, string APropertyKey) { Record("OnCanEditItem", AKey, APropertyKey); return Allow; }
        public bool OnCanMovingItems() { Record("OnCanMovingItems"); return Allow; }
        public bool OnCanResizingItems() { Record("OnCanResizingItems"); return Allow; }
        public void OnSelectedRowIndexChanged() { Record("OnSelectedRowIndexChanged"); }
        public void OnPrintInPreview(bool ACancel) { Record("OnPrintInPreview", ACancel); }
        public void OnDateTimeIntervalChanged(int AInterval) { Record("OnDateTimeIntervalChanged", AInterval); }
        public void OnPopupMenuGanntItem(bool AMoney, string ATaskKey) { Record("OnPopupMenuGanntItem", AMoney, ATaskKey); }
        public void OnDiagramTaskSelected(string ATaskKey) { Record("OnDiagramTaskSelected", ATaskKey); }
        public void OnDiagramSelectionChanged() { Record("OnDiagramSelectionChanged"); }
        public void OnSomeItemsMouseEdited() { Record("OnSomeItemsMouseEdited"); }
        public void OnDiagramMouseDown(int AX, int AY) { Record("OnDiagramMouseDown"); }
        public string DoCreateNewAction(string AParent)
        {
            Record("DoCreateNewAction", AParent);
            // The key is "new" followed by the entry count after this call has been recorded, so
            // each request gets a different key; with 4 entries it is "new4".
            string key = "new" + Calls.Count;
            // The task gets the fixed OLE Automation days 45000 to 45001, and the key also serves
            // as both of its texts.
            Plugin.AddTask(key, 45000, 45001, key, key, AParent);
            return key;
        }
        public void DoDeleteItem() { Record("DoDeleteItem"); }
        public void OnItemDeleted(string AKey) { Record("OnItemDeleted", AKey); }
        public void DoEditRelation(string AFrom, string ATo, bool AExitIfExist) { Record("DoEditRelation", AFrom, ATo, AExitIfExist); }
        public void DoCreateRelation() { Record("DoCreateRelation"); }
        public void DoIncLevel() { Record("DoIncLevel"); }
        public void DoDecLevel() { Record("DoDecLevel"); }
        public void DoAddGroup(string AKey) { Record("DoAddGroup", AKey); }
        public bool CanEditGantt() { Record("CanEditGantt"); return Allow; }
        public void DoEditValue() { Record("DoEditValue"); }
        public void DoMouseWheel(int ADelta) { Record("DoMouseWheel", ADelta); }
    }
}
