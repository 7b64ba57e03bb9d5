/*
 * Holds an integer parameter that a property grid edits through a numeric drop-down, shown and
 * saved in decimal or hexadecimal. The descriptor stores the value and its limits, and
 * IntegerDropDownEditor reads those limits back from the grid context's property descriptor when
 * it opens. An edited value is clamped to the limits before it is reported through
 * pubOnChangeValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace ConfigPlugin
{
	public class IntParameterDescriptor : BaseParameterDescriptor
	{
		private int prvCurrentValue=0,prvDefaultValue=0;

		public bool pubIsHexadecimal = false;
		public int pubMaximumValue=0,pubMinimumValue=0;

		public override void pubSetCurrentValue(string parParamValue)
		{
			// int.Parse throws on text that is not a number; nothing here catches it.
			if(pubIsHexadecimal)
				prvCurrentValue = int.Parse(parParamValue,System.Globalization.NumberStyles.HexNumber);
			else prvCurrentValue = int.Parse(parParamValue);
		}
		public override void pubSetDefault(string parParamValue)
		{
			// Parses as decimal; equal to the stored default, the call leaves the current value
			// untouched.
			int temp_value = int.Parse(parParamValue);
			if(temp_value == prvDefaultValue) return;
			prvCurrentValue = temp_value;
			prvDefaultValue = temp_value;
		}

		public IntParameterDescriptor(string parParamAlias,string parParamCurValue,string parParamDefault, 
									   string parMaximumValue,string parMinimumValue,
									   bool parIsHexadecimal):base(parParamAlias)
		{
			// Any parse failure, missing text included, widens the limit to the full int range.
			// The limits and the default are read as decimal even when parIsHexadecimal is set.
			try{pubMaximumValue = int.Parse(parMaximumValue,System.Globalization.NumberStyles.Integer);}
			catch(Exception){pubMaximumValue = int.MaxValue;}
					
			try{pubMinimumValue = int.Parse(parMinimumValue,System.Globalization.NumberStyles.Integer);}
			catch(Exception){pubMinimumValue = int.MinValue;}

			try{prvDefaultValue = int.Parse(parParamDefault,System.Globalization.NumberStyles.Integer);}
			catch(Exception){prvCurrentValue = prvDefaultValue;}

			try
			{
				if(parIsHexadecimal)
					prvCurrentValue = int.Parse(parParamCurValue,System.Globalization.NumberStyles.HexNumber);
				else
					prvCurrentValue = int.Parse(parParamCurValue,System.Globalization.NumberStyles.Integer);
			}
			catch(Exception){prvCurrentValue = prvDefaultValue;}
			
			pubIsHexadecimal = parIsHexadecimal;
			prvAttributeArray.Add(new EditorAttribute(typeof(IntegerDropDownEditor),typeof(UITypeEditor)));
		}
		public override object GetValue(object component)
		{
			if(pubIsHexadecimal)
				return prvCurrentValue.ToString("X");
			else
				return prvCurrentValue.ToString();
		}
		public override void SetValue(object component,object value)
		{			  
			int TempValue = prvCurrentValue;
			
			try
			{
				// In hex mode a string is read as hex; anything else, such as the Int32 the
				// drop-down returns, goes through Convert.ToInt32.
				if((pubIsHexadecimal)&&(value.GetType()==typeof(System.String)))
					TempValue = int.Parse((String)value,System.Globalization.NumberStyles.HexNumber);
				else
					TempValue = Convert.ToInt32(value);
			}
			catch(Exception) { }

			if (prvCurrentValue != TempValue)
			{
				// Clamping follows the change test, so with a maximum of 100 and current 100, an
				// entry of 150 is clamped back to 100 and still reported.
				if (TempValue > pubMaximumValue) TempValue = pubMaximumValue;
				if (TempValue < pubMinimumValue) TempValue = pubMinimumValue;
				prvCurrentValue = TempValue;
				if(pubIsHexadecimal)
				    { if(pubReal) pubOnChangeValue(pubSectnCount,pubParamCount,prvCurrentValue.ToString("x"),false);}
				 else
				 if(pubReal) pubOnChangeValue(pubSectnCount,pubParamCount,prvCurrentValue.ToString(),false);
			}
		}
	}
	//=================================================================
	public class IntegerDropDownEditor : UITypeEditor
	{
		public IntegerDropDownEditor()
		{			
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Returns null without a dropdown service; otherwise the NumericUpDown's value as Int32
		/// after the drop-down closes.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context,
												IServiceProvider provider,
												object value) 
		{
			System.Windows.Forms.Design.IWindowsFormsEditorService svc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
																   provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			NumericUpDown myNumericUpDown;
			int Maximum,Minimum;
			bool IsHex;

			if (svc == null){
				return null;} 
			else
			{
			myNumericUpDown = new NumericUpDown();
						try
						{
							Maximum = ((IntParameterDescriptor) context.PropertyDescriptor).pubMaximumValue;
							Minimum = ((IntParameterDescriptor) context.PropertyDescriptor).pubMinimumValue;
							IsHex   = ((IntParameterDescriptor) context.PropertyDescriptor).pubIsHexadecimal;
							// Limits are set before Value so the NumericUpDown checks the value
							// against the parameter's range; a value outside it makes the Value
							// setter throw.
							myNumericUpDown.Maximum = Maximum;
							myNumericUpDown.Minimum = Minimum;
							if(IsHex)
							{
								myNumericUpDown.Hexadecimal = true;
								myNumericUpDown.Value = int.Parse(value.ToString(),System.Globalization.NumberStyles.HexNumber);
							}
							else
								myNumericUpDown.Value = int.Parse(value.ToString(),System.Globalization.NumberStyles.Integer);
							svc.DropDownControl(myNumericUpDown);
							return Convert.ToInt32(myNumericUpDown.Value);
						}
						finally
						{
							// The control is disposed on every path, including when parsing the
							// incoming value throws.
							if(myNumericUpDown!=null) myNumericUpDown.Dispose();
						}
				}
		}
	}
}
