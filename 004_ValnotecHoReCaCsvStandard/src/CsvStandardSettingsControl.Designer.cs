namespace Valnotec.HoReCa.CsvStandard
{
    partial class CsvStandardSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.txtCartella = new System.Windows.Forms.TextBox();
            this.cmdFolderBrowser = new System.Windows.Forms.Button();
            System.Windows.Forms.Label labelFileName = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelCartella = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelFileName
            // 
            labelFileName.AutoSize = true;
            labelFileName.Location = new System.Drawing.Point(45, 70);
            labelFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelFileName.Name = "labelFileName";
            labelFileName.Size = new System.Drawing.Size(57, 13);
            labelFileName.TabIndex = 6;
            labelFileName.Text = "Nome File:";
            // 
            // labelCartella
            // 
            labelCartella.AutoSize = true;
            labelCartella.Location = new System.Drawing.Point(45, 37);
            labelCartella.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelCartella.Name = "labelCartella";
            labelCartella.Size = new System.Drawing.Size(80, 13);
            labelCartella.TabIndex = 2;
            labelCartella.Text = "Cartella ricerca:";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(208, 66);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(209, 20);
            this.txtFileName.TabIndex = 4;
            // 
            // txtCartella
            // 
            this.txtCartella.Location = new System.Drawing.Point(208, 35);
            this.txtCartella.Margin = new System.Windows.Forms.Padding(2);
            this.txtCartella.Name = "txtCartella";
            this.txtCartella.Size = new System.Drawing.Size(209, 20);
            this.txtCartella.TabIndex = 2;
            // 
            // cmdFolderBrowser
            // 
            this.cmdFolderBrowser.Location = new System.Drawing.Point(422, 35);
            this.cmdFolderBrowser.Name = "cmdFolderBrowser";
            this.cmdFolderBrowser.Size = new System.Drawing.Size(43, 20);
            this.cmdFolderBrowser.TabIndex = 7;
            this.cmdFolderBrowser.Text = "...";
            this.cmdFolderBrowser.UseVisualStyleBackColor = true;
            this.cmdFolderBrowser.Click += new System.EventHandler(this.cmdFolderBrowser_Click);
            // 
            // CsvStandardSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdFolderBrowser);
            this.Controls.Add(this.txtCartella);
            this.Controls.Add(labelCartella);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(labelFileName);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CsvStandardSettingsControl";
            this.Size = new System.Drawing.Size(548, 215);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.TextBox txtCartella;
        private System.Windows.Forms.Button cmdFolderBrowser;
    }
}
