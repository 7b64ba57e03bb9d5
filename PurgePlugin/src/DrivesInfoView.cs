/*
 * Lays out one DriveView per purge drive, left to right, and keeps each one filled from the
 * purge-control interface. The whole set is rebuilt on construction and on UpdateConfig, while
 * DrivePurged only updates one drive's free space and recordings usage. The Adjust button rescales
 * the MaxMegaBytes setting of the lines stored on that drive and writes them through the logger
 * config in one call. The auto-allocation check box reads and writes a single system-level
 * setting.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;

using Common;
using ConfigPluginTypes;
using PurgePluginTypes;

namespace PurgePlugin
{
	internal class DrivesInfoView : FlowLayoutPanel
	{
		private ILoggerConfig loggerConfig;
        private IPurgeControl purgeInfo;

        private DriveView[] driveviews;

        public DrivesInfoView(ILoggerConfig loggerconfig, IPurgeControl purgeinfo)
		{
            FlowDirection = FlowDirection.LeftToRight;
            Dock = DockStyle.Fill;
            Padding = new Padding(10);

            purgeInfo = purgeinfo;
            loggerConfig = loggerconfig;
            RebuildView();
        }

        private void RebuildView()
        {
            // The old drive views are disposed with their handles.
            if( driveviews != null )
                foreach( DriveView old in driveviews )
                    if( old != null )
                        old.Dispose();
            this.Controls.Clear();

            int driveno = purgeInfo.pubGetPurgeDrivesNumber();

            Trace.WriteLine("(PurgePlugin) Number of drives: "+driveno);

            // A drive count of zero leaves an empty array, and every later DrivePurged is then
            // logged and ignored.
            driveviews = new DriveView[driveno];
            for( int i = 0; i < driveno; i++ )
            {
                int driveSize = purgeInfo.pubGetPurgeDriveSize(i);
                int freeSpace = purgeInfo.pubGetPurgeDriveFreeSpace(i);
                int recordingsUsage = purgeInfo.pubGetPurgeDriveUsedSpace(i);
                int allocatedSpace = purgeInfo.pubGetAllocSpace(i);

                driveviews[i] = new DriveView();
                driveviews[i].DriveSize = driveSize;
                driveviews[i].FreeSpace = freeSpace;
                driveviews[i].RecordingsUsage = recordingsUsage;
                // MinFreeSpace is set before AllocatedSpace, whose setter refreshes the warning
                // once every value is in place.
                driveviews[i].MinFreeSpace = purgeInfo.pubGetMinDriveFreeSpace(i);
                driveviews[i].AllocatedSpace = allocatedSpace;
                // Set before the event is hooked up below, so loading the stored value does not
                // write it back.
                driveviews[i].AutoAlloc = getAutoAlloc(i);

                // A copy of the loop variable per iteration makes each delegate report its own
                // drive.
                int index = i;
                driveviews[i].AdjustClick += delegate { driveviews_AdjustClick(index); };
                driveviews[i].AutoAllocChanged += delegate(bool value) { driveviews_AutoAllocChanged( index, value ); };

                this.Controls.Add(driveviews[i]);
            }
        }

        public void UpdateConfig()
        {
            Trace.WriteLine("(PurgePlugin) Updating DrivesInfoView");

            RebuildView();
        }

        public void DrivePurged( int drive, int rec_usage, int freespace )
        {
            if( drive < 0 || drive >= driveviews.Length )
            {
                // This happens only if we don't have sufficient config info for
                // some reason.
                Trace.WriteLine("(PurgePlugin) Can't process DrivePurged event, drives=" + driveviews.Length + ", drive=" + drive);
                return;
            }

            driveviews[drive].FreeSpace = freespace;
            driveviews[drive].RecordingsUsage = rec_usage;
        }

        private void driveviews_AdjustClick(int index)
        {
            int linesno = purgeInfo.pubGetPurgeLinesNumber();
            int usedSpace = purgeInfo.pubGetPurgeDriveUsedSpace(index);
            int freeSpace = purgeInfo.pubGetPurgeDriveFreeSpace(index);
            int minFreeSpace = purgeInfo.pubGetMinDriveFreeSpace(index);
            int allocatedSpace = purgeInfo.pubGetAllocSpace(index);
            int recordsSpace = usedSpace + freeSpace - minFreeSpace;
            // Ratio of usable recording room to current allocation, the inverse of DriveView's
            // check. For example, used 400, free 700 and minimum 100 give room 1000; with 2000
            // allocated, the ratio is 0.5.
            float allocationRatio = (float)recordsSpace / allocatedSpace;
            ArrayList paramValuesList = new ArrayList();

            for( int i = 0; i < linesno; i++ )
                if( purgeInfo.pubGetLineStoragePathSettingName( 0, i ) == purgeInfo.pubGetStoragePathSettingName( index ) )
                {
                    Parameter_Value1 paramValue = new Parameter_Value1();
                    paramValue.pubSectionName = "Line" + (i + 1).ToString("D2");
                    paramValue.pubParameterName = "MaxMegaBytes";

					// For safety reasons we change a bit less than estimated.
					int maxmb = (int)(0.81 * allocationRatio * purgeInfo.pubGetLineAllocSpace( 0, i ));

					// A line whose scaled size comes out at zero or below still gets 1. With the
					// ratio 0.5 above and a line allocation of 300, 0.81 × 0.5 × 300 = 121.5,
					// truncated to 121.
					if( maxmb <= 0 )
						maxmb = 1;

                    paramValue.pubParameterValue = maxmb.ToString();

                    paramValuesList.Add(paramValue);
                }

            loggerConfig.SetParameterValues1(paramValuesList);
        }

        private void driveviews_AutoAllocChanged(int index, bool value)
        {
            setAutoAlloc(index, value);
        }

        private bool getAutoAlloc(int drive)
        {
            string value = loggerConfig.GetParameterValue("system", "UseRelativeMinFreeSpace");

            // Only a case-insensitive yes counts as on, and a missing value reads as off. The
            // setting lives in the system section, so every drive view shows the same state.
            if (value != null && value.ToLower() == "yes")
                return true;
            else
                return false;
        }

        private void setAutoAlloc(int drive, bool value)
        {
            loggerConfig.SetParameterValue("system", "UseRelativeMinFreeSpace", value ? "yes" : "no");
        }
	}
}
