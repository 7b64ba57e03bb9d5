// Part of the stand-ins: the recorder's and the purge server's view of the recordings' folders,
// taken from the configuration's StoragePath settings and this machine's file system.
using System;
using System.Collections.Generic;
using System.IO;
using ConfigPluginTypes;

namespace Servers {
	public static class Storage {
		public const int pubMegaByte = 1024 * 1024;

		/// <summary>
		/// The Line instances: "Line01", "Line02", ...
		/// </summary>
		public static List<string> pubLineSections(ILoggerConfig parConfig) {
			List<string> locLines = new List<string>();
			for (int locCount = 0; locCount < parConfig.GetSectionNumber(); locCount++) {
				SectionInfo locInfo = parConfig.GetSectionInfo(locCount);
				if (locInfo.pubSectionName == "Line")
					locLines.Add("Line" + (locInfo.pubIndexableSectionCount + 1).ToString("D2"));
			}
			return locLines;
		}

		/// <summary>
		/// A line's StoragePath as a full path (relative paths start in the working folder).
		/// </summary>
		public static string pubStoragePath(ILoggerConfig parConfig, string parLineSection) {
			return Path.GetFullPath(parConfig.GetParameterValue(parLineSection, "StoragePath") ?? ".");
		}

		/// <summary>
		/// A line's own recordings are in the folder named after its section, under its StoragePath.
		/// </summary>
		public static string pubLineFolder(ILoggerConfig parConfig, string parLineSection) {
			return Path.Combine(pubStoragePath(parConfig, parLineSection), parLineSection);
		}

		public static long pubUsedBytes(string parFolder) {
			long locBytes = 0;
			if (Directory.Exists(parFolder))
				foreach (string locFile in Directory.GetFiles(parFolder, "*", SearchOption.AllDirectories))
					locBytes += new FileInfo(locFile).Length;
			return locBytes;
		}

		/// <summary>
		/// The mounted drive holding parFolder: the one whose root is the longest start of its path.
		/// </summary>
		public static DriveInfo pubDrive(string parFolder) {
			DriveInfo locFound = null;
			foreach (DriveInfo locDrive in DriveInfo.GetDrives()) {
				string locRoot = locDrive.RootDirectory.FullName;
				if (parFolder.StartsWith(locRoot) && (locFound == null || locRoot.Length > locFound.RootDirectory.FullName.Length)) {
					try {
						long locSize = locDrive.TotalSize;
						locFound = locDrive;
					}
					catch {
					}
				}
			}
			return locFound;
		}
	}
}
