/*
 * Stores the logger's view settings and reads and writes them as XML in LoggerPluginConfig.xml
 * through base-class helpers. The defaults are the meter view in single layout. pubReadSettings
 * returns an object, so callers must cast it.
 */
using System;
using CSharpUtils;

using System.Xml.Serialization;

namespace LoggerPlugin {
	public class LoggerPluginConfig : ObjectToFromFileSerializer {

		[XmlElement(Type = typeof(ViewModes))]
		public ViewModes pubViewMode = ViewModes.vuMetersView;
        [XmlElement(Type = typeof(MetersViewModes))]
        public MetersViewModes pubMetersViewMode = MetersViewModes.SingleView;

		public static object pubReadSettings() {
			return ObjectToFromFileSerializer.prtReadSettings("LoggerPluginConfig.xml", typeof(LoggerPluginConfig));
		}

		public void pubWriteSettings() {
			base.prtWriteSettings("LoggerPluginConfig.xml", typeof(LoggerPluginConfig));
		}

	}
}
