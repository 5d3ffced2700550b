// The host's part, and no more: a Form holding the plug-in, the host's columns, the tasks and relations
// of the text file named on the command line, and an IGanttInterfaceEvents that answers as a host would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GanttPlugin;

namespace GanttHost
{
    /// <summary>
    /// Builds the window, loads the command-line file into the plug-in in two passes over its
    /// lines, and then runs the form.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The placeholder is both the display text of the empty-valued Officer list item and the
        /// OfficerName given to tasks that have no officer.
        /// </summary>
        private const string NoOfficer = "[без назначения]";

        [STAThread]
        public static void Main(string[] args)
        {
            Form form = new Form { Text = "Gantt host", Width = 1200, Height = 600 };
            HdrVPluginGantt plugin = new HdrVPluginGantt { Dock = DockStyle.Fill };
            form.Controls.Add(plugin);
            // Init is the first call made on the plug-in; the events object, columns and data are
            // all given to it afterwards.
            plugin.Init();
            plugin.SetInterfaceEvents(new HostEvents(plugin));

            // With no argument the array is empty, so both loops do nothing and the form opens
            // with only the columns.
            string[] lines = args.Length > 0 ? File.ReadAllLines(args[0]) : new string[0];
            plugin.AddColumn("Text", "Задача", 7);
            plugin.AddColumn("StartDate", "Начало", 1);
            plugin.AddColumn("PlanedFinish", "Окончание", 1);
            plugin.AddColumn("PercentDone", "%", 5);
            plugin.AddColumn("Officer", "Ответственный", 4);
            // The placeholder item has the empty value, which matches the empty Officer value
            // stored for tasks without an officer.
            plugin.AddColumnValueListItem(0, "Officer", NoOfficer, "");
            List<string> officers = new List<string>();
            foreach (string line in lines)
            {
                string[] f = line.Split(';');
                // The first pass collects distinct officers in order of first appearance, and each
                // one's list value is its 1-based position. For example, task lines naming A, B, A
                // give A the value "1" and B the value "2". Comment lines cannot match here
                // because their first field is not "task".
                if (f[0] == "task" && f.Length > 6 && f[6] != "" && !officers.Contains(f[6]))
                {
                    officers.Add(f[6]);
                    plugin.AddColumnValueListItem(0, "Officer", f[6], officers.Count.ToString());
                }
            }

            foreach (string line in lines)
            {
                if (line.Trim() == "" || line.StartsWith("#")) continue;
                // Any failure, such as a missing field, a badly formatted date or an unknown kind,
                // skips only that line and reports it on standard error.
                try
                {
                    string[] f = line.Split(';');
                    if (f[0] == "task")
                    {
                        // Dates must be exactly yyyy-MM-dd. Any other form throws and the line is
                        // skipped.
                        DateTime start = DateTime.ParseExact(f[3], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        DateTime end = DateTime.ParseExact(f[4], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        string officer = f.Length > 6 ? f[6] : "";
                        // A task line reads task;key;name;start;end;parent;officer. The parent and
                        // officer fields may be left off, and each then becomes empty.
                        AddTask(plugin, f[1], f[2], start, end, f.Length > 5 ? f[5] : "");
                        // This replaces the placeholder name that AddTask has just set whenever an
                        // officer is given.
                        plugin.SetItemPropertyText(f[1], "OfficerName", officer == "" ? NoOfficer : officer);
                        // The stored value is the officer's position plus one, the same value
                        // given to its list item in the first pass. IndexOf finds every officer
                        // here, because the first pass added each non-empty officer from task
                        // lines.
                        plugin.SetItemPropertyText(f[1], "Officer", officer == "" ? "" : (officers.IndexOf(officer) + 1).ToString());
                    }
                    else if (f[0] == "relation")
                        plugin.CreateRelation(f[1], f[2], int.Parse(f[3]));
                    else
                        throw new FormatException("unknown kind " + f[0]);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("skipped line '" + line + "': " + e.Message);
                }
            }
            // This is called once, after every task and relation from the file has been added.
            plugin.SetGanttMaxMinDateRange();
            // The splitter position is set when the form is first shown, not while the form is
            // being built.
            form.Shown += delegate { plugin.SetSplitterPosition(600); };
            Application.Run(form);
        }

        // A task with the properties that the plug-in reads when it draws and searches an item.
        public static void AddTask(HdrVPluginGantt plugin, string key, string name, DateTime start, DateTime end, string parent)
        {
            // Dates are passed as OLE Automation doubles, and the key is passed in two argument
            // positions.
            plugin.AddTask(name, start.ToOADate(), end.ToOADate(), key, key, parent);
            plugin.SetItemPropertyText(key, "OfficerName", NoOfficer);
            // Duration is the span in days, written in invariant culture. For example, an end
            // three days after the start gives "3".
            plugin.SetItemPropertyText(key, "Duration_", (end - start).TotalDays.ToString(CultureInfo.InvariantCulture));
        }
    }

    // Answers every callback as a host would and prints one line for each.
    public class HostEvents : IGanttInterfaceEvents
    {
        private readonly HdrVPluginGantt plugin;
        /// <summary>
        /// The counter is incremented before use, so the first created key is "new1".
        /// </summary>
        private int created;

        public HostEvents(HdrVPluginGantt plugin)
        {
            this.plugin = plugin;
        }

        /// <summary>
        /// Prints one line in the form Name(arg1, arg2), with the arguments joined by commas.
        /// </summary>
        private static void Print(string name, params object[] args)
        {
            Console.WriteLine(name + "(" + string.Join(", ", args) + ")");
        }

        public int OnDebugAction(string AParam) { Print("OnDebugAction", AParam); return 0; }
        public void OnDataGridMouseUp(int AX, int AY, int AButton, bool AHeader) { Print("OnDataGridMouseUp", AX, AY, AButton, AHeader); }
        public void OnDiagramMouseUp(int AX, int AY, int AButton) { Print("OnDiagramMouseUp", AX, AY, AButton); }
        public void OnFilterTextChanged(string AText) { Print("OnFilterTextChanged", AText); }
        public void OnItemUpdated(string AKey, int AItemType, string AColumnKey)
        {
            Print("OnItemUpdated", AKey, AItemType, AColumnKey);
            // Only items of type 0 whose Officer column changed are handled. The display name is
            // looked up from the Officer list by the stored value, and then the chart is
            // repainted.
            if (AItemType != 0 || AColumnKey != "Officer") return;
            plugin.SetItemPropertyText(AKey, "OfficerName", plugin.GetColumnListDataString("Officer", plugin.GetItemPropertyText(AKey, "Officer")));
            plugin.RepaintGantt();
        }
        public bool OnItemUpdating(string AKey, int AItemType, string AColumnKey, string ANewValue) { Print("OnItemUpdating", AKey, AItemType, AColumnKey, ANewValue); return false; }
        /// <summary>
        /// Editing, moving and resizing are allowed for every item.
        /// </summary>
        public bool OnCanEditItem(string AKey, int AItemType, string APropertyKey) { Print("OnCanEditItem", AKey, AItemType, APropertyKey); return true; }
        public bool OnCanMovingItems() { Print("OnCanMovingItems"); return true; }
        public bool OnCanResizingItems() { Print("OnCanResizingItems"); return true; }
        public void OnSelectedRowIndexChanged() { Print("OnSelectedRowIndexChanged"); }
        public void OnPrintInPreview(bool ACancel) { Print("OnPrintInPreview", ACancel); }
        public void OnDateTimeIntervalChanged(int AInterval) { Print("OnDateTimeIntervalChanged", AInterval); }
        public void OnPopupMenuGanntItem(bool AMoney, string ATaskKey) { Print("OnPopupMenuGanntItem", AMoney, ATaskKey); }
        public void OnDiagramTaskSelected(string ATaskKey) { Print("OnDiagramTaskSelected", ATaskKey); }
        public void OnDiagramSelectionChanged() { Print("OnDiagramSelectionChanged"); }
        public void OnSomeItemsMouseEdited() { Print("OnSomeItemsMouseEdited"); }
        public void OnDiagramMouseDown(int AX, int AY) { Print("OnDiagramMouseDown", AX, AY); }
        public void OnItemDeleted(string AKey) { Print("OnItemDeleted", AKey); }
        public void DoEditRelation(string AFrom, string ATo, bool AExitIfExist) { Print("DoEditRelation", AFrom, ATo, AExitIfExist); }
        public void DoIncLevel() { Print("DoIncLevel"); }
        public void DoDecLevel() { Print("DoDecLevel"); }
        public void DoAddGroup(string AKey) { Print("DoAddGroup", AKey); }
        public bool CanEditGantt() { Print("CanEditGantt"); return true; }
        public void DoEditValue() { Print("DoEditValue"); }
        public void DoMouseWheel(int ADelta) { Print("DoMouseWheel", ADelta); }

        public string DoCreateNewAction(string AParent)
        {
            Print("DoCreateNewAction", AParent);
            string key = "new" + (++created);
            // A new task runs from today to tomorrow, so its Duration_ is "1".
            Program.AddTask(plugin, key, "Новая задача " + created, DateTime.Today, DateTime.Today.AddDays(1), AParent);
            return key;
        }

        public void DoDeleteItem()
        {
            Print("DoDeleteItem");
            // When nothing is selected the key is null and nothing is deleted.
            string key = plugin.GetSelectedItemInDG();
            if (key != null) plugin.DeleteItem(key);
        }

        public void DoCreateRelation()
        {
            Print("DoCreateRelation");
            // Links the first selected item to the second, with 0 as the number, the same argument
            // that relation lines pass.
            plugin.CreateRelation(plugin.GetSelectedItemByIndex(0), plugin.GetSelectedItemByIndex(1), 0);
        }
    }
}
