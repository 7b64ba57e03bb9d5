// Part of the host stand-in: what the host program does between the recorder's interop interface
// (LoggerServer.CRealTimeLogger) and the logger plug-in (ICommon, IReflectionControl, and the
// recorder's events handed on to an IReflectionEvent).
using LoggerPluginTypes;
using LoggerServer;

namespace Servers {
	public class RecorderAdapter : ICommon, IReflectionControl {
		private readonly CRealTimeLogger prvRecorder;

		public RecorderAdapter(CRealTimeLogger parRecorder) {
			prvRecorder = parRecorder;
		}

		/// <summary>
		/// Hands on every recorder event to parEvents from now on.
		/// </summary>
		public void pubConnect(IReflectionEvent parEvents) {
			prvRecorder.Level += (parChannel, parLine, parLevel, parDBmLevel, parRecord) => parEvents.pubLevelEvent(new LevelEventArgs(parChannel, parLine, parLevel, parDBmLevel, parRecord));
			prvRecorder.TrigerLevel += (parChannel, parLine, parLevel) => parEvents.pubTrigerLevelEvent(new TrigerLevelEventArgs(parChannel, parLine, parLevel));
			prvRecorder.VoxMode += (parChannel, parLine, parMode) => parEvents.pubVoxModeEvent(new VoxModeEventArgs(parChannel, parLine, parMode));
			prvRecorder.ChannelInfo += (parChannel, parInfo) => parEvents.pubChannelInfoEvent(new ChannelInfoEventArgs(parChannel, parInfo));
			prvRecorder.AllocatedSpace += (parChannel, parSpace, parDrive) => parEvents.pubAllocatedSpaceEvent(new AllocatedSpaceEventArgs(parChannel, parSpace, parDrive));
			prvRecorder.LocalPath += (parChannel, parPath) => parEvents.pubLocalPathEvent(new LocalPathEventArgs(parChannel, parPath));
			prvRecorder.LineName += (parChannel, parLine, parName) => parEvents.pubLineNameEvent(new LineNameEventArgs(parChannel, parLine, parName));
			prvRecorder.LevelArray += (parChannel, parArray) => parEvents.pubLevelArrayEvent(parChannel, parArray);
		}

		public int pubGetWholeLinesNumber() { return prvRecorder.GetWholeLinesNumber(); }
		public int pubGetChannelsNumber() { return prvRecorder.GetChannelsNumber(); }
		public int pubGetLinesNumber(int parChannelNumber) { return prvRecorder.GetLinesNumber(parChannelNumber); }
		public float pubGetVuLevelMin() { return prvRecorder.GetVuLevelMin(); }
		public float pubGetVuLevelRange() { return prvRecorder.GetVuLevelRange(); }
		public float pubGetGreenVuLevel() { return prvRecorder.GetGreenVuLevel(); }
		public float pubGetYellowVuLevel() { return prvRecorder.GetYellowVuLevel(); }
		public string pubGetVuLevelPrecision() { return prvRecorder.GetVuLevelPrecision(); }
		public string pubGetLoggerModel() { return prvRecorder.GetLoggerModel(); }
		public string pubGetAppVersion() { return prvRecorder.GetAppVersion(); }
		public string pubGetCmpVersion() { return prvRecorder.GetCmpVersion(); }
		public string pubGetDrvVersion() { return prvRecorder.GetDrvVersion(); }
		public string pubGetFrmVersion() { return prvRecorder.GetFrmVersion(); }
		public string pubGetHrdVersion() { return prvRecorder.GetHrdVersion(); }

		public int pubGetLevel(int parChannelNumber, int parLineNumber) { return prvRecorder.GetLevel(parChannelNumber, parLineNumber); }
		public double pubGetdBmLevel(int parChannelNumber, int parLineNumber) { return prvRecorder.GetdBmLevel(parChannelNumber, parLineNumber); }
		public int pubGetTrigerLevel(int parChannelNumber, int parLineNumber) { return prvRecorder.GetTrigerLevel(parChannelNumber, parLineNumber); }
		public string pubGetVoxMode(int parChannelNumber, int parLineNumber) { return prvRecorder.GetVoxMode(parChannelNumber, parLineNumber); }
		public int pubGetEnableRecord(int parChannelNumber, int parLineNumber) { return prvRecorder.GetEnableRecord(parChannelNumber, parLineNumber); }
		public string pubGetLineName(int parChannelNumber, int parLineNumber) { return prvRecorder.GetLineName(parChannelNumber, parLineNumber); }
		public string pubGetChannelInfo(int parChannelNumber) { return prvRecorder.GetChannelInfo(parChannelNumber); }
		public string pubGetLocalPath(int parLineNumber) { return prvRecorder.GetLocalPath(parLineNumber); }
	}
}
