/*
 * Property descriptors let a PropertyGrid show and edit configuration parameters held as strings,
 * each descriptor carrying its own value instead of reading a component. BaseParameterDescriptor
 * checks edited text against a length limit and a set of barred characters, stores it and, for
 * real parameters, reports it through pubOnChangeValue with its section and parameter counts.
 * DBmParameterDescriptor keeps a float that is clamped to a range and formatted to a fixed
 * precision, or an off word while disabled. DBmDropDownEditor reads that descriptor's range and
 * state to open a trackbar drop-down, and the grid passes its result back to SetValue. Category,
 * description and editor attributes are collected first and only reach the grid once
 * pubFixAttributeArray is called.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace ConfigPlugin {
	/// <summary>
	/// Configured through its public fields after construction; the component argument of every
	/// override is ignored, because the value lives in pubParamValue.
	/// </summary>
	public class BaseParameterDescriptor : PropertyDescriptor {
		public string pubParamAlias = "";
		public string pubParamName = "";
		public string pubParamValue = "";
		public string pubParamDesc = "";
		public string pubCategName = "";
		public string pubCategDesc = "";
		public string pubSectnName = "";
		public string pubSectnType = "";
		/// <summary>
		/// Every character in this string is refused in edited text; an empty string refuses none.
		/// </summary>
		public string pubDisabledChars = "";		
		public int pubSectnIndexableCount = 0;
		public int pubSectnIndexableNumber = 0;
		public int pubSectnCount = 0;
		public int pubParamCount = 0;
		/// <summary>
		/// When false, edits are stored but pubOnChangeValue is not called.
		/// </summary>
		public bool pubReal = true;
		public UserControl pubBaseForm = null;
		/// <summary>
		/// Upper bound on edited text length in SetValue; with the default 0, only an empty string
		/// is accepted.
		/// </summary>
		public int pubMaxLength = 0;
		public OnChangeValue pubOnChangeValue;

		override public bool CanResetValue(object component) {
			return true;
		}

		override public Type ComponentType {
			get {
				return typeof(string);
			}
		}

		override public string Category {
			get {
				return pubCategName;
			}
		}
		override public string DisplayName {
			get {
				return pubParamAlias;
			}
		}
		override public object GetValue(object component) {
			return pubParamValue;
		}
		override public bool IsReadOnly {
			get {
				return false;
			}
		}

		override public string Name {
			get {
				return pubParamAlias;
			}
		}

		override public Type PropertyType {
			get {
				return typeof(string);
			}
		}

		override public void ResetValue(object component) {
		}
		override public bool ShouldSerializeValue(object component) {
			return false;
		}

		/// <summary>
		/// Rejects the edit with a message box and keeps the old value when the text is longer than
		/// pubMaxLength or holds any character of pubDisabledChars; the first barred character
		/// found is the one named.
		/// </summary>
		override public void SetValue(object component, object value) {
			string locString = value.ToString();
			if (locString.Length > pubMaxLength) {
				MessageBox.Show(pubBaseForm, string.Format("Too long string, maximum length = {0}", pubMaxLength), "Too long string", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
			} else {
				for (int i = 0; i < pubDisabledChars.Length; i++) {
					if (locString.IndexOf(pubDisabledChars[i]) != -1) {
						MessageBox.Show(pubBaseForm, string.Format("Wrong character = {0}", pubDisabledChars[i]), "Wrong character", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return;
					}
				}

				// The value is stored before the callback, which receives the section count, the
				// parameter count and the new text.
				pubParamValue = locString;
				if (pubReal) {
					pubOnChangeValue(pubSectnCount, pubParamCount, pubParamValue, false);
				}
			}
		}

		/// <summary>
		/// Attributes gathered by pubSetCategoryDescription, pubSetParameterDescription and
		/// subclass constructors; the grid does not see them until pubFixAttributeArray copies
		/// them.
		/// </summary>
		protected ArrayList prvAttributeArray;

		public BaseParameterDescriptor(string parParamAlias) : base(parParamAlias, null) {
			pubParamAlias = parParamAlias;
			prvAttributeArray = new ArrayList();
		}

		/// <summary>
		/// Does nothing here; DBmParameterDescriptor overrides it to parse a numeric default.
		/// </summary>
		public virtual void pubSetDefault(string parDefaultValue) {
		}

		public virtual void pubSetCurrentValue(string parParamValue) {
			pubParamValue = parParamValue;
		}

		/// <summary>
		/// Indexable sections get a two-digit, one-based suffix: name "Input" with
		/// pubSectnIndexableCount 0 gives "Input01", and with 11 gives "Input12".
		/// </summary>
		public string pubGetFullSectionName() {
			string locSectionName = pubSectnName;
			if (pubSectnType == "indexable")
				locSectionName += (pubSectnIndexableCount + 1).ToString("D2");
			return locSectionName;
		}

		public void pubSetCategoryDescription(string parCategDesc) {
			pubCategDesc = parCategDesc;
			prvAttributeArray.Add(new CategoryAttribute(parCategDesc));
		}

		public void pubSetParameterDescription(string parParamDesc) {
			pubParamDesc = parParamDesc;
			prvAttributeArray.Add(new DescriptionAttribute(parParamDesc));
		}

		/// <summary>
		/// Replaces the descriptor's attribute array with the collected list; call it after all
		/// descriptions are set, and again if more are added, since AttributeArray holds a separate
		/// array.
		/// </summary>
		public void pubFixAttributeArray() {
			int locAttributeCount = prvAttributeArray.Count;
			Attribute[] locAttributeArray = new Attribute[locAttributeCount];
			for (int i = 0; i < locAttributeCount; i++)
				locAttributeArray[i] = (Attribute)prvAttributeArray[i];

			AttributeArray = locAttributeArray;
		}
	}

	// ************************************************************************************
	public class StringParameterDescriptor : BaseParameterDescriptor {
		public StringParameterDescriptor(string parParamAlias) : base(parParamAlias) {
		}
	}

	// ************************************************************************************
	public class DBmParameterDescriptor : BaseParameterDescriptor {
		/// <summary>
		/// Numeric value; while pubDisable is set, GetValue shows pubDisableString instead.
		/// </summary>
		float prvCurrentValue = 0;
		public float pubDefaultValue = 0;
		public float pubMaximumValue = 0;
		public float pubMinimumValue = 0;
		public int pubPrecision = 0;
		public string pubFormat;
		/// <summary>
		/// Passed on to the trackbar editor; the descriptor itself does not read it.
		/// </summary>
		public bool pubEnableDisable;
		public bool pubDisable;
		public string pubDisableString;

		/// <summary>
		/// An off word sets the value off, as the constructor does; a number sets the value.
		/// </summary>
		public override void pubSetCurrentValue(string parParamValue) {
			// Unlike the constructor, a non-numeric value here lets float.Parse throw and leaves
			// the value unchanged.
			pubDisable = parParamValue == "disable" || parParamValue == "no" || parParamValue == "off";
			if (pubDisable)
				pubDisableString = parParamValue;
			else
				prvCurrentValue = float.Parse(parParamValue, CConfigControl.pubNumberFormatInfo);
		}

		/// <summary>
		/// When the parsed default differs from the stored one, it also overwrites the current
		/// value; an equal default leaves the current value alone. Example: default 0 and text
		/// "-10" set both to -10.
		/// </summary>
		public override void pubSetDefault(string parParamValue) {
			float locDefaultValue = float.Parse(parParamValue, CConfigControl.pubNumberFormatInfo);
			if (locDefaultValue == pubDefaultValue)
				return;

			prvCurrentValue = locDefaultValue;
			pubDefaultValue = locDefaultValue;
		}

		public DBmParameterDescriptor(string parParamAlias, string parParamCurValue,
			string parParamDefault, string parMaximumValue,
			string parMinimumValue, string parPrecision, bool parEnableDisable) : base(parParamAlias) {
			pubEnableDisable = parEnableDisable;
			pubDisable = false;
			pubDisableString = "disable";
			
			// A missing or bad precision keeps 0, giving format "F0"; precision "2" gives "F2", so
			// -3.5 shows as "-3.50".
			try {
				pubPrecision = int.Parse(parPrecision);
			} catch (Exception) {
			}

			pubFormat = "F";
			pubFormat += pubPrecision;

			// An unparsable bound falls back to the float extreme, so SetValue never clamps on
			// that side.
			try {
				pubMaximumValue = float.Parse(parMaximumValue, CConfigControl.pubNumberFormatInfo);
			}
			catch (Exception) {
				pubMaximumValue = float.MaxValue;
			}

			try {
				pubMinimumValue = float.Parse(parMinimumValue, CConfigControl.pubNumberFormatInfo);
			}
			catch (Exception) {
				pubMinimumValue = float.MinValue;
			}



			try {
				pubDefaultValue = float.Parse(parParamDefault, CConfigControl.pubNumberFormatInfo);
			}
			catch (Exception) {
				pubDefaultValue = 0;
			}

			// An off word marks the parameter disabled and keeps that exact word for display; the
			// number falls back to the default, as it does for an unparsable value.
			if (parParamCurValue != "disable" &&
				parParamCurValue != "no" &&
				parParamCurValue != "off") {
				try {
					prvCurrentValue = float.Parse(parParamCurValue, CConfigControl.pubNumberFormatInfo);
				}
				catch (Exception) {
					prvCurrentValue = pubDefaultValue;
				}
			} else {
				pubDisableString = parParamCurValue;
				prvCurrentValue = pubDefaultValue;
				pubDisable = true;
			}
			// Adds the trackbar drop-down editor; pubFixAttributeArray must run after construction
			// for the grid to use it.
			prvAttributeArray.Add(new EditorAttribute(typeof(DBmDropDownEditor),
				typeof(System.Drawing.Design.UITypeEditor)));
		}

		public override object GetValue(object component) {
			if (pubDisable)
				return pubDisableString;
			else
				return prvCurrentValue.ToString(pubFormat, CConfigControl.pubNumberFormatInfo);
		}

		public override void SetValue(object component, object value) {
			float locNewValue = prvCurrentValue;
			string locString;

			// try to get float type
			string locValueType = value.GetType().ToString();
			// A float is first formatted to the set precision, so with "F1" a value of 3.14
			// becomes "3.1" and is stored as 3.1.
			if (locValueType == "System.Single") {
				locNewValue = (float)value;
				locString = locNewValue.ToString(pubFormat, CConfigControl.pubNumberFormatInfo);
			} else
				locString = value.ToString();

			if (locString != "disable" && locString != "no" && locString != "off") {
				try {
					// Unparsable text leaves locNewValue unchanged, so it counts as the current
					// value.
					locNewValue = float.Parse(locString, CConfigControl.pubNumberFormatInfo);
				}
				catch (Exception) {
				}

				// Skips only an unchanged value on an enabled parameter; a disabled one given its
				// old number is still re-enabled and reported. Values are clamped: with range -20
				// to 10, 15 is stored as 10.
				if (!(prvCurrentValue == locNewValue && !pubDisable)) {
					pubDisable = false;
					if (locNewValue > pubMaximumValue)
						locNewValue = pubMaximumValue;

					if (locNewValue < pubMinimumValue)
						locNewValue = pubMinimumValue;

					prvCurrentValue = locNewValue;
					if (pubReal) {
						pubOnChangeValue(pubSectnCount, pubParamCount, prvCurrentValue.ToString(pubFormat, CConfigControl.pubNumberFormatInfo), false);
					}
				}
			} else {
				// Already disabled: nothing is stored or reported, even if the off word differs.
				if (!pubDisable) {
					pubDisable = true;
					pubDisableString = locString;
					if (pubReal) {
						pubOnChangeValue(pubSectnCount, pubParamCount, pubDisableString, false);
					}
				}
			}
		}
	}

	// ************************************************************************************
	public class DBmDropDownEditor : UITypeEditor {

		public DBmDropDownEditor() {
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Needs the grid's editor service and a DBmParameterDescriptor as the context property,
		/// and returns null without the service. Range, precision and state come from the
		/// descriptor, not from the value.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// Get the editor service.
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (edSvc == null) {
				return null;
			}

			float locMaximumValue = (((DBmParameterDescriptor)context.PropertyDescriptor).pubMaximumValue);
			float locMinimumValue = (((DBmParameterDescriptor)context.PropertyDescriptor).pubMinimumValue);
			int locPrecision = (((DBmParameterDescriptor)context.PropertyDescriptor).pubPrecision);
			bool locEnableDisable = (((DBmParameterDescriptor)context.PropertyDescriptor).pubEnableDisable);
			bool locDisabled = (((DBmParameterDescriptor)context.PropertyDescriptor).pubDisable);
			float locValue;
			// A disabled value holds an off word that cannot be parsed, so the trackbar starts at
			// the default.
			if (locDisabled)
				locValue = (((DBmParameterDescriptor)context.PropertyDescriptor).pubDefaultValue);
			else
				locValue = float.Parse(value.ToString(), CConfigControl.pubNumberFormatInfo);
			// Use an instance of our editor.
			using (ExtendedTrackBar locExtendedTrackBar = new ExtendedTrackBar(locMinimumValue, locMaximumValue, locValue, locPrecision, locEnableDisable, locDisabled)) {
				// Drop the editor control at the running selection point.
				edSvc.DropDownControl(locExtendedTrackBar);

				// Collects the value from the editor control and returns it.
				return locExtendedTrackBar.pubGetCurrentValue();
			}
		}
	}
}
