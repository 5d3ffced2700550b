/*
 * Opens the version message through DoTestFunc and reads its text back. A timer ticking every 100
 * ms looks for the message box form, stops itself once it finds it, reads the text from the form's
 * non-public field msgbox_text through reflection, and closes the form so DoTestFunc can return.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class VersionTests
    {
        [Fact]
        public void VersionInfoShowsTheVersionMessage()
        {
            using (Harness h = new Harness(true))
            {
                string shown = null;
                Timer closer = new Timer { Interval = 100 };
                closer.Tick += (sender, e) =>
                {
                    // The message box is found by the type name MessageBoxForm, and until it
                    // shows, the tick does nothing.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box == null) return;
                    closer.Stop();
                    shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                };
                closer.Start();
                h.Plugin.DoTestFunc("version_info");
                Assert.Equal("Версия 2.2.0.0 от 23.08.2018", shown);
            }
        }
    }
}
