// Stand-in for the plug-in host program (not part of this source): starts the server stand-ins,
// loads the three plug-ins through Common.IPlugin, hands each the interfaces it asks for, shows
// them in one tab each with the selected one's menu, hands on the servers' events and calls
// CheckControl on a timer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common;
using ConfigPluginTypes;
using LoggerPluginTypes;
using PurgePluginTypes;
using Servers;

namespace PluginHost {
	public class MainForm : Form {
		private readonly ConfigurationServer prvConfig = new ConfigurationServer(ConfigurationServer.pubDefaultDataFile);
		private readonly LoggerServer.CRealTimeLogger prvRecorder;
		private readonly RecorderAdapter prvRecorderAdapter;
		private readonly PurgeServer prvPurge;
		private readonly List<IPlugin> prvPlugins = new List<IPlugin>();
		private readonly TabControl prvTabs = new TabControl();
		private readonly Timer prvCheckTimer = new Timer();

		public MainForm() {
			prvRecorder = new RecorderServer(prvConfig);
			prvRecorderAdapter = new RecorderAdapter(prvRecorder);
			prvPurge = new PurgeServer(prvConfig);
			prvPlugins.Add(new ConfigPlugin.CPlugin());
			prvPlugins.Add(new LoggerPlugin.CPlugin());
			prvPlugins.Add(new PurgePlugin.CPlugin());

			Text = "Recorder";
			Size = new Size(1200, 760);
			Menu = new MainMenu();
			prvTabs.Dock = DockStyle.Fill;
			prvTabs.ImageList = new ImageList { ImageSize = new Size(16, 16) };
			prvTabs.SelectedIndexChanged += delegate { prvShowMenu(); };
			Controls.Add(prvTabs);

			foreach (IPlugin locPlugin in prvPlugins) {
				if (locPlugin is IConfigPluginControl)
					((IConfigPluginControl) locPlugin).pubSetLoggerConfigInterface(prvConfig);
				if (locPlugin is ILoggerPluginControl) {
					((ILoggerPluginControl) locPlugin).pubSetReflectionControlInterface(prvRecorderAdapter);
					((ILoggerPluginControl) locPlugin).pubSetCommonInterface(prvRecorderAdapter);
				}
				if (locPlugin is IPurgePluginControl)
					((IPurgePluginControl) locPlugin).pubSetPurgeControlInterface(prvPurge);
				Control locControl = locPlugin.GetControl();
				if (locPlugin.NeedThisConnection("ConfigPluginConnection"))
					locPlugin.Connected("ConfigPluginConnection");

				TabPage locPage = new TabPage(locPlugin.GetCaption());
				prvTabs.ImageList.Images.Add(locPlugin.GetIcon());
				locPage.ImageIndex = prvTabs.ImageList.Images.Count - 1;
				if (locControl != null) {
					locControl.Dock = DockStyle.Fill;
					locPage.Controls.Add(locControl);
				}
				prvTabs.TabPages.Add(locPage);

				if (locPlugin is ILoggerPluginControl)
					prvRecorderAdapter.pubConnect(((ILoggerPluginControl) locPlugin).pubGetIReflectionEventInterface());
				if (locPlugin is IPurgePluginControl) {
					IPurgeEvent locEvents = ((IPurgePluginControl) locPlugin).pubGetIPurgeEventInterface();
					prvPurge.pubPurgeDriveEvent += (parSender, parEvent) => locEvents.pubPurgeDriveEvent(parEvent);
					prvPurge.pubPurgeLineEvent += (parSender, parEvent) => locEvents.pubPurgeLineEvent(parEvent);
					prvPurge.pubPurgeDrivesNumberEvent += (parSender, parEvent) => locEvents.pubPurgeDrivesNumberEvent(parEvent);
					prvPurge.pubPurgeLinesNumberEvent += (parSender, parEvent) => locEvents.pubPurgeLinesNumberEvent(parEvent);
				}
				if (locPlugin is IConfigNotificator) {
					IConfigNotificator locNotificator = (IConfigNotificator) locPlugin;
					prvConfig.pubConfigurationChanged += (parSender, parEvent) => locNotificator.pubNewConfigurationEvent(parEvent);
				}
			}
			prvShowMenu();

			prvCheckTimer.Interval = 500;
			prvCheckTimer.Tick += delegate {
				foreach (IPlugin locPlugin in prvPlugins) {
					try {
						locPlugin.CheckControl();
					}
					catch (Exception locException) {
						System.Diagnostics.Trace.WriteLine("(PluginHost) CheckControl: " + locException.Message);
					}
				}
			};
			prvCheckTimer.Start();
		}

		/// <summary>
		/// The main menu holds the selected plug-in's menu items.
		/// </summary>
		private void prvShowMenu() {
			Menu.MenuItems.Clear();
			MenuItem[] locItems = prvPlugins[Math.Max(0, prvTabs.SelectedIndex)].GetMenu();
			if (locItems != null)
				Menu.MenuItems.AddRange(locItems);
		}

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			prvRecorder.Start();
			prvPurge.pubStart(2000);
		}

		protected override void OnFormClosed(FormClosedEventArgs e) {
			prvCheckTimer.Stop();
			prvRecorder.Stop();
			prvPurge.pubStop();
			foreach (IPlugin locPlugin in prvPlugins)
				locPlugin.ReleasePlugin();
			base.OnFormClosed(e);
		}

		[STAThread]
		public static void Main() {
			Application.Run(new MainForm());
		}
	}
}
