/*
 * Holds the configuration control's collaborators and prepares shared state at start. The
 * constructor chains to the parameterless constructor and stores the parameters, owner list,
 * global object list and release helper. pubStart then builds the number format that the parameter
 * descriptors and track bar use for parsing and display. It also applies a "timezone" parameter
 * through CGlobalSettingsManager when a global object list was given. The remaining methods have
 * empty bodies.
 */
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
    public partial class CConfigControl : System.Windows.Forms.UserControl
    {
        #region Vars

        private System.Windows.Forms.PropertyGrid prvConfigTree;

        CConfigParams prvConfigParams;
        ArrayList prvOwnerList;
        ArrayList prvGlobalObjectList;
        CReleaseHelper prvReleaseHelper;
        bool prvControlCreated;

        #endregion Vars

        #region Properties

		#endregion Properties

		#region Overriden methods		

        public CConfigControl(CConfigParams parConfigParams, ArrayList parOwnerList, ArrayList parGlobalObjectList, CReleaseHelper parReleaseHelper) : this()
        {
            prvControlCreated = false;
            prvConfigParams = parConfigParams;
            prvGlobalObjectList = parGlobalObjectList;
            prvOwnerList = parOwnerList;
            prvReleaseHelper = parReleaseHelper;

            // The flag turns true only once every collaborator is stored.
            prvControlCreated = true;
        }

		public bool pubStart(bool parRealLoad)
		{
            bool parameterFound;
            string paramValue;

            //number format:
            pubNumberFormatInfo = (NumberFormatInfo) CultureInfo.InvariantCulture.NumberFormat.Clone();
            // The invariant format is cloned first because the shared instance is read-only; with
            // '.' fixed, "2.5" parses the same under any machine culture.
            pubNumberFormatInfo.NumberDecimalSeparator = ".";

            //global objects
            if (prvGlobalObjectList != null)
            {
                // Skipped when no global object list was passed; a missing parameter leaves
                // pubStart returning true.
                parameterFound = prvConfigParams.pubGetParamValue("timezone", false, out paramValue);
                if (parameterFound == true)
                {
                    bool res = false;
                    try
                    {
                        res = CGlobalSettingsManager.pubSetTimeZoneValue(paramValue, true);
                        // The second call runs only when the first returned true; a false result
                        // or any exception makes pubStart return false.
                        if (res == true) res = CGlobalSettingsManager.pubSetTimeZoneValue(paramValue, false);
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

    }
}
