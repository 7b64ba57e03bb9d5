using System.Windows.Forms;
using VuMeterLibrary;

namespace LoggerPlugin {
	/// <summary>
	/// This class contains all the properies of a VU group.
	/// </summary>
	public class VuChannel {

		#region Constructor

		public VuChannel() {
			
		}

		#endregion

		#region Properties
		/// <summary>
		/// Stays null until a caller assigns an array; check before indexing.
		/// </summary>
		public VuMeter[]	pubLevel		= null;
		/// <summary>
		/// Starts at zero; nothing here ties it to the meter array's length.
		/// </summary>
		public int			pubLinesNumber	= 0;

		#endregion

	}
}
