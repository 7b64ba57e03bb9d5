using System;
using System.Collections;

namespace CommonTypes {
	/// <summary>
	/// Named start parameters handed to a control.
	/// </summary>
	public class CConfigParams {
		private IDictionary prvParams;

		public CConfigParams(IDictionary parParams) {
			prvParams = parParams;
		}

		/// <summary>
		/// False when no parameter has this name; names are compared ignoring case unless
		/// parCaseSensitive.
		/// </summary>
		public bool pubGetParamValue(string parName, bool parCaseSensitive, out string parValue) {
			foreach (DictionaryEntry locEntry in prvParams) {
				if (string.Compare(locEntry.Key.ToString(), parName, !parCaseSensitive) == 0) {
					parValue = locEntry.Value == null ? null : locEntry.Value.ToString();
					return true;
				}
			}
			parValue = null;
			return false;
		}
	}

	/// <summary>
	/// Handed to controls so that they can release what they hold.
	/// </summary>
	public class CReleaseHelper {
	}

	/// <summary>
	/// Settings that apply to the whole process.
	/// </summary>
	public class CGlobalSettingsManager {
		/// <summary>
		/// With parCheckOnly, tells whether parValue names a time zone this machine knows; without
		/// it, also makes it this process's time zone. False when unknown.
		/// </summary>
		public static bool pubSetTimeZoneValue(string parValue, bool parCheckOnly) {
			TimeZoneInfo locTimeZone;
			try {
				locTimeZone = TimeZoneInfo.FindSystemTimeZoneById(parValue);
			}
			catch {
				return false;
			}
			if (!parCheckOnly) {
				Environment.SetEnvironmentVariable("TZ", locTimeZone.Id);
				TimeZoneInfo.ClearCachedData();
			}
			return true;
		}
	}
}
