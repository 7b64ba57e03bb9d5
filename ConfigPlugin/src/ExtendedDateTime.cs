/*
 * Drop-down control that edits a date/time string in a custom format with an up-down picker,
 * optionally with an "off" check box that disables the picker. The constructor parses the initial
 * string into the picker, and pubGetCurrentValue returns either "off" or the picker's formatted
 * text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ConfigPlugin
{
    public class ExtendedDateTime : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.DateTimePicker prvDateTimePicker;
        private System.Windows.Forms.CheckBox prvDisableCheckBox;

        private string prvDateTimeString;
        private string prvFormat;
        bool prvEnableDisable;
        bool prvDisable;

        public object pubGetCurrentValue()
        {
            // While disabled, the picker keeps its date but "off" is returned.
            if (prvDisable == true) return "off";
            else
            {
                // Text follows the custom format, so format "HH:mm" yields text such as "07:30".
                prvDateTimeString = prvDateTimePicker.Text;
                return prvDateTimeString;
            }
        }

        private System.ComponentModel.Container components = null;

        public ExtendedDateTime(string parDateTimeString, string parFormat, bool parEnableDisable, bool parDisable)
        {
            prvDateTimeString = parDateTimeString;
            prvEnableDisable = parEnableDisable;
            // The format and the check-box switch must be stored before InitializeComponent, which
            // reads them to set CustomFormat and to decide whether the check box and the taller
            // layout are created.
            prvFormat = parFormat;

            InitializeComponent();

            // DateTime.Parse uses the current culture and throws on text it cannot read.
            prvDateTimePicker.Value = DateTime.Parse(prvDateTimeString);

            // Touches the check box only when it was created; otherwise the control never
            // disables.
            if (prvEnableDisable == true)
            {
                prvDisable = parDisable;
                if (prvDisable == true)
                {
                    prvDateTimePicker.Enabled = false;
                    prvDisableCheckBox.Checked = true;
                }
                else
                {
                    prvDateTimePicker.Enabled = true;
                    prvDisableCheckBox.Checked = false;
                }
            }
            else prvDisable = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            prvDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();

            if (prvEnableDisable == true)
            {
                this.prvDisableCheckBox = new System.Windows.Forms.CheckBox();
                this.prvDisableCheckBox.Location = new System.Drawing.Point(38, 28);
                this.prvDisableCheckBox.Name = "prvDisableCheckBox";
                this.prvDisableCheckBox.TabIndex = 1;
                this.prvDisableCheckBox.Text = "off";
                this.prvDisableCheckBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
                this.Controls.Add(this.prvDisableCheckBox);
                this.Size = new System.Drawing.Size(70, 52);
            }
            else this.Size = new System.Drawing.Size(70, 28);

            this.prvDateTimePicker.Location = new System.Drawing.Point(0, 0);
            this.prvDateTimePicker.Name = "prvDateTimePicker";
            this.prvDateTimePicker.CustomFormat = prvFormat;
            this.prvDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.prvDateTimePicker.Size = new System.Drawing.Size(this.Width, 20);
            this.prvDateTimePicker.Dock = System.Windows.Forms.DockStyle.Top;
            this.prvDateTimePicker.ShowUpDown = true;
            this.prvDateTimePicker.TabIndex = 0;
            this.Controls.Add(this.prvDateTimePicker);
            this.Name = "ExtendedDateTime";
            this.ResumeLayout(false);

        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (prvDisableCheckBox.Checked == true)
            {
                prvDateTimePicker.Enabled = false;
                prvDisable = true;
            }
            else
            {
                prvDateTimePicker.Enabled = true;
                prvDisable = false;
            }
        }
    }
}
