using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using KS.Gantt;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GanttPlugin.Tests
{
    // The plug-in as a host runs it: created, Init, SetInterfaceEvents, and on a shown Form where a test needs one.
    public sealed class Harness : IDisposable
    {
        public readonly RecordingHost Host = new RecordingHost();
        public readonly HdrVPluginGantt Plugin = new HdrVPluginGantt();
        public readonly Form Form = new Form();
        public static readonly DateTime Day = new DateTime(2026, 3, 2);

        public Harness(bool show = false)
        {
            Host.Plugin = Plugin;
            Plugin.Init();
            Plugin.SetInterfaceEvents(Host);
            if (!show) return;
            Form.ClientSize = new Size(1000, 400);
            Plugin.Dock = DockStyle.Fill;
            Form.Controls.Add(Plugin);
            Form.Show();
            Pump();
        }

        public Gantt Chart { get { return Field<Gantt>("GanttD"); } }
        public GanttDataGrid Table { get { return Field<GanttDataGrid>("GanttDG"); } }

        public T Field<T>(string name)
        {
            return (T)typeof(HdrVPluginGantt).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Plugin);
        }

        public GanttItem Item(string key)
        {
            return Plugin.GetItemByID(Chart, key);
        }

        // Adds a task from day `from` to day `to` after Day, with the record id "rec-" + key.
        public string Add(string key, int from, int to, string parent = "")
        {
            return Plugin.AddTask("Task " + key, Day.AddDays(from).ToOADate(), Day.AddDays(to).ToOADate(), key, "rec-" + key, parent);
        }

        public static void Pump(Func<bool> until = null, int milliseconds = 2000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < (until == null ? 50 : milliseconds) && (until == null || !until()));
        }

        // Calls a control's own protected input or paint method, as the user's input would.
        public static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        public void Dispose()
        {
            Form.Dispose();
            Plugin.Dispose();
        }
    }
}
