using System;
using System.Collections;
using System.Globalization;

namespace ConfigPluginTypes {
	/// <summary>
	/// The logger's configuration service: sections and parameters by index and by name.
	/// </summary>
	public interface ILoggerConfig {
		bool WasStarted();
		string GetConfigurationID();
		int GetSectionNumber();
		SectionInfo GetSectionInfo(int parSectionCount);
		Parameter_Info GetParameter_Info(int parSectionCount, int parParameterCount);
		Parameter_Info GetParameter_InfoByName(string parSectionName, string parParameterName);
		int GetDependencyNumber();
		Dependency_Info GetDependency_Info(int parDependencyCount);
		string GetParameterValue(string parSectionName, string parParameterName);
		bool SetParameterValue(string parSectionName, string parParameterName, string parParameterValue);
		/// <summary>
		/// Takes Parameter_Value items (by indices).
		/// </summary>
		bool SetParameterValues(ArrayList parParameterValues);
		/// <summary>
		/// Takes Parameter_Value1 items (by names).
		/// </summary>
		bool SetParameterValues1(ArrayList parParameterValues);
	}

	public interface IConfigPluginControl {
		void pubSetLoggerConfigInterface(ILoggerConfig parILoggerConfig);
		void pubCheckConfiguration();
	}

	public interface IConfigNotificator {
		void pubNewConfigurationEvent(ConfigurationEventArgs locEvent);
		void pubNewSettingsEvent();
	}

	/// <summary>
	/// A change of the configuration from pubPreviousConfigurationID to pubNewConfigurationID;
	/// parChangedParameters holds Parameter_Value items.
	/// </summary>
	[Serializable]
	public class ConfigurationEventArgs : EventArgs {
		public string pubPreviousConfigurationID;
		public string pubNewConfigurationID;
		public ArrayList parChangedParameters;

		public ConfigurationEventArgs(string parPreviousConfigurationID, string parNewConfigurationID, ArrayList parChangedParameters) {
			pubPreviousConfigurationID = parPreviousConfigurationID;
			pubNewConfigurationID = parNewConfigurationID;
			this.parChangedParameters = parChangedParameters;
		}
	}

	/// <summary>
	/// One section entry; an indexable section has one entry per instance (pubIndexableSectionCount
	/// 0..pubIndexableSectionNumber-1).
	/// </summary>
	[Serializable]
	public class SectionInfo {
		public string pubSectionName;
		public string pubSectionType;
		public int pubParameterNumber;
		public int pubIndexableSectionCount;
		public int pubIndexableSectionNumber;
		public string pubIndexableParameter;

		public SectionInfo() {
		}

		public SectionInfo(SectionInfo parSectionInfo) {
			pubSectionName = parSectionInfo.pubSectionName;
			pubSectionType = parSectionInfo.pubSectionType;
			pubParameterNumber = parSectionInfo.pubParameterNumber;
			pubIndexableSectionCount = parSectionInfo.pubIndexableSectionCount;
			pubIndexableSectionNumber = parSectionInfo.pubIndexableSectionNumber;
			pubIndexableParameter = parSectionInfo.pubIndexableParameter;
		}
	}

	[Serializable]
	public class Parameter_Info {
		public string pubParameterName;
		public string pubParameterAlias;
		public string pubParameterValue;
		public string pubParameterDefaultValue;
		public string pubParameterType = "string";
		public string pubParameterMaximum = "";
		public string pubParameterMinimum = "";
		public string pubParameterPrecision = "0";
		public int pubParameterRange;
		public ArrayList pubParameterPossibleValue = new ArrayList();
		public ArrayList pubParameterPossibleValueAlias = new ArrayList();
		public bool pubParameterEnable = true;
		public string pubParameterAccessibility = "public";
		public string pubParameterComment = "";
		public string pubParameterCategory = "";
		public string pubParameterCategoryDesc = "";
		public string pubDisabledChars = "";
		public int pubMaxLength = 255;
		public bool pubPresentInIniFile;

		public Parameter_Info() {
		}

		/// <summary>
		/// A display-only parameter, shown in the summary.
		/// </summary>
		public Parameter_Info(string parName, string parValue) {
			pubParameterName = parName;
			pubParameterAlias = parName;
			pubParameterValue = parValue;
			pubParameterDefaultValue = parValue;
		}

		public Parameter_Info(Parameter_Info parParameter_Info) {
			pubParameterName = parParameter_Info.pubParameterName;
			pubParameterAlias = parParameter_Info.pubParameterAlias;
			pubParameterValue = parParameter_Info.pubParameterValue;
			pubParameterDefaultValue = parParameter_Info.pubParameterDefaultValue;
			pubParameterType = parParameter_Info.pubParameterType;
			pubParameterMaximum = parParameter_Info.pubParameterMaximum;
			pubParameterMinimum = parParameter_Info.pubParameterMinimum;
			pubParameterPrecision = parParameter_Info.pubParameterPrecision;
			pubParameterRange = parParameter_Info.pubParameterRange;
			pubParameterPossibleValue = new ArrayList(parParameter_Info.pubParameterPossibleValue);
			pubParameterPossibleValueAlias = new ArrayList(parParameter_Info.pubParameterPossibleValueAlias);
			pubParameterEnable = parParameter_Info.pubParameterEnable;
			pubParameterAccessibility = parParameter_Info.pubParameterAccessibility;
			pubParameterComment = parParameter_Info.pubParameterComment;
			pubParameterCategory = parParameter_Info.pubParameterCategory;
			pubParameterCategoryDesc = parParameter_Info.pubParameterCategoryDesc;
			pubDisabledChars = parParameter_Info.pubDisabledChars;
			pubMaxLength = parParameter_Info.pubMaxLength;
			pubPresentInIniFile = parParameter_Info.pubPresentInIniFile;
		}

		/// <summary>
		/// Brings a value computed by a dependency into this parameter's range: numbers are clamped
		/// to the minimum and maximum (floats written at the precision, with "."); other types and
		/// values that are not numbers pass unchanged.
		/// </summary>
		public string pubValidate(string parValue) {
			NumberFormatInfo locFormat = CultureInfo.InvariantCulture.NumberFormat;
			double locValue, locLimit;
			if (pubParameterType != "int" && !pubParameterType.StartsWith("float"))
				return parValue;
			if (!double.TryParse(parValue, NumberStyles.Float, locFormat, out locValue))
				return parValue;
			if (double.TryParse(pubParameterMaximum, NumberStyles.Float, locFormat, out locLimit) && locValue > locLimit)
				locValue = locLimit;
			if (double.TryParse(pubParameterMinimum, NumberStyles.Float, locFormat, out locLimit) && locValue < locLimit)
				locValue = locLimit;
			if (pubParameterType == "int")
				return ((long)locValue).ToString(locFormat);
			int locPrecision;
			if (!int.TryParse(pubParameterPrecision, out locPrecision))
				locPrecision = 0;
			return locValue.ToString("F" + locPrecision, locFormat);
		}
	}

	/// <summary>
	/// pubSectionName/pubParameterName is the target; pubParameterList (Parameter_FullName) the
	/// inputs; pubDependencyValue "value" or "default".
	/// </summary>
	[Serializable]
	public class Dependency_Info {
		public string pubSectionName;
		public string pubParameterName;
		public string pubDependencyValue;
		public string pubDependencyFormula;
		public ArrayList pubParameterList = new ArrayList();
		public ArrayList pubConstantStringList = new ArrayList();
	}

	[Serializable]
	public class Parameter_FullName {
		public string pubSectionName;
		public string pubParameterName;

		public Parameter_FullName(string parSectionName, string parParameterName) {
			pubSectionName = parSectionName;
			pubParameterName = parParameterName;
		}
	}

	/// <summary>
	/// A value by the service's indices: the section entry and the parameter within it.
	/// </summary>
	[Serializable]
	public class Parameter_Value {
		public int pubSectionCount;
		public int pubParameterCount;
		public string pubParameterValue;

		public Parameter_Value() {
		}

		public Parameter_Value(int parSectionCount, int parParameterCount, string parParameterValue) {
			pubSectionCount = parSectionCount;
			pubParameterCount = parParameterCount;
			pubParameterValue = parParameterValue;
		}
	}

	/// <summary>
	/// A value by names; an indexable section's instance is named with its suffix, e.g. "Line05".
	/// </summary>
	[Serializable]
	public class Parameter_Value1 {
		public string pubSectionName;
		public string pubParameterName;
		public string pubParameterValue;
	}
}
