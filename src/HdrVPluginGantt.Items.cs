/*
 * Provides per-item get and set operations for two Gantt charts that are kept in step: the main
 * chart GanttD and the money chart GanttDMoney. Each item is found by its string key through
 * GetItemByID. Most setters write the same value into the matching item of both charts and do
 * nothing unless both items are found, while the getters read only from the main chart. Dates
 * cross the interface as OLE Automation doubles, and priorities, states and relation types cross
 * it as small integer codes mapped to library enums. Grid edits and mouse clicks are reported back
 * to the host through m_InterfaceEvents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RemObjects.Hydra;
using RemObjects.Hydra.CrossPlatform;
using KS.Gantt;

namespace GanttPlugin
{
  public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface, IHYCrossPlatformInterface
  {
    /// <summary>
    /// Reports an edited item to the host. Both branches of the view-mode check read m_EditColumn,
    /// so the reported column name comes from that field in every mode. Nothing is sent when no
    /// event sink is set or the item has no "ind" property.
    /// </summary>
    private void ganttDG_ItemUpdated(object sender, KS.Gantt.GanttItemEventArgs e)
    {
      String s;

      // event an serverdll feuern wenn Task veraendert wird.
      if (m_InterfaceEvents != null && e.Item != null)
      {
        s = "";
        if (GanttD.ViewMode == Gantt.ViewModes.Task)
        {
          s = m_EditColumn;
        }
        else
        {
          s = m_EditColumn;
        }

        // "EndDate" is renamed to "PlanedFinish" so that the money sync and the host both get the
        // property name that SetItemPropertyDateTime uses for the planned finish.
        if (s == "EndDate") s = "PlanedFinish";

        // The money chart is synchronized before the host event fires, so the host sees both
        // charts already in step. When the start date or start time changed, a second update for
        // "PlanedFinish" follows, because moving the start also shifts the planned finish.
        if (e.Item.GetProperty("ind") != null)
        {
          // Synchronisation mit dem MoneyDiagramm
          SynchronizeMoneyDiagram(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), s);

          m_InterfaceEvents.OnItemUpdated(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), s);
          // wenn aufgaben startdatum verschoben dann plantermin addieren
          if (s == "StartDate" || s == "StartTime") m_InterfaceEvents.OnItemUpdated(e.Item.GetProperty("ind").ToString(), GetGanttItemType(e.Item), "PlanedFinish");
        }
      }
    }

    /// <summary>
    /// Writes a text-valued property into both charts. Nothing changes unless the key is found in
    /// both charts and the property key is not null.
    /// </summary>
    public void SetItemPropertyText(string AKey, string APropertyKey, string AText)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && APropertyKey != null && item_m != null)
      {
        // Text
        if (APropertyKey.Equals("Text"))
        {
          // A null text is stored as an empty string, and the money item copies the main item's
          // text so both show the same label.
          if (AText == null)
            item.Text = "";
          else
            item.Text = AText;

          // Text Money
          item_m.Text = item.Text;
        }
        else
        {
          // fertiggestellt
          if (APropertyKey.Equals("PercentDone"))
          {
            // PercentDone is applied only when both items are tasks; for groups the call changes
            // nothing.
            if (item is TaskItem && item_m is TaskItem)
            {
              TaskItem titem = item as TaskItem;
              TaskItem titem_m = item_m as TaskItem;

              // Null resets the fraction to 0 and stores an empty string as the property in both
              // charts.
              if (AText == null)
              {
                titem.PercentDone = 0;
                titem.SetProperty(APropertyKey, "");
                titem_m.SetProperty(APropertyKey, "");
              }
              else
              {
                titem.PercentDone = Convert.ToDouble(AText) / 100.0;
                titem.SetProperty(APropertyKey, AText);
                titem_m.SetProperty(APropertyKey, AText);
              }

              // % auch im Geldfenster updaten
              titem_m.PercentDone = titem.PercentDone;
            }
          }
          else
          {
            // Duration
            if (APropertyKey.Equals("Duration"))
            {
            }
            else
            {
              // Any other key is stored as a plain string property in both charts, with null
              // stored as "".
              if (AText == null)
              {
                item.SetProperty(APropertyKey, "");
                item_m.SetProperty(APropertyKey, "");
              }
              else
              {
                item.SetProperty(APropertyKey, AText);
                item_m.SetProperty(APropertyKey, AText);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets a boolean property on the matching item in both charts, only when both are found and
    /// the property key is not null.
    /// </summary>
    public void SetItemPropertyBoolean(string AKey, string APropertyKey, bool AValue)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && APropertyKey != null && item_m != null)
      {
        item.SetProperty(APropertyKey, AValue);
        // auch im Geld diagramm setzen
        item_m.SetProperty(APropertyKey, AValue);
      }
    }

    /// <summary>
    /// Returns a group's completion as a fraction by averaging its children, recursing into
    /// subgroups so that each nested group counts as one child with its own average. Example: tasks
    /// at 0.5 and 1.0 plus a subgroup averaging 0.0 give (0.5 + 1.0 + 0.0) / 3 = 0.5.
    /// </summary>
    private double GetGroupPercentDone(GroupItem AGroup)
    {
      double Result = 0.0;

      foreach (GanttItem item in AGroup.ChildItems)
      {
        if (item is TaskItem)
        {
          Result += (item as TaskItem).PercentDone;
        }
        else
        {
          if (item is GroupItem)
          {
            Result += GetGroupPercentDone(item as GroupItem);
          }
        }
      }

      // An empty group returns 0 instead of dividing by zero.
      if (AGroup.ChildCount > 0)
        Result = Result / AGroup.ChildCount;

      return Result;
    }

    /// <summary>
    /// Reads a property as text from the main chart only. A missing item, a null key or an unset
    /// property all give "".
    /// </summary>
    public string GetItemPropertyText(string AKey, string APropertyKey)
    {
      GanttItem item = GetItemByID(GanttD, AKey);

      if (item != null && APropertyKey != null)
      {
        // Text
        if (APropertyKey.Equals("Text"))
        {
          return item.Text;
        }
        else
        {
          // fertiggestellt
          if (APropertyKey.Equals("PercentDone"))
          {
            // PercentDone is returned as a percentage string, so a fraction of 0.75 gives "75".
            // Any item that is not a task is treated as a group and gets the recursive average.
            // ToString formats with the current culture.
            if (item is TaskItem)
              return ((item as TaskItem).PercentDone * 100.0).ToString();
            else
              return (GetGroupPercentDone(item as GroupItem) * 100.0).ToString();
          }
          else
          {
            if (item.GetProperty(APropertyKey) != null)
            {
              return item.GetProperty(APropertyKey).ToString();
            }
          }
        }
      }

      return "";
    }

    // boolean propertys holen
    public bool GetItemPropertyBoolean(string AKey, string APropertyKey)
    {
      // Returns true only when the property is set and holds true. An unset property gives false,
      // and a set value that is not a bool makes the cast throw InvalidCastException.
      GanttItem item = GetItemByID(GanttD, AKey);

      if (item != null && APropertyKey != null)
      {
        if (item.GetProperty(APropertyKey) != null)
        {
          if (item.GetProperty(APropertyKey) != null)
          {
            if ((bool)item.GetProperty(APropertyKey) == true) return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Reads by position in GanttD.Tasks rather than by key. An out-of-range index or a null key
    /// returns "" instead of throwing.
    /// </summary>
    public string GetTaskPropertyTextByIndex(int AIndex, string APropertyKey)
    {
      if (AIndex >= 0 && AIndex < GanttD.Tasks.Count && APropertyKey != null)
      {
        TaskItem item = GanttD.Tasks[AIndex];
        if (item != null)
        {
          // Text
          if (APropertyKey.Equals("Text"))
          {
            return item.Text;
          }
          else
          {
            // fertiggestellt
            if (APropertyKey.Equals("PercentDone"))
            {
              return (item.PercentDone*100.0).ToString();
            }
            else
            {
              if (item.GetProperty(APropertyKey) != null)
              {
                return item.GetProperty(APropertyKey).ToString();
              }
            }
          }
        }
      }

      return "";
    }

    /// <summary>
    /// Picks the later of the planned finish and the actual end time by comparing their OLE
    /// Automation values, with an unset value counting as 0. Example: planned 45000.0 and actual
    /// 45010.5 give 45010.5.
    /// </summary>
    private DateTime GetActualItemEndDateTime(GanttItem AItem)
    {
      double d0 = 0;
      double d1 = 0;
      double maxd;

      if (AItem.GetProperty("PlanedFinish") != null) d0 = ((DateTime)AItem.GetProperty("PlanedFinish")).ToOADate();
      if (AItem.GetProperty("FactEndTime") != null) d1 = ((DateTime)AItem.GetProperty("FactEndTime")).ToOADate();

      maxd = Math.Max(d0, d1);
      // When neither date is set, the bar ends at the current time.
      if (maxd == 0) maxd = DateTime.Now.ToOADate();

      return DateTime.FromOADate(maxd);
    }

    /// <summary>
    /// ADate is an OLE Automation date such as 45000.5, which is noon on that day. "StartDate" and
    /// "StartTime" both move the same StartDate of the bar.
    /// </summary>
    public void SetItemPropertyDateTime(string AKey, string APropertyKey, double ADate)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);
      DateTime dt = DateTime.FromOADate(ADate);

      if (item != null && item_m != null)
      {
        if (APropertyKey.Equals("StartDate"))
        {
          item.StartDate = dt;
          item_m.StartDate = dt;
        }
        else
        {
          if (APropertyKey.Equals("StartTime"))
          {
            item.StartDate = dt;
            item_m.StartDate = dt;
          }
          else
          {
            if (APropertyKey.Equals("PlanedFinish"))
            {
              // The planned finish is stored under both of its names. The bar's EndDate is then
              // recomputed so that it extends to whichever is later, the plan or the actual end.
              item.SetProperty("PlanedFinish", dt);
              item_m.SetProperty("PlanedFinish", dt);
              item.SetProperty("PlanedFinishTime", dt);
              item_m.SetProperty("PlanedFinishTime", dt);

              item.EndDate = GetActualItemEndDateTime(item);
              // The money item's end is computed from the main item's properties, which hold the
              // same dates after the two SetProperty calls above.
              item_m.EndDate = GetActualItemEndDateTime(item);
            }
            else
            {
              // The actual end is stored, and the bar end is recomputed from it together with the
              // planned finish.
              if (APropertyKey.Equals("FactEndTime"))
              {
                item.SetProperty(APropertyKey, dt);
                item_m.SetProperty(APropertyKey, dt);

                item.EndDate = GetActualItemEndDateTime(item);
                item_m.EndDate = GetActualItemEndDateTime(item);
              }
              else
              {
                // The value is stored under "FactEndDate", but GetActualItemEndDateTime reads only
                // "PlanedFinish" and "FactEndTime" when it recomputes EndDate.
                if (APropertyKey.Equals("FactEndDate"))
                {
                  item.SetProperty(APropertyKey, dt);
                  item_m.SetProperty(APropertyKey, dt);

                  item.EndDate = GetActualItemEndDateTime(item);
                  item_m.EndDate = GetActualItemEndDateTime(item);
                }
                else
                {
                  // Any other key is stored as a DateTime property in both charts, leaving the bar
                  // geometry unchanged.
                  item.SetProperty(APropertyKey, dt);
                  item_m.SetProperty(APropertyKey, dt);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns dates as OLE Automation doubles. "PlanedFinish" and "PlanedFinishTime" return the
    /// bar's EndDate, which is the actual end when that is later than the stored plan. A missing
    /// item or an unset property gives 0.
    /// </summary>
    public double GetItemPropertyDateTime(string AKey, string APropertyKey)
    {
      GanttItem item = GetItemByID(GanttD, AKey);

      if (item != null)
      {
        if (APropertyKey.Equals("StartDate"))
        {
          return item.StartDate.ToOADate();
        }
        else
        {
          if (APropertyKey.Equals("PlanedFinish"))
          {
            return item.EndDate.ToOADate();
          }
          else
          {
            if (APropertyKey.Equals("StartTime"))
            {
              return item.StartDate.ToOADate();
            }
            else
            {
              if (APropertyKey.Equals("PlanedFinishTime"))
              {
                return item.EndDate.ToOADate();
              }
              else
              {
                if (item.GetProperty(APropertyKey) != null)
                {
                  // The cast requires the stored property to be a DateTime.
                  DateTime t = (DateTime)item.GetProperty(APropertyKey);

                  return t.ToOADate();
                }
              }
            }
          }
        }
      }

      return 0;
    }

    /// <summary>
    /// Reads dates by index into GanttD.Tasks, with 0 returned for an index outside the list. Here
    /// "PlanedFinishTime" has no special case and is read from the stored property.
    /// </summary>
    public double GetTaskPropertyDateTimeByIndex(int AIndex, string APropertyKey)
    {
      if (AIndex >= 0 && AIndex < GanttD.Tasks.Count)
      {
        TaskItem item = GanttD.Tasks[AIndex];
        if (item != null)
        {
          if (APropertyKey.Equals("StartDate") || APropertyKey.Equals("StartTime"))
          {
            return item.StartDate.ToOADate();
          }
          else
          {
            if (APropertyKey.Equals("PlanedFinish"))
            {
              return item.EndDate.ToOADate();
            }
            else
            {
              if (item.GetProperty(APropertyKey) != null)
              {
                DateTime t = (DateTime)item.GetProperty(APropertyKey);

                return t.ToOADate();
              }
            }
          }
        }
      }

      return 0;
    }

    // Bilder laden
    public int AddImage(int AhBitmap, bool Transparent)
    {
      // Wraps a GDI bitmap handle passed as an int. The index returned below is the one that
      // SetImageIndex expects.
      Bitmap b = Image.FromHbitmap((IntPtr)AhBitmap);

      // MakeTransparent with no color argument treats the color of the bitmap's lower-left pixel
      // as transparent.
      if (Transparent)
        b.MakeTransparent();

      imList.Images.Add(b);

      return imList.Images.Count - 1;
    }

    /// <summary>
    /// Renames the item in both charts. A null name is ignored here, whereas SetItemPropertyText
    /// stores "".
    /// </summary>
    public void SetItemName(string AKey, string AItemName)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && AItemName != null && item_m != null)
      {
        item.Text = AItemName;
        item_m.Text = AItemName;
      }
    }

    /// <summary>
    /// AImageIndex refers to a position in imList, as returned by AddImage.
    /// </summary>
    public void SetImageIndex(string AKey, int AImageIndex)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && item_m != null)
      {
        item.ImageIndex = AImageIndex;
        item_m.ImageIndex = AImageIndex;
      }
    }

    // Prioritaeten setzten
    public void SetPriority(string AKey, int ATaskPriority)
    {
      // Codes 0 to 4 map from Lowest to Highest, and any other value becomes Normal. The money
      // task copies the result, so both charts always get the same enum value.
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && item_m != null)
      {
        if (item is TaskItem && item_m is TaskItem)
        {
          TaskItem titem = item as TaskItem;
          TaskItem titem_m = item_m as TaskItem;

          switch (ATaskPriority)
          {
            case 0: titem.Priority = TaskItem.TaskPriorities.Lowest; break;
            case 1: titem.Priority = TaskItem.TaskPriorities.Below_Normal; break;
            case 2: titem.Priority = TaskItem.TaskPriorities.Normal; break;
            case 3: titem.Priority = TaskItem.TaskPriorities.High; break;
            case 4: titem.Priority = TaskItem.TaskPriorities.Highest; break;
            default: titem.Priority = TaskItem.TaskPriorities.Normal; break;
          }

          titem_m.Priority = titem.Priority;

        }
      }
    }

    /// <summary>
    /// Inverse of SetPriority. A missing item or a group gives 2, the code for Normal.
    /// </summary>
    public int GetPriority(string AKey)
    {
      GanttItem item = GetItemByID(GanttD, AKey);

      if (item != null)
      {
        if (item is TaskItem)
        {
          TaskItem titem = item as TaskItem;

          switch (titem.Priority)
          {
            case TaskItem.TaskPriorities.Lowest: return 0;
            case TaskItem.TaskPriorities.Below_Normal: return 1;
            case TaskItem.TaskPriorities.Normal: return 2;
            case TaskItem.TaskPriorities.High: return 3;
            case TaskItem.TaskPriorities.Highest: return 4;
          }
        }
      }

      // default=normal
      return 2;
    }

    /// <summary>
    /// Codes 0 to 4 map Not_Started, Waiting, Needs_Attention, In_Progress and Completed. Any other
    /// code becomes Not_Started, and the money task copies the result.
    /// </summary>
    public void SetTaskStatus(string AKey, int AItemStatus)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && item_m != null)
      {
        if (item is TaskItem && item_m is TaskItem)
        {
          TaskItem titem = item as TaskItem;
          TaskItem titem_m = item_m as TaskItem;

          switch (AItemStatus)
          {
            case 4: titem.Status = TaskItem.TaskStates.Completed; break;
            case 3: titem.Status = TaskItem.TaskStates.In_Progress; break;
            case 2: titem.Status = TaskItem.TaskStates.Needs_Attention; break;
            case 1: titem.Status = TaskItem.TaskStates.Waiting; break;
            case 0: titem.Status = TaskItem.TaskStates.Not_Started; break;
            default: titem.Status = TaskItem.TaskStates.Not_Started; break;
          }

          titem_m.Status = titem.Status;
        }
      }
    }

    /// <summary>
    /// Inverse of SetTaskStatus. The -1 returned for a missing item or a group is distinct from 0,
    /// which means Not_Started.
    /// </summary>
    public int GetTaskStatus(string AKey)
    {
      GanttItem item = GetItemByID(GanttD, AKey);

      if (item != null)
      {
        if (item is TaskItem)
        {
          TaskItem titem = item as TaskItem;

          switch (titem.Status)
          {
            case TaskItem.TaskStates.Not_Started: return 0;
            case TaskItem.TaskStates.Waiting: return 1;
            case TaskItem.TaskStates.Needs_Attention: return 2;
            case TaskItem.TaskStates.In_Progress: return 3;
            case TaskItem.TaskStates.Completed: return 4;
            default: return 0;
          }
        }
      }

      return -1;
    }

    /// <summary>
    /// Column type 0 adds the entry to the task column in both grids. Type 1 adds it only to the
    /// main grid's resource column and type 2 only to the money grid's resource column. Other types
    /// add nothing.
    /// </summary>
    public void AddColumnValueListItem(int AColDGType, string AKey, string AName, string AObject)
    {
      GanttDataColumn col = null;
      GanttDataColumn col_m = null;
      switch (AColDGType)
      {
        case 0:
          col = GanttDG.TaskColumns.ColumnByKey(AKey);
          col_m = GanttDGMoney.TaskColumns.ColumnByKey(AKey);
          break;
        case 1:
          col = GanttDG.ResourceColumns.ColumnByKey(AKey);
          break;
        case 2:
          col = GanttDGMoney.ResourceColumns.ColumnByKey(AKey);
          break;
        default:
           return;
      }

      if (col != null)
      {
        // Each column gets its own ValueListItem instance.
        ValueListItem val = new ValueListItem(AName, AObject);
        col.ValueList.Add(val);
      }

      if (col_m != null)
      {
        ValueListItem val = new ValueListItem(AName, AObject);
        col_m.ValueList.Add(val);
      }
    }

    /// <summary>
    /// Type 0 reads task columns and type 1 reads resource columns, both from the main grid only.
    /// AIndex is passed to the value list without a range check here.
    /// </summary>
    public string GetColumnValueListDataString(int AColDGType, string AKey, int AIndex)
    {
      GanttDataColumn col = null;
      switch (AColDGType)
      {
        case 0:
          col = GanttDG.TaskColumns.ColumnByKey(AKey);
          break;
        case 1:
          col = GanttDG.ResourceColumns.ColumnByKey(AKey);
          break;
        default:
          return "";
      } 

      if (col != null)
      {
        return col.ValueList[AIndex].Text;
      }

      return "";
    }

    /// <summary>
    /// Unlike AddColumnValueListItem, type 1 clears the resource column in both grids.
    /// </summary>
    public void ClearColumnValueList(int AColDGType, string AKey)
    {
      GanttDataColumn col = null;
      GanttDataColumn col_m = null;
      switch (AColDGType)
      {
        case 0:
          col = GanttDG.TaskColumns.ColumnByKey(AKey);
          col_m = GanttDGMoney.TaskColumns.ColumnByKey(AKey);
          break;
        case 1:
          col = GanttDG.ResourceColumns.ColumnByKey(AKey);
          col_m = GanttDGMoney.ResourceColumns.ColumnByKey(AKey);
          break;
        default:
          return;
      }

      if (col != null)
        col.ValueList.Clear();

      if (col_m != null)
        col_m.ValueList.Clear();
    }

    /// <summary>
    /// Colors arrive as Win32 COLORREF values laid out as 0x00BBGGRR, so 0x0000FF is red. Each
    /// chart is styled on its own whenever its item exists, and the foreground and background get
    /// the same color.
    /// </summary>
    public void SetItemStyle(string AKey, int ABackColor, int ABorderColor, int ABorderWidth)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null)
      {
        item.FormatStyle.ForegroundStyle.Color = System.Drawing.ColorTranslator.FromWin32(ABackColor);
        item.FormatStyle.BackgroundStyle.Color = System.Drawing.ColorTranslator.FromWin32(ABackColor);
        item.FormatStyle.BorderStyle.Color = ColorTranslator.FromWin32(ABorderColor);
        item.FormatStyle.BorderStyle.LineWidth = ABorderWidth;
        // Turning off the gloss gradient makes the bar a flat fill in the given color.
        item.FormatStyle.BackgroundStyle.GlossGradient = false;
      }

      if (item_m != null)
      {
        item_m.FormatStyle.ForegroundStyle.Color = System.Drawing.ColorTranslator.FromWin32(ABackColor);
        item_m.FormatStyle.BackgroundStyle.Color = System.Drawing.ColorTranslator.FromWin32(ABackColor);
        item_m.FormatStyle.BorderStyle.Color = ColorTranslator.FromWin32(ABorderColor);
        item_m.FormatStyle.BorderStyle.LineWidth = ABorderWidth;
        item_m.FormatStyle.BackgroundStyle.GlossGradient = false;
      }
    }

    public void SetItemFont(string AKey, string AFontName, int AFontStyle, int AFontSize)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null && item_m != null)
      {
        // AFontStyle is cast to System.Drawing.FontStyle flags, where Bold is 1, Italic 2,
        // Underline 4 and Strikeout 8, so 3 gives bold italic. AFontSize is in points.
        item.FormatStyle.ForegroundStyle.Font = new System.Drawing.Font(AFontName, AFontSize, ((System.Drawing.FontStyle)(AFontStyle)), System.Drawing.GraphicsUnit.Point, ((byte)(0xcc)));
        item_m.FormatStyle.ForegroundStyle.Font = new System.Drawing.Font(AFontName, AFontSize, ((System.Drawing.FontStyle)(AFontStyle)), System.Drawing.GraphicsUnit.Point, ((byte)(0xcc)));
      }
    }

    /// <summary>
    /// Builds the same relation in both charts; see CreateRelationTasks for the AWay codes.
    /// </summary>
    public void CreateRelation(string AKeyFrom, string AKeyTo, int AWay)
    {
      CreateRelationTasks(GanttD, AKeyFrom, AKeyTo, AWay);
      CreateRelationTasks(GanttDMoney, AKeyFrom, AKeyTo, AWay);
    }

    public void DeleteRelation(string AKeyFrom, string AKeyTo)
    {
      DeleteRelationTasks(GanttD, AKeyFrom, AKeyTo);
      DeleteRelationTasks(GanttDMoney, AKeyFrom, AKeyTo);
    }

    /// <summary>
    /// Removes any link between the two tasks in either direction. The chart is redrawn even when
    /// either key is not found.
    /// </summary>
    public void DeleteRelationTasks(Gantt AGantt, string AKeyFrom, string AKeyTo)
    {
      GanttItem item_a = GetItemByID(AGantt, AKeyFrom);
      GanttItem item_e = GetItemByID(AGantt, AKeyTo);

      if (item_a != null && item_e != null)
      {
        if (item_a is TaskItem && item_e is TaskItem)
        {
          DeleteAllTaskRelations(item_e as TaskItem, item_a as TaskItem);
        }
      }

      AGantt.Refresh();
      AGantt.Invalidate();
    }

    /// <summary>
    /// Maps a relation type to the codes used by CreateRelationTasks: 0 EndStart, 1 EndEnd, 2
    /// StartStart, 3 StartEnd. An unknown type gives 1. AInvert swaps only codes 1 and 2 and leaves
    /// 0 and 3 as they are.
    /// </summary>
    public int GetTaskRelationInt(TaskRelationTypes ATaskRelationType, bool AInvert)
    {
      int Result = 1;

      switch (ATaskRelationType)
      {
        case TaskRelationTypes.EndStart: Result = 0; break;
        case TaskRelationTypes.EndEnd: Result = 1; break;
        case TaskRelationTypes.StartStart: Result = 2; break;
        case TaskRelationTypes.StartEnd: Result = 3; break;
        default: Result = 1; break;
      }

      // umkehren der Matration nach Relation und Task
      if (AInvert)
      {
        if (Result == 1) Result = 2;
        else
        if (Result == 2) Result = 1;
      }

      return Result;
    }

    /// <summary>
    /// Looks first for a link stored on the From task and then for one stored on the To task, in
    /// the main chart only. It returns -1 when there is no link or either item is not a task.
    /// </summary>
    public int GetRelationType(string AKeyFrom, string AKeyTo)
    {
      GanttItem item_a = GetItemByID(GanttD, AKeyFrom);
      GanttItem item_e = GetItemByID(GanttD, AKeyTo);


      if (item_e != null && item_a != null)
      {
        if (item_e is TaskItem && item_a is TaskItem)
        {
          TaskRelation r;
          TaskItem a = item_a as TaskItem;
          TaskItem e = item_e as TaskItem;


          if (a.Dependencies.ContainsTask(e))
          {
            r = a.Dependencies.FindTask(e);
            if (r != null)
              return GetTaskRelationInt(r.TaskRelationType, false);
          }

          if (e.Dependencies.ContainsTask(a))
          {
            r = e.Dependencies.FindTask(a);
            if (r != null)
              return GetTaskRelationInt(r.TaskRelationType, false);
          }
        }
      }

      return -1;
    }

    // delete all relations
    private void DeleteAllTaskRelations(TaskItem ATaskTo, TaskItem ATaskFrom)
    {
      // Links are checked in both directions because a relation is stored in the Dependencies of
      // only one of the two tasks.
      if (ATaskTo.Dependencies.ContainsTask(ATaskFrom))
        ATaskTo.Dependencies.RemoveTask(ATaskFrom);

      if (ATaskFrom.Dependencies.ContainsTask(ATaskTo))
        ATaskFrom.Dependencies.RemoveTask(ATaskTo);
    }

    // geaenderte Position ueber zwei Knoten in beiden Tasks anbringen
    public void CreateRelationTasks(Gantt AGanttD, string AKeyFrom, string AKeyTo, int AWay)
    {
      // Existing links in either direction are removed first, so a pair of tasks carries at most
      // one relation. The new relation points at the From task and is added to the To task's
      // Dependencies, which makes the To task depend on the From task. The relation is soft,
      // marked as critical path and tagged 1. AWay 0 to 3 gives EndStart, EndEnd, StartStart and
      // StartEnd, and any other value gives EndEnd.
      GanttItem item_a = GetItemByID(AGanttD, AKeyFrom);
      GanttItem item_e = GetItemByID(AGanttD, AKeyTo);

      if (item_a != null && item_e != null)
      {
        if (item_a is TaskItem && item_e is TaskItem)
        {
          TaskItem a = item_a as TaskItem;
          TaskItem e = item_e as TaskItem;

          // vorher alle relationen loeschen
          DeleteAllTaskRelations(e, a);

          TaskRelation r = new TaskRelation(a);
          r.IsCriticalPath = true;
          r.Tag = 1;

          switch (AWay)
          {
            case 0: r.TaskRelationType = TaskRelationTypes.EndStart; break;
            case 1: r.TaskRelationType = TaskRelationTypes.EndEnd; break;
            case 2: r.TaskRelationType = TaskRelationTypes.StartStart; break;
            case 3: r.TaskRelationType = TaskRelationTypes.StartEnd; break;
            default: r.TaskRelationType = TaskRelationTypes.EndEnd; break;
          }

          r.TaskRelationMode = TaskRelationModes.Soft;
          
          e.Dependencies.Add(r);

          AGanttD.Refresh();
          AGanttD.Invalidate();
        }
      }

      // The automatic moving of items and rearranging of rows runs even when no relation was
      // created.
      AGanttD.AutoMoveItems();
      AGanttD.AutoArrangeRows();
    }

    /// <summary>
    /// Clears only the dependencies stored on this item in both charts. Links stored on other tasks
    /// that point at this item remain.
    /// </summary>
    public void DeleteAllRelation(string AKey)
    {
      GanttItem item = GetItemByID(GanttD, AKey);
      GanttItem item_m = GetItemByID(GanttDMoney, AKey);

      if (item != null  && item_m != null )
      {
        if (item is TaskItem && item_m is TaskItem)
        {
          TaskItem a = item as TaskItem;
          TaskItem e = item_m as TaskItem;

          a.Dependencies.Clear();
          e.Dependencies.Clear();
        }
      }
    }
    
    /// <summary>
    /// Translates the mouse button into the host's codes: left 1, right 2, middle 16, anything else
    /// 1. The click position is shifted by the panel offset. The last argument is true for clicks
    /// within the header height. Example: a click at (10, 5) with the panel at (200, 0) and a
    /// 40-pixel header reports (210, 5) with the header flag set to true.
    /// </summary>
    private void GanttDG_MouseUp(object sender, MouseEventArgs e)
    {
      if (m_InterfaceEvents != null)
      {
        int BT;
        switch (e.Button)
        {
          case MouseButtons.Left: BT = 1; break;
          case MouseButtons.Right: BT = 2; break;
          case MouseButtons.Middle: BT = 16; break;
          default: BT = 1; break;
        }

        m_InterfaceEvents.OnDataGridMouseUp(e.X + panelGantt.Left, e.Y + panelGantt.Top, BT, e.Y <= GanttD.HeaderManager.Height);
      }
    }
  }
}
