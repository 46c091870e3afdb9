/*
 * Changes the password stored under [Security] Password in the attached ini file, the same item
 * PasswordForm checks. The new value is written only after the old one has been confirmed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Utils;

namespace USBDongleTool
{
    public class PasswordModifyForm : Form
    {
        /// <summary>
        /// Ini file holding the password; set by AttachIniFilePath before the dialog is shown.
        /// </summary>
        private string m_iniFilePath;

        public PasswordModifyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the ini file whose [Security] Password item is checked and rewritten.
        /// </summary>
        public void AttachIniFilePath(string path)
        {
            // Stored as given with no check; if this is never called the path stays null and is
            // passed as null to both IniFileManager calls in okButton_Click.
            m_iniFilePath = path;
        }

        /// <summary>
        /// Writes the new password and closes with OK only when the old password is not empty and
        /// equals the stored one, and the new one is not empty and equals the confirmation. The
        /// first failing check is reported and nothing is written.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            StringBuilder value = new StringBuilder();
            // With no stored value the old-password check can never pass, because an empty old
            // password is refused before the comparison is made.
            IniFileManager.ReadIniItem("Security", "Password", "", value, 32, m_iniFilePath);
            string oldPassword = oldPasswordTextBox.Text;
            string newPassword = newPasswordTextBox.Text;

            // Ordinal comparison, so case counts: "abc" does not match a stored "ABC".
            if (oldPassword.Length == 0 || !string.Equals(oldPassword, value.ToString(), StringComparison.Ordinal))
            {
                MessageBox.Show("The old password is wrong!");
                oldPasswordTextBox.Focus();
                return;
            }
            // Checked before the confirmation, so two empty boxes cannot pass as a match; an empty
            // stored password would leave PasswordForm refusing every entry.
            if (newPassword.Length == 0)
            {
                MessageBox.Show("The new password is empty!");
                newPasswordTextBox.Focus();
                return;
            }
            // No trimming is done, so a trailing space in only one box is enough to fail this
            // check.
            if (!string.Equals(newPassword, confirmPasswordTextBox.Text, StringComparison.Ordinal))
            {
                MessageBox.Show("The confirmation does not match the new password!");
                confirmPasswordTextBox.Focus();
                return;
            }

            // Reached only after all three checks pass, and it runs before DialogResult is set, so
            // a caller gets OK only after the new value has been handed to WriteIniItem.
            IniFileManager.WriteIniItem("Security", "Password", newPassword, m_iniFilePath);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox oldPasswordTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox newPasswordTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox confirmPasswordTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Three labelled masked boxes with OK and Cancel. OK has no DialogResult of its own, so
        /// only okButton_Click can close the dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.oldPasswordTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.newPasswordTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.confirmPasswordTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Old Password:";
            // 
            // oldPasswordTextBox
            // 
            this.oldPasswordTextBox.Location = new System.Drawing.Point(120, 12);
            this.oldPasswordTextBox.Name = "oldPasswordTextBox";
            this.oldPasswordTextBox.PasswordChar = '*';
            this.oldPasswordTextBox.Size = new System.Drawing.Size(172, 21);
            this.oldPasswordTextBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "New Password:";
            // 
            // newPasswordTextBox
            // 
            this.newPasswordTextBox.Location = new System.Drawing.Point(120, 42);
            this.newPasswordTextBox.Name = "newPasswordTextBox";
            this.newPasswordTextBox.PasswordChar = '*';
            this.newPasswordTextBox.Size = new System.Drawing.Size(172, 21);
            this.newPasswordTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "Confirm Password:";
            // 
            // confirmPasswordTextBox
            // 
            this.confirmPasswordTextBox.Location = new System.Drawing.Point(120, 72);
            this.confirmPasswordTextBox.Name = "confirmPasswordTextBox";
            this.confirmPasswordTextBox.PasswordChar = '*';
            this.confirmPasswordTextBox.Size = new System.Drawing.Size(172, 21);
            this.confirmPasswordTextBox.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(136, 108);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(217, 108);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // PasswordModifyForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(304, 143);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.oldPasswordTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.newPasswordTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.confirmPasswordTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordModifyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Modify Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
