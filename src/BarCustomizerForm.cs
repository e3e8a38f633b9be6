/*
 * Runs the modal customize window for a BarManager, with three tabs: toolbars and popup menus,
 * commands grouped by category, and the details of one command link. Each tab has a list on the
 * left and a property grid on the right, and the list selection handlers push the selected object
 * into the grid. Edits go straight into the manager's collections. The affected list is then
 * rebuilt by a Populate method, which restores a selection by index or by Tag, and most edits also
 * request a Layout process pass. Standard commands are created only when their keys are missing.
 * Closing copies each toolbar's links into its default links and ends customize mode.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Text;
using QuaneniaSoftware.UIStudio.Bar;
using QuaneniaSoftware.Products.UIStudio.Bar;

/// <summary>
/// Every tab edits barManager directly, and each list keeps the edited objects in its items, so the
/// lists must be rebuilt after any change to the manager's collections.
/// </summary>
internal class BarCustomizerForm : System.Windows.Forms.Form {
    /// <summary>
    /// The manager whose commands, toolbars and popup menus all tabs edit; it is set once in the
    /// constructor.
    /// </summary>
    private QuaneniaSoftware.UIStudio.Bar.BarManager barManager;
    /// <summary>
    /// In this code it is only stored here and returned by GetComponentChangeService.
    /// </summary>
    private System.ComponentModel.Design.IComponentChangeService changeService;
    /// <summary>
    /// Holds the last assembly chosen in CommandTypeDialog, together with typeName. Both start null
    /// and are passed into the next dialog, so it opens on the previous choice.
    /// </summary>
    private string assemblyName;
    private string typeName;
    private Button closeButton;
    private TabControl tabControl;
    private TabPage commandsTabPage;
    private Button deleteCommandButton;
    private Button newCommandButton;
    private ComboBox categoryComboBox;
    private ObjectPropertyGrid commandPropertyGrid;
    private TabPage commandLinkTabPage;
    private Label linkTypeValueLabel;
    private Label linkTypeLabel;
    private ObjectPropertyGrid commandLinkPropertyGrid;
    private BarCommandListBox commandListBox;
    private Label commandLinkInstructionsLabel;
    private Label commandsInstructionsLabel;
    private Label commandImageLabel;
    /// <summary>
    /// Holds at most one 16x16 icon, the one ShowLinkDetails shows for the current link; the image
    /// is replaced rather than appended.
    /// </summary>
    private ImageList imageList;
    private Label commandNameLabel;
    private LinkLabel createStandardCommandsLinkLabel;
    private LinkLabel commandNameLinkLabel;
    private ColumnHeader nameColumnHeader;
    private ColumnHeader typeColumnHeader;
    private ListView toolbarListView;
    private LinkLabel resetToolbarLinkLabel;
    private Button deleteToolbarButton;
    private Button newToolbarButton;
    private ObjectPropertyGrid toolbarPropertyGrid;
    private TabPage toolbarsTabPage;
    private Label commandTypeLabel;
    private Label commandTypeValueLabel;
    private LinkLabel editCommandTypeLinkLabel;
    /// <summary>
    /// Owns the image list, so Dispose releases it along with the container.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// InitializeComponent must run first because it creates the controls. The list box and
    /// InitializeForm both read the manager, so the assignments sit between the two calls.
    /// </summary>
    public BarCustomizerForm(IComponentChangeService changeService, BarManager barManager) {
        this.InitializeComponent();
        this.changeService = changeService;
        this.barManager = barManager;
        this.commandListBox.BarManager = barManager;
        this.InitializeForm();
    }

    /// <summary>
    /// Releases the designer container, and with it the image list, only on an explicit dispose;
    /// the base form then disposes the controls.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (this.components != null) {
                this.components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Close is both the accept and the cancel button. The toolbar list sorts ascending by text, so
    /// every list index used elsewhere is a sorted position, not a position in the manager's
    /// collections.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.closeButton = new System.Windows.Forms.Button();
        this.tabControl = new System.Windows.Forms.TabControl();
        this.toolbarsTabPage = new System.Windows.Forms.TabPage();
        this.toolbarListView = new System.Windows.Forms.ListView();
        this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
        this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
        this.resetToolbarLinkLabel = new System.Windows.Forms.LinkLabel();
        this.toolbarPropertyGrid = new ObjectPropertyGrid();
        this.deleteToolbarButton = new System.Windows.Forms.Button();
        this.newToolbarButton = new System.Windows.Forms.Button();
        this.commandsTabPage = new System.Windows.Forms.TabPage();
        this.commandTypeValueLabel = new System.Windows.Forms.Label();
        this.editCommandTypeLinkLabel = new System.Windows.Forms.LinkLabel();
        this.commandTypeLabel = new System.Windows.Forms.Label();
        this.commandListBox = new QuaneniaSoftware.UIStudio.Bar.BarCommandListBox();
        this.createStandardCommandsLinkLabel = new System.Windows.Forms.LinkLabel();
        this.commandsInstructionsLabel = new System.Windows.Forms.Label();
        this.deleteCommandButton = new System.Windows.Forms.Button();
        this.newCommandButton = new System.Windows.Forms.Button();
        this.categoryComboBox = new System.Windows.Forms.ComboBox();
        this.commandPropertyGrid = new ObjectPropertyGrid();
        this.commandLinkTabPage = new System.Windows.Forms.TabPage();
        this.commandNameLinkLabel = new System.Windows.Forms.LinkLabel();
        this.commandNameLabel = new System.Windows.Forms.Label();
        this.commandImageLabel = new System.Windows.Forms.Label();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.commandLinkInstructionsLabel = new System.Windows.Forms.Label();
        this.linkTypeValueLabel = new System.Windows.Forms.Label();
        this.linkTypeLabel = new System.Windows.Forms.Label();
        this.commandLinkPropertyGrid = new ObjectPropertyGrid();
        this.tabControl.SuspendLayout();
        this.toolbarsTabPage.SuspendLayout();
        this.commandsTabPage.SuspendLayout();
        this.commandLinkTabPage.SuspendLayout();
        this.SuspendLayout();
        // 
        // closeButton
        // 
        this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.closeButton.Location = new System.Drawing.Point(508, 441);
        this.closeButton.Name = "buttonClose";
        this.closeButton.TabIndex = 0;
        this.closeButton.Text = "&Close";
        this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
        // 
        // tabControl
        // 
        this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.toolbarsTabPage,
            this.commandsTabPage,
            this.commandLinkTabPage});
        this.tabControl.Location = new System.Drawing.Point(7, 7);
        this.tabControl.Name = "tabCustomize";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(576, 426);
        this.tabControl.TabIndex = 2;
        // 
        // toolbarsTabPage
        // 
        this.toolbarsTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.toolbarListView,
            this.resetToolbarLinkLabel,
            this.toolbarPropertyGrid,
            this.deleteToolbarButton,
            this.newToolbarButton});
        this.toolbarsTabPage.Location = new System.Drawing.Point(4, 22);
        this.toolbarsTabPage.Name = "pageToolbars";
        this.toolbarsTabPage.Size = new System.Drawing.Size(568, 400);
        this.toolbarsTabPage.TabIndex = 0;
        this.toolbarsTabPage.Text = "Toolbars";
        // 
        // toolbarListView
        // 
        this.toolbarListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        this.toolbarListView.CheckBoxes = true;
        this.toolbarListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.typeColumnHeader});
        this.toolbarListView.FullRowSelect = true;
        this.toolbarListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        this.toolbarListView.HideSelection = false;
        this.toolbarListView.Location = new System.Drawing.Point(8, 8);
        this.toolbarListView.MultiSelect = false;
        this.toolbarListView.Name = "listViewToolbars";
        this.toolbarListView.Size = new System.Drawing.Size(192, 320);
        this.toolbarListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.toolbarListView.TabIndex = 1;
        this.toolbarListView.View = System.Windows.Forms.View.Details;
        this.toolbarListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolbarListView_KeyDown);
        this.toolbarListView.SelectedIndexChanged += new System.EventHandler(this.toolbarListView_SelectedIndexChanged);
        this.toolbarListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.toolbarListView_ItemCheck);
        // 
        // nameColumnHeader
        // 
        this.nameColumnHeader.Text = "Bar";
        this.nameColumnHeader.Width = 108;
        // 
        // typeColumnHeader
        // 
        this.typeColumnHeader.Text = "Type";
        this.typeColumnHeader.Width = 80;
        // 
        // resetToolbarLinkLabel
        // 
        this.resetToolbarLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.resetToolbarLinkLabel.Enabled = false;
        this.resetToolbarLinkLabel.Location = new System.Drawing.Point(16, 360);
        this.resetToolbarLinkLabel.Name = "linkLabelCustomizationDelete";
        this.resetToolbarLinkLabel.Size = new System.Drawing.Size(176, 32);
        this.resetToolbarLinkLabel.TabIndex = 4;
        this.resetToolbarLinkLabel.TabStop = true;
        this.resetToolbarLinkLabel.Text = "Reset this Toolbar to its Default Commands and Layout";
        this.resetToolbarLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.resetToolbarLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.resetToolbarLinkLabel_LinkClicked);
        // 
        // toolbarPropertyGrid
        // 
        this.toolbarPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.toolbarPropertyGrid.CommandsVisibleIfAvailable = true;
        this.toolbarPropertyGrid.HelpVisible = false;
        this.toolbarPropertyGrid.LargeButtons = false;
        this.toolbarPropertyGrid.LineColor = SystemColors.ScrollBar;
        this.toolbarPropertyGrid.Location = new System.Drawing.Point(208, 9);
        this.toolbarPropertyGrid.Name = "propertyGridCustomizationProperties";
        this.toolbarPropertyGrid.Size = new System.Drawing.Size(352, 383);
        this.toolbarPropertyGrid.TabIndex = 5;
        this.toolbarPropertyGrid.Text = "Toolbar Properties";
        this.toolbarPropertyGrid.ToolbarVisible = false;
        this.toolbarPropertyGrid.ViewBackColor = SystemColors.Window;
        this.toolbarPropertyGrid.ViewForeColor = SystemColors.WindowText;
        this.toolbarPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.toolbarPropertyGrid_PropertyValueChanged);
        // 
        // deleteToolbarButton
        // 
        this.deleteToolbarButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.deleteToolbarButton.Enabled = false;
        this.deleteToolbarButton.Location = new System.Drawing.Point(88, 336);
        this.deleteToolbarButton.Name = "buttonCustomizationDelete";
        this.deleteToolbarButton.TabIndex = 3;
        this.deleteToolbarButton.Text = "Delete";
        this.deleteToolbarButton.Click += new System.EventHandler(this.deleteToolbarButton_Click);
        // 
        // newToolbarButton
        // 
        this.newToolbarButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.newToolbarButton.Location = new System.Drawing.Point(8, 336);
        this.newToolbarButton.Name = "buttonCustomizationNew";
        this.newToolbarButton.TabIndex = 2;
        this.newToolbarButton.Text = "New...";
        this.newToolbarButton.Click += new System.EventHandler(this.newToolbarButton_Click);
        // 
        // commandsTabPage
        // 
        this.commandsTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.commandTypeValueLabel,
            this.editCommandTypeLinkLabel,
            this.commandTypeLabel,
            this.commandListBox,
            this.createStandardCommandsLinkLabel,
            this.commandsInstructionsLabel,
            this.deleteCommandButton,
            this.newCommandButton,
            this.categoryComboBox,
            this.commandPropertyGrid});
        this.commandsTabPage.Location = new System.Drawing.Point(4, 22);
        this.commandsTabPage.Name = "pageCommands";
        this.commandsTabPage.Size = new System.Drawing.Size(568, 400);
        this.commandsTabPage.TabIndex = 1;
        this.commandsTabPage.Text = "Commands";
        // 
        // commandTypeValueLabel
        // 
        this.commandTypeValueLabel.AutoSize = true;
        this.commandTypeValueLabel.Location = new System.Drawing.Point(208, 52);
        this.commandTypeValueLabel.Name = "labelCommandTypeValue";
        this.commandTypeValueLabel.Size = new System.Drawing.Size(37, 13);
        this.commandTypeValueLabel.TabIndex = 13;
        this.commandTypeValueLabel.Text = "Unavailable";
        // 
        // editCommandTypeLinkLabel
        // 
        this.editCommandTypeLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.editCommandTypeLinkLabel.Enabled = false;
        this.editCommandTypeLinkLabel.Location = new System.Drawing.Point(364, 36);
        this.editCommandTypeLinkLabel.Name = "linkLabelEditCommand";
        this.editCommandTypeLinkLabel.Size = new System.Drawing.Size(192, 16);
        this.editCommandTypeLinkLabel.TabIndex = 11;
        this.editCommandTypeLinkLabel.TabStop = true;
        this.editCommandTypeLinkLabel.Text = "Edit Command...";
        this.editCommandTypeLinkLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        this.editCommandTypeLinkLabel.Visible = false;
        this.editCommandTypeLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.editCommandTypeLinkLabel_LinkClicked);
        // 
        // commandTypeLabel
        // 
        this.commandTypeLabel.AutoSize = true;
        this.commandTypeLabel.Location = new System.Drawing.Point(208, 36);
        this.commandTypeLabel.Name = "labelCommandText";
        this.commandTypeLabel.Size = new System.Drawing.Size(33, 13);
        this.commandTypeLabel.TabIndex = 12;
        this.commandTypeLabel.Text = "Text:";
        // 
        // commandListBox
        // 
        this.commandListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        this.commandListBox.BarManager = null;
        this.commandListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.commandListBox.ItemHeight = 22;
        this.commandListBox.Location = new System.Drawing.Point(8, 56);
        this.commandListBox.Name = "barCommandListBoxCommands";
        this.commandListBox.Size = new System.Drawing.Size(192, 268);
        this.commandListBox.TabIndex = 1;
        this.commandListBox.UseCommandName = true;
        this.commandListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.commandListBox_KeyDown);
        this.commandListBox.SelectedIndexChanged += new System.EventHandler(this.commandListBox_SelectedIndexChanged);
        // 
        // createStandardCommandsLinkLabel
        // 
        this.createStandardCommandsLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.createStandardCommandsLinkLabel.Location = new System.Drawing.Point(8, 368);
        this.createStandardCommandsLinkLabel.Name = "linkLabelResetAllCommands";
        this.createStandardCommandsLinkLabel.Size = new System.Drawing.Size(192, 23);
        this.createStandardCommandsLinkLabel.TabIndex = 10;
        this.createStandardCommandsLinkLabel.TabStop = true;
        this.createStandardCommandsLinkLabel.Text = "Reset All Changes";
        this.createStandardCommandsLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.createStandardCommandsLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.createStandardCommandsLinkLabel_LinkClicked);
        // 
        // commandsInstructionsLabel
        // 
        this.commandsInstructionsLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
        this.commandsInstructionsLabel.BackColor = SystemColors.ControlLight;
        this.commandsInstructionsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.commandsInstructionsLabel.Location = new System.Drawing.Point(8, 8);
        this.commandsInstructionsLabel.Name = "labelCommandsInstructions";
        this.commandsInstructionsLabel.Size = new System.Drawing.Size(552, 16);
        this.commandsInstructionsLabel.TabIndex = 11;
        this.commandsInstructionsLabel.Text = "You can drag the command icons onto any visible toolbar or menu to add the comman" +
            "d. If you have no toolbars, use the Toolbars tab to create new toolbars.";
        this.commandsInstructionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // deleteCommandButton
        // 
        this.deleteCommandButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.deleteCommandButton.Enabled = false;
        this.deleteCommandButton.Location = new System.Drawing.Point(88, 336);
        this.deleteCommandButton.Name = "buttonCommandDelete";
        this.deleteCommandButton.TabIndex = 9;
        this.deleteCommandButton.Text = "Delete";
        this.deleteCommandButton.Click += new System.EventHandler(this.deleteCommandButton_Click);
        // 
        // newCommandButton
        // 
        this.newCommandButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.newCommandButton.Location = new System.Drawing.Point(8, 336);
        this.newCommandButton.Name = "buttonCommandNew";
        this.newCommandButton.TabIndex = 8;
        this.newCommandButton.Text = "New...";
        this.newCommandButton.Click += new System.EventHandler(this.newCommandButton_Click);
        // 
        // categoryComboBox
        // 
        this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.categoryComboBox.Location = new System.Drawing.Point(8, 32);
        this.categoryComboBox.MaxDropDownItems = 15;
        this.categoryComboBox.Name = "comboBoxCommandCategories";
        this.categoryComboBox.Size = new System.Drawing.Size(192, 21);
        this.categoryComboBox.TabIndex = 0;
        this.categoryComboBox.SelectedIndexChanged += new System.EventHandler(this.categoryComboBox_SelectedIndexChanged);
        // 
        // commandPropertyGrid
        // 
        this.commandPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.commandPropertyGrid.CommandsVisibleIfAvailable = true;
        this.commandPropertyGrid.HelpVisible = false;
        this.commandPropertyGrid.LargeButtons = false;
        this.commandPropertyGrid.LineColor = SystemColors.ScrollBar;
        this.commandPropertyGrid.Location = new System.Drawing.Point(208, 72);
        this.commandPropertyGrid.Name = "propertyGridCommandProperties";
        this.commandPropertyGrid.Size = new System.Drawing.Size(352, 320);
        this.commandPropertyGrid.TabIndex = 12;
        this.commandPropertyGrid.Text = "Command Properties";
        this.commandPropertyGrid.ToolbarVisible = false;
        this.commandPropertyGrid.ViewBackColor = SystemColors.Window;
        this.commandPropertyGrid.ViewForeColor = SystemColors.WindowText;
        // 
        // commandLinkTabPage
        // 
        this.commandLinkTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.commandNameLinkLabel,
            this.commandNameLabel,
            this.commandImageLabel,
            this.commandLinkInstructionsLabel,
            this.linkTypeValueLabel,
            this.linkTypeLabel,
            this.commandLinkPropertyGrid});
        this.commandLinkTabPage.Location = new System.Drawing.Point(4, 22);
        this.commandLinkTabPage.Name = "pageKeyboard";
        this.commandLinkTabPage.Size = new System.Drawing.Size(568, 400);
        this.commandLinkTabPage.TabIndex = 2;
        this.commandLinkTabPage.Text = "Keyboard";
        // 
        // commandNameLinkLabel
        // 
        this.commandNameLinkLabel.Location = new System.Drawing.Point(8, 88);
        this.commandNameLinkLabel.Name = "linkLabelRemoveShortcut";
        this.commandNameLinkLabel.Size = new System.Drawing.Size(192, 48);
        this.commandNameLinkLabel.TabIndex = 14;
        this.commandNameLinkLabel.TabStop = true;
        this.commandNameLinkLabel.Text = "Remove Shortcut";
        this.commandNameLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.commandNameLinkLabel_LinkClicked);
        // 
        // commandNameLabel
        // 
        this.commandNameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.commandNameLabel.AutoSize = true;
        this.commandNameLabel.Location = new System.Drawing.Point(8, 72);
        this.commandNameLabel.Name = "labelCurrentShortcutKeys";
        this.commandNameLabel.Size = new System.Drawing.Size(96, 13);
        this.commandNameLabel.TabIndex = 12;
        this.commandNameLabel.Text = "Current Shortcuts:";
        // 
        // commandImageLabel
        // 
        this.commandImageLabel.ImageList = this.imageList;
        this.commandImageLabel.Location = new System.Drawing.Point(12, 46);
        this.commandImageLabel.Name = "labelImage";
        this.commandImageLabel.Size = new System.Drawing.Size(16, 16);
        this.commandImageLabel.TabIndex = 11;
        // 
        // imageList
        // 
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
        this.imageList.ImageSize = new System.Drawing.Size(16, 16);
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // commandLinkInstructionsLabel
        // 
        this.commandLinkInstructionsLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
        this.commandLinkInstructionsLabel.BackColor = SystemColors.ControlLight;
        this.commandLinkInstructionsLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.commandLinkInstructionsLabel.Location = new System.Drawing.Point(8, 8);
        this.commandLinkInstructionsLabel.Name = "labelKeyboardInstructions";
        this.commandLinkInstructionsLabel.Size = new System.Drawing.Size(552, 16);
        this.commandLinkInstructionsLabel.TabIndex = 10;
        this.commandLinkInstructionsLabel.Text = "To assign multiple shortcut keys, please use the Commands tab to open the command" +
            " for editing it.";
        this.commandLinkInstructionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // linkTypeValueLabel
        // 
        this.linkTypeValueLabel.AutoSize = true;
        this.linkTypeValueLabel.Location = new System.Drawing.Point(32, 48);
        this.linkTypeValueLabel.Name = "labelCommandTypeValue";
        this.linkTypeValueLabel.Size = new System.Drawing.Size(37, 13);
        this.linkTypeValueLabel.TabIndex = 8;
        this.linkTypeValueLabel.Text = "Unavailable";
        // 
        // linkTypeLabel
        // 
        this.linkTypeLabel.AutoSize = true;
        this.linkTypeLabel.Location = new System.Drawing.Point(8, 32);
        this.linkTypeLabel.Name = "labelCommandTypeText";
        this.linkTypeLabel.Size = new System.Drawing.Size(33, 13);
        this.linkTypeLabel.TabIndex = 7;
        this.linkTypeLabel.Text = "Text:";
        // 
        // commandLinkPropertyGrid
        // 
        this.commandLinkPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.commandLinkPropertyGrid.CommandsVisibleIfAvailable = true;
        this.commandLinkPropertyGrid.HelpVisible = false;
        this.commandLinkPropertyGrid.LargeButtons = false;
        this.commandLinkPropertyGrid.LineColor = SystemColors.ScrollBar;
        this.commandLinkPropertyGrid.Location = new System.Drawing.Point(208, 32);
        this.commandLinkPropertyGrid.Name = "propertyGridKeyboardProperties";
        this.commandLinkPropertyGrid.Size = new System.Drawing.Size(352, 360);
        this.commandLinkPropertyGrid.TabIndex = 6;
        this.commandLinkPropertyGrid.Text = "Keyboard Shortcut Properties";
        this.commandLinkPropertyGrid.ToolbarVisible = false;
        this.commandLinkPropertyGrid.ViewBackColor = SystemColors.Window;
        this.commandLinkPropertyGrid.ViewForeColor = SystemColors.WindowText;
        // 
        // BarCustomizerForm
        // 
        this.AcceptButton = this.closeButton;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.CancelButton = this.closeButton;
        this.ClientSize = new System.Drawing.Size(592, 472);
        this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabControl,
            this.closeButton});
        this.MinimizeBox = false;
        this.Name = "フォームCustomize";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Customize";
        this.tabControl.ResumeLayout(false);
        this.toolbarsTabPage.ResumeLayout(false);
        this.commandsTabPage.ResumeLayout(false);
        this.commandLinkTabPage.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private void InitializeForm() {
        // One bold Font object is created and shared by both value labels.
        this.linkTypeValueLabel.Font = new Font(this.Font, FontStyle.Bold);
        this.commandTypeValueLabel.Font = this.linkTypeValueLabel.Font;
        // These lines override the grid settings made in InitializeComponent: the command pane is
        // turned off and the help pane on, for all three grids.
        this.toolbarPropertyGrid.CommandsVisibleIfAvailable = false;
        this.toolbarPropertyGrid.HelpVisible = true;
        this.commandPropertyGrid.CommandsVisibleIfAvailable = false;
        this.commandPropertyGrid.HelpVisible = true;
        this.commandLinkPropertyGrid.CommandsVisibleIfAvailable = false;
        this.commandLinkPropertyGrid.HelpVisible = true;
        // Index 0 selects the first row in sorted order, which raises SelectedIndexChanged and
        // fills the toolbar grid.
        this.PopulateToolbars(0);
        this.PopulateCategories();
        // Starts the link tab in its unavailable state.
        this.ShowLinkDetails((BarCommandLink)null);
    }

    /// <summary>
    /// Nothing happens without a selected command or when the user answers No. After removal,
    /// PopulateCategories keeps the current category if it still exists, since the removed command
    /// may have been the last one in it.
    /// </summary>
    private void deleteCommandButton_Click(object sender, System.EventArgs e) {
        BarCommand command = (BarCommand)this.commandListBox.SelectedItem;
        if (command == null) {
            return;
        }
        if (MessageBox.Show(this, string.Format("Are you sure you want to delete the command '{0}'?", command.FullName), "Delete Command", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) {
            return;
        }
        this.barManager.Commands.Remove(command);
        this.PopulateCategories();
        // A layout pass is requested so the bars stop showing links to the removed command.
        this.barManager.Process(new QuaneniaSoftware.UIStudio.Bar.BarProcessEventArgs(QuaneniaSoftware.UIStudio.Bar.BarProcessFlag.Layout, (object)null));
    }

    /// <summary>
    /// Any category change rebuilds the command list and selects its first entry.
    /// </summary>
    private void categoryComboBox_SelectedIndexChanged(object sender, System.EventArgs e) {
        this.PopulateCommands(0);
    }

    private void editCommandTypeLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        // The index is read before the dialog so the same position can be reselected after
        // PopulateCommands; if the list is shorter by then, the last item is chosen.
        int selectedIndex = this.commandListBox.SelectedIndex;
        CommandTypeDialog dialog = new CommandTypeDialog(this.barManager, this.commandListBox.SelectedCommand, this.assemblyName, this.typeName);
        // On Cancel the remembered assembly and type stay as they were and nothing is rebuilt.
        if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) {
            dialog.Dispose();
            return;
        }
        // Stored so the next opening of the dialog starts from this choice.
        this.assemblyName = dialog.GetAssemblyName();
        this.typeName = dialog.GetTypeName();
        dialog.Dispose();
        this.PopulateCommands(selectedIndex);
        this.barManager.Process(new QuaneniaSoftware.UIStudio.Bar.BarProcessEventArgs(QuaneniaSoftware.UIStudio.Bar.BarProcessFlag.Layout, (object)null));
        MessageBox.Show(this, "Changes to commands do not take effect until the container is reloaded.", "Commands", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Delete and Insert act as the Delete and New buttons, but only while that button is enabled;
    /// otherwise the key is left to the list box.
    /// </summary>
    private void commandListBox_KeyDown(object sender, KeyEventArgs e) {
        switch(e.KeyCode) {
            case Keys.Delete:
                if (this.deleteCommandButton.Enabled) {
                    e.Handled = true;
                    this.deleteCommandButton.PerformClick();
                    return;
                }
                break;
            case Keys.Insert:
                if (this.newCommandButton.Enabled) {
                    e.Handled = true;
                    this.newCommandButton.PerformClick();
                    return;
                }
                break;
        }
    }

    private void commandListBox_SelectedIndexChanged(object sender, System.EventArgs e) {
        // Deleting needs a selection; -1 also covers a list emptied by PopulateCommands or
        // PopulateCategories.
        this.deleteCommandButton.Enabled = this.commandListBox.SelectedIndex != -1;
        this.UpdateCommandDetails();
    }

    private void newCommandButton_Click(object sender, System.EventArgs e) {
        // As in AddCommandLinkToToolbar, the "<ALL COMMANDS>" entry is passed as an empty category.
        CommandDialog dialog = new CommandDialog(this.barManager, false, this.categoryComboBox.Text.StartsWith("<") ? string.Empty : this.categoryComboBox.Text, null);
        // The dialog result is not checked. Categories are rebuilt either way, so a command added
        // under a new category shows up in the combo box.
        dialog.ShowDialog(this);
        dialog.Dispose();
        this.PopulateCategories();
    }

    /// <summary>
    /// Works only on a single selected row. A DockableToolBar is removed from DockableToolBars. A
    /// popup menu first has its designer closed and is then removed from PopupMenus. Any other Tag
    /// is left alone, but the list is still rebuilt.
    /// </summary>
    private void deleteToolbarButton_Click(object sender, System.EventArgs e) {
        int selectedIndex = -1;
        IBarControl barControl = null;
        PopupMenu popupMenu = null;
        if (this.toolbarListView.SelectedItems.Count == 1) {
            selectedIndex = this.toolbarListView.SelectedIndices[0];
            barControl = (this.toolbarListView.SelectedItems[0].Tag as IBarControl);
            popupMenu = (this.toolbarListView.SelectedItems[0].Tag as PopupMenu);
        }
        if (selectedIndex == -1) {
            MessageBox.Show(this, "No toolbar or menu is currently selected.", "Selection", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (MessageBox.Show(this, string.Format("Are you sure you want to delete the toolbar or menu '{0}'?", this.toolbarListView.SelectedItems[0].Text), "Delete Command", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) {
            return;
        }
        // This test also matches menu bars, since MenuBar is cast to DockableToolBar when it is
        // created.
        if (barControl is DockableToolBar) {
            this.barManager.DockableToolBars.Remove((DockableToolBar)barControl);
        }
        else {
            if (popupMenu != null) {
                BarEditorHelper.ClosePopupMenuDesigner();
                this.barManager.PopupMenus.Remove(popupMenu);
            }
        }
        // The same index now points at the row that followed the deleted one. If the deleted row
        // was last, PopulateToolbars falls back to the new last row: deleting index 2 of 3 leaves
        // 2 rows, so index 1 is selected.
        this.PopulateToolbars(selectedIndex);
    }

    private void toolbarListView_ItemCheck(object sender, ItemCheckEventArgs e) {
        // A check box means different things per row: for a toolbar it mirrors Active, and for a
        // popup menu it opens or closes the popup designer. Rows whose Tag is neither are ignored.
        IBarControl barControl = this.toolbarListView.Items[e.Index].Tag as IBarControl;
        PopupMenu popupMenu = this.toolbarListView.Items[e.Index].Tag as PopupMenu;
        if ((barControl == null) && (popupMenu == null)) {
            return;
        }
        // The row is selected first, so the property grid follows the box that was clicked.
        this.toolbarListView.Items[e.Index].Selected = true;
        if (barControl is DockableToolBar) {
            DockableToolBar toolBar = (DockableToolBar)barControl;
            // Nothing is done when the requested state already matches Active.
            if (toolBar.Active != (e.NewValue == CheckState.Checked)) {
                if (!toolBar.Active) {
                    // Activation requires a host container. Without one, a message is shown and the
                    // box keeps its state.
                    if (this.barManager.HostContainerControl != null) {
                        this.barManager.ActivateToolBar(toolBar);
                    }
                    else {
                        MessageBox.Show(this, "Toolbars cannot be activated on a BarManager that has no host container.", "Activation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        e.NewValue = e.CurrentValue;
                    }
                }
                else {
                    this.barManager.DeactivateToolBar(toolBar, true, false);
                }
            }
            // Refreshes the grid so it shows the new Active value.
            this.toolbarPropertyGrid.Refresh();
        }
        else {
            // Checking a popup row opens its designer, and unchecking closes it;
            // SelectedIndexChanged relies on this when it unchecks other rows.
            if (popupMenu != null) {
                if (e.NewValue == CheckState.Checked) {
                    BarEditorHelper.ShowPopupMenuDesigner(this, popupMenu);
                }
                else {
                    BarEditorHelper.ClosePopupMenuDesigner();
                }
            }
        }
    }

    /// <summary>
    /// Uses the same Delete and Insert mapping as the command list, applied to the toolbar buttons.
    /// </summary>
    private void toolbarListView_KeyDown(object sender, KeyEventArgs e) {
        switch(e.KeyCode) {
            case Keys.Delete:
                if (this.deleteToolbarButton.Enabled) {
                    e.Handled = true;
                    this.deleteToolbarButton.PerformClick();
                    return;
                }
                break;
            case Keys.Insert:
                if (this.newToolbarButton.Enabled) {
                    e.Handled = true;
                    this.newToolbarButton.PerformClick();
                    return;
                }
                break;
        }
    }

    private void toolbarListView_SelectedIndexChanged(object sender, System.EventArgs e) {
        // Both toolbar actions need exactly one selected row.
        this.deleteToolbarButton.Enabled = this.toolbarListView.SelectedItems.Count == 1;
        this.resetToolbarLinkLabel.Enabled = this.toolbarListView.SelectedItems.Count == 1;
        this.UpdateToolbarDetails();
        // Every checked popup-menu row other than the single selected one is unchecked and the
        // designer closed, so only the selected row can keep a popup menu checked.
        for (int index = 0; index < this.toolbarListView.Items.Count; index++) {
            // With no single selection every row counts as unselected, so all popup rows are
            // unchecked.
            if (this.toolbarListView.SelectedIndices.Count != 1 || index != this.toolbarListView.SelectedIndices[0]) {
                if ((this.toolbarListView.Items[index].Checked) && (this.toolbarListView.Items[index].Tag is PopupMenu)) {
                    this.toolbarListView.Items[index].Checked = false;
                    BarEditorHelper.ClosePopupMenuDesigner();
                }
            }
        }
    }

    /// <summary>
    /// The dialog decides the kind of bar. A PopupMenu is only added to PopupMenus. A MenuBar or a
    /// plain toolbar is added to DockableToolBars, marked user-defined and activated at once. On
    /// Cancel nothing is created.
    /// </summary>
    private void newToolbarButton_Click(object sender, System.EventArgs e) {
        AddToolbarDialog dialog = new AddToolbarDialog(this.barManager);
        dialog.ShowDialog(this);
        if (dialog.DialogResult == System.Windows.Forms.DialogResult.Cancel) {
            dialog.Dispose();
            return;
        }
        PopupMenu popupMenu;
        DockableToolBar toolBar;
        if (dialog.GetDisplayStyle() == QuaneniaSoftware.UIStudio.Bar.BarControlDisplayStyle.PopupMenu) {
            popupMenu = new QuaneniaSoftware.UIStudio.Bar.PopupMenu(dialog.GetToolbarName());
            this.barManager.PopupMenus.Add(popupMenu);
            // -1 first selects the last row. The loop then finds the new bar by Tag and selects
            // it, because sorting can place it anywhere.
            this.PopulateToolbars(-1);
            foreach (ListViewItem item in this.toolbarListView.Items) {
                if (item.Tag == popupMenu) {
                    item.Selected = true;
                    break;
                }
            }
        }
        else {
            // A MenuBar is built when that style is chosen, otherwise a plain DockableToolBar;
            // both are held in the same variable.
            toolBar = (QuaneniaSoftware.UIStudio.Bar.DockableToolBar)((dialog.GetDisplayStyle() == QuaneniaSoftware.UIStudio.Bar.BarControlDisplayStyle.MenuBar) ? new QuaneniaSoftware.UIStudio.Bar.MenuBar(dialog.GetToolbarName()) : new QuaneniaSoftware.UIStudio.Bar.DockableToolBar(dialog.GetToolbarName()));
            if (dialog.GetDisplayStyle() == QuaneniaSoftware.UIStudio.Bar.BarControlDisplayStyle.MenuBar) {
                // Only menu bars get CanClose set to False; plain toolbars keep their default.
                toolBar.CanClose = QuaneniaSoftware.ComponentModel.DefaultableBoolean.False;
            }
            toolBar.SetUserDefined(true);
            this.barManager.DockableToolBars.Add(toolBar);
            this.barManager.ActivateToolBar(toolBar);
            this.PopulateToolbars(-1);
            foreach (ListViewItem item in this.toolbarListView.Items) {
                if (item.Tag == toolBar) {
                    item.Selected = true;
                    break;
                }
            }
        }
        dialog.Dispose();
    }

    private void toolbarPropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e) {
        string propertyName = e.ChangedItem.PropertyDescriptor.Name;
        // The list is rebuilt only for properties the list shows: the name, the check box and the
        // type column. It then reselects the edited bar, found by its Tag because a new name can
        // sort it to another position.
        if (propertyName == "Text" || propertyName == "Active" || propertyName == "BarControlDisplayStyle") {
            int selectedIndex = -1;
            object selectedBar = null;
            if (this.toolbarListView.SelectedItems.Count == 1) {
                selectedIndex = this.toolbarListView.SelectedIndices[0];
                selectedBar = this.toolbarListView.SelectedItems[0].Tag;
            }
            // The old index is only a fallback; the Tag loop below moves the selection to the
            // edited bar while it is still listed.
            this.PopulateToolbars(selectedIndex);
            foreach (ListViewItem item in this.toolbarListView.Items) {
                if (item.Tag == selectedBar) {
                    item.Selected = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds a fixed set of 25 standard commands across the Standard, Edit, Company, Window, Format
    /// and Menu categories. Each is added only when its category.name key is missing, and only the
    /// ones added are counted. Existing commands are left untouched, so a second run reports 0.
    /// </summary>
    private void createStandardCommandsLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        if (MessageBox.Show(this, "This will delete the current bar and replace it with a new default one.  Continue?" + Environment.NewLine + Environment.NewLine + "To decide which toolbars should be replaced with the defaults, use the check boxes for the toolbars before clicking Reset this Toolbar to its Default Commands and Layout.", "Reset Toolbar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) {
            return;
        }
        // Counts only the commands added in this run.
        int count = 0;
        if (this.CreateCommand("Standard", "New", "New", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.FileNew, Keys.Control | Keys.N, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "Open", "Open...", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.FileOpen, Keys.Control | Keys.O, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "Properties", "Properties", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.Control | Keys.W, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "Save", "Save", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.FileSave, Keys.Control | Keys.S, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "SaveAll", "Save All", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "SaveOptions", "Save Options", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "Print", "Print...", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.FilePrint, Keys.Control | Keys.P, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "PrintPreview", "Print Preview", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.FilePrintPreview, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Standard", "Exit", "Exit", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Undo", "Undo", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditUndo, Keys.Control | Keys.Z, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Redo", "Redo", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditRedo, Keys.Control | Keys.Y, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Cut", "Cut", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditCut, Keys.Control | Keys.X, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Copy", "Copy", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditCopy, Keys.Control | Keys.C, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Paste", "Paste", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditPaste, Keys.Control | Keys.V, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Delete", "Delete", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditDelete, Keys.Delete, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "SelectAll", "Select All", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.Control | Keys.A, false)) {
            count++;
        }
        if (this.CreateCommand("Edit", "Find", "Find", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.EditFind, Keys.Control | Keys.F, true)) {
            count++;
        }
        if (this.CreateCommand("Company", "Compose", "Compose...", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Company", "Receive", "Receive...", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        // The window list is built here rather than through CreateCommand because it is an
        // expander command with a population style; it uses the same missing-key check.
        if (!this.barManager.Commands.Contains("Window.WindowList")) {
            QuaneniaSoftware.UIStudio.Bar.BarExpanderButtonCommand windowListCommand = new QuaneniaSoftware.UIStudio.Bar.BarExpanderButtonCommand("Window", "WindowList", "WindowList...", -1);
            windowListCommand.PopulationStyle = QuaneniaSoftware.UIStudio.Bar.BarExpanderButtonCommandPopulationStyle.StandardMdiWindowList;
            this.barManager.Commands.Add(windowListCommand);
            count++;
        }
        if (this.CreateCommand("Format", "FontSelect", "Font...", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.Control | Keys.Alt | Keys.F1, true)) {
            count++;
        }
        if (this.CreateCommand("Format", "AlignLeft", "Left", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.Control | Keys.Alt | Keys.F2, true)) {
            count++;
        }
        if (this.CreateCommand("Format", "AlignCenter", "Center", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.Control | Keys.Alt | Keys.F3, true)) {
            count++;
        }
        if (this.CreateCommand("Format", "AlignRight", "Right", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        if (this.CreateCommand("Menu", "Menu", "Menu", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            count++;
        }
        // Categories are rebuilt only when something was added, but the report is shown even when
        // the count is 0.
        if (count > 0) {
            this.PopulateCategories();
        }
        MessageBox.Show(this, count.ToString() + " commands have been added.", "Reset Commands", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Appends default links to the selected bar according to its kind: six popup buttons for a
    /// MenuBar, up to 12 links for a toolbar, and up to 6 for a popup menu. Existing links are not
    /// removed, and any link whose command no longer exists is skipped.
    /// </summary>
    private void resetToolbarLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        IBarControl barControl = null;
        PopupMenu popupMenu = null;
        if (this.toolbarListView.SelectedItems.Count == 1) {
            barControl = (this.toolbarListView.SelectedItems[0].Tag as IBarControl);
            popupMenu = (this.toolbarListView.SelectedItems[0].Tag as PopupMenu);
        }
        if (barControl == null && popupMenu == null) {
            MessageBox.Show(this, "No toolbar or menu is currently selected.", "Selection", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (MessageBox.Show(this, string.Format("This will delete any customizations to the '{0}' toolbar or menu and replace them with the default." + Environment.NewLine + Environment.NewLine + "Are you sure you want to reset this toolbar/menu?", this.toolbarListView.SelectedItems[0].Text), "Reset Toolbar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) {
            return;
        }
        int count = 0;
        // MenuBar must be tested before DockableToolBar, because a MenuBar is also a
        // DockableToolBar and would otherwise get the toolbar set.
        if (barControl is QuaneniaSoftware.UIStudio.Bar.MenuBar) {
            // The child links are created by the argument list before AddPopupButtonLink runs. The
            // null bar leaves them unattached until the popup takes them, and if Menu.Menu is
            // missing they are dropped. With every command present, the six popups count 10, 9, 1,
            // 3, 2 and 5, for a total of 30.
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᒯᓒᓕᓎ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[] {
                this.AddCommandLink((IBarControl)null, "Standard.New", false),
                this.AddCommandLink((IBarControl)null, "Standard.Open", false),
                this.AddCommandLink((IBarControl)null, "Standard.Properties", false),
                this.AddCommandLink((IBarControl)null, "Standard.Save", true),
                this.AddCommandLink((IBarControl)null, "Standard.SaveAll", false),
                this.AddCommandLink((IBarControl)null, "Standard.SaveOptions", false),
                this.AddCommandLink((IBarControl)null, "Standard.Print", true),
                this.AddCommandLink((IBarControl)null, "Standard.PrintPreview", false),
                this.AddCommandLink((IBarControl)null, "Standard.Exit", true),
            });
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᒮᓍᓒᓝ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[] {
                this.AddCommandLink((IBarControl)null, "Edit.Undo", false),
                this.AddCommandLink((IBarControl)null, "Edit.Redo", false),
                this.AddCommandLink((IBarControl)null, "Edit.Cut", true),
                this.AddCommandLink((IBarControl)null, "Edit.Copy", false),
                this.AddCommandLink((IBarControl)null, "Edit.Paste", false),
                this.AddCommandLink((IBarControl)null, "Edit.Delete", false),
                this.AddCommandLink((IBarControl)null, "Edit.SelectAll", true),
                this.AddCommandLink((IBarControl)null, "Edit.Find", true),
            });
            // An empty array still yields a popup button, which counts 1.
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᒿᓒᓎᓠ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[0]);
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᒽᓘᓘᓕᓜ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[] {
                this.AddCommandLink((IBarControl)null, "Company.Compose", false),
                this.AddCommandLink((IBarControl)null, "Company.Receive", false),
            });
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᓀᓒᓗᓍᓘᓠ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[] {
                this.AddCommandLink((IBarControl)null, "Window.WindowList", false),
            });
            count += this.AddPopupButtonLink(barControl, "Menu.Menu", BarResourceStrings.GetString("ᒏᒱᓎᓕᓙ"), new QuaneniaSoftware.UIStudio.Bar.BarCommandLink[] {
                this.AddCommandLink((IBarControl)null, "Format.FontSelect", false),
                this.AddCommandLink((IBarControl)null, "Format.AlignLeft", false),
                this.AddCommandLink((IBarControl)null, "Format.AlignCenter", false),
                this.AddCommandLink((IBarControl)null, "Format.AlignRight", true),
            });
        }
        else {
            // Each link counts once, so a toolbar with every command present gets 12.
            if (barControl is QuaneniaSoftware.UIStudio.Bar.DockableToolBar) {
                if (this.AddCommandLink(barControl, "Standard.New", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Standard.Open", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Standard.Save", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Standard.Print", true) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Standard.PrintPreview", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Cut", true) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Copy", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Paste", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Delete", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Undo", true) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Redo", false) != null) {
                    count++;
                }
                if (this.AddCommandLink(barControl, "Edit.Find", true) != null) {
                    count++;
                }
            }
            else {
                if (popupMenu != null) {
                    // If the row was unchecked, checking it raises ItemCheck, which opens the
                    // designer for this popup menu. RefreshItems below then has a designer to
                    // update.
                    this.toolbarListView.SelectedItems[0].Checked = true;
                    // The PopupMenu overload is chosen here because popupMenu is typed PopupMenu.
                    if (this.AddCommandLink(popupMenu, "Edit.Undo", false) != null) {
                        count++;
                    }
                    if (this.AddCommandLink(popupMenu, "Edit.Cut", true) != null) {
                        count++;
                    }
                    if (this.AddCommandLink(popupMenu, "Edit.Copy", false) != null) {
                        count++;
                    }
                    if (this.AddCommandLink(popupMenu, "Edit.Paste", false) != null) {
                        count++;
                    }
                    if (this.AddCommandLink(popupMenu, "Edit.Delete", false) != null) {
                        count++;
                    }
                    if (this.AddCommandLink(popupMenu, "Edit.SelectAll", true) != null) {
                        count++;
                    }
                    if (BarEditorHelper.PopupMenuDesigner != null) {
                        BarEditorHelper.PopupMenuDesigner.RefreshItems();
                    }
                }
            }
        }
        // Any added link triggers a layout pass. Menu bars always get the longer note, even when
        // the count is 0; other bars get it only when links were added.
        if (count > 0) {
            this.barManager.Process(new QuaneniaSoftware.UIStudio.Bar.BarProcessEventArgs(QuaneniaSoftware.UIStudio.Bar.BarProcessFlag.Layout, (object)null));
            MessageBox.Show(this, count.ToString() + " commands have been added." + Environment.NewLine + Environment.NewLine + "Some customizations may not be properly transferred if the toolbar or menu was modified substantially.", "Reset Toolbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (barControl is QuaneniaSoftware.UIStudio.Bar.MenuBar) {
            MessageBox.Show(this, count.ToString() + " commands have been added." + Environment.NewLine + Environment.NewLine + "Some customizations may not be properly transferred if the toolbar or menu was modified substantially.", "Reset Toolbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        MessageBox.Show(this, count.ToString() + " commands have been added.", "Reset Toolbar", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void closeButton_Click(object sender, System.EventArgs e) {
        // Closing runs OnClosing, which stores the default links and leaves customize mode.
        this.Close();
    }

    /// <summary>
    /// Jumps from the shown link to its command. It switches to the Commands tab, selects the
    /// command's category, which rebuilds the command list, and then selects the command if it is
    /// listed. FindString matches from the start of an entry, case-insensitively. A result of -1
    /// means no such category, and nothing more is selected.
    /// </summary>
    private void commandNameLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
        BarCommandLink commandLink = this.commandLinkPropertyGrid.SelectedObject as BarCommandLink;
        if (commandLink != null) {
            this.tabControl.SelectedTab = this.commandsTabPage;
            int categoryIndex = this.categoryComboBox.FindString(commandLink.CommandCore.Category);
            if (categoryIndex != -1) {
                this.categoryComboBox.SelectedIndex = categoryIndex;
                if (commandListBox.Items.Contains(commandLink.CommandCore)) {
                    commandListBox.SelectedItem = commandLink.CommandCore;
                }
            }
        }
    }

    /// <summary>
    /// Adds one command under the key category.name and returns true. When the key already exists,
    /// it returns false and changes nothing.
    /// </summary>
    private bool CreateCommand(string category, string name, string text, QuaneniaSoftware.Products.UIStudio.Bar.IconResource icon, Keys keys, bool shortcutFlag) {
        if (barManager.Commands.Contains(category + '.' + name) == false) {
            BarCommand command;
            // The name Menu makes a popup button command, whose link AddPopupButtonLink and
            // AddPopupButtonToToolbar cast to BarPopupButtonLink. Any other name makes a plain
            // button command.
            if (name != "Menu") {
                command = new QuaneniaSoftware.UIStudio.Bar.BarButtonCommand(category, name, text, -1);
            }
            else {
                command = new QuaneniaSoftware.UIStudio.Bar.BarPopupButtonCommand(category, name, text, -1);
            }
            // The image is loaded only when icon is above zero.
            if (icon > 0) {
                command.Image = AssemblyInfo.Instance.Resources.GetImage(icon);
            }
            // A shortcut is added only for keys other than None. For example, Control | N becomes
            // one shortcut whose int value is the combined flags.
            if (keys != Keys.None) {
                command.KeyboardShortcuts.Add(new QuaneniaSoftware.UIStudio.Bar.BarKeyboardShortcut(null, 0, (int)keys, shortcutFlag));
            }
            barManager.Commands.Add(command);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Creates a link to the command under commandKey, sets its group flag, and adds it to
    /// barControl when one is given. With a null bar it returns the link unattached, which is how
    /// the reset builds children for popup buttons. It returns null when the key is missing, so
    /// callers count only non-null results.
    /// </summary>
    private BarCommandLink AddCommandLink(IBarControl barControl, string commandKey, bool beginGroup) {
        if (barManager.Commands.Contains(commandKey)) {
            BarCommandLink commandLink = barManager.Commands[commandKey].CreateCommandLink();
            commandLink.BeginAGroup = beginGroup;
            if (barControl != null) {
                barControl.CommandLinks.Add(commandLink);
            }
            return commandLink;
        }
        return null;
    }

    /// <summary>
    /// Same as the IBarControl overload, but the link goes into a popup menu's CommandLinks.
    /// </summary>
    private BarCommandLink AddCommandLink(PopupMenu popupMenu, string commandKey, bool beginGroup) {
        if (barManager.Commands.Contains(commandKey)) {
            BarCommandLink commandLink = barManager.Commands[commandKey].CreateCommandLink();
            commandLink.BeginAGroup = beginGroup;
            if (popupMenu != null) {
                popupMenu.CommandLinks.Add(commandLink);
            }
            return commandLink;
        }
        return null;
    }

    /// <summary>
    /// Builds one popup button from the command under commandKey, fills it with the non-null
    /// children, attaches it to barControl, and returns the count of links added, including itself.
    /// It returns 0 and attaches nothing when the key is missing. The cast expects commandKey to
    /// name a popup button command.
    /// </summary>
    private int AddPopupButtonLink(IBarControl barControl, string commandKey, string text, BarCommandLink[] commandLinks) {
        if (this.barManager.Commands.Contains(commandKey)) {
            BarPopupButtonLink popupButtonLink = (BarPopupButtonLink)this.barManager.Commands[commandKey].CreateCommandLink();
            popupButtonLink.Text = text;
            // A null entry stands for a command that no longer exists; it is neither added nor
            // counted. Example: a popup with 9 child links counts 1 + 9 = 10.
            int count = 1;
            foreach (BarCommandLink commandLink in commandLinks) {
                if (commandLink != null) {
                    popupButtonLink.CommandLinks.Add(commandLink);
                    count++;
                }
            }
            barControl.CommandLinks.Add(popupButtonLink);
            return count;
        }
        return 0;
    }

    internal void ShowAddToolbarDialog() {
        // Switches to the Toolbars tab and runs the New button's handler as if it were clicked.
        this.tabControl.SelectedTab = this.toolbarsTabPage;
        this.newToolbarButton.PerformClick();
    }

    /// <summary>
    /// Lets a caller add a command to a toolbar through CommandDialog, opened with true where the
    /// New button passes false. On OK, categories are rebuilt first so a new category appears. The
    /// link is then made from the category.name key the dialog returns, appended, laid out and
    /// selected in the manager. Finally the Keyboard tab is brought forward to show it.
    /// </summary>
    internal void AddCommandLinkToToolbar(DockableToolBar toolBar, string commandName) {
        CommandDialog dialog = new CommandDialog(this.barManager, true, this.categoryComboBox.Text.StartsWith("<") ? string.Empty : this.categoryComboBox.Text, commandName);
        if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) {
            dialog.Dispose();
            return;
        }
        this.PopulateCategories();
        BarCommandLink commandLink = this.barManager.Commands[dialog.GetCategory() + '.' + dialog.GetName()].CreateCommandLink();
        dialog.Dispose();
        toolBar.CommandLinks.Add(commandLink);
        this.barManager.Process(new QuaneniaSoftware.UIStudio.Bar.BarProcessEventArgs(QuaneniaSoftware.UIStudio.Bar.BarProcessFlag.Layout, (object)null));
        this.barManager.SelectCommandLink(commandLink);
        this.tabControl.SelectedTab = this.commandLinkTabPage;
    }

    /// <summary>
    /// Adds a popup button, with the text from PopupButtonDialog, to a toolbar; on Cancel nothing
    /// changes.
    /// </summary>
    internal void AddPopupButtonToToolbar(DockableToolBar toolBar) {
        PopupButtonDialog dialog = new PopupButtonDialog(this.barManager);
        if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel) {
            dialog.Dispose();
            return;
        }
        // A missing "Menu.Menu" command is created as the standard commands create it.
        if (this.CreateCommand("Menu", "Menu", "Menu", QuaneniaSoftware.Products.UIStudio.Bar.IconResource.BarButtonCommand, Keys.None, true)) {
            this.PopulateCategories();
        }
        // CreateCommand builds Menu.Menu as a BarPopupButtonCommand, whose link this cast expects.
        BarPopupButtonLink popupButtonLink = (BarPopupButtonLink)this.barManager.Commands["Menu.Menu"].CreateCommandLink();
        popupButtonLink.Text = dialog.GetText();
        dialog.Dispose();
        toolBar.CommandLinks.Add(popupButtonLink);
        this.barManager.Process(new QuaneniaSoftware.UIStudio.Bar.BarProcessEventArgs(QuaneniaSoftware.UIStudio.Bar.BarProcessFlag.Layout, (object)null));
        this.barManager.SelectCommandLink(popupButtonLink);
        this.tabControl.SelectedTab = this.commandLinkTabPage;
    }

    internal System.ComponentModel.Design.IComponentChangeService GetComponentChangeService() {
        return this.changeService;
    }

    /// <summary>
    /// Rebuilds the command list for the selected category, compared case-insensitively; the
    /// &lt;ALL COMMANDS&gt; entry, or no selection, shows every command. With no match the list
    /// stays empty and no index is set.
    /// </summary>
    private void PopulateCommands(int selectedIndex) {
        string category = null;
        if (this.categoryComboBox.SelectedIndex != -1) {
            category = this.categoryComboBox.Text;
            if (category == "<ALL COMMANDS>") {
                category = null;
            }
        }
        this.commandListBox.Items.Clear();
        ArrayList commands = new ArrayList();
        foreach (BarCommand command in this.barManager.Commands) {
            if ((category == null) || (string.Compare(command.Category, category, true) == 0)) {
                commands.Add(command);
            }
        }
        if (commands.Count == 0) {
            return;
        }
        object[] sortedCommands = commands.ToArray();
        // Sorts by Name with CommandNameComparer before the items are added.
        Array.Sort(sortedCommands, new BarCustomizerForm.CommandNameComparer());
        this.commandListBox.Items.AddRange(sortedCommands);
        if (this.commandListBox.Items.Count > 0) {
            // selectedIndex is used when it is below the count, so -1 clears the selection and 0
            // picks the first item. Larger values pick the last item: 4 commands with
            // selectedIndex 6 selects index 3.
            if (selectedIndex < this.commandListBox.Items.Count) {
                this.commandListBox.SelectedIndex = selectedIndex;
                return;
            }
            this.commandListBox.SelectedIndex = this.commandListBox.Items.Count - 1;
        }
    }

    /// <summary>
    /// Lists every dockable toolbar by title text, with its type name and Active as the check box,
    /// then every popup menu by key, unchecked. Each row is tagged with its object so the handlers
    /// can find it again.
    /// </summary>
    private void PopulateToolbars(int selectedIndex) {
        this.toolbarListView.Items.Clear();
        foreach (QuaneniaSoftware.UIStudio.Bar.DockableToolBar toolBar in this.barManager.DockableToolBars) {
            ListViewItem toolBarItem = new ListViewItem(toolBar.TitleBarText);
            toolBarItem.SubItems.Add(toolBar.GetType().Name);
            toolBarItem.Checked = toolBar.Active;
            toolBarItem.Tag = toolBar;
            this.toolbarListView.Items.Add(toolBarItem);
        }
        foreach (QuaneniaSoftware.UIStudio.Bar.PopupMenu popupMenu in this.barManager.PopupMenus) {
            ListViewItem popupMenuItem = new ListViewItem(popupMenu.Key);
            popupMenuItem.SubItems.Add(popupMenu.GetType().Name);
            popupMenuItem.Tag = popupMenu;
            this.toolbarListView.Items.Add(popupMenuItem);
        }
        // Because the list sorts itself, selectedIndex is a sorted position. Negative or
        // out-of-range values select the last row: with 3 rows, -1 selects row 2.
        if (this.toolbarListView.Items.Count > 0) {
            if ((selectedIndex >= 0) && (selectedIndex < this.toolbarListView.Items.Count)) {
                this.toolbarListView.Items[selectedIndex].Selected = true;
                return;
            }
            this.toolbarListView.Items[this.toolbarListView.Items.Count - 1].Selected = true;
        }
    }

    /// <summary>
    /// Rebuilds the category list from GetAllCategories with &lt;ALL COMMANDS&gt; first, and tries
    /// to keep both the current category and the current command.
    /// </summary>
    internal void PopulateCategories() {
        string selectedCategory = this.categoryComboBox.Text;
        this.categoryComboBox.Items.Clear();
        this.categoryComboBox.Items.Add("<ALL COMMANDS>");
        string[] categories = this.barManager.GetAllCategories();
        if (categories.Length > 0) {
            this.categoryComboBox.Items.AddRange(categories);
        }
        // FindString matches from the start of an entry, case-insensitively, so the remembered
        // text finds its entry while it still exists.
        int categoryIndex = (selectedCategory != null) ? this.categoryComboBox.FindString(selectedCategory) : -1;
        if (categoryIndex != -1) {
            // The command is read before the category is set, because setting the category
            // rebuilds the command list and selects its first entry; the command is reselected
            // afterwards if it is still listed.
            BarCommand selectedCommand = (BarCommand)this.commandListBox.SelectedItem;
            this.categoryComboBox.SelectedIndex = categoryIndex;
            if ((selectedCommand != null) && (this.commandListBox.Items.Contains(selectedCommand))) {
                this.commandListBox.SelectedIndex = this.commandListBox.Items.IndexOf(selectedCommand);
            }
        }
        else {
            // When the old category is gone, <ALL COMMANDS> is selected if any category exists.
            // With no categories, the command list is cleared and nothing is selected.
            if (categories.Length > 0) {
                this.categoryComboBox.SelectedIndex = 0;
                return;
            }
            this.commandListBox.SelectedIndex = -1;
            this.commandListBox.Items.Clear();
        }
    }

    /// <summary>
    /// Shows the selected command in the grid and its runtime type name in the value label. The
    /// edit link is enabled only when the command reports a command type. With no selection, the
    /// tab shows the unavailable text and an empty grid.
    /// </summary>
    private void UpdateCommandDetails() {
        if (this.commandListBox.SelectedIndex != -1) {
            this.editCommandTypeLinkLabel.Enabled = this.commandListBox.SelectedCommand.GetCommandType() != null;
            this.commandTypeValueLabel.Text = this.commandListBox.SelectedCommand.GetType().FullName;
            this.commandPropertyGrid.SelectedObject = this.commandListBox.SelectedItem;
            return;
        }
        this.editCommandTypeLinkLabel.Enabled = false;
        this.commandTypeValueLabel.Text = "<COMMAND UNAVAILABLE>";
        this.commandPropertyGrid.SelectedObject = null;
    }

    /// <summary>
    /// Puts the tagged toolbar or popup menu of the single selected row into the grid; any other
    /// selection clears the grid.
    /// </summary>
    private void UpdateToolbarDetails() {
        if (this.toolbarListView.SelectedItems.Count == 1) {
            this.toolbarPropertyGrid.SelectedObject = this.toolbarListView.SelectedItems[0].Tag;
            return;
        }
        this.toolbarPropertyGrid.SelectedObject = null;
    }

    /// <summary>
    /// Closes any popup designer, then, after the base handlers, copies each toolbar's current
    /// links as clones into DefaultCommandLinks, replacing what was there. A toolbar with no links
    /// ends with an empty default list. Customize mode is ended and the manager notified only after
    /// this copy.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
        BarEditorHelper.ClosePopupMenuDesigner();
        base.OnClosing(e);
        foreach (QuaneniaSoftware.UIStudio.Bar.DockableToolBar toolBar in this.barManager.DockableToolBars) {
            toolBar.DefaultCommandLinks.Clear();
            if (toolBar.CommandLinks.Count > 0) {
                toolBar.DefaultCommandLinks.AddRange(toolBar.CommandLinks.CloneToArray());
            }
        }
        this.barManager.CustomizeMode = QuaneniaSoftware.UIStudio.Bar.BarCustomizeMode.None;
        this.barManager.OnCustomizeEnded();
    }

    /// <summary>
    /// Fills the Keyboard tab for one link: its type name, its command's full name on the link
    /// label, and the link itself in the grid. A null link clears every field.
    /// </summary>
    public void ShowLinkDetails(BarCommandLink commandLink) {
        if (commandLink != null) {
            this.commandImageLabel.ImageIndex = -1;
            this.linkTypeValueLabel.Text = commandLink.GetType().Name;
            this.commandNameLinkLabel.Text = commandLink.CommandCore.FullName;
            this.commandLinkPropertyGrid.SelectedObject = commandLink;
            // An icon is shown only when the command's type name equals a name in IconResource.
            // Otherwise ImageIndex stays -1 and no icon shows.
            if ((commandLink.CommandCore.GetCommandType() != null) && (Array.IndexOf(Enum.GetNames(typeof(QuaneniaSoftware.Products.UIStudio.Bar.IconResource)), commandLink.CommandCore.GetCommandType().Name) != -1)) {
                System.Drawing.Icon icon = AssemblyInfo.Instance.Resources.GetIcon((QuaneniaSoftware.Products.UIStudio.Bar.IconResource)Enum.Parse(typeof(QuaneniaSoftware.Products.UIStudio.Bar.IconResource), commandLink.CommandCore.GetCommandType().Name));
                // The image list keeps a single image at index 0, replaced on each call.
                if (this.imageList.Images.Count > 0) {
                    this.imageList.Images.RemoveAt(0);
                }
                this.imageList.Images.Add(icon);
                this.commandImageLabel.ImageIndex = 0;
                return;
            }
        }
        else {
            this.commandImageLabel.Image = null;
            this.linkTypeValueLabel.Text = "<COMMAND UNAVAILABLE>";
            this.commandNameLinkLabel.Text = null;
            this.commandLinkPropertyGrid.SelectedObject = null;
        }
    }

    /// <summary>
    /// Orders commands by Name only, case-sensitively with the current culture. The category is
    /// ignored, so in the all-commands view commands with the same name from different categories
    /// sit next to each other.
    /// </summary>
    private class CommandNameComparer : IComparer {
        public int Compare(object x, object y) {
            string firstName = ((BarCommand)x).Name;
            string secondName = ((BarCommand)y).Name;
            return string.Compare(firstName, secondName);
        }
    }
}
