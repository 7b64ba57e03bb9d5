/*
 * Tests host the purge plug-in over a PurgeServer that reads a ConfigurationServer. The
 * constructor writes a 3 MB file under records/A/Line01 so that usage figures have a known size,
 * builds and connects the control, and forwards the server's drive and line events to the
 * plug-in's event interface. The helpers find views by position: Controls[0] holds one child per
 * drive, Controls[1] is the lines ListView, and the last label under a drive is its warning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PurgePlugin;
using PurgePluginTypes;
using Servers;
using Xunit;
using static Tests.WinFormsHelpers;

namespace Tests {
	/// <summary>
	/// The purge plug-in run as the host runs it, over the purge server stand-in and a storage
	/// folder in the test's working folder.
	/// </summary>
	public class PurgePluginTests : TestFolder {
		private readonly ConfigurationServer prvConfig = new ConfigurationServer(ConfigurationServer.pubDefaultDataFile);
		private readonly PurgeServer prvPurge;
		private readonly CPlugin prvPlugin = new CPlugin();
		private readonly Form prvForm = new Form();
		private readonly IPurgeEvent prvEvents;
		private Control prvControl;

		public PurgePluginTests() {
			// The relative path resolves inside the test's own working folder, which TestFolder
			// sets up.
			Directory.CreateDirectory("records/A/Line01");
			File.WriteAllBytes("records/A/Line01/call.wav", new byte[3 * Storage.pubMegaByte]);
			prvPurge = new PurgeServer(prvConfig);
			prvPlugin.pubSetPurgeControlInterface(prvPurge);
			prvPlugin.pubSetLoggerConfigInterface(prvConfig);
			prvControl = prvPlugin.GetControl();
			prvPlugin.Connected("ConfigPluginConnection");
			prvEvents = prvPlugin.pubGetIPurgeEventInterface();
			// Forwarding the server's events the way a host would lets a started server update the
			// plug-in.
			prvPurge.pubPurgeDriveEvent += (parSender, parEvent) => prvEvents.pubPurgeDriveEvent(parEvent);
			prvPurge.pubPurgeLineEvent += (parSender, parEvent) => prvEvents.pubPurgeLineEvent(parEvent);
			prvControl.Dock = DockStyle.Fill;
			prvForm.Controls.Add(prvControl);
			prvForm.Show();
			prvPlugin.CheckControl();
		}

		public override void Dispose() {
			prvPurge.pubStop();
			prvPlugin.ReleasePlugin();
			prvForm.Dispose();
			base.Dispose();
		}

		private Control prvDrive(int parDrive) {
			return prvControl.Controls[0].Controls[parDrive];
		}

		private ListView prvLines {
			get { return (ListView) prvControl.Controls[1]; }
		}

		/// <summary>
		/// Collects label texts depth first, each parent's text before its children's, so Last()
		/// gives the deepest, last-placed label.
		/// </summary>
		private static List<string> prvTexts(Control parControl) {
			List<string> locTexts = new List<string>();
			foreach (Control locChild in parControl.Controls) {
				if (locChild is Label)
					locTexts.Add(locChild.Text);
				locTexts.AddRange(prvTexts(locChild));
			}
			return locTexts;
		}

		private string prvWarning(int parDrive) {
			return prvTexts(prvDrive(parDrive)).Last();
		}

		/// <summary>
		/// Rebuilds the drives view from the current configuration, as a drives-number event does.
		/// </summary>
		private void prvRebuild() {
			// A drives-number event for 2 drives; pumping lets the rebuild it queues run.
			prvEvents.pubPurgeDrivesNumberEvent(new PurgeDrivesNumberEventArgs(2));
			pubPump(100);
		}

		private void prvSetLines(string parParameter, string parValue) {
			for (int locLine = 1; locLine <= 4; locLine++)
				prvConfig.SetParameterValue("Line0" + locLine, parParameter, parValue);
		}

		[Fact]
		public void DrivesViewShowsEachDrivesFiguresAndWarning() {
			// 4 lines × 1 MB gives 4 Mb allocated against the file's 3 Mb used, which triggers the
			// too-low warning.
			prvSetLines("MaxMegaBytes", "1");
			prvRebuild();
			List<string> locTexts = prvTexts(prvDrive(0));
			Assert.Equal("Drive size: " + prvPurge.pubGetPurgeDriveSize(0) + " Mb", locTexts[0]);
			Assert.Contains("Allocated recording space (4 Mb)", locTexts);
			Assert.Contains("Actual recording usage (3 Mb)", locTexts);
			Assert.Contains("allocated space is too low", prvWarning(0));
			Assert.Equal(2, prvControl.Controls[0].Controls.Count);
		}

		[Fact]
		public void AdjustRewritesTheMaxMegaBytesOfTheDrivesLines() {
			// Expected value per line: 81% of the records space split over 4 lines, since /4000 ×
			// 1000 is /4. For example, 40000 gives 8100. A 1% tolerance allows for rounding;
			// Line05 keeping 1000 shows that only drive 0's lines are rewritten.
			int locRecordsSpace = prvPurge.pubGetPurgeDriveUsedSpace(0) + prvPurge.pubGetPurgeDriveFreeSpace(0) - 100;
			prvDrive(0).Controls.OfType<Button>().Single().PerformClick();
			int locExpected = (int) (0.81 * locRecordsSpace / 4000.0 * 1000);
			int locWritten = int.Parse(prvConfig.GetParameterValue("Line04", "MaxMegaBytes"));
			Assert.InRange(locWritten, locExpected * 0.99, locExpected * 1.01);
			Assert.Equal("1000", prvConfig.GetParameterValue("Line05", "MaxMegaBytes"));
		}

		[Fact]
		public void AdjustNeverWritesLessThanOneMegaByte() {
			// A very large MinDiskFreeSpace pushes the adjusted size below 1, so 1 is written;
			// Line01, on drive 0, is left alone.
			prvConfig.SetParameterValue("system", "MinDiskFreeSpace", "1000000");
			prvDrive(1).Controls.OfType<Button>().Single().PerformClick();
			Assert.Equal("1", prvConfig.GetParameterValue("Line08", "MaxMegaBytes"));
			Assert.Equal("1000", prvConfig.GetParameterValue("Line01", "MaxMegaBytes"));
		}

		[Fact]
		public void TheAutoReserveBoxWritesUseRelativeMinFreeSpace() {
			// One system parameter backs the box for every drive, so checking it on drive 1 also
			// shows it checked on drive 0 after a rebuild.
			CheckBox locBox = prvDrive(1).Controls.OfType<CheckBox>().Single();
			locBox.Checked = true;
			Assert.Equal("yes", prvConfig.GetParameterValue("system", "UseRelativeMinFreeSpace"));
			prvRebuild();
			Assert.True(prvDrive(0).Controls.OfType<CheckBox>().Single().Checked);
			prvDrive(0).Controls.OfType<CheckBox>().Single().Checked = false;
			Assert.Equal("no", prvConfig.GetParameterValue("system", "UseRelativeMinFreeSpace"));
		}

		[Fact]
		public void LinesViewShowsUsedAndAllocatedSpace() {
			ListViewItem locRow = prvLines.Items[0];
			// Columns are name, folder, used Mb and allocated Mb; the 3 comes from the
			// constructor's file.
			Assert.Equal(new[] { "Reception", "records/A", "3", "1000" }, locRow.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(parItem => parItem.Text));
			Assert.Equal("Radio 4", prvLines.Items[7].Text);
		}

		[Fact]
		public void TheRunningPurgeServersEventsUpdateBothViews() {
			// A 5 MB file for Line06 on drive B. The server is started and pumped long enough to
			// raise events for row 5 and drive 1.
			Directory.CreateDirectory("records/B/Line06");
			File.WriteAllBytes("records/B/Line06/call.wav", new byte[5 * Storage.pubMegaByte]);
			prvPurge.pubStart(100);
			pubPump(600);
			Assert.Equal("5", prvLines.Items[5].SubItems[2].Text);
			Assert.Contains("Actual recording usage (5 Mb)", prvTexts(prvDrive(1)));
		}

		[Fact]
		public void TheMenuSwitchesBetweenTheViews() {
			// Item 0 shows the lines view and item 1 the drives view; only the chosen item is
			// checked.
			MenuItem[] locItems = prvPlugin.GetMenu()[0].MenuItems.Cast<MenuItem>().ToArray();
			locItems[0].PerformClick();
			Assert.True(prvLines.Visible && locItems[0].Checked);
			Assert.False(prvControl.Controls[0].Visible || locItems[1].Checked);
			locItems[1].PerformClick();
			Assert.True(prvControl.Controls[0].Visible && locItems[1].Checked);
			Assert.False(prvLines.Visible);
		}

		[Fact]
		public void TheWarningNamesEachAllocationCase() {
			prvSetLines("MaxMegaBytes", "10000000");
			prvRebuild();
			Assert.Contains("too high", prvWarning(0));
			int locRecordsSpace = prvPurge.pubGetPurgeDriveUsedSpace(0) + prvPurge.pubGetPurgeDriveFreeSpace(0) - 100;
			// Each of 4 lines gets 3/16 of the space, 3/4 of it in total. For example, 16000 gives
			// 3000 per line and 12000 allocated, with no warning. A used size of -1 in the last
			// event gives the not-enough-data warning.
			prvSetLines("MaxMegaBytes", (locRecordsSpace * 3 / 16).ToString());
			prvRebuild();
			Assert.Equal("", prvWarning(0));
			prvConfig.SetParameterValue("system", "MinDiskFreeSpace", "1000000");
			prvRebuild();
			Assert.Contains("not enough space on disk", prvWarning(0));
			prvEvents.pubPurgeDriveEvent(new PurgeDriveEventArgs(0, -1, 100));
			pubPump(100);
			Assert.Contains("hasn't yet received enough data", prvWarning(0));
		}

		[Fact]
		public void EventsForAnUnknownDriveOrLineAreIgnored() {
			prvEvents.pubPurgeDriveEvent(new PurgeDriveEventArgs(2, 50, 1234));
			prvEvents.pubPurgeLineEvent(new PurgeLineEventArgs(8, 7));
			prvEvents.pubPurgeLineEvent(new PurgeLineEventArgs(1, 7));
			pubPump(100);
			Assert.Equal("7", prvLines.Items[1].SubItems[2].Text);
			Assert.DoesNotContain("Actual recording usage (50 Mb)", prvTexts(prvControl));
		}
	}
}
