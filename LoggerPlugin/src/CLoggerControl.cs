/*
 * Shows a logger's lines as VU meters grouped by channel, either stacked in one panel or spread
 * over one tab page per channel, and can switch to a view of the logger's model and version
 * labels. The host supplies an ICommon for counts, VU scale and versions, an IReflectionControl
 * for per-line values, and optionally an ILoggerConfig. Meters are built from these and then
 * updated by the IReflectionEvent handlers, which look meters up by channel and line index. Edits
 * a user makes on a meter (trigger level, mode, name) go back out through ILoggerConfig under a
 * group named from the meter's global line number. prvIsValid keeps the meters in step with the
 * cached counts, refetching them when the host's total line count changes. The expected order is
 * the constructor, the interface setters, then pubInitializeControl; each Settings menu click
 * saves the chosen view to LoggerPluginConfig.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VuMeterLibrary;

namespace LoggerPlugin
{
	public class CLoggerControl : System.Windows.Forms.UserControl, 
                                  LoggerPluginTypes.IReflectionEvent, 
                                  LoggerPluginTypes.ILoggerPluginControl,
                                  ConfigPluginTypes.IConfigPluginControl
	{
		/// <summary>
		/// Static, so it is shared by every instance; each constructor sets its decimal separator
		/// to ".".
		/// </summary>
		public static System.Globalization.NumberFormatInfo pubNumberFormatInfo = new System.Globalization.NumberFormatInfo();

		private System.Windows.Forms.Panel prvSinglePagePanel;

		/// <summary>
		/// Holds the persisted view and meters-view modes; pubInitializeControl applies them and
		/// each menu click writes the new choice back.
		/// </summary>
		public  LoggerPluginConfig prvLoggerPluginConfig;

		/// <summary>
		/// Total number of meters made by the last prvInitializeVuMeters, summed over all channels;
		/// prvSetParameterValue only accepts line numbers in [0, this).
		/// </summary>
		private int prvBuiltLinesNumber= 0;

		/// <summary>
		/// The menu items stay null until prvInitializeMenuItems runs from pubInitializeControl.
		/// </summary>
		private System.Windows.Forms.MenuItem prvMenuItemSettings;
		private System.Windows.Forms.MenuItem prvMenuItemLinesInfo;
		private System.Windows.Forms.MenuItem prvMenuItemLoggerStatus;
		private System.Windows.Forms.MenuItem prvMenuItemSinglePageView;
		private System.Windows.Forms.MenuItem prvMenuItemMultiPageView;

		// LoggerPluginTypes.IreflectionControl interface
		LoggerPluginTypes.IReflectionControl prvIReflectionControl= null;
		
		// LoggerPluginTypes.ICommon interface
		LoggerPluginTypes.ICommon prvICommon= null;
		/// <summary>
		/// Set at most once, by the first call to pubSetLoggerConfigInterface while it is null.
		/// </summary>
		ConfigPluginTypes.ILoggerConfig prvILoggerConfig= null;
	
		// Cache of some interface parameters
		int prvWholeLinesNumber= -1;
		/// <summary>
		/// -1 means the counts have not been read from ICommon yet; prvIsICommonParametersValid
		/// treats -1 and 0 as invalid.
		/// </summary>
		int prvChannelsNumber= -1;
		/// <summary>
		/// One entry per channel; a value of -1 makes prvInitializeVuMeters skip that channel,
		/// leaving null entries in prvChannel, prvTabPage and prvStatusLabels.
		/// </summary>
		int[] prvLinesNumberPerChannel= null;

		// VU-Level settings
		float prvVuLevelMin= 0;
		/// <summary>
		/// Copied into each meter when it is built, so a later change here only reaches meters
		/// built afterwards.
		/// </summary>
		float prvVuLevelRange= 0;
		float prvGreenVuLevel= 0;
		float prvYellowVuLevel= 0;
		string prvVuLevelPrecision= null;

		// VU-meter
		VuChannel[] prvChannel= null;

		// View mode
		ViewModes           prvViewMode = ViewModes.undefinedView;
		/// <summary>
		/// Both modes start undefined so that the first switch from pubInitializeControl never
		/// matches the current mode and always runs.
		/// </summary>
		MetersViewModes     prvMetersViewMode = MetersViewModes.undefinedView;

		// Logger status items
		string  prvLoggerModel= null;
		/// <summary>
		/// Stay null until prvGetCommonParameters reads them; a version label is laid out and shown
		/// in the single panel only when its string is non-null.
		/// </summary>
		string  prvAppVersion= null;
		string  prvCmpVersion= null;
		string  prvDrvVersion= null;
		string  prvFrmVersion= null;
		string  prvHrdVersion= null;

		/// <summary>
		/// Created once with the control and reused across rebuilds; only their text and placement
		/// are set later.
		/// </summary>
		Label      prvLoggerModelLabel= new Label();
		Label      prvAppVersionLabel= new Label();
		Label      prvCmpVersionLabel= new Label();
		Label      prvDrvVersionLabel= new Label();
		Label      prvFrmVersionLabel= new Label();
		Label      prvHrdVersionLabel= new Label();
		/// <summary>
		/// Replaced and disposed on each meter rebuild.
		/// </summary>
		TabControl prvTabControl= null;
		TabPage[]  prvTabPage= null;
		/// <summary>
		/// One per channel, created by prvInitializeVuMeters and updated by pubChannelInfoEvent.
		/// </summary>
		Label[]    prvStatusLabels= null; 

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Re-entry guard for prvIsValid: while it is true a nested call returns false without
		/// touching the meters.
		/// </summary>
		bool prvIsValidInSide= false;

		/// <summary>
		/// Loads the saved settings before the designer layout is built, so the view modes are
		/// known when pubInitializeControl runs.
		/// </summary>
		public CLoggerControl()
		{
			pubNumberFormatInfo.NumberDecimalSeparator= ".";

			// Read last settings
			prvLoggerPluginConfig= (LoggerPluginConfig)LoggerPluginConfig.pubReadSettings();
			// When no settings could be read, defaults are created and saved at once, so the next
			// start finds a settings file.
			if(prvLoggerPluginConfig == null)
			{
				prvLoggerPluginConfig= new LoggerPluginConfig();
				prvLoggerPluginConfig.pubWriteSettings();
			}


			InitializeComponent();
		}
		
		/// <summary>
		/// Channel and line numbers index the arrays directly, so an out-of-range number throws
		/// IndexOutOfRangeException; the null checks only cover a missing channel, skipped line or
		/// meters not yet built.
		/// </summary>
		public void pubLevelEvent(LoggerPluginTypes.LevelEventArgs locEvent)
		{
			if(prvChannel == null)
				return;

			VuChannel locChannel= prvChannel[locEvent.pubChannelNumber];
			if(locChannel == null)
				return;
			VuMeter locVuMeter= locChannel.pubLevel[locEvent.pubLineNumber];
			if(locVuMeter == null)
				return;
			// Any non-zero pubEnableRecord counts as enabled, here and in every other place this
			// flag is read.
			locVuMeter.pubSetdBmLevel((float)locEvent.pubDBmLevel);
            locVuMeter.pubSetEnabledRecord(locEvent.pubEnableRecord == 0? false : true);
		}

    	/// <summary>
    	/// parLevelArray is a two-dimensional array with one row per update: column 0 is the line
    	/// index within the channel, column 1 the dBm level and column 2 the record flag. For
    	/// example, row {3, -12.5, 1} sets meter 3 to -12.5 dBm with recording enabled.
    	/// </summary>
    	public void pubLevelArrayEvent(int parChannelNumber, object parLevelArray)
		{
			int[] locIndexArray= new int[2];
			// The cast and GetLength run before the null check on prvChannel, so a value that is
			// not an array throws even when no meters exist.
			Array locArray= (Array)parLevelArray;
			int locElements= locArray.GetLength(0);
			if(prvChannel == null)
				return;

			VuChannel locChannel= prvChannel[parChannelNumber];
			if(locChannel == null)
				return;

			for(int i=0; i < locElements; i++)
			{
				locIndexArray[0]= i;
				locIndexArray[1]= 0;
				// GetValue returns a boxed value and unboxing needs the exact type, so column 0
				// must hold an int (and column 1 a double, column 2 an int) or an
				// InvalidCastException is thrown.
				VuMeter locVuMeter= locChannel.pubLevel[(int)locArray.GetValue(locIndexArray)];
				// A null meter ends the whole call, so the rows after it are not applied.
				if(locVuMeter == null)
					return;
				
				locIndexArray[1]= 1;
				double locLevel= (double)locArray.GetValue(locIndexArray);
				locVuMeter.pubSetdBmLevel((float)locLevel);

                locIndexArray[1] = 2;
                int locEnableRecord = (int)locArray.GetValue(locIndexArray);
                locVuMeter.pubSetEnabledRecord(locEnableRecord == 0 ? false : true);
			}
		}

		/// <summary>
		/// Sets the meter's trigger level directly from the event; nothing is written back to the
		/// configuration here.
		/// </summary>
		public void pubTrigerLevelEvent(LoggerPluginTypes.TrigerLevelEventArgs locEvent)
		{
			if(prvChannel == null)
				return;

			VuChannel locChannel= prvChannel[locEvent.pubChannelNumber];
			if(locChannel == null)
				return;
			VuMeter locVuMeter= locChannel.pubLevel[locEvent.pubLineNumber];
			if(locVuMeter == null)
				return;
			locVuMeter.pubSetTriggerLevel(locEvent.pubTrigerLevel);
		}

		public void pubVoxModeEvent(LoggerPluginTypes.VoxModeEventArgs locEvent)
		{
			if(prvChannel == null)
				return;

            VuChannel locChannel = prvChannel[locEvent.pubChannelNumber];
			if(locChannel == null)
				return;
			VuMeter locVuMeter= locChannel.pubLevel[locEvent.pubLineNumber];
			if(locVuMeter == null)
				return;
            // The mode text is collapsed to its short form, so "Continuous" arrives on the meter
            // as "CNT" and an unknown mode as an empty string.
            locVuMeter.pubSetLineMode(prvCollapseLineMode(locEvent.pubVoxMode));
		}

		/// <summary>
		/// Updates only the per-channel status label text; the label's visibility is left to the
		/// view switches.
		/// </summary>
		public void pubChannelInfoEvent(LoggerPluginTypes.ChannelInfoEventArgs locEvent)
		{
            if (prvStatusLabels == null)
                return;

            // The channel number is compared with the cached channel count, so events for channels
            // beyond it are ignored.
            if (locEvent.pubChannelNumber < prvChannelsNumber && prvStatusLabels != null)
            {
                if (prvStatusLabels[locEvent.pubChannelNumber] == null)
                    return;

                // The text is assigned only when it differs, so a repeated identical status does
                // not set the label again.
                if (prvStatusLabels[locEvent.pubChannelNumber].Text != "Device status: " + locEvent.pubChannelInfo)
                    prvStatusLabels[locEvent.pubChannelNumber].Text = "Device status: " + locEvent.pubChannelInfo;
            }
		}

    	public void pubAllocatedSpaceEvent(LoggerPluginTypes.AllocatedSpaceEventArgs locEvent)
		{
		}

		public void pubLocalPathEvent(LoggerPluginTypes.LocalPathEventArgs locEvent)
		{
		}

		public void pubLineNameEvent(LoggerPluginTypes.LineNameEventArgs locEvent)
		{
			if(prvChannel == null)
				return;

            VuChannel locChannel = prvChannel[locEvent.pubChannelNumber];
			if(locChannel == null)
				return;
			VuMeter locVuMeter= locChannel.pubLevel[locEvent.pubLineNumber];
			if(locVuMeter == null)
				return;
			locVuMeter.pubSetLineName(locEvent.pubLineName);
		}

		//
		// Realization of IReflectionEvent interface
		//
		public LoggerPluginTypes.IReflectionEvent pubGetIReflectionEventInterface()
		{
			// The control implements IReflectionEvent itself, so the host's events land on the
			// handlers above.
			return this;
		}

		//
		// Realization of ILoggerPluginControl interface
		//
		public void pubSetReflectionControlInterface(LoggerPluginTypes.IReflectionControl parReflectionControl)
		{
			// Used to read per-line values when meters are built and trigger levels when
			// configuration is refreshed.
			prvIReflectionControl= parReflectionControl;
		}

		public void pubSetCommonInterface(LoggerPluginTypes.ICommon parICommon)
		{
			// The parameters are cached at once; a null argument throws in prvGetCommonParameters,
			// which calls the interface without checking.
			prvICommon= parICommon;
			prvGetCommonParameters();
		}

		public void pubValidate()
		{
			// The result is discarded; the call is made for the rebuild that prvIsValid performs
			// when the meters no longer match the counts.
			prvIsValid();
		}
	
		// Easy function to convert fullsplled line mode to LoggerPlugin requared styles
		private string prvCollapseLineMode(string parLineMode)
		{
			// The input is lower-cased first, so every comparison below is against lower-case
			// text. Examples: "Continuous" gives "CNT", "disable" gives "OFF", "LoopStart" gives
			// "LPS", and anything unknown gives "". A null argument throws.
			string locLineMode = parLineMode.ToLower();

			if(locLineMode == "continuous" || locLineMode == "cnt")	return "CNT";
			else if(locLineMode == "vox")		            return "VOX";
			else if(locLineMode == "off"        || locLineMode == "disable")  		        return "OFF";
			else if(locLineMode == "loopstart"  || locLineMode == "lps" || locLineMode == "LPS")	return "LPS";
			else if(locLineMode == "external"   || locLineMode == "ext" || locLineMode == "EXT")	return "EXT";
			else if(locLineMode == "complex"    || locLineMode == "cmp" || locLineMode == "CMP")	return "CMP";
			else return "";
		}

		/// <summary>
		/// ICommon takes priority: prvGetCommonParameters also refreshes the config-based values
		/// when channels exist, so the second branch runs only when ICommon was never set. Any
		/// exception is swallowed.
		/// </summary>
		public void reloadConfig()
		{
			try
			{
				if (prvICommon != null)
					prvGetCommonParameters();
				else if (prvILoggerConfig != null)
					prvGetLoggerConfigParameters();
			}
			catch
			{
			}
		}

		private string prvExpandLineMode(string parLineMode)
		{
			// The reverse of prvCollapseLineMode, except that "OFF" maps to "disable", so
			// "disable" survives a collapse and expand round trip. The names returned are the ones
			// sent as the "Mode" parameter value.
			if(parLineMode == "CNT") return "continuous";
			else if(parLineMode == "VOX")		    return "vox";
			else if(parLineMode == "OFF")  		    return "disable";
			else if(parLineMode == "LPS")	return "loopstart";
			else if(parLineMode == "EXT")	return "external";
			else if(parLineMode == "CMP")	return "complex";
			// null marks an unknown short mode; prvLineModeEvent uses it to skip the write.
			return null;
		}
		
		/// <summary>
		/// Refreshes trigger level and the list of allowed modes on every built meter. Any
		/// exception escaping the loops, such as prvChannel still being null, ends in
		/// prvResetLoggerConfigInterface.
		/// </summary>
		private void prvGetLoggerConfigParameters()
		{
			try
			{			
				if(prvILoggerConfig != null)
				{
                    for (int ci = 0; ci < prvChannelsNumber; ci++)
                    {
                        // A channel reporting -1 lines has no meters to read the config for.
                        if (prvChannel[ci] == null)
                            continue;
                        // The loop bounds come from prvLinesNumberPerChannel, so the counts cached
                        // here must match the meters built from them.
                        VuMeter[] locVuMeter = prvChannel[ci].pubLevel;
                        int locLinesNumber = prvLinesNumberPerChannel[ci];
                        for (int i = 0; i < locLinesNumber; i++)
                        {
                            try
                            {
                                // A null prvIReflectionControl throws here and lands in the catch
                                // below, disabling the trigger for this line.
                                int locTriggerLevel = prvIReflectionControl.pubGetTrigerLevel(ci, i);
                                // Values below -1000 mean the line has no usable trigger: -1001
                                // disables the trigger while -1000 keeps it enabled.
                                if (locTriggerLevel < -1000)
                                    locVuMeter[i].pubEnableTriggerLevel(false);
                                else
                                {
                                    locVuMeter[i].pubEnableTriggerLevel(true);
                                    locVuMeter[i].pubEnableChangeTriggerLevel(true);
                                    // The stored level is left alone while the user is dragging
                                    // it, and rewritten only when it differs, so a refresh does
                                    // not undo an edit in progress.
                                    if (!locVuMeter[i].pubIsChangingTriggerLevel() &&
                                        locVuMeter[i].pubGetTriggerLevel() != locTriggerLevel)
                                        locVuMeter[i].pubSetTriggerLevel(locTriggerLevel);
                                }
                            }
                            catch
                            {
                                // A failed read leaves the meter with its trigger disabled rather
                                // than showing a stale value.
                                locVuMeter[i].pubEnableTriggerLevel(false);
                            }
                            // The same "Line"/"Mode" parameter info is requested for every line;
                            // its possible values are collapsed to short forms before being
                            // offered on the meter.
                            ConfigPluginTypes.Parameter_Info locPI = prvILoggerConfig.GetParameter_InfoByName("Line", "Mode"); 
                            if (locPI != null)
                            {
                                System.Collections.ArrayList locArrayList = locPI.pubParameterPossibleValue;
                                string[] locArray = new string[locArrayList.Count];

                                for (int j = 0; j < locArrayList.Count; j++)
                                    locArray[j] = prvCollapseLineMode(locArrayList[j].ToString());
                                locVuMeter[i].pubSetRecModes(locArray);
                            }
						}
					}
				}
				else
				{
					// Without a configuration interface the meters lose trigger editing and their
					// mode lists.
					prvResetLoggerConfigInterface();
				}
			}
			catch
			{
				prvResetLoggerConfigInterface();
			}
		}

		/// <summary>
		/// Lets the host check whether it still needs to call pubSetLoggerConfigInterface.
		/// </summary>
		public bool pubIfLoggerConfigInterfaceNull()
		{
			if(prvILoggerConfig == null)
				return true;
			return false;
		}

		/// <summary>
		/// Only the first interface is kept; later calls are ignored while one is set. Passing null
		/// while none is set leaves it null, and the refresh falls through to the reset branch.
		/// </summary>
		public void pubSetLoggerConfigInterface(ConfigPluginTypes.ILoggerConfig parILoggerConfig)
		{
			if(prvILoggerConfig == null)
			{
				prvILoggerConfig= parILoggerConfig;
				prvGetLoggerConfigParameters();
			}
		}

		public void pubCheckConfiguration()
		{
		}

		/// <summary>
		/// Builds the menu, meters and status labels and applies the saved view modes inside one
		/// SuspendLayout/ResumeLayout pair, so the panel is laid out once at the end.
		/// </summary>
		public void pubInitializeControl()
		{
            prvSinglePagePanel.SuspendLayout();
			// Order matters: the meters and the status labels must exist before the saved view
			// modes are applied, because the switch methods show or hide them. The menu items must
			// be created first of all, since the switches set their Checked state and a rebuild of
			// the meters reads the Lines Info item.
			prvInitializeMenuItems();
			// When the cached parameters are not valid yet, no meters are built here; a later
			// prvIsValid call builds them once ICommon reports usable counts.
			if(prvIsICommonParametersValid())
				prvInitializeVuMeters();
			// This also runs prvIsValid, which may build the meters when the check above skipped
			// them.
			prvInitializeLoggerStatusComponents();
	
			// The view mode is applied before the meters view mode, so the visibility of the
			// meters is settled before they are placed into a panel or tabs.
			prvSwitchViewMode(prvLoggerPluginConfig.pubViewMode);
			prvSwitchMetersViewMode(prvLoggerPluginConfig.pubMetersViewMode);
			prvSinglePagePanel.BackColor= System.Drawing.SystemColors.ControlText;
			prvSinglePagePanel.ForeColor= System.Drawing.SystemColors.ActiveCaptionText;
            prvSinglePagePanel.ResumeLayout();
		}

		/// <summary>
		/// Only the Settings item is returned; the four view items are its submenu. Before
		/// pubInitializeControl the array holds a null element.
		/// </summary>
		public MenuItem[] pubGetMenuItems()
		{
			return new MenuItem[]{prvMenuItemSettings};
		}

		/// <summary>
		/// Reads every cached value from ICommon. The total and channel counts are always replaced,
		/// but the per-channel counts, VU scale and version strings are only replaced when at least
		/// one channel is reported, so they keep earlier values otherwise.
		/// </summary>
		private void prvGetCommonParameters()
		{
			prvWholeLinesNumber= prvICommon.pubGetWholeLinesNumber();
			prvChannelsNumber= prvICommon.pubGetChannelsNumber();
			if(prvChannelsNumber > 0)
			{
				prvLinesNumberPerChannel= new int[prvChannelsNumber];
				for(int i=0; i < prvChannelsNumber; i++)
				{
					prvLinesNumberPerChannel[i]= prvICommon.pubGetLinesNumber(i);
				}

                prvVuLevelMin = prvICommon.pubGetVuLevelMin();
				prvVuLevelRange= prvICommon.pubGetVuLevelRange();
				prvGreenVuLevel= prvICommon.pubGetGreenVuLevel();
				prvYellowVuLevel= prvICommon.pubGetYellowVuLevel();
				prvVuLevelPrecision= prvICommon.pubGetVuLevelPrecision();

				prvLoggerModel= prvICommon.pubGetLoggerModel();
				prvAppVersion= prvICommon.pubGetAppVersion();
				prvCmpVersion= prvICommon.pubGetCmpVersion();
				prvDrvVersion= prvICommon.pubGetDrvVersion();
				prvFrmVersion= prvICommon.pubGetFrmVersion();
				prvHrdVersion= prvICommon.pubGetHrdVersion();
                // The configuration refresh runs after the counts are cached because it loops over
                // prvChannelsNumber and prvLinesNumberPerChannel.
                prvGetLoggerConfigParameters();
			}
		}

		/// <summary>
		/// True when the meters match the cached counts: one VuChannel slot per channel, and for
		/// each channel not marked -1 a meter array of exactly its line count. For counts {4, -1},
		/// channel 1 is skipped and a four-meter channel 0 makes i reach 2, returning true.
		/// </summary>
		private bool prvIsInit()
		{
			if(prvChannel != null)
				if(prvChannel.Length == prvChannelsNumber)
				{
					int i;
					for(i=0; i < prvChannelsNumber; i++)
					{
                        if(prvLinesNumberPerChannel[i] == -1)
                            continue;

                        if(prvChannel[i] == null)
                            break;
                        if (prvChannel[i].pubLevel == null)
                            break;
                        // Any mismatch breaks out early, so i stays below prvChannelsNumber and
                        // the result is false.
                        if (!(prvChannel[i].pubLevel.Length == prvLinesNumberPerChannel[i]))
						    break;
					}
					if(i == prvChannelsNumber)
						return true;
				}

			return false;
		}

		/// <summary>
		/// Returns true when the meters match the cached counts, rebuilding them first if needed,
		/// and false when the interfaces are missing, the counts are unusable or a call is already
		/// running.
		/// </summary>
		private bool prvIsValid()
		{
			// A nested call exits before SuspendLayout, so it needs no matching ResumeLayout.
			if (prvIsValidInSide)
            {
				return false;
            }

            // Every return below first clears prvIsValidInSide and resumes prvSinglePagePanel
            // layout, so the guard and the suspend count stay balanced. A new early exit must do
            // both.
            prvSinglePagePanel.SuspendLayout();
            prvIsValidInSide = true;
			if(prvIReflectionControl == null || prvICommon == null)
            {
                prvIsValidInSide = false;
                prvSinglePagePanel.ResumeLayout();
                return false;
            }
			
			// The counts are refetched only when the host's total differs from the cache or the
			// cache holds 0 or -1.
			if(!prvIsICommonParametersValid())
				prvGetCommonParameters();

			bool locIsInit= prvIsInit();
			// Validity is checked again because the refetch may still leave the counts unusable.
			// After a rebuild the new meters are placed into the current layout and shown only
			// when the lines view is selected.
			if(prvIsICommonParametersValid() && !locIsInit)
			{
				prvInitializeVuMeters();
               if (prvMenuItemLinesInfo.Checked) 
                {
                    if (prvMetersViewMode == MetersViewModes.SingleView)
                        prvShowSinglePageView();
                    else if (prvMetersViewMode == MetersViewModes.MultiView)
                        prvShowItemMultiPageView();
					prvShowVuMeters();
                }

                prvIsValidInSide = false;
                prvSinglePagePanel.ResumeLayout();
				return true;
			}
            else if (locIsInit)
            {
                // The meters already match, so nothing is rebuilt.
                prvIsValidInSide = false;
                prvSinglePagePanel.ResumeLayout();
                return true;
            }

            // Reached when the counts are still unusable after the refetch.
            prvIsValidInSide = false;
            prvSinglePagePanel.ResumeLayout();
            return false;
		}

		/// <summary>
		/// Asks the host for its total line count on every call, so a change on the host side makes
		/// the cache invalid. For example, with 8 cached and 12 reported it returns false, and
		/// prvIsValid refetches and rebuilds.
		/// </summary>
		private bool prvIsICommonParametersValid()
		{
            if (prvICommon == null)
                return false;

            return (prvICommon.pubGetWholeLinesNumber() == prvWholeLinesNumber) &&
                (prvWholeLinesNumber != 0) &&
                (prvChannelsNumber != 0) &&
                (prvWholeLinesNumber != -1) &&
                (prvChannelsNumber != -1);
		}

		/// <summary>
		/// Recreates the menu items; all start unchecked, and the view switches set the check
		/// marks.
		/// </summary>
		private void prvInitializeMenuItems()
		{
			prvMenuItemSettings = new System.Windows.Forms.MenuItem();
			prvMenuItemLinesInfo = new System.Windows.Forms.MenuItem();
			prvMenuItemLoggerStatus = new System.Windows.Forms.MenuItem();
			prvMenuItemSinglePageView = new System.Windows.Forms.MenuItem();
			prvMenuItemMultiPageView = new System.Windows.Forms.MenuItem();

			// The Settings item is a top-level entry the host places in its own menu; its four
			// children take indices 0 to 3.
			prvMenuItemSettings.Index = -1;
			prvMenuItemSettings.Text = "&Settings";
			prvMenuItemSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   prvMenuItemLinesInfo,
																						   prvMenuItemLoggerStatus,
																						   prvMenuItemSinglePageView,
																						   prvMenuItemMultiPageView});

			prvMenuItemLinesInfo.Index = 0;
			prvMenuItemLinesInfo.Text = "Lines Info";
			// Each click handler switches the view and then saves the choice.
			prvMenuItemLinesInfo.Click += new System.EventHandler(OnLinesInfo);
			prvMenuItemLinesInfo.Checked= false;

			prvMenuItemLoggerStatus.Index = 1;
			prvMenuItemLoggerStatus.Text = "Logger Status";
			prvMenuItemLoggerStatus.Click += new System.EventHandler(OnLoggerStatus);
			prvMenuItemLoggerStatus.Checked= false;

			prvMenuItemSinglePageView.Index = 2;
			prvMenuItemSinglePageView.Text = "Single Page View";
			prvMenuItemSinglePageView.Click += new System.EventHandler(OnSinglePageView);				
			prvMenuItemSinglePageView.Checked= false;

			prvMenuItemMultiPageView.Index = 3;
			prvMenuItemMultiPageView.Text = "Multi Page View";
			prvMenuItemMultiPageView.Click += new System.EventHandler(OnMultiPageView);
			prvMenuItemMultiPageView.Checked= false;
		}

		/// <summary>
		/// Creates the tab control, one tab page and status label per channel, and one VuMeter per
		/// line, with initial values read from IReflectionControl. The meters start hidden and are
		/// not yet parented; the view switches place them.
		/// </summary>
		private void  prvInitializeVuMeters()
		{
			int locTotalLines= 0;

            // The previous tab control is removed and prvSinglePagePanel is cleared before the
            // rebuild, so old meters are not left parented next to new ones; the old tabs and
            // meters are disposed.
            if (prvTabControl != null)
            {
                this.Controls.Remove(prvTabControl);
                prvTabControl.Dispose();
            }
		    if(prvChannel != null)
		    {
			    prvSinglePagePanel.Controls.Clear();
			    foreach (VuChannel locOldChannel in prvChannel)
				    if (locOldChannel != null)
					    foreach (VuMeter locOldMeter in locOldChannel.pubLevel)
						    locOldMeter.Dispose();
		    }
			// Sized by the cached channel count; channels marked -1 keep null entries.
			prvChannel= new VuChannel[prvChannelsNumber];
	
            // The tab control is created and added on every build, whichever meters view mode is
            // active.
            prvTabControl = new TabControl();
            prvTabControl.Dock = DockStyle.Fill;
            prvTabControl.Location = new Point(0, 0);
            prvTabControl.Margin = new Padding(0);
            prvTabControl.Multiline = true;
            prvTabControl.Name = "prvTabControl";
            prvTabControl.Padding = new Point(0, 0);
            prvTabControl.RightToLeft = RightToLeft.No;
            prvTabControl.SelectedIndex = 0;
            prvTabControl.Size = new Size(292, 182);
            prvTabControl.TabIndex = 0;
            this.Controls.Add(prvTabControl);
            
            prvTabPage = new TabPage[prvChannelsNumber];
            prvStatusLabels = new Label[prvChannelsNumber];

			for ( int j = 0; j < prvChannelsNumber; j++)
			{
			    int locLinesNumber = prvLinesNumberPerChannel[j];
                // A channel marked -1 gets no meters, tab page or status label.
                if (locLinesNumber == -1)
                    continue;
				VuMeter[]  locArray= new VuMeter[locLinesNumber];
				prvChannel[j] = new VuChannel();
				prvChannel[j].pubLinesNumber = locLinesNumber;
				prvChannel[j].pubLevel = locArray;
                prvStatusLabels[j] = new Label();
                prvStatusLabels[j].ForeColor = Color.White;
                prvStatusLabels[j].Location = new Point(4,25);
                prvStatusLabels[j].Name = "StatusLabel" + j.ToString();
                prvStatusLabels[j].Padding = new Padding(3);
                prvStatusLabels[j].Size = new Size(284,120);
                prvStatusLabels[j].TabIndex = 0;
                if (prvIReflectionControl != null)
                    prvStatusLabels[j].Text = "Device status: " + prvIReflectionControl.pubGetChannelInfo(j);
                else
                    prvStatusLabels[j].Text = "Device status: undefined";
                prvStatusLabels[j].Visible = false;

                prvTabPage[j] = new TabPage();
                prvTabPage[j].BackColor = Color.Black;
                prvTabPage[j].Location = new Point(4,25);
                prvTabPage[j].Name = "tabPage" + j.ToString();
                prvTabPage[j].Padding = new Padding(3);
                prvTabPage[j].Size = new Size(284,153);
                prvTabPage[j].TabIndex = 0;
                prvTabPage[j].Text = "Channel " + j.ToString();
                // The channel index stored in Tag is how tab_SizeChanged finds the page's channel.
                prvTabPage[j].Tag = j;
                prvTabPage[j].SizeChanged += new System.EventHandler(tab_SizeChanged);
                prvTabControl.Controls.Add(prvTabPage[j]);

				// locTotalLines numbers lines across all channels: counts {2, 3} give line numbers
				// 0 and 1 to channel 0 and 2 to 4 to channel 1, with default names "Line1" to
				// "Line5".
				for(int i=0; i < locLinesNumber; i++, locTotalLines++)
				{
                    string locName = "Line" + (locTotalLines + 1).ToString();
					string locLineMode = "disable";
					string locPath = "";
					int locLevel = 0;
					int locTriggerLevel = 0;
					float locDBmLevel = -30;
                    int locEnableRecord = 0;
		
					// The reads stop at the first one that throws, so values read before it are
					// kept and the rest keep the defaults above; with no reflection interface
					// every value is a default.
					try
					{
						locPath = prvIReflectionControl.pubGetLocalPath(locTotalLines);
						locName = prvIReflectionControl.pubGetLineName(j, i);
						locLineMode = prvIReflectionControl.pubGetVoxMode(j, i);
						locLevel = prvIReflectionControl.pubGetLevel(j, i);
						locTriggerLevel = prvIReflectionControl.pubGetTrigerLevel(j, i);
						locDBmLevel = (float)prvIReflectionControl.pubGetdBmLevel(j, i);
                        locEnableRecord = prvIReflectionControl.pubGetEnableRecord(j, i);
					}
					catch
					{}
		
					// Each new meter takes the VU scale cached from ICommon.
					locArray[i]= new VuMeter();
					locArray[i].pubSetLinePath(locPath);
					locArray[i].pubSetLineNumber(locTotalLines);
					locArray[i].pubSetLineName(locName);
					locArray[i].pubSetLineMode(prvCollapseLineMode(locLineMode));
					// The trigger is shown but cannot be changed until
					// prvGetLoggerConfigParameters enables editing for lines with a usable level.
					locArray[i].pubEnableTriggerLevel(true);
					locArray[i].pubEnableChangeTriggerLevel(false);
					locArray[i].pubSetTriggerLevel(locTriggerLevel);
					locArray[i].pubSetVuLevelMin(prvVuLevelMin);
					locArray[i].pubSetVuLevelRange(prvVuLevelRange);
					locArray[i].pubSetGreenVuLevel(prvGreenVuLevel);
					locArray[i].pubSetYellowVuLevel(prvYellowVuLevel);
					locArray[i].pubSetVuLevelPrecision(prvVuLevelPrecision);
					locArray[i].Visible= false;
					// User edits on the meter reach the three handlers below, which write them to
					// the configuration by global line number.
					locArray[i].pubTriggerLevelHandler+= new TriggerLevelHandlerI(prvDrawTriggerEvent);
					locArray[i].pubLineModeHandler+= new LineModeHandlerI(prvLineModeEvent);
                    locArray[i].pubLineNameHandler += new LineNameHandlerI(prvLineNameEvent);
					locArray[i].pubSetLevel(locLevel);
					locArray[i].pubSetdBmLevel(locDBmLevel);
                    locArray[i].pubSetEnabledRecord(locEnableRecord == 0 ? false : true);
				}
			}
            // Sets the upper bound that prvSetParameterValue checks line numbers against.
            prvBuiltLinesNumber = locTotalLines;
		}

		/// <summary>
		/// The float level is cast to int, which truncates toward zero, so -12.7 is sent as "-12".
		/// </summary>
		private void prvDrawTriggerEvent(int parLineNumber, float parLevel)
		{
			try
			{
				// A false return, when there is no configuration interface or the line is out of
				// range, is ignored without a message.
				prvSetParameterValue(parLineNumber, "VoxTriggerLevel", ((int)parLevel).ToString() );
    		}
			catch
			{
				// Only an exception from the configuration call shows this message.
				System.Windows.Forms.MessageBox.Show("Can't change the trigger level, please check if config server is running...");
			}
		}

		/// <summary>
		/// A null name is not written.
		/// </summary>
		private void prvLineNameEvent(int parLineNumber, string parLineName)
		{
			try
			{
                if (parLineName != null)
                    prvSetParameterValue(parLineNumber, "ChannelName", parLineName);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Can't change the line name, please check if config server is running...");
			}
		}
		
		/// <summary>
		/// The short mode from the meter is expanded before it is written, so "OFF" is sent as
		/// "disable"; an unknown mode is not written.
		/// </summary>
		private void prvLineModeEvent(int parLineNumber, string parLineMode)
		{
			try
			{
                string locLineMode = prvExpandLineMode(parLineMode);
                if (locLineMode != null)
                    prvSetParameterValue(parLineNumber, "Mode", locLineMode);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Can't change the line mode, please check if config server is running...");
			}
		}

		/// <summary>
		/// Turns off trigger editing and clears the mode lists on every built meter, using each
		/// channel's own stored line count.
		/// </summary>
		private void prvResetLoggerConfigInterface()
		{
			if(prvChannel == null)
				return;

            for (int ci = 0; ci < prvChannelsNumber; ci++)
            {
                if (prvChannel[ci] != null)
                {
                    VuMeter[] locVuMeter = prvChannel[ci].pubLevel;
                    int locLinesNumber = prvChannel[ci].pubLinesNumber;
                    // A channel without a meter array stops the whole reset, so the channels after
                    // it keep their state.
                    if (locVuMeter == null)
                        return;

                    for (int i = 0; i < locLinesNumber; i++)
                    {
                        locVuMeter[i].pubEnableChangeTriggerLevel(false);
                        locVuMeter[i].pubResetModes();
                    }
                }
            }
		}

		/// <summary>
		/// Writes one parameter for a global line number and returns the configuration's result, or
		/// false when there is no configuration interface or the line is outside the last build.
		/// </summary>
		private bool prvSetParameterValue(int parLineNumber, 
										  string parParameterName, 
										  string parParameterValue)
		{
			if(prvILoggerConfig != null)
			{
				if(parLineNumber >= 0 && parLineNumber < prvBuiltLinesNumber)
				{
					string locGroupName= "Line" + (parLineNumber + 1).ToString("D2");
					return prvILoggerConfig.SetParameterValue(locGroupName, 
															  parParameterName, 
															  parParameterValue);
				}
			}

			return false;
		}

		/// <summary>
		/// Lays out the version labels in one column; they start hidden and are added to the single
		/// panel by prvShowSinglePageView.
		/// </summary>
		private void prvInitializeLoggerStatusComponents()
		{
            // The labels are only configured once prvIsValid succeeds, and that call may itself
            // build the meters.
            if (!prvIsValid())
                return;
            
            int locXPosition = 20;
            int locYPosition = 20;
            int locXSize = 400;
            int locYSize = 25;
            // Only labels whose string was read get a position, so missing values leave no gap.
            // With all six present the rows sit at Y 20, 45, 70, 95, 120 and 145.
            if (prvLoggerModel != null)
            {
                prvLoggerModelLabel.ForeColor = System.Drawing.Color.White;
                prvLoggerModelLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvLoggerModelLabel.Name = "prvLoggerModelLabel";
                prvLoggerModelLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvLoggerModelLabel.TabIndex = 0;
                prvLoggerModelLabel.Text = "Logger Model: " + prvLoggerModel;
                prvLoggerModelLabel.Visible = false;
                locYPosition += locYSize;
            }

            if (prvAppVersion != null)
            {
                prvAppVersionLabel.ForeColor = System.Drawing.Color.White;
                prvAppVersionLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvAppVersionLabel.Name = "prvAppVersionLabel";
                prvAppVersionLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvAppVersionLabel.TabIndex = 0;
                prvAppVersionLabel.Text = "Service Version: " + prvAppVersion;
                prvAppVersionLabel.Visible = false;
                locYPosition += locYSize;
            }

            if (prvCmpVersion != null)
            {
                prvCmpVersionLabel.ForeColor = System.Drawing.Color.White;
                prvCmpVersionLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvCmpVersionLabel.Name = "prvCmpVersionLabel";
                prvCmpVersionLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvCmpVersionLabel.TabIndex = 0;
                prvCmpVersionLabel.Text = "Component Version: " + prvCmpVersion;
                prvCmpVersionLabel.Visible = false;
                locYPosition += locYSize;
            }

            if (prvDrvVersion != null)
            {
                prvDrvVersionLabel.ForeColor = System.Drawing.Color.White;
                prvDrvVersionLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvDrvVersionLabel.Name = "prvDrvVersionLabel";
                prvDrvVersionLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvDrvVersionLabel.TabIndex = 0;
                prvDrvVersionLabel.Text = "Driver Version: " + prvDrvVersion;
                prvDrvVersionLabel.Visible = false;
                locYPosition += locYSize;
            }

            if (prvFrmVersion != null)
            {
                prvFrmVersionLabel.ForeColor = System.Drawing.Color.White;
                prvFrmVersionLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvFrmVersionLabel.Name = "prvFrmVersionLabel";
                prvFrmVersionLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvFrmVersionLabel.TabIndex = 0;
                prvFrmVersionLabel.Text = "Firmware Version: " + prvFrmVersion;
                prvFrmVersionLabel.Visible = false;
                locYPosition += locYSize;
            }

            if (prvHrdVersion != null)
            {
                prvHrdVersionLabel.ForeColor = System.Drawing.Color.White;
                prvHrdVersionLabel.Location = new System.Drawing.Point(locXPosition, locYPosition);
                prvHrdVersionLabel.Name = "prvHrdVersionLabel";
                prvHrdVersionLabel.Size = new System.Drawing.Size(locXSize, locYSize);
                prvHrdVersionLabel.TabIndex = 0;
                prvHrdVersionLabel.Text = "Hardware Version: " + prvHrdVersion;
                prvHrdVersionLabel.Visible = false;
                locYPosition += locYSize;
            }
		}


		/// <summary>
		/// Sizes and positions every meter for the given client area in the current meters view
		/// mode. It first checks that every built channel has all its meters, and does nothing when
		/// one is missing.
		/// </summary>
		private void prvComputeInternalSizes(int x, int y)
		{
            for (int i = 0; i < prvChannelsNumber; i++)
            {
                VuChannel locChannel = prvChannel[i];
                if (locChannel == null) continue;
                int locLinesNumber = locChannel.pubLinesNumber;
                VuMeter[] locVuMeter = locChannel.pubLevel;
                if (locVuMeter == null)
                    return;

                for (int j = 0; j < locLinesNumber; j++)
                    if (locVuMeter[j] == null)
                        return;
            }
			Point locPoint;
			Size  locSize;
			switch(prvMetersViewMode)
			{
				case MetersViewModes.SingleView:
					locPoint= new Point(2, 2);
					// Single view stacks all lines in one column and shares the height by the
					// total line count. With y 152 and 8 lines, the height is 150 / 8 - 2 = 16
					// using integer division, and each row moves down 18 pixels.
					locSize= new Size(x - 4, (y - 2)/prvWholeLinesNumber - 2);

                    for (int i = 0; i < prvChannelsNumber; i++)
                    {
                        VuChannel locChannel = prvChannel[i];
                        if (locChannel == null)
                            continue;
                        int locLinesNumber = locChannel.pubLinesNumber;
                        VuMeter[] locVuMeter = locChannel.pubLevel;
                        if (locVuMeter == null)
                            return;
                        for (int j = 0; j < locLinesNumber; j++)
                        {
                            locVuMeter[j].Size = locSize;
                            locVuMeter[j].Location = locPoint;
                            locPoint.Y += locSize.Height + 2;
                        }
                    }
					break;
				case MetersViewModes.MultiView:
                    for (int i = 0; i < prvChannelsNumber; i++)
                    {
                        VuChannel locChannel = prvChannel[i];
                        // A channel whose count is 0 has a VuChannel but no meter to place.
                        if (locChannel == null || prvLinesNumberPerChannel[i] == 0)
                            continue;
                        // Each channel restarts at the top because it sits on its own tab page.
                        // With y 150 and 3 lines, the height is 148 / 3 - 2 = 47 and the step is
                        // 49.
                        locPoint = new Point(2, 2);
                        // In multi-page view each tab holds only its own channel, so the height is
                        // divided by that channel's line count instead of the total.
                        locSize = new Size(x - 4, (y-2)/prvLinesNumberPerChannel[i] - 2);
                        int locLinesNumber = locChannel.pubLinesNumber;
                        VuMeter[] locVuMeter = locChannel.pubLevel;
                        if (locVuMeter == null)
                            return;
                        for (int j = 0; j < locLinesNumber; j++)
                        {
                            locVuMeter[j].Size = locSize;
                            locVuMeter[j].Location = locPoint;
                            locPoint.Y += locSize.Height + 2;
                        }
                    }
					break;
				case MetersViewModes.undefinedView:
					break;
			}
		}

		/// <summary>
		/// Unchecks the old item and checks the new one whether or not the layout could be changed;
		/// the hide and show calls run only when prvIsValid succeeds, and each check may rebuild
		/// the meters first.
		/// </summary>
		private void prvSwitchMetersViewMode(MetersViewModes parViewMode)
		{
			if(prvMetersViewMode == parViewMode)
				return;

			switch(prvMetersViewMode)
			{
				case MetersViewModes.SingleView:
                    if (prvIsValid())
					    prvHideSinglePageView();
					prvMenuItemSinglePageView.Checked= false;
					break;
				case MetersViewModes.MultiView:
                    if (prvIsValid())
					    prvHideMultiPageView();
					prvMenuItemMultiPageView.Checked= false;
					break;
				case MetersViewModes.undefinedView:
					break;
			}

			// The new mode is stored before the show step because prvComputeInternalSizes reads
			// prvMetersViewMode.
			prvMetersViewMode= parViewMode;

			switch(prvMetersViewMode)
			{
				case MetersViewModes.SingleView:
                    if (prvIsValid())
					    prvShowSinglePageView();
					prvMenuItemSinglePageView.Checked= true;
					break;
				case MetersViewModes.MultiView:
                    if (prvIsValid())
					    prvShowItemMultiPageView();
					prvMenuItemMultiPageView.Checked= true;
					break;
				case MetersViewModes.undefinedView:
					break;
			}

		}
		/// <summary>
		/// Same pattern as the meters view switch: the menu check marks always follow the requested
		/// mode, and the meters or status labels change visibility only when prvIsValid succeeds.
		/// </summary>
		private void prvSwitchViewMode(ViewModes parViewMode)
		{
			if(prvViewMode == parViewMode)
				return;

			switch(prvViewMode)
			{
				case ViewModes.loggerStatusView:
                    if (prvIsValid())
					    prvHideLoggerStatus();
					prvMenuItemLoggerStatus.Checked= false;
					break;
				case ViewModes.vuMetersView:
                    if (prvIsValid())
					    prvHideVuMeters();
					prvMenuItemLinesInfo.Checked= false;
					break;
				case ViewModes.undefinedView:
					break;
			}

			prvViewMode= parViewMode;

			switch(prvViewMode)
			{
				case ViewModes.vuMetersView:
                    if (prvIsValid())
					    prvShowVuMeters();
					prvMenuItemLinesInfo.Checked= true;
					break;
				case ViewModes.loggerStatusView:
                    if (prvIsValid())
					    prvShowLoggerStatus();
					prvMenuItemLoggerStatus.Checked= true;
					break;
				case ViewModes.undefinedView:
					break;
			}
		}

		/// <summary>
		/// Visibility only; which container the meters sit in depends on the meters view mode.
		/// </summary>
		private void prvShowVuMeters()
		{
            for (int i = 0; i < prvChannelsNumber; i++)
            {
                VuChannel locChannel = prvChannel[i];
                if (locChannel == null)
                    continue;
                int locLinesNumber = locChannel.pubLinesNumber;
                VuMeter[] locVuMeter = locChannel.pubLevel;
                for (int j = 0; j < locLinesNumber; j++)
                    locVuMeter[j].Visible = true;
            }
  		}

		/// <summary>
		/// Mirror of prvShowVuMeters; channels marked -1 are skipped.
		/// </summary>
		private void prvHideVuMeters()
		{
            for (int i = 0; i < prvChannelsNumber; i++)
            {
                VuChannel locChannel = prvChannel[i];
                if (locChannel == null)
                    continue;
                int locLinesNumber = locChannel.pubLinesNumber;
                VuMeter[] locVuMeter = locChannel.pubLevel;
                for (int j = 0; j < locLinesNumber; j++)
                    locVuMeter[j].Visible = false;
            }
		}

		/// <summary>
		/// All six version labels are made visible, but only those added to the single panel can
		/// appear.
		/// </summary>
		private void prvShowLoggerStatus()
		{
                prvLoggerModelLabel.Visible = true;
                prvAppVersionLabel.Visible = true;
                prvCmpVersionLabel.Visible = true;
                prvDrvVersionLabel.Visible = true;
                prvFrmVersionLabel.Visible = true;
                prvHrdVersionLabel.Visible = true;
            // Reached only after prvIsValid succeeds, which means prvInitializeVuMeters has
            // created prvStatusLabels.
            for (int i = 0; i < prvChannelsNumber; i++)
                if (prvStatusLabels[i] != null)
                    prvStatusLabels[i].Visible = true;
		}

		private void prvHideLoggerStatus()
		{
                prvLoggerModelLabel.Visible = false;
                prvAppVersionLabel.Visible = false;
                prvCmpVersionLabel.Visible = false;
                prvDrvVersionLabel.Visible = false;
                prvFrmVersionLabel.Visible = false;
                prvHrdVersionLabel.Visible = false;
                for (int i = 0; i < prvChannelsNumber; i++)
                    if (prvStatusLabels[i] != null)
                        prvStatusLabels[i].Visible = false;
		}

		/// <summary>
		/// Hides the panel and detaches its meters and labels without disposing them, so a later
		/// show can add them again.
		/// </summary>
		private void prvHideSinglePageView()
		{
			prvSinglePagePanel.Visible= false;
			// Clearing also detaches the version labels, which prvShowSinglePageView adds back.
			prvSinglePagePanel.Controls.Clear();
		}

		/// <summary>
		/// Hides the tab control and detaches the meters and status labels from each page without
		/// disposing them.
		/// </summary>
		private void prvHideMultiPageView()
		{
            prvTabControl.Visible = false;
            for (int locChannelNumber=0; locChannelNumber < prvChannelsNumber; locChannelNumber++)
                if (prvTabPage[locChannelNumber] != null)
		            prvTabPage[locChannelNumber].Controls.Clear();
        }

		/// <summary>
		/// Sizes the meters for the panel before adding them, then adds the version labels that
		/// have values. The per-channel status labels are not added in this view.
		/// </summary>
		private void prvShowSinglePageView()
		{
			prvComputeInternalSizes(prvSinglePagePanel.Width, prvSinglePagePanel.Height);

            for (int i = 0; i < prvChannelsNumber; i++)
            {
                VuChannel locChannel = prvChannel[i];
                if (locChannel == null)
                    continue;
                int locLinesNumber = locChannel.pubLinesNumber;
                VuMeter[] locVuMeter = locChannel.pubLevel;
                for (int j = 0; j < locLinesNumber; j++)
                    prvSinglePagePanel.Controls.Add(locVuMeter[j]);
            }

			// Only labels with a read value were positioned, so only those are added.
			if(prvLoggerModel != null) prvSinglePagePanel.Controls.Add(prvLoggerModelLabel);
			if(prvAppVersion != null) prvSinglePagePanel.Controls.Add(prvAppVersionLabel);
			if(prvCmpVersion != null) prvSinglePagePanel.Controls.Add(prvCmpVersionLabel);
			if(prvDrvVersion != null) prvSinglePagePanel.Controls.Add(prvDrvVersionLabel);
			if(prvFrmVersion != null) prvSinglePagePanel.Controls.Add(prvFrmVersionLabel);
			if(prvHrdVersion != null) prvSinglePagePanel.Controls.Add(prvHrdVersionLabel);

            prvSinglePagePanel.Visible = true;
		}

		/// <summary>
		/// Adds each channel's meters and its status label to that channel's tab page.
		/// </summary>
		private void prvShowItemMultiPageView()
		{
            // The tab control's page area is used for all channels, which relies on the tabs sharing
            // one size within the tab control; the first channel may have no page.
            prvComputeInternalSizes(prvTabControl.DisplayRectangle.Width, prvTabControl.DisplayRectangle.Height);
            
            for (int i = 0; i < prvChannelsNumber; i++)
            {
                VuChannel locChannel = prvChannel[i];
                if (locChannel == null)
                    continue;
                int locLinesNumber = locChannel.pubLinesNumber;
                VuMeter[] locVuMeter = locChannel.pubLevel;
                TabPage locParentTabPage = prvTabPage[i];
                for (int j = 0; j < locLinesNumber; j++)
                {
                    locParentTabPage.Controls.Add(locVuMeter[j]);
                    // The status label's visibility follows the version labels, so it shows only
                    // while the logger status view is active; a channel with no lines never gets
                    // its label added.
                    if (prvLoggerModelLabel.Visible)
                        prvStatusLabels[i].Visible = true;
                    else
                        prvStatusLabels[i].Visible = false;
                    locParentTabPage.Controls.Add(prvStatusLabels[i]);
                }
            }

            prvTabControl.Visible = true;
		}

		/// <summary>
		/// The switch runs first, then the choice is saved so the next start opens in the same
		/// view.
		/// </summary>
		private void OnLinesInfo(object sender, System.EventArgs e)
		{
			prvSwitchViewMode(ViewModes.vuMetersView);
			prvLoggerPluginConfig.pubViewMode= ViewModes.vuMetersView;
			prvLoggerPluginConfig.pubWriteSettings();
		}

		private void OnLoggerStatus(object sender, System.EventArgs e)
		{
			prvSwitchViewMode(ViewModes.loggerStatusView);
			prvLoggerPluginConfig.pubViewMode= ViewModes.loggerStatusView;
			prvLoggerPluginConfig.pubWriteSettings();
		}

		// Menu item view
		private void OnSinglePageView(object sender, System.EventArgs e)
		{
			// The same switch-then-save order as the view handlers above.
			prvSwitchMetersViewMode(MetersViewModes.SingleView);
			prvLoggerPluginConfig.pubMetersViewMode= MetersViewModes.SingleView;
			prvLoggerPluginConfig.pubWriteSettings();
		}

		// Menu item view
		private void OnMultiPageView(object sender, System.EventArgs e)
		{
			prvSwitchMetersViewMode(MetersViewModes.MultiView);
			prvLoggerPluginConfig.pubMetersViewMode= MetersViewModes.MultiView;
			prvLoggerPluginConfig.pubWriteSettings();
		}

		/// <summary>
		/// Re-lays out the meters with the panel's new size, but only once the cached counts are
		/// valid and the meters match them.
		/// </summary>
		private void prvSinglePagePanel_SizeChanged(object sender, System.EventArgs e) {
			if(prvIsICommonParametersValid() && prvIsInit()) {
				prvComputeInternalSizes(((System.Windows.Forms.Panel)sender).Width, ((System.Windows.Forms.Panel)sender).Height);
            }
        }

        /// <summary>
        /// Re-lays out the meters when a tab page is resized, under the same checks as the panel
        /// handler.
        /// </summary>
        private void tab_SizeChanged(object sender, System.EventArgs e) {
            if (prvIsICommonParametersValid() && prvIsInit()) {
                // The Tag set during the build gives the channel index, and that page's size is
                // used to lay out the meters of every channel.
                int locChannelNumber = (int)((TabPage)sender).Tag;
                prvComputeInternalSizes(prvTabPage[locChannelNumber].Width, prvTabPage[locChannelNumber].Height);
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.prvSinglePagePanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// prvSinglePagePanel
			// 
			this.prvSinglePagePanel.BackColor = System.Drawing.SystemColors.Control;
			this.prvSinglePagePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.prvSinglePagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.prvSinglePagePanel.ForeColor = System.Drawing.Color.White;
			this.prvSinglePagePanel.Location = new System.Drawing.Point(0, 0);
			this.prvSinglePagePanel.Name = "prvSinglePagePanel";
			this.prvSinglePagePanel.Size = new System.Drawing.Size(256, 152);
			this.prvSinglePagePanel.TabIndex = 1;
			this.prvSinglePagePanel.SizeChanged += new System.EventHandler(prvSinglePagePanel_SizeChanged);
			this.prvSinglePagePanel.Visible = false;
			// 
			// CLoggerControl
			// 
			this.Controls.Add(this.prvSinglePagePanel);
			this.Name = "CLoggerControl";
			this.Size = new System.Drawing.Size(256, 152);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
