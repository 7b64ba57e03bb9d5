using System;
using System.IO;
using System.Xml.Serialization;

namespace CSharpUtils {
	/// <summary>
	/// Base of the settings classes kept as XML files in the working folder.
	/// </summary>
	public class ObjectToFromFileSerializer {
		/// <summary>
		/// Null when the file is missing or cannot be read as parType.
		/// </summary>
		protected static object prtReadSettings(string parFileName, Type parType) {
			try {
				using (FileStream locStream = new FileStream(parFileName, FileMode.Open, FileAccess.Read)) {
					return new XmlSerializer(parType).Deserialize(locStream);
				}
			}
			catch {
				return null;
			}
		}

		protected void prtWriteSettings(string parFileName, Type parType) {
			using (FileStream locStream = new FileStream(parFileName, FileMode.Create, FileAccess.Write)) {
				new XmlSerializer(parType).Serialize(locStream, this);
			}
		}
	}
}
