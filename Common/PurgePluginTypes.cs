using System;
using Common;

namespace PurgePluginTypes {
	/// <summary>
	/// The purge server's events as the purge plug-in takes them.
	/// </summary>
	public interface IPurgeEvent {
		void pubPurgeEvent(PurgeEventArgs locEvent);
		void pubPurgeLineEvent(PurgeLineEventArgs locEvent);
		void pubPurgeDriveEvent(PurgeDriveEventArgs locEvent);
		void pubPurgeDrivesNumberEvent(PurgeDrivesNumberEventArgs locEvent);
		void pubPurgeLinesNumberEvent(PurgeLinesNumberEventArgs locEvent);
	}

	public interface IPurgePluginControl {
		IPurgeEvent pubGetIPurgeEventInterface();
		void pubSetPurgeControlInterface(IPurgeControl parIPurgeControl);
		void pubValidate();
	}

	[Serializable]
	public class PurgeEventArgs : EventArgs {
	}

	/// <summary>
	/// A line was purged; its used space is now pubUsedDiskSpace Mb.
	/// </summary>
	[Serializable]
	public class PurgeLineEventArgs : EventArgs {
		public int pubLineNumber;
		public int pubUsedDiskSpace;

		public PurgeLineEventArgs(int parLineNumber, int parUsedDiskSpace) {
			pubLineNumber = parLineNumber;
			pubUsedDiskSpace = parUsedDiskSpace;
		}
	}

	/// <summary>
	/// A drive was purged; pubChannelNumber is the drive's index.
	/// </summary>
	[Serializable]
	public class PurgeDriveEventArgs : EventArgs {
		public int pubChannelNumber;
		public int pubUsedDiskSpace;
		public int pubFreeDiskSpace;

		public PurgeDriveEventArgs(int parChannelNumber, int parUsedDiskSpace, int parFreeDiskSpace) {
			pubChannelNumber = parChannelNumber;
			pubUsedDiskSpace = parUsedDiskSpace;
			pubFreeDiskSpace = parFreeDiskSpace;
		}
	}

	[Serializable]
	public class PurgeDrivesNumberEventArgs : EventArgs {
		public int pubDrivesNumber;

		public PurgeDrivesNumberEventArgs(int parDrivesNumber) {
			pubDrivesNumber = parDrivesNumber;
		}
	}

	[Serializable]
	public class PurgeLinesNumberEventArgs : EventArgs {
		public int pubLinesNumber;

		public PurgeLinesNumberEventArgs(int parLinesNumber) {
			pubLinesNumber = parLinesNumber;
		}
	}
}
