// Stand-in for the purge server: its figures come from the configuration (each line's StoragePath,
// MaxMegaBytes, the system section's MinDiskFreeSpace) and this machine's file system. Purge drives
// are the distinct StoragePath settings; while started it polls them and raises the purge events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Common;
using ConfigPluginTypes;
using PurgePluginTypes;

namespace Servers {
	public class PurgeServer : IPurgeControl {
		private readonly ILoggerConfig prvConfig;
		private Timer prvTimer;
		private int prvDrivesNumber = -1, prvLinesNumber = -1;

		public event EventHandler<PurgeDriveEventArgs> pubPurgeDriveEvent;
		public event EventHandler<PurgeLineEventArgs> pubPurgeLineEvent;
		public event EventHandler<PurgeDrivesNumberEventArgs> pubPurgeDrivesNumberEvent;
		public event EventHandler<PurgeLinesNumberEventArgs> pubPurgeLinesNumberEvent;

		public PurgeServer(ILoggerConfig parConfig) {
			prvConfig = parConfig;
		}

		public void pubStart(int parPeriod) {
			lock (prvConfig) {
				if (prvTimer == null)
					prvTimer = new Timer(prvPoll, null, 0, parPeriod);
			}
		}

		public void pubStop() {
			lock (prvConfig) {
				if (prvTimer != null)
					prvTimer.Dispose();
				prvTimer = null;
			}
		}

		/// <summary>
		/// A count that differs from the previous poll's is an event of its own; then each drive's
		/// and each line's usage.
		/// </summary>
		private void prvPoll(object parState) {
			lock (prvConfig) {
				if (prvTimer == null)
					return;
				int locDrives = pubGetPurgeDrivesNumber(), locLines = pubGetPurgeLinesNumber();
				if (locDrives != prvDrivesNumber && prvDrivesNumber >= 0 && pubPurgeDrivesNumberEvent != null)
					pubPurgeDrivesNumberEvent(this, new PurgeDrivesNumberEventArgs(locDrives));
				if (locLines != prvLinesNumber && prvLinesNumber >= 0 && pubPurgeLinesNumberEvent != null)
					pubPurgeLinesNumberEvent(this, new PurgeLinesNumberEventArgs(locLines));
				prvDrivesNumber = locDrives;
				prvLinesNumber = locLines;
				for (int locDrive = 0; locDrive < locDrives; locDrive++)
					if (pubPurgeDriveEvent != null)
						pubPurgeDriveEvent(this, new PurgeDriveEventArgs(locDrive, pubGetPurgeDriveUsedSpace(locDrive), pubGetPurgeDriveFreeSpace(locDrive)));
				for (int locLine = 0; locLine < locLines; locLine++)
					if (pubPurgeLineEvent != null)
						pubPurgeLineEvent(this, new PurgeLineEventArgs(locLine, pubGetLineUsedSpace(0, locLine)));
			}
		}

		/// <summary>
		/// The distinct StoragePath settings, in the order of the lines.
		/// </summary>
		private List<string> prvDrives() {
			List<string> locDrives = new List<string>();
			foreach (string locLine in Storage.pubLineSections(prvConfig))
				if (!locDrives.Contains(prvConfig.GetParameterValue(locLine, "StoragePath")))
					locDrives.Add(prvConfig.GetParameterValue(locLine, "StoragePath"));
			return locDrives;
		}

		private string prvLine(int parLineNumber) {
			return "Line" + (parLineNumber + 1).ToString("D2");
		}

		private DriveInfo prvDrive(int parDriveNumber) {
			return Storage.pubDrive(Path.GetFullPath(prvDrives()[parDriveNumber]));
		}

		public int pubGetPurgeDrivesNumber() {
			return prvDrives().Count;
		}

		public int pubGetPurgeDriveSize(int parDriveNumber) {
			DriveInfo locDrive = prvDrive(parDriveNumber);
			return locDrive == null ? -1 : (int) (locDrive.TotalSize / Storage.pubMegaByte);
		}

		public int pubGetPurgeDriveFreeSpace(int parDriveNumber) {
			DriveInfo locDrive = prvDrive(parDriveNumber);
			return locDrive == null ? -1 : (int) (locDrive.AvailableFreeSpace / Storage.pubMegaByte);
		}

		public int pubGetPurgeDriveUsedSpace(int parDriveNumber) {
			return (int) (Storage.pubUsedBytes(Path.GetFullPath(prvDrives()[parDriveNumber])) / Storage.pubMegaByte);
		}

		/// <summary>
		/// The MaxMegaBytes of the drive's lines, added up.
		/// </summary>
		public int pubGetAllocSpace(int parDriveNumber) {
			int locSpace = 0, locLines = pubGetPurgeLinesNumber();
			string locDrive = pubGetStoragePathSettingName(parDriveNumber);
			for (int locLine = 0; locLine < locLines; locLine++)
				if (pubGetLineStoragePathSettingName(0, locLine) == locDrive)
					locSpace += pubGetLineAllocSpace(0, locLine);
			return locSpace;
		}

		public int pubGetMinDriveFreeSpace(int parDriveNumber) {
			return int.Parse(prvConfig.GetParameterValue("system", "MinDiskFreeSpace"));
		}

		public string pubGetStoragePathSettingName(int parDriveNumber) {
			return prvDrives()[parDriveNumber];
		}

		public int pubGetPurgeLinesNumber() {
			return Storage.pubLineSections(prvConfig).Count;
		}

		public string pubGetLineStoragePathSettingName(int parChannelNumber, int parLineNumber) {
			return prvConfig.GetParameterValue(prvLine(parLineNumber), "StoragePath");
		}

		public int pubGetLineAllocSpace(int parChannelNumber, int parLineNumber) {
			return int.Parse(prvConfig.GetParameterValue(prvLine(parLineNumber), "MaxMegaBytes"));
		}

		public int pubGetLineUsedSpace(int parChannelNumber, int parLineNumber) {
			return (int) (Storage.pubUsedBytes(Storage.pubLineFolder(prvConfig, prvLine(parLineNumber))) / Storage.pubMegaByte);
		}
	}
}
