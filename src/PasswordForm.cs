/*
 * Asks for the password stored under [Security] Password in the attached ini file. It returns
 * DialogResult.OK only for a non-empty match; the main form shows the factory reset button on OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Utils;

namespace USBDongleTool
{
    public class PasswordForm : Form
    {
        /// <summary>
        /// Ini file holding the password; set by AttachIniFilePath before the dialog is shown.
        /// </summary>
        private string m_iniFilePath;

        public PasswordForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the ini file whose [Security] Password item the typed password is checked against.
        /// </summary>
        public void AttachIniFilePath(string path)
        {
            m_iniFilePath = path;
        }

        /// <summary>
        /// Closes with OK only when the typed password is not empty and equals the stored one. An
        /// empty stored value, or no attached file, therefore lets nobody through.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            StringBuilder value = new StringBuilder();
            IniFileManager.ReadIniItem("Security", "Password", "", value, 32, m_iniFilePath);
            string password = passwordTextBox.Text;
            if (password.Length == 0 || !string.Equals(password, value.ToString(), StringComparison.Ordinal))
            {
                MessageBox.Show("Wrong password!");
                passwordTextBox.Clear();
                passwordTextBox.Focus();
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// A masked password box with OK and Cancel. OK has no DialogResult of its own, so only
        /// okButton_Click can close the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Password:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(80, 12);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(192, 21);
            this.passwordTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(116, 48);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(197, 48);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PasswordForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(284, 83);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
