/*
 * Descriptor for a comma-separated list of digit entries, edited through ListDropDownEditor, which
 * opens ExtendedListBox on pubParamValue and returns its rebuilt string. SetValue checks the
 * string against pubMaxLength and pubDisabledChars, showing message boxes owned by pubBaseForm. It
 * then drops any string holding other than digits and commas, stores the rest in pubParamValue,
 * and notifies when pubReal is true.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ConfigPlugin
{
	/// <summary>
	/// Данный класс представляет свойства списковых элементов
	/// </summary>
	public class ListParameterDescriptor : BaseParameterDescriptor
	{
        public ListParameterDescriptor(string parParamAlias)
            : base(parParamAlias)
		{
            prvAttributeArray.Add(new EditorAttribute(typeof(ListDropDownEditor), typeof(UITypeEditor)));
		}

		public override void SetValue(object component, object value)
		{
            string str = value.ToString();

            // Too long input is refused with a message, and the stored value stays as it was.
            if (str.Length > pubMaxLength)
            {
                MessageBox.Show(pubBaseForm, String.Format("Too long string, maximum length = {0}", pubMaxLength), "Too long string", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return;
            }

            for (int i = 0; i < pubDisabledChars.Length; i++)
                if (str.IndexOf(pubDisabledChars[i]) != -1)
                {
                    MessageBox.Show(pubBaseForm, String.Format("Wrong character = {0}", pubDisabledChars[i]), "Wrong character", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    return;
                }

            // Any character other than a digit or comma is refused without a message: "12,a3" is
            // ignored, while "12,,34" passes.
            for (int i = 0; i < str.Length; i++)
                if (!Char.IsDigit(str[i]) && (str[i] != ',')) return;

            // There is no comparison with the old value, so every accepted set is reported when
            // pubReal is true.
            pubParamValue = str;

            if (pubReal == true)
            {
                pubOnChangeValue(pubSectnCount, pubParamCount, pubParamValue, false);
            }
		}
	}

    public class ListDropDownEditor : UITypeEditor
    {
        public ListDropDownEditor()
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
            if(wfes == null)
               return null;

            using(ExtendedListBox dd = new ExtendedListBox(((ListParameterDescriptor)context.PropertyDescriptor).pubParamValue))
            {
              wfes.DropDownControl(dd);
              // Unchanged when nothing was added or removed; otherwise the items joined by commas.
              return dd.pubStringList;
            }
        }
    }
}
