/*
 * Hosts the purge plugin's user interface: a drives view and a lines view stacked at the same
 * spot, with a Settings menu whose two items switch which one is visible. CheckControl builds the
 * views, and only once both the purge-control and logger-config interfaces are present. Setting
 * either interface clears the initialized flag, so the next CheckControl rebuilds. Until the flag
 * is true, incoming purge events and menu clicks are ignored, which keeps them off views that do
 * not exist. pubInitializeControl must run first, because RebuildView sets the menu items' check
 * marks.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;

using PurgePluginTypes;
using Common;
using ConfigPluginTypes;

namespace PurgePlugin
{
    public class CPurgeControl : System.Windows.Forms.UserControl, IPurgeEvent, IPurgePluginControl, IConfigPluginControl
    {
        private System.Windows.Forms.MenuItem mnuSettings;
        private System.Windows.Forms.MenuItem mnuLinesInfo;
        private System.Windows.Forms.MenuItem mnuDrivesInfo;

        private DrivesInfoView drivesView   = null;
        private LinesInfoView linesView = null;

        private IPurgeControl   purgeInfo = null;
        private ILoggerConfig   loggerConfig = null;

        /// <summary>
        /// Gates every event handler and menu click; it becomes true only after RebuildView
        /// finishes without throwing.
        /// </summary>
        private bool initialized = false;

        public CPurgeControl()
        {
        }

        public void CheckControl()
        {
            if( purgeInfo != null && loggerConfig != null && ! initialized )
            {
                try
                {
                    Trace.WriteLine("(PurgePlugin) Trying to create views for CPurgeControl");

                    RebuildView();

                    Trace.WriteLine("(PurgePlugin) Views created successfully.");
                    initialized = true;
                }
                catch
                {
                    // Any exception while building the views leaves the flag false, so a later
                    // CheckControl tries again.
                    Trace.WriteLine("(PurgePlugin) Can't create views");
                    initialized = false;
                }
            }
        }

        private void RebuildView()
        {
            // The old views are disposed with their handles.
            if( drivesView != null )
                drivesView.Dispose();
            if( linesView != null )
                linesView.Dispose();
            // Clearing the collection drops the disposed views before the new pair is added.
            this.Controls.Clear();

            drivesView = new DrivesInfoView( loggerConfig, purgeInfo );
            linesView = new LinesInfoView( loggerConfig, purgeInfo );

            this.Controls.Add( drivesView );
            this.Controls.Add( linesView );

            // Both views share the origin and start hidden. The drives view is then shown and the
            // menu checks are set to match, so a rebuild always returns to the drives view.
            drivesView.Location = new Point(0, 0);
            drivesView.Visible  = false;

            linesView.Location = new Point(0, 0);
            linesView.Visible  = false;

            drivesView.Visible = true;
            mnuLinesInfo.Checked = false;
            mnuDrivesInfo.Checked = true;
        }

        public void pubInitializeControl()
        {
            this.SuspendLayout();

            // Declares the font size the layout was designed for, so WinForms scales it when the
            // actual font differs.
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            prvInitializeMenuItems();

            this.ResumeLayout();
        }

        public void pubPurgeLineEvent( PurgeLineEventArgs e )
        {
            // Events that arrive before initialization are dropped, not queued.
            if( initialized )
                linesView.LinePurged( e.pubLineNumber, e.pubUsedDiskSpace );
        }

        public void pubPurgeDriveEvent( PurgeDriveEventArgs e )
        {
            // The event's used disk space becomes the drive's recordings usage in
            // DrivesInfoView.DrivePurged.
            if( initialized )
                drivesView.DrivePurged( e.pubChannelNumber, e.pubUsedDiskSpace, e.pubFreeDiskSpace );
        }

        public void pubPurgeDrivesNumberEvent( PurgeDrivesNumberEventArgs locEvent )
        {
            // A change in drive count rebuilds the whole drives view from fresh counts.
            if( initialized )
                drivesView.UpdateConfig();
        }

        public void pubPurgeLinesNumberEvent( PurgeLinesNumberEventArgs locEvent )
        {
            if( initialized )
                linesView.UpdateConfig();
        }

        public void pubSetPurgeControlInterface( IPurgeControl parPurgeControl )
        {
            purgeInfo = parPurgeControl;
            // A new interface invalidates the current views until CheckControl rebuilds them.
            initialized = false;
        }


        public void pubSetLoggerConfigInterface( ILoggerConfig parILoggerConfig )
        {
            loggerConfig = parILoggerConfig;
            initialized = false;
        }

        private void prvAdjustButtonHandler( object sender, EventArgs e )
        {
        }

        private void prvLockCheckBoxHandler( object sender, EventArgs e )
        {
        }


        public IPurgeEvent pubGetIPurgeEventInterface()
        {
            // return this interface.
            return this;
        }

        public void pubCheckConfiguration()
        {
        }

        public void pubValidate()
        {
        }

        private void prvInitializeMenuItems()
        {
            this.mnuSettings = new System.Windows.Forms.MenuItem();
            this.mnuLinesInfo = new System.Windows.Forms.MenuItem();
            this.mnuDrivesInfo = new System.Windows.Forms.MenuItem();

            this.mnuSettings.Index = -1;
            this.mnuSettings.Text = "&Settings";
            this.mnuSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.mnuLinesInfo,
                this.mnuDrivesInfo});

            this.mnuLinesInfo.Index = 0;
            this.mnuLinesInfo.Text = "Lines Info";
            this.mnuLinesInfo.Click += new System.EventHandler(this.mnuLinesInfo_Click);


            this.mnuDrivesInfo.Index = 1;
            this.mnuDrivesInfo.Text = "Drives Info";
            this.mnuDrivesInfo.Click += new System.EventHandler(this.mnuDrivesInfo_Click);
        }

        public MenuItem[] pubGetMenuItems()
        {
            // Holds whatever mnuSettings is at the time of the call, so call this after
            // pubInitializeControl.
            return new MenuItem[]
            {
                mnuSettings 
            };
        }

        /// <summary>
        /// Sets correct visibility to lines info tab
        /// </summary>
        private void mnuLinesInfo_Click( object Sender, EventArgs e )
        {
            if( ! initialized )
                return;

            // The chained assignment sets visibility and check mark together, keeping the tick on
            // the view being shown.
            linesView.Visible = mnuLinesInfo.Checked = true;
            drivesView.Visible = mnuDrivesInfo.Checked = false;
        }

        /// <summary>
        /// Sets correct visibility to drives info tab
        /// </summary>
        private void mnuDrivesInfo_Click( object Sender, EventArgs e )
        {
            if( ! initialized )
                return;

            drivesView.Visible = mnuDrivesInfo.Checked = true;
            linesView.Visible = mnuLinesInfo.Checked = false;
        }

        public void pubPurgeEvent( PurgeEventArgs locEvent )
        {
        }
    }
}
