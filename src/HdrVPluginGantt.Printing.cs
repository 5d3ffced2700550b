/*
 * Prints the visible Gantt chart and its data grid as a series of bitmap pages through a
 * PrintDocument, and gives the host a few helpers for querying and setting the view. BeginPrint
 * resets the paging fields, freezes the screen behind a snapshot, saves the view and reads the
 * page range. Each PrintPage call then runs PrintGanttPage, which draws the optional page number,
 * the header text and the header and main bitmaps, and asks NextGanttPage whether another page
 * follows. The paging fields (m_DGPrinting, m_PrintedAreaHeight/Width, m_XNextDGPage,
 * m_YNextDGPage, m_AllPrintedDGArea) carry state from one page to the next. The printing methods
 * use GanttDMoney/GanttDGMoney when GanttDMoney is visible and GanttD/GanttDG otherwise, and
 * EndPrint puts back the saved dates and scroll offsets.
 */
namespace GanttPlugin {
  using System;
  using System.Drawing;
  using System.Drawing.Printing;
  using System.Windows.Forms;
  using RemObjects.Hydra;
  using RemObjects.Hydra.CrossPlatform;
  using KS.Gantt;

  public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, IHYCrossPlatformInterface {

    /// <summary>
    /// Only acts on the first page: it sizes the chart and grid to the print area, clears the
    /// selection and, for PrintAll, zooms to fit and optionally narrows the view to the requested
    /// date range. On later pages it does nothing, so the sizes and offsets that NextGanttPage set
    /// stay in place.
    /// </summary>
    private void PrepareDiagram(int ACurrentPageIndex, Rectangle APrintArea) {
      Gantt GD;
      GanttDataGrid GDG;
      DateTime LNewStartDate, LNewEndDate;

      if (GanttDMoney.Visible) {
        GD = GanttDMoney;
        GDG = GanttDGMoney;
      } else {
        GD = GanttD;
        GDG = GanttDG;
      }

      if (ACurrentPageIndex == 0) {
        m_DGPrinting = false;
        GD.Width = APrintArea.Width;
        // The grid gets TaskIndent extra width on top of the page width.
        GDG.Width = APrintArea.Width + GDG.TaskIndent;
        // Without headers on every page, both controls are made taller by the header height.
        if (m_PrintParams.EverywhereHeaders) {
          GD.Height = APrintArea.Height;
          GDG.Height = APrintArea.Height;
        } else
        {
          GD.Height = APrintArea.Height + GD.HeaderManager.Height;
          GDG.Height = APrintArea.Height + GD.HeaderManager.Height;
        }

        GDG.ResetSelection();
        GD.SelectNone();

        if (m_PrintParams.PrintAll)  {
          GD.ScrollOffsetY = 0;
           GD.ZoomToFit();
           // A default DateTime gives 0 from ToOADate, so the range is applied only when both
           // bounds are set; the time of day is dropped from each bound.
           if (m_PrintParams.StartDateRange.ToOADate() != 0 && m_PrintParams.EndDateRange.ToOADate() != 0) {
             LNewStartDate =  new DateTime(m_PrintParams.StartDateRange.Year, m_PrintParams.StartDateRange.Month, m_PrintParams.StartDateRange.Day);
             GD.StartDate = LNewStartDate;
             LNewEndDate = new DateTime(m_PrintParams.EndDateRange.Year, m_PrintParams.EndDateRange.Month, m_PrintParams.EndDateRange.Day);
             GD.EndDate = LNewEndDate;
             m_OnePage = false;
           };
        } else {
        };

        // These are the starting scroll positions for the pages that follow.
        m_XNextDGPage = GDG.ScrollOffsetX;
        m_YNextDGPage = GD.ScrollOffsetY;
      };
    }

    /// <summary>
    /// Decides whether another page follows and, if so, scrolls or resizes the controls to show it.
    /// It runs in two phases: chart pages while m_DGPrinting is false, then grid pages. In the
    /// chart phase with PrintAll, it moves down one printed height at a time and, at the bottom,
    /// returns to the top and shifts the date window right by one page width.
    /// </summary>
    private bool NextGanttPage(int ACurrentPageIndex, Rectangle APrintArea) {
      Gantt GD;
      GanttDataGrid GDG;
      int LScrollOffsetY;
      DateTime LNextStartDate, LNextEndDate;
      DateTime LStartDate, LEndDate;

      if (GanttDMoney.Visible) {
        GD = GanttDMoney;
        GDG = GanttDGMoney;
      } else {
        GD = GanttD;
        GDG = GanttDG;
      }

      if (!m_DGPrinting) {
        if (!m_PrintParams.PrintAll) {
          // Without PrintAll, an empty main bitmap (height 0) ends here and returns PrintTable.
          // Otherwise control falls through to the table phase.
          if (m_PrintedAreaHeight == 0) return m_PrintParams.PrintTable;
        } else {
          LScrollOffsetY = GD.ScrollOffsetY;
          // Scroll offsets grow more negative as the content moves up, so subtracting the printed
          // height moves down one page.
          m_YNextDGPage = GDG.ScrollOffsetY - m_PrintedAreaHeight;
          GD.ScrollOffsetY -=  m_PrintedAreaHeight;
          // If the offset did not change, the bottom is taken to be reached, so the view goes back
          // to the top before the dates shift.
          if (LScrollOffsetY != GD.ScrollOffsetY) {
            return true;
          }
          else
          {
            GD.ScrollOffsetY = 0;
            m_YNextDGPage = 0;
          }

          // The date at the page's right edge becomes the new start, and the date one chart width
          // further on becomes the new end, both cut to whole days.
          LNextStartDate = GD.x2Date(APrintArea.Width);
          LNextEndDate = GD.x2Date(APrintArea.Width + GD.Width);

          LStartDate = new DateTime(LNextStartDate.Year, LNextStartDate.Month, LNextStartDate.Day);
          GD.StartDate = LStartDate;
          LEndDate = new DateTime(LNextEndDate.Year, LNextEndDate.Month, LNextEndDate.Day);
          GD.EndDate = LEndDate;

          // Another chart column is printed while the new start is before MaxDate and, when a date
          // range is set, before the range end and m_OnePage is false.
          if (GD.StartDate.ToOADate() < GD.MaxDate.ToOADate()) {
            if (m_PrintParams.StartDateRange.ToOADate() != 0 && m_PrintParams.EndDateRange.ToOADate() != 0) {
               if (GD.StartDate.ToOADate() < m_PrintParams.EndDateRange.ToOADate() && !m_OnePage) return true;
             } else  return true;
          }
        };
      };

      // Table phase: the grid is printed after the chart.
      if (m_PrintParams.PrintTable) {
        if (m_PrintParams.PrintAll) {
          // With PrintAll, the grid moves down by the height just printed, and that height is
          // added to the running total.
          m_YNextDGPage = GDG.ScrollOffsetY - m_PrintedAreaHeight;
          GDG.ScrollOffsetY -= m_PrintedAreaHeight;
          m_AllPrintedDGArea += m_PrintedAreaHeight;
        };

        // First entry into the grid phase: it resets the total, scrolls the grid to the top-left,
        // enlarges both controls by the header height plus 100, and returns true so the next page
        // prints the grid.
        if (!m_DGPrinting) {
          m_AllPrintedDGArea = 0;
          if (m_PrintParams.PrintAll) GDG.ScrollOffsetY = 0;
          m_YNextDGPage = GDG.ScrollOffsetY;
          GDG.ScrollOffsetX = 0;
          GD.Height = APrintArea.Height + GD.HeaderManager.Height + 100;
          GDG.Height = APrintArea.Height + GD.HeaderManager.Height + 100;
          m_DGPrinting = true;
          return true;
        } else {
          // Vertical grid pages continue while the printed total is at most m_TotalHeight minus
          // the header height minus 5. For example, with a total of 2000 and a header of 40, the
          // limit is 1955: printing goes on after 900 and 1800, and stops after 2700. Without
          // PrintAll, only the horizontal check below applies.
          if (!(m_AllPrintedDGArea > m_TotalHeight - GD.HeaderManager.Height - 5 || !m_PrintParams.PrintAll))  return true;

          // If the grid is wider than its viewport and not yet scrolled to the end, the next pages
          // cover the next strip to the right, starting from the top. For example, with TotalWidth
          // 1500 and Width 600, 900 pixels are hidden: offsets 0 and -600 lead to another strip,
          // and -1200 stops.
          if (GDG.TotalWidth() - GDG.Width > 0 && -GDG.ScrollOffsetX < GDG.TotalWidth() - GDG.Width) {
            GDG.ScrollOffsetY = 0;
            m_YNextDGPage = 0;
            m_XNextDGPage = GDG.ScrollOffsetX - m_PrintedAreaWidth;
            GDG.ScrollOffsetX -= m_PrintedAreaWidth;
            m_AllPrintedDGArea = 0;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Divides the margin size by the Scale percentage to get the area in diagram pixels. At Scale
    /// 50, a 700×1000 margin gives 1400×2000, and the bitmaps are later drawn back at Scale/100.
    /// </summary>
    private Rectangle GetPrintArea(Rectangle AMarginBounds) {
      return new Rectangle(AMarginBounds.X, AMarginBounds.Y, AMarginBounds.Width * 100 / m_PrintParams.Scale, AMarginBounds.Height * 100 / m_PrintParams.Scale);
    }

    /// <summary>
    /// Lays out one page, drawing only when APrintToPage is true, so pages skipped in a range still
    /// advance the paging state. It returns NextGanttPage's answer, or false when there is no main
    /// bitmap.
    /// </summary>
    private bool PrintGanttPage(int ACurrentPageIndex, PrintPageEventArgs e, bool APrintToPage) {
      Rectangle LMarginBounds = e.MarginBounds;
      SizeF LSize;
      Rectangle LPrintArea;
      float LProjectDescriptionHeight = 0;
      bool LFull;
      Bitmap LHeaderBitmap;
      Bitmap LMainBitmap;

      // The page number sits in the bottom-right corner, and the margin is shortened by its height
      // so the diagram does not overlap it.
      if (m_PrintParams.PageIndeces) {
        LSize = e.Graphics.MeasureString((ACurrentPageIndex + 1).ToString(), new Font("verdana", 8, FontStyle.Regular));
        if (APrintToPage) e.Graphics.DrawString((ACurrentPageIndex + 1).ToString(), new Font("verdana", 8, FontStyle.Regular),
                  Brushes.Black, e.MarginBounds.Right - LSize.Width, e.MarginBounds.Bottom - LSize.Height);
        LMarginBounds.Height = LMarginBounds.Height - (int)LSize.Height;
        m_PageIndecesSize = (int)LSize.Height;
      };

      LPrintArea = GetPrintArea(LMarginBounds);

      // Called on every page, but it only takes effect on page 0.
      PrepareDiagram(ACurrentPageIndex, LPrintArea);

      // The project name, description and organization lines are stacked at the top of the first
      // page only.
      if (ACurrentPageIndex == 0 && m_PrintParams.Header) {
        // A single-pass block that groups the header text steps.
        do
        {
          if (m_PrintParams.ProjectNameText != null) {
            LSize = e.Graphics.MeasureString(m_PrintParams.ProjectNameText, new Font("verdana", 8, FontStyle.Regular));
            LFull = true;
            // The first pass drops one character and appends "..."; later passes drop four
            // characters (the old "..." plus one more) and add "..." again. For example, "ABCDEFG"
            // becomes "ABCDEF..." and then "ABCDE...". The loop stops once the text fits within
            // width minus 10 or is 2 characters or fewer. The shortened text is written back into
            // m_PrintParams.
            while (LSize.Width > LPrintArea.Width - 10 && m_PrintParams.ProjectNameText.Length > 2) {
              if (LFull) {
                LFull = false;
                m_PrintParams.ProjectNameText = m_PrintParams.ProjectNameText.Substring(0, m_PrintParams.ProjectNameText.Length - 1) + "...";
              } else m_PrintParams.ProjectNameText = m_PrintParams.ProjectNameText.Substring(0, m_PrintParams.ProjectNameText.Length - 4) + "...";
              LSize = e.Graphics.MeasureString(m_PrintParams.ProjectNameText, new Font("verdana", 8, FontStyle.Regular));
            };
            // Text of 2 characters or fewer is neither printed nor given vertical space.
            if (m_PrintParams.ProjectNameText.Length > 2) {
              if (APrintToPage) e.Graphics.DrawString(m_PrintParams.ProjectNameText, new Font("verdana", 8, FontStyle.Regular),
                    Brushes.Black, LPrintArea.X + 5, LPrintArea.Y);
              LProjectDescriptionHeight = LSize.Height;
            };
          };

          if (m_PrintParams.ProjectDescriptionText != null) {
            LSize = e.Graphics.MeasureString(m_PrintParams.ProjectDescriptionText, new Font("verdana", 8, FontStyle.Regular));
            LFull = true;
            while (LSize.Width > LPrintArea.Width - 10 && m_PrintParams.ProjectDescriptionText.Length > 2) {
              if (LFull) {
                LFull = false;
                m_PrintParams.ProjectDescriptionText = m_PrintParams.ProjectDescriptionText.Substring(0, m_PrintParams.ProjectDescriptionText.Length - 1) + "...";
              } else m_PrintParams.ProjectDescriptionText = m_PrintParams.ProjectDescriptionText.Substring(0, m_PrintParams.ProjectDescriptionText.Length - 4) + "...";
              LSize = e.Graphics.MeasureString(m_PrintParams.ProjectDescriptionText, new Font("verdana", 8, FontStyle.Regular));
            };
            if (m_PrintParams.ProjectDescriptionText.Length > 2) {
              if (APrintToPage) e.Graphics.DrawString(m_PrintParams.ProjectDescriptionText, new Font("verdana", 8, FontStyle.Regular),
                    Brushes.Black, LPrintArea.X + 5, LPrintArea.Y + LProjectDescriptionHeight);
              LProjectDescriptionHeight += LSize.Height;
            };
          };

          if (m_PrintParams.ProjectOrganizationNameText != null) {
              LSize = e.Graphics.MeasureString(m_PrintParams.ProjectOrganizationNameText, new Font("verdana", 8, FontStyle.Regular));
              LFull = true;
              while (LSize.Width > LPrintArea.Width - 10 && m_PrintParams.ProjectOrganizationNameText.Length > 2) {
                if (LFull) {
                  m_PrintParams.ProjectOrganizationNameText = m_PrintParams.ProjectOrganizationNameText.Substring(0, m_PrintParams.ProjectOrganizationNameText.Length - 1) + "...";
                  LFull = false;
                } else m_PrintParams.ProjectOrganizationNameText = m_PrintParams.ProjectOrganizationNameText.Substring(0, m_PrintParams.ProjectOrganizationNameText.Length - 4) + "...";
                LSize = e.Graphics.MeasureString(m_PrintParams.ProjectOrganizationNameText, new Font("verdana", 8, FontStyle.Regular));
              };
            if (m_PrintParams.ProjectOrganizationNameText.Length > 2) {
              if (APrintToPage) e.Graphics.DrawString(m_PrintParams.ProjectOrganizationNameText, new Font("verdana", 8, FontStyle.Regular),
                    Brushes.Black, LPrintArea.X + 5, LPrintArea.Y + LProjectDescriptionHeight);
              LProjectDescriptionHeight += LSize.Height;
            };
          };

          // A 5-pixel gap follows any header text, and the print area is moved down and shortened
          // by the total height.
          if (LProjectDescriptionHeight > 0) LProjectDescriptionHeight = LProjectDescriptionHeight +  5;
          LPrintArea.Y = LPrintArea.Y + (int)LProjectDescriptionHeight;
          LPrintArea.Height = LPrintArea.Height - (int)LProjectDescriptionHeight;
        } while (false);
      };

      // The header bitmap is drawn scaled by Scale/100, and the area is moved down by its scaled
      // height.
      LHeaderBitmap = GetPrintHeaderArea(ACurrentPageIndex, LPrintArea);
      e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      if (LHeaderBitmap != null)  {
        if (APrintToPage) e.Graphics.DrawImage(LHeaderBitmap, new Rectangle(LPrintArea.X, LPrintArea.Y, LHeaderBitmap.Width * m_PrintParams.Scale / 100, LHeaderBitmap.Height * m_PrintParams.Scale / 100),
              new Rectangle(0, 0, LHeaderBitmap.Width, LHeaderBitmap.Height), GraphicsUnit.Pixel);
        LPrintArea.Y = LPrintArea.Y + LHeaderBitmap.Height * m_PrintParams.Scale / 100;
        LPrintArea.Height = LPrintArea.Height - LHeaderBitmap.Height * m_PrintParams.Scale / 100;
        LHeaderBitmap.Dispose();
      };

      LMainBitmap = GetPrintMainArea(ACurrentPageIndex, LPrintArea);
      if (LMainBitmap != null)  {
        // The target rectangle is filled with white before the bitmap is drawn.
        e.Graphics.FillRectangle(Brushes.White, new Rectangle(LPrintArea.Left, LPrintArea.Top, LMainBitmap.Width * m_PrintParams.Scale / 100, LMainBitmap.Height * m_PrintParams.Scale / 100));

        if (APrintToPage) e.Graphics.DrawImage(LMainBitmap, new Rectangle(LPrintArea.Left, LPrintArea.Top, LMainBitmap.Width * m_PrintParams.Scale / 100, LMainBitmap.Height * m_PrintParams.Scale / 100),
              new Rectangle(0, 0, LMainBitmap.Width, LMainBitmap.Height), GraphicsUnit.Pixel);
        // These are unscaled sizes in diagram pixels, because NextGanttPage scrolls by them.
        m_PrintedAreaHeight = LMainBitmap.Height;
        m_PrintedAreaWidth = LMainBitmap.Width;
        LMainBitmap.Dispose();

        // NextGanttPage gets an area recomputed from LMarginBounds. Only the page number is taken
        // off that area, not the header text or header bitmap.
        return NextGanttPage(ACurrentPageIndex, GetPrintArea(LMarginBounds));
      } else return false;
    }

    /// <summary>
    /// With a page range, it runs every page from the current index up to m_CurrentPrintRangePage
    /// but draws only the page whose 1-based number matches. For example, with FromPage 3, the
    /// first event runs indices 0–2 and draws index 2, and each later event runs one page. Printing
    /// ends once m_CurrentPrintRangePage passes ToPage.
    /// </summary>
    private void printGanttDocument_PrintPage(object sender, PrintPageEventArgs e) {

      if (m_PrintParams.PrintRange) {
        do {
          e.HasMorePages = PrintGanttPage(m_CurrentPrintPage, e, m_CurrentPrintPage + 1 == m_CurrentPrintRangePage);
          m_CurrentPrintPage++;
        } while (m_CurrentPrintPage < m_CurrentPrintRangePage && e.HasMorePages);  //skip pages

        m_CurrentPrintRangePage++;
        e.HasMorePages = e.HasMorePages && !(m_CurrentPrintRangePage > m_PrintParams.ToPage);
      } else {
        e.HasMorePages = PrintGanttPage(m_CurrentPrintPage, e, true);
        m_CurrentPrintPage++;
      };
    }

    /// <summary>
    /// Shows a snapshot of panelGantt in pbGanttPicture, in front of the controls, while they are
    /// resized and scrolled for printing. It disposes the previous snapshot and records the view
    /// sizes, dates and grid offsets.
    /// </summary>
    private void SaveCoordBeforePrint() {
      Gantt GD;
      GanttDataGrid GDG;

      if (GanttDMoney.Visible) {
        GD = GanttDMoney;
        GDG = GanttDGMoney;
      } else {
        GD = GanttD;
        GDG = GanttDG;
      };

      Bitmap LBitmapGantt = new Bitmap(panelGantt.Width, panelGantt.Height);
      panelGantt.DrawToBitmap(LBitmapGantt, new Rectangle(0, 0, LBitmapGantt.Width, LBitmapGantt.Height));
      if (pbGanttPicture.BackgroundImage != null) pbGanttPicture.BackgroundImage.Dispose();
      pbGanttPicture.BackgroundImage = LBitmapGantt;
      pbGanttPicture.Visible = true;
      pbGanttPicture.BringToFront();

      m_GanttRestoreParams.DGHeight = GDG.Height;
      m_GanttRestoreParams.DGWidth = GDG.Width;
      m_GanttRestoreParams.DStartDate = GD.StartDate;
      m_GanttRestoreParams.DEndDate = GD.EndDate;
      m_GanttRestoreParams.DHeight = GD.Height;
      m_GanttRestoreParams.DWidth = GD.Width;
      m_GanttRestoreParams.DGScrollX = GDG.ScrollOffsetX;
      m_GanttRestoreParams.DGScrollY = GDG.ScrollOffsetY;
    }

    private void RestoreCoordBeforePrint() {
      // Re-runs the splitter layout handler before the dates and offsets are restored.
      panelSplitter_LocationChanged(this, new EventArgs());

      Gantt GD;
      GanttDataGrid GDG;

      if (GanttDMoney.Visible) {
        GD = GanttDMoney;
        GDG = GanttDGMoney;
      } else {
        GD = GanttD;
        GDG = GanttDG;
      };

      // The two dates are set in an order that keeps start before end after each assignment,
      // whichever way the view moved.
      if (GD.EndDate > m_GanttRestoreParams.DStartDate) {
        GD.StartDate = m_GanttRestoreParams.DStartDate;
        GD.EndDate = m_GanttRestoreParams.DEndDate;
      } else {
        GD.EndDate = m_GanttRestoreParams.DEndDate;
        GD.StartDate = m_GanttRestoreParams.DStartDate;
      };

      GDG.ScrollOffsetX = m_GanttRestoreParams.DGScrollX;
      GDG.ScrollOffsetY = m_GanttRestoreParams.DGScrollY;
      // The chart's vertical offset is restored from the saved grid offset, which keeps the two
      // aligned.
      GD.ScrollOffsetY = m_GanttRestoreParams.DGScrollY;

      pbGanttPicture.Visible = false;
    }

    /// <summary>
    /// Resets all paging fields and saves the view before any page is laid out. m_TotalHeight is
    /// the visible chart's full height, which limits the grid pages.
    /// </summary>
    private void printGanttDocument_BeginPrint(object sender, PrintEventArgs e) {
      m_CurrentPrintPage = 0;
      m_PageIndecesSize = 0;

      m_PrintInPreview = false;
      m_XNextDGPage = 0;
      m_YNextDGPage = 0;
      m_PrintedAreaHeight = 0;
      m_PrintedAreaWidth = 0;
      m_DGPrinting = false;
      SaveCoordBeforePrint();
      if (GanttDMoney.Visible) {
        m_TotalHeight = GanttDMoney.TotalHeight();
      } else {
        m_TotalHeight = GanttD.TotalHeight();
      };
      
      // When a preview is already open, it shows the print dialog. Cancelling sets e.Cancel and
      // returns before the page range is read.
      if (!m_FirstPrint && m_PreviewOpened) {
        m_PrintInPreview = true;
        GanttPrintDialog.Document = printGanttDocument;
        if (GanttPrintDialog.ShowDialog(this) == DialogResult.OK) {
          printGanttDocument.PrinterSettings = GanttPrintDialog.PrinterSettings;
        }
        else {
          e.Cancel = true;
          m_FirstPrint = false;
          return;
        };
      };

      // Only SomePages enables range printing; m_CurrentPrintRangePage starts at FromPage, or at 0
      // otherwise.
      m_PrintParams.PrintRange = printGanttDocument.PrinterSettings.PrintRange == PrintRange.SomePages;
      m_PrintParams.FromPage = printGanttDocument.PrinterSettings.FromPage;
      m_PrintParams.ToPage = printGanttDocument.PrinterSettings.ToPage;
      if (m_PrintParams.PrintRange) m_CurrentPrintRangePage = m_PrintParams.FromPage; else m_CurrentPrintRangePage = 0;

      m_FirstPrint = false;
    }

    /// <summary>
    /// Restores the view, and reports the cancel flag to the host only when the print came from the
    /// preview dialog.
    /// </summary>
    private void printGanttDocument_EndPrint(object sender, PrintEventArgs e) {
      RestoreCoordBeforePrint();
      if (m_PrintInPreview) {
        if (m_InterfaceEvents != null) m_InterfaceEvents.OnPrintInPreview(e.Cancel);
      };
    }

    /// <summary>
    /// Applies the chosen page settings to the documents of both the preview and the print dialog.
    /// </summary>
    public void ShowSetupPageSettings() {
      if (pageganttSetupDialog.ShowDialog() == DialogResult.OK) {
        GanttPrintPreviewDialog.Document.DefaultPageSettings = pageganttSetupDialog.PageSettings;
        GanttPrintDialog.Document.DefaultPageSettings = pageganttSetupDialog.PageSettings;
      };
    }

    /// <summary>
    /// Returns the visible chart's date window as OLE Automation dates.
    /// </summary>
    public void GetGanttDateRange(out double AStartDate, out double AEndDate) {
      if (GanttDMoney.Visible) {
        AStartDate = GanttDMoney.StartDate.ToOADate();
        AEndDate = GanttDMoney.EndDate.ToOADate();
        return;
      };

      AStartDate = GanttD.StartDate.ToOADate();
      AEndDate = GanttD.EndDate.ToOADate();
    }

    /// <summary>
    /// Widens GanttD by one day on each side of its minimum and maximum dates.
    /// </summary>
    public void SetGanttMaxMinDateRange() {
      GanttD.StartDate = GanttD.MinDate.AddDays(-1);
      GanttD.EndDate = GanttD.MaxDate.AddDays(1);
    }

    private void GanttD_MouseClick(object sender, MouseEventArgs e) {
    }

    private void GanttD_Click(object sender, EventArgs e) {
    }

    private void GanttDMoney_DoubleClick(object sender, EventArgs e) {

    }

    /// <summary>
    /// Converts the click to this control's coordinates by adding the panel and chart offsets.
    /// Buttons map to 1 (left, and any other), 2 (right) and 16 (middle).
    /// </summary>
    private void GanttD_MouseUp(object sender, MouseEventArgs e) {
      if (m_InterfaceEvents != null)
      {
        int MessageButtonType;
        switch (e.Button)
        {
          case MouseButtons.Left: MessageButtonType = 1; break;
          case MouseButtons.Right: MessageButtonType = 2; break;
          case MouseButtons.Middle: MessageButtonType = 16; break;
          default: MessageButtonType = 1; break;
        };      
        m_InterfaceEvents.OnDiagramMouseUp(e.X + this.panelGantt.Left + GanttD.Left, e.Y + this.panelGantt.Top + GanttD.Top, MessageButtonType);
      };
    }

    /// <summary>
    /// Returns the key of the selected column in the visible grid, or "" when the selection index
    /// is out of range.
    /// </summary>
    public string GetSelectedColumn() {

      if (GanttDGMoney.Visible) {
        if (GanttDGMoney.SelectedColumnIndex >= 0 && GanttDGMoney.SelectedColumnIndex < GanttDGMoney.TaskColumns.Count)
        {
          return GanttDGMoney.TaskColumns[GanttDGMoney.SelectedColumnIndex].Key;
        }
      }
      else
      {
        if (GanttDG.SelectedColumnIndex >= 0 && GanttDG.SelectedColumnIndex < GanttDG.TaskColumns.Count)
        {
          return GanttDG.TaskColumns[GanttDG.SelectedColumnIndex].Key;
        }
      }
      return "";
    }

    /// <summary>
    /// Returns the display text of the value-list entry whose value string matches ordinally. It
    /// always uses GanttDG and returns "" when the column or a match is absent.
    /// </summary>
    public string GetColumnListDataString(string AColumnKey, string AColumnValueText) {
      GanttDataColumn LGanttDataColumn = GanttDG.TaskColumns.ColumnByKey(AColumnKey);
      if (LGanttDataColumn != null)
      {
        foreach (ValueListItem LValueListItem in LGanttDataColumn.ValueList)
        {
          if (LValueListItem.Value.ToString().Equals(AColumnValueText, StringComparison.Ordinal))
          {
            return LValueListItem.Text;
          }
        }
      }
      return "";
    }

    /// <summary>
    /// Returns 0 for a task, 1 for a milestone, 2 for a milestone when GanttDMoney is visible, and
    /// -1 for no selection or any other item type.
    /// </summary>
    public int GetSelectedItemTypeInDG() {

      GanttItem LItem = null;
      if (GanttDMoney.Visible) LItem = GanttDMoney.ItemByRowIndex(this.GanttDGMoney.SelectedRowIndex); else LItem = GanttD.ItemByRowIndex(GanttDG.SelectedRowIndex);
      if (LItem != null) {
        if (LItem.ItemType == GanttItemType.Task) return 0;
        if (LItem.ItemType == GanttItemType.Milestone) {
          if (GanttDMoney.Visible) return 2;
          return 1;
        };
      };
      return -1;
    }

    /// <summary>
    /// Starts the window at midnight of the selected task's start, or of GanttD's MinDate when no
    /// task is selected. The end is then set from the interval code: -1 centres on now, and 0–4
    /// mean day, week, month, quarter and year. GanttDMoney's end is computed from its own
    /// StartDate, which this method does not set. Any other code leaves both ends unchanged.
    /// </summary>
    public void SetTimeInterval(int AInterval) {
      DateTime LStartDate = DateTime.Now;
      string LSelectedItemKey = GetSelectedItemInDG();
      GanttItem LSelectedItem = GetItemByID(GanttD, LSelectedItemKey);

      if (LSelectedItem != null && LSelectedItem is TaskItem) {
        TaskItem LSelectedTask = LSelectedItem as TaskItem;
        LStartDate = new DateTime(LSelectedTask.StartDate.Year, LSelectedTask.StartDate.Month, LSelectedTask.StartDate.Day, 0, 0, 0);
      } else LStartDate = new DateTime(GanttD.MinDate.Year, GanttD.MinDate.Month, GanttD.MinDate.Day, 0, 0, 0);

      GanttD.StartDate = LStartDate;

      switch (AInterval) {
        case -1: {
          GanttD.CenterNow();
          break;
        }
        case 0: { // Day
          GanttD.EndDate = GanttD.StartDate.AddDays(1);
          GanttDMoney.EndDate = GanttDMoney.StartDate.AddDays(1);
          break;
        }
        case 1: { // Week
          GanttD.EndDate = GanttD.StartDate.AddDays(7);
          GanttDMoney.EndDate = GanttDMoney.StartDate.AddDays(7);
          break;
        }
        case 2: { // Month
          GanttD.EndDate = GanttD.StartDate.AddMonths(1);
          GanttDMoney.EndDate = GanttDMoney.StartDate.AddMonths(1);
          break;
        }
        case 3: { // Quarter
          GanttD.EndDate = GanttD.StartDate.AddMonths(3);
          GanttDMoney.EndDate = GanttDMoney.StartDate.AddMonths(3);
          break;
        }
        case 4: { // Year
          GanttD.EndDate = GanttD.StartDate.AddYears(1);
          GanttDMoney.EndDate = GanttDMoney.StartDate.AddYears(1);
          break;
        }
      };
    }

    /// <summary>
    /// Returns the dependency count of the task with that key, or 0 when it is missing or not a
    /// task.
    /// </summary>
    public int GetRelationTaskCount(string ATaskToKey) {
      GanttItem LTaskTo = GetItemByID(GanttD, ATaskToKey);
      if (LTaskTo != null) {
        if (LTaskTo is TaskItem) {
          return (LTaskTo as TaskItem).Dependencies.Count;
        };

      };
      return 0;
    }

    /// <summary>
    /// Reads one dependency of the task: the predecessor's "ind" property, its relation code and
    /// whether its mode is Soft. When the key, the item type, the index or "ind" fails, it returns
    /// false with "", -1 and true.
    /// </summary>
    public bool GetRelationTaskParamsByIndex(string ATaskToKey, int AIndex, out string ATaskFrom, out int ARelationType, out bool ASoft) {
      GanttItem LTaskTo = GetItemByID(GanttD, ATaskToKey);
      if (LTaskTo != null) {
        if (LTaskTo is TaskItem) {
          TaskItem LTask = LTaskTo as TaskItem;
          if (AIndex < LTask.Dependencies.Count && AIndex >= 0) {
            ARelationType = GetTaskRelationInt(LTask.Dependencies[AIndex].TaskRelationType, false);
            if (LTask.Dependencies[AIndex].Task.GetProperty("ind") != null) {
              ATaskFrom = (LTask.Dependencies[AIndex].Task.GetProperty("ind")).ToString();
              ASoft = LTask.Dependencies[AIndex].TaskRelationMode == TaskRelationModes.Soft;
              return true;
            };
          };
        };
      };
      ATaskFrom = "";
      ARelationType = -1;
      ASoft = true;
      return false;
    }

    /// <summary>
    /// Maps a date span back to the interval codes used by SetTimeInterval, checked in order.
    /// Examples: 1 day gives 0, 7 days gives 1, and 1 Mar to 1 Apr (one month apart, 31 days) gives
    /// 2. 1 Jan to 1 Apr (90 days) gives 3, one calendar year apart with more than 363 days gives
    /// 4, and any other span gives 5.
    /// </summary>
    private int GetTimeInterval(DateTime AStart, DateTime AEnd) {
      if ((AEnd - AStart).TotalDays > (0) && (AEnd - AStart).TotalDays < 2)
        return 0; else
        if ((AEnd - AStart).TotalDays > (6) && (AEnd - AStart).TotalDays < 8)
          return 1; else
          if ((AEnd.Year - AStart.Year) * 12 + AEnd.Month - AStart.Month == 1 && (AEnd - AStart).TotalDays <= 31 && (AEnd - AStart).TotalDays > 28)
            return 2; else
            if ((AEnd - AStart).TotalDays > (50) && (AEnd - AStart).TotalDays < 95)
              return 3; else
              if (AEnd.Year - AStart.Year == 1 && (AEnd - AStart).TotalDays > (363))
                return 4; else return 5;
    }
  }
}
