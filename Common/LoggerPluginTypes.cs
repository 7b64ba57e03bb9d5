/*
 * Declares the contract between the recorder and the logger plug-in. The plug-in hands out an
 * IReflectionEvent sink through ILoggerPluginControl. It is given IReflectionControl, for reading
 * one line's state, and ICommon, for the recorder's layout, VU scale and versions, through the
 * same interface. Changes arrive as calls on the sink, each carrying one of the small serializable
 * argument classes below, keyed by channel and, where it has one, by line.
 */
using System;

namespace LoggerPluginTypes {
	/// <summary>
	/// The recorder's events as the logger plug-in takes them.
	/// </summary>
	public interface IReflectionEvent {
		/// <summary>
		/// The level array comes as a plain object with a channel number and no line, so its
		/// element type and layout are not fixed here and a receiver must cast it.
		/// </summary>
		void pubLevelArrayEvent(int parChannelNumber, object parLevelArray);
		void pubLevelEvent(LevelEventArgs locEvent);
		void pubTrigerLevelEvent(TrigerLevelEventArgs locEvent);
		void pubVoxModeEvent(VoxModeEventArgs locEvent);
		void pubChannelInfoEvent(ChannelInfoEventArgs locEvent);
		void pubAllocatedSpaceEvent(AllocatedSpaceEventArgs locEvent);
		void pubLocalPathEvent(LocalPathEventArgs locEvent);
		void pubLineNameEvent(LineNameEventArgs locEvent);
	}

	/// <summary>
	/// A caller gets the plug-in's sink from pubGetIReflectionEventInterface and passes the two
	/// query interfaces in through the setters.
	/// </summary>
	public interface ILoggerPluginControl {
		IReflectionEvent pubGetIReflectionEventInterface();
		void pubSetReflectionControlInterface(IReflectionControl parReflectionControl);
		void pubSetCommonInterface(ICommon parICommon);
		void pubValidate();
	}

	/// <summary>
	/// The recorder's per-line state; lines are numbered within their channel, local paths across
	/// the recorder.
	/// </summary>
	public interface IReflectionControl {
		int pubGetLevel(int parChannelNumber, int parLineNumber);
		double pubGetdBmLevel(int parChannelNumber, int parLineNumber);
		int pubGetTrigerLevel(int parChannelNumber, int parLineNumber);
		string pubGetVoxMode(int parChannelNumber, int parLineNumber);
		int pubGetEnableRecord(int parChannelNumber, int parLineNumber);
		string pubGetLineName(int parChannelNumber, int parLineNumber);
		string pubGetChannelInfo(int parChannelNumber);
		string pubGetLocalPath(int parLineNumber);
	}

	/// <summary>
	/// The recorder's layout, VU scale and versions.
	/// </summary>
	public interface ICommon {
		/// <summary>
		/// pubGetLinesNumber takes a channel and pubGetWholeLinesNumber takes none, so only the
		/// first bounds a line number inside one channel.
		/// </summary>
		int pubGetWholeLinesNumber();
		int pubGetChannelsNumber();
		int pubGetLinesNumber(int parChannelNumber);
		float pubGetVuLevelMin();
		float pubGetVuLevelRange();
		float pubGetGreenVuLevel();
		float pubGetYellowVuLevel();
		/// <summary>
		/// The VU precision comes back as a string, unlike the float scale values above it.
		/// </summary>
		string pubGetVuLevelPrecision();
		string pubGetLoggerModel();
		string pubGetAppVersion();
		string pubGetCmpVersion();
		string pubGetDrvVersion();
		string pubGetFrmVersion();
		string pubGetHrdVersion();
	}

	/// <summary>
	/// [Serializable] lets the runtime's formatters copy the public fields by value; any field
	/// added to these argument classes must itself be serializable, or serializing an instance
	/// fails.
	/// </summary>
	[Serializable]
	public class LevelEventArgs : EventArgs {
		public int pubChannelNumber;
		public int pubLineNumber;
		public int pubLevel;
		public double pubDBmLevel;
		public int pubEnableRecord;

		/// <summary>
		/// Fields are set straight from the arguments, with no range check on channel, line or
		/// level.
		/// </summary>
		public LevelEventArgs(int parChannelNumber, int parLineNumber, int parLevel, double parDBmLevel, int parEnableRecord) {
			pubChannelNumber = parChannelNumber;
			pubLineNumber = parLineNumber;
			pubLevel = parLevel;
			pubDBmLevel = parDBmLevel;
			pubEnableRecord = parEnableRecord;
		}
	}

	[Serializable]
	public class TrigerLevelEventArgs : EventArgs {
		public int pubChannelNumber;
		public int pubLineNumber;
		public int pubTrigerLevel;

		public TrigerLevelEventArgs(int parChannelNumber, int parLineNumber, int parTrigerLevel) {
			pubChannelNumber = parChannelNumber;
			pubLineNumber = parLineNumber;
			pubTrigerLevel = parTrigerLevel;
		}
	}

	[Serializable]
	public class VoxModeEventArgs : EventArgs {
		public int pubChannelNumber;
		public int pubLineNumber;
		public string pubVoxMode;

		public VoxModeEventArgs(int parChannelNumber, int parLineNumber, string parVoxMode) {
			pubChannelNumber = parChannelNumber;
			pubLineNumber = parLineNumber;
			pubVoxMode = parVoxMode;
		}
	}

	[Serializable]
	public class ChannelInfoEventArgs : EventArgs {
		public int pubChannelNumber;
		public string pubChannelInfo;

		/// <summary>
		/// Channel info carries no line number, so one event covers a whole channel.
		/// </summary>
		public ChannelInfoEventArgs(int parChannelNumber, string parChannelInfo) {
			pubChannelNumber = parChannelNumber;
			pubChannelInfo = parChannelInfo;
		}
	}

	[Serializable]
	public class AllocatedSpaceEventArgs : EventArgs {
		public int pubChannelNumber;
		public double pubAllocatedSpace;
		/// <summary>
		/// The drive letter is a single signed byte, not a char, the same type GetDriveLetter
		/// returns on the recorder's interface; turning it into a letter for display is up to the
		/// receiver.
		/// </summary>
		public sbyte pubDriveLetter;

		public AllocatedSpaceEventArgs(int parChannelNumber, double parAllocatedSpace, sbyte parDriveLetter) {
			pubChannelNumber = parChannelNumber;
			pubAllocatedSpace = parAllocatedSpace;
			pubDriveLetter = parDriveLetter;
		}
	}

	[Serializable]
	public class LocalPathEventArgs : EventArgs {
		public int pubChannelNumber;
		public string pubLocalPath;

		public LocalPathEventArgs(int parChannelNumber, string parLocalPath) {
			pubChannelNumber = parChannelNumber;
			pubLocalPath = parLocalPath;
		}
	}

	[Serializable]
	public class LineNameEventArgs : EventArgs {
		public int pubChannelNumber;
		public int pubLineNumber;
		public string pubLineName;

		public LineNameEventArgs(int parChannelNumber, int parLineNumber, string parLineName) {
			pubChannelNumber = parChannelNumber;
			pubLineNumber = parLineNumber;
			pubLineName = parLineName;
		}
	}
}
