/*
 * Renders the Gantt view's keyboard, mouse, editing, focus and printing behaviour for two linked
 * chart and grid pairs: GanttD with GanttDG, and GanttDMoney with GanttDGMoney. Grid key presses
 * move one selected row in both the chart and the grid. Edits in the money grid go through the
 * host's m_InterfaceEvents callbacks, with m_EditColumn carrying the edited column key from
 * BeforeEdit to UpdatingItem and ItemUpdated. Dates changed in the money chart are copied to
 * GanttD by matching the "ind" property. PrintGantt and PrintGanttPreview set m_PreviewOpened,
 * which stops GanttDG_Resize from changing column widths, and the print helpers cut page bitmaps
 * using the m_XNextDGPage and m_YNextDGPage offsets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RemObjects.Hydra;
using System.Drawing.Imaging;

using KS.Gantt;

namespace GanttPlugin
{
	public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, RemObjects.Hydra.CrossPlatform.IHYCrossPlatformInterface
	{
        #region Splitter Movement
        /// <summary>
        /// Drags the splitter only while m_panelSplitterMove is true and the left button is held.
        /// e.X is relative to the splitter, so subtracting half its width puts the splitter's
        /// centre under the cursor. Example: Left 300, width 6, e.X 10 gives 300 + 10 - 3 = 307.
        /// </summary>
        private void panelSplitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_panelSplitterMove && e.Button == MouseButtons.Left)
            {
                // Inside the band (100, panelGantt.Width - 100 - splitter width) the splitter
                // follows the cursor freely. With a panel 800 wide and a splitter 6 wide, that
                // upper bound is 694.
                if (panelSplitter.Left > 100 && panelSplitter.Left < panelGantt.Width - 100 - panelSplitter.Width)
                    panelSplitter.Left = panelSplitter.Left + e.X - panelSplitter.Width / 2;
                else if (panelSplitter.Left <= 100)
                {
                    // At or past the left limit, only a cursor right of the splitter's centre
                    // moves it. Any other position snaps it back to exactly 100.
                    if (e.X - panelSplitter.Width / 2 > 0)
                        panelSplitter.Left = panelSplitter.Left + e.X - panelSplitter.Width / 2;
                    else if (panelSplitter.Left != 100)
                        panelSplitter.Left = 100;
                }
                else if (panelSplitter.Left >= panelGantt.Width - 100 - panelSplitter.Width)
                {
                    // At or past the right limit, only a cursor left of the centre moves it. Any
                    // other position snaps it to the right limit.
                    if (e.X - panelSplitter.Width / 2 < 0)
                        panelSplitter.Left = panelSplitter.Left + e.X - panelSplitter.Width / 2;
                    else if (panelSplitter.Left != panelGantt.Width - 100 - panelSplitter.Width)
                        panelSplitter.Left = panelGantt.Width - 100 - panelSplitter.Width;
                }
            }
        }

        public void SetSplitterImage(int AhBitmap,bool Transparent)
        {
        }
        #endregion

        /// <summary>
        /// Up or Down in the search box hands focus to the grid, so the arrow keys then move the
        /// row selection there.
        /// </summary>
        private void tbFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Down || e.KeyData == Keys.Up)
            {
                GanttDG.Focus();
            }
        }

        /// <summary>
        /// Moves the selection in a grid and its chart together for the arrow, Home, End, PageUp
        /// and PageDown keys. Every row change selects the matching item in AGanttD, scrolls to it
        /// and sets the grid's row and column. Update followed by Invalidate paints any pending
        /// area at once and then queues a repaint with the new selection.
        /// </summary>
        void HandleGanttDGKeyDown(GanttDataGrid AGanttDG, Gantt AGanttD, KeyEventArgs e)
        {
            int index, colIndex;
            index = AGanttDG.SelectedRowIndex;
            colIndex = AGanttDG.SelectedColumnIndex;
          
            GanttDataColumnCollection ColCol = null;
            int pageRows = 0;

            // The page size counts how many rows fit below the header. Example: height 500, header
            // 40, row height 20 gives 460 / 20 = 23 rows. When RowHeight is 0, pageRows stays 0,
            // so PageUp and PageDown leave the row unchanged.
            if (AGanttD.RowHeight != 0)
                pageRows = (AGanttD.Height - AGanttD.HeaderManager.Height) / AGanttD.RowHeight;
            if (AGanttD.ViewMode == Gantt.ViewModes.TaskView)
                ColCol = AGanttDG.TaskColumns;
            else
                ColCol = AGanttDG.ResourceColumns;
            // An out-of-range column index, such as -1 when no column is selected, is reset to 0
            // so that ColCol[SelectedColumnIndex] below is indexed within the collection.
            if (colIndex < 0 || colIndex >= ColCol.Count )
            {
                colIndex = 0;
            }

            GanttItem gi;
            if (e.KeyData == Keys.Up && !e.Control)
            {
                if (index > 0)
                {
                        index--;
                }
                // Clears the chart's selection first, so only the item on the new row stays
                // selected. If no item exists for that row, the grid row still changes.
                AGanttD.SelectNone();
                gi = AGanttD.ItemByRowIndex(index);
                if (gi != null)
                {
                    AGanttD.SelectGanttItem(gi);
                    AGanttD.EnsureItemVisible(gi);
                }    
                AGanttDG.SelectedRowIndex = index;
                AGanttDG.SelectedColumnIndex = colIndex;
                AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
               
                AGanttDG.Update();
                AGanttDG.Invalidate();
            }
            else
                if (e.KeyData == Keys.Down && !e.Control)
                {
                    // Down on the last row asks the host to create a new item through
                    // DoCreateNewAction. MaxRowIndex is then read again, so the selection lands on
                    // the last row as it stands after that call.
                    if (index < AGanttD.MaxRowIndex)
                        index++;
                    else
                        if (index == AGanttD.MaxRowIndex)
                        {
                            m_InterfaceEvents.DoCreateNewAction("");
                            index = AGanttD.MaxRowIndex;
                        }

                    AGanttD.SelectNone();
                    gi = AGanttD.ItemByRowIndex(index);
                    if (gi != null)
                    {
                        AGanttD.SelectGanttItem(gi);
                        AGanttD.EnsureItemVisible(gi);
                    }        

                    AGanttDG.SelectedRowIndex = index;
                    AGanttDG.SelectedColumnIndex = colIndex;
                    AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
                    AGanttDG.Update();
                    AGanttDG.Invalidate();
                }
                else
                    if (e.KeyData == Keys.Right)
                    {
                        // Left and Right change only the column, within 0 to ColCol.Count - 1. The
                        // row and the chart selection stay as they are.
                        if (AGanttDG.SelectedColumnIndex < ColCol.Count - 1)
                        {
                            AGanttDG.SelectedColumnIndex++;
                            AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
                            AGanttDG.Invalidate();
                        }
                    }
                    else
                        if (e.KeyData == Keys.Left)
                        {
                            if (AGanttDG.SelectedColumnIndex > 0)
                            {
                                AGanttDG.SelectedColumnIndex--;
                                AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
                                AGanttDG.Invalidate();
                            }
                        }
                        else
                            if (e.KeyData == Keys.Home)
                            {
                                // Home and End do nothing when the selection is already on the
                                // first or last row. Unlike the other keys, they do not call
                                // EnsureColumnVisible.
                                if (index > 0)
                                {
                                    AGanttD.ScrollUp();
                                    AGanttD.SelectNone();
                                    gi = AGanttD.ItemByRowIndex(0);
                                    if (gi != null)
                                    {
                                        AGanttD.SelectGanttItem(gi);
                                        AGanttD.EnsureItemVisible(gi);
                                    }
          
                                    AGanttDG.SelectedRowIndex = 0;
                                    AGanttDG.SelectedColumnIndex = colIndex;
                                    AGanttDG.Update();
                                    AGanttDG.Invalidate();
                                }
                            }
                            else
                                if (e.KeyData == Keys.End)
                                {
                                    if (index < AGanttD.MaxRowIndex)
                                    {
                                        AGanttD.SelectNone();
                                        gi = AGanttD.ItemByRowIndex(AGanttD.MaxRowIndex);
                                        if (gi != null)
                                        {
                                            AGanttD.SelectGanttItem(gi);
                                            AGanttD.EnsureItemVisible(gi);
                                        }      
                                        AGanttDG.SelectedRowIndex = AGanttD.MaxRowIndex;
                                        AGanttDG.SelectedColumnIndex = colIndex;
                                        AGanttDG.Update();
                                        AGanttDG.Invalidate();
                                    }
                                }
                                else if (e.KeyData == Keys.PageUp)
                                {
                                    if (index > 0)
                                    {
                                        // Moves up by one page and clamps at row 0. Example: index
                                        // 30 with pageRows 23 gives row 7. Index 10 gives -13,
                                        // which is clamped to 0.
                                        int a = (index - pageRows);

                                        if (a < 0) a = 0; 
                                        AGanttD.SelectNone();
                                        gi = AGanttD.ItemByRowIndex(a);
                                        if (gi != null)
                                        {
                                            AGanttD.SelectGanttItem(gi);
                                            AGanttD.EnsureItemVisible(gi);
                                        }      
                                        AGanttDG.SelectedRowIndex = a;
                                        AGanttDG.SelectedColumnIndex = colIndex;
                                        AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
                                        AGanttDG.Update();
                                        AGanttDG.Invalidate();
                                    }
                                }
                                else if (e.KeyData == Keys.PageDown )
                                {
                                    if (index < AGanttD.MaxRowIndex)
                                    {
                                        // Moves down by one page and clamps at MaxRowIndex.
                                        // Example: index 10, pageRows 23 and MaxRowIndex 25 give
                                        // 33, which is clamped to 25. ScrollDown then runs after
                                        // the new row is selected.
                                        int a = (index + pageRows);

                                        if (a > AGanttD.MaxRowIndex) a = AGanttD.MaxRowIndex;
                                        AGanttD.SelectNone();
                                        gi = AGanttD.ItemByRowIndex(a);
                                        if (gi != null)
                                        {
                                            AGanttD.SelectGanttItem(gi);
                                            AGanttD.EnsureItemVisible(gi);
                                        }     


                                        AGanttDG.SelectedRowIndex = a;
                                        AGanttDG.SelectedColumnIndex = colIndex;
                                        AGanttDG.EnsureColumnVisible(ColCol[AGanttDG.SelectedColumnIndex]);
                                        AGanttD.ScrollDown();
                                        AGanttDG.Update();
                                        AGanttDG.Invalidate();
                                    }
                                }
        }


        #region GanttDG

        /// <summary>
        /// Hides cbOfficer on every resize. The width change is skipped while m_PreviewOpened is
        /// set by PrintGantt or PrintGanttPreview, and when there is no "Text" task column.
        /// </summary>
        private void GanttDG_Resize(object sender, EventArgs e)
        {
            cbOfficer.Visible = false;

            if (m_PreviewOpened)
                return;

            GanttDataColumn col = GanttDG.TaskColumns.ColumnByKey("Text");
            
            if (col == null)
                return;

            int w = 0;

            // Adds up the widths of the visible task columns only. Hidden columns take no room in
            // the grid.
            for (int i = 0; i < GanttDG.TaskColumns.Count; i ++)
            {
                if (GanttDG.TaskColumns[i].Visible == true)
                    w = w + GanttDG.TaskColumns[i].Width;
            }

            // When the visible columns are narrower than the grid, the "Text" column takes the
            // spare width minus a 30-pixel margin. Example: column 150, total 400, grid 600 gives
            // 150 + (600 - 400 - 30) = 320. A result of 50 or less is not applied, and the column
            // never shrinks here.
            if (w < GanttDG.Width)
            {
                w = col.Width + (GanttDG.Width - w - 30);
                if (w > 50)
                    col.Width = w;
            }
        }

        #endregion

        #region GanttDGMoney
        private void GanttDGMoney_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Copies new start and end dates from each selected task in the money chart to the item in
        /// GanttD with the same "ind" value. Then it reports StartDate and PlanedFinish to the host
        /// for that item, even when GanttD has no matching item. BeginUpdateMoney and
        /// EndUpdateMoney wrap the two date assignments.
        /// </summary>
        private void HandleItemDateTimeChangedMoney()
        {
            GanttItem item = null;

            for(int i = 0; i < GanttDMoney.SelectedItems.Count;i++)
            if (GanttDMoney.SelectedItems[i] != null && GanttDMoney.SelectedItems[i].GetProperty("ind") != null && GanttDMoney.SelectedItems[i].ItemType == GanttItemType.Task)
            {
                item = GetItemByID(GanttD,GanttDMoney.SelectedItems[i].GetProperty("ind").ToString());
                if (item != null)
                {
                    BeginUpdateMoney();
                    item.StartDate = GanttDMoney.SelectedItems[i].StartDate;
                    item.EndDate = GanttDMoney.SelectedItems[i].EndDate;
                    EndUpdateMoney();
                    
                }
                m_InterfaceEvents.OnItemUpdated(GanttDMoney.SelectedItems[i].GetProperty("ind").ToString(), GetGanttItemType(GanttDMoney.SelectedItems[i]), "StartDate");
                m_InterfaceEvents.OnItemUpdated(GanttDMoney.SelectedItems[i].GetProperty("ind").ToString(), GetGanttItemType(GanttDMoney.SelectedItems[i]), "PlanedFinish");
            }
        }

        /// <summary>
        /// Both moving and resizing bars in the money chart change dates, so both events share the
        /// same handler.
        /// </summary>
        private void GanttDMoney_ItemsMoved(object sender, EventArgs e)
        {
            HandleItemDateTimeChangedMoney();
        }

        private void GanttDMoney_ItemsResized(object sender, EventArgs e)
        {
            HandleItemDateTimeChangedMoney();
        }

        /// <summary>
        /// Cancels the edit by default. It is allowed only when the host's OnCanEditItem approves
        /// the item and its current column. The column key is saved in m_EditColumn for
        /// UpdatingItem and ItemUpdated, which have no column of their own.
        /// </summary>
        private void GanttDGMoney_BeforeEdit(object sender, GanttItemCancelEventArgs e)
        {
            e.Cancel = true;
            
            if (m_InterfaceEvents != null && e.Item != null)
            {
                if (e.Item.GetProperty("ind") != null)
                {
                    GanttDataColumn gcol = GanttDGMoney.ColumnFromColumnIndex(GanttDGMoney.SelectedColumnIndex);
                    if (gcol != null)
                    {
                        e.Cancel = !m_InterfaceEvents.OnCanEditItem(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), gcol.Key);
                        m_EditColumn = gcol.Key;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the host whether to reject the new value. The host's return value becomes e.Cancel,
        /// and the edit control's text is passed, or "" when there is no edit control. Without host
        /// events or an "ind" property, the update is cancelled.
        /// </summary>
        private void GanttDGMoney_UpdatingItem(object sender, GanttItemCancelEventArgs e)
        {
            if (m_InterfaceEvents != null && e.Item != null)
            {
                string key = "";

                // Both view modes use the same key, m_EditColumn.
                if (GanttDMoney.ViewMode == Gantt.ViewModes.TaskView)
                {
                    key = m_EditColumn;
                }
                else
                {
                    key = m_EditColumn;
                }

                if (e.Item.GetProperty("ind") != null)
                {
                    if (GanttDGMoney.EditControl == null)
                        e.Cancel = m_InterfaceEvents.OnItemUpdating(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), key, "");
                    else
                        e.Cancel = m_InterfaceEvents.OnItemUpdating(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), key, GanttDGMoney.EditControl.Text);
                    return;
                }
            }
            e.Cancel = true;
        }

        /// <summary>
        /// Syncs the money diagram for the edited item and column first, then tells the host the
        /// item was updated.
        /// </summary>
        private void GanttDGMoney_ItemUpdated(object sender, GanttItemEventArgs e)
        {
            if (m_InterfaceEvents != null && e.Item != null)
            {
                string key = "";

                if (GanttDMoney.ViewMode == Gantt.ViewModes.TaskView)
                {
                    key = m_EditColumn;
                }
                else
                {
                    key = m_EditColumn;
                }

                if (e.Item.GetProperty("ind") != null)
                {
                    SynchronizeMoneyDiagram(e.Item.GetProperty("ind").ToString(),GetGanttItemType(e.Item),key);
                    m_InterfaceEvents.OnItemUpdated(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), key);
                }
            }

        }
        #endregion
        #region Дополнительные интерфейсные методы
        /// <summary>
        /// Removes a calendar only for an index from 1 to Count - 1. Index 0 and any out-of-range
        /// index leave CalendarList unchanged.
        /// </summary>
        public void DeleteCalendar(int ACalIndex)
        {
            if (ACalIndex > 0 && ACalIndex < GanttD.CalendarList.Count)
            {
                GanttD.CalendarList.RemoveAt(ACalIndex);
            }
        }

        /// <summary>
        /// Returns the "ind" value of the row selected in the money grid, but only when that row
        /// holds a resource. Otherwise it returns "".
        /// </summary>
        public string GetSelectedResourceMoney()
        {
            GanttItem it = GanttDMoney.ItemByRowIndex(GanttDGMoney.SelectedRowIndex);

            if (it != null)
            {
                if (it.ItemType == GanttItemType.Resource)
                {
                    if (it.GetProperty("ind") != null)
                        return it.GetProperty("ind").ToString();
                }
            }

            return "";
        }


        /// <summary>
        /// Same as GetSelectedResourceMoney, but reads the main grid and GanttD.
        /// </summary>
        public string GetSelectedResource()
        {
            GanttItem it = GanttD.ItemByRowIndex(GanttDG.SelectedRowIndex);

            if (it != null)
            {
                if (it.ItemType == GanttItemType.Resource)
                {
                    if (it.GetProperty("ind") != null)
                        return it.GetProperty("ind").ToString();
                }
            }

            return "";
        }

        #endregion
        /// <summary>
        /// A non-empty text is shown in gray as a placeholder; null or "" clears the box to black.
        /// The Enter and KeyPress handlers treat any colour other than black as "placeholder
        /// showing". m_textFilterEnabled is false only while Text is being assigned, then set back
        /// to true.
        /// </summary>
        public void SetGrayTextFinder(string AGrayText)
        {
            if(AGrayText != null && AGrayText != "")
            {
                tbFindText.ForeColor = Color.Gray;
                m_textFilterEnabled = false;
                tbFindText.Text = AGrayText;
                m_textFilterEnabled = true;
            }
            else
            {
                tbFindText.ForeColor = Color.Black;
                m_textFilterEnabled = false;
                tbFindText.Text = "";
                m_textFilterEnabled = true;

            }
        }

        /// <summary>
        /// When the box is left empty, the placeholder comes back and focus moves to the first cell
        /// of the grid.
        /// </summary>
        private void tbFindText_Leave(object sender, EventArgs e)
        {
            if (tbFindText.Text == "" || tbFindText.Text == null)
            {
                SetGrayTextFinder("Поиск");
                GanttDG.Focus();
                GanttDG.SelectedRowIndex = 0;
                GanttDG.SelectedColumnIndex = 0;
            }
        }

        /// <summary>
        /// Entering the box clears a placeholder but keeps text the user typed, which is shown in
        /// black. It also hides pbGanttPicture.
        /// </summary>
        private void tbFindText_Enter(object sender, EventArgs e)
        {
            if (tbFindText.ForeColor != Color.Black)
            {
                SetGrayTextFinder("");
            }
            if (pbGanttPicture.Visible)
                pbGanttPicture.Visible = false;
        }


		public int GetSelectedRowIndex()
		{
			return GanttDG.SelectedRowIndex;
		}
        
		/// <summary>
		/// Reads whichever chart and grid pair is visible, with the money pair taking priority. It
		/// returns null, not "", when there is no item or no "ind" value, unlike the
		/// GetSelectedResource methods.
		/// </summary>
		public string GetSelectedItemInDG()
		{
			GanttItem gi = null;

            if (GanttDMoney.Visible) 
                gi = GanttDMoney.ItemByRowIndex(GanttDGMoney.SelectedRowIndex);
            else
                gi = GanttD.ItemByRowIndex(GanttDG.SelectedRowIndex);

			if (gi != null)
			{
				if (gi.GetProperty("ind") != null)
					return gi.GetProperty("ind").ToString();
			}
			return null;
		}

        #region KeyDown For Gantt
        /// <summary>
        /// The numeric keypad plus and minus keys zoom the main chart, but not while a table cell
        /// is being edited.
        /// </summary>
        private void GanttD_KeyDown(object sender, KeyEventArgs e)
        {
            if (!IsTableEditing())
            {
                if (e.KeyData == Keys.Add)
                    GanttD.ZoomIn();
                else
                    if (e.KeyData == Keys.Subtract)
                        GanttD.ZoomOut();
            }
        }

        /// <summary>
        /// The money chart zooms without checking whether a table cell is being edited.
        /// </summary>
        private void GanttDMoney_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Add)
                GanttDMoney.ZoomIn();
            else
                if (e.KeyData == Keys.Subtract)
                    GanttDMoney.ZoomOut();
        }

        #endregion

        public void RepaintGantt() 
        {
            GanttD.Invalidate();
            GanttDG.Invalidate();
        }

        /// <summary>
        /// Repaints the splitter and notifies the host of the row change. Any exception thrown here
        /// is swallowed, so a failure does not leave the grid's event handler.
        /// </summary>
        private void GanttDG_SelectedRowIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_InterfaceEvents != null)
                {            
                    panelSplitter.Invalidate();
                    m_InterfaceEvents.OnSelectedRowIndexChanged();
                }
            }catch
            {
            }
        }

        #region Печать
        /// <summary>
        /// m_PreviewOpened stays true while Print runs, so resize handling leaves columns alone
        /// during printing. It is cleared once Print returns, and the dialog's printer settings are
        /// applied to the document before printing.
        /// </summary>
        public void PrintGantt()
        {
            GanttPrintDialog.Document = printGanttDocument;
            if (GanttPrintDialog.ShowDialog(this) == DialogResult.OK)
            {
                m_PreviewOpened = true;
                printGanttDocument.PrinterSettings = GanttPrintDialog.PrinterSettings;
                printGanttDocument.Print();
                m_PreviewOpened = false;
            }
        }

        private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {}
        /// <summary>
        /// m_FirstPrint is set before the modal preview runs, and PrintRange is reset to all pages.
        /// m_PreviewOpened is cleared only after the dialog closes.
        /// </summary>
        public void PrintGanttPreview()
        {
            m_FirstPrint = true;
            m_PreviewOpened = true;
            printGanttDocument.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            GanttPrintPreviewDialog.ShowIcon = false;
            GanttPrintPreviewDialog.ShowDialog(this);
            m_PreviewOpened = false;
        }

        /// <summary>
        /// Stores the print options in m_PrintParams. The date range arrives as OLE Automation
        /// dates, which count days as doubles, so a fraction of .5 means noon on that day.
        /// </summary>
        public void SetPrintParams(bool APrintAll, bool APrintTable, int AScale, double AStartDateRange, double AEndDateRange, string APages, bool AEverywhereHeaders,
        bool APageIndeces, bool AHeader, string AProjectNameText, string AProjectDescriptionText, string AProjectOrganizationNameText)
        {
            m_PrintParams.PrintAll = APrintAll;
            m_PrintParams.PrintTable = APrintTable;
            m_PrintParams.Scale = AScale;
            m_PrintParams.StartDateRange = DateTime.FromOADate(AStartDateRange);
            m_PrintParams.EndDateRange = DateTime.FromOADate(AEndDateRange);
            m_PrintParams.Pages = APages;
            m_PrintParams.EverywhereHeaders = AEverywhereHeaders;
            m_PrintParams.PageIndeces = APageIndeces;
            m_PrintParams.Header = AHeader;
            m_PrintParams.ProjectNameText = AProjectNameText;
            m_PrintParams.ProjectDescriptionText = AProjectDescriptionText;
            m_PrintParams.ProjectOrganizationNameText = AProjectOrganizationNameText;
        }

        #endregion

        /// <summary>
        /// Returns PercentDone as stored on the GanttD task, a fraction where 0.45 means 45
        /// percent. It returns 0 when the key is missing or the item is not a TaskItem.
        /// </summary>
        public double GetTaskPercentDone(string AKey)
        {
            GanttItem gi = GetItemByID(GanttD, AKey);
            if (gi != null)
            {
                if (gi is TaskItem)
                {
                    return (gi as TaskItem).PercentDone;
                }
            }
            return 0;
        }

        /// <summary>
        /// Takes a percentage and stores it as a fraction, so 45 becomes 0.45. Both charts are
        /// updated only when each holds a TaskItem with this key; otherwise neither changes.
        /// </summary>
        public void SetTaskPercentDone(string AKey, double ANewPercent)
        {
            GanttItem gi = GetItemByID(GanttD, AKey);
            GanttItem gim = GetItemByID(GanttDMoney, AKey);
            if (gi != null && gim != null)
            {
                if (gi is TaskItem && gim is TaskItem)
                {
                    (gi as TaskItem).PercentDone = ANewPercent / 100;
                    (gim as TaskItem).PercentDone = ANewPercent / 100;
                }
            }
        }

        #region Дополнительные интерфейсные методы
        public void RefreshAll()
        {
            GanttD.Refresh();
            GanttDMoney.Refresh();
        }
        #endregion

        public bool IsFindTextFocused()
        {
            return tbFindText.Focused;
        }

        #region Setting Focus
        public void SetFindTextFocus()
        {
            tbFindText.Focus();
        }

        /// <summary>
        /// Focuses the grid when it is visible; otherwise it focuses the chart.
        /// </summary>
        public void SetTableFocus()
        {
            if (GanttDG.Visible)
            {
                GanttDG.Focus();
            }
            else
            {
                GanttD.Focus();
            }
        }

        /// <summary>
        /// Focuses the chart only when it is wider than 17 pixels; otherwise the grid gets focus.
        /// </summary>
        public void SetDiagramFocus()
        {
            if (GanttD.Width > 17)
            {
                GanttD.Focus();
            }
            else
            {
                GanttDG.Focus();
            }

        }
        #endregion
        
        private void GanttPrintPreviewDialog_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Typing while the placeholder is showing clears it first, so the typed character is not
        /// added to the gray text.
        /// </summary>
        private void tbFindText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (tbFindText.ForeColor != Color.Black)
            {
                SetGrayTextFinder("");
            }
        }

        #region Методы для печати диаграммы Ганта

        /// <summary>
        /// Builds the header strip for one printed page from the visible chart and grid pair. It
        /// returns null when headers are printed on the first page only and the chart is scrolled
        /// down, that is, ScrollOffsetY is not 0. The caller owns the returned bitmap.
        /// </summary>
        private Bitmap GetPrintHeaderArea(int ACurrentPageIndex,Rectangle APrintArea)
        {            
            Gantt gnt;
            GanttDataGrid gntDG;
            if (GanttDMoney.Visible)
            {
                gnt = GanttDMoney;
                gntDG = GanttDGMoney;
            }
           else
            {
                gnt = GanttD;
                gntDG = GanttDG;
            }

            if (m_PrintParams.EverywhereHeaders || gnt.ScrollOffsetY == 0)
            {
                Bitmap Img = null;

                // With m_DGPrinting false, the chart is drawn into a bitmap as tall as its header.
                // DrawToBitmap starts at the top-left corner, so only the header band is kept.
                if (!m_DGPrinting)
                {
                    Img = new Bitmap(APrintArea.Width, gnt.HeaderManager.Height);
                    gnt.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));
                }
                else if (gntDG.ScrollOffsetX != 0)
                {
                    // When the grid is scrolled sideways, the bitmap is widened by TaskIndent and
                    // then cropped from x = TaskIndent + (ScrollOffsetX - m_XNextDGPage). Example:
                    // indent 20, offset 300, m_XNextDGPage 300 crops from x 20 with width
                    // Img.Width - 20. The using block disposes the full bitmap and only the clone
                    // is returned.
                    Img = new Bitmap(APrintArea.Width + gntDG.TaskIndent, gnt.HeaderManager.Height);
                    gntDG.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));
                    Rectangle r = new Rectangle(gntDG.TaskIndent + (gntDG.ScrollOffsetX - m_XNextDGPage), 0, Img.Width - gntDG.TaskIndent - (gntDG.ScrollOffsetX - m_XNextDGPage), Img.Height);
                    using (Img)
                        return (Bitmap)Img.Clone(r, System.Drawing.Imaging.PixelFormat.Undefined);
                }
                else
                {
                    Img = new Bitmap(APrintArea.Width, gnt.HeaderManager.Height);
                    gntDG.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));
                }
                

                return Img;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the body of one printed page below the header, from the chart or, when
        /// m_DGPrinting is set, from the grid. Each branch draws into a bitmap and returns a
        /// cropped clone, disposing the full bitmap.
        /// </summary>
        private Bitmap GetPrintMainArea(int ACurrentPageIndex, Rectangle APrintArea)
        {
            Gantt gnt;
            GanttDataGrid gntDG;
            if (GanttDMoney.Visible)
            {
                gnt = GanttDMoney;
                gntDG = GanttDGMoney;
            }
            else
            {
                gnt = GanttD;
                gntDG = GanttDG;
            }
            Bitmap Img = null;
            
            if (!m_DGPrinting)
            {
                // Height is the smaller of page height plus header and total content height plus
                // header. Example: page 900, header 40, total 600 gives 640. With no vertical
                // offset, the crop starts at y 40 and is 600 tall.
                Img = new Bitmap(APrintArea.Width,Math.Min(APrintArea.Height + gnt.HeaderManager.Height,m_TotalHeight + gnt.HeaderManager.Height));
                gnt.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));

                    Rectangle r = new Rectangle(0, gnt.HeaderManager.Height + (gnt.ScrollOffsetY - m_YNextDGPage), Img.Width, Img.Height - gnt.HeaderManager.Height - (gnt.ScrollOffsetY - m_YNextDGPage));

                using (Img)
                    return (Bitmap)Img.Clone(r, System.Drawing.Imaging.PixelFormat.Undefined);
            }
            else
            {
                // a is how far the current scroll position is past the start of this page. When it
                // is not 0, the bitmap height is m_TotalHeight + ScrollOffsetY and the crop starts
                // a pixels further down.
                int a = (gnt.ScrollOffsetY - m_YNextDGPage);

                if (gntDG.ScrollOffsetX != 0)
                {
                    if (a != 0)
                    {
                        Img = new Bitmap(APrintArea.Width + gntDG.TaskIndent, m_TotalHeight + gnt.ScrollOffsetY);
                    }
                    else
                        Img = new Bitmap(APrintArea.Width + gntDG.TaskIndent, Math.Min(APrintArea.Height + gnt.HeaderManager.Height, m_TotalHeight + gnt.HeaderManager.Height));

                    gntDG.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));
                    // Uses the same horizontal crop as the header, so the grid's body and header
                    // columns line up on the page.
                    Rectangle r = new Rectangle(gntDG.TaskIndent + (gntDG.ScrollOffsetX - m_XNextDGPage), gnt.HeaderManager.Height + a, Img.Width - gntDG.TaskIndent - (gntDG.ScrollOffsetX - m_XNextDGPage), Img.Height - gnt.HeaderManager.Height - a);
                    using (Img)
                        return (Bitmap)Img.Clone(r, System.Drawing.Imaging.PixelFormat.Undefined);
                }
                else
                {
                    if (a != 0)
                    {
                        Img = new Bitmap(APrintArea.Width, m_TotalHeight + gnt.ScrollOffsetY);
                    }
                    else
                        Img = new Bitmap(APrintArea.Width, Math.Min(APrintArea.Height + gnt.HeaderManager.Height, m_TotalHeight + gnt.HeaderManager.Height));

                    gntDG.DrawToBitmap(Img, new Rectangle(0, 0, Img.Width, Img.Height));
                    // Without horizontal scrolling, only the header and the offset a are cut from
                    // the top, and the full width is kept.
                    Rectangle r = new Rectangle(0, gnt.HeaderManager.Height + a, Img.Width, Img.Height - gnt.HeaderManager.Height - a);
                    using (Img)
                        return (Bitmap)Img.Clone(r, System.Drawing.Imaging.PixelFormat.Undefined);
                }

            }
        }

        #endregion
    }
}
