using System.Drawing;
using System.Windows.Forms;

namespace Common {
	/// <summary>
	/// What the host program asks of each plug-in it loads: its control, caption, icon and menu,
	/// the connections it wants, and a periodic check.
	/// </summary>
	public interface IPlugin {
		Control GetControl();
		string GetCaption();
		Icon GetIcon();
		MenuItem[] GetMenu();
		void ReleasePlugin();
		bool NeedThisConnection(string parConnectionName);
		void CheckControl();
		string GetVersion();
		void Connected(string parConnectionName);
	}

	/// <summary>
	/// The purge server's figures, in Mb. Drives are numbered 0..pubGetPurgeDrivesNumber()-1, lines
	/// 0..pubGetPurgeLinesNumber()-1 across the whole recorder.
	/// </summary>
	public interface IPurgeControl {
		int pubGetPurgeDrivesNumber();
		int pubGetPurgeDriveSize(int parDriveNumber);
		int pubGetPurgeDriveFreeSpace(int parDriveNumber);
		int pubGetPurgeDriveUsedSpace(int parDriveNumber);
		int pubGetAllocSpace(int parDriveNumber);
		int pubGetMinDriveFreeSpace(int parDriveNumber);
		string pubGetStoragePathSettingName(int parDriveNumber);
		int pubGetPurgeLinesNumber();
		string pubGetLineStoragePathSettingName(int parChannelNumber, int parLineNumber);
		int pubGetLineAllocSpace(int parChannelNumber, int parLineNumber);
		int pubGetLineUsedSpace(int parChannelNumber, int parLineNumber);
	}
}
