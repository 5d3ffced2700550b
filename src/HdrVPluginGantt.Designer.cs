namespace GanttPlugin
{
    partial class HdrVPluginGantt : RemObjects.Hydra.VisualPlugin, IGanttInterface, RemObjects.Hydra.CrossPlatform.IHYCrossPlatformInterface
    {
        #region Component Designer generated code

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HdrVPluginGantt));
            this.GanttD = new KS.Gantt.Gantt();
            this.imList = new System.Windows.Forms.ImageList(this.components);
            this.GanttDG = new KS.Gantt.GanttDataGrid();
            this.tbFindText = new System.Windows.Forms.TextBox();
            this.panelFilterText = new System.Windows.Forms.Panel();
            this.panelGantt = new System.Windows.Forms.Panel();
            this.pnlTopScroll = new System.Windows.Forms.Panel();
            this.panelSplitter = new System.Windows.Forms.Panel();
            this.pnlCellRight = new System.Windows.Forms.Panel();
            this.pnlCellLeft = new System.Windows.Forms.Panel();
            this.pnlCellBottom = new System.Windows.Forms.Panel();
            this.pnlCellTop = new System.Windows.Forms.Panel();
            this.cbOfficer = new System.Windows.Forms.ComboBox();
            this.lbDiagramBottomMessage = new System.Windows.Forms.Label();
            this.GanttDMoney = new KS.Gantt.Gantt();
            this.GanttDGMoney = new KS.Gantt.GanttDataGrid();
            this.pbGanttPicture = new System.Windows.Forms.PictureBox();
            this.GanttPrintDialog = new System.Windows.Forms.PrintDialog();
            this.printGanttDocument = new System.Drawing.Printing.PrintDocument();
            this.GanttPrintPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.pageganttSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.HintControl = new System.Windows.Forms.ToolTip(this.components);
            this.tmrEditRelation = new System.Windows.Forms.Timer(this.components);
            this.tmrHint = new System.Windows.Forms.Timer(this.components);
            this.tmrReDraw = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.GanttD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GanttDG)).BeginInit();
            this.panelFilterText.SuspendLayout();
            this.panelGantt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GanttDMoney)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GanttDGMoney)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGanttPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // GanttD
            // 
            this.GanttD.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GanttD.BackColor = System.Drawing.Color.White;
            this.GanttD.BarAreaFormatStyle = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttD.BarAreaFormatStyle")));
            this.GanttD.BarHeight = 18;
            this.GanttD.BarTooltips = KS.Gantt.Gantt.TooltipDisplayOptions.ShowBoth;
            this.GanttD.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GanttD.DefaultBarFormatStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttD.DefaultBarFormatStyle")));
            this.GanttD.DefaultGroupLineStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttD.DefaultGroupLineStyle")));
            this.GanttD.DimmedBarFormatStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttD.DimmedBarFormatStyle")));
            this.GanttD.DurationSuffix = "д";
            this.GanttD.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GanttD.GanttItemImages = this.imList;
            this.GanttD.Granularity = KS.Gantt.Granularities.Daily;
            this.GanttD.GridLineStyle = ((KS.Gantt.LineStyle)(resources.GetObject("GanttD.GridLineStyle")));
            this.GanttD.HeaderBackgroundStyle = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttD.HeaderBackgroundStyle")));
            this.GanttD.HourFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.HourFormatStyle")));
            this.GanttD.Location = new System.Drawing.Point(486, 48);
            this.GanttD.Margin = new System.Windows.Forms.Padding(6);
            this.GanttD.MaxUndoLevels = 1;
            this.GanttD.MinimumSize = new System.Drawing.Size(2, 0);
            this.GanttD.MinuteFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.MinuteFormatStyle")));
            this.GanttD.MonthFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.MonthFormatStyle")));
            this.GanttD.Name = "GanttD";
            this.GanttD.PercentBarDeflate = new System.Drawing.Size(0, 8);
            this.GanttD.ResourceBarStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttD.ResourceBarStyle")));
            this.GanttD.RowHeight = 30;
            this.GanttD.ShowWeeks = false;
            this.GanttD.Size = new System.Drawing.Size(936, 216);
            this.GanttD.TabIndex = 1;
            this.GanttD.Text = "ganttChart";
            this.GanttD.TodayLineStyle = ((KS.Gantt.LineStyle)(resources.GetObject("GanttD.TodayLineStyle")));
            this.GanttD.WeekendFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.WeekendFormatStyle")));
            this.GanttD.WeekFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.WeekFormatStyle")));
            this.GanttD.WeekPrefix = "НД";
            this.GanttD.YearFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttD.YearFormatStyle")));
            this.GanttD.ItemClick += new KS.Gantt.Gantt.ItemClickEventHandler(this.GanttD_ItemClick);
            this.GanttD.ItemSelected += new KS.Gantt.Gantt.ItemSelectedEventHandler(this.GanttD_ItemSelected);
            this.GanttD.SelectionChanged += new KS.Gantt.Gantt.SelectionChangedEventHandler(this.GanttDMoney_SelectionChanged);
            this.GanttD.ItemTooltip += new KS.Gantt.Gantt.ItemTooltipEventHandler(this.GanttD_ItemTooltip);
            this.GanttD.DeletingItem += new KS.Gantt.Gantt.DeletingItemEventHandler(this.GanttD_DeletingItem);
            this.GanttD.BeforeDrawItem += new KS.Gantt.Gantt.BeforeDrawItemEventHandler(this.GanttD_BeforeDrawItem);
            this.GanttD.AfterDrawItem += new KS.Gantt.Gantt.AfterDrawItemEventHandler(this.GanttD_AfterDrawItem);
            this.GanttD.BeforeDrawRelation += new KS.Gantt.Gantt.BeforeDrawRelationEventHandler(this.GanttD_BeforeDrawRelation);
            this.GanttD.BeforeMovingItems += new KS.Gantt.Gantt.BeforeMovingItemsEventHandler(this.GanttD_BeforeMovingItems);
            this.GanttD.ItemsMoved += new System.EventHandler(this.GanttD_ItemsMoved);
            this.GanttD.BeforeResizingItems += new KS.Gantt.Gantt.BeforeResizingItemsEventHandler(this.GanttD_BeforeResizingItems);
            this.GanttD.ItemsResized += new System.EventHandler(this.GanttD_ItemsResized);
            this.GanttD.CursorChanged += new System.EventHandler(this.GanttD_CursorChanged);
            this.GanttD.Paint += new System.Windows.Forms.PaintEventHandler(this.GanttD_Paint);
            this.GanttD.Enter += new System.EventHandler(this.GanttD_Enter);
            this.GanttD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GanttD_KeyDown);
            this.GanttD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GanttD_MouseDown);
            this.GanttD.MouseHover += new System.EventHandler(this.GanttD_MouseHover);
            this.GanttD.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GanttD_MouseMove);
            this.GanttD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GanttD_MouseUp);
            // 
            // imList
            // 
            this.imList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imList.ImageSize = new System.Drawing.Size(16, 16);
            this.imList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // GanttDG
            // 
            this.GanttDG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.GanttDG.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.GanttDG.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GanttDG.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GanttDG.ForeColor = System.Drawing.SystemColors.ControlText;
            this.GanttDG.GanttControl = this.GanttD;
            this.GanttDG.GroupRowColor = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDG.GroupRowColor")));
            this.GanttDG.HeaderBackground = ((KS.Gantt.GlossyBackgroundStyle)(resources.GetObject("GanttDG.HeaderBackground")));
            this.GanttDG.HeaderBorder = ((KS.Gantt.LineStyle)(resources.GetObject("GanttDG.HeaderBorder")));
            this.GanttDG.HeaderForeground = ((KS.Gantt.ForegroundStyle)(resources.GetObject("GanttDG.HeaderForeground")));
            this.GanttDG.Location = new System.Drawing.Point(6, 48);
            this.GanttDG.Margin = new System.Windows.Forms.Padding(6);
            this.GanttDG.MinimumSize = new System.Drawing.Size(212, 0);
            this.GanttDG.Name = "GanttDG";
            this.GanttDG.RowBorder = ((KS.Gantt.LineStyle)(resources.GetObject("GanttDG.RowBorder")));
            this.GanttDG.RowColor = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDG.RowColor")));
            this.GanttDG.SelectedRowColor = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDG.SelectedRowColor")));
            this.GanttDG.SelectionMode = KS.Gantt.GanttDataGrid.GanttDataGridSelectionModes.FullRowSelect;
            this.GanttDG.Size = new System.Drawing.Size(444, 216);
            this.GanttDG.TabIndex = 0;
            this.GanttDG.TaskColumns = ((KS.Gantt.GanttDataColumnCollection)(resources.GetObject("GanttDG.TaskColumns")));
            this.GanttDG.Text = "ganttDG";
            this.GanttDG.BeforeEdit += new KS.Gantt.GanttDataGrid.BeforeEditEventHandler(this.GanttDG_BeforeEdit);
            this.GanttDG.UpdatingItem += new KS.Gantt.GanttDataGrid.UpdatingItemEventHandler(this.GanttDG_UpdatingItem);
            this.GanttDG.ItemUpdated += new KS.Gantt.GanttDataGrid.ItemUpdatedEventHandler(this.ganttDG_ItemUpdated);
            this.GanttDG.SelectedRowIndexChanged += new System.EventHandler(this.GanttDG_SelectedRowIndexChanged);
            this.GanttDG.SelectedColumnIndexChanged += new System.EventHandler(this.GanttDG_SelectedColumnIndexChanged);
            this.GanttDG.CursorChanged += new System.EventHandler(this.GanttDG_CursorChanged);
            this.GanttDG.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.GanttDG_ControlAdded);
            this.GanttDG.Paint += new System.Windows.Forms.PaintEventHandler(this.GanttDG_Paint);
            this.GanttDG.Leave += new System.EventHandler(this.GanttDG_Leave);
            this.GanttDG.MouseHover += new System.EventHandler(this.GanttDG_MouseHover);
            this.GanttDG.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GanttDG_MouseMove);
            this.GanttDG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GanttDG_MouseUp);
            this.GanttDG.Resize += new System.EventHandler(this.GanttDG_Resize);
            // 
            // tbFindText
            // 
            this.tbFindText.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbFindText.ForeColor = System.Drawing.Color.Black;
            this.tbFindText.Location = new System.Drawing.Point(0, 0);
            this.tbFindText.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.tbFindText.MaxLength = 255;
            this.tbFindText.Name = "tbFindText";
            this.tbFindText.Size = new System.Drawing.Size(446, 40);
            this.tbFindText.TabIndex = 1;
            this.tbFindText.Text = "Поиск";
            this.tbFindText.WordWrap = false;
            this.tbFindText.TextChanged += new System.EventHandler(this.tbFindText_TextChanged);
            this.tbFindText.Enter += new System.EventHandler(this.tbFindText_Enter);
            this.tbFindText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbFindText_KeyDown);
            this.tbFindText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbFindText_KeyPress);
            this.tbFindText.Leave += new System.EventHandler(this.tbFindText_Leave);
            this.tbFindText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbFindText_MouseDown);
            // 
            // panelFilterText
            // 
            this.panelFilterText.BackColor = System.Drawing.Color.White;
            this.panelFilterText.Controls.Add(this.tbFindText);
            this.panelFilterText.Location = new System.Drawing.Point(0, 0);
            this.panelFilterText.Margin = new System.Windows.Forms.Padding(6);
            this.panelFilterText.Name = "panelFilterText";
            this.panelFilterText.Size = new System.Drawing.Size(1428, 54);
            this.panelFilterText.TabIndex = 3;
            this.panelFilterText.Visible = false;
            // 
            // panelGantt
            // 
            this.panelGantt.Controls.Add(this.pnlTopScroll);
            this.panelGantt.Controls.Add(this.GanttD);
            this.panelGantt.Controls.Add(this.panelSplitter);
            this.panelGantt.Controls.Add(this.pnlCellRight);
            this.panelGantt.Controls.Add(this.pnlCellLeft);
            this.panelGantt.Controls.Add(this.pnlCellBottom);
            this.panelGantt.Controls.Add(this.pnlCellTop);
            this.panelGantt.Controls.Add(this.cbOfficer);
            this.panelGantt.Controls.Add(this.GanttDG);
            this.panelGantt.Controls.Add(this.panelFilterText);
            this.panelGantt.Controls.Add(this.lbDiagramBottomMessage);
            this.panelGantt.Controls.Add(this.GanttDMoney);
            this.panelGantt.Controls.Add(this.GanttDGMoney);
            this.panelGantt.Controls.Add(this.pbGanttPicture);
            this.panelGantt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGantt.Location = new System.Drawing.Point(0, 0);
            this.panelGantt.Margin = new System.Windows.Forms.Padding(6);
            this.panelGantt.Name = "panelGantt";
            this.panelGantt.Size = new System.Drawing.Size(1428, 582);
            this.panelGantt.TabIndex = 4;
            this.panelGantt.Resize += new System.EventHandler(this.panelGantt_Resize);
            // 
            // pnlTopScroll
            // 
            this.pnlTopScroll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.pnlTopScroll.Location = new System.Drawing.Point(1234, 100);
            this.pnlTopScroll.Margin = new System.Windows.Forms.Padding(6);
            this.pnlTopScroll.Name = "pnlTopScroll";
            this.pnlTopScroll.Size = new System.Drawing.Size(38, 100);
            this.pnlTopScroll.TabIndex = 6;
            this.pnlTopScroll.Tag = "0";
            this.pnlTopScroll.Visible = false;
            this.pnlTopScroll.VisibleChanged += new System.EventHandler(this.pnlTopScroll_VisibleChanged);
            // 
            // panelSplitter
            // 
            this.panelSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSplitter.BackColor = System.Drawing.Color.White;
            this.panelSplitter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelSplitter.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panelSplitter.Location = new System.Drawing.Point(456, 12);
            this.panelSplitter.Margin = new System.Windows.Forms.Padding(6);
            this.panelSplitter.Name = "panelSplitter";
            this.panelSplitter.Size = new System.Drawing.Size(18, 538);
            this.panelSplitter.TabIndex = 0;
            this.panelSplitter.LocationChanged += new System.EventHandler(this.panelSplitter_LocationChanged);
            this.panelSplitter.SizeChanged += new System.EventHandler(this.panelSplitter_SizeChanged);
            this.panelSplitter.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelSplitter_MouseDown);
            this.panelSplitter.MouseEnter += new System.EventHandler(this.panelSplitter_MouseEnter);
            this.panelSplitter.MouseLeave += new System.EventHandler(this.panelSplitter_MouseLeave);
            this.panelSplitter.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelSplitter_MouseMove);
            this.panelSplitter.Resize += new System.EventHandler(this.panelSplitter_Resize);
            // 
            // pnlCellRight
            // 
            this.pnlCellRight.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlCellRight.Location = new System.Drawing.Point(26, 180);
            this.pnlCellRight.Margin = new System.Windows.Forms.Padding(6);
            this.pnlCellRight.Name = "pnlCellRight";
            this.pnlCellRight.Size = new System.Drawing.Size(114, 28);
            this.pnlCellRight.TabIndex = 9;
            this.pnlCellRight.Visible = false;
            // 
            // pnlCellLeft
            // 
            this.pnlCellLeft.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlCellLeft.Location = new System.Drawing.Point(26, 140);
            this.pnlCellLeft.Margin = new System.Windows.Forms.Padding(6);
            this.pnlCellLeft.Name = "pnlCellLeft";
            this.pnlCellLeft.Size = new System.Drawing.Size(114, 28);
            this.pnlCellLeft.TabIndex = 9;
            this.pnlCellLeft.Visible = false;
            // 
            // pnlCellBottom
            // 
            this.pnlCellBottom.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlCellBottom.Location = new System.Drawing.Point(26, 222);
            this.pnlCellBottom.Margin = new System.Windows.Forms.Padding(6);
            this.pnlCellBottom.Name = "pnlCellBottom";
            this.pnlCellBottom.Size = new System.Drawing.Size(114, 28);
            this.pnlCellBottom.TabIndex = 8;
            this.pnlCellBottom.Visible = false;
            // 
            // pnlCellTop
            // 
            this.pnlCellTop.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlCellTop.Location = new System.Drawing.Point(26, 100);
            this.pnlCellTop.Margin = new System.Windows.Forms.Padding(6);
            this.pnlCellTop.Name = "pnlCellTop";
            this.pnlCellTop.Size = new System.Drawing.Size(114, 28);
            this.pnlCellTop.TabIndex = 7;
            this.pnlCellTop.Visible = false;
            // 
            // cbOfficer
            // 
            this.cbOfficer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cbOfficer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbOfficer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbOfficer.FormattingEnabled = true;
            this.cbOfficer.Location = new System.Drawing.Point(186, 140);
            this.cbOfficer.Margin = new System.Windows.Forms.Padding(6);
            this.cbOfficer.Name = "cbOfficer";
            this.cbOfficer.Size = new System.Drawing.Size(254, 34);
            this.cbOfficer.TabIndex = 2;
            this.cbOfficer.TabStop = false;
            this.cbOfficer.Visible = false;
            this.cbOfficer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbOfficer_KeyDown);
            this.cbOfficer.Leave += new System.EventHandler(this.cbOfficer_Leave);
            // 
            // lbDiagramBottomMessage
            // 
            this.lbDiagramBottomMessage.BackColor = System.Drawing.Color.White;
            this.lbDiagramBottomMessage.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbDiagramBottomMessage.Location = new System.Drawing.Point(492, 378);
            this.lbDiagramBottomMessage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lbDiagramBottomMessage.Name = "lbDiagramBottomMessage";
            this.lbDiagramBottomMessage.Size = new System.Drawing.Size(1428, 32);
            this.lbDiagramBottomMessage.TabIndex = 5;
            this.lbDiagramBottomMessage.Text = "Окончание действия выпадает на выходной день";
            this.lbDiagramBottomMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbDiagramBottomMessage.Visible = false;
            // 
            // GanttDMoney
            // 
            this.GanttDMoney.BackColor = System.Drawing.Color.White;
            this.GanttDMoney.BarAreaFormatStyle = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDMoney.BarAreaFormatStyle")));
            this.GanttDMoney.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GanttDMoney.DefaultBarFormatStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttDMoney.DefaultBarFormatStyle")));
            this.GanttDMoney.DefaultGroupLineStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttDMoney.DefaultGroupLineStyle")));
            this.GanttDMoney.DimmedBarFormatStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttDMoney.DimmedBarFormatStyle")));
            this.GanttDMoney.DurationSuffix = "д";
            this.GanttDMoney.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GanttDMoney.GanttItemImages = this.imList;
            this.GanttDMoney.Granularity = KS.Gantt.Granularities.Daily;
            this.GanttDMoney.HeaderBackgroundStyle = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDMoney.HeaderBackgroundStyle")));
            this.GanttDMoney.HourFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttDMoney.HourFormatStyle")));
            this.GanttDMoney.Location = new System.Drawing.Point(492, 248);
            this.GanttDMoney.Margin = new System.Windows.Forms.Padding(6);
            this.GanttDMoney.MinuteFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttDMoney.MinuteFormatStyle")));
            this.GanttDMoney.MonthFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttDMoney.MonthFormatStyle")));
            this.GanttDMoney.Name = "GanttDMoney";
            this.GanttDMoney.PercentBarDeflate = new System.Drawing.Size(0, 8);
            this.GanttDMoney.ResourceBarStyle = ((KS.Gantt.BarFormatStyle)(resources.GetObject("GanttDMoney.ResourceBarStyle")));
            this.GanttDMoney.ShowIcons = true;
            this.GanttDMoney.Size = new System.Drawing.Size(930, 228);
            this.GanttDMoney.TabIndex = 3;
            this.GanttDMoney.Text = "Гант по деньгам";
            this.GanttDMoney.WeekFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttDMoney.WeekFormatStyle")));
            this.GanttDMoney.WeekPrefix = "НД";
            this.GanttDMoney.YearFormatStyle = ((KS.Gantt.HeaderFormatStyle)(resources.GetObject("GanttDMoney.YearFormatStyle")));
            this.GanttDMoney.ItemClick += new KS.Gantt.Gantt.ItemClickEventHandler(this.GanttDMoney_ItemClick);
            this.GanttDMoney.ItemSelected += new KS.Gantt.Gantt.ItemSelectedEventHandler(this.GanttDMoney_ItemSelected);
            this.GanttDMoney.SelectionChanged += new KS.Gantt.Gantt.SelectionChangedEventHandler(this.GanttDMoney_SelectionChanged);
            this.GanttDMoney.BeforeMovingItems += new KS.Gantt.Gantt.BeforeMovingItemsEventHandler(this.GanttD_BeforeMovingItems);
            this.GanttDMoney.ItemsMoved += new System.EventHandler(this.GanttDMoney_ItemsMoved);
            this.GanttDMoney.BeforeResizingItems += new KS.Gantt.Gantt.BeforeResizingItemsEventHandler(this.GanttD_BeforeResizingItems);
            this.GanttDMoney.ItemsResized += new System.EventHandler(this.GanttDMoney_ItemsResized);
            this.GanttDMoney.Paint += new System.Windows.Forms.PaintEventHandler(this.GanttDMoney_Paint);
            this.GanttDMoney.DoubleClick += new System.EventHandler(this.GanttDMoney_DoubleClick);
            this.GanttDMoney.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GanttDMoney_KeyDown);
            this.GanttDMoney.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GanttD_MouseUp);
            // 
            // GanttDGMoney
            // 
            this.GanttDGMoney.BackColor = System.Drawing.Color.White;
            this.GanttDGMoney.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.GanttDGMoney.GanttControl = this.GanttDMoney;
            this.GanttDGMoney.GroupRowColor = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDGMoney.GroupRowColor")));
            this.GanttDGMoney.HeaderBackground = ((KS.Gantt.GlossyBackgroundStyle)(resources.GetObject("GanttDGMoney.HeaderBackground")));
            this.GanttDGMoney.HeaderForeground = ((KS.Gantt.ForegroundStyle)(resources.GetObject("GanttDGMoney.HeaderForeground")));
            this.GanttDGMoney.Location = new System.Drawing.Point(0, 248);
            this.GanttDGMoney.Margin = new System.Windows.Forms.Padding(6);
            this.GanttDGMoney.Name = "GanttDGMoney";
            this.GanttDGMoney.RowColor = ((KS.Gantt.BackgroundStyle)(resources.GetObject("GanttDGMoney.RowColor")));
            this.GanttDGMoney.Size = new System.Drawing.Size(444, 228);
            this.GanttDGMoney.TabIndex = 2;
            this.GanttDGMoney.TaskColumns = ((KS.Gantt.GanttDataColumnCollection)(resources.GetObject("GanttDGMoney.TaskColumns")));
            this.GanttDGMoney.Text = "Таблица Ганта по деньгам";
            this.GanttDGMoney.BeforeEdit += new KS.Gantt.GanttDataGrid.BeforeEditEventHandler(this.GanttDGMoney_BeforeEdit);
            this.GanttDGMoney.UpdatingItem += new KS.Gantt.GanttDataGrid.UpdatingItemEventHandler(this.GanttDGMoney_UpdatingItem);
            this.GanttDGMoney.ItemUpdated += new KS.Gantt.GanttDataGrid.ItemUpdatedEventHandler(this.GanttDGMoney_ItemUpdated);
            this.GanttDGMoney.SelectedRowIndexChanged += new System.EventHandler(this.GanttDG_SelectedRowIndexChanged);
            this.GanttDGMoney.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GanttDGMoney_KeyDown);
            this.GanttDGMoney.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GanttDGMoney_MouseMove);
            this.GanttDGMoney.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GanttDG_MouseUp);
            // 
            // pbGanttPicture
            // 
            this.pbGanttPicture.BackColor = System.Drawing.Color.White;
            this.pbGanttPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbGanttPicture.Location = new System.Drawing.Point(0, 0);
            this.pbGanttPicture.Margin = new System.Windows.Forms.Padding(6);
            this.pbGanttPicture.Name = "pbGanttPicture";
            this.pbGanttPicture.Size = new System.Drawing.Size(1428, 582);
            this.pbGanttPicture.TabIndex = 4;
            this.pbGanttPicture.TabStop = false;
            this.pbGanttPicture.Visible = false;
            // 
            // GanttPrintDialog
            // 
            this.GanttPrintDialog.AllowSomePages = true;
            this.GanttPrintDialog.Document = this.printGanttDocument;
            this.GanttPrintDialog.UseEXDialog = true;
            // 
            // printGanttDocument
            // 
            this.printGanttDocument.DocumentName = "Диаграмма Ганта";
            this.printGanttDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printGanttDocument_BeginPrint);
            this.printGanttDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printGanttDocument_EndPrint);
            this.printGanttDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printGanttDocument_PrintPage);
            // 
            // GanttPrintPreviewDialog
            // 
            this.GanttPrintPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.GanttPrintPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.GanttPrintPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.GanttPrintPreviewDialog.Document = this.printGanttDocument;
            this.GanttPrintPreviewDialog.Enabled = true;
            this.GanttPrintPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("GanttPrintPreviewDialog.Icon")));
            this.GanttPrintPreviewDialog.Name = "GanttprintPreviewDialog";
            this.GanttPrintPreviewDialog.ShowIcon = false;
            this.GanttPrintPreviewDialog.Visible = false;
            this.GanttPrintPreviewDialog.Load += new System.EventHandler(this.GanttPrintPreviewDialog_Load);
            // 
            // pageganttSetupDialog
            // 
            this.pageganttSetupDialog.AllowPrinter = false;
            this.pageganttSetupDialog.Document = this.printGanttDocument;
            this.pageganttSetupDialog.EnableMetric = true;
            // 
            // HintControl
            // 
            this.HintControl.AutomaticDelay = 0;
            this.HintControl.UseAnimation = false;
            this.HintControl.UseFading = false;
            this.HintControl.Popup += new System.Windows.Forms.PopupEventHandler(this.HintControl_Popup);
            // 
            // tmrEditRelation
            // 
            this.tmrEditRelation.Interval = 200;
            this.tmrEditRelation.Tick += new System.EventHandler(this.tmrEditRelation_Tick);
            // 
            // tmrHint
            // 
            this.tmrHint.Interval = 200;
            this.tmrHint.Tick += new System.EventHandler(this.tmrHint_Tick);
            // 
            // tmrReDraw
            // 
            this.tmrReDraw.Tick += new System.EventHandler(this.tmrReDraw_Tick);
            // 
            // HdrVPluginGantt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelGantt);
            this.DoubleBuffered = true;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "HdrVPluginGantt";
            this.Size = new System.Drawing.Size(1428, 582);
            this.Toolbars.Clear();
            ((System.ComponentModel.ISupportInitialize)(this.GanttD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GanttDG)).EndInit();
            this.panelFilterText.ResumeLayout(false);
            this.panelFilterText.PerformLayout();
            this.panelGantt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GanttDMoney)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GanttDGMoney)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGanttPicture)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
