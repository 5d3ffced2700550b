/*
 * Declares the callbacks the Gantt plugin makes into its host; an object of this type is handed
 * over through IGanttInterface.SetInterfaceEvents, under its own GUID. The On methods report
 * mouse, edit, selection and print events, and methods that return bool give a yes-or-no answer
 * back to the plugin. The Do methods ask the host to carry out an action.
 */
using RemObjects.Hydra;
using RemObjects.Hydra.CrossPlatform;
using System.Runtime.InteropServices;

namespace GanttPlugin
{
    [GuidAttribute("F24F4437-EA23-42FA-BF5B-012C3EC7A026")]
    public interface IGanttInterfaceEvents : IHYCrossPlatformInterface
    {
        int OnDebugAction(string AParam);
        void OnDataGridMouseUp(int AX, int AY, int AButton, bool AHeader);
        void OnDiagramMouseUp(int AX, int AY, int AButton);
        void OnFilterTextChanged(string AText);
        void OnItemUpdated(string AKey, int AItemType, string AColumnKey);
        bool OnItemUpdating(string AKey, int AItemType, string AColumnKey, string ANewValue);
        bool OnCanEditItem(string AKey, int AItemType, string APropertyKey);
        bool OnCanMovingItems();
        bool OnCanResizingItems();
        void OnSelectedRowIndexChanged();
        void OnPrintInPreview(bool ACancel);
        void OnDateTimeIntervalChanged(int AInterval);
        void OnPopupMenuGanntItem(bool AMoney, string ATaskKey);
        void OnDiagramTaskSelected(string ATaskKey);
        void OnDiagramSelectionChanged();
        void OnSomeItemsMouseEdited();
        void OnDiagramMouseDown(int AX, int AY);

        /// <summary>
        /// This is the only callback that returns a string. It takes a parent key.
        /// </summary>
        string  DoCreateNewAction(string AParent);
        void DoDeleteItem();
        void OnItemDeleted(string AKey);
        void DoEditRelation(string AFrom, string ATo, bool AExitIfExist);
        void DoCreateRelation();
        void  DoIncLevel();
        void  DoDecLevel();
        void  DoAddGroup(string AKey);
        bool CanEditGantt();
        void DoEditValue();
        void DoMouseWheel(int ADelta);
    }
}
