/*
 * Loads the firmware image CFU.bin from beside the executable and shows its name and size. The
 * main form checks LoadingResult before showing the dialog. No transfer is performed here.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace USBDongleTool.CFU
{
    public class CFUDownloadForm : Form
    {
        /// <summary>
        /// Outcome of loading the image in the constructor.
        /// </summary>
        public enum FormLoadingResult
        {
            FormLoadingSuccess,
            FormLoadingBinFileError
        }

        /// <summary>
        /// FormLoadingBinFileError when CFU.bin is missing or empty.
        /// </summary>
        public FormLoadingResult LoadingResult { get; private set; }

        /// <summary>
        /// The image sits next to the running executable, found the same way as the main form's
        /// udButton.json.
        /// </summary>
        private string m_binFilePath =
            Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)
            + "\\CFU.bin";
        /// <summary>
        /// The image's bytes.
        /// </summary>
        private byte[] m_binData;

        /// <summary>
        /// Reads the whole image and, on success, shows its file name and size.
        /// </summary>
        public CFUDownloadForm()
        {
            InitializeComponent();
            LoadingResult = LoadBinFile();
            if (LoadingResult == FormLoadingResult.FormLoadingSuccess)
            {
                fileNameLabel.Text = "File: " + Path.GetFileName(m_binFilePath);
                fileSizeLabel.Text = "Size: " + m_binData.Length + " bytes";
            }
        }

        private FormLoadingResult LoadBinFile()
        {
            if (!File.Exists(m_binFilePath))
            {
                return FormLoadingResult.FormLoadingBinFileError;
            }
            m_binData = File.ReadAllBytes(m_binFilePath);
            return m_binData.Length == 0 ? FormLoadingResult.FormLoadingBinFileError : FormLoadingResult.FormLoadingSuccess;
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.Label fileSizeLabel;
        private System.Windows.Forms.Button closeButton;

        /// <summary>
        /// Two labels for the image's name and size and a Close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.fileSizeLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.AutoSize = true;
            this.fileNameLabel.Location = new System.Drawing.Point(12, 15);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(35, 12);
            this.fileNameLabel.TabIndex = 0;
            this.fileNameLabel.Text = "File:";
            // 
            // fileSizeLabel
            // 
            this.fileSizeLabel.AutoSize = true;
            this.fileSizeLabel.Location = new System.Drawing.Point(12, 40);
            this.fileSizeLabel.Name = "fileSizeLabel";
            this.fileSizeLabel.Size = new System.Drawing.Size(35, 12);
            this.fileSizeLabel.TabIndex = 1;
            this.fileSizeLabel.Text = "Size:";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(197, 70);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // CFUDownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(284, 105);
            this.Controls.Add(this.fileNameLabel);
            this.Controls.Add(this.fileSizeLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CFUDownloadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CFU Download";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
