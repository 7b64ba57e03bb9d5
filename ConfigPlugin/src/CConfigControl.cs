/*
 * Shows a logger's configuration as a stack of read-only summary grids beside a property grid.
 * There is one grid per enabled section, with a row per instance, and the property grid edits one
 * section at a time through descriptors built on demand. Data comes from the ILoggerConfig set by
 * pubSetLoggerConfigInterface: pubReloadData loads sections, parameters and dependencies into
 * pubFullSectionInfo, then rebuilds the grids and the combo box from them. Edits in the property
 * grid and the copy command go through pubSetParameterValue, which updates the entry, its summary
 * cell and any dependent values and enables Save. Save sends changed, writable values back; layout
 * and visibility choices persist through ConfigControlSettings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using ConfigPluginTypes;
using ConfigControlSettingsNmSp;

namespace ConfigPlugin
{
    public partial class CConfigControl : System.Windows.Forms.UserControl, 
                                  System.ComponentModel.ICustomTypeDescriptor, 
                                  ConfigPluginTypes.IConfigNotificator
    {
        /// <summary>
        /// Designer controls and menu items. prvMISettings and its two children are built by
        /// prvInitializeMenuItems rather than the designer, and prvMISettings is the menu handed
        /// out by pubGetMenu.
        /// </summary>
        private System.Windows.Forms.MenuItem prvMISettings;
        private System.Windows.Forms.MenuItem prvMISummaryTableSettings;
        private System.Windows.Forms.Splitter prvSummaryTableSplitter;
        private System.Windows.Forms.PropertyGrid prvSectionPropertyGrid;
        private System.Windows.Forms.Panel prvSectionPropertyGridPanel;
        private System.Windows.Forms.ComboBox prvSectionComboBox;
        private System.Windows.Forms.Panel prvSummaryTablePanel;
        private System.Windows.Forms.Panel prvAdditionalSummaryTablePanel;
        private System.Windows.Forms.PictureBox prvWELLAVEXPictureBox;
        private System.Windows.Forms.Label prvAllSettingsDisplayedLabel;
        private System.Windows.Forms.Button prvSaveButton;
        private System.Windows.Forms.Button prvReloadButton;
        private System.Windows.Forms.Label prvSummarySettingsLabel;
        private System.Windows.Forms.Label prvSectionSettingsLabel;
        private System.Windows.Forms.MenuItem prvMIPropertyGridSettings;

        /// <summary>
        /// Holds one DataTable per enabled section, named after it. It stays null until the first
        /// build, and prvResetSummaryTable relies on that null to skip the reset on a first load.
        /// </summary>
        private DataSet prvSummaryDataSet = null;
        /// <summary>
        /// One entry per section instance, filled by prvGetSectionsInfo in the logger's order. An
        /// entry's index is therefore also its pubCount and the section index the logger expects.
        /// Instances of an indexable section sit side by side, and the row-to-entry arithmetic and
        /// the dependency ranges rely on that.
        /// </summary>
        public FullSectionInfo[] pubFullSectionInfo;
        /// <summary>
        /// This is the count of entries in pubFullSectionInfo, not the count of distinct section
        /// names.
        /// </summary>
        public int pubSectionNumber = 0;
        /// <summary>
        /// Filled by prvGetDependencyInfo and walked by prvCheckDependency after each change; while
        /// it is null no dependency runs.
        /// </summary>
        public Dependency_Info[] pubDependencyInfo;
        public int pubDependencyNumber = 0;
        /// <summary>
        /// Set when an edit from the grid, a dependency or the copy command changes a parameter
        /// that is not public_virtual. Cleared by a load, a successful save or a restore.
        /// prvSaveCurrentChanges sends nothing while it is false.
        /// </summary>
        private bool prvSomeParameterWasChanged = false;
                
        /// <summary>
        /// Layout and visibility choices: read in the constructor, written back on Dispose, and
        /// consulted for every section's enable flags and column widths.
        /// </summary>
        private ConfigControlSettingsNmSp.ConfigControlSettings prvConfigControlSettings;
        /// <summary>
        /// Configuration shown by this control. pubNewConfigurationEvent follows only events whose
        /// previous ID equals it, and Reload refreshes it from the logger.
        /// </summary>
        public string pubConfigurationID;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Static, so every instance shares it; the constructor fixes its decimal separator to a
        /// point.
        /// </summary>
        public static System.Globalization.NumberFormatInfo pubNumberFormatInfo = new System.Globalization.NumberFormatInfo();
        /// <summary>
        /// Source of sections, parameters and dependencies, and target of saves. It must be set by
        /// pubSetLoggerConfigInterface before any load, reload or save.
        /// </summary>
        private ILoggerConfig prvILoggerConfig;
        /// <summary>
        /// Descriptors of the section shown in the property grid. prvSetSectionInThePropertyGrid
        /// rebuilds them and both GetProperties overloads return them; the value is null until a
        /// section is first shown.
        /// </summary>
        private PropertyDescriptorCollection prvPropertiesDescriptor;

        /// <summary>
        /// Context-menu entry of the property grid that copies the selected value to other
        /// instances of an indexable section. prvSetSectionInThePropertyGrid shows it only for
        /// indexable sections.
        /// </summary>
        private MenuItem prvCopyToSectionsMenuItem = new MenuItem("Copy to sections...");
        /// <summary>
        /// When true, parameters with private accessibility are shown in the summary tables and the
        /// property grid; clicking the picture box toggles it.
        /// </summary>
        private bool prvFullMode = false;
        /// <summary>
        /// Maps a combo box item index to an index in pubFullSectionInfo, because hidden sections
        /// get no item. For example, if entry 1 is hidden, item 1 maps to entry 2.
        /// </summary>
        private int[] prvComboBoxIndexToSummaryTableIndex;
        /// <summary>
        /// Index into pubFullSectionInfo of the section shown in the property grid. The value -1
        /// means none is shown, and setting the grid section then does nothing.
        /// </summary>
        private int prvCurrentSummarySection = -1;

        /// <summary>
        /// Set when the summary panel moves; the next Layout event of that panel rebuilds the
        /// tables and clears the flag.
        /// </summary>
        private bool prvLocationWasChanged = false;

        /// <summary>
        /// Lets the rebuild methods re-enter themselves on the UI thread through Invoke.
        /// </summary>
        private delegate void VoidDelegate();
          
        public void pubNewConfigurationEvent( ConfigPluginTypes.ConfigurationEventArgs locEvent)
        {
            // The event can arrive on another thread; the tables and descriptors it changes
            // belong to the UI thread.
            if ( this.InvokeRequired)
            {
                this.Invoke( new Action<ConfigPluginTypes.ConfigurationEventArgs>( pubNewConfigurationEvent), new object[] { locEvent });
                return;
            }
            // Follows only a switch away from the configuration shown. For example, shown ID "A"
            // with previous "A" and new "B" adopts "B" and applies the changed values. Shown "C"
            // ignores the event, and so does an event whose new ID equals the shown one.
            if ( pubConfigurationID != locEvent.pubNewConfigurationID && pubConfigurationID == locEvent.pubPreviousConfigurationID)
            {
                pubConfigurationID = locEvent.pubNewConfigurationID;

                // External values become the saved baseline: they neither enable Save nor run
                // dependencies.
                prvUpdateExternalValue( locEvent.parChangedParameters);
            }
        }

        /// <summary>
        /// Part of IConfigNotificator; a settings notification changes nothing here.
        /// </summary>
        public void pubNewSettingsEvent()
        {

        }

        public MenuItem[] pubGetMenu()
        {
            // Returns a one-element array holding the Settings menu. That menu is created by
            // prvInitializeMenuItems, which pubInitializeControl runs, so before that call the
            // element is null.
            MenuItem[] locMenu = new MenuItem[1];
            
            locMenu[0] = this.prvMISettings;

            return locMenu;
        }

        private void prvMISummaryTableSettings_Click(object sender, System.EventArgs e)
        {
            // Lets the user choose which parameters the summary shows, then rebuilds the tables
            // and the combo box from the same settings object that was handed to the dialog.
            SummaryTableConfigForm locSummaryTableConfigForm = new SummaryTableConfigForm(this.prvConfigControlSettings, this.pubFullSectionInfo, this.pubSectionNumber, this.prvFullMode, true, "Summary Table");
            locSummaryTableConfigForm.ShowDialog();
            locSummaryTableConfigForm.Dispose();
            // Without the reset the old grids would stay on the panel, because the create step
            // overwrites the entries' grid references with new grids.
            prvResetSummaryTable();
            prvCreateSummaryDataTables();
            prvFillSummaryDataTables();
            this.prvFillSectionComboBox();
        }

        private void prvMIPropertyGridSettings_Click(object sender, System.EventArgs e)
        {
            // Same dialog, opened for the property grid's choices; afterwards only the descriptors
            // of the section shown are rebuilt so they follow the new choices.
            SummaryTableConfigForm locSummaryTableConfigForm = new SummaryTableConfigForm(this.prvConfigControlSettings, this.pubFullSectionInfo, this.pubSectionNumber, this.prvFullMode, false, "Configuration");
            locSummaryTableConfigForm.ShowDialog();
            locSummaryTableConfigForm.Dispose();
            prvSetCurrentSectionInThePropertyGrid();
        }

        private void prvInitializeMenuItems()
        {
            // Builds the Settings menu that pubGetMenu hands out; each ampersand in a text marks
            // an access key.
            this.prvMISummaryTableSettings = new MenuItem();
            this.prvMISummaryTableSettings.Index = 0;
            this.prvMISummaryTableSettings.Text = "Enabling/Disabling Summary &Table Parameter...";
            this.prvMISummaryTableSettings.Click += new System.EventHandler(prvMISummaryTableSettings_Click);

            this.prvMIPropertyGridSettings = new MenuItem();
            this.prvMIPropertyGridSettings.Index = 0;
            this.prvMIPropertyGridSettings.Text = "Enabling/Disabling &Section Editor Parameter...";
            this.prvMIPropertyGridSettings.Click += new System.EventHandler(prvMIPropertyGridSettings_Click);

            this.prvMISettings = new MenuItem();
            this.prvMISettings.Index = 0;
            this.prvMISettings.MenuItems.AddRange(
                new System.Windows.Forms.MenuItem[] { 
                                                        this.prvMISummaryTableSettings,
                                                        this.prvMIPropertyGridSettings
                                                    });
            this.prvMISettings.Text = "&Settings";
        }

      
        /// <summary>
        /// Order matters. The old grids must be removed while pubFullSectionInfo still holds them,
        /// because prvGetSectionsInfo replaces the array. Dependencies and sections must be loaded
        /// before the tables are built.
        /// </summary>
        public void pubReloadData()
        {
            prvResetSummaryTable();
            prvGetSectionsInfo();
            prvGetDependencyInfo();
            
            prvCreateSummaryDataTables();
            prvFillSummaryDataTables();
            prvFillSectionComboBox();
            // Shows again the entry index held in prvCurrentSummarySection. The index is kept
            // across the reload, so it now names whatever entry sits at that position, and nothing
            // happens if it is -1 or past the new count.
            prvSetCurrentSectionInThePropertyGrid();
        }

        private void prvSaveButton_Click(object sender, System.EventArgs e)
        {
            // A save the logger refuses leaves the changes unsaved and Save enabled.
            if ( !prvSaveCurrentChanges())
                return;
            prvSaveButton.Enabled = false;
            prvSomeParameterWasChanged = false;
        }

        private void prvReloadButton_Click(object sender, System.EventArgs e)
        {
            // Takes the logger's current configuration ID before reloading, so later events are
            // compared against it. The reload discards unsaved edits: every entry is rebuilt from
            // the logger, and prvGetSectionsInfo clears the changed flag.
            pubConfigurationID = prvILoggerConfig.GetConfigurationID();
            pubReloadData();
        }

        private void Column_WidthChanged(object sender, System.EventArgs e)
        {
            // Stores a column's new width in the settings and resizes its grid by the same amount,
            // so the width survives the next rebuild and is written on Dispose.
            DataGridTextBoxColumn locColumn = (DataGridTextBoxColumn) sender;
            DataGridTableStyle locTableStyle = locColumn.DataGridTableStyle;
            // A column's width set while it is built, before its table style holds it, is no
            // user's resize.
            if ( locTableStyle == null)
                return;
            // Finds the entry that owns the column's table style; only first instances of enabled
            // sections own one.
            int locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                if ( pubFullSectionInfo[locCount].pubSummaryDataGridTableStyle == locTableStyle)
                    break;
                locCount++;
            }
            if ( locCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locCount];
                string locSectionName = locFullSectionInfo.pubSectionName;
                int locParameterNumber = locFullSectionInfo.pubParameter_Info.Length;
                // Finds the parameter slot whose alias equals the column's mapping name.
                int locCount1 = 0;
                while ( locCount1 < locParameterNumber)
                {
                    if ( locFullSectionInfo.pubParameter_Info[locCount1].pubParameterAlias == locColumn.MappingName)
                        break;
                    locCount1++;
                }
                if ( locCount1 < locParameterNumber)
                {
                    int locIndexSection = prvConfigControlSettings.pubFindSection(locSectionName);
                    SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locIndexSection];
                    int locIndexParameter = locSectionSettings.pubFindParameter(locFullSectionInfo.pubParameter_Info[locCount1].pubParameterAlias);
                    ParameterSettings locParameterSettings = (ParameterSettings) locSectionSettings.pubParameters[locIndexParameter];
                    if ( locParameterSettings.pubCellSize.Width != locColumn.Width && locFullSectionInfo.pubIndexableSectionCount == 0 || !locSectionSettings.pubEnable)
                    {
                        // Example: a stored width of 80 and a new column width of 100 widen the
                        // grid by 20 and store 100.
                        this.pubFullSectionInfo[locCount].pubSummaryDataGrid.Width += (locColumn.Width - locParameterSettings.pubCellSize.Width);
                        locParameterSettings.pubCellSize.Width = locColumn.Width;
                    }
                }
            }
        }


        /// <summary>
        /// Removes the summary grids from the panel, disposes them and drops the data set's tables.
        /// The entries keep their grid and table references until the next create step replaces
        /// them.
        /// </summary>
        private void prvResetSummaryTable()
        {
            // There is nothing to reset before the first build.
            if ( prvSummaryDataSet == null)
                return;
            // Invoke re-runs the whole method on the UI thread, and the return stops the calling
            // thread from running it a second time; the other rebuild methods follow the same
            // pattern.
            if ( prvSummaryTablePanel.InvokeRequired)
            {
                this.Invoke( new VoidDelegate( prvResetSummaryTable));
                return;
            }

            prvSummaryDataSet.Reset();

            int locCount = 0;
            while ( locCount < this.pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locCount];
                // Only first instances own a grid; later instances of an indexable section never
                // get one of their own.
                if ( locFullSectionInfo.pubIndexableSectionCount == 0 && locFullSectionInfo.pubSummaryDataGrid != null)
                {
                    prvSummaryTablePanel.Controls.Remove( locFullSectionInfo.pubSummaryDataGrid);
                    locFullSectionInfo.pubSummaryDataGrid.Dispose();
                }
                
                locCount++;
            }
            
        }

        /// <summary>
        /// Builds one read-only grid and table per enabled section, stacked top to bottom in the
        /// summary panel, and records them on the entries. A second pass widens every grid to the
        /// widest one so the stack lines up.
        /// </summary>
        private void prvCreateSummaryDataTables()
        {
            // With no sections there is nothing to build, and prvSummaryDataSet keeps its old
            // value.
            if ( pubSectionNumber == 0)
                return;
        
            // locWidth tracks the widest grid built so far, and locHeight the y-coordinate where
            // the next grid starts.
            int locWidth = 0;
            int locHeight = 0;

            if ( prvSummaryTablePanel.InvokeRequired)
            {
                this.Invoke( new VoidDelegate( prvCreateSummaryDataTables));
                return;
            }

            prvSummaryDataSet = new DataSet ("SummaryDataSet");
            DataTable locDataTable = null;
            prvSummaryTablePanel.SuspendLayout();

            int locTableCount = 0;
            while ( locTableCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locTableCount];
                string locSectionName = locFullSectionInfo.pubSectionName;
                int locSectionIndex = prvConfigControlSettings.pubFindSection(locSectionName);
                SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locSectionIndex];
                // A new section starts here. Dropping the previous table keeps a disabled section
                // from inheriting the table of the section before it.
                if ( locFullSectionInfo.pubIndexableSectionCount == 0)
                    locDataTable = null;
                if ( locFullSectionInfo.pubIndexableSectionCount == 0 && locSectionSettings.pubEnable)
                {
                    int locParameterNumber = locFullSectionInfo.pubParameter_Info.Length;

                    // create a dataGrid
                    int locRowHeaderSize = locSectionSettings.pubRawHeaderSize.Width;
                    // A grid's width starts at its row header and grows by each visible column.
                    // Example: a header of 40 and visible columns of 80 and 60 give 180, and the
                    // grid is then set to 181.
                    int locDataGridWidth = locRowHeaderSize;
                    locDataTable = prvSummaryDataSet.Tables.Add(locSectionName);

                    // Column styles are made for every parameter, shown or not, but only visible
                    // parameters get a data column.
                    DataGridTextBoxColumn[] locTextBoxColumnArray = new DataGridTextBoxColumn[locParameterNumber];

                    int locCount1 = 0;
                    while ( locCount1 < locParameterNumber)
                    {
                        FullParameter_Info locParameter_Info = locFullSectionInfo.pubParameter_Info[locCount1];
                        int locParameterSettingsIndex = locSectionSettings.pubFindParameter(locFullSectionInfo.pubParameter_Info[locCount1].pubParameterAlias);
                        ParameterSettings locParameterSettings = (ParameterSettings) locSectionSettings.pubParameters[locParameterSettingsIndex];

                        DataGridTextBoxColumn locDataGridTextBoxColumn = new System.Windows.Forms.DataGridTextBoxColumn();
                        locDataGridTextBoxColumn.WidthChanged += new System.EventHandler( Column_WidthChanged);
                        locDataGridTextBoxColumn.Format = "";
                        locDataGridTextBoxColumn.FormatInfo = null;
                        locDataGridTextBoxColumn.HeaderText = locParameter_Info.pubParameterAlias;
                        // The alias serves as both header and mapping name, and
                        // Column_WidthChanged and prvUpdateParameterInTheSummaryTable find the
                        // parameter again by it.
                        locDataGridTextBoxColumn.MappingName = locParameter_Info.pubParameterAlias;
                        locDataGridTextBoxColumn.Width = locParameterSettings.pubCellSize.Width;
                        locTextBoxColumnArray[locCount1] = locDataGridTextBoxColumn;
                        // A parameter is shown when the logger enables it, it is not private or
                        // full mode is on, and the settings enable it. prvFillSummaryDataTables
                        // uses the same test, so every value it writes has a column.
                        if ( locParameter_Info.pubParameterEnable && (prvFullMode || locParameter_Info.pubParameterAccessibility != "private") && locParameterSettings.pubEnable)
                        {
                            locDataTable.Columns.Add( locParameter_Info.pubParameterAlias,
                                typeof( System.String));
                            locDataGridWidth += locParameterSettings.pubCellSize.Width;
                        }
                        locCount1++;
                    }
                    
                    DataGridTableStyle locDataGridTableStyle = new DataGridTableStyle();
                    locDataGridTableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
                    // The style's mapping name equals the table name, which ties the style to the
                    // table once the grid is bound to a view of that table.
                    locDataGridTableStyle.MappingName = locSectionName;
                    locDataGridTableStyle.GridColumnStyles.AddRange(locTextBoxColumnArray);
                    locDataGridTableStyle.HeaderBackColor = System.Drawing.Color.PowderBlue;
                    
                    DataGrid locDataGrid = new System.Windows.Forms.DataGrid();
                    locDataGrid.Name = locSectionName;
                    locDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {locDataGridTableStyle});
                    locDataGrid.CaptionVisible = false;
                    locDataGrid.SelectionBackColor = System.Drawing.SystemColors.ActiveCaption;
                    locDataGrid.SelectionForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                    locDataGrid.DataMember = "";
                    locDataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
                    locDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
                    // Each grid starts where the previous one ends.
                    locDataGrid.Location = new Point( 0, locHeight);
                    // The height fits pubIndexableSectionNumber + 1 rows of PreferredRowHeight + 1
                    // pixels, plus 2. Example: a row height of 16 and a value of 3 give 17 * 4 + 2
                    // = 70 pixels.
                    locDataGrid.Height = (locDataGrid.PreferredRowHeight + 1) * ( locFullSectionInfo.pubIndexableSectionNumber + 1) + 2;
                    locDataGrid.RowHeaderWidth = locRowHeaderSize;
                    locDataGrid.Width = locDataGridWidth + 1;
                    locDataGrid.BackgroundColor = System.Drawing.SystemColors.Control;
                    
                    if ( locDataGrid.Width > locWidth)
                        locWidth = locDataGrid.Width;
                    locHeight += locDataGrid.Height;

                    // Place the object on the form.
                    locDataGrid.TabIndex = 0;
                    locDataGrid.FlatMode = true;
                    locDataGrid.ReadOnly = true;
                    // Entering a grid and moving its current cell both call the same handler,
                    // which picks the section for the property grid.
                    locDataGrid.Enter += new System.EventHandler(this.SummaryDataGrid_CurrentCellChanged);
                    locDataGrid.CurrentCellChanged += new System.EventHandler(this.SummaryDataGrid_CurrentCellChanged);

                    locDataGridTableStyle.DataGrid = locDataGrid;
                    
                    ((System.ComponentModel.ISupportInitialize)(locDataGrid)).BeginInit();

                    prvSummaryTablePanel.Controls.Add(locDataGrid);
                    ((System.ComponentModel.ISupportInitialize)(locDataGrid)).EndInit();

                    // Only the first instance's entry records the grid and style.
                    // Column_WidthChanged, the reset and the cell handler search for them there.
                    pubFullSectionInfo[locTableCount].pubSummaryDataGrid = locDataGrid;
                    pubFullSectionInfo[locTableCount].pubSummaryDataGridTableStyle = locDataGridTableStyle;
                }
                // This runs for every entry. A later instance inherits the table assigned to the
                // entry before it, which is its first instance, because instances are adjacent. A
                // disabled section gets null.
                pubFullSectionInfo[locTableCount].pubSummaryDataTable = locDataTable;
                locTableCount++;
            }

            // Second pass: widens each grid built above to the widest width so that all grids
            // share the same width. It repeats the first pass's test to find them.
            locTableCount = 0;
            while ( locTableCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locTableCount];
                string locSectionName = locFullSectionInfo.pubSectionName;
                int locSectionIndex = prvConfigControlSettings.pubFindSection(locSectionName);
                SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locSectionIndex];
                if ( locFullSectionInfo.pubIndexableSectionCount == 0 && locSectionSettings.pubEnable)
                    locFullSectionInfo.pubSummaryDataGrid.Width = locWidth;
                locTableCount++;
            }
            prvSummaryTablePanel.ResumeLayout();
        }

        /// <summary>
        /// Adds one row per section instance in entry order, so instance N of a section becomes row
        /// N of its table, the row prvUpdateParameterInTheSummaryTable writes to. Each new grid is
        /// then bound to a view of its table.
        /// </summary>
        private void prvFillSummaryDataTables()
        {
            if ( pubSectionNumber == 0)
                return;

            if ( prvSummaryTablePanel.InvokeRequired)
            {
                this.Invoke( new VoidDelegate( this.prvFillSummaryDataTables));
                return;
            }

            DataTable locDataTable = null;
                        
            // Carries the first instance's enable flag and table forward to the later instances
            // that follow it.
            bool locIndexable = true;
            int locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locCount];
                string locSectionName = locFullSectionInfo.pubSectionName;
                int locSectionIndex = prvConfigControlSettings.pubFindSection(locSectionName);
                SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locSectionIndex];
                // Only a first instance picks the table and the enable flag; later instances reuse
                // them.
                if ( locFullSectionInfo.pubIndexableSectionCount == 0)
                {
                    locDataTable = locFullSectionInfo.pubSummaryDataTable;
                    locIndexable = locSectionSettings.pubEnable;    
                }
                if ( locIndexable)
                {
                    DataRow locDataRow = locDataTable.NewRow();

                    int locParameterNumber = locFullSectionInfo.pubParameter_Info.Length;

                    int locCount1 = 0;
                    while ( locCount1 < locParameterNumber)
                    {
                        FullParameter_Info locParameter_Info = locFullSectionInfo.pubParameter_Info[locCount1];
                        int locParameterSettingsIndex = locSectionSettings.pubFindParameter(locFullSectionInfo.pubParameter_Info[locCount1].pubParameterAlias);
                        ParameterSettings locParameterSettings = (ParameterSettings) locSectionSettings.pubParameters[locParameterSettingsIndex];

                        // Same visibility test as the columns, so only existing columns are
                        // written.
                        if ( locParameter_Info.pubParameterEnable && (this.prvFullMode || locParameter_Info.pubParameterAccessibility != "private") && locParameterSettings.pubEnable)
                        {
                            locDataRow[locParameter_Info.pubParameterAlias] = locParameter_Info.pubParameterValue;
                        }
                        locCount1++;
                    }
                    locDataTable.Rows.Add( locDataRow);
                }
                locCount++;
            }

            // Each new grid is bound once its table is filled: Mono's DataGrid, bound before the
            // first row is added once the window exists, loses that row and its current cell.
            locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locCount];
                // A grid already bound keeps its source; only grids made by the last create step
                // have none.
                if ( locFullSectionInfo.pubSummaryDataGrid != null && locFullSectionInfo.pubSummaryDataGrid.DataSource == null)
                {
                    DataView locDataView = new DataView(locFullSectionInfo.pubSummaryDataTable);
                    // The view blocks adding and deleting rows, so the row count stays equal to
                    // the instance count.
                    locDataView.AllowNew = false;
                    locDataView.AllowDelete = false;
                    locFullSectionInfo.pubSummaryDataGrid.DataSource = locDataView;
                }
                locCount++;
            }
        }

        /// <summary>
        /// Reads every section and its parameters from the logger into new entries. Slot 0 of each
        /// parameter array holds a "Section Name" parameter built here, and slot k holds logger
        /// parameter k - 1.
        /// </summary>
        private void prvGetSectionsInfo()
        {
            pubSectionNumber = prvILoggerConfig.GetSectionNumber();
            
            // A count below one returns before the arrays are replaced.
            if ( pubSectionNumber < 1)
                return;
            pubFullSectionInfo = new FullSectionInfo[pubSectionNumber];
            // The combo map is sized for the case where every entry gets an item.
            this.prvComboBoxIndexToSummaryTableIndex = new int[pubSectionNumber];
            int locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = new FullSectionInfo( this.prvILoggerConfig.GetSectionInfo(locCount));
                pubFullSectionInfo[locCount] = locFullSectionInfo;
                string locSectionName = locFullSectionInfo.pubSectionName;
                
                // A negative parameter count leaves the entry's parameter array and pubCount unset
                // here.
                if ( locFullSectionInfo.pubParameterNumber >= 0)
                {
                    int locParameterNumber = locFullSectionInfo.pubParameterNumber + 1;
                    locFullSectionInfo.pubParameter_Info = new FullParameter_Info[locParameterNumber];
                    locFullSectionInfo.pubCount = locCount;
                    if ( locFullSectionInfo.pubSectionType == "indexable")
                    {
                        // Instance numbers are shown one-based with two digits. Example: instance
                        // count 0 of a section named Port gives Port01, and count 11 gives Port12.
                        locSectionName += (locFullSectionInfo.pubIndexableSectionCount+1).ToString("D2");
                    }
                    locFullSectionInfo.pubParameter_Info[0] = new FullParameter_Info("Section Name", locSectionName);
                    int locCount1 = 1;
                    while ( locCount1 < locParameterNumber)
                    {
                        pubFullSectionInfo[locCount].pubParameter_Info[locCount1] = new FullParameter_Info( this.prvILoggerConfig.GetParameter_Info(locCount, locCount1-1));
                        // pubCount keeps the logger's parameter index, one less than the slot;
                        // saves and dependencies add or subtract that 1.
                        pubFullSectionInfo[locCount].pubParameter_Info[locCount1].pubCount = locCount1-1;
                        locCount1++;
                    }
                }
                locCount++;
            }
            // A fresh load has nothing unsaved.
            prvSomeParameterWasChanged = false;
            prvSaveButton.Enabled = false;
        }

        private void prvGetDependencyInfo()
        {
            // Copies every dependency from the logger; with zero dependencies the array is not
            // replaced.
            pubDependencyNumber = prvILoggerConfig.GetDependencyNumber();
           
            if ( pubDependencyNumber == 0)
                return;

            pubDependencyInfo = new Dependency_Info[pubDependencyNumber];
            int locCount = 0;
            while ( locCount < pubDependencyNumber)
            {
                pubDependencyInfo[locCount] = prvILoggerConfig.GetDependency_Info(locCount);
                locCount++;
            }
        }

        /// <summary>
        /// parParameterCount is a slot index, already shifted by the "Section Name" slot. A
        /// parameter with no visible column, or of a section with no table, is silently skipped.
        /// </summary>
        private void prvUpdateParameterInTheSummaryTable(int parSectionCount, int parParameterCount)
        {
            FullSectionInfo locFullSectionInfo = pubFullSectionInfo[parSectionCount];
            FullParameter_Info locFullParameter_Info = locFullSectionInfo.pubParameter_Info[parParameterCount];
            string locParameterAlias = locFullParameter_Info.pubParameterAlias;
            DataTable locDataTable = locFullSectionInfo.pubSummaryDataTable;
            if ( locDataTable == null)
                return;
            int locColumnNumber = locDataTable.Columns.Count;
            int locCount = 0;
            while ( locCount < locColumnNumber)
            {
                if ( locDataTable.Columns[locCount].ToString() == locParameterAlias)
                    break;
                locCount++;
            }
                    
            if ( locCount < locColumnNumber)
            {
                int locIndexableCount = locFullSectionInfo.pubIndexableSectionCount;
                // The row index is the instance's count, matching the order in which
                // prvFillSummaryDataTables added the rows.
                DataRow locDataRow = locDataTable.Rows[locIndexableCount];
                locDataRow[locCount] = locFullParameter_Info.pubParameterValue;
            }
        }

        private bool prvSaveCurrentChanges()
        {
            // Sends every changed, writable parameter to the logger in one call. Returns true when
            // nothing was flagged as changed or the logger accepts, and false when the logger
            // refuses.
            if ( this.prvSomeParameterWasChanged)
            {
                ArrayList locSaveArray = new ArrayList();
                
                FullSectionInfo[] locFullSectionInfo = pubFullSectionInfo;
                int locCount = 0;
                while ( locCount < locFullSectionInfo.Length)
                {
                    FullSectionInfo locCurrentFullSectionInfo = locFullSectionInfo[locCount];
                    FullParameter_Info[] locFullParameter_Info = locCurrentFullSectionInfo.pubParameter_Info;
                    int locCount1 = 0;
                    while ( locCount1 < locFullParameter_Info.Length)
                    {
                        FullParameter_Info locCurrentFullParameter_Info = locFullParameter_Info[locCount1];
                        // A parameter counts as changed when its value differs from its old value;
                        // public_virtual and public_read_only parameters are never sent.
                        if ( locCurrentFullParameter_Info.pubParameterOldValue != locCurrentFullParameter_Info.pubParameterValue && locCurrentFullParameter_Info.pubParameterAccessibility != "public_virtual"
                            && locCurrentFullParameter_Info.pubParameterAccessibility != "public_read_only")
                        {
                            Parameter_Value locParameter_ValueForSave = new Parameter_Value();
                            // Indices are the logger's: the section's pubCount and the parameter's
                            // pubCount, which is one below its slot.
                            locParameter_ValueForSave.pubSectionCount = locCurrentFullSectionInfo.pubCount;
                            locParameter_ValueForSave.pubParameterCount = locCurrentFullParameter_Info.pubCount;
                            locParameter_ValueForSave.pubParameterValue = locCurrentFullParameter_Info.pubParameterValue;

                            locSaveArray.Add(locParameter_ValueForSave);
                        }
                        locCount1++;
                    }
                    locCount++;
                }

                // The old values are updated only once the logger took them, so after a failed
                // save they still count as changed.
                if ( !prvILoggerConfig.SetParameterValues( locSaveArray))
                    return false;
                // Accepted values become the new old values; the slot is the saved parameter index
                // plus 1.
                foreach ( Parameter_Value locSavedValue in locSaveArray)
                    pubFullSectionInfo[locSavedValue.pubSectionCount].pubParameter_Info[locSavedValue.pubParameterCount+1].pubParameterOldValue = locSavedValue.pubParameterValue;
                prvSomeParameterWasChanged = false;

                return true;
            }
            else
                return true;
        }

        private void prvRestoreCurrentChanges()
        {
            // Puts every changed parameter back to its old value and clears the flag. The summary
            // table and the property grid are not refreshed here.
            if ( prvSomeParameterWasChanged)
            {
                int locCount = 0;
                while ( locCount < pubSectionNumber)
                {
                    FullSectionInfo locCurrentFullSectionInfo = pubFullSectionInfo[locCount];
                    string locSectionName = locCurrentFullSectionInfo.pubSectionName;
                    int locParameterNumber = locCurrentFullSectionInfo.pubParameter_Info.Length;
                    int locCount1 = 0;
                    while ( locCount1 < locParameterNumber)
                    {
                        FullParameter_Info locCurrentFullParameter_Info = locCurrentFullSectionInfo.pubParameter_Info[locCount1];
                        if ( locCurrentFullParameter_Info.pubParameterOldValue != locCurrentFullParameter_Info.pubParameterValue)
                            locCurrentFullParameter_Info.pubParameterValue = locCurrentFullParameter_Info.pubParameterOldValue;
                        locCount1++;
                    }
                    locCount++;
                }
                prvSomeParameterWasChanged = false;
            }
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing)
        {
            // Settings are written on every Dispose, whatever the value of disposing, so the panel
            // width and column widths changed in this session are kept.
            this.prvConfigControlSettings.pubWriteSettings();

            if( disposing)
            {
                if( components != null)
                    components.Dispose();
            }
            base.Dispose( disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CConfigControl));
            this.prvSummaryTablePanel = new System.Windows.Forms.Panel();
            this.prvSectionPropertyGridPanel = new System.Windows.Forms.Panel();
            this.prvSectionSettingsLabel = new System.Windows.Forms.Label();
            this.prvSectionComboBox = new System.Windows.Forms.ComboBox();
            this.prvSectionPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.prvSummaryTableSplitter = new System.Windows.Forms.Splitter();
            this.prvAdditionalSummaryTablePanel = new System.Windows.Forms.Panel();
            this.prvSummarySettingsLabel = new System.Windows.Forms.Label();
            this.prvReloadButton = new System.Windows.Forms.Button();
            this.prvSaveButton = new System.Windows.Forms.Button();
            this.prvAllSettingsDisplayedLabel = new System.Windows.Forms.Label();
            this.prvWELLAVEXPictureBox = new System.Windows.Forms.PictureBox();
            this.prvSectionPropertyGridPanel.SuspendLayout();
            this.prvAdditionalSummaryTablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // prvSummaryTablePanel
            // 
            this.prvSummaryTablePanel.AutoScroll = true;
            this.prvSummaryTablePanel.AutoScrollMinSize = new System.Drawing.Size(300, 300);
            this.prvSummaryTablePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.prvSummaryTablePanel.Location = new System.Drawing.Point(0, 30);
            this.prvSummaryTablePanel.Name = "prvSummaryTablePanel";
            this.prvSummaryTablePanel.Size = new System.Drawing.Size(296, 144);
            this.prvSummaryTablePanel.TabIndex = 2;
            this.prvSummaryTablePanel.LocationChanged += new System.EventHandler(this.prvSummaryTablePanel_LocationChanged);
            this.prvSummaryTablePanel.Layout += new System.Windows.Forms.LayoutEventHandler(this.prvSummaryTablePanel_Layout);
            // 
            // prvSectionPropertyGridPanel
            // 
            this.prvSectionPropertyGridPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.prvSectionPropertyGridPanel.Controls.Add(this.prvSectionSettingsLabel);
            this.prvSectionPropertyGridPanel.Controls.Add(this.prvSectionComboBox);
            this.prvSectionPropertyGridPanel.Controls.Add(this.prvSectionPropertyGrid);
            this.prvSectionPropertyGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prvSectionPropertyGridPanel.DockPadding.Left = 5;
            this.prvSectionPropertyGridPanel.Location = new System.Drawing.Point(312, 0);
            this.prvSectionPropertyGridPanel.Name = "prvSectionPropertyGridPanel";
            this.prvSectionPropertyGridPanel.Size = new System.Drawing.Size(272, 304);
            this.prvSectionPropertyGridPanel.TabIndex = 3;
            this.prvSectionPropertyGridPanel.SizeChanged += new System.EventHandler(this.prvSectionPropertyGridPanel_SizeChanged);
            // 
            // prvSectionSettingsLabel
            // 
            this.prvSectionSettingsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.prvSectionSettingsLabel.Location = new System.Drawing.Point(64, 8);
            this.prvSectionSettingsLabel.Name = "prvSectionSettingsLabel";
            this.prvSectionSettingsLabel.Size = new System.Drawing.Size(110, 23);
            this.prvSectionSettingsLabel.TabIndex = 8;
            this.prvSectionSettingsLabel.Text = "Section Editor";
            // 
            // prvSectionComboBox
            // 
            this.prvSectionComboBox.Location = new System.Drawing.Point(8, 40);
            this.prvSectionComboBox.Name = "prvSectionComboBox";
            this.prvSectionComboBox.Size = new System.Drawing.Size(224, 21);
            this.prvSectionComboBox.TabIndex = 1;
            this.prvSectionComboBox.SelectedIndexChanged += new System.EventHandler(this.prvSectionComboBox_SelectedIndexChanged);
            // 
            // prvSectionPropertyGrid
            // 
            this.prvSectionPropertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.prvSectionPropertyGrid.LargeButtons = false;
            this.prvSectionPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.prvSectionPropertyGrid.Location = new System.Drawing.Point(8, 72);
            this.prvSectionPropertyGrid.Name = "prvSectionPropertyGrid";
            this.prvSectionPropertyGrid.Size = new System.Drawing.Size(232, 216);
            this.prvSectionPropertyGrid.TabIndex = 0;
            this.prvSectionPropertyGrid.Text = "PropertyGrid";
            this.prvSectionPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.prvSectionPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // prvSummaryTableSplitter
            // 
            this.prvSummaryTableSplitter.Location = new System.Drawing.Point(312, 0);
            this.prvSummaryTableSplitter.Name = "prvSummaryTableSplitter";
            this.prvSummaryTableSplitter.Size = new System.Drawing.Size(4, 304);
            this.prvSummaryTableSplitter.TabIndex = 6;
            this.prvSummaryTableSplitter.TabStop = false;
            this.prvSummaryTableSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.prvSummaryTableSplitter_SplitterMoved);
            // 
            // prvAdditionalSummaryTablePanel
            // 
            this.prvAdditionalSummaryTablePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.prvAdditionalSummaryTablePanel.Controls.Add(this.prvSummarySettingsLabel);
            this.prvAdditionalSummaryTablePanel.Controls.Add(this.prvReloadButton);
            this.prvAdditionalSummaryTablePanel.Controls.Add(this.prvSaveButton);
            this.prvAdditionalSummaryTablePanel.Controls.Add(this.prvAllSettingsDisplayedLabel);
            this.prvAdditionalSummaryTablePanel.Controls.Add(this.prvWELLAVEXPictureBox);
            this.prvAdditionalSummaryTablePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.prvAdditionalSummaryTablePanel.Location = new System.Drawing.Point(0, 0);
            this.prvAdditionalSummaryTablePanel.Name = "prvAdditionalSummaryTablePanel";
            this.prvAdditionalSummaryTablePanel.Size = new System.Drawing.Size(312, 304);
            this.prvAdditionalSummaryTablePanel.TabIndex = 7;
            this.prvAdditionalSummaryTablePanel.SizeChanged += new System.EventHandler(this.prvAdditionalSummaryTablePanel_SizeChanged);
            // 
            // prvSummarySettingsLabel
            // 
            this.prvSummarySettingsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.prvSummarySettingsLabel.Location = new System.Drawing.Point(64, 8);
            this.prvSummarySettingsLabel.Name = "prvSummarySettingsLabel";
            this.prvSummarySettingsLabel.Size = new System.Drawing.Size(176, 23);
            this.prvSummarySettingsLabel.TabIndex = 7;
            this.prvSummarySettingsLabel.Text = "Summary Settings Table";
            // 
            // prvReloadButton
            // 
            this.prvReloadButton.Location = new System.Drawing.Point(232, 248);
            this.prvReloadButton.Name = "prvReloadButton";
            this.prvReloadButton.TabIndex = 6;
            this.prvReloadButton.Text = "Reload";
            this.prvReloadButton.Click += new System.EventHandler(this.prvReloadButton_Click);
            // 
            // prvSaveButton
            // 
            this.prvSaveButton.Location = new System.Drawing.Point(144, 248);
            this.prvSaveButton.Name = "prvSaveButton";
            this.prvSaveButton.TabIndex = 5;
            this.prvSaveButton.Text = "Save";
            this.prvSaveButton.Click += new System.EventHandler(this.prvSaveButton_Click);
            // 
            // prvAllSettingsDisplayedLabel
            // 
            this.prvAllSettingsDisplayedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.prvAllSettingsDisplayedLabel.ForeColor = System.Drawing.Color.Red;
            this.prvAllSettingsDisplayedLabel.Location = new System.Drawing.Point(144, 200);
            this.prvAllSettingsDisplayedLabel.Name = "prvAllSettingsDisplayedLabel";
            this.prvAllSettingsDisplayedLabel.Size = new System.Drawing.Size(176, 32);
            this.prvAllSettingsDisplayedLabel.TabIndex = 4;
            this.prvAllSettingsDisplayedLabel.Text = "ALL SETTINGS DISPLAYED";
            this.prvAllSettingsDisplayedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // prvWELLAVEXPictureBox
            // 
            this.prvWELLAVEXPictureBox.BackColor = System.Drawing.SystemColors.Control;
            this.prvWELLAVEXPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("prvWELLAVEXPictureBox.Image")));
            this.prvWELLAVEXPictureBox.Location = new System.Drawing.Point(8, 192);
            this.prvWELLAVEXPictureBox.Name = "prvWELLAVEXPictureBox";
            this.prvWELLAVEXPictureBox.Size = new System.Drawing.Size(112, 96);
            this.prvWELLAVEXPictureBox.TabIndex = 3;
            this.prvWELLAVEXPictureBox.TabStop = false;
            this.prvWELLAVEXPictureBox.Click += new System.EventHandler(this.prvWELLAVEXPictureBox_Click);
            // 
            // CConfigControl
            // 
            this.Controls.Add(this.prvSummaryTableSplitter);
            this.Controls.Add(this.prvSectionPropertyGridPanel);
            this.Controls.Add(this.prvSummaryTablePanel);
            this.Controls.Add(this.prvAdditionalSummaryTablePanel);
            this.Name = "CConfigControl";
            this.Size = new System.Drawing.Size(584, 304);
            this.SizeChanged += new System.EventHandler(this.CConfigControl_SizeChanged);
            this.prvSectionPropertyGridPanel.ResumeLayout(false);
            this.prvAdditionalSummaryTablePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Each stage has its own try block. A settings failure leaves the default settings and does
        /// not stop the remaining setup; a designer failure is thrown to the caller.
        /// </summary>
        public CConfigControl()
        {
            // The separator is set on the static object, so it applies to every instance and every
            // user of pubNumberFormatInfo.
            pubNumberFormatInfo.NumberDecimalSeparator = ".";
            try
            {
                // A null result means no stored settings exist: defaults are created and written
                // at once.
                prvConfigControlSettings = (ConfigControlSettings) ConfigControlSettings.pubReadSettings();
                if ( prvConfigControlSettings == null)
                {
                    prvConfigControlSettings = new ConfigControlSettings();
                    prvConfigControlSettings.pubWriteSettings();
                }
            }
            catch(Exception e)
            {
                // Settings that cannot be read are the defaults, never null.
                if ( prvConfigControlSettings == null)
                    prvConfigControlSettings = new ConfigControlSettings();
            }
            try
            {
                InitializeComponent();

            }
            catch(Exception e){throw;}
         
            try
            {
                // Set summary table width (configSettings) and visualisation.
                prvAdditionalSummaryTablePanel.Width = prvConfigControlSettings.pubSummaryTablePanelSize.Width;
                
                prvCopyToSectionsMenuItem.Visible = true;
                this.prvCopyToSectionsMenuItem.Click += new System.EventHandler(this.prvCopyToSections);
                // Ctrl+L runs the copy command through the property grid's context menu.
                this.prvCopyToSectionsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
                prvSectionPropertyGrid.ContextMenu = new System.Windows.Forms.ContextMenu();
                prvSectionPropertyGrid.ContextMenu.MenuItems.Add( prvCopyToSectionsMenuItem);
            }
            catch(Exception e){throw;}
        }

        #region UI Handling
        private void prvSummaryTableSplitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            // Records the left panel's width in the settings after each drag; Dispose writes it.
            prvConfigControlSettings.pubSummaryTablePanelSize.Width = prvAdditionalSummaryTablePanel.Width;
        }

        private void CConfigControl_SizeChanged(object sender, System.EventArgs e)
        {
        }

        private void prvAdditionalSummaryTablePanel_SizeChanged(object sender, System.EventArgs e)
        {
            // Lays out the left panel from its size. Example: a height of 304 gives a table panel
            // 169 high starting at y = 30, the picture at y = 194, the full-mode label at y = 204
            // and the buttons at y = 264.
            prvSummaryTablePanel.Location = new System.Drawing.Point(0, 30);
            prvSummaryTablePanel.Width = prvAdditionalSummaryTablePanel.Width - 1;
            prvSummaryTablePanel.Height = prvAdditionalSummaryTablePanel.Height - 135;
            // Centers the title. Example: a panel width of 312 and a label width of 176 put it at
            // x = 68.
            prvSummarySettingsLabel.Location = new System.Drawing.Point( (prvAdditionalSummaryTablePanel.Width - prvSummarySettingsLabel.Width)/2, 2);
            prvWELLAVEXPictureBox.Location = new System.Drawing.Point( 2, prvAdditionalSummaryTablePanel.Height - 110);
            prvSaveButton.Location = new System.Drawing.Point( 140, prvAdditionalSummaryTablePanel.Height - 40);
            prvReloadButton.Location = new System.Drawing.Point( 240, prvAdditionalSummaryTablePanel.Height - 40);
            prvAllSettingsDisplayedLabel.Location = new System.Drawing.Point( 140, prvAdditionalSummaryTablePanel.Height - 100);
            if ( prvFullMode)
                prvAllSettingsDisplayedLabel.Visible = true;
            else
                prvAllSettingsDisplayedLabel.Visible = false;
        }

        private void prvSectionPropertyGridPanel_SizeChanged(object sender, System.EventArgs e)
        {
            // Example: a panel 272 by 304 gives a property grid 268 wide and 247 high at (2, 55),
            // and a combo box 268 wide at (2, 30).
            prvSectionPropertyGrid.Location = new System.Drawing.Point( 2, 55);
            prvSectionPropertyGrid.Width = prvSectionPropertyGridPanel.Width - 4;
            prvSectionPropertyGrid.Height = prvSectionPropertyGridPanel.Height - 57;
            prvSectionSettingsLabel.Location = new System.Drawing.Point( (prvSectionPropertyGrid.Width - prvSectionSettingsLabel.Width)/2, 2);
            prvSectionComboBox.Location = new System.Drawing.Point( 2, 30);
            prvSectionComboBox.Width = prvSectionPropertyGridPanel.Width - 4;
        }

        /// <summary>
        /// Each click toggles full mode, which shows private parameters, and rebuilds the table,
        /// the combo box and the grid so that all of them apply the new visibility.
        /// </summary>
        private void prvWELLAVEXPictureBox_Click(object sender, System.EventArgs e)
        {
            if ( prvFullMode)
                prvFullMode = false;
            else
                prvFullMode = true;
            if ( prvFullMode)
                prvAllSettingsDisplayedLabel.Visible = true;
            else
                prvAllSettingsDisplayedLabel.Visible = false;
            prvResetSummaryTable();
            prvCreateSummaryDataTables();
            prvFillSummaryDataTables();
            prvFillSectionComboBox();
            prvSetCurrentSectionInThePropertyGrid();
        }

        /// <summary>
        /// Expects pubSectionNumber and pubFullSectionInfo to be loaded already. Each step is
        /// isolated so one failure does not block the menus.
        /// </summary>
        public void pubInitializeControl()
        {
            // The map is reallocated for the current count, and prvFillSectionComboBox then fills
            // it.
            this.prvComboBoxIndexToSummaryTableIndex = new int[pubSectionNumber];
           
            prvSomeParameterWasChanged = false;
            prvSaveButton.Enabled = false;
          
            // sequence for visualisation
            try
            {
                prvCreateSummaryDataTables();
            }
            catch{;};

            try
            {
                prvFillSummaryDataTables();
            }
            catch
            {;}
           
            try
            {
                prvFillSectionComboBox();
            }
            catch{;}

            try
            {
                // The Settings menu is created here, so pubGetMenu returns it only after this
                // call.
                prvInitializeMenuItems();
            }
            catch{;}

            // Selecting item 0 raises SelectedIndexChanged, which maps the item to an entry and
            // shows that section in the property grid. The call sits outside the try blocks, so it
            // throws when the combo box has no items.
            this.prvSectionComboBox.SelectedIndex = 0;
        }
        #endregion
        
        #region SetSettings
        public void pubSetLoggerConfigInterface( ConfigPluginTypes.ILoggerConfig parILoggerConfig)
        {
            // Stores the logger interface used by every load, save and ID lookup; it must be
            // called before pubReloadData.
            prvILoggerConfig = parILoggerConfig;
        }

        /// <summary>
        /// Makes the property grid read the descriptors again, marshalling to the UI thread when
        /// called from another one.
        /// </summary>
        private void prvSetPropertyGridSafe()
        {
            if ( this.prvSectionPropertyGrid.InvokeRequired)
                this.Invoke( new VoidDelegate( prvSetPropertyGridSafe));
            else
                prvSectionPropertyGrid.SelectedObject = this;
        }
        
        private void prvUpdateExternalValue( System.Collections.ArrayList locNewValueArray)
        {
            // Applies values pushed by the logger. Each becomes both the value and the old value.
            // When its section is shown, the descriptor with the same name, compared
            // case-insensitively, gets the value too. Items that are not Parameter_Value are
            // skipped.
            foreach (object locCurrentNewValue in locNewValueArray)
            {
                Parameter_Value locParameter_Value = locCurrentNewValue as Parameter_Value;
                if ( locParameter_Value != null)
                {
                    this.pubSetExternalParameterValue( locParameter_Value);
                    if ( prvCurrentSummarySection == locParameter_Value.pubSectionCount)
                    {
                        // pubParameterCount is the logger's index, so the slot is one higher.
                        string locParameterName = pubFullSectionInfo[locParameter_Value.pubSectionCount].pubParameter_Info[locParameter_Value.pubParameterCount+1].pubParameterName.ToLower();
                        int locCount1 = 0;
                        while (locCount1 < prvPropertiesDescriptor.Count)
                        {
                            BaseParameterDescriptor locBaseParameterDescriptor = (BaseParameterDescriptor) prvPropertiesDescriptor[locCount1];
                            if (locBaseParameterDescriptor.pubParamName.ToLower() == locParameterName)
                            {
                                locBaseParameterDescriptor.pubSetCurrentValue(locParameter_Value.pubParameterValue);
                                // The grid is refreshed once for each matching value, and the
                                // search stops at the first descriptor with that name.
                                prvSetPropertyGridSafe();
                                break;
                            }
                            locCount1++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies values computed by a dependency. Unlike prvUpdateExternalValue, these go through
        /// pubSetParameterValue, so they can mark the configuration as changed and trigger further
        /// dependencies.
        /// </summary>
        private void prvUpdateValue(int parSectionCount, System.Collections.ArrayList locNewValueArray, bool parEraseOldValue)
        {
            foreach (object locCurrentNewValue in locNewValueArray)
            {
                Parameter_Value locParameter_Value = locCurrentNewValue as Parameter_Value;
                if ( locParameter_Value != null)
                {
                    // parEraseOldValue is false when called from prvCheckDependency, so the old
                    // value stays and the change is saved with the user's edits.
                    this.pubSetParameterValue( locParameter_Value, parEraseOldValue);
                    // Only a value that went to the section shown reaches its descriptor.
                    if ( prvCurrentSummarySection == locParameter_Value.pubSectionCount)
                    {
                        string locParameterName = pubFullSectionInfo[locParameter_Value.pubSectionCount].pubParameter_Info[locParameter_Value.pubParameterCount+1].pubParameterName.ToLower();
                        int locCount1 = 0;
                        while (locCount1 < prvPropertiesDescriptor.Count)
                        {
                            BaseParameterDescriptor locBaseParameterDescriptor = (BaseParameterDescriptor) prvPropertiesDescriptor[locCount1];
                            if (locBaseParameterDescriptor.pubParamName.ToLower() == locParameterName)
                            {
                                locBaseParameterDescriptor.pubSetCurrentValue(locParameter_Value.pubParameterValue);
                                prvSectionPropertyGrid.SelectedObject = this;
                                break;
                            }
                            locCount1++;
                        }
                    }
                }
            }
        }

        private void prvUpdateDefault(int parSectionCount, System.Collections.ArrayList locNewValueArray)
        {
            // Applies dependency results as defaults. A value that pubSetParameterDefault rejects
            // is skipped. An accepted value also updates the default of the matching descriptor in
            // the section shown, without refreshing the grid.
            foreach (object locCurrentNewValue in locNewValueArray)
            {
                Parameter_Value locParameter_Value = locCurrentNewValue as Parameter_Value;
                if ( locParameter_Value != null)
                {
                    if (!this.pubSetParameterDefault( locParameter_Value))
                        continue;
                    if ( prvCurrentSummarySection == locParameter_Value.pubSectionCount)
                    {
                        string locParameterName = pubFullSectionInfo[locParameter_Value.pubSectionCount].pubParameter_Info[locParameter_Value.pubParameterCount+1].pubParameterName.ToLower();
                        int locCount1 = 0;
                        while (locCount1 < prvPropertiesDescriptor.Count)
                        {
                            BaseParameterDescriptor locBaseParameterDescriptor = (BaseParameterDescriptor) prvPropertiesDescriptor[locCount1];
                            if (locBaseParameterDescriptor.pubParamName.ToLower() == locParameterName)
                            {
                                locBaseParameterDescriptor.pubSetDefault(locParameter_Value.pubParameterValue);
                                break;
                            }
                            locCount1++;
                        }
                    }
                }
            }
        }

        public void prvCheckDependency( int parSectionCount, int parParameterCount)
        {
            // Runs every dependency that lists the changed parameter among its inputs, matching
            // section and parameter names case-insensitively. A "value" dependency sets its
            // target's value and a "default" dependency sets its target's default; any other kind
            // is ignored. parParameterCount is the logger's index.
            if ( pubDependencyInfo == null)
                return;
            string locSectionName = pubFullSectionInfo[parSectionCount].pubSectionName.ToLower();
            string locParameterName = pubFullSectionInfo[parSectionCount].pubParameter_Info[parParameterCount+1].pubParameterName.ToLower();
            int locCount = 0;
            while ( locCount < pubDependencyInfo.Length)
            {
                Dependency_Info locDependencyInfo = pubDependencyInfo[locCount];
                ArrayList locParameterList = locDependencyInfo.pubParameterList;
                int locCount1 = 0;
                while ( locCount1 < locParameterList.Count)
                {
                    Parameter_FullName locParameter_FullName = (Parameter_FullName) locParameterList[locCount1];
                    if ( locParameter_FullName.pubParameterName.ToLower() == locParameterName && locParameter_FullName.pubSectionName.ToLower() == locSectionName)
                    {
                        if ( locDependencyInfo.pubDependencyValue == "value")
                        {
                            // Results go through pubSetParameterValue or pubSetParameterDefault,
                            // which call back here for each changed target, so chains of
                            // dependencies run depth-first. A target whose value does not change
                            // ends its chain.
                            ArrayList locNewValueArray = prvExecuteDependency( parSectionCount, locDependencyInfo);
                            if ( locNewValueArray != null)
                                prvUpdateValue( parSectionCount, locNewValueArray, false);
                        }
                        else
                        {
                            if ( locDependencyInfo.pubDependencyValue == "default")
                            {
                                ArrayList locNewValueArray = prvExecuteDependency( parSectionCount, locDependencyInfo);
                                if ( locNewValueArray != null)
                                    prvUpdateDefault( parSectionCount, locNewValueArray);
                            }
                        }
                    }
                    locCount1++;
                }
                locCount++;
            }
        }

        private string prvDependencyFormula( int parSectionCount, Dependency_Info parDependency_Info)
        {
            // Maps the dependency's formula name to its helper. An unknown name gives null, which
            // the later steps treat as no change.
            string locDependencyFormula = parDependency_Info.pubDependencyFormula;
            string locNewValue = null;
            if ( locDependencyFormula == "multiply_p1_by_p2")
            {
                locNewValue = prvMultiplyP1ByP2( parSectionCount, parDependency_Info.pubParameterList);
            }
            else
            {
                if ( locDependencyFormula == "divide_p1_by_p2")
                {
                    locNewValue = prvDivideP1ByP2( parSectionCount, parDependency_Info.pubParameterList);
                }
                else
                {
                    if ( locDependencyFormula == "p1_and_p2_to_string")
                    {
                        locNewValue = prvP1AndP2ToString( parSectionCount, parDependency_Info.pubParameterList, parDependency_Info.pubConstantStringList);
                    }
                    else
                    {
                        if ( locDependencyFormula == "get_value_by_default")
                        {
                            locNewValue = prvGetValueByDefault( parSectionCount, parDependency_Info.pubParameterList);
                        }
                        else
                        {
                            if ( locDependencyFormula == "if_str1_equal_than_changeto_str2")
                            {
                                locNewValue = prvIfStr1EqualParameterValueThanChangeToStr2( parSectionCount, parDependency_Info.pubParameterList, parDependency_Info.pubConstantStringList);
                            }
                            else
                            {
                                locNewValue = prvUnknownFormula( parSectionCount, parDependency_Info.pubSectionName, parDependency_Info.pubParameterName);
                            }
                        }
                    }
                }
            }
            return locNewValue;
        }

        private ArrayList prvExecuteDependency( int parSectionCount, Dependency_Info parDependency_Info)
        {
            // Works out which entries the dependency writes and computes a value for each. An
            // indexable target in another section than the trigger gets all its instances, and an
            // indexable target in the trigger's own section gets only the trigger's instance. A
            // plain target gets its one entry. Returns null when no value was produced.
            int locSectionCount = prvFindSectionByName( parDependency_Info.pubSectionName);
            int locFinalSectionCount;
            if ( pubFullSectionInfo[locSectionCount].pubSectionName.ToLower() != pubFullSectionInfo[parSectionCount].pubSectionName.ToLower()
                && pubFullSectionInfo[locSectionCount].pubSectionType == "indexable")
            {
                // Example: a target whose first instance is entry 8, with
                // pubIndexableSectionNumber 3, covers entries 8, 9 and 10; this relies on
                // instances being adjacent.
                locFinalSectionCount = locSectionCount + pubFullSectionInfo[locSectionCount].pubIndexableSectionNumber;
            }
            else
            {
                if ( pubFullSectionInfo[locSectionCount].pubSectionType == "indexable")
                {
                    locSectionCount = parSectionCount;
                    locFinalSectionCount = parSectionCount+1;
                }
                else
                    locFinalSectionCount = locSectionCount + 1;
            }

            ArrayList locNewValueArray = new ArrayList();
            while ( locSectionCount < locFinalSectionCount)
            {
                // The formula is evaluated with the trigger's section for every target, so all
                // targets get values computed from the same inputs.
                string locNewValue = prvDependencyFormula( parSectionCount, parDependency_Info);
                if ( locNewValue != null)
                {
                    int locParameterNumber = prvFindParameterByName( pubFullSectionInfo[locSectionCount], parDependency_Info.pubParameterName);
                    FullParameter_Info locFullParameter_Info = pubFullSectionInfo[locSectionCount].pubParameter_Info[locParameterNumber];
                    // The value queued is whatever the target's pubValidate returns for it.
                    locNewValue = locFullParameter_Info.pubValidate( locNewValue);
                    // The parameter index is stored one below the slot, as the setters expect.
                    locNewValueArray.Add( new Parameter_Value( locSectionCount, locParameterNumber-1, locNewValue));
                }
                locSectionCount++;
            }
            
            if ( locNewValueArray.Count == 0)
                return null;
            else
                return locNewValueArray;
        }

        Parameter_Info prvGetParameter_Info( int parSectionCount, Parameter_FullName parParameter_FullName)
        {
            // Resolves a dependency input by name. An input whose section is indexable is read
            // from the trigger's instance parSectionCount; a missing section or parameter gives
            // null.
            int locSectionCount = prvFindSectionByName( parParameter_FullName.pubSectionName);
            if ( locSectionCount == -1)
                return null;
            if ( pubFullSectionInfo[locSectionCount].pubSectionType == "indexable")
                locSectionCount = parSectionCount;
            int locParameter_Count = prvFindParameterByName( pubFullSectionInfo[locSectionCount], parParameter_FullName.pubParameterName);
            if ( locParameter_Count == -1)
                return null;
            else
                return pubFullSectionInfo[locSectionCount].pubParameter_Info[locParameter_Count];
        }

        private string prvMultiplyP1ByP2( int parSectionCount, ArrayList parParameterList)
        {
            Parameter_Info locParameter_Info1 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[0]);
            Parameter_Info locParameter_Info2 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[1]);
            // An input that is not found gives no change.
            if ( locParameter_Info1 == null || locParameter_Info2 == null)
                return null;

            // Both inputs must be of type int; any other pairing produces no value.
            if ( locParameter_Info1.pubParameterType == "int"
                && locParameter_Info2.pubParameterType == "int")
            {
                int param1 = Int32.Parse( locParameter_Info1.pubParameterValue);
                int param2 = Int32.Parse( locParameter_Info2.pubParameterValue);
                // Example: values 4 and 25 give "100".
                return ( param1*param2).ToString();
            }
            else
            {
                return null; // type mismatch
            }
        }

        private string prvGetValueByDefault( int parSectionCount, ArrayList parParameterList)
        {
            Parameter_Info locParameter_Info = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[0]);
            if ( locParameter_Info == null)
                return null;
            
            // Only a parameter not present in the ini file passes its value on; one that is
            // present produces no change.
            if ( !locParameter_Info.pubPresentInIniFile)
                return locParameter_Info.pubParameterValue;
            else
                return null;
        }
        
        private string prvDivideP1ByP2( int parSectionCount, ArrayList parParameterList)
        {
            Parameter_Info locParameter_Info1 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[0]);
            Parameter_Info locParameter_Info2 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[1]);
            // An input that is not found gives no change.
            if ( locParameter_Info1 == null || locParameter_Info2 == null)
                return null;

            if ( locParameter_Info1.pubParameterType == "int"
                && locParameter_Info2.pubParameterType == "int")
            {
                int param1 = Int32.Parse( locParameter_Info1.pubParameterValue);
                int param2 = Int32.Parse( locParameter_Info2.pubParameterValue);
                // Integer division truncates: 7 and 2 give "3". A zero divisor produces no value.
                if ( param2 != 0)
                {
                    return ( param1/param2).ToString();
                }
            }
            else
            {
                ;// type mismatch
            }
            return null;
        }
        private string prvP1AndP2ToString( int parSectionCount, ArrayList parParameterList, ArrayList parConstantStringList)
        {
            Parameter_Info locParameter_Info1 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[0]);
            Parameter_Info locParameter_Info2 = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[1]);
            // An input that is not found gives no change.
            if ( locParameter_Info1 == null || locParameter_Info2 == null)
                return null;

            // The three constants wrap the two values. Example: constants "[", "-" and "]" with
            // values a and b give "[a-b]".
            string locConstantString1 = (string) parConstantStringList[0];
            string locConstantString2 = (string) parConstantStringList[1];
            string locConstantString3 = (string) parConstantStringList[2];
           
            return ( locConstantString1 + locParameter_Info1.pubParameterValue + locConstantString2 + locParameter_Info2.pubParameterValue + locConstantString3);
        }
        
        private string prvIfStr1EqualParameterValueThanChangeToStr2( int parSectionCount, ArrayList parParameterList, ArrayList parConstantStringList)
        {
            Parameter_Info locParameter_Info = prvGetParameter_Info( parSectionCount, (Parameter_FullName) parParameterList[0]);
            if ( locParameter_Info == null)
                return null;

            string locConstantString1 = (string) parConstantStringList[0];
            string locConstantString2 = (string) parConstantStringList[1];

            string locActualParameterValue = locParameter_Info.pubParameterValue;
            // The comparison ignores case, but the replacement keeps the case it has in the
            // constant list. Example: constants "off" and "0" turn a value of "OFF" into "0".
            locConstantString1 = locConstantString1.ToLower();
            locActualParameterValue = locActualParameterValue.ToLower();

            if ( locActualParameterValue == locConstantString1)
                return locConstantString2;

            return null;
        }
        
        private string prvUnknownFormula( int parSectionCount, string parSectionName, string parParameterName)
        {
            // Any formula name not handled above produces no value.
            return null;
        }

        public bool pubSetParameterDefault( Parameter_Value parParameter_Value)
        {
            // Unpacks the Parameter_Value; its parameter index is the logger's, one below the
            // slot.
            int locSectionCount = parParameter_Value.pubSectionCount;
            int locParameterCount = parParameter_Value.pubParameterCount;
            string locValue = parParameter_Value.pubParameterValue;
            return pubSetParameterDefault( locSectionCount, locParameterCount, locValue);
        }
        
        public bool pubSetParameterValue( Parameter_Value parParameter_Value, bool parEraseOldValue)
        {
            // Unpacks the Parameter_Value; its parameter index is the logger's, one below the
            // slot.
            int locSectionCount = parParameter_Value.pubSectionCount;
            int locParameterCount = parParameter_Value.pubParameterCount;
            string locValue = parParameter_Value.pubParameterValue;
            return pubSetParameterValue( locSectionCount, locParameterCount, locValue, parEraseOldValue);
        }
        
        public bool pubSetParameterDefault( int parSectionCount, int parParameterCount, string parValue)
        {
            // Replaces a parameter's default, value and old value at once, so the change counts as
            // saved and does not enable Save. It acts when the new default differs and the
            // parameter is not in the ini file, or when the parameter holds an unsaved value;
            // otherwise it returns false. Example: an unsaved value of 5 and a new default of 3
            // set all three fields to 3.
            int locParameterCount = parParameterCount+1;
            FullParameter_Info locFullParameter_Info = pubFullSectionInfo[parSectionCount].pubParameter_Info[locParameterCount];
            if ( (locFullParameter_Info.pubParameterDefaultValue != parValue && !locFullParameter_Info.pubPresentInIniFile)
                || locFullParameter_Info.pubParameterValue != locFullParameter_Info.pubParameterOldValue)
            {
                locFullParameter_Info.pubParameterDefaultValue = parValue;
                locFullParameter_Info.pubParameterValue = parValue;
                locFullParameter_Info.pubParameterOldValue = parValue;
                prvUpdateParameterInTheSummaryTable( parSectionCount, locParameterCount);

                prvCheckDependency( parSectionCount, parParameterCount);

                return true;
            }
            else
                return false;
        }
        
        public bool pubSetParameterValue( int parSectionCount, int parParameterCount, string parValue, bool parEraseOldValue)
        {
            // Setter for edits from descriptors, dependencies and the copy command. An unchanged
            // value returns at once. A changed value updates the summary cell, runs dependencies
            // and, unless the parameter is public_virtual, enables Save. It always returns true.
            int locParameterCount = parParameterCount+1;
            FullParameter_Info locFullParameter_Info = pubFullSectionInfo[parSectionCount].pubParameter_Info[locParameterCount];
            if ( locFullParameter_Info.pubParameterValue != parValue)
            {
                // With parEraseOldValue the new value also becomes the old one, so the next save
                // does not send it.
                if ( parEraseOldValue)
                    locFullParameter_Info.pubParameterOldValue = parValue;
                locFullParameter_Info.pubParameterValue = parValue;

                prvUpdateParameterInTheSummaryTable( parSectionCount, locParameterCount);

                // Dependencies run after the value and its cell are set, so formulas read the new
                // value.
                prvCheckDependency( parSectionCount, parParameterCount);

                if ( locFullParameter_Info.pubParameterAccessibility != "public_virtual")
                {
                    prvSomeParameterWasChanged = true;
                    prvSaveButton.Enabled = true;
                }
            }
            return true;
        }

        public bool pubSetExternalParameterValue( Parameter_Value parParameter_Value)
        {
            int locSectionCount = parParameter_Value.pubSectionCount;
            int locParameterCount = parParameter_Value.pubParameterCount;
            string locValue = parParameter_Value.pubParameterValue;
            return pubSetExternalParameterValue( locSectionCount, locParameterCount, locValue);
        }

        public bool pubSetExternalParameterValue( int parSectionCount, int parParameterCount, string parValue)
        {
            // Sets the value and old value together and updates the summary cell; no dependencies
            // run and Save is untouched.
            int locParameterCount = parParameterCount+1;
            FullParameter_Info locFullParameter_Info = pubFullSectionInfo[parSectionCount].pubParameter_Info[locParameterCount];
            if ( locFullParameter_Info.pubParameterValue != parValue)
            {
                locFullParameter_Info.pubParameterOldValue = parValue;
                locFullParameter_Info.pubParameterValue = parValue;
                prvUpdateParameterInTheSummaryTable( parSectionCount, locParameterCount);
            }
            return true;
        }
        
        #endregion
        
        private void prvFillSectionComboBox()
        {
            // Fills the combo box and prvComboBoxIndexToSummaryTableIndex together, so item i
            // shows the section of the entry the map holds at i.
            if ( pubSectionNumber == 0)
                return;
            if ( prvSummaryTablePanel.InvokeRequired)
            {
                this.Invoke( new VoidDelegate( this.prvFillSectionComboBox));
                return;
            }

            prvSectionComboBox.Items.Clear();
            int locCount = 0;
            int locItemCount = 0;
            while ( locCount < pubSectionNumber)
            {
                FullSectionInfo locFullSectionInfo = pubFullSectionInfo[locCount];
                string locSectionName = locFullSectionInfo.pubSectionName;
                int locSectionIndex = prvConfigControlSettings.pubFindSection( locSectionName);
                SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locSectionIndex];

                // Later instances of an indexable section are always listed; a first instance or a
                // plain section is listed only when its settings enable it in the property grid.
                if ( locFullSectionInfo.pubIndexableSectionCount != 0 || locSectionSettings.pubEnableInPropertyGrid)
                {
                    this.prvComboBoxIndexToSummaryTableIndex[locItemCount] = locCount;
                    locItemCount++;
                    if ( locFullSectionInfo.pubSectionType == "indexable")
                    {
                        // Item texts use the same numbered names as slot 0, and
                        // prvSetSectionInThePropertyGrid finds items by that exact text.
                        locSectionName += (locFullSectionInfo.pubIndexableSectionCount+1).ToString("D2");
                    }
                    prvSectionComboBox.Items.Add(locSectionName);
                }
                locCount++;
            }
         }

        private void prvSetCurrentSectionInThePropertyGrid()
        {
            // Rebuilds the property grid on the UI thread for the entry held in
            // prvCurrentSummarySection.
            if ( prvSummaryTablePanel.InvokeRequired)
            {
                this.Invoke( new VoidDelegate( prvSetCurrentSectionInThePropertyGrid));
                return;
            }
            prvSetSectionInThePropertyGrid(prvCurrentSummarySection);
        }

        private void prvSetSectionInThePropertyGrid( int parSectionCount)
        {
            // Rebuilds the descriptor collection for one entry and hands it to the property grid.
            // Indices out of range, -1 included, leave the grid unchanged.
            if ( parSectionCount < 0)
                return;
            
            if ( parSectionCount >= this.pubSectionNumber)
                return;
            
            EnumParameterDescriptor.CreateEnumBuilder();

            if ( this.prvPropertiesDescriptor != null)
                prvPropertiesDescriptor.Clear();
            
            prvPropertiesDescriptor = new PropertyDescriptorCollection(null);
            
            FullSectionInfo locFullSectionInfo = this.pubFullSectionInfo[parSectionCount];
            int locIndexSettings = prvConfigControlSettings.pubFindSection( locFullSectionInfo.pubSectionName);
            SectionSettings locSectionSettings = (SectionSettings) prvConfigControlSettings.pubSections[locIndexSettings];
            int locParameterNumber = locFullSectionInfo.pubParameter_Info.Length;
            string locSectionName = locFullSectionInfo.pubSectionName;
            if ( locFullSectionInfo.pubSectionType == "indexable")
            {
                // Example: a section named Port gets the text "Copy to Ports...".
                prvCopyToSectionsMenuItem.Text = "Copy to " + locFullSectionInfo.pubSectionName + "s...";
                locSectionName += (locFullSectionInfo.pubIndexableSectionCount+1).ToString("D2");
                prvCopyToSectionsMenuItem.Visible = true;
            }
            else
                prvCopyToSectionsMenuItem.Visible = false;
            // FindStringExact matches the item with just this text. If the section is not listed,
            // it returns -1, which clears the selection.
            int locSectionComboBoxIndex = prvSectionComboBox.FindStringExact( locSectionName);
            
            prvSectionComboBox.SelectedIndex = locSectionComboBoxIndex;
            int locCount = 0;
            while ( locCount < locParameterNumber)
            {


                FullParameter_Info locParameter_Info = locFullSectionInfo.pubParameter_Info[locCount];
                int locParameterIndexSettings = locSectionSettings.pubFindParameter( locFullSectionInfo.pubParameter_Info[locCount].pubParameterAlias);
                ParameterSettings locParameterSettings = (ParameterSettings) locSectionSettings.pubParameters[locParameterIndexSettings];
                // A parameter appears when it is enabled, visible in the current mode, not marked
                // summary-only and not public_read_only, and when the settings enable it for the
                // grid.
                if ( locParameter_Info.pubParameterEnable && (this.prvFullMode || locParameter_Info.pubParameterAccessibility != "private") 
                    && !locParameter_Info.pubShowOnlyInTheSummary && locParameter_Info.pubParameterAccessibility != "public_read_only")
                {
                    if ( locParameterSettings.pubEnableInPropertyGrid)
                    {
                        BaseParameterDescriptor locBaseParameterDescriptor;
                        // Choice types get a drop-down only with more than one possible value.
                        // With fewer they match none of the later types and end as plain string
                        // descriptors without limits.
                        if ( (locParameter_Info.pubParameterType == "enum" || locParameter_Info.pubParameterType == "predefined_string" || locParameter_Info.pubParameterType == "predefined_str_array") && locParameter_Info.pubParameterRange > 1)
                        {
                            EnumParameterDescriptor locEnumDescr = new EnumParameterDescriptor( 
                                locParameter_Info.pubParameterAlias, 
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterPossibleValue,
                                locParameter_Info.pubParameterPossibleValueAlias);
                            this.prvPropertiesDescriptor.Add( locEnumDescr);
                            locBaseParameterDescriptor = locEnumDescr;
                        }
                        else
                            if ( locParameter_Info.pubParameterType == "folder_string")
                        {
                            FolderNameParameterDescriptor locStringDescr = new FolderNameParameterDescriptor( 
                                locParameter_Info.pubParameterAlias);
                            this.prvPropertiesDescriptor.Add( locStringDescr);
                            locBaseParameterDescriptor = locStringDescr;
                            
                            locBaseParameterDescriptor.pubDisabledChars = locParameter_Info.pubDisabledChars;
                            locBaseParameterDescriptor.pubMaxLength = locParameter_Info.pubMaxLength;
                        }
                        else
                            if ( locParameter_Info.pubParameterType == "file_string")
                        {
                            FileNameParameterDescriptor locStringDescr = new FileNameParameterDescriptor(
                                locParameter_Info.pubParameterAlias);
                            this.prvPropertiesDescriptor.Add( locStringDescr);
                            locBaseParameterDescriptor = locStringDescr;

                            locBaseParameterDescriptor.pubDisabledChars = locParameter_Info.pubDisabledChars;
                            locBaseParameterDescriptor.pubMaxLength = locParameter_Info.pubMaxLength;
                        }
                        else
                            if ( locParameter_Info.pubParameterType == "list_string")
                        {
                            ListParameterDescriptor locStringDescr = new ListParameterDescriptor( 
                                locParameter_Info.pubParameterAlias);
                            this.prvPropertiesDescriptor.Add( locStringDescr);
                            locBaseParameterDescriptor = locStringDescr;
                            
                            locBaseParameterDescriptor.pubDisabledChars = locParameter_Info.pubDisabledChars;
                            locBaseParameterDescriptor.pubMaxLength = locParameter_Info.pubMaxLength;
                        }
                        else
                        if( locParameter_Info.pubParameterType == "int_yes_no")
                        {
                            OffOnIntegerParameterDescriptor locIntDescr = new OffOnIntegerParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                false,
                                true);
                            this.prvPropertiesDescriptor.Add( locIntDescr);
                            locBaseParameterDescriptor = locIntDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "int")
                        {
                            IntParameterDescriptor locIntDescr = new IntParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                false);
                            this.prvPropertiesDescriptor.Add( locIntDescr);
                            locBaseParameterDescriptor = locIntDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "hex")
                        {
                            // hex and hex8 build the same descriptor as int, with true as the last
                            // argument instead of false.
                            IntParameterDescriptor locIntDescr = new IntParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                true);
                            this.prvPropertiesDescriptor.Add( locIntDescr);
                            locBaseParameterDescriptor = locIntDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "hex8")
                        {
                            IntParameterDescriptor locIntDescr = new IntParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                true);
                            this.prvPropertiesDescriptor.Add( locIntDescr);
                            locBaseParameterDescriptor = locIntDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "float")
                        {
                            FloatParameterDescriptor locFloatDescr = new FloatParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                locParameter_Info.pubParameterPrecision);
                            this.prvPropertiesDescriptor.Add( locFloatDescr);
                            locBaseParameterDescriptor = locFloatDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "float_dbm")
                        {
                            DBmParameterDescriptor locFloatDescr = new DBmParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                locParameter_Info.pubParameterPrecision,
                                false);
                            this.prvPropertiesDescriptor.Add( locFloatDescr);
                            locBaseParameterDescriptor = locFloatDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "float_dbm_yes_no")
                        {
                            DBmParameterDescriptor locFloatDescr = new DBmParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue,
                                locParameter_Info.pubParameterDefaultValue,
                                locParameter_Info.pubParameterMaximum,
                                locParameter_Info.pubParameterMinimum,
                                locParameter_Info.pubParameterPrecision,
                                true);
                            this.prvPropertiesDescriptor.Add( locFloatDescr);
                            locBaseParameterDescriptor = locFloatDescr;
                        }
                        else
                        if ( locParameter_Info.pubParameterType == "hm_time")
                        {
                            // hm_time values are edited with the HH:mm pattern.
                            HMTimeParameterDescriptor locHMTimeDescr = new HMTimeParameterDescriptor( 
                                locParameter_Info.pubParameterAlias,
                                locParameter_Info.pubParameterValue, 
                                locParameter_Info.pubParameterDefaultValue,
                                "HH:mm",
                                true);
                            this.prvPropertiesDescriptor.Add( locHMTimeDescr);
                            locBaseParameterDescriptor = locHMTimeDescr;
                        }
                        else
                        {
                            StringParameterDescriptor locStringDescr = new StringParameterDescriptor( 
                                locParameter_Info.pubParameterAlias);
                            this.prvPropertiesDescriptor.Add( locStringDescr);
                            locBaseParameterDescriptor = locStringDescr;
                            // Only the plain string type passes its character and length limits;
                            // other unlisted types get an unrestricted string descriptor.
                            if ( locParameter_Info.pubParameterType == "string")
                            {
                                locBaseParameterDescriptor.pubDisabledChars = locParameter_Info.pubDisabledChars;
                                locBaseParameterDescriptor.pubMaxLength = locParameter_Info.pubMaxLength;
                            }
                        }
                        // Every descriptor gets the same common data: texts and category for the
                        // grid, the section and parameter identity, and the change delegate.
                        locBaseParameterDescriptor.pubBaseForm = this;

                        locBaseParameterDescriptor.pubParamValue = locParameter_Info.pubParameterValue;
                        locBaseParameterDescriptor.pubParamDesc = locParameter_Info.pubParameterComment;
                        locBaseParameterDescriptor.pubCategName = locParameter_Info.pubParameterCategory;
                        locBaseParameterDescriptor.pubSetCategoryDescription( locParameter_Info.pubParameterCategoryDesc);
                        locBaseParameterDescriptor.pubSetParameterDescription( locParameter_Info.pubParameterComment);
                        locBaseParameterDescriptor.pubFixAttributeArray();
                        locBaseParameterDescriptor.pubSectnName = locFullSectionInfo.pubSectionName;
                        locBaseParameterDescriptor.pubSectnType = locFullSectionInfo.pubSectionType;
                        locBaseParameterDescriptor.pubSectnIndexableCount = locFullSectionInfo.pubIndexableSectionCount;
                        locBaseParameterDescriptor.pubSectnIndexableNumber = locFullSectionInfo.pubIndexableSectionNumber;
                        // The section's pubCount and the parameter's pubCount are the logger
                        // indices that pubSetParameterValue expects.
                        locBaseParameterDescriptor.pubSectnCount = locFullSectionInfo.pubCount;
                        locBaseParameterDescriptor.pubParamCount = locParameter_Info.pubCount;
                        locBaseParameterDescriptor.pubReal = locParameter_Info.pubReal;
                        locBaseParameterDescriptor.pubParamName = locParameter_Info.pubParameterName;
                        // Edits made in the property grid come back through this delegate to
                        // pubSetParameterValue, which carries them to the summary, the
                        // dependencies and Save.
                        locBaseParameterDescriptor.pubOnChangeValue = new OnChangeValue( pubSetParameterValue);

                    }
                }
                locCount++;
            }
                // Clearing and reassigning SelectedObject makes the grid query GetProperties again;
                // a grid given the object it already shows may keep its old rows.
                prvSectionPropertyGrid.SelectedObject = null;
                prvSectionPropertyGrid.SelectedObject = this;
        }

        private void SummaryDataGrid_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Shows the section of the grid cell the user entered or moved to.
            int locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                if ( pubFullSectionInfo[locCount].pubSummaryDataGrid == sender)
                    break;
                locCount++;
            }
            if ( locCount < pubSectionNumber)
            {
                // For indexable sections the row is mapped back to an instance entry: the grid
                // belongs to the first instance, so the entry is the owner's index plus the row.
                // Example: owner entry 4 and row 2 give entry 6.
                if ( pubFullSectionInfo[locCount].pubSectionType == "indexable")
                {
                    int locSectionNumber = pubFullSectionInfo[locCount].pubSummaryDataGrid.CurrentCell.RowNumber;
                    int locTopSection = pubFullSectionInfo[locCount].pubIndexableSectionCount - locSectionNumber;
                    locCount -= locTopSection;
                }
                if ( prvCurrentSummarySection != locCount)
                {
                    // The index is stored before the grid is rebuilt, so the combo box selection
                    // made during the rebuild sees no change and does not rebuild it a second
                    // time.
                    prvCurrentSummarySection = locCount;
                    prvSetSectionInThePropertyGrid(locCount);
                }
            }
        }
            
        private void SummaryDataGrid_Enter(object sender, System.EventArgs e)
        {
            // Same lookup as the cell handler but without the row mapping, so it always picks the
            // first instance of the grid's section.
            int locCount = 0;
            while ( locCount < pubSectionNumber)
            {
                if ( pubFullSectionInfo[locCount].pubSummaryDataGrid == sender)
                    break;
                locCount++;
            }
            if ( locCount < pubSectionNumber)
            {

                if ( prvCurrentSummarySection != locCount)
                {
                    prvCurrentSummarySection = locCount;
                    prvSetSectionInThePropertyGrid(locCount);
                }
            }
        }

        private void prvSectionComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Maps the selected item to its entry through prvComboBoxIndexToSummaryTableIndex; a
            // cleared selection, index -1, does nothing.
            int locCount = prvSectionComboBox.SelectedIndex;
            if ( locCount < 0)
                return;
            locCount = this.prvComboBoxIndexToSummaryTableIndex[locCount];
            if ( prvCurrentSummarySection != locCount)
            {
                prvSetSectionInThePropertyGrid(locCount);
                prvCurrentSummarySection = locCount;
            }
        }

        // iCustomTypeDescriptor interface functions
        public string GetClassName()
        {
            // Apart from the properties, each ICustomTypeDescriptor member defers to
            // TypeDescriptor's defaults for this object. Passing true stops TypeDescriptor from
            // calling back into this implementation.
            return TypeDescriptor.GetClassName(this,true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this,true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor( this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored: both overloads return the current section's
            // descriptors, which are null before any section is shown.
            return prvPropertiesDescriptor;
        }
        
        public PropertyDescriptorCollection GetProperties()
        {
            return prvPropertiesDescriptor;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor reads and writes through this control, the owner of all properties
            // shown.
            return this;
        }

        private void prvSummaryTablePanel_LocationChanged(object sender, System.EventArgs e)
        {
            prvLocationWasChanged = true;
        }

        private void prvSummaryTablePanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // After a move of the summary panel, the next layout pass rebuilds the tables and the
            // combo box; the property grid is left as it is.
            if ( prvLocationWasChanged)
            {
                prvResetSummaryTable();
                prvCreateSummaryDataTables();
                prvFillSummaryDataTables();
                prvFillSectionComboBox();
                prvLocationWasChanged = false;
            }
        }
        
        private int prvFindParameterByAlias( FullSectionInfo parFullSectionInfo, string parParameterAlias)
        {
            // Matches aliases exactly, with case, and returns the slot index, or -1 when none
            // matches.
            Parameter_Info[] locParameter_InfoArray = parFullSectionInfo.pubParameter_Info;
            int locCount = 0;
            while ( locCount < locParameter_InfoArray.Length)
            {
                if ( locParameter_InfoArray[locCount].pubParameterAlias == parParameterAlias)
                    return locCount;
                locCount++;
            }
            
            return -1;
        }
        private int prvFindParameterByName( FullSectionInfo parFullSectionInfo, string parParameterName)
        {
            // Matches names case-insensitively and returns the slot index, or -1 when none
            // matches.
            Parameter_Info[] locParameter_InfoArray = parFullSectionInfo.pubParameter_Info;
            int locCount = 0;
            while ( locCount < locParameter_InfoArray.Length)
            {
                if ( locParameter_InfoArray[locCount].pubParameterName.ToLower() == parParameterName.ToLower())
                    return locCount;
                locCount++;
            }
            
            return -1;
        }
        private int prvFindSectionByName( string parSectionName)
        {
            // Case-insensitive; returns the first match, which for an indexable section is its
            // first instance.
            int locCount = 0;
            while ( locCount < pubFullSectionInfo.Length)
            {
                if ( pubFullSectionInfo[locCount].pubSectionName.ToLower() == parSectionName.ToLower())
                    return locCount;
                locCount++;
            }
            return -1;
        }

        private string prvGetParameterValue( FullSectionInfo parFullSectionInfo, string parParameterName)
        {
            // A missing parameter reads as an empty string.
            Parameter_Info locParameter_Info = prvFindParameter( parFullSectionInfo, parParameterName);
            if ( locParameter_Info != null)
                return locParameter_Info.pubParameterValue;
            else
                return "";
        }
        
        private string prvGetParameterAlias( FullSectionInfo parFullSectionInfo, string parParameterName)
        {
            // A missing parameter reads as an empty string.
            Parameter_Info locParameter_Info = prvFindParameter( parFullSectionInfo, parParameterName);
            if ( locParameter_Info != null)
                return locParameter_Info.pubParameterAlias;
            else
                return "";
        }

        private Parameter_Info prvFindParameter( FullSectionInfo parFullSectionInfo, string parParameterName)
        {
            // Unlike prvFindParameterByName, this compares names with case.
            Parameter_Info[] locParameter_InfoArray = parFullSectionInfo.pubParameter_Info;
            int locCount = 0;
            while ( locCount < locParameter_InfoArray.Length)
            {
                if ( locParameter_InfoArray[locCount].pubParameterName == parParameterName)
                    return locParameter_InfoArray[locCount];
                locCount++;
            }
            
            return null;
        }
        
        private void prvCopyToSections(object sender, System.EventArgs e)
        {
            // Copies the value of the parameter selected in the property grid to chosen instances
            // of the same indexable section. The section's indexable parameter itself is refused
            // with a warning.
            System.Collections.ArrayList locSectionsList = new ArrayList();
            System.Collections.ArrayList locSectNumberList = new ArrayList();
            FullSectionInfo locFullSectionInfo = pubFullSectionInfo[prvCurrentSummarySection];
            string locSectionName = locFullSectionInfo.pubSectionName;
            string locIndexableParameterName = locFullSectionInfo.pubIndexableParameter;
            string locIndexableParameterAlias = prvGetParameterAlias( locFullSectionInfo, locIndexableParameterName);
            System.Windows.Forms.GridItem locCurrentItem = prvSectionPropertyGrid.SelectedGridItem;
            
            // A grid row's label is the alias, so the alias finds the slot.
            // A category row, or no row, names no parameter.
            if ( locCurrentItem == null || locCurrentItem.GridItemType != GridItemType.Property)
                return;
            int locSelectedParameterNumber = prvFindParameterByAlias( locFullSectionInfo, locCurrentItem.Label);
            string locNewValue = locFullSectionInfo.pubParameter_Info[locSelectedParameterNumber].pubParameterValue;
            
            if ( locFullSectionInfo.pubParameter_Info[locSelectedParameterNumber].pubParameterName == locIndexableParameterName)
            {
                MessageBox.Show( "This Parameter cannot be copied", this.prvCopyToSectionsMenuItem.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                int locCount = 0;
                while ( locCount < pubFullSectionInfo.Length)
                {
                    // Instances are matched by exact section name, the one shown included.
                    if ( pubFullSectionInfo[locCount].pubSectionName == locSectionName)
                    {
                        // Each list line is the numbered instance name, a run of spaces and that
                        // instance's indexable parameter value, under a header that names the
                        // alias of that parameter.
                        string locSectionString = locSectionName + (pubFullSectionInfo[locCount].pubIndexableSectionCount+1).ToString("D2") + "               " + prvGetParameterValue( pubFullSectionInfo[locCount], locIndexableParameterName);
                        locSectionsList.Add(locSectionString);
                        locSectNumberList.Add( locCount);
                    }
                    locCount++;
                }
                CopyToSections locCopyToSections = new CopyToSections( this.prvCopyToSectionsMenuItem.Text, "Section Name    " + locIndexableParameterAlias, locSectionsList);
                locCopyToSections.ShowDialog();
                if ( locCopyToSections.pubOk)
                {
                    System.Windows.Forms.ListBox.SelectedIndexCollection locSelectedIndexCollection = locCopyToSections.pubGetSelectedItem();
                    locCount = 0;
                    while ( locCount < locSelectedIndexCollection.Count)
                    {
                        int locComboBoxSectionIndex = locSelectedIndexCollection[locCount];
                        // The dialog's list index maps back to an entry through locSectNumberList,
                        // which was built in the same order.
                        int locSectionNumber = (int) locSectNumberList[locComboBoxSectionIndex];
                        // Values go through pubSetParameterValue without erasing old values, so
                        // each copy runs dependencies and is saved with other edits. The slot is
                        // shifted back to the logger's index.
                        this.pubSetParameterValue( locSectionNumber, locSelectedParameterNumber-1, locNewValue, false);
                        locCount++;
                    }
                }
                locCopyToSections.Dispose();
            }
        }
   }
}
