/*
 * Descriptor for a time text parameter that can also hold a disabled marker ("disable", "no" or
 * "off"). It keeps the last real time in prvCurrentValue alongside the pubDisable flag and the
 * marker string. GetValue shows the marker while disabled and the time otherwise. SetValue
 * switches between the two states and reports changes through pubOnChangeValue when pubReal is
 * true. DateTimeDropDownEditor opens ExtendedDateTime in the descriptor's format and hands back
 * the picker text or "off".
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ConfigPlugin
{
	/// <summary>
	/// Данный класс представляет свойства времени (ЧЧ:ММ)
	/// </summary>
	public class HMTimeParameterDescriptor : BaseParameterDescriptor
	{
        private string prvCurrentValue;

        public bool pubEnableDisable;
        public bool pubDisable;
        public string pubDisableString;
        public string pubDefaultValue;
        public string pubFormat;

        /// <summary>
        /// Stores the text as given, without checking for a marker or clearing pubDisable.
        /// </summary>
        public override void pubSetCurrentValue(string parParamValue)
        {
            prvCurrentValue = parParamValue;
        }
        public override void pubSetDefault(string parParamValue)
        {
        	// An unchanged default leaves the current value alone; a new default replaces both
        	// current and default.
        	if(parParamValue==pubDefaultValue) return;
            pubSetCurrentValue(parParamValue);
            pubDefaultValue = parParamValue;
        }

        public HMTimeParameterDescriptor(string parParamAlias, string parParamCurValue, string parParamDefault, string parFormat, bool parEnableDisable)
            : base(parParamAlias)
        {
            pubEnableDisable = parEnableDisable;
            pubDisable = false;
            pubDisableString = "off";
            pubDefaultValue = parParamDefault;
            pubFormat = parFormat;

            // A marker start value is kept for display while the default is stored as the time, so
            // the picker still gets parsable text; "no" makes GetValue return "no".
            if (parParamCurValue == "disable" || parParamCurValue == "no" || parParamCurValue == "off")
            {
                pubDisableString = parParamCurValue;
                prvCurrentValue = pubDefaultValue;
                pubDisable = true;
            }
            else
            {
                prvCurrentValue = parParamCurValue;
            }

            prvAttributeArray.Add(new EditorAttribute(typeof(DateTimeDropDownEditor), typeof(UITypeEditor)));
        }

        public override object GetValue(object component)
        {
            if (pubDisable == true) return pubDisableString;
            else return prvCurrentValue;
        }

		public override void SetValue(object component, object value)
		{
            string srcValue = prvCurrentValue;
            string val = value.ToString();

            if (!(val == "disable" || val == "no" || val == "off"))
            {
                srcValue = val;
                // Leaving the disabled state counts as a change even for the same time: when
                // disabled with "07:30" stored, setting "07:30" clears the flag and reports
                // "07:30".
                if ((prvCurrentValue != srcValue) || pubDisable == true)
                {
                    pubDisable = false;
                    prvCurrentValue = srcValue;

                    if (pubReal == true)
                    {
                        pubOnChangeValue(pubSectnCount, pubParamCount, prvCurrentValue, false);
                    }
                }
            }
            else
            {
                // When already disabled, any marker is ignored, so "off" while disabled by "no"
                // keeps "no" and reports nothing.
                if (pubDisable == false)
                {
                    pubDisable = true;
                    pubDisableString = val;

                    if (pubReal == true)
                    {
                        pubOnChangeValue(pubSectnCount, pubParamCount, pubDisableString, false);
                    }
                }
            }
		}
	}

    /// <summary>
    /// Drop-down editor that edits an HMTimeParameterDescriptor with ExtendedDateTime in the
    /// descriptor's format.
    /// </summary>
    public class DateTimeDropDownEditor : UITypeEditor
    {
        public DateTimeDropDownEditor()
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
            if (wfes == null)
                return null;

            bool enableDisable = ((HMTimeParameterDescriptor)context.PropertyDescriptor).pubEnableDisable;
            bool disable = ((HMTimeParameterDescriptor)context.PropertyDescriptor).pubDisable;
            string format = ((HMTimeParameterDescriptor)context.PropertyDescriptor).pubFormat;
            string dateTimeString;

            // While disabled, the grid passes the marker, which DateTime.Parse cannot read, so the
            // picker starts from the default instead.
            if (disable == true) dateTimeString = ((HMTimeParameterDescriptor)context.PropertyDescriptor).pubDefaultValue;
            else dateTimeString = value.ToString();

            // Shows the off checkbox only when pubEnableDisable is set.
            using (ExtendedDateTime dtp = new ExtendedDateTime(dateTimeString, format, enableDisable, disable))
            {
                wfes.DropDownControl(dtp);

                // Returns "off" or the picker text; SetValue treats "off" as a marker and anything
                // else as a time.
                return dtp.pubGetCurrentValue();
            }
        }
    }
}
