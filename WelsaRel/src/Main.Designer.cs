namespace WelsaRel
{
    partial class Main
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "test",
            "Test"}, 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "test 1",
            "test 1"}, 0);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "Very very very very very long item",
            "Very very very very very long item"}, 0);
            this.menuMainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mruToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletecontrolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem150p = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem100p = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem80p = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemfitWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemfitHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultFontSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.ptToolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.lockAllControlsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportProblemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripEditTemplateTools = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLockAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLock = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonResetSize = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResetPosition = new System.Windows.Forms.ToolStripButton();
            this.dlgPrint = new System.Windows.Forms.PrintDialog();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxZoom = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2_new = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxFontSizeNew = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAutoDetectAllFields = new System.Windows.Forms.ToolStripButton();
            this.toolLookForControlsUnderMouse = new System.Windows.Forms.ToolStripButton();
            this.toolAddBox = new System.Windows.Forms.ToolStripButton();
            this.mainContainer = new System.Windows.Forms.ToolStripContainer();
            this.splitContainerMainWindow = new System.Windows.Forms.SplitContainer();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelPagesList = new System.Windows.Forms.Panel();
            this.panelPagesListBox = new System.Windows.Forms.Panel();
            this.lbPages = new System.Windows.Forms.ListView();
            this.columnHeaderIcon = new System.Windows.Forms.ColumnHeader("page.bmp");
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.imageListPageIcon = new System.Windows.Forms.ImageList(this.components);
            this.panelPagesHeader = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panelFieldProperties = new System.Windows.Forms.Panel();
            this.toolStripAlignment = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLeftNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCenterNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRightNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVAlignTop = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVAlignMiddle = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVAlignBottom = new System.Windows.Forms.ToolStripButton();
            this.toolStripType = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxTextBoxTypeNew = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripFontSize = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel5 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxFontSizeOfControlNew = new System.Windows.Forms.ToolStripComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripFile = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrint1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPageDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.autoDetectOnLoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMainMenu.SuspendLayout();
            this.toolStripEditTemplateTools.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.mainContainer.ContentPanel.SuspendLayout();
            this.mainContainer.TopToolStripPanel.SuspendLayout();
            this.mainContainer.SuspendLayout();
            this.splitContainerMainWindow.Panel1.SuspendLayout();
            this.splitContainerMainWindow.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelPagesList.SuspendLayout();
            this.panelPagesListBox.SuspendLayout();
            this.panelPagesHeader.SuspendLayout();
            this.panelFieldProperties.SuspendLayout();
            this.toolStripAlignment.SuspendLayout();
            this.toolStripType.SuspendLayout();
            this.toolStripFontSize.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStripFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMainMenu
            // 
            this.menuMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuMainMenu.Location = new System.Drawing.Point(0, 0);
            this.menuMainMenu.Name = "menuMainMenu";
            this.menuMainMenu.Size = new System.Drawing.Size(1052, 24);
            this.menuMainMenu.TabIndex = 1;
            this.menuMainMenu.MenuDeactivate += new System.EventHandler(this.menuMainMenu_MenuDeactivate);
            this.menuMainMenu.MenuActivate += new System.EventHandler(this.menuMainMenu_MenuActivate);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem1,
            this.saveToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.printToolStripMenuItem,
            this.toolStripSeparator1,
            this.mruToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(38, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openToolStripMenuItem.Image")));
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
            this.saveToolStripMenuItem1.Text = "&Save";
            this.saveToolStripMenuItem1.Click += new System.EventHandler(this.saveToolStripMenuItem1_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripMenuItem.Image")));
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.saveToolStripMenuItem.Text = "Save &As...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(144, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripMenuItem.Image")));
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.printToolStripMenuItem.Text = "&Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(144, 6);
            // 
            // mruToolStripMenuItem
            // 
            this.mruToolStripMenuItem.Name = "mruToolStripMenuItem";
            this.mruToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.mruToolStripMenuItem.Text = "Recent File";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(144, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deletecontrolToolStripMenuItem,
            this.resetPositionToolStripMenuItem,
            this.resetSizeToolStripMenuItem,
            this.toolStripMenuItem4,
            this.clearAllToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // deletecontrolToolStripMenuItem
            // 
            this.deletecontrolToolStripMenuItem.Enabled = false;
            this.deletecontrolToolStripMenuItem.Name = "deletecontrolToolStripMenuItem";
            this.deletecontrolToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.deletecontrolToolStripMenuItem.Text = "&Delete";
            this.deletecontrolToolStripMenuItem.Click += new System.EventHandler(this.deletecontrolToolStripMenuItem_Click);
            // 
            // resetPositionToolStripMenuItem
            // 
            this.resetPositionToolStripMenuItem.Enabled = false;
            this.resetPositionToolStripMenuItem.Name = "resetPositionToolStripMenuItem";
            this.resetPositionToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.resetPositionToolStripMenuItem.Text = "Reset &Position";
            this.resetPositionToolStripMenuItem.Click += new System.EventHandler(this.resetPositionToolStripMenuItem_Click);
            // 
            // resetSizeToolStripMenuItem
            // 
            this.resetSizeToolStripMenuItem.Enabled = false;
            this.resetSizeToolStripMenuItem.Name = "resetSizeToolStripMenuItem";
            this.resetSizeToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.resetSizeToolStripMenuItem.Text = "Reset &Size";
            this.resetSizeToolStripMenuItem.Click += new System.EventHandler(this.resetSizeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(163, 6);
            // 
            // clearAllToolStripMenuItem
            // 
            this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
            this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.clearAllToolStripMenuItem.Text = "&Clear All Text";
            this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem150p,
            this.toolStripMenuItem100p,
            this.toolStripMenuItem80p,
            this.toolStripMenuItem50,
            this.toolStripMenuItemfitWidth,
            this.toolStripMenuItemfitHeight});
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.zoomToolStripMenuItem.Text = "&Zoom";
            // 
            // toolStripMenuItem150p
            // 
            this.toolStripMenuItem150p.Name = "toolStripMenuItem150p";
            this.toolStripMenuItem150p.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItem150p.Text = "150%";
            this.toolStripMenuItem150p.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // toolStripMenuItem100p
            // 
            this.toolStripMenuItem100p.Name = "toolStripMenuItem100p";
            this.toolStripMenuItem100p.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItem100p.Text = "100%";
            this.toolStripMenuItem100p.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // toolStripMenuItem80p
            // 
            this.toolStripMenuItem80p.Name = "toolStripMenuItem80p";
            this.toolStripMenuItem80p.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItem80p.Text = "80%";
            this.toolStripMenuItem80p.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItem50.Text = "50%";
            this.toolStripMenuItem50.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // toolStripMenuItemfitWidth
            // 
            this.toolStripMenuItemfitWidth.Name = "toolStripMenuItemfitWidth";
            this.toolStripMenuItemfitWidth.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItemfitWidth.Text = "Fit Width";
            this.toolStripMenuItemfitWidth.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // toolStripMenuItemfitHeight
            // 
            this.toolStripMenuItemfitHeight.Name = "toolStripMenuItemfitHeight";
            this.toolStripMenuItemfitHeight.Size = new System.Drawing.Size(139, 22);
            this.toolStripMenuItemfitHeight.Text = "Fit Height";
            this.toolStripMenuItemfitHeight.Click += new System.EventHandler(this.ToolStripMenuItemZoom_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultFontSizeToolStripMenuItem,
            this.lockAllControlsToolStripMenuItem,
            this.toolStripMenuItem3,
            this.autoDetectOnLoadToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // defaultFontSizeToolStripMenuItem
            // 
            this.defaultFontSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ptToolStripMenuItem,
            this.ptToolStripMenuItem1,
            this.toolStripMenuItem8,
            this.ptToolStripMenuItem2,
            this.ptToolStripMenuItem3,
            this.ptToolStripMenuItem4,
            this.ptToolStripMenuItem5,
            this.ptToolStripMenuItem6,
            this.ptToolStripMenuItem7,
            this.ptToolStripMenuItem8,
            this.ptToolStripMenuItem9,
            this.ptToolStripMenuItem10,
            this.ptToolStripMenuItem11,
            this.ptToolStripMenuItem12,
            this.ptToolStripMenuItem13,
            this.ptToolStripMenuItem14});
            this.defaultFontSizeToolStripMenuItem.Name = "defaultFontSizeToolStripMenuItem";
            this.defaultFontSizeToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.defaultFontSizeToolStripMenuItem.Text = "&Default Font Size";
            // 
            // ptToolStripMenuItem
            // 
            this.ptToolStripMenuItem.Name = "ptToolStripMenuItem";
            this.ptToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem.Text = "8 pt";
            this.ptToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem1
            // 
            this.ptToolStripMenuItem1.Name = "ptToolStripMenuItem1";
            this.ptToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem1.Text = "9 pt";
            this.ptToolStripMenuItem1.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(152, 22);
            this.toolStripMenuItem8.Text = "10 pt";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem2
            // 
            this.ptToolStripMenuItem2.Name = "ptToolStripMenuItem2";
            this.ptToolStripMenuItem2.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem2.Text = "11 pt";
            this.ptToolStripMenuItem2.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem3
            // 
            this.ptToolStripMenuItem3.Name = "ptToolStripMenuItem3";
            this.ptToolStripMenuItem3.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem3.Text = "12 pt";
            this.ptToolStripMenuItem3.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem4
            // 
            this.ptToolStripMenuItem4.Name = "ptToolStripMenuItem4";
            this.ptToolStripMenuItem4.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem4.Text = "14 pt";
            this.ptToolStripMenuItem4.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem5
            // 
            this.ptToolStripMenuItem5.Name = "ptToolStripMenuItem5";
            this.ptToolStripMenuItem5.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem5.Text = "16 pt";
            this.ptToolStripMenuItem5.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem6
            // 
            this.ptToolStripMenuItem6.Name = "ptToolStripMenuItem6";
            this.ptToolStripMenuItem6.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem6.Text = "18 pt";
            this.ptToolStripMenuItem6.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem7
            // 
            this.ptToolStripMenuItem7.Name = "ptToolStripMenuItem7";
            this.ptToolStripMenuItem7.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem7.Text = "20 pt";
            this.ptToolStripMenuItem7.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem8
            // 
            this.ptToolStripMenuItem8.Name = "ptToolStripMenuItem8";
            this.ptToolStripMenuItem8.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem8.Text = "24 pt";
            this.ptToolStripMenuItem8.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem9
            // 
            this.ptToolStripMenuItem9.Name = "ptToolStripMenuItem9";
            this.ptToolStripMenuItem9.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem9.Text = "28 pt";
            this.ptToolStripMenuItem9.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem10
            // 
            this.ptToolStripMenuItem10.Name = "ptToolStripMenuItem10";
            this.ptToolStripMenuItem10.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem10.Text = "32 pt";
            this.ptToolStripMenuItem10.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem11
            // 
            this.ptToolStripMenuItem11.Name = "ptToolStripMenuItem11";
            this.ptToolStripMenuItem11.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem11.Text = "36 pt";
            this.ptToolStripMenuItem11.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem12
            // 
            this.ptToolStripMenuItem12.Name = "ptToolStripMenuItem12";
            this.ptToolStripMenuItem12.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem12.Text = "40 pt";
            this.ptToolStripMenuItem12.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem13
            // 
            this.ptToolStripMenuItem13.Name = "ptToolStripMenuItem13";
            this.ptToolStripMenuItem13.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem13.Text = "48 pt";
            this.ptToolStripMenuItem13.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // ptToolStripMenuItem14
            // 
            this.ptToolStripMenuItem14.Name = "ptToolStripMenuItem14";
            this.ptToolStripMenuItem14.Size = new System.Drawing.Size(152, 22);
            this.ptToolStripMenuItem14.Text = "72 pt";
            this.ptToolStripMenuItem14.Click += new System.EventHandler(this.ToolStripMenuItemDefaultFontSize_Click);
            // 
            // lockAllControlsToolStripMenuItem
            // 
            this.lockAllControlsToolStripMenuItem.Name = "lockAllControlsToolStripMenuItem";
            this.lockAllControlsToolStripMenuItem.Size = new System.Drawing.Size(198, 22);
            this.lockAllControlsToolStripMenuItem.Text = "&Lock All Controls";
            this.lockAllControlsToolStripMenuItem.ToolTipText = "Lock All Controls";
            this.lockAllControlsToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonLockAll_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.toolStripSeparator5,
            this.supportToolStripMenuItem,
            this.checkForUpdateToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(188, 6);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableLoggingToolStripMenuItem,
            this.reportProblemToolStripMenuItem});
            this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
            this.supportToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.supportToolStripMenuItem.Text = "&Problem Reporting";
            // 
            // enableLoggingToolStripMenuItem
            // 
            this.enableLoggingToolStripMenuItem.Name = "enableLoggingToolStripMenuItem";
            this.enableLoggingToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.enableLoggingToolStripMenuItem.Text = "&Logging";
            this.enableLoggingToolStripMenuItem.Click += new System.EventHandler(this.enableLoggingToolStripMenuItem_Click);
            // 
            // reportProblemToolStripMenuItem
            // 
            this.reportProblemToolStripMenuItem.Name = "reportProblemToolStripMenuItem";
            this.reportProblemToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.reportProblemToolStripMenuItem.Text = "&Report Problem...";
            this.reportProblemToolStripMenuItem.Click += new System.EventHandler(this.reportProblemToolStripMenuItem_Click);
            // 
            // checkForUpdateToolStripMenuItem
            // 
            this.checkForUpdateToolStripMenuItem.Name = "checkForUpdateToolStripMenuItem";
            this.checkForUpdateToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.checkForUpdateToolStripMenuItem.Text = "&Check for Update...";
            this.checkForUpdateToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdateToolStripMenuItem_Click);
            // 
            // toolStripEditTemplateTools
            // 
            this.toolStripEditTemplateTools.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripEditTemplateTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDelete,
            this.toolStripButtonLockAll,
            this.toolStripButtonLock,
            this.toolStripSeparator4,
            this.toolStripButtonResetSize,
            this.toolStripButtonResetPosition});
            this.toolStripEditTemplateTools.Location = new System.Drawing.Point(136, 25);
            this.toolStripEditTemplateTools.Name = "toolStripEditTemplateTools";
            this.toolStripEditTemplateTools.Size = new System.Drawing.Size(58, 25);
            this.toolStripEditTemplateTools.TabIndex = 3;
            this.toolStripEditTemplateTools.Text = "Edit Template Tools";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Enabled = false;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.Text = "Delete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripButtonLockAll
            // 
            this.toolStripButtonLockAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLockAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLockAll.Image")));
            this.toolStripButtonLockAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonLockAll.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.toolStripButtonLockAll.Name = "toolStripButtonLockAll";
            this.toolStripButtonLockAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLockAll.Text = "Lock All Controls";
            this.toolStripButtonLockAll.Click += new System.EventHandler(this.toolStripButtonLockAll_Click);
            // 
            // toolStripButtonLock
            // 
            this.toolStripButtonLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLock.Enabled = false;
            this.toolStripButtonLock.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLock.Image")));
            this.toolStripButtonLock.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.toolStripButtonLock.Name = "toolStripButtonLock";
            this.toolStripButtonLock.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLock.Text = "Lock Field";
            this.toolStripButtonLock.Visible = false;
            this.toolStripButtonLock.Click += new System.EventHandler(this.toolStripButtonLock_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator4.Visible = false;
            // 
            // toolStripButtonResetSize
            // 
            this.toolStripButtonResetSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonResetSize.Enabled = false;
            this.toolStripButtonResetSize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetSize.Image")));
            this.toolStripButtonResetSize.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.toolStripButtonResetSize.Name = "toolStripButtonResetSize";
            this.toolStripButtonResetSize.Size = new System.Drawing.Size(70, 22);
            this.toolStripButtonResetSize.Text = "Reset Size";
            this.toolStripButtonResetSize.Visible = false;
            this.toolStripButtonResetSize.Click += new System.EventHandler(this.toolStripButtonRestoreSize_Click);
            // 
            // toolStripButtonResetPosition
            // 
            this.toolStripButtonResetPosition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonResetPosition.Enabled = false;
            this.toolStripButtonResetPosition.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonResetPosition.Image")));
            this.toolStripButtonResetPosition.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonResetPosition.Name = "toolStripButtonResetPosition";
            this.toolStripButtonResetPosition.Size = new System.Drawing.Size(92, 22);
            this.toolStripButtonResetPosition.Text = "Reset Position";
            this.toolStripButtonResetPosition.Visible = false;
            this.toolStripButtonResetPosition.Click += new System.EventHandler(this.toolStripButtonResetPosition_Click);
            // 
            // dlgPrint
            // 
            this.dlgPrint.AllowCurrentPage = true;
            this.dlgPrint.AllowSomePages = true;
            this.dlgPrint.UseEXDialog = true;
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel4,
            this.toolStripComboBoxZoom,
            this.toolStripLabel2_new,
            this.toolStripComboBoxFontSizeNew,
            this.toolStripSeparator6,
            this.toolStripSeparator7,
            this.toolStripSeparator2,
            this.toolStripButtonAutoDetectAllFields,
            this.toolLookForControlsUnderMouse,
            this.toolAddBox});
            this.toolStripMain.Location = new System.Drawing.Point(3, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(729, 25);
            this.toolStripMain.TabIndex = 13;
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(42, 21);
            this.toolStripLabel4.Text = "Zoom:";
            // 
            // toolStripComboBoxZoom
            // 
            this.toolStripComboBoxZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxZoom.Items.AddRange(new object[] {
            "150%",
            "100%",
            "80%",
            "50%",
            "Fit Width",
            "Fit Height"});
            this.toolStripComboBoxZoom.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.toolStripComboBoxZoom.Name = "toolStripComboBoxZoom";
            this.toolStripComboBoxZoom.Size = new System.Drawing.Size(80, 25);
            this.toolStripComboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxZoom_SelectedIndexChanged);
            // 
            // toolStripLabel2_new
            // 
            this.toolStripLabel2_new.Margin = new System.Windows.Forms.Padding(20, 2, 0, 2);
            this.toolStripLabel2_new.Name = "toolStripLabel2_new";
            this.toolStripLabel2_new.Size = new System.Drawing.Size(105, 21);
            this.toolStripLabel2_new.Text = "Default Font Size:";
            // 
            // toolStripComboBoxFontSizeNew
            // 
            this.toolStripComboBoxFontSizeNew.DropDownHeight = 300;
            this.toolStripComboBoxFontSizeNew.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFontSizeNew.DropDownWidth = 60;
            this.toolStripComboBoxFontSizeNew.IntegralHeight = false;
            this.toolStripComboBoxFontSizeNew.Name = "toolStripComboBoxFontSizeNew";
            this.toolStripComboBoxFontSizeNew.Size = new System.Drawing.Size(75, 25);
            this.toolStripComboBoxFontSizeNew.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFontSize_SelectedIndexChanged);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonAutoDetectAllFields
            // 
            this.toolStripButtonAutoDetectAllFields.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonAutoDetectAllFields.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonAutoDetectAllFields.Image")));
            this.toolStripButtonAutoDetectAllFields.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAutoDetectAllFields.Name = "toolStripButtonAutoDetectAllFields";
            this.toolStripButtonAutoDetectAllFields.Size = new System.Drawing.Size(131, 22);
            this.toolStripButtonAutoDetectAllFields.Text = "Auto Detect All Fields";
            this.toolStripButtonAutoDetectAllFields.ToolTipText = "Automatically determine all fields on current page.";
            this.toolStripButtonAutoDetectAllFields.Click += new System.EventHandler(this.toolStripButtonAutoDetectAllFields_Click);
            // 
            // toolLookForControlsUnderMouse
            // 
            this.toolLookForControlsUnderMouse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolLookForControlsUnderMouse.Image = ((System.Drawing.Image)(resources.GetObject("toolLookForControlsUnderMouse.Image")));
            this.toolLookForControlsUnderMouse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolLookForControlsUnderMouse.Name = "toolLookForControlsUnderMouse";
            this.toolLookForControlsUnderMouse.Size = new System.Drawing.Size(186, 22);
            this.toolLookForControlsUnderMouse.Text = "Look For Controls Under Mouse";
            this.toolLookForControlsUnderMouse.Click += new System.EventHandler(this.toolLookForControlsUnderMouse_Click);
            // 
            // toolAddBox
            // 
            this.toolAddBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolAddBox.Image = ((System.Drawing.Image)(resources.GetObject("toolAddBox.Image")));
            this.toolAddBox.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolAddBox.Name = "toolAddBox";
            this.toolAddBox.Size = new System.Drawing.Size(57, 22);
            this.toolAddBox.Text = "Add Box";
            this.toolAddBox.Click += new System.EventHandler(this.toolAddBox_Click);
            // 
            // mainContainer
            // 
            // 
            // mainContainer.ContentPanel
            // 
            this.mainContainer.ContentPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.mainContainer.ContentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mainContainer.ContentPanel.Controls.Add(this.splitContainerMainWindow);
            this.mainContainer.ContentPanel.Size = new System.Drawing.Size(1052, 366);
            this.mainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainContainer.Location = new System.Drawing.Point(0, 24);
            this.mainContainer.Name = "mainContainer";
            this.mainContainer.Size = new System.Drawing.Size(1052, 416);
            this.mainContainer.TabIndex = 16;
            this.mainContainer.Text = "toolStripContainer1";
            // 
            // mainContainer.TopToolStripPanel
            // 
            this.mainContainer.TopToolStripPanel.Controls.Add(this.toolStripMain);
            this.mainContainer.TopToolStripPanel.Controls.Add(this.toolStripFile);
            this.mainContainer.TopToolStripPanel.Controls.Add(this.toolStripEditTemplateTools);
            // 
            // splitContainerMainWindow
            // 
            this.splitContainerMainWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMainWindow.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMainWindow.IsSplitterFixed = true;
            this.splitContainerMainWindow.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMainWindow.Name = "splitContainerMainWindow";
            // 
            // splitContainerMainWindow.Panel1
            // 
            this.splitContainerMainWindow.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerMainWindow.Panel1.Controls.Add(this.panelLeft);
            this.splitContainerMainWindow.Size = new System.Drawing.Size(1048, 362);
            this.splitContainerMainWindow.SplitterDistance = 210;
            this.splitContainerMainWindow.SplitterWidth = 1;
            this.splitContainerMainWindow.TabIndex = 0;
            this.splitContainerMainWindow.TabStop = false;
            this.splitContainerMainWindow.Visible = false;
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.panelPagesList);
            this.panelLeft.Controls.Add(this.panelFieldProperties);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(210, 362);
            this.panelLeft.TabIndex = 0;
            // 
            // panelPagesList
            // 
            this.panelPagesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPagesList.BackColor = System.Drawing.SystemColors.Window;
            this.panelPagesList.Controls.Add(this.panelPagesListBox);
            this.panelPagesList.Controls.Add(this.panelPagesHeader);
            this.panelPagesList.Location = new System.Drawing.Point(0, 101);
            this.panelPagesList.Name = "panelPagesList";
            this.panelPagesList.Size = new System.Drawing.Size(210, 257);
            this.panelPagesList.TabIndex = 2;
            // 
            // panelPagesListBox
            // 
            this.panelPagesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPagesListBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelPagesListBox.Controls.Add(this.lbPages);
            this.panelPagesListBox.Location = new System.Drawing.Point(0, 18);
            this.panelPagesListBox.Name = "panelPagesListBox";
            this.panelPagesListBox.Size = new System.Drawing.Size(210, 239);
            this.panelPagesListBox.TabIndex = 2;
            // 
            // lbPages
            // 
            this.lbPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPages.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbPages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIcon,
            this.columnHeaderText});
            this.lbPages.FullRowSelect = true;
            this.lbPages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lbPages.HideSelection = false;
            this.lbPages.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.lbPages.Location = new System.Drawing.Point(0, 1);
            this.lbPages.MultiSelect = false;
            this.lbPages.Name = "lbPages";
            this.lbPages.Size = new System.Drawing.Size(206, 235);
            this.lbPages.SmallImageList = this.imageListPageIcon;
            this.lbPages.TabIndex = 2;
            this.lbPages.UseCompatibleStateImageBehavior = false;
            this.lbPages.View = System.Windows.Forms.View.Details;
            this.lbPages.SelectedIndexChanged += new System.EventHandler(this.lbPages_SelectedIndexChanged);
            // 
            // columnHeaderIcon
            // 
            this.columnHeaderIcon.Width = 22;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Width = 160;
            // 
            // imageListPageIcon
            // 
            this.imageListPageIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPageIcon.ImageStream")));
            this.imageListPageIcon.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
            this.imageListPageIcon.Images.SetKeyName(0, "page.bmp");
            // 
            // panelPagesHeader
            // 
            this.panelPagesHeader.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panelPagesHeader.Controls.Add(this.label2);
            this.panelPagesHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPagesHeader.Location = new System.Drawing.Point(0, 0);
            this.panelPagesHeader.Name = "panelPagesHeader";
            this.panelPagesHeader.Size = new System.Drawing.Size(210, 18);
            this.panelPagesHeader.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(5, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Pages";
            // 
            // panelFieldProperties
            // 
            this.panelFieldProperties.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelFieldProperties.Controls.Add(this.toolStripAlignment);
            this.panelFieldProperties.Controls.Add(this.toolStripType);
            this.panelFieldProperties.Controls.Add(this.toolStripFontSize);
            this.panelFieldProperties.Controls.Add(this.panel1);
            this.panelFieldProperties.Location = new System.Drawing.Point(0, 0);
            this.panelFieldProperties.Name = "panelFieldProperties";
            this.panelFieldProperties.Size = new System.Drawing.Size(210, 95);
            this.panelFieldProperties.TabIndex = 1;
            // 
            // toolStripAlignment
            // 
            this.toolStripAlignment.AutoSize = false;
            this.toolStripAlignment.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripAlignment.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAlignment.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLeftNew,
            this.toolStripButtonCenterNew,
            this.toolStripButtonRightNew,
            this.toolStripButtonVAlignTop,
            this.toolStripButtonVAlignMiddle,
            this.toolStripButtonVAlignBottom});
            this.toolStripAlignment.Location = new System.Drawing.Point(-2, 70);
            this.toolStripAlignment.Name = "toolStripAlignment";
            this.toolStripAlignment.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripAlignment.Size = new System.Drawing.Size(224, 25);
            this.toolStripAlignment.TabIndex = 3;
            // 
            // toolStripButtonLeftNew
            // 
            this.toolStripButtonLeftNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLeftNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLeftNew.Image")));
            this.toolStripButtonLeftNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLeftNew.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripButtonLeftNew.Name = "toolStripButtonLeftNew";
            this.toolStripButtonLeftNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonLeftNew.Text = "Left";
            this.toolStripButtonLeftNew.Click += new System.EventHandler(this.toolStripButtonLeft_Click);
            // 
            // toolStripButtonCenterNew
            // 
            this.toolStripButtonCenterNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCenterNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCenterNew.Image")));
            this.toolStripButtonCenterNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCenterNew.Name = "toolStripButtonCenterNew";
            this.toolStripButtonCenterNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonCenterNew.Text = "Center";
            this.toolStripButtonCenterNew.Click += new System.EventHandler(this.toolStripButtonCenter_Click);
            // 
            // toolStripButtonRightNew
            // 
            this.toolStripButtonRightNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRightNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRightNew.Image")));
            this.toolStripButtonRightNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRightNew.Name = "toolStripButtonRightNew";
            this.toolStripButtonRightNew.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonRightNew.Text = "Right";
            this.toolStripButtonRightNew.Click += new System.EventHandler(this.toolStripButtonRight_Click);
            // 
            // toolStripButtonVAlignTop
            // 
            this.toolStripButtonVAlignTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonVAlignTop.Image")));
            this.toolStripButtonVAlignTop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonVAlignTop.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonVAlignTop.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.toolStripButtonVAlignTop.Name = "toolStripButtonVAlignTop";
            this.toolStripButtonVAlignTop.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonVAlignTop.Text = "Top";
            this.toolStripButtonVAlignTop.Click += new System.EventHandler(this.toolStripButtonVAlignTop_Click);
            // 
            // toolStripButtonVAlignMiddle
            // 
            this.toolStripButtonVAlignMiddle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonVAlignMiddle.Image")));
            this.toolStripButtonVAlignMiddle.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonVAlignMiddle.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonVAlignMiddle.Name = "toolStripButtonVAlignMiddle";
            this.toolStripButtonVAlignMiddle.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonVAlignMiddle.Text = "Middle";
            this.toolStripButtonVAlignMiddle.Click += new System.EventHandler(this.toolStripButtonVAlignMiddle_Click);
            // 
            // toolStripButtonVAlignBottom
            // 
            this.toolStripButtonVAlignBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonVAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonVAlignBottom.Image")));
            this.toolStripButtonVAlignBottom.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonVAlignBottom.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripButtonVAlignBottom.Name = "toolStripButtonVAlignBottom";
            this.toolStripButtonVAlignBottom.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonVAlignBottom.Text = "Bottom";
            this.toolStripButtonVAlignBottom.Click += new System.EventHandler(this.toolStripButtonVAlignBottom_Click);
            // 
            // toolStripType
            // 
            this.toolStripType.AutoSize = false;
            this.toolStripType.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripType.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel6,
            this.toolStripComboBoxTextBoxTypeNew});
            this.toolStripType.Location = new System.Drawing.Point(-7, 44);
            this.toolStripType.Name = "toolStripType";
            this.toolStripType.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripType.Size = new System.Drawing.Size(224, 25);
            this.toolStripType.TabIndex = 2;
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Margin = new System.Windows.Forms.Padding(34, 2, 0, 2);
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(38, 21);
            this.toolStripLabel6.Text = "Type:";
            // 
            // toolStripComboBoxTextBoxTypeNew
            // 
            this.toolStripComboBoxTextBoxTypeNew.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxTextBoxTypeNew.Items.AddRange(new object[] {
            "Auto",
            "Single Line",
            "Multi Line"});
            this.toolStripComboBoxTextBoxTypeNew.Name = "toolStripComboBoxTextBoxTypeNew";
            this.toolStripComboBoxTextBoxTypeNew.Size = new System.Drawing.Size(90, 25);
            this.toolStripComboBoxTextBoxTypeNew.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxTextBoxType_SelectedIndexChanged);
            // 
            // toolStripFontSize
            // 
            this.toolStripFontSize.AutoSize = false;
            this.toolStripFontSize.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFontSize.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripFontSize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel5,
            this.toolStripComboBoxFontSizeOfControlNew});
            this.toolStripFontSize.Location = new System.Drawing.Point(-5, 18);
            this.toolStripFontSize.Name = "toolStripFontSize";
            this.toolStripFontSize.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripFontSize.Size = new System.Drawing.Size(224, 25);
            this.toolStripFontSize.TabIndex = 1;
            // 
            // toolStripLabel5
            // 
            this.toolStripLabel5.Margin = new System.Windows.Forms.Padding(30, 2, 0, 2);
            this.toolStripLabel5.Name = "toolStripLabel5";
            this.toolStripLabel5.Size = new System.Drawing.Size(61, 21);
            this.toolStripLabel5.Text = "Font Size:";
            // 
            // toolStripComboBoxFontSizeOfControlNew
            // 
            this.toolStripComboBoxFontSizeOfControlNew.DropDownHeight = 300;
            this.toolStripComboBoxFontSizeOfControlNew.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxFontSizeOfControlNew.DropDownWidth = 75;
            this.toolStripComboBoxFontSizeOfControlNew.IntegralHeight = false;
            this.toolStripComboBoxFontSizeOfControlNew.Name = "toolStripComboBoxFontSizeOfControlNew";
            this.toolStripComboBoxFontSizeOfControlNew.Size = new System.Drawing.Size(75, 25);
            this.toolStripComboBoxFontSizeOfControlNew.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFontSizeOfControl_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(210, 18);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(5, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Field Properties";
            // 
            // toolStripFile
            // 
            this.toolStripFile.CanOverflow = false;
            this.toolStripFile.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonOpen,
            this.toolStripButtonSave1,
            this.toolStripButtonPrint1,
            this.toolStripSeparator3,
            this.toolStripButtonPageUp,
            this.toolStripButtonPageDown});
            this.toolStripFile.Location = new System.Drawing.Point(3, 25);
            this.toolStripFile.Name = "toolStripFile";
            this.toolStripFile.Size = new System.Drawing.Size(133, 25);
            this.toolStripFile.TabIndex = 16;
            this.toolStripFile.Text = "+";
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonOpen.Image")));
            this.toolStripButtonOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonOpen.Text = "Open";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
            // 
            // toolStripButtonSave1
            // 
            this.toolStripButtonSave1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSave1.Image")));
            this.toolStripButtonSave1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonSave1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave1.Name = "toolStripButtonSave1";
            this.toolStripButtonSave1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonSave1.Text = "Save as..";
            this.toolStripButtonSave1.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonPrint1
            // 
            this.toolStripButtonPrint1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrint1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPrint1.Image")));
            this.toolStripButtonPrint1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonPrint1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrint1.Name = "toolStripButtonPrint1";
            this.toolStripButtonPrint1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPrint1.Text = "Print";
            this.toolStripButtonPrint1.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonPageUp
            // 
            this.toolStripButtonPageUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPageUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPageUp.Image")));
            this.toolStripButtonPageUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonPageUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPageUp.Name = "toolStripButtonPageUp";
            this.toolStripButtonPageUp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPageUp.Text = "Page Up";
            this.toolStripButtonPageUp.ToolTipText = "PageUp";
            this.toolStripButtonPageUp.Click += new System.EventHandler(this.toolStripButtonPageUp_Click);
            // 
            // toolStripButtonPageDown
            // 
            this.toolStripButtonPageDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPageDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPageDown.Image")));
            this.toolStripButtonPageDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonPageDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPageDown.Name = "toolStripButtonPageDown";
            this.toolStripButtonPageDown.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonPageDown.Text = "Page Down";
            this.toolStripButtonPageDown.Click += new System.EventHandler(this.toolStripButtonPageDown_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(195, 6);
            // 
            // autoDetectOnLoadToolStripMenuItem
            // 
            this.autoDetectOnLoadToolStripMenuItem.Checked = true;
            this.autoDetectOnLoadToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoDetectOnLoadToolStripMenuItem.Name = "autoDetectOnLoadToolStripMenuItem";
            this.autoDetectOnLoadToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.autoDetectOnLoadToolStripMenuItem.Text = "Auto Detect On Load";
            this.autoDetectOnLoadToolStripMenuItem.Click += new System.EventHandler(this.autoDetectOnLoadToolStripMenuItem_Click);
            // 
            // Main
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1052, 440);
            this.Controls.Add(this.mainContainer);
            this.Controls.Add(this.menuMainMenu);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuMainMenu;
            this.Name = "Main";
            this.Text = "Taltebex PDF Form Filler";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Deactivate += new System.EventHandler(this.Main_Deactivate);
            this.Load += new System.EventHandler(this.Main_Load);
            this.Activated += new System.EventHandler(this.Main_Activated);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Main_DragDrop);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Main_DragEnter);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Main_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.menuMainMenu.ResumeLayout(false);
            this.menuMainMenu.PerformLayout();
            this.toolStripEditTemplateTools.ResumeLayout(false);
            this.toolStripEditTemplateTools.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.mainContainer.ContentPanel.ResumeLayout(false);
            this.mainContainer.TopToolStripPanel.ResumeLayout(false);
            this.mainContainer.TopToolStripPanel.PerformLayout();
            this.mainContainer.ResumeLayout(false);
            this.mainContainer.PerformLayout();
            this.splitContainerMainWindow.Panel1.ResumeLayout(false);
            this.splitContainerMainWindow.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelPagesList.ResumeLayout(false);
            this.panelPagesListBox.ResumeLayout(false);
            this.panelPagesHeader.ResumeLayout(false);
            this.panelFieldProperties.ResumeLayout(false);
            this.toolStripAlignment.ResumeLayout(false);
            this.toolStripAlignment.PerformLayout();
            this.toolStripType.ResumeLayout(false);
            this.toolStripType.PerformLayout();
            this.toolStripFontSize.ResumeLayout(false);
            this.toolStripFontSize.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.toolStripFile.ResumeLayout(false);
            this.toolStripFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuMainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripEditTemplateTools;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.PrintDialog dlgPrint;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mruToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxZoom;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetSize;
        private System.Windows.Forms.ToolStripButton toolStripButtonLock;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetPosition;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripContainer mainContainer;
        private System.Windows.Forms.ToolStripButton toolStripButtonLockAll;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStrip toolStripFile;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrint1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2_new;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFontSizeNew;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletecontrolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetPositionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem150p;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem100p;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem80p;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem50;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemfitWidth;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemfitHeight;
        private System.Windows.Forms.ToolStripMenuItem defaultFontSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem lockAllControlsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem ptToolStripMenuItem14;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelFieldProperties;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStrip toolStripFontSize;
        private System.Windows.Forms.ToolStripLabel toolStripLabel5;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxFontSizeOfControlNew;
        private System.Windows.Forms.ToolStrip toolStripType;
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        private System.Windows.Forms.ToolStrip toolStripAlignment;
        private System.Windows.Forms.ToolStripButton toolStripButtonLeftNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonCenterNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonRightNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonVAlignTop;
        private System.Windows.Forms.ToolStripButton toolStripButtonVAlignMiddle;
        private System.Windows.Forms.ToolStripButton toolStripButtonVAlignBottom;
        private System.Windows.Forms.Panel panelPagesList;
        private System.Windows.Forms.Panel panelPagesHeader;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColumnHeader columnHeaderIcon;
        private System.Windows.Forms.ColumnHeader columnHeaderText;
        private System.Windows.Forms.ImageList imageListPageIcon;
        public System.Windows.Forms.ListView lbPages;
        public System.Windows.Forms.ToolStripComboBox toolStripComboBoxTextBoxTypeNew;
        public System.Windows.Forms.SplitContainer splitContainerMainWindow;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.Panel panelPagesListBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonAutoDetectAllFields;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageUp;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableLoggingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportProblemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        public System.Windows.Forms.ToolStripButton toolLookForControlsUnderMouse;
        private System.Windows.Forms.ToolStripButton toolAddBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem autoDetectOnLoadToolStripMenuItem;
    }
}
