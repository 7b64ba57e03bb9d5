/*
 * Plugin entry point that gathers section, parameter and dependency tables from an ILoggerConfig
 * when the interface is set. GetControl then builds a CConfigControl panel and hands those tables
 * to it. Host calls for events, menus and release are forwarded to the panel only while one
 * exists. pubCheckConfiguration polls the logger's configuration ID and reloads the visible panel
 * once a new ID has been seen on two polls in a row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Common;
using ConfigPluginTypes;

namespace ConfigPlugin {

	public class CPlugin : MarshalByRefObject, IPlugin, IConfigNotificator, IConfigPluginControl {
		private ILoggerConfig prvILoggerConfig = null;
		private CConfigControl prvConfigControl = null;
		/// <summary>
		/// Counts consecutive polls whose ID differs from the panel's ID; reset to 0 on a match.
		/// </summary>
		private int prvConfigurationEventCount = 0;
		/// <summary>
		/// ID seen at load or on the previous visible poll.
		/// </summary>
		private string prvConfigurationID = "";
		private int prvSectionNumber = 0;
		/// <summary>
		/// One entry per logger section; null until pubSetLoggerConfigInterface finds at least one
		/// section.
		/// </summary>
		private FullSectionInfo[] prvFullSectionInfo;
		private int prvDependencyNumber = 0;
		private Dependency_Info[] prvDependencyInfo;

		public void pubNewConfigurationEvent(ConfigurationEventArgs locEvent) {
			if (prvConfigControl != null)
				prvConfigControl.pubNewConfigurationEvent(locEvent);
		}

		public void pubNewSettingsEvent() {
			if (prvConfigControl != null)
				prvConfigControl.pubNewSettingsEvent();
		}

		/// <summary>
		/// Without a logger interface nothing is built, and the current field, null unless a panel
		/// was built before, is returned. A failure during construction, interface hand-over or
		/// initialization returns null; the last two also dispose the panel through ReleasePlugin.
		/// </summary>
		public Control GetControl() {
			if (prvILoggerConfig != null) {
				prvConfigControl = null;
				try {
					prvConfigControl = new CConfigControl();
				}
				catch {
					return null;
				}

				// Cached tables and the ID are handed over before the interface call and
				// initialization.
				prvConfigControl.pubFullSectionInfo = prvFullSectionInfo;
				prvConfigControl.pubSectionNumber = prvSectionNumber;
				prvConfigControl.pubDependencyInfo = prvDependencyInfo;
				prvConfigControl.pubDependencyNumber = prvDependencyNumber;
				prvConfigControl.pubConfigurationID = prvConfigurationID;

				try {
					prvConfigControl.pubSetLoggerConfigInterface(prvILoggerConfig);
				}
				catch {
					ReleasePlugin();
					return null;
				}

				try {
					prvConfigControl.pubInitializeControl();
				}
				catch (Exception) {
					// A half-initialized panel is released, so it gets no events or menu requests.
					ReleasePlugin();
					return null;
				}
			}

			return prvConfigControl;
		}

		public string GetCaption() {
			return "Logger Configuration";
		}

		public Icon GetIcon() {
			return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("ConfigPlugin.ConfigPlugin.ico"), 48, 48);
		}

		public MenuItem[] GetMenu() {
			if (prvConfigControl == null)
				return null;
			else
				return prvConfigControl.pubGetMenu();
		}

		public void ReleasePlugin() {
			if (prvConfigControl != null) {
				prvConfigControl.Dispose();
				prvConfigControl = null;
			}
		}

		public bool NeedThisConnection(string parConnectionName) {
			return false;
		}

		/// <summary>
		/// Errors from the poll are swallowed.
		/// </summary>
		public void CheckControl() {
			try {
				pubCheckConfiguration();
			}
			catch {
			}
		}

		public string GetVersion() {
			return "1.0.1.0";
		}

		public void Connected(string parConnectionName) {
		}

		//*********************************************************
		//********** IConfigPluginControl methods ***********

		public void pubSetLoggerConfigInterface(ILoggerConfig parILoggerConfig) {
			// A non-null interface rebuilds the cached tables from it; null leaves them as they
			// were.
			prvILoggerConfig = parILoggerConfig;
			if (prvILoggerConfig != null) {
				prvGetSectionsInfo();
				prvGetDependencyInfo();
			}
		}

		public void pubCheckConfiguration() {
			if (prvILoggerConfig == null)
				return;

			// Nothing is polled until the logger reports it was started, and the counter only
			// moves while the panel is visible.
			if (!prvILoggerConfig.WasStarted()) return;
			string tempConfigurationID = prvILoggerConfig.GetConfigurationID();

			if (prvConfigControl != null && prvConfigControl.Visible) {

				if (tempConfigurationID != prvConfigControl.pubConfigurationID)
					prvConfigurationEventCount++;
				else
					prvConfigurationEventCount = 0;

				// A reload needs the new ID on two consecutive polls. Example: panel ID "A" and
				// logger "B": the first poll gives count 1 and remembers "B"; the second gives
				// count 2 with a matching remembered ID, so the panel reloads and takes "B"; the
				// third poll matches and resets the count.
				if (prvConfigurationEventCount >= 2 && prvConfigurationID == tempConfigurationID) {
					prvConfigControl.pubReloadData();
					prvConfigControl.pubConfigurationID = tempConfigurationID;
				}
				prvConfigurationID = tempConfigurationID;
			}
		}

		//********** IConfigPluginControl methods ***********
		//*********************************************************

		private void prvGetSectionsInfo() {
			prvSectionNumber = prvILoggerConfig.GetSectionNumber();
			// With no sections this returns early, leaving the table and the configuration ID as
			// before.
			if (prvSectionNumber < 1)
				return;

			prvConfigurationID = prvILoggerConfig.GetConfigurationID();
			prvFullSectionInfo = new FullSectionInfo[prvSectionNumber];

			for (int locCountSection = 0; locCountSection < prvSectionNumber; locCountSection++) {
				FullSectionInfo locFullSectionInfo = new FullSectionInfo(prvILoggerConfig.GetSectionInfo(locCountSection));
				prvFullSectionInfo[locCountSection] = locFullSectionInfo;

				string locSectionName = locFullSectionInfo.pubSectionName;

				// A negative parameter count leaves this section without a parameter array.
				if (locFullSectionInfo.pubParameterNumber < 0)
					continue;

				// +1 because of the Section Name line
				int locParameterNumber = locFullSectionInfo.pubParameterNumber + 1;
				locFullSectionInfo.pubParameter_Info = new FullParameter_Info[locParameterNumber];
				locFullSectionInfo.pubCount = locCountSection;

				if (locFullSectionInfo.pubSectionType == "indexable")
					locSectionName += (locFullSectionInfo.pubIndexableSectionCount + 1).ToString("D2");

				// Slot 0 holds a summary-only pseudo-parameter with the full section name, built
				// by the same rule as BaseParameterDescriptor.pubGetFullSectionName.
				locFullSectionInfo.pubParameter_Info[0] = new FullParameter_Info("Section Name", locSectionName);

				for (int locCountParameter = 1; locCountParameter < locParameterNumber; locCountParameter++) {
					prvFullSectionInfo[locCountSection].pubParameter_Info[locCountParameter] = new FullParameter_Info(prvILoggerConfig.GetParameter_Info(locCountSection, locCountParameter - 1));
					// Logger parameter p lands in slot p+1 and pubCount keeps p, so 3 parameters
					// fill slots 1 to 3 with counts 0 to 2.
					prvFullSectionInfo[locCountSection].pubParameter_Info[locCountParameter].pubCount = locCountParameter - 1;
				}
			}
		}

		private void prvGetDependencyInfo() {
			prvDependencyNumber = prvILoggerConfig.GetDependencyNumber();
			// Zero dependencies leave prvDependencyInfo as before.
			if (prvDependencyNumber == 0)
				return;

			prvDependencyInfo = new Dependency_Info[prvDependencyNumber];
			for (int locCountDependency = 0; locCountDependency < prvDependencyNumber; locCountDependency++) {
				prvDependencyInfo[locCountDependency] = prvILoggerConfig.GetDependency_Info(locCountDependency);
			}
		}
	}

	/// <summary>
	/// Parameter entry with a copy of its starting value and flags telling whether it is a logger
	/// parameter or a summary-only row.
	/// </summary>
	public class FullParameter_Info : Parameter_Info {
		public string pubParameterOldValue;
		public bool pubShowOnlyInTheSummary;
		public bool pubReal;
		public int pubCount = 0;

		/// <summary>
		/// Logger parameter: real and shown outside the summary.
		/// </summary>
		public FullParameter_Info(Parameter_Info parParameter_Info) : base(parParameter_Info) {
			pubParameterOldValue = parParameter_Info.pubParameterValue;
			pubShowOnlyInTheSummary = false;
			pubReal = true;
		}

		/// <summary>
		/// Pseudo-parameter such as the section name row: not real, summary only.
		/// </summary>
		public FullParameter_Info(string parName, string parValue) : base(parName, parValue) {
			pubParameterOldValue = parValue;
			pubShowOnlyInTheSummary = true;
			pubReal = false;
		}
	}

	/// <summary>
	/// pubCount is set to the section index by prvGetSectionsInfo; the summary grid fields are left
	/// unset here.
	/// </summary>
	public class FullSectionInfo : SectionInfo {
		public FullParameter_Info[] pubParameter_Info;
		public int pubCount = 0;
		public bool pubReal = true;
		public DataGrid pubSummaryDataGrid;
		public DataTable pubSummaryDataTable;
		public DataGridTableStyle pubSummaryDataGridTableStyle;

		public FullSectionInfo(SectionInfo parSectionInfo) : base(parSectionInfo) {
		}
	}
}
