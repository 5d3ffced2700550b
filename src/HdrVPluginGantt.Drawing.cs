/*
 * Hosts the Gantt diagram (GanttD) and its task grid (GanttDG) inside a visual plugin, and
 * forwards user actions out through m_InterfaceEvents. Items are found by their "ind" property
 * through GetItemByID, which the public methods use for lookups, moves and row queries. Item
 * drawing is taken over in GanttD_BeforeDrawItem using the shared mBFS style object. The selected
 * grid cell is framed by four thin panels that are placed again on each grid paint. Zoom and
 * scroll calls keep the vertical offset in m_scrollpos, which the mouse-wheel handler records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using KS.Gantt;
using RemObjects.Hydra;

namespace GanttPlugin
{
	public partial class HdrVPluginGantt: VisualPlugin, IGanttInterface
	{
		public bool IsActionExist(string AKey)
		{
			GanttItem GI = GetItemByID(GanttD, AKey);
			return !(GI == null);
		}

		/// <summary>
		/// Reports the item's "ind" key outward before the diagram deletes it, so the host can drop
		/// its own record.
		/// </summary>
		private void GanttD_DeletingItem(object sender, GanttItemCancelEventArgs e)
		{
			m_InterfaceEvents.OnItemDeleted(e.Item.GetProperty("ind").ToString());
		}

		/// <summary>
		/// Returns true only for a group with no children, and removes that empty group from
		/// GanttD.Groups as a side effect. Tasks and unknown keys give false.
		/// </summary>
		public bool IsGroupWithoutChilds(string AKey)
		{
			GanttItem GI = GetItemByID(GanttD, AKey);
			if (GI != null && GI is GroupItem)
			{
				bool B = (GI as GroupItem).ChildCount == 0;
				if (B)
					GanttD.Groups.Remove(GI as GroupItem);
				return B;
			}
			else
				return false;
		}

		/// <summary>
		/// Removes a group and everything under it, depth first. The loop always takes child 0
		/// because each removal shrinks ChildItems; nested groups recurse before their parent
		/// leaves GanttD.Groups.
		/// </summary>
		private void DoRemoveGroup(GroupItem AGroup)
		{
			while (AGroup.ChildCount != 0)
			{
				GanttItem GI = AGroup.ChildItems[0];
				if (GI is TaskItem)
					GanttD.Tasks.Remove(GI as TaskItem);
				else if (GI is GroupItem)
					DoRemoveGroup(GI as GroupItem);
			}
			GanttD.Groups.Remove(AGroup);
		}

		/// <summary>
		/// Batches the whole move between BeginUpdate and EndUpdate. A task is detached and
		/// attached to the new parent. A group is instead deleted with its subtree and DoAddGroup
		/// asks the host to rebuild it under the new key.
		/// </summary>
		public void MoveToNewParent(string AKey, string ANewParent)
		{
			BeginUpdate();
			GanttItem GI = GetItemByID(GanttD, AKey);
			GanttItem GINewPar = GetItemByID(GanttD, ANewParent);
			// The old parent's key is read before detaching, because afterwards GI no longer
			// points to it.
			string SPap = "";
			if (GI != null && GI.ParentItem != null)
				SPap = GI.ParentItem.GetProperty("ind").ToString();

			if (GI != null)
			{
				if (GI is TaskItem)
				{
					if ((GI as TaskItem).ParentItem != null)
						(GI as TaskItem).ParentItem.RemoveChild(GI.Key);
				}
				else if (GI is GroupItem)
				{
					DoRemoveGroup(GI as GroupItem);
				}

				if (GINewPar == null)
				{
					if (GI is TaskItem)
						(GI as TaskItem).ParentItem = null;
					else if (GI is GroupItem)
						m_InterfaceEvents.DoAddGroup(AKey);
				}
				else
				{
					// A task chosen as the new parent is first turned into a group so that it can
					// hold children.
					if (GINewPar is TaskItem)
						GINewPar = ConvertActionToGroup(GanttD, GINewPar as TaskItem);
					if (GINewPar is GroupItem)
					{
						if (GI is TaskItem)
							(GINewPar as GroupItem).AddChild(GI);
						else if (GI is GroupItem)
							m_InterfaceEvents.DoAddGroup(AKey);
					}
				}

				// Asks the host to recompute the dates of the new parent. This is also sent when
				// ANewParent did not resolve to an item.
				m_InterfaceEvents.OnItemUpdated(ANewParent, 0, "StartDate");
				m_InterfaceEvents.OnItemUpdated(ANewParent, 0, "PlanedFinish");

				// The old parent is refreshed only if it still exists as a group with children
				// left.
				GI = GetItemByID(GanttD, SPap);
				if (GI != null && GI is GroupItem && (GI as GroupItem).ChildCount > 0)
				{
					m_InterfaceEvents.OnItemUpdated(SPap, 0, "StartDate");
					m_InterfaceEvents.OnItemUpdated(SPap, 0, "PlanedFinish");
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// Gives "" for a negative row, a row past MaxRowIndex or an empty row, otherwise the
		/// item's "ind" key.
		/// </summary>
		public string GetItemKeyByRow(int ARow)
		{
			if (ARow >= 0 && ARow <= GanttD.MaxRowIndex && GanttD.ItemByRowIndex(ARow) != null)
				return GanttD.ItemByRowIndex(ARow).GetProperty("ind").ToString();
			else
				return "";
		}

		/// <summary>
		/// One-shot: the timer disables itself, passes the stored relation ends to the host, then
		/// clears them. The last argument is true only when the timer was started with an interval
		/// of 199.
		/// </summary>
		private void tmrEditRelation_Tick(object sender, EventArgs e)
		{
			tmrEditRelation.Enabled = false;
			m_InterfaceEvents.DoEditRelation(AEditRelationFromAct, AEditRelationToAct, tmrEditRelation.Interval == 199);
			AEditRelationFromAct = "";
			AEditRelationToAct = "";
		}

		/// <summary>
		/// Unknown column keys give width 0, and SetColumnWidth ignores them.
		/// </summary>
		public int GetColumnWidth(string AKey)
		{
			GanttDataColumn GC = GanttDG.TaskColumns.ColumnByKey(AKey);
			if (GC != null)
				return GC.Width;
			else
				return 0;
		}

		public void SetColumnWidth(string AKey, int AWidth)
		{
			GanttDataColumn GC = GanttDG.TaskColumns.ColumnByKey(AKey);
			if (GC != null)
				GC.Width = AWidth;
		}

		public int GetSplitterPosition()
		{
			return panelSplitter.Left;

		}

		/// <summary>
		/// After the splitter moves, the panels and the grid layout are recalculated so they follow
		/// the new position.
		/// </summary>
		public void SetSplitterPosition(int APos)
		{
			panelSplitter.Left = APos;
			UpdateSplitterPanels();
			GanttDG_Resize(GanttDG, null);
		}

		/// <summary>
		/// Scales a 96-DPI pixel value to the screen DPI, rounding to nearest. At 120 DPI, SD(23) =
		/// round(28.75) = 29.
		/// </summary>
		private int SD(int AVal)
		{
			using (Graphics G = this.CreateGraphics())
				return (int)Math.Round(AVal * G.DpiX / 96);
		}

		/// <summary>
		/// Counts the whole months spanned, then the pixels per month with integer division. With
		/// width 1100 and 12 months that is 91 px, not at the limit. The limit is below 22 px at 96
		/// DPI. A span under one month keeps 150 and never reports max zoom.
		/// </summary>
		public bool IsMaxZoom()
		{
			int KoefMis = (GanttD.EndDate.Year - GanttD.StartDate.Year) * 12 + GanttD.EndDate.Month - GanttD.StartDate.Month;
			double AZoomVal = 150;
			if (KoefMis > 0)
				AZoomVal = GanttD.Width /  KoefMis;
			return AZoomVal < SD(22);
		}

		public void EnableZoom(bool AEnabled)
		{
			panelSplitter.Invalidate();
			GanttD.AllowZoom = AEnabled;
		}

		/// <summary>
		/// Saves the scroll offset after each wheel step; ZoomIn and ZoomOut restore it.
		/// </summary>
		private void GanttD_MouseWheel(object sender, MouseEventArgs e)
		{
			m_InterfaceEvents.DoMouseWheel(e.Delta);
			m_scrollpos = GanttD.ScrollOffsetY;
		}

		public void ShowWeeks(bool ADo)
		{
			GanttD.ShowWeeks = ADo;
			GanttD.Invalidate();
		}

		public void ShowHours(bool ADo)
		{
			GanttD.HeaderManager.HourHeader.Visible = ADo;
		}

		/// <summary>
		/// When the diagram gets focus, the row selected in the grid is added to the diagram
		/// selection.
		/// </summary>
		private void GanttD_Enter(object sender, EventArgs e)
		{
			string S = GetSelectedItemInDG();
			if (S!="")
				AddToSelected(S);
		}

		/// <summary>
		/// Dates cross the interface as OLE Automation doubles and are converted both ways with
		/// FromOADate and ToOADate.
		/// </summary>
		public void SetDiagramStartDate(double ADate)
		{
			GanttD.StartDate = DateTime.FromOADate(ADate);
		}

		public void SetDiagramEndDate(double ADate)
		{
			GanttD.EndDate = DateTime.FromOADate(ADate);
		}

		public double GetDiagramStartDate()
		{
			return GanttD.StartDate.ToOADate();
		}

		public double GetDiagramEndDate()
		{
			return GanttD.EndDate.ToOADate();
		}

		public int GetItemRowIndex(string AKey)
		{
			int R = -1;
			GanttItem GI = GetItemByID(GanttD, AKey);
			if (GI != null)
				R = GI.RowIndex;
			return R;
		}

		/// <summary>
		/// Returns MaxRowIndex as it is, with no adjustment.
		/// </summary>
		public int GetTableRowCount()
		{
			return GanttD.MaxRowIndex;
		}

		/// <summary>
		/// Looks up the Officer column and takes the combo's display text. Index 0, or an index not
		/// below the column's ValueList count, gives "". The text is then swapped for the matching
		/// ValueList value. If nothing matches, the display text itself is stored.
		/// </summary>
		private void SetSelectedOfficer()
		{
			for (int i = 0; i < GanttDG.TaskColumns.Count; i++)
			{
				if (GanttDG.TaskColumns[i].Key == "Officer")
				{
					string S = "";
					if ((cbOfficer.SelectedIndex > 0) && (cbOfficer.SelectedIndex < GanttDG.TaskColumns[i].ValueList.Count))
						S = cbOfficer.Items[cbOfficer.SelectedIndex].ToString();
					for (int j = 0; j < GanttDG.TaskColumns[i].ValueList.Count; j++)
						if (S == GanttDG.TaskColumns[i].ValueList[j].Text)
						{
							S = GanttDG.TaskColumns[i].ValueList[j].Value.ToString();
							break;
						}
					string ActKey = GetSelectedItemInDG();

					// Соблюл разделение ответственностей. Далее обработка по событию OnItemUpdated
					SetItemPropertyText(ActKey, "Officer", S);
					m_InterfaceEvents.OnItemUpdated(ActKey,0,"Officer");

					return;
				}
			}
		}

		/// <summary>
		/// DoSetOfficer lets a caller skip writing the officer once. It is reset to true on every
		/// leave.
		/// </summary>
		private void cbOfficer_Leave(object sender, EventArgs e)
		{
            if (DoSetOfficer)
			    SetSelectedOfficer();
            DoSetOfficer = true;
			cbOfficer.Visible = false;
		}

		private void cbOfficer_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && IsTableEditing())
			{
				cbOfficer.Visible = false;
			}
		}

		public bool IsItemVisible(string AKey)
		{
			GanttItem GI = GetItemByID(GanttD, AKey);
			if (GI != null)
				return GI.Visible;
			return false;
		}                        

		/// <summary>
		/// Places the four frame panels around the selected grid cell. The frame is hidden while
		/// editing, and also when the row is missing or lies above the header bottom.
		/// </summary>
		private void UpdateSelectedCell()
		{
			if (IsTableEditing())
				HideSelectedCell();
			else
			{
				GanttItem GI = GetItemByID(GanttD, GetItemKeyByRow(GanttDG.SelectedRowIndex));
				if (GI == null || GanttD.HeaderManager.Height > GI.Bounds.Y)
				{
					GanttDG.SelectedRowIndex = -1;
					HideSelectedCell();
				}
				else
				{
					GanttDataColumn GC = GanttDG.ColumnFromColumnIndex(GanttDG.SelectedColumnIndex);
					if (GC == null)
					{
						HideSelectedCell();
					}
					else
						{
						int I = GanttDG.Bounds.Left;
						Cell_Rect = Rectangle.Empty;
						// The column's left edge is found by probing the grid every 10 px until
						// the column under the point has the selected key.
						for (; I < GanttDG.Bounds.Right; I += 10)
						{
							GanttDataColumn GC2 = GanttDG.ColumnFromPoint(I);
							if (GC2 != null && GC2.Key == GC.Key)
							{
								Cell_Rect = GanttDG.CellBoundsFromPoint(I, GI.Bounds.Y);
								break;
							}
						}
						// The first 13 px of the grid are kept clear of the frame. A cell starting
						// at Bounds.X+5 and ending at Bounds.X+100 is clipped to start at
						// Bounds.X+13 with width 87. A cell ending before that mark is hidden.
						if (Cell_Rect.Right < GanttDG.Bounds.X + 13)
						{
							HideSelectedCell();
						}
						else
						{ 
							int CellWidth;
							if (Cell_Rect.X < GanttDG.Bounds.X + 13)
							{
								CellWidth = Cell_Rect.Right - (GanttDG.Bounds.X + 13);
								Cell_Rect.X = GanttDG.Bounds.X + 13;
							}
							else
							{
								CellWidth = Cell_Rect.Width;
							}
							pnlCellTop.Left = Cell_Rect.X;
							pnlCellTop.Top = Cell_Rect.Y;
							pnlCellTop.Height = 3;
							pnlCellTop.Width = CellWidth - 1;

							pnlCellBottom.Left = Cell_Rect.X;
							pnlCellBottom.Top = Cell_Rect.Bottom - 4;
							pnlCellBottom.Height = 4;
							pnlCellBottom.Width = CellWidth - 1;

							pnlCellLeft.Left = Cell_Rect.X;
							pnlCellLeft.Top = Cell_Rect.Y;
							pnlCellLeft.Height = SD(23);
							pnlCellLeft.Width = 4;

							pnlCellRight.Left = Cell_Rect.X + CellWidth - 4;
							pnlCellRight.Top = Cell_Rect.Y;
							pnlCellRight.Height = SD(23);
							pnlCellRight.Width = 4;

							pnlCellTop.Visible = true;
							pnlCellBottom.Visible = true;
							pnlCellLeft.Visible = true;
							pnlCellRight.Visible = true;
						}
					}
				}
			}
		}

		private void HideSelectedCell()
		{
			pnlCellTop.Visible = false;
			pnlCellBottom.Visible = false;
			pnlCellLeft.Visible = false;
			pnlCellRight.Visible = false;
		}

		void GanttDG_Paint(object sender, PaintEventArgs e)
		{
			UpdateSelectedCell();
		}

		/// <summary>
		/// Paints items itself and marks the event cancelled. A width of 1 skips painting. Selected
		/// items get a darker halo: yellow becomes gold, blue dark blue, red crimson, green dark
		/// green. Other colours keep mBFS's previous colour.
		/// </summary>
		private void GanttD_BeforeDrawItem(object sender, GanttItemDrawEventArgs e)
		{
			if (GanttD.Width == 1)
				return;
			if (e.Item is TaskItem)
			{
				int AAddX = 1;
				TaskItem TI = e.Item as TaskItem;
				// Milestones are drawn as a diamond inside the bounds. When selected, a 10 px
				// larger square is drawn behind it and the diamond's 2 px left shift is cancelled.
				if (TI.IsMilestone)
				{
					Rectangle R = e.Item.Bounds;
					int KorX = -2;
					mBFS.BackgroundStyle.GlossGradient = false;
					if (e.Item.Selected)
					{
						AAddX = 5;
						R.X -= 4;
						R.Y -= 4;
						R.Height += 10;
						R.Width += 10;
						if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Yellow)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.Gold;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Blue)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.DarkBlue;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Red)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.Crimson;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Green)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.DarkGreen;
						mBFS.BackgroundStyle.FillRectangle(e.Graphics, R);
						KorX = 0;
					}
					mBFS.BackgroundStyle.Hatch = false;
					mBFS.BackgroundStyle.Color = Color.FromArgb(200, e.Item.FormatStyle.ForegroundStyle.Color);
					mBFS.BorderStyle.Color = Color.Black;
					Point LeftPoint = new Point(e.Item.Bounds.X + KorX, e.Item.Bounds.Y + e.Item.Bounds.Height / 2);
					Point TopPoint = new Point(e.Item.Bounds.X + e.Item.Bounds.Width / 2 + KorX, e.Item.Bounds.Y);
					Point RightPoint = new Point(e.Item.Bounds.X + e.Item.Bounds.Width + KorX, e.Item.Bounds.Y + e.Item.Bounds.Height / 2);
					Point BottomPoint = new Point(e.Item.Bounds.X + e.Item.Bounds.Width / 2 + KorX, e.Item.Bounds.Y + e.Item.Bounds.Height);
					Point[] Points = new Point[4] { LeftPoint, TopPoint, RightPoint, BottomPoint };
					mBFS.BackgroundStyle.FillPolygon(e.Graphics, Points, e.Item.Bounds);
				}
				else
				{
					Rectangle R = e.Item.Bounds;
					mBFS.BackgroundStyle.GlossGradient = false;
					int ATransp =150;
					if (e.Item.Selected)
					{
						ATransp = 140;
						AAddX = 5;
						R.X -= 3;
						R.Y -= 3;
						R.Height += 6;
						R.Width += 6;
						if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Yellow)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.Gold;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Blue)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.DarkBlue;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Red)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.Crimson;
						else if (e.Item.FormatStyle.ForegroundStyle.Color == System.Drawing.Color.Green)
							mBFS.BackgroundStyle.Color = System.Drawing.Color.DarkGreen;
						mBFS.BackgroundStyle.FillRectangle(e.Graphics, R);
						mBFS.BackgroundStyle.Color = Color.White;
						mBFS.BackgroundStyle.FillRectangle(e.Graphics, e.Item.Bounds);
					}
					mBFS.BackgroundStyle.Color = Color.FromArgb(255, e.Item.FormatStyle.ForegroundStyle.Color);
					R.X = e.Item.Bounds.X;
					R.Y = e.Item.Bounds.Y;					
					// The progress part is opaque and the rest is at alpha 150, or 140 when
					// selected. For width 99 and PercentDone 0.4, RPercent = round(100*0.4) = 40,
					// so 40 px are solid and 60 px are lighter.
					int RPercent = (int)Math.Round(((e.Item.Bounds.Width + 1) * TI.PercentDone));
					R.Height = e.Item.Bounds.Height + 1;
					R.Width = RPercent;
					mBFS.BackgroundStyle.FillRectangle(e.Graphics, R);
					mBFS.BackgroundStyle.Color = Color.FromArgb(ATransp, e.Item.FormatStyle.ForegroundStyle.Color);
					R.X = e.Item.Bounds.X + RPercent;
					R.Y = e.Item.Bounds.Y;
					R.Height = e.Item.Bounds.Height + 1;
					R.Width = e.Item.Bounds.Width + 1 - RPercent;
					mBFS.BackgroundStyle.FillRectangle(e.Graphics, R);
				}
				// If reading OfficerName throws, the catch swallows it. The item colours and
				// Cancel then stay unchanged, so the item gets no custom finish.
				try
				{
					string OfName = e.Item.GetProperty("OfficerName").ToString();
					// The officer name is drawn right of the bar unless it equals the fixed
					// bracketed placeholder text.
					if (OfName != "[без назначения]")
					{
						using (Font F = new Font("Verdana", 8))
							e.Graphics.DrawString(e.Item.GetProperty("OfficerName").ToString(), F, Brushes.Black, new PointF(e.Item.Bounds.Right + AAddX, e.Item.Bounds.Y));
					}
					e.Item.FormatStyle.BackgroundStyle.Color = Color.Transparent;
					e.Item.FormatStyle.BorderStyle.Color = Color.Transparent;
					e.Cancel = true;
				}
				catch { }
			}
			if (e.Item is GroupItem)
			{
				mBFS.BorderStyle.Color = Color.Black;
				mBFS.BorderStyle.LineWidth = 2;
				Rectangle R = e.Item.Bounds;
				R.Y += 8;
				R.X += 5;
				R.Width -= 5;
				R.Height = 2;
				int X = (R.Right - R.X) / 2;
				Point P1 = new Point(R.X, R.Y);
				Point P2 = new Point(R.X + X - 5, R.Y);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				P1 = new Point(R.X + X - 5, R.Y);
				P2 = new Point(R.X + X, R.Y - 5);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				P1 = new Point(R.X + X - 1, R.Y - 5);
				P2 = new Point(R.X + X + 4, R.Y);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				P1 = new Point(R.X + X + 4, R.Y);
				P2 = new Point(R.Right, R.Y);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				P1 = new Point(R.X, R.Y);
				P2 = new Point(R.X - 5, R.Y + 5);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				P1 = new Point(R.Right - 1, R.Y);
				P2 = new Point(R.Right + 4, R.Y + 5);
				mBFS.BorderStyle.DrawLine(e.Graphics, P1, P2);

				string OfName = e.Item.GetProperty("OfficerName").ToString();
				if (OfName != "[без назначения]")
				{
					using (Font F = new Font("Verdana", 8))
						e.Graphics.DrawString(e.Item.GetProperty("OfficerName").ToString(), F, Brushes.Black, new PointF(e.Item.Bounds.Right, e.Item.Bounds.Y));
				}
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Clearing the grid selection first hides the cell frame during the scroll.
		/// </summary>
		public void ScrollUp()
		{
			GanttDG.SelectedRowIndex = -1;
			GanttD.ScrollUp();
		}

		public void ScrollDown()
		{
			GanttDG.SelectedRowIndex = -1;
			GanttD.ScrollDown();
		}

		/// <summary>
		/// Zoom is only allowed for the duration of the call. The diagram keeps AllowZoom false
		/// otherwise, and the saved vertical offset is put back after.
		/// </summary>
		public void ZoomIn()
		{
			GanttD.AllowZoom = true;
			GanttD.ZoomIn();
			GanttD.AllowZoom = false;
			GanttD.ScrollOffsetY = m_scrollpos;
		}

		/// <summary>
		/// Zooming out stops once IsMaxZoom reports under 22 scaled pixels per month.
		/// </summary>
		public void ZoomOut()
		{
			if (!IsMaxZoom())
			{
				GanttD.AllowZoom = true;
				GanttD.ZoomOut();
				GanttD.AllowZoom = false;
			}
			GanttD.ScrollOffsetY = m_scrollpos;
		}

		/// <summary>
		/// Delete in an editor text box removes the selection, or one character at the caret, then
		/// puts the caret back at its old position.
		/// </summary>
		void Control_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && sender is TextBox)
			{
				TextBox TB = sender as TextBox;
				string s = TB.Text;
				int p = TB.SelectionStart;
				if (TB.SelectionLength == 0)
					TB.SelectionLength = 1;
				s = s.Remove(TB.SelectionStart, TB.SelectionLength);
				TB.Text = s;
				TB.SelectionStart = p;
				TB.SelectionLength = 0;
			}
		}

		/// <summary>
		/// Every editor control the grid adds gets the Delete handler. Text boxes for the listed
		/// free-text and number columns are limited to 255 characters.
		/// </summary>
		private void GanttDG_ControlAdded(object sender, ControlEventArgs e)
		{
			e.Control.KeyUp += new System.Windows.Forms.KeyEventHandler(Control_KeyUp);
			string S = GanttDG.TaskColumns[GanttDG.SelectedColumnIndex].Key;
			if (S == "Text" || S == "Size" || S == "Count" || S == "Note" || S == "Profit")
			{
				if (e.Control is TextBox)
					(e.Control as TextBox).MaxLength = 255;
			}
		}

		private void GanttDG_SelectedColumnIndexChanged(object sender, EventArgs e)
		{
			PrevColIndex = GanttDG.SelectedColumnIndex;
		}

		private void HintControl_Popup(object sender, PopupEventArgs e)
		{
		}

		private void GanttDG_MouseHover(object sender, EventArgs e)
		{
		}

		private void GanttDG_Leave(object sender, EventArgs e)
		{
			HintControl.Hide(GanttDG);
		}

		private void tmrHint_Tick(object sender, EventArgs e)
		{
		}

		private void pnlTopScroll_VisibleChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// One-shot: places pnlTopScroll as an 18 px strip over the diagram header's left corner.
		/// </summary>
		private void tmrReDraw_Tick(object sender, EventArgs e)
		{
			tmrReDraw.Enabled = false;
			pnlTopScroll.Top = GanttD.Top;
			pnlTopScroll.Left = GanttD.Left;
			pnlTopScroll.Width = 18;
			pnlTopScroll.Height = GanttD.HeaderManager.Height;
		}

		private void GanttDG_CursorChanged(object sender, EventArgs e)
		{
			// Above 144 DPI (SD(100) > 150), the grid's default cursor is replaced by the resize
			// cursor.
			if (GanttDG.Cursor.Equals(Cursors.Default) && SD(100) > 150)
				GanttDG.Cursor = Cursors.SizeWE;
		}

		private void GanttD_CursorChanged(object sender, EventArgs e)
		{
			// Above 144 DPI, the diagram's hand cursor is replaced by the arrow.
			if (GanttD.Cursor.Equals(Cursors.Hand) && SD(100) > 150)
				GanttD.Cursor = System.Windows.Forms.Cursors.Arrow;
		}

		private void GanttD_MouseHover(object sender, EventArgs e)
		{
		}

    	/// <summary>
    	/// Frees the designer components container, then lets the base class release the rest.
    	/// </summary>
    	protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
