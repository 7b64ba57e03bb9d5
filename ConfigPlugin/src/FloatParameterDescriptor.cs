/*
 * Property grid descriptor for a float parameter. The constructor parses the precision, limits,
 * default and current value from strings with the shared '.' format, falls back on failure, and
 * registers FloatDropDownEditor. GetValue returns the value formatted to pubPrecision decimals.
 * SetValue parses an edit, clamps it to the limits, stores it and, when pubReal is true, passes
 * the formatted text to pubOnChangeValue. FloatDropDownEditor edits the same value with a
 * NumericUpDown set up from the descriptor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ConfigPlugin
{
	/// <summary>
	/// Данный класс представляет свойства вещественных элементов
	/// </summary>
	public class FloatParameterDescriptor : BaseParameterDescriptor
	{
        private float prvCurrentValue = 0;
        private float prvDefaultValue = 0;

        public string pubFormat;
        public float pubMaximumValue = 0;
        public float pubMinimumValue = 0;

        public int pubPrecision = 0;

        public override void pubSetCurrentValue(string parParamValue)
        {
            // Parses with the '.' format without clamping or notifying; Single.Parse throws on
            // unreadable text.
            prvCurrentValue = Single.Parse(parParamValue, CConfigControl.pubNumberFormatInfo);
        }
        public override void pubSetDefault(string parParamValue)
        {
        	float val=Single.Parse(parParamValue, CConfigControl.pubNumberFormatInfo);
        	// An unchanged default leaves the current value alone: with default 1.5 and current 3,
        	// "1.5" keeps 3, while "2" sets both to 2.
        	if(val==prvDefaultValue) return;
            prvCurrentValue = val;
            prvDefaultValue = val;
        }

        public FloatParameterDescriptor(string parParamAlias, string parParamCurValue, string parParamDefault, string parMaximumValue, string parMinimumValue, string parPrecision)
            : base(parParamAlias)
        {
            //Conversion
            try
            {
                // An unreadable precision stays 0, giving format "F0".
                pubPrecision = Int32.Parse(parPrecision);
            }
            catch (Exception)
            {
            }

            pubFormat = "F";
            pubFormat += pubPrecision.ToString();

            try
            {
                pubMaximumValue = Single.Parse(parMaximumValue, CConfigControl.pubNumberFormatInfo);
            }
            catch (Exception)
            {
                // A missing or unreadable limit leaves that side open at the float extreme.
                pubMaximumValue = Single.MaxValue;
            }

            try
            {
                pubMinimumValue = Single.Parse(parMinimumValue, CConfigControl.pubNumberFormatInfo);
            }
            catch (Exception)
            {
                pubMinimumValue = Single.MinValue;
            }

            try
            {
                prvDefaultValue = Single.Parse(parParamDefault, CConfigControl.pubNumberFormatInfo);
            }
            catch (Exception)
            {
                prvDefaultValue = 0;
            }

            try
            {
                prvCurrentValue = Single.Parse(parParamCurValue, CConfigControl.pubNumberFormatInfo);
            }
            catch (Exception)
            {
                // Falls back on the default, which is itself 0 when unreadable; the start value is
                // not clamped to the limits.
                prvCurrentValue = prvDefaultValue;
            }

            //Attribute
            prvAttributeArray.Add(new EditorAttribute(typeof(FloatDropDownEditor), typeof(UITypeEditor)));
        }

		public override object GetValue(object component)
		{
            // With precision 2, 2.5 is shown as "2.50".
            return prvCurrentValue.ToString(pubFormat, CConfigControl.pubNumberFormatInfo);
		}

		public override void SetValue(object component, object value)
		{
            // Starting from the current value means unreadable input changes nothing and reports
            // nothing.
            float newValue = prvCurrentValue;

            try
            {
                // Text typed in the grid uses the '.' format; other values, such as the decimal
                // from the drop-down, round-trip through the current culture's ToString and Parse.
                if (value.GetType() == typeof (String))
                    newValue = Single.Parse(value.ToString(), CConfigControl.pubNumberFormatInfo);
                else
                    newValue = Single.Parse(value.ToString());                    
            }
            catch (Exception)
            {
            }

            if (prvCurrentValue != newValue)
            {
                // Clamping follows the change test: with maximum 10, entering 15 stores 10.
                if (newValue > pubMaximumValue) newValue = pubMaximumValue;
                if (newValue < pubMinimumValue) newValue = pubMinimumValue;

                prvCurrentValue = newValue;
                if (pubReal == true)
                {
                    // The reported text uses the same format as GetValue.
                    pubOnChangeValue(pubSectnCount, pubParamCount, prvCurrentValue.ToString(pubFormat,CConfigControl.pubNumberFormatInfo), false);
                }
            }
		}
	}

    /// <summary>
    /// Drop-down editor that edits a FloatParameterDescriptor with a NumericUpDown limited by its
    /// bounds and precision.
    /// </summary>
    public class FloatDropDownEditor : UITypeEditor
    {
        public FloatDropDownEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context,
           IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService wfes =
               (IWindowsFormsEditorService)provider.GetService(
                  typeof(IWindowsFormsEditorService));
            // Without the editor service the edit returns null.
            if (wfes == null)
                return null;

            using (NumericUpDown dd = new NumericUpDown())
            {
                float maximum = ((FloatParameterDescriptor)context.PropertyDescriptor).pubMaximumValue;
                float minimum = ((FloatParameterDescriptor)context.PropertyDescriptor).pubMinimumValue;
                int precision = ((FloatParameterDescriptor)context.PropertyDescriptor).pubPrecision;
                // Precision 2 gives an increment of 0.01.
                double increment = 1.0;
                for (int i = 0; i < precision; i++)
                    increment *= 0.1;

                dd.Increment = Convert.ToDecimal(increment);
                // Maximum is set before Minimum and Value so the spinner's own range check accepts
                // them; Value outside the range throws. An open limit past the decimal range takes
                // the decimal's own limit.
                dd.Maximum = maximum < (float)Decimal.MaxValue ? Convert.ToDecimal(maximum) : Decimal.MaxValue;
                dd.Minimum = minimum > (float)Decimal.MinValue ? Convert.ToDecimal(minimum) : Decimal.MinValue;
                dd.DecimalPlaces = precision;
                // Reads the grid's shown text with the '.' format, so "2.50" becomes 2.50.
                dd.Value = Decimal.Parse(value.ToString(), CConfigControl.pubNumberFormatInfo);

                // Blocks until the drop-down closes; the decimal returned then goes to SetValue.
                wfes.DropDownControl(dd);

                return dd.Value;
            }
        }
    }
}
