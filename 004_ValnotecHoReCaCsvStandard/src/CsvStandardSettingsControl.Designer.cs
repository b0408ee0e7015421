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
            System.Windows.Forms.Label labelDatabase = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelServer = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDatabase
            // 
            labelDatabase.AutoSize = true;
            labelDatabase.Location = new System.Drawing.Point(45, 70);
            labelDatabase.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelDatabase.Name = "labelDatabase";
            labelDatabase.Size = new System.Drawing.Size(57, 13);
            labelDatabase.TabIndex = 6;
            labelDatabase.Text = "Nome File:";
            // 
            // labelServer
            // 
            labelServer.AutoSize = true;
            labelServer.Location = new System.Drawing.Point(45, 37);
            labelServer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            labelServer.Name = "labelServer";
            labelServer.Size = new System.Drawing.Size(80, 13);
            labelServer.TabIndex = 2;
            labelServer.Text = "Cartella ricerca:";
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
            this.Controls.Add(labelServer);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(labelDatabase);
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
