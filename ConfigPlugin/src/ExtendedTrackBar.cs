/*
 * Slider for a float value within a fixed range. It shows the limits, the current value as dBm and
 * a derived dBV figure, and it can add a Disable check box. The constructor clamps the start
 * value, scales the range by ten per decimal of precision into whole track bar steps and places
 * the thumb. Each thumb move recomputes the value through pubSetCurrentValue. Formatting relies on
 * CConfigControl.pubNumberFormatInfo being built by pubStart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConfigPlugin
{
	public class ExtendedTrackBar : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.TrackBar prvTrackBar;
        private System.Windows.Forms.Label prvMinLabel;
        private System.Windows.Forms.Label prvMaxLabel;
        private System.Windows.Forms.Label prvCurLabel;
        private System.Windows.Forms.CheckBox prvDisableCheckBox;

        private float prvMinimumValue;
        private float prvMaximumValue;

        private float prvCurrentValue;
        private float prvPrecision;
        private string prvFormat;
        bool prvEnableDisable;
        bool prvDisable;

        public void pubSetCurrentValue()
        {
            // Maps the integer position back onto the range: with limits -10 and 10 and precision
            // 1, Maximum is 200 and position 50 gives -10 + 50/200 × 20 = -5.
            prvCurrentValue = prvMinimumValue + (((float)prvTrackBar.Value / prvTrackBar.Maximum) * (prvMaximumValue - prvMinimumValue));

            float dBV;

            // The dBV figure is twice the difference between the dBm value and this fixed offset.
            dBV = prvCurrentValue - 3.2385375f;
            dBV = dBV + dBV;

            prvCurLabel.Text = prvCurrentValue.ToString(prvFormat, CConfigControl.pubNumberFormatInfo) + "dBm (" + dBV.ToString(prvFormat, CConfigControl.pubNumberFormatInfo) + "dBV)";
        }

        /// <summary>
        /// Callers get either the string "disable" or a boxed float, and must handle both.
        /// </summary>
        public object pubGetCurrentValue()
        {
            if (prvDisable == true) return "disable";
            else return prvCurrentValue;
        }

		private System.ComponentModel.Container components = null;

        public ExtendedTrackBar(float parMinimumValue, float parMaximumValue, float parCurrentValue, float parPrecision, bool parEnableDisable, bool parDisable)
		{
            prvMinimumValue = parMinimumValue;
            prvMaximumValue = parMaximumValue;

            prvCurrentValue = parCurrentValue;
            // Must be set before InitializeComponent, which reads it to create the check box and
            // choose the height.
            prvEnableDisable = parEnableDisable;
            if (prvCurrentValue > prvMaximumValue) prvCurrentValue = prvMaximumValue;
            if (prvCurrentValue < prvMinimumValue) prvCurrentValue = prvMinimumValue;

            prvPrecision = parPrecision;
            prvFormat = "F";
            // Precision 2 gives format "F2", so 3.5 is shown as "3.50".
            prvFormat += prvPrecision.ToString();

			InitializeComponent();

            float maxValue = prvMaximumValue - prvMinimumValue;
            for (int i=0; i<prvPrecision; i++)
                maxValue *= 10; 

            // Truncated to whole steps; a range of 20 at precision 1 gives 200 steps and a tick
            // every 20.
            prvTrackBar.Maximum = (int) maxValue;
            prvTrackBar.TickFrequency = (int) (maxValue / 10);
            float val;
            val = prvTrackBar.Maximum * ((prvCurrentValue - prvMinimumValue) / (prvMaximumValue - prvMinimumValue));
            // Setting Value raises ValueChanged unless the position stays 0, so pubSetCurrentValue
            // snaps the stored value to the step grid: 3.14 in -10..10 at precision 1 becomes
            // position 131 and value 3.1.
            prvTrackBar.Value = (int) val;

            prvMinLabel.Text = prvMinimumValue.ToString(prvFormat, CConfigControl.pubNumberFormatInfo);
            prvMaxLabel.Text = prvMaximumValue.ToString(prvFormat, CConfigControl.pubNumberFormatInfo);

            float dBV;

            dBV = prvCurrentValue - 3.2385375f;
            dBV = dBV + dBV;

            prvCurLabel.Text = prvCurrentValue.ToString(prvFormat, CConfigControl.pubNumberFormatInfo) + "dBm (" + dBV.ToString(prvFormat, CConfigControl.pubNumberFormatInfo) + "dBV)";

            // The check box exists only in this mode; without it prvDisable stays false.
            if (prvEnableDisable == true)
            {
                prvDisable = parDisable;
                if (prvDisable == true)
                {
                    prvTrackBar.Enabled = false;
                    prvDisableCheckBox.Checked = true;
                }
                else
                {
                    prvTrackBar.Enabled = true;
                    prvDisableCheckBox.Checked = false;
                }
            }
            else prvDisable = false;
		}

        private void prvTrackBarValueChanged(object sender, System.EventArgs e)
        {
            pubSetCurrentValue();
        }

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
            this.prvTrackBar = new System.Windows.Forms.TrackBar();
            this.prvMinLabel = new System.Windows.Forms.Label();
            this.prvMaxLabel = new System.Windows.Forms.Label();
            this.prvCurLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.prvTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // prvTrackBar
            // 
            this.prvTrackBar.Location = new System.Drawing.Point(30, 0);
            this.prvTrackBar.Maximum = 100;
            this.prvTrackBar.Name = "prvTrackBar";
            this.prvTrackBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvTrackBar.Size = new System.Drawing.Size(90, 45);
            this.prvTrackBar.TabIndex = 0;
            this.prvTrackBar.TickFrequency = 10;
            this.prvTrackBar.ValueChanged += new System.EventHandler(this.prvTrackBarValueChanged);
            // 
            // prvMinLabel
            // 
            this.prvMinLabel.Location = new System.Drawing.Point(0, 15);
            this.prvMinLabel.Name = "prvMinLabel";
            this.prvMinLabel.Size = new System.Drawing.Size(30, 15);
            this.prvMinLabel.TabIndex = 1;
            this.prvMinLabel.Text = "";
            this.prvMinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // prvMaxLabel
            // 
            this.prvMaxLabel.Location = new System.Drawing.Point(120, 15);
            this.prvMaxLabel.Name = "prvMaxLabel";
            this.prvMaxLabel.Size = new System.Drawing.Size(30, 15);
            this.prvMaxLabel.TabIndex = 2;
            this.prvMaxLabel.Text = "";
            this.prvMaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // prvCurLabel
            // 
            this.prvCurLabel.Location = new System.Drawing.Point(25, 32);
            this.prvCurLabel.Name = "prvCurLabel";
            this.prvCurLabel.Size = new System.Drawing.Size(100, 15);
            this.prvCurLabel.TabIndex = 3;
            this.prvCurLabel.Text = "";
            this.prvCurLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ExtendedTrackBar
            // 

            this.Controls.Add(this.prvCurLabel);
            this.Controls.Add(this.prvMaxLabel);
            this.Controls.Add(this.prvMinLabel);
            this.Controls.Add(this.prvTrackBar);
            this.Name = "ExtendedTrackBar";
            if (prvEnableDisable == true)
            {
                this.prvDisableCheckBox = new System.Windows.Forms.CheckBox();
                this.prvDisableCheckBox.Location = new System.Drawing.Point(38, 48);
                this.prvDisableCheckBox.Name = "prvDisableCheckBox";
                this.prvDisableCheckBox.TabIndex = 4;
                this.prvDisableCheckBox.Text = "Disable";
                this.prvDisableCheckBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
                this.Controls.Add(this.prvDisableCheckBox);
                this.Size = new System.Drawing.Size(150, 72);
            }
            else this.Size = new System.Drawing.Size(150, 48);
            ((System.ComponentModel.ISupportInitialize)(this.prvTrackBar)).EndInit();
            this.ResumeLayout(false);

        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // While disabled, prvCurrentValue is kept, and it is returned again once the box is
            // cleared.
            if (prvDisableCheckBox.Checked==true)
            {
                prvTrackBar.Enabled=false;
                prvDisable = true;
            }
            else
            {
                prvTrackBar.Enabled = true;
                prvDisable = false;
            }
        }

    }
}
