/*
 * Tests drive the logger plug-in through the same calls a host makes. The constructor wraps a
 * RecorderServer (reading a ConfigurationServer) in a RecorderAdapter, and prvStart gives the
 * plug-in its interfaces, builds its control and shows it in a Form. The helpers look inside the
 * built control tree: they gather VuMeter controls, read private meter fields and raise protected
 * mouse handlers by reflection, and click the plug-in's menu items by index. TestFolder gives each
 * test a new working folder, so settings files written by one test do not reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LoggerPlugin;
using LoggerPluginTypes;
using Servers;
using VuMeterLibrary;
using Xunit;
using static Tests.WinFormsHelpers;

namespace Tests {
	/// <summary>
	/// The logger plug-in run as the host runs it, over the recorder and configuration stand-ins.
	/// </summary>
	public class LoggerPluginTests : TestFolder {
		private readonly ConfigurationServer prvConfig = new ConfigurationServer(ConfigurationServer.pubDefaultDataFile);
		private readonly RecorderServer prvRecorder;
		private readonly RecorderAdapter prvAdapter;
		private readonly CPlugin prvPlugin = new CPlugin();
		private readonly Form prvForm = new Form();
		private Control prvControl;

		public LoggerPluginTests() {
			prvRecorder = new RecorderServer(prvConfig);
			prvAdapter = new RecorderAdapter(prvRecorder);
			// The adapter serves as both the reflection-control and the common interface here;
			// tests that need other line counts call prvStart again with a LinesOnChannel wrapper
			// around it.
			prvStart(prvAdapter);
		}

		/// <summary>
		/// The plug-in gets its interfaces before GetControl builds the control. The adapter is
		/// connected to the plug-in's event interface only after Connected, so recorder events
		/// reach that plug-in. Because tests call this more than once, Controls.Clear leaves the
		/// form holding only the newest control.
		/// </summary>
		private void prvStart(ICommon parCommon) {
			prvPlugin.pubSetReflectionControlInterface(prvAdapter);
			prvPlugin.pubSetCommonInterface(parCommon);
			prvPlugin.pubSetLoggerConfigInterface(prvConfig);
			prvControl = prvPlugin.GetControl();
			prvPlugin.Connected("ConfigPluginConnection");
			prvAdapter.pubConnect(prvPlugin.pubGetIReflectionEventInterface());
			prvControl.Dock = DockStyle.Fill;
			prvForm.Height = 500;
			prvForm.Controls.Clear();
			prvForm.Controls.Add(prvControl);
			// Showing the form creates the control handles that the control's queued BeginInvoke
			// work needs before pubPump can run it.
			prvForm.Show();
		}

		/// <summary>
		/// The recorder is stopped first so it raises no events into a released plug-in. The base
		/// Dispose runs last, after the form is disposed, and restores the folder.
		/// </summary>
		public override void Dispose() {
			prvRecorder.Stop();
			prvPlugin.ReleasePlugin();
			prvForm.Dispose();
			base.Dispose();
		}

		private List<VuMeter> prvMeters() {
			List<VuMeter> locMeters = new List<VuMeter>();
			prvCollect(prvControl, locMeters);
			return locMeters;
		}

		/// <summary>
		/// Searches depth first in Controls order and does not look inside a VuMeter. Tests depend
		/// on that order for their indexes: with four lines per channel, locMeters[4] is the meter
		/// of Line05.
		/// </summary>
		private static void prvCollect(Control parControl, List<VuMeter> parMeters) {
			foreach (Control locChild in parControl.Controls)
				if (locChild is VuMeter)
					parMeters.Add((VuMeter) locChild);
				else
					prvCollect(locChild, parMeters);
		}

		/// <summary>
		/// Reads a non-public instance field by name; a misspelled name makes GetField return null,
		/// so GetValue then throws.
		/// </summary>
		private static object prvShown(VuMeter parMeter, string parField) {
			return typeof(VuMeter).GetField(parField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(parMeter);
		}

		/// <summary>
		/// Calls the protected handler with a single left-button click at x = parX, halfway down
		/// the meter.
		/// </summary>
		private static void prvMouse(VuMeter parMeter, string parMethod, int parX) {
			typeof(Control).GetMethod(parMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parMeter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, parX, parMeter.Height / 2, 0) });
		}

		/// <summary>
		/// Item indexes as the tests use them: 3 shows one tab per channel, 2 returns to the single
		/// page, and 1 shows the status view.
		/// </summary>
		private void prvMenu(int parItem) {
			prvPlugin.GetMenu()[0].MenuItems[parItem].PerformClick();
		}

		[Fact]
		public void BuildsAMeterPerLineWithTheRecordersNamesModesAndTriggerLevels() {
			List<VuMeter> locMeters = prvMeters();
			Assert.Equal(8, locMeters.Count);
			Assert.Equal("Sales", prvShown(locMeters[1], "prvLineName"));
			// The configured modes come out as three-letter codes, in line order.
			Assert.Equal(new[] { "CNT", "VOX", "CNT", "VOX", "OFF", "CNT", "VOX", "CNT" }, locMeters.Select(parMeter => prvShown(parMeter, "prvLineMode")));
			Assert.Equal(-40f, locMeters[1].pubGetTriggerLevel());
			Assert.Equal(-60f, prvShown(locMeters[7], "prvDBmLevel"));
		}

		[Fact]
		public void ShowsASinglePageOrOneTabPerChannel() {
			// With 8 meters over two channels, the tab view gets 4 meters per page and the
			// single-page panel gets all 8.
			prvMenu(3);
			TabControl locTabs = (TabControl) prvControl.Controls.Find("prvTabControl", false)[0];
			Assert.True(locTabs.Visible);
			Assert.Equal(new[] { 4, 4 }, locTabs.TabPages.Cast<TabPage>().Select(parPage => parPage.Controls.OfType<VuMeter>().Count()));
			prvMenu(2);
			Assert.False(locTabs.Visible);
			Assert.Equal(8, prvControl.Controls.Find("prvSinglePagePanel", false)[0].Controls.OfType<VuMeter>().Count());
		}

		[Fact]
		public void TheRunningRecordersEventsReachTheMeters() {
			// These configuration changes are made before the recorder starts; the test then
			// checks that the running recorder's events carry them to the meters.
			prvConfig.SetParameterValue("Line02", "ChannelName", "Sales desk");
			prvConfig.SetParameterValue("Line03", "Mode", "vox");
			prvConfig.SetParameterValue("Line04", "VoxTriggerLevel", "-12");
			prvMenu(3);
			prvMenu(1);
			prvRecorder.Start();
			// 800 ms gives the recorder time to raise events and the control time to apply its
			// queued updates.
			pubPump(800);
			List<VuMeter> locMeters = prvMeters();
			Assert.Equal("Sales desk", prvShown(locMeters[1], "prvLineName"));
			Assert.Equal("VOX", prvShown(locMeters[2], "prvLineMode"));
			Assert.Equal(-12f, locMeters[3].pubGetTriggerLevel());
			// The idle level is -60, as the first test reads for meter 7, so any meter above it
			// shows that level events arrived.
			Assert.Contains(locMeters, parMeter => (float) prvShown(parMeter, "prvDBmLevel") > -60f);
			Assert.True((bool) prvShown(locMeters[0], "prvEnabledRecord"));
			// Meter 4's line is in OFF mode in the starting configuration, so it is not enabled
			// for recording.
			Assert.False((bool) prvShown(locMeters[4], "prvEnabledRecord"));
			Assert.Equal("Device status: running, 4 lines", prvControl.Controls.Find("StatusLabel1", true)[0].Text);
		}

		[Fact]
		public void StatusViewShowsModelAndVersions() {
			prvMenu(1);
			Label locModel = (Label) prvControl.Controls.Find("prvLoggerModelLabel", true)[0];
			Assert.True(locModel.Visible);
			Assert.Equal("Logger Model: LoggerServer stand-in, 8 lines", locModel.Text);
			Assert.Equal("Hardware Version: 1.0 (stand-in)", prvControl.Controls.Find("prvHrdVersionLabel", true)[0].Text);
			// The status view hides the meters.
			Assert.False(prvMeters()[0].Visible);
		}

		[Fact]
		public void TriggerModeAndNameEditedOnAMeterReachTheConfiguration() {
			VuMeter locMeter = prvMeters()[4];
			// A press and release 100 pixels from the right edge moves the trigger level. The test
			// then reads the new level back from the configuration, stored as whole-number text.
			prvMouse(locMeter, "OnMouseDown", locMeter.Width - 100);
			prvMouse(locMeter, "OnMouseUp", locMeter.Width - 100);
			Assert.Equal(((int) locMeter.pubGetTriggerLevel()).ToString(), prvConfig.GetParameterValue("Line05", "VoxTriggerLevel"));
			Assert.NotEqual("-30", prvConfig.GetParameterValue("Line05", "VoxTriggerLevel"));

			locMeter.ContextMenu.MenuItems.Cast<MenuItem>().First(parItem => parItem.Text == "LPS").PerformClick();
			Assert.Equal("loopstart", prvConfig.GetParameterValue("Line05", "Mode"));

			// A double-click opens a TextBox on the meter; pressing Enter in it writes the name to
			// Line05's ChannelName.
			prvMouse(locMeter, "OnMouseDoubleClick", 5);
			TextBox locName = locMeter.Controls.OfType<TextBox>().Single();
			locName.Text = "Tower";
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(locName, new object[] { new KeyEventArgs(Keys.Enter) });
			Assert.Equal("Tower", prvConfig.GetParameterValue("Line05", "ChannelName"));
		}

		[Fact]
		public void ViewChoicesAreKeptInTheSettingsFile() {
			// The view choice is saved to LoggerPluginConfig.xml in the working folder. Calling
			// prvStart again builds a new control, which must read the choice back from that file.
			prvMenu(3);
			prvMenu(1);
			Assert.Contains("<pubMetersViewMode>MultiView</pubMetersViewMode>", File.ReadAllText("LoggerPluginConfig.xml"));
			prvStart(prvAdapter);
			Assert.True(prvControl.Controls.Find("prvTabControl", false)[0].Visible);
			Assert.True(prvControl.Controls.Find("StatusLabel0", true)[0].Visible);
		}

		[Fact]
		public void ModesCollapseToCodesAndCodesExpandBack() {
			IReflectionEvent locEvents = prvPlugin.pubGetIReflectionEventInterface();
			List<string> locShown = new List<string>();
			VuMeter locMeter = prvMeters()[4];
			foreach (string locMode in new[] { "DISABLE", "Ext", "complex", "bogus" }) {
				locEvents.pubVoxModeEvent(new VoxModeEventArgs(1, 0, locMode));
				pubPump(100);
				locShown.Add((string) prvShown(locMeter, "prvLineMode"));
			}
			Assert.Equal(new[] { "OFF", "EXT", "CMP", "" }, locShown);
			locMeter.ContextMenu.MenuItems.Cast<MenuItem>().First(parItem => parItem.Text == "CMP").PerformClick();
			Assert.Equal("complex", prvConfig.GetParameterValue("Line05", "Mode"));
		}

		[Fact]
		public void AChannelWithoutLinesGetsNoMeters() {
			// Channel 0 reports -1 lines, so only channel 1's 4 meters are built, and the tab view
			// has a single page. The second prvStart reports 0 lines for channel 1 and still gets
			// 4 meters, all placed on tab pages.
			prvStart(new LinesOnChannel(prvAdapter, 0, -1, false));
			Assert.Equal(4, prvMeters().Count);
			Assert.All(prvMeters(), parMeter => Assert.NotNull(parMeter.ContextMenu));
			prvMenu(3);
			Assert.Single(((TabControl) prvControl.Controls.Find("prvTabControl", false)[0]).TabPages);
			prvMenu(2);
			prvStart(new LinesOnChannel(prvAdapter, 1, 0, false));
			prvMenu(3);
			Assert.Equal(4, prvMeters().Count(parMeter => parMeter.Parent is TabPage));
		}

		[Fact]
		public void AControlBuiltWhileTheLineCountChangesGetsItsMeters() {
			// The first whole-lines count is 0 and later calls give the real count; the control
			// must still end up with all 8 meters and a menu.
			prvPlugin.ReleasePlugin();
			prvStart(new LinesOnChannel(prvAdapter, 0, 4, true));
			Assert.Equal(8, prvMeters().Count);
			Assert.NotNull(prvPlugin.GetMenu());
		}

		[Fact]
		public void TheConfigurationIsReadAgainOnEveryFiftiethCheck() {
			VuMeter locMeter = prvMeters()[1];
			locMeter.pubSetTriggerLevel(-5);
			prvPlugin.CheckControl();
			Assert.Equal(-40f, locMeter.pubGetTriggerLevel());
			locMeter.pubSetTriggerLevel(-5);
			for (int locCount = 0; locCount < 49; locCount++)
				prvPlugin.CheckControl();
			Assert.Equal(-5f, locMeter.pubGetTriggerLevel());
			prvPlugin.CheckControl();
			Assert.Equal(-40f, locMeter.pubGetTriggerLevel());
		}

		/// <summary>
		/// A recorder whose channel parChannel reports parLines lines and, when parStartsAtZero,
		/// whose first whole-lines count is still 0.
		/// </summary>
		private class LinesOnChannel : ICommon {
			/// <summary>
			/// Changes the line count of one channel and, optionally, the first whole-lines answer;
			/// every other call passes through to the wrapped ICommon.
			/// </summary>
			private readonly ICommon prvCommon;
			private readonly int prvChannel, prvLines;
			private bool prvStartsAtZero;
			public LinesOnChannel(ICommon parCommon, int parChannel, int parLines, bool parStartsAtZero) { prvCommon = parCommon; prvChannel = parChannel; prvLines = parLines; prvStartsAtZero = parStartsAtZero; }
			public int pubGetLinesNumber(int parChannelNumber) { return parChannelNumber == prvChannel ? prvLines : prvCommon.pubGetLinesNumber(parChannelNumber); }
			public int pubGetWholeLinesNumber() {
				// The flag is cleared on the first call, so only that first answer is 0.
				bool locZero = prvStartsAtZero;
				prvStartsAtZero = false;
				return locZero ? 0 : prvCommon.pubGetWholeLinesNumber();
			}
			public int pubGetChannelsNumber() { return prvCommon.pubGetChannelsNumber(); }
			public float pubGetVuLevelMin() { return prvCommon.pubGetVuLevelMin(); }
			public float pubGetVuLevelRange() { return prvCommon.pubGetVuLevelRange(); }
			public float pubGetGreenVuLevel() { return prvCommon.pubGetGreenVuLevel(); }
			public float pubGetYellowVuLevel() { return prvCommon.pubGetYellowVuLevel(); }
			public string pubGetVuLevelPrecision() { return prvCommon.pubGetVuLevelPrecision(); }
			public string pubGetLoggerModel() { return prvCommon.pubGetLoggerModel(); }
			public string pubGetAppVersion() { return prvCommon.pubGetAppVersion(); }
			public string pubGetCmpVersion() { return prvCommon.pubGetCmpVersion(); }
			public string pubGetDrvVersion() { return prvCommon.pubGetDrvVersion(); }
			public string pubGetFrmVersion() { return prvCommon.pubGetFrmVersion(); }
			public string pubGetHrdVersion() { return prvCommon.pubGetHrdVersion(); }
		}
	}
}
