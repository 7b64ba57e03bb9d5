using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ConfigPlugin;
using ConfigPluginTypes;
using Servers;
using Xunit;
using static Tests.WinFormsHelpers;

namespace Tests {
	/// <summary>
	/// The configuration plug-in run as the host runs it, against the configuration service
	/// stand-in.
	/// </summary>
	public class ConfigPluginTests : TestFolder {
		/// <summary>
		/// Each test gets a fresh service built from the default data file. Expected values such as
		/// the site name Recorder and the eight Line sections come from that file.
		/// </summary>
		private readonly ConfigurationServer prvServer = new ConfigurationServer(ConfigurationServer.pubDefaultDataFile);
		private readonly CPlugin prvPlugin = new CPlugin();
		private readonly CConfigControl prvControl;
		private readonly Form prvForm = new Form();
		/// <summary>
		/// Every Parameter_Value the server reports as changed, over all saves in one test.
		/// </summary>
		private readonly ArrayList prvSaved = new ArrayList();
		/// <summary>
		/// Only the polling test clears this, so there the plug-in has to find changes by itself.
		/// </summary>
		private bool prvForwardEvents = true;

		public ConfigPluginTests() {
			prvPlugin.pubSetLoggerConfigInterface(prvServer);
			prvServer.pubConfigurationChanged += (parSender, parEvent) => { prvSaved.AddRange(parEvent.parChangedParameters); if (prvForwardEvents) prvPlugin.pubNewConfigurationEvent(parEvent); };
			prvControl = (CConfigControl) prvPlugin.GetControl();
			prvControl.Dock = DockStyle.Fill;
			prvForm.Width = 1000;
			prvForm.Controls.Add(prvControl);
			prvForm.Show();
		}

		/// <summary>
		/// The plug-in is released before the form is disposed. Releasing writes
		/// ConfigControlSettings.xml, which the settings test reads.
		/// </summary>
		public override void Dispose() {
			prvPlugin.ReleasePlugin();
			prvForm.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Selecting a section by name makes it the one the property grid edits. An unknown name
		/// gives IndexOf -1, which clears the selection.
		/// </summary>
		private void prvShowSection(string parName) {
			ComboBox locCombo = pubFind<ComboBox>(prvControl, "prvSectionComboBox");
			locCombo.SelectedIndex = locCombo.Items.IndexOf(parName);
		}

		/// <summary>
		/// Searches the control's properties, which are those of the section being shown. Gives
		/// null when no property has the alias.
		/// </summary>
		private PropertyDescriptor prvEditor(string parAlias) {
			return prvControl.GetProperties().Cast<PropertyDescriptor>().FirstOrDefault(parDescriptor => parDescriptor.Name == parAlias);
		}

		/// <summary>
		/// The summary grid is named after the section type (system or Line) and has one row per
		/// instance. A hidden or absent column gives null.
		/// </summary>
		private string prvSummary(string parSection, int parRow, string parAlias) {
			DataView locView = (DataView) pubFind<DataGrid>(prvControl, parSection).DataSource;
			return locView.Table.Columns.Contains(parAlias) ? (string) locView.Table.Rows[parRow][parAlias] : null;
		}

		private Button prvSave {
			get { return pubFind<Button>(prvControl, "prvSaveButton"); }
		}

		[Fact]
		public void ShowsEverySectionInTheSummaryAndTheChosenOneInTheEditor() {
			// Row 7 of Line is Line08. The nine combo entries are system and the eight lines.
			Assert.Equal("Recorder", prvSummary("system", 0, "Site Name"));
			Assert.Equal("Radio 4", prvSummary("Line", 7, "Line Name"));
			Assert.Equal(9, pubFind<ComboBox>(prvControl, "prvSectionComboBox").Items.Count);
			prvShowSection("Line02");
			Assert.Equal("Sales", prvEditor("Line Name").GetValue(prvControl));
			Assert.Null(prvEditor("Serial Number"));
		}

		[Fact]
		public void EachParameterTypeGetsItsEditor() {
			// Each parameter type maps to its own descriptor class. DTMF Mask is the hexadecimal
			// int, and of the two dBm parameters only AGC Level may be switched off.
			prvShowSection("Line01");
			Assert.IsType<StringParameterDescriptor>(prvEditor("Line Name"));
			Assert.IsType<EnumParameterDescriptor>(prvEditor("Mode"));
			Assert.IsType<EnumParameterDescriptor>(prvEditor("Codec"));
			Assert.IsType<IntParameterDescriptor>(prvEditor("Max Mega Bytes"));
			Assert.True(((IntParameterDescriptor) prvEditor("DTMF Mask")).pubIsHexadecimal);
			Assert.IsType<FloatParameterDescriptor>(prvEditor("Vox Hold, s"));
			Assert.False(((DBmParameterDescriptor) prvEditor("Input Gain, dBm")).pubEnableDisable);
			Assert.True(((DBmParameterDescriptor) prvEditor("AGC Level, dBm")).pubEnableDisable);
			Assert.IsType<OffOnIntegerParameterDescriptor>(prvEditor("Purge After Days"));
			Assert.IsType<ListParameterDescriptor>(prvEditor("DIDs"));
			Assert.IsType<HMTimeParameterDescriptor>(prvEditor("Schedule Start"));
			Assert.IsType<FileNameParameterDescriptor>(prvEditor("Beep File"));
			Assert.IsType<FolderNameParameterDescriptor>(prvEditor("Storage Path"));
		}

		[Fact]
		public void AnEditUpdatesTheSummaryEnablesSaveAndRunsDependencies() {
			prvShowSection("Line03");
			// Max Hours changes to 100 straight away, which fits 29 Mb per hour over 2900 Mb. So
			// the dependency runs on the edit itself, before any save.
			prvEditor("Max Mega Bytes").SetValue(prvControl, 2900);
			Assert.Equal("2900", prvSummary("Line", 2, "Max Mega Bytes"));
			Assert.Equal("100", prvSummary("Line", 2, "Max Hours"));
			Assert.True(prvSave.Enabled);
		}

		[Fact]
		public void SaveSendsOnlyTheChangedValuesAndReloadReadsTheServiceAgain() {
			prvShowSection("Line03");
			prvEditor("Max Mega Bytes").SetValue(prvControl, 2900);
			// Only the one changed value reaches the service. Save is disabled again once the
			// service accepts it.
			prvSave.PerformClick();
			Assert.Equal(new[] { "2900" }, prvSaved.Cast<Parameter_Value>().Select(parValue => parValue.pubParameterValue));
			Assert.Equal("2900", prvServer.GetParameterValue("Line03", "MaxMegaBytes"));
			Assert.False(prvSave.Enabled);

			// Reload rebuilds the summary from the service, and afterwards the site name there
			// must be Harbour.
			prvServer.SetParameterValue("system", "SiteName", "Harbour");
			pubFind<Button>(prvControl, "prvReloadButton").PerformClick();
			Assert.Equal("Harbour", prvSummary("system", 0, "Site Name"));
		}

		[Fact]
		public void AnOffDBmValueIsSavedAndShownAsOff() {
			prvShowSection("Line01");
			// The off word "no" is saved unchanged and read back as "no", not as a number.
			prvEditor("AGC Level, dBm").SetValue(prvControl, "no");
			prvSave.PerformClick();
			Assert.Equal("no", prvServer.GetParameterValue("Line01", "AgcLevel"));
			Assert.Equal("no", prvEditor("AGC Level, dBm").GetValue(prvControl));
		}

		[Fact]
		public void AfterReloadEverySummaryRowShowsAndChoosesItsSection() {
			// After Reload, system shows one row and Line eight. Moving the current cell to a row
			// selects that row's section: row 2 of Line is Line03, and row 0 of system is system.
			pubFind<Button>(prvControl, "prvReloadButton").PerformClick();
			ComboBox locCombo = pubFind<ComboBox>(prvControl, "prvSectionComboBox");
			DataGrid locSystem = pubFind<DataGrid>(prvControl, "system");
			DataGrid locLines = pubFind<DataGrid>(prvControl, "Line");
			Assert.Equal(new[] { 1, 8 }, new[] { locSystem.VisibleRowCount, locLines.VisibleRowCount });
			locLines.CurrentCell = new DataGridCell(2, 0);
			Assert.Equal("Line03", locCombo.SelectedItem);
			locSystem.CurrentCell = new DataGridCell(0, 1);
			Assert.Equal("system", locCombo.SelectedItem);
		}

		/// <summary>
		/// Yields a grid item and then everything under it, depth first, each parent before its
		/// children.
		/// </summary>
		private static IEnumerable prvItems(GridItem parItem) {
			yield return parItem;
			foreach (GridItem locChild in parItem.GridItems)
				foreach (GridItem locItem in prvItems(locChild))
					yield return locItem;
		}

		[Fact]
		public void CopyToSectionsCopiesTheSelectedParameterToTheChosenInstances() {
			prvShowSection("Line02");
			PropertyGrid locGrid = pubFind<PropertyGrid>(prvControl, "prvSectionPropertyGrid");
			// The root item is read by reflection from the non-public field root_grid_item. If the
			// PropertyGrid in use has no such field, GetField gives null and this line throws.
			GridItem locRoot = (GridItem) typeof(PropertyGrid).GetField("root_grid_item", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(locGrid);
			// With the Line category selected, the first context menu item changes nothing, so
			// Save stays disabled.
			locGrid.SelectedGridItem = prvItems(locRoot).Cast<GridItem>().First(parItem => parItem.Label == "Line" && parItem.GridItemType == GridItemType.Category);
			locGrid.ContextMenu.MenuItems[0].PerformClick();
			Assert.False(prvSave.Enabled);
			locGrid.SelectedGridItem = prvItems(locRoot).Cast<GridItem>().First(parItem => parItem.Label == "Mode");
			// On the Mode row, the same item opens CopyToSections. Entries 5 and 7 are chosen
			// there, and afterwards the Mode column must read as listed, with Line02's vox in rows
			// 5 and 7.
			pubAnswerDialog<CopyToSections>(() => locGrid.ContextMenu.MenuItems[0].PerformClick(), parDialog => {
				ListBox locList = pubFind<ListBox>(parDialog, "prvSectionList");
				locList.SetSelected(5, true);
				locList.SetSelected(7, true);
				pubFind<Button>(parDialog, "prvOk").PerformClick();
			});
			Assert.Equal(new[] { "continuous", "vox", "continuous", "vox", "disable", "vox", "vox", "vox" }, Enumerable.Range(0, 8).Select(parRow => prvSummary("Line", parRow, "Mode")));
			Assert.True(prvSave.Enabled);
		}

		[Fact]
		public void SettingsDialogsHideParametersAndAreKeptInTheSettingsFile() {
			// Item 0 of the first menu opens the summary table settings and item 1 opens the
			// editor settings. The assertions after each dialog show that the unchecked nodes hide
			// Site Name and Min Disk Free Space.
			pubAnswerDialog<SummaryTableConfigForm>(() => prvPlugin.GetMenu()[0].MenuItems[0].PerformClick(), parDialog => {
				pubFind<TreeView>(parDialog, "prvSummaryTableConfigTreeView").Nodes[0].Nodes[4].Checked = false;
				parDialog.Close();
			});
			Assert.Null(prvSummary("system", 0, "Site Name"));
			pubAnswerDialog<SummaryTableConfigForm>(() => prvPlugin.GetMenu()[0].MenuItems[1].PerformClick(), parDialog => {
				pubFind<TreeView>(parDialog, "prvSummaryTableConfigTreeView").Nodes[0].Nodes[0].Checked = false;
				parDialog.Close();
			});
			prvShowSection("system");
			Assert.Null(prvEditor("Min Disk Free Space, Mb"));
			// Releasing saves the hidden entries with pubEnable false. A control made again by the
			// same plug-in still lacks Site Name.
			prvPlugin.ReleasePlugin();
			Assert.Contains("<pubEnable>false</pubEnable>", File.ReadAllText("ConfigControlSettings.xml"));
			Assert.Null(prvSummary((CConfigControl) prvPlugin.GetControl(), "Site Name"));
		}

		[Fact]
		public void ASectionHiddenFromTheSummaryIsStillEditedAndTheRestShowsAfterARestart() {
			// Unchecking the first root node hides the whole system section from the summary. The
			// editor still edits system, and Log Days still drives Log Size: 10 days give 640 Kb.
			pubAnswerDialog<SummaryTableConfigForm>(() => prvPlugin.GetMenu()[0].MenuItems[0].PerformClick(), parDialog => {
				pubFind<TreeView>(parDialog, "prvSummaryTableConfigTreeView").Nodes[0].Checked = false;
				parDialog.Close();
			});
			prvShowSection("system");
			prvEditor("Log Days").SetValue(prvControl, 10);
			Assert.Equal("640", prvEditor("Log Size, Kb").GetValue(prvControl));
			Assert.True(prvSave.Enabled);
			// A second plug-in on the same server, made after the release, still counts eight Line
			// rows in its summary.
			prvPlugin.ReleasePlugin();
			CPlugin locPlugin = new CPlugin();
			locPlugin.pubSetLoggerConfigInterface(prvServer);
			DataGrid locLines = pubFind<DataGrid>((CConfigControl) locPlugin.GetControl(), "Line");
			Assert.Equal(8, ((DataView) locLines.DataSource).Count);
			locPlugin.ReleasePlugin();
		}

		/// <summary>
		/// Reads row 0 of a given control's system summary; null when the alias has no column.
		/// </summary>
		private string prvSummary(CConfigControl parControl, string parAlias) {
			DataView locView = (DataView) pubFind<DataGrid>(parControl, "system").DataSource;
			return locView.Table.Columns.Contains(parAlias) ? (string) locView.Table.Rows[0][parAlias] : null;
		}

		[Fact]
		public void FullModeShowsPrivateParameters() {
			Assert.Null(prvSummary("system", 0, "Service Key"));
			// Clicking the picture box turns on the full mode. That adds private parameters such
			// as Service Key to the summary and shows the all-settings label.
			pubClick(pubFind<PictureBox>(prvControl, "prvWELLAVEXPictureBox"));
			Assert.Equal("0000", prvSummary("system", 0, "Service Key"));
			Assert.True(pubFind<Label>(prvControl, "prvAllSettingsDisplayedLabel").Visible);
		}

		[Fact]
		public void FollowsChangesMadeElsewhere() {
			// A change made on the server reaches the summary through the forwarded event. It is
			// not an unsaved edit, so Save stays disabled.
			prvServer.SetParameterValue("Line05", "ChannelName", "Tower");
			Assert.Equal("Tower", prvSummary("Line", 4, "Line Name"));
			Assert.False(prvSave.Enabled);
		}
	
		[Fact]
		public void MultiplyDependencyWritesTheProduct() {
			prvShowSection("system");
			// 10 days give 640 Kb, a factor of 64.
			prvEditor("Log Days").SetValue(prvControl, 10);
			Assert.Equal("640", prvSummary("system", 0, "Log Size, Kb"));
		}

		[Fact]
		public void ToStringDependencyJoinsConstantsAndTheInstanceValues() {
			prvShowSection("Line04");
			// Here Mode index 0 is continuous. Line04's Description then becomes "Dispatch
			// (continuous)", while Line03's stays empty.
			prvEditor("Mode").SetValue(prvControl, 0);
			Assert.Equal("Dispatch (continuous)", prvSummary("Line", 3, "Description"));
			Assert.Equal("", prvSummary("Line", 2, "Description"));
		}

		[Fact]
		public void ValueByDefaultFollowsOnlyAnInputThatIsNotInTheIniFile() {
			prvShowSection("Line01");
			// Line02's release level follows its trigger 5 dB lower: -25 gives -30. Line01's
			// release stays -20 even though its trigger moved, as the test's name puts it down to
			// the ini file.
			prvEditor("Vox Trigger Level, dBm").SetValue(prvControl, -20);
			prvShowSection("Line02");
			prvEditor("Vox Trigger Level, dBm").SetValue(prvControl, -25);
			Assert.Equal("-20", prvSummary("Line", 0, "Vox Release Level, dBm"));
			Assert.Equal("-30", prvSummary("Line", 1, "Vox Release Level, dBm"));
		}

		[Fact]
		public void IfEqualDependencyChangesOnlyOnAMatchAndChainsFurther() {
			prvShowSection("Line06");
			// Codec 2 gives 29 Mb per hour and codec 0 gives 460. The IfEqual result then chains
			// into Max Hours, which becomes 2.
			prvEditor("Codec").SetValue(prvControl, 2);
			Assert.Equal("29", prvSummary("Line", 5, "Mega Bytes Per Hour"));
			prvEditor("Codec").SetValue(prvControl, 0);
			Assert.Equal("460", prvSummary("Line", 5, "Mega Bytes Per Hour"));
			Assert.Equal("2", prvSummary("Line", 5, "Max Hours"));
		}

		[Fact]
		public void SaveSkipsVirtualAndReadOnlyParameters() {
			prvShowSection("Line01");
			prvEditor("Line Name").SetValue(prvControl, "Front desk");
			// The value put in here by index is never sent. Only "Front desk" is saved, and the
			// server's SerialNumber stays F16W-0001.
			prvControl.pubSetParameterValue(1, 18, "F16W-9999", false);
			prvSave.PerformClick();
			Assert.Equal(new[] { "Front desk" }, prvSaved.Cast<Parameter_Value>().Select(parValue => parValue.pubParameterValue));
			Assert.Equal("F16W-0001", prvServer.GetParameterValue("Line01", "SerialNumber"));
		}

		[Fact]
		public void PollingReloadsOnlyWhenTwoChecksSeeTheSameNewID() {
			// With events not forwarded, only CheckControl can notice the change. The first check
			// sees a new configuration ID and leaves the summary alone; the second sees the same
			// new ID and reloads.
			prvForwardEvents = false;
			prvServer.SetParameterValue("system", "SiteName", "Harbour");
			prvPlugin.CheckControl();
			Assert.Equal("Recorder", prvSummary("system", 0, "Site Name"));
			prvPlugin.CheckControl();
			Assert.Equal("Harbour", prvSummary("system", 0, "Site Name"));
		}

		[Fact]
		public void AnEventFromAnotherThreadIsAppliedOnTheControlsThread() {
			DataTable locTable = ((DataView) pubFind<DataGrid>(prvControl, "system").DataSource).Table;
			int locChangedOn = -1;
			locTable.ColumnChanged += (parSender, parEvent) => locChangedOn = Thread.CurrentThread.ManagedThreadId;
			ArrayList locChanged = new ArrayList { new Parameter_Value(0, 3, "Harbour") };
			// The event arrives on a new thread while this thread keeps handling messages. The
			// DataTable must change on this thread, the control's, so the plug-in has to pass the
			// event across.
			Thread locThread = new Thread(() => prvPlugin.pubNewConfigurationEvent(new ConfigurationEventArgs(prvServer.GetConfigurationID(), "CFG000002", locChanged)));
			locThread.Start();
			while (locThread.IsAlive)
				pubPump(20);
			Assert.Equal("Harbour", prvSummary("system", 0, "Site Name"));
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, locChangedOn);
		}

		/// <summary>
		/// The configuration service as the host hands it on, refusing each save while pubRefuse.
		/// </summary>
		private class RefusingConfig : ILoggerConfig {
			/// <summary>
			/// Reads pass through to the wrapped service. Each save returns false while pubRefuse
			/// holds, without reaching the service.
			/// </summary>
			private readonly ILoggerConfig prvConfig;
			public bool pubRefuse = true;

			public RefusingConfig(ILoggerConfig parConfig) { prvConfig = parConfig; }
			public bool WasStarted() { return prvConfig.WasStarted(); }
			public string GetConfigurationID() { return prvConfig.GetConfigurationID(); }
			public int GetSectionNumber() { return prvConfig.GetSectionNumber(); }
			public SectionInfo GetSectionInfo(int parSectionCount) { return prvConfig.GetSectionInfo(parSectionCount); }
			public Parameter_Info GetParameter_Info(int parSectionCount, int parParameterCount) { return prvConfig.GetParameter_Info(parSectionCount, parParameterCount); }
			public Parameter_Info GetParameter_InfoByName(string parSectionName, string parParameterName) { return prvConfig.GetParameter_InfoByName(parSectionName, parParameterName); }
			public int GetDependencyNumber() { return prvConfig.GetDependencyNumber(); }
			public Dependency_Info GetDependency_Info(int parDependencyCount) { return prvConfig.GetDependency_Info(parDependencyCount); }
			public string GetParameterValue(string parSectionName, string parParameterName) { return prvConfig.GetParameterValue(parSectionName, parParameterName); }
			public bool SetParameterValue(string parSectionName, string parParameterName, string parParameterValue) { return !pubRefuse && prvConfig.SetParameterValue(parSectionName, parParameterName, parParameterValue); }
			public bool SetParameterValues(ArrayList parParameterValues) { return !pubRefuse && prvConfig.SetParameterValues(parParameterValues); }
			public bool SetParameterValues1(ArrayList parParameterValues) { return !pubRefuse && prvConfig.SetParameterValues1(parParameterValues); }
		}

		[Fact]
		public void ARefusedSaveLeavesTheChangesUnsavedForTheNextSave() {
			RefusingConfig locConfig = new RefusingConfig(prvServer);
			// Only the control gets the refusing service; the plug-in itself keeps prvServer.
			prvControl.pubSetLoggerConfigInterface(locConfig);
			prvShowSection("Line03");
			prvEditor("Max Mega Bytes").SetValue(prvControl, 2900);
			// A refused save keeps Save enabled and the change pending. The next save, accepted,
			// sends it.
			prvSave.PerformClick();
			Assert.True(prvSave.Enabled);
			locConfig.pubRefuse = false;
			prvSave.PerformClick();
			Assert.Equal("2900", prvServer.GetParameterValue("Line03", "MaxMegaBytes"));
			Assert.False(prvSave.Enabled);
		}

		[Fact]
		public void AnEventIsIgnoredUnlessItFollowsOurConfiguration() {
			ArrayList locChanged = new ArrayList { new Parameter_Value(0, 3, "Harbour") };
			// The event's first ID must equal the current configuration ID. CFG999999 does not, so
			// nothing changes. With the server's own ID, Harbour is applied to the site name.
			prvPlugin.pubNewConfigurationEvent(new ConfigurationEventArgs("CFG999999", "CFG000002", locChanged));
			Assert.Equal("Recorder", prvSummary("system", 0, "Site Name"));
			prvPlugin.pubNewConfigurationEvent(new ConfigurationEventArgs(prvServer.GetConfigurationID(), "CFG000002", locChanged));
			Assert.Equal("Harbour", prvSummary("system", 0, "Site Name"));
		}
	}
}
