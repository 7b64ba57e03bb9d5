/*
 * Draws a four-row key for the drive chart: allocated space, actual recording usage, other files
 * and free space. Each row is a small swatch panel beside a label. The write-only properties only
 * rewrite the label text with the megabyte figure, and DriveView calls them whenever its own
 * values change.
 */
namespace PurgePlugin {
	using System.Drawing;
	using System.Windows.Forms;

    internal class Legend : System.Windows.Forms.Panel
    {
        private Label prvAllocLabel;
        private Panel prvAllocPanel;

        private Label prvActRecUsgLabel;
        private Panel prvActRecUsgPanel;

        private Label prvOtherFilesUsgLabel;
        private Panel prvOtherFilesUsgPanel;

        private Label prvFreeSpaceLabel;
        private Panel prvFreeSpacePanel;

        public Legend()
        {
            // The panel starts tiny and turns on AutoSize after the children exist, so it grows to
            // fit them.
            Size = new System.Drawing.Size(10,10);
            InitControls();
            this.AutoSize = true;
        }

        public int AllocatedSpace
        {
            set
            {
                // The value is shown as given, followed by Mb; no unit conversion happens here.
                prvAllocLabel.Text = "Allocated recording space (" + value + " Mb)";
            }
        }

        public int OtherFilesUsage
        {
            set
            {
                prvOtherFilesUsgLabel.Text = "Other files on the drive (" + value + " Mb)";
            }
        }

        public int FreeSpace
        {
            set
            {
                prvFreeSpaceLabel.Text = "Free space on the drive (" + value + " Mb)";
            }
        }

        public int RecordingsUsage
        {
            set
            {
                prvActRecUsgLabel.Text = "Actual recording usage (" + value + " Mb)";
            }
        }

        private Label CreateLabel(Point location)
        {
            return new Label
                {
                    AutoSize = true,
                    Location = location,
                    Visible = true
                };
        }

        private Panel CreatePanel(Point location, Image background, Color backColor)
        {
            // Each swatch is 40 by 15 with a sunken border, and its back color is painted beneath
            // the background image.
            return new Panel
                {
                    BackgroundImage = background,
                    BorderStyle = BorderStyle.Fixed3D,
                    Location = location,
                    Size = new Size(40, 15),
                    BackColor = backColor,
                    Visible = true
                };
        }

        private void InitControls()
        {
            int height = 0;
            // Rows are 20 pixels apart, and labels start at x 45, just past the 40 pixel swatches
            // at x 0.
            int rowHeight = 20;

            // Each Add both stores the new control in its field and parents it to the legend.
            this.Controls.Add(prvAllocLabel = CreateLabel(new Point(45, 0)));
            this.Controls.Add(prvAllocPanel = CreatePanel(new Point(0, 0), global::PurgePlugin.Resource1.allocated_, Color.FromArgb(0, 130, 0)));
            height += rowHeight;

            this.Controls.Add(prvActRecUsgLabel = CreateLabel(new Point(45, height)));
            this.Controls.Add(prvActRecUsgPanel = CreatePanel(new Point(0, height), global::PurgePlugin.Resource1.records_, Color.FromArgb(0, 130, 0)));
            height += rowHeight;

            this.Controls.Add(prvOtherFilesUsgLabel = CreateLabel(new Point(45, height)));
            this.Controls.Add(prvOtherFilesUsgPanel = CreatePanel(new Point(0, height), global::PurgePlugin.Resource1.other_, Color.FromArgb(160, 160, 160)));
            height += rowHeight;

            this.Controls.Add(prvFreeSpaceLabel = CreateLabel(new Point(45, height)));
            this.Controls.Add(prvFreeSpacePanel = CreatePanel(new Point(0, height), global::PurgePlugin.Resource1.free_, Color.FromArgb(110, 110, 110)));

            // These initial values give every label text before DriveView supplies real figures.
            AllocatedSpace = 10000000;
            OtherFilesUsage = 0;
            FreeSpace = 0;
            RecordingsUsage = 0;
        }
    }
}
