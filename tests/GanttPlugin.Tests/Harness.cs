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
        /// <summary>
        /// A fixed day keeps dates and OA values the same on every run.
        /// </summary>
        public static readonly DateTime Day = new DateTime(2026, 3, 2);

        public Harness(bool show = false)
        {
            Host.Plugin = Plugin;
            Plugin.Init();
            Plugin.SetInterfaceEvents(Host);
            // Only tests that read pixels, focus or handles need the shown form.
            if (!show) return;
            Form.ClientSize = new Size(1000, 400);
            Plugin.Dock = DockStyle.Fill;
            Form.Controls.Add(Plugin);
            Form.Show();
            // Lets the first layout and paint finish before the test acts.
            Pump();
        }

        public Gantt Chart { get { return Field<Gantt>("GanttD"); } }
        public GanttDataGrid Table { get { return Field<GanttDataGrid>("GanttDG"); } }

        public T Field<T>(string name)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException.
            return (T)typeof(HdrVPluginGantt).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Plugin);
        }

        public GanttItem Item(string key)
        {
            return Plugin.GetItemByID(Chart, key);
        }

        // Adds a task from day `from` to day `to` after Day, with the record id "rec-" + key and the
        // properties that a host gives every item (the plug-in reads them when it draws and shows hints).
        public string Add(string key, int from, int to, string parent = "", string officer = "[без назначения]")
        {
            Plugin.AddTask("Task " + key, Day.AddDays(from).ToOADate(), Day.AddDays(to).ToOADate(), key, "rec-" + key, parent);
            Plugin.SetItemPropertyText(key, "OfficerName", officer);
            // Duration text is the day count, e.g. from 1 to 4 gives "3 d".
            Plugin.SetItemPropertyText(key, "Duration_", (to - from) + " d");
            return key;
        }

        // The host's usual table and a diagram showing Day - 1 to Day + 20.
        public void Columns()
        {
            Plugin.AddColumn("Text", "Name", 7);
            Plugin.AddColumn("StartDate", "Start", 1);
            Plugin.AddColumn("Officer", "Officer", 4);
            foreach (string officer in new[] { "Ivanov", "Petrov", "Sidorov", "Zimin" })
                Plugin.AddColumnValueListItem(0, "Officer", officer, officer.Length.ToString() + officer[0]);
            Plugin.SetDiagramStartDate(Day.AddDays(-1).ToOADate());
            Plugin.SetDiagramEndDate(Day.AddDays(20).ToOADate());
        }

        public Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }

        public static Point Middle(Rectangle r)
        {
            // Integer division: a 7-pixel-wide rectangle at X 10 has its middle at 13.
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        public static MouseEventArgs Mouse(MouseButtons button, Point at, int clicks = 1, int delta = 0)
        {
            return new MouseEventArgs(button, clicks, at.X, at.Y, delta);
        }

        public static void Pump(Func<bool> until = null, int milliseconds = 2000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                // Runs queued messages such as paints and focus changes, which the plug-in handles
                // later rather than at once.
                Application.DoEvents();
                Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < (until == null ? 50 : milliseconds) && (until == null || !until()));
        }

        // Calls a control's own protected input or paint method, as the user's input would.
        public static void Raise(Control control, string method, EventArgs args)
        {
            // The lookup needs a parameter of exactly the argument's runtime type.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        public void Dispose()
        {
            // Disposing the form also disposes the plug-in when the form holds it. The plug-in's
            // own Dispose covers the case where it was never shown.
            Form.Dispose();
            Plugin.Dispose();
        }
    }
}
