/*
 * Gives a parameter the standard folder picker as its property-grid editor, with no value handling
 * of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace ConfigPlugin
{
	public class FolderNameParameterDescriptor:BaseParameterDescriptor
	{
		public FolderNameParameterDescriptor(string parParamAlias):base(parParamAlias)
		{			
			prvAttributeArray.Add(new EditorAttribute(typeof(FolderNameEditor),typeof(UITypeEditor)));
		}
	}
}
