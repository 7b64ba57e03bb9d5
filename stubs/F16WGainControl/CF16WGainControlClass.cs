// Stand-in for the F16W gain-control COM DLL (the device is not rebuilt): two devices whose 16
// lines keep gain position, ALC and boost in memory; with a serial log set, each command is
// written to it as a line.
using System;
using System.IO;

namespace F16WGainControl {
	public class CF16WGainControlClass {
		private const int prvDevices = 2;
		private const int prvLines = 16;
		private readonly UInt32[][,] prvGains = { new UInt32[prvLines, 3], new UInt32[prvLines, 3] };
		private string prvLogPath;

		public int GetDeviceCount() {
			prvLog("GetDeviceCount");
			return prvDevices;
		}

		/// <summary>
		/// [line, 0] the gain position 0..12, [line, 1] ALC and [line, 2] boost (1 on); null for an
		/// unknown device.
		/// </summary>
		public object ReadDeviceGains(int device) {
			prvLog("ReadDeviceGains " + device);
			if (device < 0 || device >= prvDevices)
				return null;
			lock (prvGains)
				return prvGains[device].Clone();
		}

		public void WriteChannelGain(int device, int channel, int gain, int alc, int boost) {
			prvLog(string.Format("WriteChannelGain {0} {1} {2} {3} {4}", device, channel, gain, alc, boost));
			lock (prvGains) {
				prvGains[device][channel, 0] = (UInt32) gain;
				prvGains[device][channel, 1] = (UInt32) alc;
				prvGains[device][channel, 2] = (UInt32) boost;
			}
		}

		public void WriteWolfsonRegister(int device, int channel, int value) {
			prvLog(string.Format("WriteWolfsonRegister {0} {1} {2}", device, channel, value));
		}

		public void SetSerialLog(ref string path) {
			prvLogPath = path;
			prvLog("SetSerialLog " + path);
		}

		private void prvLog(string parCommand) {
			if (prvLogPath != null)
				lock (prvGains)
					File.AppendAllText(prvLogPath, DateTime.Now.ToString("HH:mm:ss.fff ") + parCommand + Environment.NewLine);
		}
	}
}
