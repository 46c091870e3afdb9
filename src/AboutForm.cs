/*
 * Shows the program's name and version, taken from the running assembly.
 */
using System.Reflection;
using System.Windows.Forms;

namespace USBDongleTool
{
    public class AboutForm : Form
    {
        /// <summary>
        /// Fills the product label with the assembly name and version, e.g. "USBDongleTool 1.0.0.0".
        /// </summary>
        public AboutForm()
        {
            // InitializeComponent creates productLabel, so it must run before the label text is
            // set below; in the other order productLabel would still be null and the constructor
            // would throw.
            InitializeComponent();
            // GetExecutingAssembly is the assembly holding this form, so the text follows that
            // assembly's own name and version.
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            productLabel.Text = assemblyName.Name + " " + assemblyName.Version;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Starts empty and zero wide; AutoSize lets it grow to fit the text set in the
        /// constructor.
        /// </summary>
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Button okButton;

        /// <summary>
        /// The product label and an OK button that closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.productLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // productLabel
            // 
            this.productLabel.AutoSize = true;
            this.productLabel.Location = new System.Drawing.Point(12, 20);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size(0, 12);
            this.productLabel.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(197, 56);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 91);
            this.Controls.Add(this.productLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About USBDongleTool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
