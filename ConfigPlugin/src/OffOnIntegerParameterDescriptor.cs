/*
 * Edits an integer parameter that may also be switched off with one of the words "disable", "no"
 * or "off". The descriptor keeps the number as text plus a disable flag and the word used, so the
 * word is written back as it was given. OffOnIntegerDropDownEditor builds an ExtendedInteger
 * control, a NumericUpDown with an optional "off" check box, from the descriptor's fields and
 * returns either a number string or "off". SetValue then decides between the two and reports the
 * change through pubOnChangeValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

namespace ConfigPlugin
{
	public class OffOnIntegerParameterDescriptor:BaseParameterDescriptor
	{		
		/// <summary>
		/// Kept as text, in whatever base it was given, not parsed.
		/// </summary>
		private string prvCurrentValue;
		public int pubDefaultValue = 0;
		public bool pubIsHexadecimal = false;
		public int pubMaximumValue=0,pubMinimumValue=0;

		/// <summary>
		/// When false, the editor shows no "off" check box.
		/// </summary>
		public bool pubEnableDisable;
		public bool pubDisable;
		public string pubDisableString;

		public override void pubSetCurrentValue(string parParamValue)
		{
				 // Stored as given, without checking that it is a number.
				 prvCurrentValue = parParamValue;
		}
		public override void pubSetDefault(string parParamValue)
		{
			// Parses as decimal and ignores a default equal to the stored one.
			int temp_value = int.Parse(parParamValue);
			if(temp_value == pubDefaultValue) return;
			prvCurrentValue     = parParamValue;
			pubDefaultValue    = temp_value;
		}

		public OffOnIntegerParameterDescriptor(string parParamAlias,string parParamCurValue,string parParamDefault, 
												     string parMaximumValue,string parMinimumValue,
												     bool   parIsHexadecimal,bool   parEnableDisable):base(parParamAlias)
		{
			try{pubMaximumValue = int.Parse(parMaximumValue,System.Globalization.NumberStyles.Integer);}
			catch(Exception){pubMaximumValue = int.MaxValue;}
					
			try{pubMinimumValue = int.Parse(parMinimumValue,System.Globalization.NumberStyles.Integer);}
			catch(Exception) {pubMinimumValue = int.MinValue;}

			try{pubDefaultValue = int.Parse(parParamDefault,System.Globalization.NumberStyles.Integer);}
			catch(Exception) {pubDefaultValue = 0;}

			prvCurrentValue = parParamCurValue;
			
			pubIsHexadecimal = parIsHexadecimal;
			
			pubEnableDisable = parEnableDisable;
			pubDisable = false;

			pubDisableString  = "off";	
			// The words match only in exact lowercase.
			if((parParamCurValue == "disable") || (parParamCurValue == "no") || (parParamCurValue == "off"))
			{
				#region if it was DISABLE/OFF/NO, Set pubDisableString
				pubDisableString = parParamCurValue;
				// While disabled, the number kept is the default when it lies in range, else the
				// minimum; e.g. minimum 1, maximum 10, default 0 keeps "1".
				if((pubDefaultValue < pubMinimumValue) || (pubDefaultValue > pubMaximumValue))
					prvCurrentValue = pubMinimumValue.ToString();
				else
					prvCurrentValue = pubDefaultValue.ToString();
				pubDisable = true;
				#endregion
			}
			else 
			{
				#region if it was integer, keep it
				prvCurrentValue = parParamCurValue;
				#endregion
			}
			prvAttributeArray.Add(new EditorAttribute(typeof(OffOnIntegerDropDownEditor),typeof(UITypeEditor)));
		}

		public override void SetValue(object component,object value) 
		{
			string TempValue = value.ToString();

			if((TempValue=="disable") || (TempValue=="no") || (TempValue=="off"))
			{
				#region if it is disable/off/no
				// Choosing off while already off reports nothing and keeps the earlier word.
				if(!pubDisable)
				{
					pubDisable = true;
					pubDisableString = TempValue;
					if(pubReal) pubOnChangeValue(pubSectnCount,pubParamCount,pubDisableString,false);
				}
				#endregion
			}
			else
			{
				#region if it is an integer value
				// A number is also reported when it equals the stored text but the parameter was
				// off, so switching back on is always saved.
				if((prvCurrentValue != TempValue) || (pubDisable))
				{
					pubDisable     = false;
					prvCurrentValue = TempValue;
					if(pubReal) pubOnChangeValue(pubSectnCount,pubParamCount,prvCurrentValue,false);
				}
				#endregion
			}
		}
		public override object GetValue(object component)
		{
			// The grid shows the disable word while off, otherwise the number text.
			if(pubDisable)
				return pubDisableString;
			else
				return prvCurrentValue;
		}
	}
	//================================================================================================
	public class OffOnIntegerDropDownEditor : UITypeEditor
	{
		public OffOnIntegerDropDownEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context,
												IServiceProvider provider,
												object value) 
		{
			System.Windows.Forms.Design.IWindowsFormsEditorService svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
																   provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			bool    EnableDisable,disable;
			int     Maximum,Minimum,Default;
			bool    IsHex;
			string  EditedValue;
			ExtendedInteger TempExtInt;

			if (svc == null){
				return null;} 
			else
			{
				EnableDisable      = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubEnableDisable;
				disable      = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubDisable;
				Maximum      = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubMaximumValue;
				Minimum      = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubMinimumValue;
				Default      = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubDefaultValue;
				IsHex        = ((OffOnIntegerParameterDescriptor) context.PropertyDescriptor).pubIsHexadecimal;

				// While off, the incoming value is the disable word, which cannot be parsed as a
				// number, so the control starts from the default when it lies in range, else from
				// the minimum.
				if(disable)
				{	if((Default >= Minimum) && (Default <= Maximum))
						EditedValue = Default.ToString();
					else EditedValue = Minimum.ToString();}
				else EditedValue = value.ToString();
				
				
				TempExtInt   = new ExtendedInteger(EditedValue,Maximum,Minimum,IsHex,EnableDisable,disable);
			try
			{			
				svc.DropDownControl(TempExtInt);
				// Returns "off" or a number string, which SetValue then sorts into the two cases.
				return TempExtInt.pubGetCurrentValue();
			}
			finally
			{
				if(TempExtInt!=null) TempExtInt.Dispose();
			}
		}
	}
	}
	
	/// <summary>
	/// Drop-down control for OffOnIntegerParameterDescriptor: a NumericUpDown limited to the range,
	/// plus an "off" check box only when enable and disable are allowed.
	/// </summary>
	public class ExtendedInteger : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown prvNumericUpDown;
		private System.Windows.Forms.CheckBox prvDisableCheckBox;

		private string prvCurrentValue;
		private int prvMaximumValue;
		private int prvMinimumValue;
		private bool prvIsHexadecimal;
		private bool prvEnableDisable;
		private bool prvDisable;
	
		public object pubGetCurrentValue() 
		{
			// Always answers the word "off", whichever disable word the descriptor held before.
			if(prvDisable)
				return "off";
			else
			{
				// A hexadecimal number is answered in hex, as the descriptor holds it.
				prvCurrentValue = prvIsHexadecimal ? ((int) prvNumericUpDown.Value).ToString("x") : prvNumericUpDown.Value.ToString();
				return prvCurrentValue;
			}
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// prvEnableDisable, the limits and the hex flag must be set before InitializeComponent,
		/// which reads them to decide the layout and whether the check box exists.
		/// </summary>
		public ExtendedInteger(string parCurrentValue,int parMaximumValue,int parMinimumValue
							 ,bool   parIsHexadecimal ,bool parEnableDisable               , bool parDisable)
		{
			prvCurrentValue    = parCurrentValue;
			prvEnableDisable   = parEnableDisable;
			prvMaximumValue    = parMaximumValue;
			prvMinimumValue    = parMinimumValue;
			prvIsHexadecimal   = parIsHexadecimal;
			InitializeComponent();

			// The value is set again here, read as InitializeComponent reads it, hex included.
			prvNumericUpDown.Value = int.Parse(parCurrentValue,parIsHexadecimal ? System.Globalization.NumberStyles.HexNumber : System.Globalization.NumberStyles.Integer);
			// The check box is only touched in this branch because it is created only when
			// prvEnableDisable is set; without it the control can never be disabled.
			if(prvEnableDisable)
			{
				prvDisable = parDisable;
				if(prvDisable)
				{
					prvNumericUpDown.Enabled = false;
					// Checking the box also raises CheckedChanged, which sets prvDisable again to
					// the same value.
					prvDisableCheckBox.Checked = true;
				}
				else
				{
					prvNumericUpDown.Enabled = true;
					prvDisableCheckBox.Checked = false;
				}
			}
			else prvDisable = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Uses a height of 52 with the check box and 28 without, and sets the NumericUpDown limits
		/// before its value.
		/// </summary>
		private void InitializeComponent()
		{
			this.prvNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.SuspendLayout();
			if(prvEnableDisable)
			{
				this.prvDisableCheckBox = new System.Windows.Forms.CheckBox();
				this.prvDisableCheckBox.Location = new System.Drawing.Point(38, 28);
				this.prvDisableCheckBox.Name = "prvDisableCheckBox";
				this.prvDisableCheckBox.TabIndex = 1;
				this.prvDisableCheckBox.Text = "off";
				this.prvDisableCheckBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
				this.Controls.Add(this.prvDisableCheckBox);
				this.Size = new System.Drawing.Size(70, 52);
			}
			else this.Size = new System.Drawing.Size(70,28);
			// 
			// prvNumericUpDown
			// 
			this.prvNumericUpDown.Location = new System.Drawing.Point(0, 0);
			this.prvNumericUpDown.Name = "prvNumericUpDown";
			this.prvNumericUpDown.Size = new System.Drawing.Size(this.Width, 20);
			this.prvNumericUpDown.Dock = System.Windows.Forms.DockStyle.Top;
			this.prvNumericUpDown.TabIndex = 0;
			this.prvNumericUpDown.Maximum = prvMaximumValue;
			this.prvNumericUpDown.Minimum = prvMinimumValue;
			if(prvIsHexadecimal)
			{
				this.prvNumericUpDown.Hexadecimal = true;
				this.prvNumericUpDown.Value = int.Parse(prvCurrentValue,System.Globalization.NumberStyles.HexNumber);
			}
			else 
				this.prvNumericUpDown.Value = int.Parse(prvCurrentValue,System.Globalization.NumberStyles.Integer);

			this.Controls.Add(this.prvNumericUpDown);
			this.Name = "ExtendedInteger";
			this.ResumeLayout(false);
		}
		#endregion
	
		/// <summary>
		/// Greys out the number while "off" is checked, and pubGetCurrentValue follows prvDisable.
		/// </summary>
		private void checkBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if(prvDisableCheckBox.Checked)
			{
				prvNumericUpDown.Enabled = false;
				prvDisable = true;
			}
			else
			{
				prvNumericUpDown.Enabled = true;
				prvDisable = false;
			}
		}
	}
}
