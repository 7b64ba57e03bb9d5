/*
 * Modal dialog that collects one digit string at a caller-given screen point. Add accepts only
 * digits, at most 16 of them, and closes with OK; Cancel or Escape closes with Cancel, after which
 * the caller reads pubDID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConfigPlugin
{
    public class AddDID : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button prvAddButton;
        private System.Windows.Forms.Button prvCancelButton;
        private System.Windows.Forms.TextBox prvTextBox;

        private System.ComponentModel.IContainer components = null;

        public AddDID(Point p)
        {
            InitializeComponent();
            // Honoured because InitializeComponent sets StartPosition to Manual.
            Location = p;
        }

        public string pubDID
        {
            get
            {
                return prvTextBox.Text;
            }
        }

        private void prvAddButton_Click(object sender, System.EventArgs e)
        {
            char[] ch = prvTextBox.Text.ToCharArray();

            for (int i = 0; i < ch.Length; i++)
            {
                if (!Char.IsDigit(ch[i]))
                {
                    MessageBox.Show("Wrong symbol, it must contain only digits.");
                    return;
                }

                // Checked after the digit test: 16 digits end at index 15 and pass, while a 17th
                // digit reaches index 16 and is refused.
                if (i >= 16)
                {
                    MessageBox.Show("Too long string, it shouldn't exceed 16 symbols.");
                    return;
                }
            }

            // Empty text sets no result, so the dialog stays open and shows no message.
            if (ch.Length > 0)
                this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing == true && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.prvAddButton = new System.Windows.Forms.Button();
            this.prvCancelButton = new System.Windows.Forms.Button();
            this.prvTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // prvAddButton
            // 
            this.prvAddButton.Location = new System.Drawing.Point(142, 12);
            this.prvAddButton.Name = "prvAddButton";
            this.prvAddButton.Size = new System.Drawing.Size(75, 23);
            this.prvAddButton.TabIndex = 1;
            this.prvAddButton.Text = "Add";
            this.prvAddButton.UseVisualStyleBackColor = true;
            this.prvAddButton.Click += new System.EventHandler(this.prvAddButton_Click);
            this.prvAddButton.DialogResult = DialogResult.None;

            // 
            // prvCancelButton
            // 
            this.prvCancelButton.Location = new System.Drawing.Point(142, 41);
            this.prvCancelButton.Name = "prvCancelButton";
            this.prvCancelButton.Size = new System.Drawing.Size(75, 23);
            this.prvCancelButton.TabIndex = 2;
            this.prvCancelButton.Text = "Cancel";
            this.prvCancelButton.UseVisualStyleBackColor = true;
            this.prvCancelButton.DialogResult = DialogResult.Cancel;
            // 
            // prvTextBox
            // 
            this.prvTextBox.Location = new System.Drawing.Point(23, 15);
            this.prvTextBox.Name = "prvTextBox";
            this.prvTextBox.Size = new System.Drawing.Size(98, 20);
            this.prvTextBox.TabIndex = 0;
            // 
            // AddDID
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 74);
            this.Controls.Add(this.prvTextBox);
            this.Controls.Add(this.prvCancelButton);
            this.Controls.Add(this.prvAddButton);
            this.Name = "AddDID";
            this.Text = "Add DID";
            this.ResumeLayout(false);
            this.PerformLayout();

            this.AcceptButton = prvAddButton;
            this.CancelButton = prvCancelButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
        }
    }
}
