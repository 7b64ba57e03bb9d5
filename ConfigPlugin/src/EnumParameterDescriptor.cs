/*
 * Builds an enum type at run time for each choice parameter, so a property grid shows its allowed
 * values as a drop-down list. CreateEnumBuilder must run once before any descriptor is
 * constructed, because every constructor defines its type in the static module that call creates.
 * The descriptor keeps the chosen entry as an index into the list of possible values. On an edit
 * it reports the value text, not the alias, through pubOnChangeValue.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System.Reflection.Emit;

namespace ConfigPlugin
{
	public class EnumParameterDescriptor : BaseParameterDescriptor
	{	
		/// <summary>
		/// Shared by all descriptors; every generated enum type lives in this one module.
		/// </summary>
		static AssemblyBuilder prvAssemblyBuilder;
		static ModuleBuilder prvModuleBuilder;
		/// <summary>
		/// Only ever increases, giving each generated type a distinct suffix, such as "Mode_0" and
		/// then "Mode_1".
		/// </summary>
		static int prvEnumCount = 0;
		EnumBuilder prvEnumBuilder ;
		
		Type prvEnumType;

		/// <summary>
		/// Both hold indexes into prvPossibleValues, and both start at entry 0 when nothing
		/// matches.
		/// </summary>
		int    prvCurrentValue = 0,prvDefaultValue=0;
		ArrayList prvPossibleValues,prvPossibleValuesAliases;

		public override void pubSetCurrentValue(string parParamValue)
		{
			// The match ignores case, and the loop does not stop at a hit, so with duplicate
			// values the last one wins; text that matches nothing leaves the current index
			// unchanged.
			string TempValue = parParamValue.ToLower();
			for(int i=0;i<prvPossibleValues.Count;i++)
			{
				string TempStr = ((string) prvPossibleValues[i]).ToLower();
				if(TempStr == TempValue)
					prvCurrentValue = i;
			}
		}
		public override void pubSetDefault(string parParamValue)
		{
			int Temp_value = prvDefaultValue;
			string Temp_DefValue = parParamValue.ToLower();
			for(int i=0;i<prvPossibleValues.Count;i++)
			{
				string TempStr = ((String) prvPossibleValues[i]).ToLower();
				if(TempStr == Temp_DefValue)
					Temp_value = i;
			}
			// A value that matches nothing keeps Temp_value equal to the old default and so also
			// returns here; otherwise both indexes move, e.g. default 0 set to the text at entry 2
			// makes current and default 2.
			if(Temp_value == prvDefaultValue) return; // no change
			prvCurrentValue     = Temp_value;
			prvDefaultValue    = Temp_value;
		}
		
		public static void CreateEnumBuilder()
		{						
			AssemblyName  assemblyName  = new AssemblyName();
			assemblyName.Name           = "TempAssembly";
			
			// Create a dynamic assembly in the current application domain,
			// and allow it to be executed.
			prvAssemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
			prvModuleBuilder = prvAssemblyBuilder.DefineDynamicModule("TempModule");						
		}

		/// <summary>
		/// parPossibleValuesAliases must have at least as many entries as parPossibleValues, since
		/// entry i of the aliases names the literal with value i.
		/// </summary>
		public EnumParameterDescriptor(string parParamAlias,string parParamCurValue,string parParamDefault,
										ArrayList parPossibleValues,ArrayList parPossibleValuesAliases):base(parParamAlias)
		{			
			// Each enum type is named after the alias and numbered, so two descriptors with the
			// same alias do not clash in the shared module.
			prvEnumBuilder = prvModuleBuilder.DefineEnum(parParamAlias + "_" + prvEnumCount++,System.Reflection.TypeAttributes.Public,typeof(Int32));
			prvPossibleValues = parPossibleValues;prvPossibleValuesAliases=parPossibleValuesAliases;
			
			string TempValue  = parParamDefault.ToLower();
			string TempCurVal = parParamCurValue.ToLower();
			for(int i=0;i<prvPossibleValues.Count;i++)
			{
				prvEnumBuilder.DefineLiteral((string)parPossibleValuesAliases[i],i);
				string TempStr = ((string) prvPossibleValues[i]).ToLower();
				if(TempStr == TempValue)   prvDefaultValue = i;
				if(TempStr == TempCurVal)  prvCurrentValue = i;
			}

			// CreateType is called only after every literal is defined; the finished type serves
			// as both ComponentType and PropertyType.
			prvEnumType = prvEnumBuilder.CreateType();
		}
		public override Type ComponentType
		{get{return prvEnumType;}}
		public override object GetValue(object component)
		{
			// Returns the plain index, which equals the numeric value of the matching enum
			// literal.
			return prvCurrentValue;
		}
		public override Type PropertyType
		{get{return prvEnumType;}}
		public override void SetValue(object component,object value) 
		{	
			// The grid hands back the enum value; the Int32 cast takes its position, which also
			// indexes prvPossibleValues.
			if (prvCurrentValue != (Int32) value) 
			{
				prvCurrentValue = (Int32) value;
				if(pubReal) pubOnChangeValue(pubSectnCount,pubParamCount,(string) prvPossibleValues[prvCurrentValue],false);
			}
		}
	}
}
