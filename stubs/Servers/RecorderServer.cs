// Stand-in for the LoggerServer recorder (a device server, not rebuilt): implements the interop's
// LoggerServer.CRealTimeLogger as the COM object would. Lines are the configuration's Line
// instances, two channels of them; names, modes and trigger levels come from the LineNN sections;
// while started, a timer makes the levels move and raises the recorder's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ConfigPluginTypes;
using LoggerServer;

namespace Servers {
	public class RecorderServer : CRealTimeLogger {
		private const int prvChannels = 2;
		private readonly ILoggerConfig prvConfig;
		/// <summary>
		/// The purge drives' figures are the purge server's.
		/// </summary>
		private readonly PurgeServer prvPurge;
		private readonly List<string> prvLines;
		private readonly double[] prvLevels;
		private readonly string[] prvNames, prvModes;
		private readonly int[] prvTriggers;
		private readonly Random prvRandom = new Random();
		private Timer prvTimer;
		private int prvTicks;

		public event IReflectionEvents_LevelEventHandler Level;
		public event IReflectionEvents_TrigerLevelEventHandler TrigerLevel;
		public event IReflectionEvents_VoxModeEventHandler VoxMode;
		public event IReflectionEvents_ChannelInfoEventHandler ChannelInfo;
		public event IReflectionEvents_AllocatedSpaceEventHandler AllocatedSpace;
		public event IReflectionEvents_LocalPathEventHandler LocalPath;
		public event IReflectionEvents_LineNameEventHandler LineName;
		public event IReflectionEvents_LevelArrayEventHandler LevelArray;

		public RecorderServer(ILoggerConfig parConfig) {
			prvConfig = parConfig;
			prvPurge = new PurgeServer(parConfig);
			prvLines = Storage.pubLineSections(parConfig);
			prvLevels = new double[prvLines.Count];
			prvNames = new string[prvLines.Count];
			prvModes = new string[prvLines.Count];
			prvTriggers = new int[prvLines.Count];
			for (int locLine = 0; locLine < prvLines.Count; locLine++) {
				prvLevels[locLine] = GetVuLevelMin();
				prvReadLine(locLine);
			}
		}

		/// <summary>
		/// Reads a line's name, mode and trigger level; tells for each of the three whether it changed.
		/// </summary>
		private bool[] prvReadLine(int parLine) {
			string locName = prvConfig.GetParameterValue(prvLines[parLine], "ChannelName");
			string locMode = prvConfig.GetParameterValue(prvLines[parLine], "Mode");
			int locTrigger = int.Parse(prvConfig.GetParameterValue(prvLines[parLine], "VoxTriggerLevel"));
			bool[] locChanged = { locName != prvNames[parLine], locMode != prvModes[parLine], locTrigger != prvTriggers[parLine] };
			prvNames[parLine] = locName;
			prvModes[parLine] = locMode;
			prvTriggers[parLine] = locTrigger;
			return locChanged;
		}

		private int prvLineIndex(int parChannelNumber, int parLineNumber) {
			return parChannelNumber * GetLinesNumber(0) + parLineNumber;
		}

		public void Start() {
			lock (prvLevels) {
				if (prvTimer == null)
					prvTimer = new Timer(prvTick, null, 0, 200);
			}
		}

		public void Stop() {
			lock (prvLevels) {
				if (prvTimer != null)
					prvTimer.Dispose();
				prvTimer = null;
			}
		}

		/// <summary>
		/// Levels wander over the scale; each tick gives a LevelArray per channel and a Level for one
		/// line in turn; configuration changes become events; ChannelInfo every 25 ticks.
		/// </summary>
		private void prvTick(object parState) {
			lock (prvLevels) {
				if (prvTimer == null)
					return;
				prvTicks++;
				for (int locLine = 0; locLine < prvLines.Count; locLine++) {
					double locLevel = prvLevels[locLine] + (prvRandom.NextDouble() - 0.5) * 12;
					prvLevels[locLine] = Math.Max(GetVuLevelMin(), Math.Min(GetVuLevelMin() + GetVuLevelRange(), locLevel));
				}
				for (int locChannel = 0; locChannel < prvChannels; locChannel++) {
					int locLinesNumber = GetLinesNumber(locChannel);
					object[,] locArray = new object[locLinesNumber, 3];
					for (int locLine = 0; locLine < locLinesNumber; locLine++) {
						locArray[locLine, 0] = locLine;
						locArray[locLine, 1] = GetdBmLevel(locChannel, locLine);
						locArray[locLine, 2] = GetEnableRecord(locChannel, locLine);
					}
					if (LevelArray != null)
						LevelArray(locChannel, locArray);
				}
				int locTurn = prvTicks % prvLines.Count;
				int locTurnChannel = locTurn / GetLinesNumber(0), locTurnLine = locTurn % GetLinesNumber(0);
				if (Level != null)
					Level(locTurnChannel, locTurnLine, GetLevel(locTurnChannel, locTurnLine), GetdBmLevel(locTurnChannel, locTurnLine), GetEnableRecord(locTurnChannel, locTurnLine));
				for (int locLine = 0; locLine < prvLines.Count; locLine++) {
					bool[] locChanged = prvReadLine(locLine);
					int locChannel = locLine / GetLinesNumber(0), locChannelLine = locLine % GetLinesNumber(0);
					if (locChanged[0] && LineName != null)
						LineName(locChannel, locChannelLine, prvNames[locLine]);
					if (locChanged[1] && VoxMode != null)
						VoxMode(locChannel, locChannelLine, prvModes[locLine]);
					if (locChanged[2] && TrigerLevel != null)
						TrigerLevel(locChannel, locChannelLine, prvTriggers[locLine]);
				}
				if (prvTicks % 25 == 1 && ChannelInfo != null)
					for (int locChannel = 0; locChannel < prvChannels; locChannel++)
						ChannelInfo(locChannel, GetChannelInfo(locChannel));
			}
		}

		public int GetDevicesNumber() {
			return 1;
		}

		public int GetChannelsNumber() {
			return prvChannels;
		}

		/// <summary>
		/// The lines are shared out evenly, the last channel taking what is left.
		/// </summary>
		public int GetLinesNumber(int ChannelNumber) {
			int locPerChannel = (prvLines.Count + prvChannels - 1) / prvChannels;
			return ChannelNumber < prvChannels - 1 ? locPerChannel : prvLines.Count - locPerChannel * (prvChannels - 1);
		}

		public int GetWholeLinesNumber() {
			return prvLines.Count;
		}

		public float GetVuLevelMin() {
			return -60;
		}

		public float GetVuLevelRange() {
			return 60;
		}

		public float GetGreenVuLevel() {
			return -20;
		}

		public float GetYellowVuLevel() {
			return -6;
		}

		public string GetVuLevelPrecision() {
			return "F1";
		}

		public string GetAppVersion() {
			return "1.0 (stand-in)";
		}

		public string GetCmpVersion() {
			return "1.0 (stand-in)";
		}

		public string GetDrvVersion() {
			return "1.0 (stand-in)";
		}

		public string GetFrmVersion() {
			return "1.0 (stand-in)";
		}

		public string GetHrdVersion() {
			return "1.0 (stand-in)";
		}

		public string GetLoggerModel() {
			return "LoggerServer stand-in, " + prvLines.Count + " lines";
		}

		/// <summary>
		/// 1 while started, 0 while stopped.
		/// </summary>
		public int GetLoggerState(int DeviceNumber) {
			return prvTimer != null ? 1 : 0;
		}

		/// <summary>
		/// The level as a percentage of the scale.
		/// </summary>
		public int GetLevel(int ChannelNumber, int LineNumber) {
			return (int) ((GetdBmLevel(ChannelNumber, LineNumber) - GetVuLevelMin()) * 100 / GetVuLevelRange());
		}

		public double GetdBmLevel(int ChannelNumber, int LineNumber) {
			return Math.Round(prvLevels[prvLineIndex(ChannelNumber, LineNumber)], 1);
		}

		public int GetTrigerLevel(int ChannelNumber, int LineNumber) {
			return prvTriggers[prvLineIndex(ChannelNumber, LineNumber)];
		}

		public string GetVoxMode(int ChannelNumber, int LineNumber) {
			return prvModes[prvLineIndex(ChannelNumber, LineNumber)];
		}

		/// <summary>
		/// 1 while the line records: a continuous line always, a disabled one never, the others
		/// above their trigger level. Nothing records while stopped.
		/// </summary>
		public int GetEnableRecord(int ChannelNumber, int LineNumber) {
			int locLine = prvLineIndex(ChannelNumber, LineNumber);
			if (prvTimer == null || prvModes[locLine] == "disable")
				return 0;
			return prvModes[locLine] == "continuous" || prvLevels[locLine] > prvTriggers[locLine] ? 1 : 0;
		}

		public string GetChannelInfo(int ChannelNumber) {
			return (prvTimer != null ? "running" : "stopped") + ", " + GetLinesNumber(ChannelNumber) + " lines";
		}

		/// <summary>
		/// The MaxMegaBytes of the channel's lines, added up.
		/// </summary>
		public double GetAllocatedSpace(int ChannelNumber) {
			double locSpace = 0;
			for (int locLine = 0; locLine < GetLinesNumber(ChannelNumber); locLine++)
				locSpace += double.Parse(prvConfig.GetParameterValue(prvLines[prvLineIndex(ChannelNumber, locLine)], "MaxMegaBytes"));
			return locSpace;
		}

		/// <summary>
		/// The first character of the root of the channel's first line's storage path.
		/// </summary>
		public sbyte GetDriveLetter(int ChannelNumber) {
			return (sbyte) Path.GetPathRoot(Storage.pubStoragePath(prvConfig, prvLines[prvLineIndex(ChannelNumber, 0)]))[0];
		}

		/// <summary>
		/// ChannelNumber counts the lines across the recorder here.
		/// </summary>
		public string GetLocalPath(int ChannelNumber) {
			return Storage.pubLineFolder(prvConfig, prvLines[ChannelNumber]);
		}

		public string GetLineName(int ChannelNumber, int LineNumber) {
			return prvNames[prvLineIndex(ChannelNumber, LineNumber)];
		}

		public int GetPurgeDrivesNumber() {
			return prvPurge.pubGetPurgeDrivesNumber();
		}

		public string GetPurgeDriveName(int parPurgeDriveNumber) {
			return prvPurge.pubGetStoragePathSettingName(parPurgeDriveNumber);
		}

		public int GetPurgeDriveUsedSpace(int parPurgeDriveNumber) {
			return prvPurge.pubGetPurgeDriveUsedSpace(parPurgeDriveNumber);
		}

		public int GetPurgeDriveFreeSpace(int parPurgeDriveNumber) {
			return prvPurge.pubGetPurgeDriveFreeSpace(parPurgeDriveNumber);
		}

		public int GetLineUsedSpace(int parChannelNumber, int parLineNumber) {
			return prvPurge.pubGetLineUsedSpace(0, prvLineIndex(parChannelNumber, parLineNumber));
		}
	}
}
