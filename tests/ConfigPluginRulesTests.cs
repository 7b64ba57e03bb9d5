/*
 * Checks rules of the configuration plug-in that run without a configuration service: parameter
 * descriptors, the settings files, the drop-down editors and the time-zone check at start. prvWire
 * swaps a descriptor's change callback for one that writes every reported value into prvReported.
 * Each descriptor test then compares that list with the clamped or reformatted strings it expects.
 * The editor tests give each editor an EditorHost, which acts as both the grid's context and its
 * editor service and records the names of the controls the editor drops down. The settings test
 * writes and renames files in the current folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CommonTypes;
using ConfigControlSettingsNmSp;
using ConfigPlugin;
using Xunit;

namespace Tests {
	/// <summary>
	/// Rules of the configuration plug-in that need no configuration service.
	/// </summary>
	public class ConfigPluginRulesTests : TestFolder {
		/// <summary>
		/// Values reported through pubOnChangeValue, in order. A SetValue that reports nothing adds
		/// no entry, and the dBm and off/on cases count on that.
		/// </summary>
		private readonly List<string> prvReported = new List<string>();

		/// <summary>
		/// The recording callback always answers true and ignores the section, parameter and erase
		/// arguments. SetValue's output can then be read without a configuration service.
		/// </summary>
		private T prvWire<T>(T parDescriptor) where T : BaseParameterDescriptor {
			parDescriptor.pubOnChangeValue = (parSection, parParameter, parValue, parErase) => { prvReported.Add(parValue); return true; };
			return parDescriptor;
		}

		[Fact]
		public void IntDescriptorFallsBackToDefaultAndClampsToItsRange() {
			// The arguments run alias, value, default, upper limit, lower limit, hexadecimal flag.
			// "x" is no number, so GetValue shows the default 7. 300 is reported clamped to 100,
			// and -9 is reported raised to -5.
			IntParameterDescriptor locInt = prvWire(new IntParameterDescriptor("A", "x", "7", "100", "-5", false));
			Assert.Equal("7", locInt.GetValue(null));
			locInt.SetValue(null, "300");
			locInt.SetValue(null, "-9");
			Assert.Equal(new[] { "100", "-5" }, prvReported);
		}

		[Fact]
		public void HexDescriptorShowsUpperCaseAndReportsLowerCase() {
			// The stored "1f" is shown as "1F". A value typed as "Ab" is reported in lower case,
			// as "ab".
			IntParameterDescriptor locHex = prvWire(new IntParameterDescriptor("A", "1f", "0", "255", "0", true));
			Assert.Equal("1F", locHex.GetValue(null));
			locHex.SetValue(null, "Ab");
			Assert.Equal(new[] { "ab" }, prvReported);
		}

		[Fact]
		public void FloatDescriptorParsesWithDotAndWritesAtItsPrecision() {
			// With precision 2, the value 1.5 shows as "1.50". 12.345 lies above the upper limit
			// 10, so "10.00" is reported.
			FloatParameterDescriptor locFloat = prvWire(new FloatParameterDescriptor("A", "1.5", "0", "10", "0", "2"));
			Assert.Equal("1.50", locFloat.GetValue(null));
			locFloat.SetValue(null, "12.345");
			Assert.Equal(new[] { "10.00" }, prvReported);
		}

		[Fact]
		public void DBmDescriptorKeepsItsOffWordAndReenablesOnANumber() {
			// The last argument allows switching off, so the off word "no" is shown as it stands.
			// Setting "off" while already off reports nothing. -70 lies below the limit -60 and is
			// reported as "-60.0" at precision 1.
			DBmParameterDescriptor locDBm = prvWire(new DBmParameterDescriptor("A", "no", "-20", "0", "-60", "1", true));
			Assert.Equal("no", locDBm.GetValue(null));
			locDBm.SetValue(null, "off");
			locDBm.SetValue(null, "-70");
			Assert.Equal(new[] { "-60.0" }, prvReported);
		}

		[Fact]
		public void OffOnDescriptorSwitchesOffOnceAndOnAgainWithTheSameNumber() {
			// The first "off" is reported. "disable" while already off reports nothing. The
			// following "5" is reported as the number that switches the value on again.
			OffOnIntegerParameterDescriptor locOffOn = prvWire(new OffOnIntegerParameterDescriptor("A", "5", "3", "10", "0", false, true));
			locOffOn.SetValue(null, "off");
			locOffOn.SetValue(null, "disable");
			Assert.Equal("off", locOffOn.GetValue(null));
			locOffOn.SetValue(null, "5");
			Assert.Equal(new[] { "off", "5" }, prvReported);
		}

		[Fact]
		public void SettingsTakeWhatOnlyTheDefaultsFileHolds() {
			// This set is written first and renamed to ConfigControlSettings.def, where it acts as
			// the defaults file. In it, system has timezone switched off and MinDiskFreeSpace
			// added, and Line has Mode. The bare pubFindParameter calls matter for the entries
			// they leave, which the counts below check.
			ConfigControlSettings locDefaults = new ConfigControlSettings();
			SectionSettings locSection = (SectionSettings) locDefaults.pubSections[locDefaults.pubFindSection("system")];
			((ParameterSettings) locSection.pubParameters[locSection.pubFindParameter("timezone")]).pubEnable = false;
			locSection.pubFindParameter("MinDiskFreeSpace");
			((SectionSettings) locDefaults.pubSections[locDefaults.pubFindSection("Line")]).pubFindParameter("Mode");
			locDefaults.pubWriteSettings();
			File.Move("ConfigControlSettings.xml", "ConfigControlSettings.def");

			// The own file holds only system/timezone, still enabled, so reading has to merge both
			// files.
			ConfigControlSettings locOwn = new ConfigControlSettings();
			SectionSettings locOwnSection = (SectionSettings) locOwn.pubSections[locOwn.pubFindSection("system")];
			locOwnSection.pubFindParameter("timezone");
			locOwn.pubWriteSettings();

			// The merged result has both sections. timezone keeps the own file's true over the
			// defaults' false. MinDiskFreeSpace comes second, from the defaults alone, and Line
			// holds just Mode.
			ConfigControlSettings locRead = (ConfigControlSettings) ConfigControlSettings.pubReadSettings();
			SectionSettings locReadSection = (SectionSettings) locRead.pubSections[0];
			Assert.Equal(2, locRead.pubSections.Count);
			Assert.True(((ParameterSettings) locReadSection.pubParameters[0]).pubEnable);
			Assert.Equal("MinDiskFreeSpace", ((ParameterSettings) locReadSection.pubParameters[1]).pubName);
			Assert.Single(((SectionSettings) locRead.pubSections[1]).pubParameters);
		}

		[Fact]
		public void TwoChoiceParametersWithOneAliasGetTheirOwnEnums() {
			// CreateEnumBuilder is called before either descriptor is made. The two descriptors
			// share the alias Mode and the value list, yet must end up with different property
			// types.
			EnumParameterDescriptor.CreateEnumBuilder();
			ArrayList locValues = new ArrayList { "vox", "continuous" };
			EnumParameterDescriptor locFirst = new EnumParameterDescriptor("Mode", "vox", "vox", locValues, locValues);
			EnumParameterDescriptor locSecond = new EnumParameterDescriptor("Mode", "continuous", "vox", locValues, locValues);
			Assert.NotEqual(locFirst.PropertyType, locSecond.PropertyType);
			// GetValue gives the position of "continuous" in the list, 1, rather than the text.
			Assert.Equal(1, locSecond.GetValue(null));
		}

		/// <summary>
		/// What the property grid hands a drop-down editor: the descriptor, and a service that
		/// shows the editor's control (here: notes the names of its parts).
		/// </summary>
		private class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService {
			private readonly PropertyDescriptor prvDescriptor;
			/// <summary>
			/// Names of the child controls of every control handed to DropDownControl, gathered
			/// across all edits on this host.
			/// </summary>
			public readonly List<string> pubShown = new List<string>();

			public EditorHost(PropertyDescriptor parDescriptor) { prvDescriptor = parDescriptor; }
			public IContainer Container { get { return null; } }
			public object Instance { get { return null; } }
			public PropertyDescriptor PropertyDescriptor { get { return prvDescriptor; } }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
			/// <summary>
			/// The only service offered is the editor service, and this object is it, so an editor
			/// that asks for it drops its control into DropDownControl here.
			/// </summary>
			public object GetService(Type parType) { return parType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public DialogResult ShowDialog(Form parForm) { return DialogResult.None; }
			/// <summary>
			/// Only the part names are recorded. Nothing is shown and nothing waits for input, so
			/// EditValue returns straight after.
			/// </summary>
			public void DropDownControl(Control parControl) {
				foreach (Control locPart in parControl.Controls)
					pubShown.Add(locPart.Name);
			}

			/// <summary>
			/// The host is passed both as the type descriptor context and as the service provider.
			/// </summary>
			public object pubEdit(System.Drawing.Design.UITypeEditor parEditor, object parValue) {
				return parEditor.EditValue(this, this, parValue);
			}
		}

		[Fact]
		public void NumberEditorsOpenOnOpenLimitsAndOnHexValues() {
			// With both limits empty, the float editor still opens and returns the value as the
			// decimal 1.5.
			FloatParameterDescriptor locFloat = new FloatParameterDescriptor("A", "1.5", "0", "", "", "1");
			Assert.Equal(1.5m, new EditorHost(locFloat).pubEdit(new FloatDropDownEditor(), locFloat.GetValue(null)));
			// A hexadecimal off/on value comes back from its editor as the string "ab".
			OffOnIntegerParameterDescriptor locHex = new OffOnIntegerParameterDescriptor("A", "ab", "0", "255", "0", true, true);
			Assert.Equal("ab", new EditorHost(locHex).pubEdit(new OffOnIntegerDropDownEditor(), locHex.GetValue(null)));
		}

		[Fact]
		public void EditorsShowTheOffBoxOnlyWhereTheValueMaySwitchOff() {
			// The last argument false means the value may not be switched off. The parts of this
			// editor, and of the time editor whose last argument is also false, must then lack
			// prvDisableCheckBox.
			EditorHost locOffOn = new EditorHost(new OffOnIntegerParameterDescriptor("A", "5", "3", "10", "0", false, false));
			locOffOn.pubEdit(new OffOnIntegerDropDownEditor(), "5");
			EditorHost locTime = new EditorHost(new HMTimeParameterDescriptor("A", "08:30", "00:00", "HH:mm", false));
			locTime.pubEdit(new DateTimeDropDownEditor(), "08:30");
			Assert.DoesNotContain("prvDisableCheckBox", locOffOn.pubShown);
			Assert.DoesNotContain("prvDisableCheckBox", locTime.pubShown);
			EditorHost locOffOnSwitchable = new EditorHost(new OffOnIntegerParameterDescriptor("A", "5", "3", "10", "0", false, true));
			locOffOnSwitchable.pubEdit(new OffOnIntegerDropDownEditor(), "5");
			Assert.Contains("prvDisableCheckBox", locOffOnSwitchable.pubShown);
		}

		[Fact]
		public void StartAppliesAKnownTimeZoneAndFailsOnAnUnknownOne() {
			Hashtable locParams = new Hashtable();
			locParams["timezone"] = "UTC";
			// pubStart(true) succeeds for UTC. The timezone entry is changed in the same table,
			// and a name that no time zone has makes the second start return false.
			CConfigControl locControl = new CConfigControl(new CConfigParams(locParams), null, new ArrayList(), new CReleaseHelper());
			Assert.True(locControl.pubStart(true));
			locParams["timezone"] = "Nowhere/Atlantis";
			Assert.False(locControl.pubStart(true));
			locControl.Dispose();
		}
	}
}
