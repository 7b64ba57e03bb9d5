using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

using CommonTypes;
using CSharpUtils;

namespace ConfigPlugin
{
    /// <summary>
    /// Hosts a property grid for the configuration; pubStart must run before any descriptor or
    /// editor formats a number, since they all read pubNumberFormatInfo.
    /// </summary>
    public class CConfigControl : System.Windows.Forms.UserControl
    {
        #region Vars

        /// <summary>
        /// Shared by every descriptor and editor in the plugin, so it stays null until pubStart has
        /// run once.
        /// </summary>
        public static NumberFormatInfo pubNumberFormatInfo;

        private System.Windows.Forms.PropertyGrid prvConfigTree;
        private System.ComponentModel.Container components = null;

        CConfigParams prvConfigParams;
        ArrayList prvOwnerList;
        ArrayList prvGlobalObjectList;
        CReleaseHelper prvReleaseHelper;
        bool prvControlCreated;

        #endregion Vars

        #region Properties

		#endregion Properties

		#region Overriden methods		

        public CConfigControl(CConfigParams parConfigParams, ArrayList parOwnerList, ArrayList parGlobalObjectList, CReleaseHelper parReleaseHelper)
        {
            prvControlCreated = false;
            prvConfigParams = parConfigParams;
            prvGlobalObjectList = parGlobalObjectList;
            prvOwnerList = parOwnerList;
            prvReleaseHelper = parReleaseHelper;

            InitializeComponent();

            prvControlCreated = true;
        }

		/// <summary>
		/// Returns false only when a time zone parameter is present and cannot be applied; with no
		/// global object list the time zone is skipped entirely.
		/// </summary>
		public bool pubStart(bool parRealLoad)
		{
            bool parameterFound;
            string paramValue;

            //number format:
            pubNumberFormatInfo = (NumberFormatInfo) CultureInfo.InvariantCulture.NumberFormat.Clone();
            // Keeps "." as the separator whatever the user's locale, so values such as "3.5" parse
            // the same on every machine.
            pubNumberFormatInfo.NumberDecimalSeparator = ".";

            //global objects
            if (prvGlobalObjectList != null)
            {
                parameterFound = prvConfigParams.pubGetParamValue("timezone", false, out paramValue);
                if (parameterFound == true)
                {
                    bool res = false;
                    try
                    {
                        // The first call passes true and the second false, and the second runs
                        // only if the first succeeded; any exception or false result makes start
                        // fail.
                        res = CGlobalministManager.pubSetTimeZoneValue(paramValue.ToString(), true);
                        if (res == true) res = CGlobalministManager.pubSetTimeZoneValue(paramValue.ToString(), false);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    if (res == false) return false;
                }
            }

			return true;
		}

        #region Properties

        public void pubOnChangeParamAccess(BaseParameterDescriptor parParamAccess, int parSectnIndex, int parParamIndex)
        {
        }

        #endregion

        #endregion Overriden methods

        #region Methods

        public void pubUpdateValues(CConfigParams parConfigParams)
        {
            
        }

        public void pubGetConfigResults(ref string parResult)
        {
            
        }

        #endregion

        #region Private stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.prvConfigTree = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // prvConfigTree
            // 
            this.prvConfigTree.CommandsVisibleIfAvailable = true;
            this.prvConfigTree.LargeButtons = false;
            this.prvConfigTree.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.prvConfigTree.Location = new System.Drawing.Point(0, 0);
            this.prvConfigTree.Name = "prvConfigTree";
            this.prvConfigTree.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.prvConfigTree.Size = new System.Drawing.Size(736, 168);
            this.prvConfigTree.TabIndex = 2;
            this.prvConfigTree.Text = "propertyGrid1";
            this.prvConfigTree.ViewBackColor = System.Drawing.SystemColors.Control;
            this.prvConfigTree.ViewForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // CConfigControl
            // 
            this.Controls.Add(this.prvConfigTree);
            this.Name = "CConfigControl";
            this.ResumeLayout(false);

        }
        #endregion

        #endregion Private stuff
    }
}
