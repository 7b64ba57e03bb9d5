/*
 * Drop-down list editor for a comma-separated string of entries. The constructor splits the
 * incoming string into items. Add opens AddDID and appends its digits, and Remove deletes the
 * selected item. After either change prvRecalcString rebuilds pubStringList, which the list editor
 * reads once the drop-down closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ConfigPlugin
{
    public class ExtendedListBox : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ListBox prvDIDList;
        private System.Windows.Forms.Button prvAddButton;
        private System.Windows.Forms.Button prvRemoveButton;

        private System.ComponentModel.Container components = null;

        public string pubStringList;

        public ExtendedListBox(string parStringList)
        {
            InitializeComponent();
            pubStringList = parStringList;

            if (pubStringList != null)
            {
                if (pubStringList != "")
                {
                    char[] ch = new char[] { ',' };
                    // Empty pieces are kept, so "12,,34" gives three items with an empty one in
                    // the middle.
                    string[] strarr = pubStringList.Split(ch);

                    for (int i = 0; i < strarr.Length; i++)
                        prvDIDList.Items.Add(strarr[i]);
                }
            }
        }

        private void InitializeComponent()
        {
            this.prvDIDList = new System.Windows.Forms.ListBox();
            this.prvAddButton = new System.Windows.Forms.Button();
            this.prvRemoveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // prvDIDList
            // 
            this.prvDIDList.FormattingEnabled = true;
            this.prvDIDList.Location = new System.Drawing.Point(12, 12);
            this.prvDIDList.Name = "prvDIDList";
            this.prvDIDList.Size = new System.Drawing.Size(120, 95);
            this.prvDIDList.TabIndex = 0;
            // 
            // prvAddButton
            // 
            this.prvAddButton.Location = new System.Drawing.Point(148, 12);
            this.prvAddButton.Name = "prvAddButton";
            this.prvAddButton.Size = new System.Drawing.Size(80, 26);
            this.prvAddButton.TabIndex = 1;
            this.prvAddButton.Text = "Add...";
            this.prvAddButton.UseVisualStyleBackColor = true;
            this.prvAddButton.Click += new System.EventHandler(this.prvAddButton_Click);
            // 
            // prvRemoveButton
            // 
            this.prvRemoveButton.Location = new System.Drawing.Point(148, 50);
            this.prvRemoveButton.Name = "prvRemoveButton";
            this.prvRemoveButton.Size = new System.Drawing.Size(80, 26);
            this.prvRemoveButton.TabIndex = 2;
            this.prvRemoveButton.Text = "Remove";
            this.prvRemoveButton.UseVisualStyleBackColor = true;
            this.prvRemoveButton.Click += new System.EventHandler(this.prvRemoveButton_Click);
            // 
            // ExtendedListBox
            // 
            this.ClientSize = new System.Drawing.Size(240, 126);
            this.Controls.Add(this.prvRemoveButton);
            this.Controls.Add(this.prvAddButton);
            this.Controls.Add(this.prvDIDList);
            this.Name = "ExtendedListBox";
            this.ResumeLayout(false);
        }

        private void prvAddButton_Click(object sender, EventArgs e)
        {
            // The dialog opens with its top-left corner on this control's top-left corner on
            // screen.
            AddDID adddid = new AddDID(PointToScreen(new Point(0, 0)));
            adddid.ShowDialog();

            if (adddid.DialogResult == DialogResult.OK)
            {
                prvDIDList.Items.Add(adddid.pubDID);
                prvRecalcString();
            }
            // A form shown with ShowDialog is not disposed on closing, so it is disposed here
            // after pubDID is read.
            adddid.Dispose();
        }

        private void prvRemoveButton_Click(object sender, EventArgs e)
        {
            int index = prvDIDList.SelectedIndex;

            // SelectedIndex is -1 when nothing is selected.
            if (index < 0 || index >= prvDIDList.Items.Count)
                return;

            prvDIDList.Items.RemoveAt(index);
            prvRecalcString();
        }

        private void prvRecalcString()
        {
            // Items "12" and "34" give "12,34"; removing every item gives an empty string, not
            // null.
            pubStringList = "";

            for (int i = 0; i < prvDIDList.Items.Count; i++)
            {
                pubStringList += prvDIDList.Items[i].ToString();
                if (i != prvDIDList.Items.Count - 1) pubStringList += ",";
            }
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
    }
}
