/*
 * Shows one drive's space use as a circle chart, a legend, a size caption and a warning line. It
 * also offers an Adjust button and an auto-allocation check box, whose clicks are passed out
 * through two events. Each space property stores its value, pushes it to the chart and legend,
 * recomputes the other-files share and refreshes the warning, so the view stays consistent after
 * any single assignment. MinFreeSpace is the exception: it only stores, so callers set it before a
 * property that refreshes the warning. The warning text comes from comparing the allocated space
 * with the room recordings can use.
 */
namespace PurgePlugin {
	using System;
	using System.Drawing;
	using System.Diagnostics;
	using System.Windows.Forms;

    using VuMeterLibrary;

    internal class DriveView : System.Windows.Forms.Panel
    {
        public delegate void AdjustClickHandler();
        public delegate void AutoAllocChangedHandler(bool value);

        private VuMeterLibrary.CircleChart chart;
        private Legend legend;
        private System.Windows.Forms.Label lblDriveSize;
        private System.Windows.Forms.Label lblAllocWarning;
        private System.Windows.Forms.Button btnAdjust;
        private CheckBox chkAutoAlloc;

        private AdjustClickHandler adjustClick;
        private AutoAllocChangedHandler autoAllocChanged;

        private int driveSize;
        private int freeSpace;
        private int allocatedSpace;
        private int recordingsUsage;
        private int minFreeSpace;

        /// <summary>
        /// Outcome of comparing allocated space with usable recording room; it selects the warning
        /// text.
        /// </summary>
        enum AllocAnalysisResult
        {
            TooMuch,
            TooLow,
            Optimal,
            NoRoom,
            Uninitialized	// Some values are -1, which means "not initialized"
        }

        private void UpdateWarningLabel()
        {
            switch( analyzeAllocSpace() )
            {
                case AllocAnalysisResult.TooMuch:
                    lblAllocWarning.Text = "Warning: allocated space is too high, please reduce it or press adjust button to do it automatically...";
                    break;
                case AllocAnalysisResult.TooLow:
                    lblAllocWarning.Text = "Warning: allocated space is too low, please increase it or press adjust button to do it automatically...";
                    break;
                case AllocAnalysisResult.NoRoom:
                    lblAllocWarning.Text = "Warning: there is not enough space on disk, please adjust MinDiskFreeSpace or free the disk...";
                    break;
                case AllocAnalysisResult.Optimal:
                    lblAllocWarning.Text = "";
                    break;
                case AllocAnalysisResult.Uninitialized:
                    lblAllocWarning.Text = "Plugin hasn't yet received enough data from PurgeServer...";
                    break;
            }
        }

        private AllocAnalysisResult analyzeAllocSpace()
        {
            // A negative space value or a drive size of zero or less counts as not yet received. A
            // new view starts in this state, since all fields begin at zero.
            if( FreeSpace < 0 ||
                MinFreeSpace < 0 ||
                RecordingsUsage < 0 ||
                AllocatedSpace < 0 ||
                DriveSize <= 0 )
			{
				Trace.WriteLine("(PurgePlugin) Some values seem to be uninitialized: FreeSpace="+FreeSpace+", MinFreeSpace="+MinFreeSpace+", RecordingsUsage="+RecordingsUsage+", AllocatedSpace="+AllocatedSpace+", DriveSize="+DriveSize);
				return AllocAnalysisResult.Uninitialized;
			}

            // Room for recordings is what they already use plus what is free, less the reserve
            // that must stay free. For example, usage 300, free 800 and minimum 100 give 1000.
            int recordsSpace = RecordingsUsage + FreeSpace - MinFreeSpace;

            if( recordsSpace == 0 )
                return AllocAnalysisResult.NoRoom;

            // Continuing the example, allocations of 1200, 400 and 700 give ratios 1.2, 0.4 and
            // 0.7, so TooMuch, TooLow and Optimal. A negative room with a positive allocation
            // gives a negative ratio and NoRoom.
            float ratio = (float)AllocatedSpace / recordsSpace;

            if( ratio < 0 )
                return AllocAnalysisResult.NoRoom;
            if( ratio > 1 )
                return AllocAnalysisResult.TooMuch;
            // Anything from half the room up to the whole room counts as optimal.
            if( ratio < 0.5 )
                return AllocAnalysisResult.TooLow;

            return AllocAnalysisResult.Optimal;
        }

        public DriveView()
        {
            AutoSize = true;
            InitControls();
            // Runs after InitControls so the warning label exists; with every value still zero it
            // shows the not-yet-received text.
            UpdateWarningLabel();
        }

        public int MinFreeSpace
        {
            get { return minFreeSpace; }
            set { minFreeSpace = value; }
        }

        public bool AutoAlloc
        {
            get { return chkAutoAlloc.Checked; }
            // Setting this raises the check box's CheckedChanged when the value changes, which in
            // turn raises AutoAllocChanged if a handler is attached.
            set { chkAutoAlloc.Checked = value; }
        }

        public int DriveSize
        {
            get { return driveSize; }

            set
            {
                driveSize = value;
                chart.pubDiskSpace(driveSize);
                lblDriveSize.Text = "Drive size: " + driveSize + " Mb";
                UpdateOtherFilesUsage();
                UpdateWarningLabel();
            }
        }

        public int FreeSpace
        {
            get { return freeSpace; }

            set
            {
                freeSpace = value;
                chart.pubFreeSpace(freeSpace);
                legend.FreeSpace = freeSpace;
                UpdateOtherFilesUsage();
                UpdateWarningLabel();
            }
        }

        public int AllocatedSpace
        {
            get { return allocatedSpace; }

            set
            {
                allocatedSpace = value;
                chart.pubAllocatedSpace(allocatedSpace);
                legend.AllocatedSpace = allocatedSpace;
                UpdateWarningLabel();
            }
        }

        public int RecordingsUsage
        {
            get { return recordingsUsage; }

            set
            {
                recordingsUsage = value;
                chart.pubRecordsSpace(recordingsUsage);
                legend.RecordingsUsage = recordingsUsage;
                UpdateOtherFilesUsage();
                UpdateWarningLabel();
            }
        }

        private void UpdateOtherFilesUsage()
        {
            // Whatever part of the drive is neither free nor used by recordings is counted as
            // other files; for example, 10000 total, 3000 free and 5000 recordings leave 2000.
            // Between single assignments, the figure reflects whichever values are already set.
            int otheruse = DriveSize - FreeSpace - RecordingsUsage;
            chart.pubOtherFilesSpace(otheruse);
            legend.OtherFilesUsage = otheruse;
        }

        private Label CreateLabel(Point location, string text)
        {
            return new Label
                {
                    AutoSize = true,
                    Location = location,
                    Visible = true,
                    Text = text
                };
        }

        private Label CreateLabel(Point location)
        {
            return CreateLabel(location, "");
        }

        private void InitControls()
        {
            int height = 0;

            lblDriveSize = CreateLabel(new Point(58, 39));
            this.Controls.Add(lblDriveSize);
            // The label is moved to the top and given the chart's 200 pixel width so its centered
            // text sits over the chart. The DriveSize setter replaces the placeholder text.
            lblDriveSize.Location = new Point(0, height);
            lblDriveSize.AutoSize = false;
            lblDriveSize.Size = new Size(200, 22);
            lblDriveSize.TextAlign = ContentAlignment.TopCenter;
            lblDriveSize.Text = "100000 Mb";
            // Each control is stacked below the previous one using the running height plus a gap.
            height += lblDriveSize.Height + 5;

            chart = new VuMeterLibrary.CircleChart();
            chart.Size = new System.Drawing.Size(200, 200);
            chart.Location = new System.Drawing.Point(0, height);
            this.Controls.Add(chart);
            height += chart.Height + 10;

            this.Controls.Add(legend = new Legend());
            legend.Location = new Point(0, height);
            height += legend.Height + 10;

            btnAdjust = new Button();
            btnAdjust.Text = "Adjust";
            btnAdjust.Location = new System.Drawing.Point(0, height);
            btnAdjust.Click += new EventHandler(btnAdjust_Click);
            this.Controls.Add(btnAdjust);

            chkAutoAlloc = new CheckBox();
            // The check box sits to the right of the Adjust button on the same row, 3 pixels
            // lower.
            chkAutoAlloc.Location = new System.Drawing.Point(btnAdjust.Width+20, height+3);
            chkAutoAlloc.Text = "Reserve 1/10 for all drives";
            chkAutoAlloc.AutoSize = true;
            chkAutoAlloc.CheckedChanged += new EventHandler(chkAutoAlloc_CheckedChanged);
            this.Controls.Add(chkAutoAlloc);

            height += btnAdjust.Height + 5;

            // The initial text is replaced at once by the Uninitialized notice.
            lblAllocWarning = CreateLabel(new Point(0, height), "Warning: alocated space is too high, please reduce it or press adjust button to do it in automatic mode...");
            this.Controls.Add(lblAllocWarning);
            lblAllocWarning.ForeColor = System.Drawing.Color.FromArgb(255, 50, 0);
            // With AutoSize on, the 230 pixel maximum width makes the long warnings wrap onto
            // several lines.
            lblAllocWarning.MaximumSize = new Size(230, 1000);
        }

        private void chkAutoAlloc_CheckedChanged(object sender, EventArgs e)
        {
            // The check box's state is handed to any subscriber; with none attached, the change
            // stays in the view.
            if (autoAllocChanged != null)
                autoAllocChanged(chkAutoAlloc.Checked);
        }

        private void btnAdjust_Click( object sender, EventArgs e )
        {
            if( adjustClick != null )
                adjustClick();
        }

        /// <summary>
        /// Custom accessors keep the delegates in private fields that the click handlers above
        /// invoke.
        /// </summary>
        public event AdjustClickHandler AdjustClick
        {
            add
            {
                adjustClick += value;
            }
            remove
            {
                if (adjustClick != null)
                    adjustClick -= value;
            }
        }

        public event AutoAllocChangedHandler AutoAllocChanged
        {
            add
            {
                this.autoAllocChanged += value;
            }
            remove
            {
                if (this.autoAllocChanged != null)
                    this.autoAllocChanged -= value;
            }
        }
    }
}
