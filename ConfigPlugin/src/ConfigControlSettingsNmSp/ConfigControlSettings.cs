/*
 * XML-serialized display settings for the configuration panel: an enable flag, a summary panel
 * size and a list of sections, each with its own list of parameters that carry flags and cell
 * sizes. pubReadSettings loads ConfigControlSettings.xml, falls back to copying
 * ConfigControlSettings.def over it, and otherwise merges in entries that exist only in the .def
 * file. User choices therefore win while new defaults still appear. Lookups by name add a default
 * entry when the name is missing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using CSharpUtils;

namespace ConfigControlSettingsNmSp {

	public class ParameterSettings {
		public bool pubEnable;
		public bool pubEnableInPropertyGrid;
		public Size pubCellSize;
		public string pubName;

		/// <summary>
		/// Needed by XmlSerializer, which fills the fields afterwards.
		/// </summary>
		public ParameterSettings() {
		}

		/// <summary>
		/// Defaults for a new parameter: enabled everywhere, with an 80 by 15 cell.
		/// </summary>
		public ParameterSettings(string parName) {
			pubName = parName;
			pubEnable = true;
			pubEnableInPropertyGrid = true;
			pubCellSize = new Size(80, 15);
		}

		public ParameterSettings(ParameterSettings parParameter) {
			pubName = parParameter.pubName;
			pubEnable = parParameter.pubEnable;
			pubEnableInPropertyGrid = parParameter.pubEnableInPropertyGrid;
			pubCellSize = new Size(80, 15);
			pubCellSize.Height = parParameter.pubCellSize.Height;
			pubCellSize.Width = parParameter.pubCellSize.Width;
		}

	}

	public class SectionSettings {
		public bool pubEnable;
		public bool pubEnableInPropertyGrid;
		public Size pubRawHeaderSize;
		public string pubName;
		/// <summary>
		/// Tells XmlSerializer that the untyped ArrayList holds ParameterSettings elements.
		/// </summary>
		[XmlElement(Type = typeof(ParameterSettings))]
		public ArrayList pubParameters;

		public SectionSettings() {
		}

		public SectionSettings(string parName) {
			pubName = parName;
			pubEnable = true;
			pubEnableInPropertyGrid = true;
			pubRawHeaderSize = new Size(15, 15);
			pubParameters = new ArrayList();
		}

		/// <summary>
		/// Copies the flags and header size but starts with an empty parameter list; pubFindSection
		/// fills it afterwards.
		/// </summary>
		public SectionSettings(SectionSettings parSection) {
			pubName = parSection.pubName;
			pubEnable = parSection.pubEnable;
			pubEnableInPropertyGrid = parSection.pubEnableInPropertyGrid;
			pubRawHeaderSize = new Size(15, 15);
			pubRawHeaderSize.Height = parSection.pubRawHeaderSize.Height;
			pubRawHeaderSize.Width = parSection.pubRawHeaderSize.Width;
			pubParameters = new ArrayList();
		}

		/// <summary>
		/// Returns the index of the first parameter with this name and appends a default entry when
		/// none matches, so the result is never -1.
		/// </summary>
		public int pubFindParameter(string parName) {
			int i;
			int locParametersCount = pubParameters.Count;
			// I need to do this manually to have acces to
			// the index of found parameter
			for (i = 0; i < locParametersCount; i++) {
				ParameterSettings locParameter = (ParameterSettings)pubParameters[i];
				if (locParameter.pubName == parName)
					break;
			}

			// was found
			if (i != locParametersCount)
				return i;

			ParameterSettings locNewParameter = new ParameterSettings(parName);
			i = pubParameters.Add(locNewParameter);
			return i;
		}

		/// <summary>
		/// Adds a copy only when no parameter has this name, an empty list included.
		/// </summary>
		public void pubFindParameter(ParameterSettings parParameter) {
			ParameterSettings locParameter;
			int locParametersCount = pubParameters.Count;
			int i;
			for (i = 0; i < locParametersCount; i++) {
				locParameter = (ParameterSettings)pubParameters[i];
				if (locParameter.pubName == parParameter.pubName)
					break;
			}

			if (i == locParametersCount) {
				locParameter = new ParameterSettings(parParameter);
				pubParameters.Add(locParameter);
			}
		}

		/// <summary>
		/// Adds only names missing here; existing entries keep their values.
		/// </summary>
		public void pubCompareAndAddNonExistentSettings(ArrayList parParameters) {
			int locParametersCount = parParameters.Count;
			for (int i = 0; i < locParametersCount; i++)
				pubFindParameter((ParameterSettings)parParameters[i]);
		}
	}

	public class ConfigControlSettings : ObjectToFromFileSerializer {

		[XmlElement]
		public bool pubEnable;
		[XmlElement]
		public Size pubSummaryTablePanelSize;

		[XmlElement(Type = typeof(SectionSettings))]
		public ArrayList pubSections;

		/// <summary>
		/// Relative file names resolve against the current working directory. When the settings
		/// file reads as null, the defaults file is copied over it, copy errors are ignored, and it
		/// is read again, which may still give null. A readable file gets the missing default
		/// sections and parameters merged in.
		/// </summary>
		public static object pubReadSettings() {
			object locFormApplicationSettings = prtReadSettings("ConfigControlSettings.xml", typeof(ConfigControlSettings));
			if (locFormApplicationSettings == null) {
				try {
					File.Copy("ConfigControlSettings.def", "ConfigControlSettings.xml", true);
				}
				catch {
				}

				locFormApplicationSettings = prtReadSettings("ConfigControlSettings.xml", typeof(ConfigControlSettings));
			} else {
				object locDefault = prtReadSettings("ConfigControlSettings.def", typeof(ConfigControlSettings));
				if (locDefault != null)
					((ConfigControlSettings)locFormApplicationSettings).pubCompareAndAddNonExistentSettings((ConfigControlSettings)locDefault);
			}

			return locFormApplicationSettings;
		}

		/// <summary>
		/// Saves under the same file name that pubReadSettings loads.
		/// </summary>
		public void pubWriteSettings() {
			prtWriteSettings("ConfigControlSettings.xml", typeof(ConfigControlSettings));
		}

		/// <summary>
		/// Defaults: enabled, summary panel 460 by 500, no sections.
		/// </summary>
		public ConfigControlSettings() {
			pubEnable = true;
			pubSummaryTablePanelSize = new Size(460, 500);
			pubSections = new ArrayList();
		}

		public void pubCompareAndAddNonExistentSettings(ConfigControlSettings o) {
			int locSectionCount = o.pubSections.Count;
			for (int i = 0; i < locSectionCount; i++) {
				pubFindSection((SectionSettings)o.pubSections[i]);
			}
		}

		/// <summary>
		/// Merges one default section into the settings. An existing section gets the missing
		/// parameters; a new section is built, filled, then appended, an empty pubSections included.
		/// </summary>
		public void pubFindSection(SectionSettings parSection) {
			SectionSettings locSection = null;
			int locSectionCount = pubSections.Count;
			int i;
			for (i = 0; i < locSectionCount; i++) {
				locSection = (SectionSettings)pubSections[i];
				if (locSection.pubName == parSection.pubName)
					break;
			}

			// i equals the count only when no name matched; locSection then still points at the
			// last section examined, so it is replaced by a copy.
			if (i == locSectionCount)
				locSection = new SectionSettings(parSection);

			locSection.pubCompareAndAddNonExistentSettings(parSection.pubParameters);

			if (i == locSectionCount)
				pubSections.Add(locSection);
		}

		/// <summary>
		/// Same find-or-add rule as SectionSettings.pubFindParameter: the first match wins,
		/// otherwise a default section is appended and its index returned.
		/// </summary>
		public int pubFindSection(string parName) {
			int i;
			int locSectionCount = pubSections.Count;
			// I need to do this manually to have access to 
			// the index of found section
			for (i = 0; i < locSectionCount; i++) {
				SectionSettings locSection = (SectionSettings)pubSections[i];
				if (locSection.pubName == parName)
					break;
			}

			// if section was found
			if (i != locSectionCount)
				return i;

			// was not found
			SectionSettings locNewSection = new SectionSettings(parName);
			i = pubSections.Add(locNewSection);
			return i;
		}
	}
}
