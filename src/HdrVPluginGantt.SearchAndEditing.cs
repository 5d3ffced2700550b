/*
 * Wraps two Gantt charts, the main one (GanttD with its grid GanttDG) and a second one
 * (GanttDMoney), behind public methods for a host application, and keeps them in step. Public
 * entry points look items up by their "ind" property, then change both charts under
 * BeginUpdate/EndUpdate so that layout is rebuilt once. Text search hides rows that do not match
 * and returns the first matching key; the selection methods then restore the grid column and
 * scroll position saved by that search. Grid and chart edit events cancel themselves unless the
 * host allows them through m_InterfaceEvents, and edits made with the mouse are copied to
 * GanttDMoney before the host is notified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RemObjects;
using RemObjects.Hydra;
using RemObjects.Hydra.CrossPlatform;
using KS.Gantt;
using KS;
using KS.Gantt.Calendars;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace GanttPlugin
{
	public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, IHYCrossPlatformInterface
	{
		public int GetViewMode()
		{
			// Width 17 or less counts as a hidden chart and returns 3 whatever the view mode; a
			// wider chart returns 1 for Task view, 2 for Resource view and 0 for any other mode.
			if (GanttD.Width > 17) {
				if (GanttD.ViewMode == Gantt.ViewModes.Task) return 1;
				if (GanttD.ViewMode == Gantt.ViewModes.Resource) return 2;
			} else return 3;
			return 0;
		}

		public void SetViewMode(int AViewMode)
		{
		}
		
		private void SetGanttDefaults(Gantt AGanttD, GanttDataGrid AGanttDG)
		{
			// Library defaults are applied first, so every override below survives; calling it
			// after them would reset them.
			AGanttD.SetDefaultStyles();
			
			// цвет стрелочек завязок
			AGanttD.RelationLineStyle.Color = Color.Blue;
			AGanttD.RelationLineStyle.DashStyle = DashStyle.Solid;

			AGanttD.WeekendFormatStyle.BackgroundStyle.Gradient = false;
			AGanttD.WeekendFormatStyle.BackgroundStyle.Color = Color.FromArgb(255, 232, 232, 232);
			AGanttD.WeekendFormatStyle.TopLineStyle.Color = Color.Gray;
			AGanttD.WeekendFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.DefaultBarFormatStyle.PercentBarFillStyle.Hatch = false;
			AGanttD.DefaultBarFormatStyle.PercentBarFillStyle.Color = Color.Transparent;
			AGanttD.TodayLineVisible = false;
			AGanttD.MinMaxLineStyle.DashStyle = DashStyle.Solid;
			AGanttD.MinMaxLinesVisible = true;
			AGanttD.MinMaxLineStyle.Color = Color.LightGray;

			AGanttD.DayFormatStyle.BackgroundStyle.Gradient = false;
			AGanttD.DayFormatStyle.BackgroundStyle.GlossGradient = false;
			AGanttD.DayFormatStyle.TopLineStyle.DashStyle = DashStyle.Solid;
			AGanttD.DayFormatStyle.VerticalLineStyle.DashStyle = DashStyle.Solid;
			AGanttD.DayFormatStyle.VerticalLineStyle.Color = Color.Transparent;
			AGanttD.HourFormatStyle.VerticalLineStyle.Color = Color.Transparent;
			AGanttD.HeaderBottomLine.Color = Color.Transparent;

			AGanttD.WeekFormatStyle.TopLineStyle.Color = Color.Transparent;
			AGanttD.YearFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.MonthFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.WeekFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.DayFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.DayFormatStyle.TopLineStyle.Color = Color.Transparent;
			AGanttD.HourFormatStyle.BottomLineStyle.Color = Color.Gray;
			AGanttD.HourFormatStyle.TopLineStyle.Color = Color.Transparent;

			AGanttD.DefaultDurationType = TaskItem.DurationTypes.Work;
			AGanttD.DefaultTaskType = TaskItem.TaskTypes.Fixed;
			AGanttD.MaxZoomLevel = Gantt.ZoomLevels.Day;   // день период
			AGanttD.ResourceViewFilter = Gantt.ResourceViewFilters.ResourceBarsAndGantt;
			AGanttD.GridLines = false;   // линии рисовать не надо
			AGanttD.ItemTextDisplay = Gantt.ItemTextDisplayModes.AdjacentToBar;   // надписи к бару
			AGanttD.BarTooltips = Gantt.TooltipDisplayOptions.AdjacentToBar;
			AGanttD.BarHeight = SD(16);
			AGanttD.RowHeight = SD(24);
			imList.ImageSize = new System.Drawing.Size(SD(16), SD(16));
			AGanttD.ShowIcons = false;
			AGanttD.GanttItemImages = imList;   // чтобы были свои картинки на завязках

			// The visible window runs from one month before now to two months after it.
			AGanttD.StartDate = DateTime.Now.AddMonths(-1);
			AGanttD.EndDate = DateTime.Now.AddMonths(2);
			AGanttD.WeekPrefix = "НД ";   // номер недели
			AGanttD.ShowWeeks = false;
			AGanttD.ShowWorkingHours = false;

			AGanttDG.BackColor = ColorTranslator.FromHtml("#f6f6f6");
			AGanttDG.RowColor.Color = AGanttDG.BackColor;
			AGanttDG.GroupRowColor.Color = AGanttDG.BackColor;
			AGanttDG.HeaderBackground.Color = AGanttDG.BackColor;
			AGanttDG.SelectionMode = GanttDataGrid.GanttDataGridSelectionModes.CellsAndItemRange;   // по ячейке и диапазон завязок
			// схлопнуть колонки
			AGanttDG.TaskColumns.Clear();
			AGanttDG.ResourceColumns.Clear();

			AGanttD.AllowItemAddNew=false;
			AGanttD.AllowZoom=false;
			
			AGanttD.MouseWheel += new MouseEventHandler(GanttD_MouseWheel);

			// All three print paths default to landscape pages.
			GanttPrintPreviewDialog.Document.DefaultPageSettings.Landscape = true;
			GanttPrintDialog.Document.DefaultPageSettings.Landscape = true;
			pageganttSetupDialog.PageSettings.Landscape = true;
		}

		public void SetTaskType(string AKey, int ATaskType)
		{
			// The key must resolve in both charts; if it is missing from either one, or either
			// item is not a TaskItem, nothing changes.
			GanttItem _itemwork = GetItemByID(GanttD, AKey);
			GanttItem _itemmoney = GetItemByID(GanttDMoney, AKey);

			if ((_itemwork != null) && (_itemmoney != null))
				if (((_itemwork is TaskItem)) && ((_itemmoney is TaskItem)))
				{
					TaskItem _taskwork = (_itemwork as TaskItem);
					TaskItem _taskmoney = (_itemmoney as TaskItem);

					// Codes 0 to 3 map to the four task types; any other code, such as 7 or -1,
					// falls back to Fixed, the same as 0.
					switch (ATaskType)
					{
						case 0:
							_taskwork.TaskType = TaskItem.TaskTypes.Fixed;
							break;
						case 1:
							_taskwork.TaskType = TaskItem.TaskTypes.FixedDuration;
							break;
						case 2:
							_taskwork.TaskType = TaskItem.TaskTypes.FixedUnits;
							break;
						case 3:
							_taskwork.TaskType = TaskItem.TaskTypes.DurationDriven;
							break;
						default: 
							_taskwork.TaskType = TaskItem.TaskTypes.Fixed;
							break;
					}
					// The second chart copies whatever type the main chart received, so the two
					// always end up with the same type.
					_taskmoney.TaskType = _taskwork.TaskType;
				}
		}

		private void tbFindText_TextChanged(object sender, EventArgs e)
		{
			if ((m_InterfaceEvents != null) && (m_textFilterEnabled))
			{
			}
		}

		public void SetFindText(string AText)
		{
			// установить искомый текст из вне - сбросить при очистке на форме
			if (AText == null) {
				// Null is treated the same as an empty string, so the placeholder logic below also
				// runs for it.
				tbFindText.Text = "";
			} else {
				tbFindText.Text = AText;
			}
			// An empty box shows the gray placeholder text instead of staying blank.
			if (tbFindText.Text == "") SetGrayTextFinder("Поиск");
		}

		public string GetFindText()
		{
			return tbFindText.Text;
		}

		public int GetTasksCount()
		{
			return GanttD.Tasks.Count;
		}

		public int GetGroupsCount()
		{
			return GanttD.Groups.Count;
		}

		private bool IsMatchItemForSearch(GanttItem AItem, string AText)
		{
			// Null or empty text matches everything, so FindByText with "" makes every row visible
			// again.
			if (AText == null || AText == "") return true;

			string _ptxt = "";
			string _pendstr,_pstartstr;

			// While the chart is wider than 17 pixels, only the item text is searched,
			// case-insensitively.
			if (GanttD.Width > 17) {   // не полностью скрыли
				return ( AItem.Text.ToLower().IndexOf(AText.ToLower()) > -1 );
			} else {    // по наименованию не будем пытаться искать если размер грида нулевой

				// Percent done is searched as a whole number, so a PercentDone of 0.5 becomes "50"
				// and matches the text "5" or "50".
				if (AItem is TaskItem) _ptxt = ((AItem as TaskItem).PercentDone * 100).ToString();
		
				// Midnight's time part " 0:00:00" is cut from the date string, if the current
				// culture writes it that way, so a search by date matches the date alone.
				_pendstr = AItem.EndDate.Date.ToString().Replace(" 0:00:00", "");
				_pstartstr = AItem.StartDate.Date.ToString().Replace(" 0:00:00", "");
		
				// In the collapsed view the item also matches on its start and end dates, on
				// several named properties, and on the list text that GetColumnListDataString
				// gives for the Difficult and Priority values.
				return ( ( AItem.Text.ToLower().IndexOf(AText.ToLower()) > -1 ) || ( _pstartstr.ToLower().IndexOf(AText.ToLower()) > -1 )
					|| (_pendstr.ToLower().IndexOf(AText.ToLower()) > -1) || ( AItem.GetProperty("OfficerName").ToString().ToLower().IndexOf(AText.ToLower()) > -1 )
					|| (GetColumnListDataString("Difficult", AItem.GetProperty("Difficult").ToString()).ToLower().IndexOf(AText.ToLower()) > -1 ) || (GetColumnListDataString("Priority", AItem.GetProperty("Priority").ToString()).ToLower().IndexOf(AText.ToLower()) > -1)
					|| (AItem.GetProperty("Profit").ToString().ToLower().IndexOf(AText.ToLower()) > -1) || (AItem.GetProperty("Duration_").ToString().ToLower().IndexOf(AText.ToLower()) > -1) 
					|| (AItem.GetProperty("Comment").ToString().ToLower().IndexOf(AText.ToLower()) > -1) || (AItem.GetProperty("Note").ToString().ToLower().IndexOf(AText.ToLower()) > -1)
					|| (AItem.GetProperty("Count").ToString().ToLower().IndexOf(AText.ToLower()) > -1) || (AItem.GetProperty("Size").ToString().ToLower().IndexOf(AText.ToLower()) > -1)
					|| ( _ptxt.ToLower().IndexOf(AText.ToLower()) > -1 ) );
			}
		}

		public string FindByText(string AText)
		{
			// The grid column and horizontal scroll saved here are restored later by SelectItemDG
			// and SelectItemDGRow after the host picks a result.
			PrevColIndex = GanttDG.SelectedColumnIndex;
			PrevScrollOffsetX = GanttDG.ScrollOffsetX;

			BeginUpdate();

			string _result = "";
			int i;
			List<string> _Idpr = new List<string>(),
				_IdTasks = new List<string>();
			bool _found;

			// Filtering runs only in Task view; in any other mode no visibility changes and the
			// result is "".
			if (GanttD.ViewMode == Gantt.ViewModes.Task) {
				// найти задачи
				for (i=0; i<GanttD.Tasks.Count; i++)
				{
					// Every task is hidden in this pass, whether it matches or not; matching tasks
					// are collected by key together with the keys of every ancestor up the parent
					// chain.
					_found = IsMatchItemForSearch(GanttD.Tasks[i], AText);

					if (_found)
					{
						_IdTasks.Add(GanttD.Tasks[i].GetProperty("ind").ToString());
						GanttItem parent_;
						parent_ = GanttD.Tasks[i].ParentItem;
						while (parent_ != null)
						{
							_Idpr.Add(parent_.GetProperty("ind").ToString());
							parent_ = parent_.ParentItem;
						}
					}
					GanttD.Tasks[i].Visible = false;
				}

				// выбрать рабочие пакеты
				for (i=0; i<GanttD.Groups.Count; i++)
				{
					// A group stays visible if it is an ancestor of a matching task or matches the
					// text itself.
					_found = _Idpr.Contains(GanttD.Groups[i].GetProperty("ind").ToString())
							|| IsMatchItemForSearch(GanttD.Groups[i], AText);

					if (_found)
					{
						GanttItem parent_;
						parent_ = GanttD.Groups[i];
						while (parent_ != null)
						{
							// Walking up from the group, each ancestor is shown and its direct
							// TaskItem children are hidden. This can hide tasks that matched,
							// which is why the next loop must run last.
							parent_.Visible = true;
							for (int j=0; j < parent_.ChildCount; j++)
							{
								if (parent_.ChildItems[j] is TaskItem)
									parent_.ChildItems[j].Visible = false;
							}
							parent_ = parent_.ParentItem;
						}
					}
					else
						GanttD.Groups[i].Visible = false;
				}

				// выставить видимость задач
				for (i=0; i<_IdTasks.Count; i++)
				{
					GanttItem item;
					// Matching tasks are found again by key and shown, undoing any hiding done by
					// the group pass.
					item = GetItemByID(GanttD, _IdTasks[i]);
					if (item != null)
						(item as TaskItem).Visible = true;
				}

				// выбираем первую найденную
				if (_IdTasks.Count > 0)
					_result = _IdTasks[0];
				else if (_Idpr.Count > 0)
					_result = _Idpr[0];
				
			}

			// Layout is rebuilt once here for all the visibility changes above.
			EndUpdate();

			// The result is the key of the first matching task in task-list order, or "" when no
			// task matched.
			return _result;
		}

		public void SortTasksBy(int ACondition)
		{
			// The condition is stored on m_tc before m_tc is passed to the sort, so the sort uses
			// the value given in this call.
			m_tc.Condition = ACondition;
			GanttD.Tasks.Sort(m_tc);
		}

		public void SetItemFocus(string AKey)
		{
			GanttItem item = GetItemByID(GanttD, AKey);
			if (item != null)
			{
				// перед выделением убираем текущее выделение
				GanttDG.ResetSelection();
				GanttD.SelectNone();

				GanttDG.SelectItem(item);
				GanttD.EnsureItemVisible(item);
				GanttDG.SelectedRowIndex = item.RowIndex;
			}

			// Focus moves to the chart even when the key is not found.
			GanttD.Focus();
		}

		public void SelectItemDGRow(int ARowIndex)
		{
			// Nothing happens when no item sits at that row index.
			GanttItem agi = GanttD.ItemByRowIndex(ARowIndex);
			if (agi != null) {
				BeginUpdate();
				// перед выделением убираем текущее выделение
				GanttDG.ResetSelection();
				GanttD.SelectNone();

				GanttDG.SelectItem(agi);
				GanttD.EnsureItemVisible(agi);
				GanttDG.SelectedColumnIndex = PrevColIndex;   // колонка в гриде той же была
				GanttDG.SelectedRowIndex = ARowIndex;
				EndUpdate();
			}		
		}

		public void SelectItemDG(string AKey)
		{
			GanttItem agi = GetItemByID(GanttD, AKey);
			if (agi != null) {
				BeginUpdate();
				// перед выделением убираем текущее выделение
				GanttDG.ResetSelection();
				GanttD.SelectNone();
				GanttDG.SelectItem(agi);
				GanttD.SelectGanttItem(agi, true);   // вроде как главный выделенный бар
				GanttD.EnsureItemVisible(agi);
				// PrevColIndex and PrevScrollOffsetX come from the last FindByText, so the grid
				// stays on the same column and scroll position after the jump.
				GanttDG.SelectedColumnIndex = PrevColIndex;   // колонка в гриде той же была
				GanttDG.ScrollOffsetX = PrevScrollOffsetX;
				EndUpdate();
			}
		}

		public int GetCountSelected()
		{
			// A null selection list counts as zero items.
			if (GanttD.SelectedItems != null)
				return GanttD.SelectedItems.Count;
			return 0;
		}

		public string GetSelectedItemByIndex(int AItemIndex)
		{
			// Returns "" for an index out of range, a null entry or an item without an "ind" key.
			if (GanttD.SelectedItems != null) {
				if ((AItemIndex >= 0) && (AItemIndex < GanttD.SelectedItems.Count)) {
					if (GanttD.SelectedItems[AItemIndex] != null) {
						if (GanttD.SelectedItems[AItemIndex].GetProperty("ind") != null) 
							return GanttD.SelectedItems[AItemIndex].GetProperty("ind").ToString();
					}
				}
			}
			return "";
		}

		private void BeginUpdateMoney()
		{
			GanttDMoney.SuspendItemLayout();
		}
		private void EndUpdateMoney()
		{
			// Items are moved and the whole chart is zoomed to fit before layout resumes.
			GanttDMoney.AutoMoveItems();
			GanttDMoney.ZoomToFit();
			GanttDMoney.ResumeItemLayout();
		}
		/// <summary>
		/// Suspends layout on GanttDMoney only; it is paired with EndUpdateTasks around the date
		/// copy in HandleItemDateTimeChanged.
		/// </summary>
		private void BeginUpdateTasks()
		{
			GanttDMoney.SuspendItemLayout();
		}

		private void EndUpdateTasks()
		{
			GanttDMoney.ZoomToFit();
			GanttDMoney.ResumeItemLayout();
		}

		/// <summary>
		/// Each call must be matched by EndUpdate, which resumes layout on both charts.
		/// </summary>
		public void BeginUpdate()
		{
			GanttD.SuspendItemLayout();
			GanttDMoney.SuspendItemLayout();
		}

		public void EndUpdate()
		{
			// The main chart's rows are rearranged and its items moved before layout resumes, so
			// visibility changes made during the update take effect.
			GanttD.AutoArrangeRows();
			GanttD.AutoMoveItems();
			GanttD.ResumeItemLayout();
			
			GanttDMoney.AutoMoveItems();
			GanttDMoney.ResumeItemLayout();
		}

		private void tbFindText_MouseDown(object sender, MouseEventArgs e)
		{
			tbFindText.Focus();
		}

		private void GanttDG_BeforeEdit(object sender, GanttItemCancelEventArgs e)
		{
			GanttDataColumn col;
			HintControl.Hide(GanttDG);
			// Edits are refused by default; only the host, through OnCanEditItem, can allow one,
			// and only when the item has a key and a column is selected.
			e.Cancel = true;
			if ((m_InterfaceEvents != null) && (e.Item != null))
			{
				if (e.Item.GetProperty("ind") != null)
				{
					col = GanttDG.ColumnFromColumnIndex(GanttDG.SelectedColumnIndex);
					if (col != null)
					{
						e.Cancel = !(m_InterfaceEvents.OnCanEditItem(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), col.Key));

						m_EditColumn = col.Key;
						// An allowed edit of the "Officer" column does not use the grid's own
						// editor; the cbOfficer combo box is placed over the cell instead.
						if ((!e.Cancel) && (m_EditColumn == "Officer"))
						{
							GanttDataColumn col2;
							// The grid is scanned left to right in 10-pixel steps until a point
							// falls inside the selected column, which gives the cell's left edge.
							// If no point matches, Cell_Rect keeps its last value.
							int i = GanttDG.Bounds.Left;
							while (i < GanttDG.Bounds.Right)
							{
								col2 = GanttDG.ColumnFromPoint(i);
								if ((col2 != null) && (col2.Key == col.Key))
								{
									// знаем координат а начала ячейки
									Cell_Rect = GanttDG.CellBoundsFromPoint(i,e.Item.Bounds.Y);
									break;
								}
								i=i+10;
							}
							int j;
							cbOfficer.Left = Cell_Rect.X+1;
							cbOfficer.Top = e.Item.Bounds.Y-2;
							cbOfficer.Width = col.Width-4;
							cbOfficer.Sorted = true;
							cbOfficer.Visible = true;
							// The combo's list is filled from the column's value list only once;
							// the Tag value marks it as filled.
							if (cbOfficer.Tag == null) 
							{
								for (j = 0; j < col.ValueList.Count; j++)
									cbOfficer.Items.Add(col.ValueList[j].Text);
								cbOfficer.Tag = 1;
							}
							if (cbOfficer.Items.Count > 0) cbOfficer.SelectedIndex = 0;
							cbOfficer.Text = e.Item.GetProperty("OfficerName").ToString();
							cbOfficer.Focus();
							
							// The grid edit is cancelled again so that only the combo box edits
							// the value.
							e.Cancel = true;
						}
					}
				}
			}
		}

		private void GanttD_BeforeMovingItems(object sender, GanttCancelEventArgs e)
		{
			// Moving is refused unless a host is attached and OnCanMovingItems returns true.
			e.Cancel = true;
			if (m_InterfaceEvents != null)
			{
				e.Cancel = !(m_InterfaceEvents.OnCanMovingItems());
			}
		}

		private void GanttD_BeforeResizingItems(object sender, GanttCancelEventArgs e)
		{
			// Resizing follows the same rule as moving, with OnCanResizingItems deciding.
			e.Cancel = true;
			if (m_InterfaceEvents != null)
			{
				e.Cancel = !(m_InterfaceEvents.OnCanResizingItems());
			}
		}

		private void GanttDG_UpdatingItem(object sender, GanttItemCancelEventArgs e)
		{
			string _EditColumnTmp;

			if ((m_InterfaceEvents != null) && (e.Item != null))
			{
				_EditColumnTmp = "";
				if (GanttD.ViewMode == Gantt.ViewModes.Task)
				{
					_EditColumnTmp = m_EditColumn;
				}
				else
				{
					_EditColumnTmp = m_EditColumn;
				}

				if (e.Item.GetProperty("ind") != null)
				{
					// The host receives the editor's current text, or "" when there is no edit
					// control. Its return value becomes Cancel as it is, unlike OnCanEditItem,
					// whose result is inverted.
					if (GanttDG.EditControl == null)
						e.Cancel = m_InterfaceEvents.OnItemUpdating(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), _EditColumnTmp, "");
					else
						e.Cancel = m_InterfaceEvents.OnItemUpdating(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), _EditColumnTmp, GanttDG.EditControl.Text);
					return;
				}
			}

			// Updates are cancelled when no host is attached or the item has no key.
			e.Cancel = true;
			
		}

		private void ItemMouseEdited()
		{
			if (m_InterfaceEvents != null)
				m_InterfaceEvents.OnSomeItemsMouseEdited();   // уведомление интерфейса, что перестроились даты задач
		}

		private void HandleItemDateTimeChanged()
		{
			GanttItem _itemmoney = null;

			// Each selected item with a key has its new dates copied to the item with the same key
			// in GanttDMoney, then the host is told twice, once for "StartDate" and once for
			// "PlanedFinish".
			for (int i=0; i<GanttD.SelectedItems.Count; i++)
			{
				if (GanttD.SelectedItems[i] != null)
				{
					if ((m_InterfaceEvents != null) && (GanttD.SelectedItems[i].GetProperty("ind") != null))
					{
						_itemmoney = GetItemByID(GanttDMoney, GanttD.SelectedItems[i].GetProperty("ind").ToString());

						if (_itemmoney != null)
						{
							// The copy is wrapped so that GanttDMoney zooms to fit and lays out
							// again after each item.
							BeginUpdateTasks();
							_itemmoney.StartDate = GanttD.SelectedItems[i].StartDate;
							_itemmoney.EndDate = GanttD.SelectedItems[i].EndDate;
							EndUpdateTasks();
						}

						m_InterfaceEvents.OnItemUpdated(GanttD.SelectedItems[i].GetProperty("ind").ToString(), GetGanttItemType(GanttD.SelectedItems[i]), "StartDate");
						m_InterfaceEvents.OnItemUpdated(GanttD.SelectedItems[i].GetProperty("ind").ToString(), GetGanttItemType(GanttD.SelectedItems[i]), "PlanedFinish");
					}
				}
			}
	   }

		private void GanttD_ItemsResized(object sender, EventArgs e)
		{
			// Per-item updates go first; the general notification to the host follows them.
			HandleItemDateTimeChanged();
			ItemMouseEdited();
		}
		
		private void GanttD_ItemsMoved(object sender, EventArgs e)
		{
			HandleItemDateTimeChanged();
			ItemMouseEdited();
		}

		public string GetTaskByIndex(int AIndex)
		{
			// Returns "" for an index out of range or a task without an "ind" key.
			if ((AIndex >= 0) && (AIndex < GanttD.Tasks.Count)) {
				if (GanttD.Tasks[AIndex].GetProperty("ind") != null) 
					return GanttD.Tasks[AIndex].GetProperty("ind").ToString();
			}
			return "";
		}

		public int GetCalendarCount()
		{
			return GanttD.CalendarList.Count;
		}

		public string GetCalendarName(int AIndex)
		{
			if ((AIndex >= 0) && (AIndex < GanttD.CalendarList.Count))
			{
				return GanttD.CalendarList[AIndex].Text;
			}
			else
				return "";
		}

		public int AddCalendar(string AName, string ADescription)
		{
			Calendar newCal;
			// Each chart receives its own Calendar object with the same text and description, so
			// both lists grow in step.
			newCal = new Calendar();
			newCal.Text = AName;
			newCal.Description = ADescription;
			newCal.WorkingDays = new WorkingDays();
			GanttD.CalendarList.Add(newCal);

			newCal = new Calendar();
			newCal.Text = AName;
			newCal.Description = ADescription;
			newCal.WorkingDays = new WorkingDays();
			GanttDMoney.CalendarList.Add(newCal);

			// The return value is the new calendar's index in the main chart; with two calendars
			// already present it returns 2.
			return GanttD.CalendarList.Count - 1;
		}

		public void AddCalendarException(int ACalendarIndex, double ADate, bool AWorkingDay)
		{
			// The index is checked against the main chart's list and then used for both charts.
			if ((ACalendarIndex >= 0) && (ACalendarIndex < GanttD.CalendarList.Count))
			{
				AddCalendarException(GanttD, ACalendarIndex, ADate, AWorkingDay);
				AddCalendarException(GanttDMoney, ACalendarIndex, ADate, AWorkingDay);
			}
		}

		private void AddCalendarException(Gantt AGantt, int ACalendarIndex, double ADate, bool AWorkingDay)
		{
			CalendarException newEx;
			newEx = new CalendarException();
			// ADate is an OLE Automation date: a day count whose whole part is the day and whose
			// fraction is the time.
			newEx.Date = DateTime.FromOADate(ADate);
			newEx.IsWorkingDay = AWorkingDay;
			if (newEx.WorkingHours == null)
				newEx.WorkingHours = new WorkingHourCollection();
			// A working-day exception gets one 0 to 24 hour span; a non-working day keeps an empty
			// hours collection.
			if (newEx.IsWorkingDay)
				newEx.WorkingHours.Add(new WorkingHour(0, 24));

			// The calendar's exception collection is created on first use.
			if (AGantt.CalendarList[ACalendarIndex].Exceptions == null)
				AGantt.CalendarList[ACalendarIndex].Exceptions = new CalendarExceptionCollection();

			AGantt.CalendarList[ACalendarIndex].Exceptions.Add(newEx);
		}
	}
}
