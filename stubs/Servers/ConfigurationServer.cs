// Stand-in for the logger's configuration server: serves the configuration described in
// LoggerConfig.xml (its start state) and keeps the changes in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ConfigPluginTypes;

namespace Servers {
	public class ConfigurationServer : ILoggerConfig {
		private class Section {
			public SectionInfo pubInfo;
			public Parameter_Info[] pubParameters;
		}

		/// <summary>
		/// One entry per section instance, in file order; an indexable section's instances are
		/// adjacent.
		/// </summary>
		private readonly List<Section> prvSections = new List<Section>();
		private readonly List<Dependency_Info> prvDependencies = new List<Dependency_Info>();
		private int prvConfigurationCount = 1;
		private bool prvStarted;

		/// <summary>
		/// Raised after each accepted change, for the host to hand on to IConfigNotificator plug-ins.
		/// </summary>
		public event EventHandler<ConfigurationEventArgs> pubConfigurationChanged;

		public static string pubDefaultDataFile {
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoggerConfig.xml"); }
		}

		public ConfigurationServer(string parDataFile) {
			XmlDocument locDocument = new XmlDocument();
			locDocument.Load(parDataFile);
			foreach (XmlElement locSectionElement in locDocument.DocumentElement.SelectNodes("section")) {
				string locIndexable = locSectionElement.GetAttribute("indexable");
				XmlNodeList locParameters = locSectionElement.SelectNodes("parameter");
				XmlNodeList locInstances = locSectionElement.SelectNodes("values/*");
				for (int locCount = 0; locCount < locInstances.Count; locCount++) {
					Section locSection = new Section();
					locSection.pubInfo = new SectionInfo();
					locSection.pubInfo.pubSectionName = locSectionElement.GetAttribute("name");
					locSection.pubInfo.pubSectionType = locIndexable != "" ? "indexable" : "single";
					locSection.pubInfo.pubIndexableParameter = locIndexable;
					locSection.pubInfo.pubIndexableSectionCount = locIndexable != "" ? locCount : 0;
					locSection.pubInfo.pubIndexableSectionNumber = locInstances.Count;
					locSection.pubInfo.pubParameterNumber = locParameters.Count;
					locSection.pubParameters = new Parameter_Info[locParameters.Count];
					for (int locCount1 = 0; locCount1 < locParameters.Count; locCount1++)
						locSection.pubParameters[locCount1] = prvReadParameter((XmlElement) locParameters[locCount1], (XmlElement) locInstances[locCount]);
					prvSections.Add(locSection);
				}
			}
			foreach (XmlElement locElement in locDocument.DocumentElement.SelectNodes("dependency")) {
				Dependency_Info locDependency = new Dependency_Info();
				locDependency.pubSectionName = locElement.GetAttribute("section");
				locDependency.pubParameterName = locElement.GetAttribute("parameter");
				locDependency.pubDependencyValue = locElement.GetAttribute("kind");
				locDependency.pubDependencyFormula = locElement.GetAttribute("formula");
				foreach (string locInput in locElement.GetAttribute("inputs").Split(',')) {
					string[] locName = locInput.Split('.');
					locDependency.pubParameterList.Add(new Parameter_FullName(locName[0], locName[1]));
				}
				if (locElement.HasAttribute("constants"))
					locDependency.pubConstantStringList.AddRange(locElement.GetAttribute("constants").Split(','));
				prvDependencies.Add(locDependency);
			}
			prvStarted = true;
		}

		/// <summary>
		/// The description is shared by all instances; the instance's own attribute, when there is
		/// one, is the value found in the ini file.
		/// </summary>
		private static Parameter_Info prvReadParameter(XmlElement parElement, XmlElement parInstance) {
			Parameter_Info locInfo = new Parameter_Info();
			locInfo.pubParameterName = parElement.GetAttribute("name");
			locInfo.pubParameterAlias = parElement.HasAttribute("alias") ? parElement.GetAttribute("alias") : locInfo.pubParameterName;
			locInfo.pubParameterType = parElement.GetAttribute("type");
			locInfo.pubParameterDefaultValue = parElement.GetAttribute("default");
			locInfo.pubPresentInIniFile = parInstance.HasAttribute(locInfo.pubParameterName);
			locInfo.pubParameterValue = locInfo.pubPresentInIniFile ? parInstance.GetAttribute(locInfo.pubParameterName) : locInfo.pubParameterDefaultValue;
			locInfo.pubParameterMinimum = parElement.GetAttribute("min");
			locInfo.pubParameterMaximum = parElement.GetAttribute("max");
			if (parElement.HasAttribute("precision"))
				locInfo.pubParameterPrecision = parElement.GetAttribute("precision");
			if (parElement.HasAttribute("values")) {
				locInfo.pubParameterPossibleValue.AddRange(parElement.GetAttribute("values").Split(','));
				locInfo.pubParameterPossibleValueAlias.AddRange((parElement.HasAttribute("aliases") ? parElement.GetAttribute("aliases") : parElement.GetAttribute("values")).Split(','));
			}
			locInfo.pubParameterRange = locInfo.pubParameterPossibleValue.Count;
			if (parElement.HasAttribute("access"))
				locInfo.pubParameterAccessibility = parElement.GetAttribute("access");
			locInfo.pubParameterCategory = parElement.GetAttribute("category");
			locInfo.pubParameterCategoryDesc = locInfo.pubParameterCategory;
			locInfo.pubParameterComment = parElement.GetAttribute("comment");
			locInfo.pubDisabledChars = parElement.GetAttribute("disabled");
			if (parElement.HasAttribute("maxlength"))
				locInfo.pubMaxLength = int.Parse(parElement.GetAttribute("maxlength"));
			return locInfo;
		}

		public bool WasStarted() {
			return prvStarted;
		}

		public string GetConfigurationID() {
			return "CFG" + prvConfigurationCount.ToString("D6");
		}

		public int GetSectionNumber() {
			return prvSections.Count;
		}

		public SectionInfo GetSectionInfo(int parSectionCount) {
			return new SectionInfo(prvSections[parSectionCount].pubInfo);
		}

		public Parameter_Info GetParameter_Info(int parSectionCount, int parParameterCount) {
			return new Parameter_Info(prvSections[parSectionCount].pubParameters[parParameterCount]);
		}

		public int GetDependencyNumber() {
			return prvDependencies.Count;
		}

		public Dependency_Info GetDependency_Info(int parDependencyCount) {
			return prvDependencies[parDependencyCount];
		}

		public Parameter_Info GetParameter_InfoByName(string parSectionName, string parParameterName) {
			int locSection, locParameter;
			if (!prvFind(parSectionName, parParameterName, out locSection, out locParameter))
				return null;
			return GetParameter_Info(locSection, locParameter);
		}

		public string GetParameterValue(string parSectionName, string parParameterName) {
			Parameter_Info locInfo = GetParameter_InfoByName(parSectionName, parParameterName);
			return locInfo == null ? null : locInfo.pubParameterValue;
		}

		public bool SetParameterValue(string parSectionName, string parParameterName, string parParameterValue) {
			Parameter_Value1 locValue = new Parameter_Value1();
			locValue.pubSectionName = parSectionName;
			locValue.pubParameterName = parParameterName;
			locValue.pubParameterValue = parParameterValue;
			return SetParameterValues1(new ArrayList { locValue });
		}

		public bool SetParameterValues1(ArrayList parParameterValues) {
			ArrayList locValues = new ArrayList();
			foreach (Parameter_Value1 locValue in parParameterValues) {
				int locSection, locParameter;
				if (!prvFind(locValue.pubSectionName, locValue.pubParameterName, out locSection, out locParameter))
					return false;
				locValues.Add(new Parameter_Value(locSection, locParameter, locValue.pubParameterValue));
			}
			return SetParameterValues(locValues);
		}

		/// <summary>
		/// All or nothing: one unknown index changes nothing. An accepted batch is one new
		/// configuration ID and one event.
		/// </summary>
		public bool SetParameterValues(ArrayList parParameterValues) {
			foreach (Parameter_Value locValue in parParameterValues)
				if (locValue.pubSectionCount < 0 || locValue.pubSectionCount >= prvSections.Count
					|| locValue.pubParameterCount < 0 || locValue.pubParameterCount >= prvSections[locValue.pubSectionCount].pubParameters.Length)
					return false;
			string locPreviousID;
			lock (prvSections) {
				foreach (Parameter_Value locValue in parParameterValues) {
					Parameter_Info locInfo = prvSections[locValue.pubSectionCount].pubParameters[locValue.pubParameterCount];
					locInfo.pubParameterValue = locValue.pubParameterValue;
					locInfo.pubPresentInIniFile = true;
				}
				locPreviousID = GetConfigurationID();
				prvConfigurationCount++;
			}
			EventHandler<ConfigurationEventArgs> locHandler = pubConfigurationChanged;
			if (locHandler != null)
				locHandler(this, new ConfigurationEventArgs(locPreviousID, GetConfigurationID(), new ArrayList(parParameterValues)));
			return true;
		}

		/// <summary>
		/// "Line05" names the fifth instance of the indexable section Line, "Line" its first.
		/// </summary>
		private bool prvFind(string parSectionName, string parParameterName, out int parSection, out int parParameter) {
			parSection = parParameter = -1;
			if (parSectionName == null || parParameterName == null)
				return false;
			for (int locCount = 0; locCount < prvSections.Count && parSection < 0; locCount++) {
				SectionInfo locInfo = prvSections[locCount].pubInfo;
				string locName = locInfo.pubSectionName;
				if (string.Compare(parSectionName, locName, true) == 0 && locInfo.pubIndexableSectionCount == 0)
					parSection = locCount;
				else if (locInfo.pubSectionType == "indexable" && string.Compare(parSectionName, locName + (locInfo.pubIndexableSectionCount + 1).ToString("D2"), true) == 0)
					parSection = locCount;
			}
			if (parSection < 0)
				return false;
			Parameter_Info[] locParameters = prvSections[parSection].pubParameters;
			for (int locCount = 0; locCount < locParameters.Length; locCount++)
				if (string.Compare(locParameters[locCount].pubParameterName, parParameterName, true) == 0)
					parParameter = locCount;
			return parParameter >= 0;
		}
	}
}
