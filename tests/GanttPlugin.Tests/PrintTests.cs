/*
 * Drives the plug-in's printing from the test side. One test answers the real page setup, print
 * and preview dialogs with a timer that clicks their buttons. The other tests run the print
 * document's page loop straight into a PreviewPrintController and count the pages. Top, Click and
 * Pdfs are the helpers that the timer and the assertions share. Params sets the plug-in's print
 * parameters and Pages sets the document's printer settings, and each count prints with whatever
 * parameters were set last, so Params has to come before Pages.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GanttPlugin.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Picks the dialog the timer should answer: a visible preview dialog, or a visible form
        /// titled Print or Page Setup. LastOrDefault takes the one that comes last in OpenForms,
        /// and the result is null when none shows.
        /// </summary>
        private static Form Top()
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && (f is PrintPreviewDialog || f.Text == "Print" || f.Text == "Page Setup"));
        }

        /// <summary>
        /// Looks through the form's controls and their direct children (two levels only) for a
        /// button whose text matches exactly, mnemonic ampersand included. First throws if no such
        /// button exists. The click goes through reflection because ButtonBase itself has no
        /// PerformClick, so this one call works for both a Button and a RadioButton.
        /// </summary>
        private static void Click(Form form, string text)
        {
            ButtonBase button = form.Controls.OfType<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.OfType<Control>()))
                .OfType<ButtonBase>().First(b => b.Text == text);
            button.GetType().GetMethod("PerformClick").Invoke(button, null);
        }

        /// <summary>
        /// Lists the .pdf files in the two folders a PDF printer may write to, skipping any folder
        /// that does not exist. The test compares this list before and after printing to spot a new
        /// file.
        /// </summary>
        private static string[] Pdfs()
        {
            return new[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"), "/var/spool/cups-pdf/ANONYMOUS" }
                .Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d, "*.pdf")).ToArray();
        }

        [Fact]
        public void HostPrintsThroughPreviewAndPrinter()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 3, 9);
                h.Plugin.SetPrintParams(true, true, 100, 0, 0, "", true, true, true, "Project", "Description", "Organisation");
                // The plug-in's print document is read from its field so that every page it draws,
                // whether for a printer or the preview, can be counted.
                PrintDocument document = h.Field<PrintDocument>("printGanttDocument");
                int pages = 0;
                // pages adds up over the whole test, across the printer run, the preview and the
                // print started from the preview, so later checks compare it with saved values.
                document.PrintPage += (sender, e) => pages++;
                // The chart's start date and width are saved so the test can check that printing
                // leaves the diagram as it was.
                DateTime start = h.Chart.StartDate;
                int width = h.Chart.Width;

                // the user's answers, each dialog once while it shows: print from the preview once it has drawn its own
                // pages, then close it; OK in every print dialog; portrait in the page setup
                bool printedFromPreview = false;
                // Starting at int.MaxValue, this keeps the timer from printing out of a preview
                // until the test sets it just before opening the preview.
                int previewFrom = int.MaxValue;
                // Holds the dialog already answered, so a dialog that is still visible on the next
                // tick is not clicked twice. It is cleared once that dialog hides.
                Form answered = null;
                Timer user = new Timer { Interval = 200 };
                user.Tick += (sender, e) =>
                {
                    Form top = Top();
                    if (answered != null && !answered.Visible) answered = null;
                    if (top == null || top == answered) return;
                    if (top is PrintPreviewDialog)
                    {
                        // Acts only once, and only after the preview has drawn pages of its own,
                        // that is, after pages has grown past the count saved before the preview.
                        if (printedFromPreview || pages <= previewFrom) return;
                        printedFromPreview = true;
                        // what the preview's Print button does on Windows; Mono's button only writes "do print here"
                        PrintPreviewDialog preview = (PrintPreviewDialog)top;
                        // BeginInvoke queues the print and the close so they run after this tick
                        // has returned.
                        preview.BeginInvoke((Action)(() => { preview.Document.Print(); preview.Close(); }));
                        return;
                    }
                    answered = top;
                    // The page setup dialog gets Portrait and then OK. Every other print dialog
                    // only gets OK.
                    if (top.Text == "Page Setup")
                        Click(top, "P&ortrait");
                    Click(top, "OK");
                };
                user.Start();

                h.Plugin.ShowSetupPageSettings();
                // The timer chose portrait in the page setup, so the document's default page
                // settings must come back not landscape.
                Assert.False(document.DefaultPageSettings.Landscape);

                // before the preview: Mono's preview leaves its PreviewPrintController on the document
                string[] before = Pdfs();
                h.Plugin.PrintGantt();
                // Waits, with 30000 as Pump's limit, until a PDF file shows up that was not in the
                // earlier list. The assert that follows fails if none came.
                Harness.Pump(() => Pdfs().Except(before).Any(), 30000);
                Assert.NotEmpty(Pdfs().Except(before));

                // Marks the page count before the preview so the timer can tell when the preview
                // has drawn its own pages.
                previewFrom = pages;
                h.Plugin.PrintGanttPreview();
                // The count covers every page since the start of the test: the printer run, the
                // preview's drawing and the print started from the preview.
                Assert.InRange(pages, 4, 10);
                // The host must have heard from the preview, with False as its cancel argument.
                Assert.Contains("OnPrintInPreview(False)", h.Host.Calls);
                Assert.Equal(start, h.Chart.StartDate);
                Assert.Equal(width, h.Chart.Width);
                Assert.False(h.Field<PictureBox>("pbGanttPicture").Visible);

                // Stops the timer so it no longer answers dialogs once the test ends.
                user.Stop();
            }
        }

        // Runs the page loop as the preview does, and counts the pages.
        private static int Pages(Harness h, int fromPage = -1, int toPage = -1)
        {
            PrintDocument document = h.Field<PrintDocument>("printGanttDocument");
            PreviewPrintController preview = new PreviewPrintController();
            // A new PreviewPrintController on each call keeps the pages in memory, so nothing
            // reaches a printer and no dialog shows. Its page info array gives the count.
            document.PrintController = preview;
            // All three settings are written on every call because the document is shared between
            // counts. A negative fromPage means all pages. Otherwise SomePages applies, with both
            // bounds kept at zero or more; for example, Pages(h, 2, 2) sets FromPage 2 and ToPage
            // 2.
            document.PrinterSettings.PrintRange = fromPage < 0 ? PrintRange.AllPages : PrintRange.SomePages;
            document.PrinterSettings.FromPage = Math.Max(fromPage, 0);
            document.PrinterSettings.ToPage = Math.Max(toPage, 0);
            document.Print();
            return preview.GetPreviewPageInfo().Length;
        }

        private static void Params(Harness h, bool table, int fromDay = 0, int toDay = 0)
        {
            // A day offset of 0 passes 0 for that date. Any other offset passes the OLE Automation
            // date of Harness.Day plus that many days; for example, fromDay 1 gives
            // Harness.Day.AddDays(1).ToOADate(). The header and footer flags are off and their
            // texts null.
            h.Plugin.SetPrintParams(true, table, 100, fromDay == 0 ? 0 : Harness.Day.AddDays(fromDay).ToOADate(),
                toDay == 0 ? 0 : Harness.Day.AddDays(toDay).ToOADate(), "", false, false, false, null, null, null);
        }

        [Fact]
        public void TablePagesFollowTheDiagramsAndRowsRunOnToMorePages()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 3, 9);
                Params(h, true);
                // With the table on, the two tasks take 2 pages, and with it off they take 1.
                Assert.Equal(2, Pages(h));
                Params(h, false);
                Assert.Equal(1, Pages(h));
                // Sixty more rows must run on past one page, which the check allows anywhere from
                // 2 to 6.
                for (int i = 0; i < 60; i++)
                    h.Add("t" + i, 0, 2);
                Assert.InRange(Pages(h), 2, 6);
            }
        }

        [Fact]
        public void DateRangeSetsTheDiagramsDays()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                h.Add("b", 3, 9);
                DateTime shownFrom = DateTime.MinValue, shownTo = DateTime.MinValue;
                // Records the chart's dates on its first paint only. Setting shownFrom back to
                // MinValue lets the next print record them again.
                h.Chart.Paint += (sender, e) =>
                {
                    if (shownFrom != DateTime.MinValue) return;
                    shownFrom = h.Chart.StartDate;
                    shownTo = h.Chart.EndDate;
                };
                // Days 1 to 5 must become the diagram's start and end during the print.
                Params(h, false, 1, 5);
                Assert.Equal(1, Pages(h));
                Assert.Equal(new[] { Harness.Day.AddDays(1), Harness.Day.AddDays(5) }, new[] { shownFrom, shownTo });
                shownFrom = DateTime.MinValue;
                Params(h, false);
                Pages(h);
                // With both dates left at 0, the diagram spans the tasks, from day 0 (start of a)
                // to day 9 (finish of b).
                Assert.Equal(new[] { Harness.Day, Harness.Day.AddDays(9) }, new[] { shownFrom, shownTo });
            }
        }

        [Fact]
        public void SomePagesPrintsOnlyItsRange()
        {
            using (Harness h = new Harness(true))
            {
                h.Columns();
                h.Add("a", 0, 2);
                Params(h, true);
                // One task with the table gives 2 pages in all. The range 1–1 prints one page, 1–2
                // prints both, and 2–2 prints only the second.
                Assert.Equal(1, Pages(h, 1, 1));
                Assert.Equal(2, Pages(h, 1, 2));
                Assert.Equal(1, Pages(h, 2, 2));
            }
        }
    }
}
