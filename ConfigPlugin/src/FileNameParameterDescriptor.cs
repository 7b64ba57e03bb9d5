/*
 * Gives a parameter the standard file-name picker as its property-grid editor, with no value
 * handling of its own.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace ConfigPlugin
{
	public class FileNameParameterDescriptor:BaseParameterDescriptor
	{	
		public FileNameParameterDescriptor(string parParamAlias):base(parParamAlias)
		{			
			prvAttributeArray.Add(new EditorAttribute(typeof(FileNameEditor),typeof(UITypeEditor)));
		}
	}
}
