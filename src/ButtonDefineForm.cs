/*
 * Defines one user command button of the HID Talk strip: a label and the hex report data the
 * button puts in the send box. Opened empty to create a button, or from a saved one to edit it.
 */
using System;
using System.Windows.Forms;
using USBDongleTool.Utils;

namespace USBDongleTool
{
    public class ButtonDefineForm : Form
    {
        /// <summary>
        /// The accepted definition; set only when OK passes its checks, so it is null whenever the
        /// dialog does not return DialogResult.OK.
        /// </summary>
        public UserDefinedButtonInfo UserDefinedButton { get; private set; }

        /// <summary>
        /// Starts with both boxes empty, for a new button.
        /// </summary>
        public ButtonDefineForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts from a saved button: its label, and its bytes as space-separated hex ("01 0A").
        /// </summary>
        public ButtonDefineForm(UserDefinedButtonInfo buttonInfo) : this()
        {
            labelTextBox.Text = buttonInfo.buttonLabel;
            dataTextBox.Text = BitConverter.ToString(buttonInfo.reportData).Replace("-", " ");
        }

        /// <summary>
        /// Same filter as the main form's send box: backspace, comma, space, control keys and hex
        /// digits in either case pass; any other character is swallowed.
        /// </summary>
        private void dataTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.KeyChar != 8 && e.KeyChar != ',')
            {
                int index = "0123456789ABCDEF".IndexOf(Char.ToUpper(e.KeyChar));
                if ((!char.IsControl(e.KeyChar)) && index < 0 && e.KeyChar != ' ')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Accepts the definition only with a non-blank label and data that parses as hex bytes;
        /// otherwise a message box explains the problem and the dialog stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string label = labelTextBox.Text.Trim();
            if (label.Length == 0)
            {
                MessageBox.Show("Please enter a button label");
                labelTextBox.Focus();
                return;
            }

            byte[] data = ReportDataUtil.RetrieveDataBlock(dataTextBox.Text);
            if (data == null)
            {
                MessageBox.Show("Please enter the correct data block");
                dataTextBox.Focus();
                return;
            }

            UserDefinedButton = new UserDefinedButtonInfo { buttonLabel = label, reportData = data };
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox labelTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox dataTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Two labelled boxes and the OK and Cancel buttons. OK has no DialogResult of its own, so
        /// only okButton_Click can close the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.labelTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dataTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Label:";
            // 
            // labelTextBox
            // 
            this.labelTextBox.Location = new System.Drawing.Point(90, 12);
            this.labelTextBox.Name = "labelTextBox";
            this.labelTextBox.Size = new System.Drawing.Size(282, 21);
            this.labelTextBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Report Data:";
            // 
            // dataTextBox
            // 
            this.dataTextBox.Location = new System.Drawing.Point(90, 42);
            this.dataTextBox.Name = "dataTextBox";
            this.dataTextBox.Size = new System.Drawing.Size(282, 21);
            this.dataTextBox.TabIndex = 3;
            this.dataTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataTextBox_KeyPress);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(216, 78);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 78);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ButtonDefineForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 113);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ButtonDefineForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Define Button";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
